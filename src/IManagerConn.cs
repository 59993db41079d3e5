/*
 * Opens a manager connection, sends result messages over it, and closes it; each call returns a
 * bool.
 */
namespace Dranolix.OpenCIM.DeviceDrivers
{
    interface IManagerConn
    {
        bool SendResultToManager(string managerMessage, ManagerDataConnection managerconnection);
        bool OpenConnection(ManagerDataConnection dataConnection);
        bool CloseConnection();
    }
}
