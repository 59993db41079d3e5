/*
 * Implements IManagerConn with send, open and close methods that do no work and always return
 * true, so callers carry on as if every call succeeded.
 */
using System.Windows.Forms;

namespace Dranolix.OpenCIM.DeviceDrivers
{
    class FakeManagerConn : IManagerConn
    {
        public bool SendResultToManager(string managerMessage, ManagerDataConnection managerConnection)
        {
            return true;
            
        }

        public bool OpenConnection(ManagerDataConnection dataConnection)
        {
            return true;
        }

        public bool CloseConnection()
        {
            return true;
        }

     
    }
}
