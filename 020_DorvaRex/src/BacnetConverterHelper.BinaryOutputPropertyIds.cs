/*
 * Translates a BACnet property name given as text, such as "Present_Value", into the matching
 * BacnetPropertyIds value from the System.IO.BACnet library. A single private static method in the
 * partial BacnetConverterHelper class holds a fixed table of 34 names, keeps no state and can be
 * called in any order.
 */
using System.IO.BACnet;

namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {
        /// <summary>
        /// The argument is typed object, but only a string or a null reference gets past the cast
        /// below; any other runtime type throws InvalidCastException before any name is checked.
        /// </summary>
        private static BacnetPropertyIds GetPropertyId2(object i)
        {
            // Matching is exact and case-sensitive, so "Present_Value" returns PROP_PRESENT_VALUE,
            // while "present_value" or "Present Value" matches no case and falls through to the
            // default; a null reference also matches no case.
            switch ((string)i)
            {
                // Each case returns at once and C# rejects duplicate case labels, so every name
                // maps to exactly one id and the order of the cases has no effect on the result.
                case "Acked_Transitions":
                    return BacnetPropertyIds.PROP_ACKED_TRANSITIONS;
                case "Active_Text":
                    return BacnetPropertyIds.PROP_ACTIVE_TEXT;
                case "Change_Of_State_Count":
                    return BacnetPropertyIds.PROP_CHANGE_OF_STATE_COUNT;
                case "Change_Of_State_Time":
                    return BacnetPropertyIds.PROP_CHANGE_OF_STATE_TIME;
                case "Notification_Class":
                    return BacnetPropertyIds.PROP_NOTIFICATION_CLASS;
                case "Description":
                    return BacnetPropertyIds.PROP_DESCRIPTION;
                case "Device_Type":
                    return BacnetPropertyIds.PROP_DEVICE_TYPE;
                case "Elapsed_Active_Time":
                    return BacnetPropertyIds.PROP_ELAPSED_ACTIVE_TIME;
                case "Event_Enable":
                    return BacnetPropertyIds.PROP_EVENT_ENABLE;
                case "Event_State":
                    return BacnetPropertyIds.PROP_EVENT_STATE;
                case "Feedback_Value":
                    return BacnetPropertyIds.PROP_FEEDBACK_VALUE;
                case "Inactive_Text":
                    return BacnetPropertyIds.PROP_INACTIVE_TEXT;
                case "Minimum_Off_Time":
                    return BacnetPropertyIds.PROP_MINIMUM_OFF_TIME;
                case "Minimum_On_Time":
                    return BacnetPropertyIds.PROP_MINIMUM_ON_TIME;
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
                case "Polarity":
                    return BacnetPropertyIds.PROP_POLARITY;
                case "Present_Value":
                    return BacnetPropertyIds.PROP_PRESENT_VALUE;
                case "Priority_Array":
                    return BacnetPropertyIds.PROP_PRIORITY_ARRAY;
                case "Reliability":
                    return BacnetPropertyIds.PROP_RELIABILITY;
                case "Relinquish_Default":
                    return BacnetPropertyIds.PROP_RELINQUISH_DEFAULT;
                case "Status_Flags":
                    return BacnetPropertyIds.PROP_STATUS_FLAGS;
                case "Time_Delay":
                    return BacnetPropertyIds.PROP_TIME_DELAY;
                case "Time_Of_Active_Time_Reset":
                    return BacnetPropertyIds.PROP_TIME_OF_ACTIVE_TIME_RESET;
                case "Time_Of_State_Count_Reset":
                    return BacnetPropertyIds.PROP_TIME_OF_STATE_COUNT_RESET;
                case "Event_Time_Stamps":
                    return BacnetPropertyIds.PROP_EVENT_TIME_STAMPS;
                case "Profile_Name":
                    return BacnetPropertyIds.PROP_PROFILE_NAME;
                case "Event_Message_Texts":
                    return BacnetPropertyIds.PROP_EVENT_MESSAGE_TEXTS;
                // Keys are compared whole, never by prefix, so "Event_Message_Texts_Config" lands
                // here and not on the shorter "Event_Message_Texts" key above it.
                case "Event_Message_Texts_Config":
                    return BacnetPropertyIds.PROP_EVENT_MESSAGE_TEXTS_CONFIG;
                case "Event_Detection_Enable":
                    return BacnetPropertyIds.PROP_EVENT_DETECTION_ENABLE;
                case "Time_Delay_Normal":
                    return BacnetPropertyIds.PROP_TIME_DELAY_NORMAL;
                // Unknown, misspelled and null names all return PROP_OBJECT_IDENTIFIER, the same
                // value as the "Object_Identifier" case, so the return value alone cannot show
                // whether the name was recognised.
                default:
                    return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
            }
        }
    }
}
