/*
 * Converts a raw property value into the typed value its property name calls for. The name picks
 * the type: a bit string, boolean, signed or unsigned 32-bit integer, text or single-precision
 * float. A null value gives null, and names not listed here fall through to float conversion.
 */
using System;
using System.IO.BACnet;

namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {
        /// <summary>
        /// name must be a string or the cast below throws. Each conversion throws on input its
        /// target type cannot hold, e.g. -1 for a uint property.
        /// </summary>
        private static object ConvertPropertyValue12(object name, object val)
        {
            // Every switch branch overwrites this placeholder before it is returned.
            var retVal = new object();

            // This check runs before the name cast, so a null value returns null whatever name
            // holds.
            if (val == null)
            {
                return null;
            }

            switch ((string)name)
            {
                case "Status_Flags":
                case "Acked_Transitions":
                case "Event_Enable":
                case "Limit_Enable":
                    // Expects val's text to be in the form BacnetBitString.Parse reads.
                    retVal = BacnetBitString.Parse(val.ToString());
                    break;
                case "Out_Of_Service":
                    retVal = Convert.ToBoolean(val);
                    break;
                case "Value_Before_Change":
                    retVal = Convert.ToInt32(val);
                    break;
                case "Description":
                case "Device_Type":
                case "Object_Name":
                case "Profile_Name":
                case "Object_Identifier":
                case "Value_Change_Time":
                case "Event_Time_Stamps":
                    retVal = val.ToString();
                    break;
                case "Units":
                case "Prescale":
                case "Value_Set":
                case "High_Limit":
                case "Pulse_Rate":
                case "Time_Delay":
                case "Reliability":
                case "Notify_Type":
                case "Event_State":
                case "Object_Type":
                case "Present_Value":
                case "Max_Pres_Value":
                case "Notification_Class":
                case "Limit_Monitoring_Interval":
                    retVal = Convert.ToUInt32(val);
                    break;
                case "Scale":
                // Any unlisted name lands here too, so a value of 3 for it becomes 3f.
                default:
                    retVal = Convert.ToSingle(val);
                    break;
            }
            return retVal;
        }
    }
}
