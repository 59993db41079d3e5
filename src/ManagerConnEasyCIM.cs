/*
 * Defines the manager message codes and two plain data holders: the manager and local endpoints of
 * a connection, and the fields of a manager response.
 */
using System;
using System.Net.Sockets;

namespace Dranolix.OpenCIM.DeviceDrivers
{
    /// <summary>
    /// Manager Message
    /// </summary>
    public enum ManagerMessage

    {
        Initialize = 2324,
        StarQC = 2194,
        DDInitialized = 2358,
        QCResult = 2195,
        /// <summary>
        /// Its value is zero, so a default ManagerMessage equals NoValidMessage.
        /// </summary>
        NoValidMessage = 0
    }

    /// <summary>
    /// Passed to IManagerConn.OpenConnection and IManagerConn.SendResultToManager.
    /// </summary>
    public struct ManagerDataConnection
    {
        public String managerIP;
        public int managerPort;
        public String localIP;
        public int localPort;
    }


    public struct ManagerResponseParams
    {
        public string language;
        public string checkSum;
        public string orderNumber;
        public string messageId;
        public int portNumber;
        public string managerIpAddress;
        public string deviceName;
        public string message;
    }
}
