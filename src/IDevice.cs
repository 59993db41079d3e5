/*
 * Device contract: open and close it, read a string, write one.
 */
using System;

namespace Dranolix.OpenCIM.DeviceDrivers
{
    public interface IDevice
    {
        void Open();
        void Close();
        String Read();
        void Write(String data);
    }
}
