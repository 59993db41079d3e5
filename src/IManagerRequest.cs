/*
 * Callback that receives each message string arriving from the manager.
 */
namespace Dranolix.OpenCIM.DeviceDrivers
{
    interface IManagerRequest
    {
        void OnManagerMessage(string managerMessage);
    }

}
