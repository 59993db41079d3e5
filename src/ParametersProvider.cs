/*
 * Builds a SerialPortInfo from the process command line and an INI file. The second command-line
 * element names the INI file relative to the current directory. The fourth holds the port name,
 * which is trimmed and upper-cased. Baud rate, parity, data bits and stop bits are read from the
 * RFIDDriverDefinitions section and converted. An exception is thrown when the file is missing or
 * a value cannot be converted, and the handshake keeps its default.
 */
using System;
using System.IO;
using System.IO.Ports;
using Dranolix.General.Utils;

namespace Dranolix.OpenCIM.DeviceDrivers
{
    /// <summary>
    /// Load the Parameters from a File
    /// </summary>
    public class ParametersProvider
    {
        private const string _RFIDdefinitions = "RFIDDriverDefinitions";
        private ParametersProvider()
        {
        }

        /// <summary>
        /// Obtain the SerialPort Settings
        /// </summary>
        public static SerialPortInfo ObtainSerialPortInfo()
        {
            string[] args = Environment.GetCommandLineArgs();
            // args[0] is the executable path, so args[1] and args[3] are the first and third user
            // arguments; fewer than three arguments throws IndexOutOfRangeException.
            string pathToDriverDefinitions = args[1];
            string port = args[3];
            SerialPortInfo info = new SerialPortInfo();
            int index = port.IndexOf(":");
            if (index > -1)
            {
                port = port.Remove(index, 0);
            }
            // Drops the first character and then the character at position 3 of the shortened
            // text, so "/COM:3" becomes "COM:3" and then "COM3"; text shorter than five characters
            // throws ArgumentOutOfRangeException.
            port = port.Remove(0, 1);
            port = port.Remove(3, 1);
            info.ThePortNumber = port.ToUpper();
            // Path.Combine returns pathToDriverDefinitions unchanged when it is already a rooted
            // path.
            string configFile = Path.Combine(Directory.GetCurrentDirectory(), pathToDriverDefinitions);
            if (!File.Exists(configFile))
                throw new ApplicationException(RFIDStrings.NoConfigFile + configFile);

            IniFileService.iniFileServiceInfo iniService;
            string baudStr = string.Empty;
            string parityStr = string.Empty;
            string databitsStr = string.Empty;
            string stopbitsStr = string.Empty;
            iniService.filePath = configFile;
            iniService.iniSection = _RFIDdefinitions;
            // With an empty default, a missing key reads as an empty string, which Convert.ToInt32
            // rejects with a FormatException and the converters below reject with an
            // ApplicationException.
            iniService.value = string.Empty;
            iniService.iniKey = "BaudRate";
            IniFileService.GetINIFileString(iniService, out baudStr);
            iniService.iniKey = "Parity";
            IniFileService.GetINIFileString(iniService, out parityStr);
            iniService.iniKey = "DataBits";
            IniFileService.GetINIFileString(iniService, out databitsStr);
            iniService.iniKey = "StopBits";
            IniFileService.GetINIFileString(iniService, out stopbitsStr);
            info.TheBaudRate = Convert.ToInt32(baudStr);
            info.TheParity = ParityConverter(parityStr);
            info.TheDataBits = Convert.ToInt32(databitsStr);
            info.TheStopBits = LoadStopBits(stopbitsStr);
            return info;
        }

        /// <summary>
        /// Matching ignores case through ToUpper, so "even" gives Parity.Even; any other text,
        /// including an empty string, throws.
        /// </summary>
        private static Parity ParityConverter(string parity)
        {
            switch (parity.ToUpper())
            {
                case "NONE":
                    return Parity.None;
                case "ODD":
                    return Parity.Odd;
                case "SPACE":
                    return Parity.Space;
                case "MARK":
                    return Parity.Mark;
                case "EVEN":
                    return Parity.Even;
            }
            //throw the error
            throw new ApplicationException(RFIDStrings.InvalidParityBit + parity);
        }

        /// <summary>
        /// Matches the exact text with no trimming or case folding, so "1.0" or " 1" throws, while
        /// "1.5" maps to OnePointFive.
        /// </summary>
        private static StopBits LoadStopBits(string stopBits)
        {
            switch (stopBits)
            {
                case "0":
                    return StopBits.None;
                case "1":
                    return StopBits.One;
                case "1.5":
                    return StopBits.OnePointFive;
                case "2":
                    return StopBits.Two;
            }
            //throw exception
            throw new ApplicationException(RFIDStrings.InvalidStopBits + stopBits);
        }


    }
}
