/*
 * Exposes two native functions of OCVersion.dll that write a version string or a version year into
 * a StringBuilder the caller supplies.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace Dranolix.OpenCIM.DeviceDrivers
{
    public class CIMDLL
    {
        [DllImport("OCVersion.dll", EntryPoint = "GetVersionOC")]
        public static extern void GetVersionOC(StringBuilder version);

        [DllImport("OCVersion.dll", EntryPoint = "GetVersionYearOC")]
        public static extern void GetVersionYearOC(StringBuilder year);
    }
}
