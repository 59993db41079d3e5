/*
 * Logs text from two sources: device messages and CIM messages.
 */
using System;
namespace Dranolix.OpenCIM.DeviceDrivers
{
    interface ILogger
    {
        void LogDeviceMessage(String text);
        void LogCIMMessage(String text);

    }
}
