/*
 * Translates a property name, passed as an object that holds a string, into the BACnet property
 * identifier used for an analog output object. It does this with one switch and returns a fixed
 * identifier for any name the switch does not list.
 */
using System.IO.BACnet;

using System.Net.Sockets;


namespace DorvaRex
{
    /// <summary>
    /// The <c>BacnetConverterHelper</c> class.
    /// </summary>
    public partial class BacnetConverterHelper
    {

        // Maps a property name to its BACnet property identifier
        private static BacnetPropertyIds ConvertAnalogOutputProperty(object propertyName)
        {
            // The cast throws InvalidCastException for a non-string argument. A null reference
            // casts to a null string, which matches no case and reaches the default branch.
            // Matching is exact and case-sensitive, so "units" does not match "Units".
            switch ((string)propertyName)
            {
                // Each label is an underscore-separated BACnet property name that maps to the
                // PROP_ constant of the same name in upper case, for example "Low_Limit" to
                // PROP_LOW_LIMIT.
                case "Units":
                    return BacnetPropertyIds.PROP_UNITS;
                case "Deadband":
                    return BacnetPropertyIds.PROP_DEADBAND;
                case "Low_Limit":
                    return BacnetPropertyIds.PROP_LOW_LIMIT;
                case "High_Limit":
                    return BacnetPropertyIds.PROP_HIGH_LIMIT;
                case "Resolution":
                    return BacnetPropertyIds.PROP_RESOLUTION;
                case "Time_Delay":
                    return BacnetPropertyIds.PROP_TIME_DELAY;
                case "Event_State":
                    return BacnetPropertyIds.PROP_EVENT_STATE;
                case "Object_Name":
                    return BacnetPropertyIds.PROP_OBJECT_NAME;
                case "Object_Type":
                    return BacnetPropertyIds.PROP_OBJECT_TYPE;
                case "Reliability":
                    return BacnetPropertyIds.PROP_RELIABILITY;
                case "Description":
                    return BacnetPropertyIds.PROP_DESCRIPTION;
                case "Notify_Type":
                    return BacnetPropertyIds.PROP_NOTIFY_TYPE;
                case "Device_Type":
                    return BacnetPropertyIds.PROP_DEVICE_TYPE;
                case "Profile_Name":
                    return BacnetPropertyIds.PROP_PROFILE_NAME;
                case "Status_Flags":
                    return BacnetPropertyIds.PROP_STATUS_FLAGS;
                case "Event_Enable":
                    return BacnetPropertyIds.PROP_EVENT_ENABLE;
                case "Limit_Enable":
                    return BacnetPropertyIds.PROP_LIMIT_ENABLE;
                case "Cov_Increment":
                    return BacnetPropertyIds.PROP_COV_INCREMENT;
                case "Present_Value":
                    return BacnetPropertyIds.PROP_PRESENT_VALUE;
                case "Priority_Array":
                    return BacnetPropertyIds.PROP_PRIORITY_ARRAY;
                case "Out_Of_Service":
                    return BacnetPropertyIds.PROP_OUT_OF_SERVICE;
                case "Max_Pres_Value":
                    return BacnetPropertyIds.PROP_MAX_PRES_VALUE;
                case "Min_Pres_Value":
                    return BacnetPropertyIds.PROP_MIN_PRES_VALUE;
                case "Acked_Transitions":
                    return BacnetPropertyIds.PROP_ACKED_TRANSITIONS;
                case "Event_Time_Stamps":
                    return BacnetPropertyIds.PROP_EVENT_TIME_STAMPS;
                // This case returns the same value as the default branch, so a caller cannot tell
                // "Object_Identifier" from an unrecognised name by the result alone.
                case "Object_Identifier":
                    return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
                case "Notification_Class":
                    return BacnetPropertyIds.PROP_NOTIFICATION_CLASS;
                case "Relinquish_Default":
                    return BacnetPropertyIds.PROP_RELINQUISH_DEFAULT;
                // Unknown names, misspellings and null all yield PROP_OBJECT_IDENTIFIER rather
                // than an error. For example, "Units " with a trailing space matches no case and
                // returns PROP_OBJECT_IDENTIFIER.
                default:
                    return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
            }
        }
    }

}
