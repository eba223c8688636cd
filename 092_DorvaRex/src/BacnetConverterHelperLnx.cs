/*
 * Converts property-name strings into BACnet property identifiers from System.IO.BACnet, with one
 * lookup for group objects and one for life-safety point objects. Each method takes an object that
 * must be null or a string, and switches on the exact name. Null and any unmatched name both fall
 * back to the object identifier, so a caller cannot tell a real "Object_Identifier" request from
 * an unknown one. The two methods share no state and can be called in any order.
 */
using System.IO.BACnet;

namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {
        /// <summary>
        /// Maps only the seven names below, which are also in ConvertLifeSafetyPointProperty with the same
        /// results. Anything else, including null, yields the object identifier.
        /// </summary>
        static private BacnetPropertyIds ConvertGroupProperty(object i)
        {
            // Null is answered here before the cast, with the same fallback the default case
            // gives.
            if (i == null)
            {
                return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
            }
            // A non-null argument that is not a string makes this cast throw InvalidCastException
            // rather than reach the fallback. Matching is ordinal and case-sensitive, so
            // "object_name" or "Object Name" goes to the default.
            switch ((string)i)
            {
                case "Object_Name":
                    return BacnetPropertyIds.PROP_OBJECT_NAME;
                case "Object_Type":
                    return BacnetPropertyIds.PROP_OBJECT_TYPE;
                case "Description":
                    return BacnetPropertyIds.PROP_DESCRIPTION;
                case "Profile_Name":
                    return BacnetPropertyIds.PROP_PROFILE_NAME;
                case "Present_Value":
                    return BacnetPropertyIds.PROP_PRESENT_VALUE;
                case "Object_Identifier":
                    return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
                case "List_Of_Group_Members":
                    // Of the seven names here, only "List_Of_Group_Members" is absent from the
                    // life-safety lookup.
                    return BacnetPropertyIds.PROP_LIST_OF_GROUP_MEMBERS;
                default:
                    // The fallback is a valid identifier rather than an error, so a misspelled
                    // name silently reads the object identifier.
                    return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
            }
        }

        /// <summary>
        /// Resolves a life-safety point property name to its BACnet identifier. It covers status,
        /// alarm, event and mode properties on top of the common naming ones. Null and unmatched
        /// input behave as in the group lookup.
        /// </summary>
        static private BacnetPropertyIds ConvertLifeSafetyPointProperty(object i)
        {
            if (i == null)
            {
                return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
            }
            // Same contract as the group lookup: a non-string throws InvalidCastException, and the
            // match is case-sensitive.
            switch ((string)i)
            {
                case "Mode":
                    return BacnetPropertyIds.PROP_MODE;
                case "Units":
                    return BacnetPropertyIds.PROP_UNITS;
                case "Setting":
                    return BacnetPropertyIds.PROP_SETTING;
                case "Silenced":
                    return BacnetPropertyIds.PROP_SILENCED;
                case "Member_Of":
                    return BacnetPropertyIds.PROP_MEMBER_OF;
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
                case "Alarm_Values":
                    return BacnetPropertyIds.PROP_ALARM_VALUES;
                case "Event_Enable":
                    return BacnetPropertyIds.PROP_EVENT_ENABLE;
                case "Fault_Values":
                    return BacnetPropertyIds.PROP_FAULT_VALUES;
                case "Profile_Name":
                    return BacnetPropertyIds.PROP_PROFILE_NAME;
                case "Status_Flags":
                    return BacnetPropertyIds.PROP_STATUS_FLAGS;
                case "Present_Value":
                    return BacnetPropertyIds.PROP_PRESENT_VALUE;
                case "Accepted_Modes":
                    return BacnetPropertyIds.PROP_ACCEPTED_MODES;
                case "Direct_Reading":
                    return BacnetPropertyIds.PROP_DIRECT_READING;
                case "Tracking_Value":
                    return BacnetPropertyIds.PROP_TRACKING_VALUE;
                // Both the singular and the plural spelling resolve to the same identifier, so
                // either form read from input is accepted.
                case "Out_Of_Service":
                case "Out_Of_Services":
                    return BacnetPropertyIds.PROP_OUT_OF_SERVICE;
                case "Acked_Transitions":
                    return BacnetPropertyIds.PROP_ACKED_TRANSITIONS;
                case "Event_Time_Stamps":
                    return BacnetPropertyIds.PROP_EVENT_TIME_STAMPS;
                case "Object_Identifier":
                    return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
                case "Operation_Expected":
                    return BacnetPropertyIds.PROP_OPERATION_EXPECTED;
                case "Notification_Class":
                    return BacnetPropertyIds.PROP_NOTIFICATION_CLASS;
                case "Maintenance_Required":
                    return BacnetPropertyIds.PROP_MAINTENANCE_REQUIRED;
                case "Life_Safety_Alarm_Values":
                    return BacnetPropertyIds.PROP_LIFE_SAFETY_ALARM_VALUES;
                // Any name not listed above, such as "List_Of_Group_Members", ends here and yields
                // the object identifier.
                default:
                    return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
            }
        }
    }
}
