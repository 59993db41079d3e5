/*
 * Decides a QC pass by template range: the RFID tag is looked up in the table, and the result is
 * true only when the found template's ID, read as a 64-bit integer, lies within the inclusive
 * low-to-high range; an unknown tag gives false.
 */
using System;

namespace Dranolix.OpenCIM.DeviceDrivers
{
    public class RealResult : IQCResult
    {
        public bool GetResult(string templateIDLow, string templateIDHigh, string RFIDTag, int failPrecentage, TemplatesLookupTable lookupTable)
        {
            Template template;
            if (lookupTable.GetTemplateInfoByRFIDTag(RFIDTag, out template))
            {
                Int64 templateNumber = Convert.ToInt64(template.TemplateID);
                Int64 templateNumberLow = Convert.ToInt64(templateIDLow);
                Int64 templateNumberHigh = Convert.ToInt64(templateIDHigh);

                // For example, template ID 15 with low 10 and high 20 gives true, while 21 gives
                // false.
                if (templateNumber >= templateNumberLow && templateNumber <= templateNumberHigh)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        public void SetResult(bool result)
        {
            
        }
    }
}
