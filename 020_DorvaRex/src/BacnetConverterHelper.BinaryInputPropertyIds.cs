/*
 * Translates a property name, given as text spelled with underscores such as "Present_Value", into
 * the matching BACnet property identifier. It is one part of the partial BacnetConverterHelper
 * class. The names listed here are the properties handled for binary input objects. Any name not
 * listed yields the object-identifier property instead of an error.
 */
using System.IO.BACnet;

namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {
        /// <summary>
        /// Takes the name as object, so the caller can pass a boxed value, but it must be a string
        /// or null at run time.
        /// </summary>
        private static BacnetPropertyIds GetPropertyId(object propertyName)
        {
            // A non-string argument throws InvalidCastException at this cast. A null reference
            // casts to null, matches no case and reaches the default branch.
            switch ((string)propertyName)
            {
                // C# string switches compare ordinally and case-sensitively, so "present_value" or
                // "Present Value" matches nothing here and gets the default result.
                case "Acked_Transitions":
                    return BacnetPropertyIds.PROP_ACKED_TRANSITIONS;
                case "Active_Text":
                    return BacnetPropertyIds.PROP_ACTIVE_TEXT;
                case "Alarm_Value":
                    return BacnetPropertyIds.PROP_ALARM_VALUE;
                case "Change_Of_State_Count":
                    return BacnetPropertyIds.PROP_CHANGE_OF_STATE_COUNT;
                case "Change_Of_State_Time":
                    return BacnetPropertyIds.PROP_CHANGE_OF_STATE_TIME;
                case "Description":
                    return BacnetPropertyIds.PROP_DESCRIPTION;
                case "Device_Type":
                    return BacnetPropertyIds.PROP_DEVICE_TYPE;
                case "Elapsed_Active_Time":
                    return BacnetPropertyIds.PROP_ELAPSED_ACTIVE_TIME;
                case "Event_Enable":
                    return BacnetPropertyIds.PROP_EVENT_ENABLE;
                case "Event_Detection_Enable":
                    return BacnetPropertyIds.PROP_EVENT_DETECTION_ENABLE;
                case "Event_Message_Texts":
                    return BacnetPropertyIds.PROP_EVENT_MESSAGE_TEXTS;
                case "Event_Message_Texts_Config":
                    return BacnetPropertyIds.PROP_EVENT_MESSAGE_TEXTS_CONFIG;
                case "Event_State":
                    return BacnetPropertyIds.PROP_EVENT_STATE;
                case "Event_Time_Stamps":
                    return BacnetPropertyIds.PROP_EVENT_TIME_STAMPS;
                case "Inactive_Text":
                    return BacnetPropertyIds.PROP_INACTIVE_TEXT;
                case "Notification_Class":
                    return BacnetPropertyIds.PROP_NOTIFICATION_CLASS;
                case "Notify_Type":
                    return BacnetPropertyIds.PROP_NOTIFY_TYPE;
                // This case returns the same value as the default branch, so a caller cannot tell
                // a real "Object_Identifier" request from an unknown or null name.
                case "Object_Identifier":
                    return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
                case "Object_Name":
                    return BacnetPropertyIds.PROP_OBJECT_NAME;
                case "Object_Type":
                    return BacnetPropertyIds.PROP_OBJECT_TYPE;
                case "Out_Of_Service":
                    return BacnetPropertyIds.PROP_OUT_OF_SERVICE;
                case "Polarity":
                    return BacnetPropertyIds.PROP_POLARITY;
                case "Present_Value":
                    return BacnetPropertyIds.PROP_PRESENT_VALUE;
                case "Profile_Name":
                    return BacnetPropertyIds.PROP_PROFILE_NAME;
                case "Reliability":
                    return BacnetPropertyIds.PROP_RELIABILITY;
                case "Status_Flags":
                    return BacnetPropertyIds.PROP_STATUS_FLAGS;
                case "Time_Delay":
                    return BacnetPropertyIds.PROP_TIME_DELAY;
                case "Time_Delay_Normal":
                    return BacnetPropertyIds.PROP_TIME_DELAY_NORMAL;
                case "Time_Of_Active_Time_Reset":
                    return BacnetPropertyIds.PROP_TIME_OF_ACTIVE_TIME_RESET;
                case "Time_Of_State_Count_Reset":
                    return BacnetPropertyIds.PROP_TIME_OF_STATE_COUNT_RESET;
                // Unknown names, including the empty string, silently map to
                // PROP_OBJECT_IDENTIFIER rather than throwing.
                default:
                    return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
            }
        }
    }
}
