/*
 * Exercises IniFileService's write and read calls on a map.ini path under a fresh temp directory,
 * which the finally block deletes. Writes create the file and its sections, replace an existing
 * key in place and add new keys to their own section; reads return the value's length and fall
 * back to the given default.
 */
using System;
using System.IO;
using Dranolix.General.Utils;
using Xunit;

namespace Dranolix.OpenCIM.DeviceDrivers.Tests
{
    /// <summary>IniFileService through the KERNEL32 stand-in, as the driver uses it on map.ini.</summary>
    public class IniTests
    {
        /// <summary>
        /// Builds the request record that both calls take; value is the text to write, or the
        /// default when reading.
        /// </summary>
        static IniFileService.iniFileServiceInfo Entry(string path, string section, string key, string value)
        {
            return new IniFileService.iniFileServiceInfo { filePath = path, iniSection = section, iniKey = key, value = value };
        }

        [Fact]
        public void WritesCreateAndReplaceAndReadsFallBackToTheDefault()
        {
            string root = Path.Combine(Path.GetTempPath(), "rfid-ini-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "Setup"));
            Directory.CreateDirectory(Path.Combine(root, "W"));
            try
            {
                // The driver writes the path with '\' separators, as on Windows.
                string map = Path.Combine(root, "W") + "\\..\\Setup\\map.ini";
                Assert.True(IniFileService.WriteIniFileString(Entry(map, "COMMMANAGER", "RemoteIP", "127.0.0.1")));
                Assert.True(IniFileService.WriteIniFileString(Entry(map, "COMMBCR5", "RemotePort", "700")));
                Assert.True(IniFileService.WriteIniFileString(Entry(map, "COMMBCR5", "RemoteType", "VB")));
                // Writing RemotePort again replaces 700 with 705 rather than adding a second line,
                // as the file text below shows.
                Assert.True(IniFileService.WriteIniFileString(Entry(map, "COMMBCR5", "RemotePort", "705")));
                // Line endings are normalised, so the check holds whether the file is written with
                // CRLF or LF.
                Assert.Equal("[COMMMANAGER]\nRemoteIP=127.0.0.1\n[COMMBCR5]\nRemotePort=705\nRemoteType=VB\n",
                    File.ReadAllText(Path.Combine(root, "Setup", "map.ini")).Replace("\r\n", "\n"));

                string value;
                // The count returned is the value's length, which is 3 for 705.
                Assert.Equal(3, IniFileService.GetINIFileString(Entry(map, "COMMBCR5", "RemotePort", "0"), out value));
                Assert.Equal("705", value);
                IniFileService.GetINIFileString(Entry(map, "COMMBCR5", "RemoteIP", "none"), out value);
                Assert.Equal("none", value);
                // A missing section returns 0 and the empty default.
                Assert.Equal(0, IniFileService.GetINIFileString(Entry(map, "COMMBCR6", "RemotePort", ""), out value));
                Assert.Equal("", value);
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }
    }
}
