/*
 * Reads and writes single keys of Windows INI files through the Unicode kernel32 profile-string
 * functions. Callers fill an iniFileServiceInfo with the file path, section and key. On reads its
 * value field is the default text, and on writes it is the text stored. Reads go through a fixed
 * 512-character buffer, so longer values come back cut short.
 */
using System.Runtime.InteropServices;

namespace Dranolix.General.Utils
{
    internal class IniFileService
    {
        #region Variables

        // Buffer size for the strings returned from the INIFiles
        private const int iBufferSize = 512;

        #endregion Variables

        #region Win32 INI Calls

        /// <summary>
        /// ExactSpelling binds the W entry points directly, so every string argument is marshalled
        /// as UTF-16.
        /// </summary>
        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall, SetLastError = true, ExactSpelling = true)]
        private static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, char[] lpReturnString, int nSize, string lpFilename);
        [DllImport("KERNEL32.DLL", EntryPoint = "WritePrivateProfileStringW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall, SetLastError = true, ExactSpelling = true)]
        private static extern int WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFilename);

        #endregion Win32 INI Calls

        #region Methods

        /// <summary>
        /// Returns the number of characters copied, not counting the terminator; when that number
        /// is zero, for example a missing key with an empty default, the out string is empty.
        /// </summary>
        public static int GetINIFileString(iniFileServiceInfo iniFileService, out string strReturnedString)
        {
            char[] charBuffer = new char[iBufferSize];

            // Read the specified file
            int nLength = GetPrivateProfileString(iniFileService.iniSection, iniFileService.iniKey, iniFileService.value, charBuffer, iBufferSize, iniFileService.filePath);

            // Return only if valid data was read..
            if (nLength > 0)
            {
                // Copies only the first nLength characters, leaving out the null terminator and
                // whatever is left in the rest of the buffer.
                strReturnedString = new string(charBuffer, 0, nLength);
            }
            else
            {
                strReturnedString = "";
            }

            return nLength;
        }

        /// <summary>
        /// Returns true only when the Win32 call reports non-zero; because SetLastError is set, the
        /// failure code can then be read with Marshal.GetLastWin32Error.
        /// </summary>
        public static bool WriteIniFileString(iniFileServiceInfo iniFileService)
        {
            bool bSuccess = false;

            // Write to the specified file
            int nWritten = WritePrivateProfileString(iniFileService.iniSection, iniFileService.iniKey, iniFileService.value, iniFileService.filePath);

            // Function succeeded if return value is non-zero
            if (nWritten > 0)
            {
                bSuccess = true;
            }

            return bSuccess;
        }

        #endregion Methods

        #region Structures

        /// <summary>
        /// Structure defines data to store internally for INI integration
        /// </summary>
        public struct iniFileServiceInfo
        {
            public string filePath;
            public string iniSection;
            public string iniKey;
            /// <summary>
            /// Default text when reading, text to store when writing.
            /// </summary>
            public string value;
        }

        #endregion Structures
    }
}
