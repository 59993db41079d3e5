using System.IO.Ports;

namespace Dranolix.OpenCIM.DeviceDrivers
{
    /// <summary>
    /// Defaults apply to any field a caller leaves unset: 9600 baud, 8 data bits, no parity, one
    /// stop bit and no handshake.
    /// </summary>
    public class SerialPortInfo
    {
        public string ThePortNumber { get; set; }
        public int TheBaudRate { get; set; }
        public System.IO.Ports.Parity TheParity { get; set; }
        public int TheDataBits { get; set; }
        public System.IO.Ports.StopBits TheStopBits { get; set; }
        public System.IO.Ports.Handshake TheHandshake { get; set; }
        public SerialPortInfo ()
        {
            ThePortNumber = string.Empty;
            TheBaudRate = 9600;
            TheParity = Parity.None;
            TheDataBits = 8;
            TheStopBits = StopBits.One;
            TheHandshake = Handshake.None;
        }
    }
}
