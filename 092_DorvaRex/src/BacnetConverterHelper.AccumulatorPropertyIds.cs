/*
 * Converts a textual accumulator property name into the matching BacnetPropertyIds value from
 * System.IO.BACnet, as one private static part of the partial BacnetConverterHelper class. The
 * lookup is a single string switch with no shared state, and any name it does not recognise
 * resolves to the object identifier property instead of failing.
 */
using System.IO.BACnet;

namespace DorvaRex
{
    /// <summary>
    /// Small helper class to convert text option to BACnetIds
    /// </summary>
    public partial class BacnetConverterHelper
    {
        /// <summary>
        /// The argument is typed object but cast to string, so a non-string value throws
        /// InvalidCastException while null casts without error.
        /// </summary>
        private static BacnetPropertyIds ConvertAccumulatorProperty(object i)
        {
            // Matching is exact and case-sensitive, so "present_value" or a name with surrounding
            // spaces matches no case; null also reaches default.
            switch ((string)i)
            {
                // Each label is an underscore-separated property name whose result is the PROP_
                // constant formed by upper-casing it, e.g. "Max_Pres_Value" gives
                // PROP_MAX_PRES_VALUE.
                case "Acked_Transitions":
                    return BacnetPropertyIds.PROP_ACKED_TRANSITIONS;
                case "Description":
                    return BacnetPropertyIds.PROP_DESCRIPTION;
                case "Device_Type":
                    return BacnetPropertyIds.PROP_DEVICE_TYPE;
                case "Event_Enable":
                    return BacnetPropertyIds.PROP_EVENT_ENABLE;
                case "Event_State":
                    return BacnetPropertyIds.PROP_EVENT_STATE;
                case "Event_Time_Stamps":
                    return BacnetPropertyIds.PROP_EVENT_TIME_STAMPS;
                case "High_Limit":
                    return BacnetPropertyIds.PROP_HIGH_LIMIT;
                case "Limit_Enable":
                    return BacnetPropertyIds.PROP_LIMIT_ENABLE;
                case "Limit_Monitoring_Interval":
                    return BacnetPropertyIds.PROP_LIMIT_MONITORING_INTERVAL;
                case "Max_Pres_Value":
                    return BacnetPropertyIds.PROP_MAX_PRES_VALUE;
                case "Notification_Class":
                    return BacnetPropertyIds.PROP_NOTIFICATION_CLASS;
                case "Notify_Type":
                    return BacnetPropertyIds.PROP_NOTIFY_TYPE;
                case "Object_Identifier":
                    return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
                case "Object_Name":
                    return BacnetPropertyIds.PROP_OBJECT_NAME;
                case "Object_Type":
                    return BacnetPropertyIds.PROP_OBJECT_TYPE;
                case "Out_Of_Service":
                    return BacnetPropertyIds.PROP_OUT_OF_SERVICE;
                case "Present_Value":
                    return BacnetPropertyIds.PROP_PRESENT_VALUE;
                case "Prescale":
                    return BacnetPropertyIds.PROP_PRESCALE;
                case "Profile_Name":
                    return BacnetPropertyIds.PROP_PROFILE_NAME;
                case "Pulse_Rate":
                    return BacnetPropertyIds.PROP_PULSE_RATE;
                case "Reliability":
                    return BacnetPropertyIds.PROP_RELIABILITY;
                case "Scale":
                    return BacnetPropertyIds.PROP_SCALE;
                case "Status_Flags":
                    return BacnetPropertyIds.PROP_STATUS_FLAGS;
                case "Time_Delay":
                    return BacnetPropertyIds.PROP_TIME_DELAY;
                case "Units":
                    return BacnetPropertyIds.PROP_UNITS;
                case "Value_Before_Change":
                    return BacnetPropertyIds.PROP_VALUE_BEFORE_CHANGE;
                case "Value_Change_Time":
                    return BacnetPropertyIds.PROP_VALUE_CHANGE_TIME;
                case "Value_Set":
                    return BacnetPropertyIds.PROP_VALUE_SET;
                // Unknown or null names return the same value as the explicit "Object_Identifier"
                // case, so the result alone cannot tell a bad name from a real request for that
                // property.
                default:
                    return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
            }
        }
    }
}
