namespace Dranolix.OpenCIM.DeviceDrivers
{
    /// <summary>
    /// Produces a pass or fail result for a template and tag.
    /// </summary>
    interface IQCResult
    {
        ///<param name="templateIDLow">as byte, in case RFID chip has number 64bit</param>
        bool GetResult(string templateIDLow, string templateIDHigh, string RFIDTag, int failPrecentage, TemplatesLookupTable lookupTable);
        void SetResult(bool result);
        
    }
}
