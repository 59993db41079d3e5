/*
 * Callback that a device calls when it has a new reading or error.
 */
namespace Dranolix.OpenCIM.DeviceDrivers
{
    public interface IDeviceChange
    {
        void OnDeviceMessage();
    }
}
