/*
 * Translates a property name given as a string into the BACnet library's property identifier for
 * an analog value object, as one private static method of the partial helper class. The lookup is
 * a plain switch, with no shared state and no required order of calls.
 */
using System.IO.BACnet;
using System.IO.BACnet.Serialize;

namespace DorvaRex;

public partial class BacnetConverterHelper
{
    /// <summary>
    /// Matching is exact and case-sensitive: "Present_Value" maps to PROP_PRESENT_VALUE, while
    /// "present_value" or "Present Value" falls through to the default.
    /// </summary>
    private static BacnetPropertyIds ConvertAnalogValueProperty(object name)
    {
        // The cast throws InvalidCastException when name is an object that is not a string; a null
        // name casts to a null string, which matches no case and reaches the default.
        switch ((string)name)
        {
            case "Acked_Transitions":
                return BacnetPropertyIds.PROP_ACKED_TRANSITIONS;
            case "Cov_Increment":
                return BacnetPropertyIds.PROP_COV_INCREMENT;
            case "Deadband":
                return BacnetPropertyIds.PROP_DEADBAND;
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
            case "Low_Limit":
                return BacnetPropertyIds.PROP_LOW_LIMIT;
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
            case "Priority_Array":
                return BacnetPropertyIds.PROP_PRIORITY_ARRAY;
            case "Profile_Name":
                return BacnetPropertyIds.PROP_PROFILE_NAME;
            case "Reliability":
                return BacnetPropertyIds.PROP_RELIABILITY;
            case "Relinquish_Default":
                return BacnetPropertyIds.PROP_RELINQUISH_DEFAULT;
            case "Status_Flags":
                return BacnetPropertyIds.PROP_STATUS_FLAGS;
            case "Time_Delay":
                return BacnetPropertyIds.PROP_TIME_DELAY;
            case "Units":
                return BacnetPropertyIds.PROP_UNITS;
            // Any unmatched name returns PROP_OBJECT_IDENTIFIER, the same result as
            // "Object_Identifier", so a caller cannot tell an unknown name from that property by
            // the result alone.
            default:
                return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
        }
    }
}
