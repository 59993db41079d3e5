/*
 * Implements IDevice with Open, Close and Write doing nothing, and Read always returning an empty
 * string.
 */
using System.Windows.Forms;

namespace Dranolix.OpenCIM.DeviceDrivers
{
    public class FakeRFID : IDevice
    {

        #region IDevice Members

        public void Open()
        {
        }

        public void Close()
        {
        }

        public string Read()
        {
            return "";
        }

        public void Write(string data)
        {

        }

        #endregion
    }
}
