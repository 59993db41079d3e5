using System;

namespace Dranolix.OpenCIM.DeviceDrivers
{
    /// <summary>
    /// Simulated QC result. Only failPrecentage is used, and the template IDs, tag and table are
    /// ignored.
    /// </summary>
    public class SimResult : IQCResult
    {
        #region IQCResult Members
        /// <summary>
        /// Gets pass fails results.
        /// </summary>
        /// <param name="templateIDLow">Template low identifier.</param>
        /// <param name="templateIDHigh">Template high identifier.</param>
        /// <param name="RFIDTag">RFID tag</param>
        /// <param name="failPrecentage">failure precentage.</param>
        /// <param name="lookupTable">Null not used.</param>
        /// <returns>returns true in case pass, false otherwise</returns>
        public bool GetResult(string templateIDLow, string templateIDHigh, string RFIDTag, int failPrecentage, TemplatesLookupTable lookupTable)
        {
            int FAIL_PERCENTAGE_LOW = 1;
            int FAIL_PERCENTAGE_HIGH = 100;
            // Next(1, 101) returns 1..100. This gives a fail chance of failPrecentage/100, for
            // example 10 fails on 10 of 100 values. A value of 0 always passes and 100 or more
            // always fails.
            int failPercentageCurr = _random.Next(FAIL_PERCENTAGE_LOW, FAIL_PERCENTAGE_HIGH + 1);
            if (failPercentageCurr <= failPrecentage)
            {
                return false;
            }
            return true;
        }

        public void SetResult(bool result)
        {
            //Not used in simulation
        }

        #endregion

        // One generator for all calls: a new one per call is seeded from the clock, so calls
        // made close together would return the same value.
        private static readonly Random _random = new Random();
    }
}
