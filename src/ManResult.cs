/*
 * Reports a manually set QC outcome: GetResult ignores its arguments and returns the bool last
 * passed to SetResult, false before any call.
 */
namespace Dranolix.OpenCIM.DeviceDrivers
{
    public class ManResult : IQCResult
    {
        private bool _QCresult;

        public bool GetResult(string templateIDLow, string templateIDHigh, string RFIDTag, int failPrecentage, TemplatesLookupTable lookupTable)
        {
            return _QCresult;
        }

        public void SetResult(bool result)
        {
            _QCresult = result;
        }
    }
}
