/*
 * Turns a property name given as text into the matching BACnet property identifier from the
 * System.IO.BACnet enum, covering the names a life safety zone object can carry. Names outside
 * that set come back as the object identifier property rather than failing.
 */
using System.IO.BACnet;

namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {

        /// <summary>
        /// The argument is typed as object but cast straight to string. A value of any other type
        /// throws InvalidCastException before any matching happens. A null reference casts to a
        /// null string, matches no case, and returns PROP_OBJECT_IDENTIFIER.
        /// </summary>
        private static BacnetPropertyIds ToPropertyId(object i)
        {
            // The switch compares strings exactly, ordinal and case-sensitive, with no trimming.
            // "Present_Value" maps to PROP_PRESENT_VALUE. "present_value" or "Present_Value " with
            // a trailing space fall through to the default branch.
            switch ((string)i)
            {
                case "Acked_Transitions":
                    return BacnetPropertyIds.PROP_ACKED_TRANSITIONS;
                case "Alarm_Values":
                    return BacnetPropertyIds.PROP_ALARM_VALUES;
                case "Description":
                    return BacnetPropertyIds.PROP_DESCRIPTION;
                case "Device_Type":
                    return BacnetPropertyIds.PROP_DEVICE_TYPE;
                case "Event_Enable":
                    return BacnetPropertyIds.PROP_EVENT_ENABLE;
                case "Event_State":
                    return BacnetPropertyIds.PROP_EVENT_STATE;
                case "Fault_Values":
                    return BacnetPropertyIds.PROP_FAULT_VALUES;
                case "Notification_Class":
                    return BacnetPropertyIds.PROP_NOTIFICATION_CLASS;
                case "Notify_Type":
                    return BacnetPropertyIds.PROP_NOTIFY_TYPE;
                // The same result also comes from the default branch. A caller that receives
                // PROP_OBJECT_IDENTIFIER cannot tell whether the input named this property or was
                // unrecognised.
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
                case "Reliability":
                    return BacnetPropertyIds.PROP_RELIABILITY;
                case "Status_Flags":
                    return BacnetPropertyIds.PROP_STATUS_FLAGS;
                case "Time_Delay":
                    return BacnetPropertyIds.PROP_TIME_DELAY;
                case "Event_Time_Stamps":
                    return BacnetPropertyIds.PROP_EVENT_TIME_STAMPS;
                case "Maintenance_Required":
                    return BacnetPropertyIds.PROP_MAINTENANCE_REQUIRED;
                case "Member_Of":
                    return BacnetPropertyIds.PROP_MEMBER_OF;
                case "Mode":
                    return BacnetPropertyIds.PROP_MODE;
                case "Operation_Expected":
                    return BacnetPropertyIds.PROP_OPERATION_EXPECTED;
                case "Silenced":
                    return BacnetPropertyIds.PROP_SILENCED;
                case "Tracking_Value":
                    return BacnetPropertyIds.PROP_TRACKING_VALUE;
                case "Zone_Members":
                    return BacnetPropertyIds.PROP_ZONE_MEMBERS;
                case "Life_Safety_Alarm_Values":
                    return BacnetPropertyIds.PROP_LIFE_SAFETY_ALARM_VALUES;
                case "Profile_Name":
                    return BacnetPropertyIds.PROP_PROFILE_NAME;
                case "Accepted_Modes":
                    return BacnetPropertyIds.PROP_ACCEPTED_MODES;
                case "Event_Message_Texts":
                    return BacnetPropertyIds.PROP_EVENT_MESSAGE_TEXTS;
                case "Event_Message_Texts_Config":
                    return BacnetPropertyIds.PROP_EVENT_MESSAGE_TEXTS_CONFIG;
                case "Event_Detection_Enable":
                    return BacnetPropertyIds.PROP_EVENT_DETECTION_ENABLE;
                case "Time_Delay_Normal":
                    return BacnetPropertyIds.PROP_TIME_DELAY_NORMAL;
                // Any name missing from the list above, an empty string included, ends here. No
                // exception is raised, so callers never see an error for an unknown name.
                default:
                    return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
            }
        }
    }
}
