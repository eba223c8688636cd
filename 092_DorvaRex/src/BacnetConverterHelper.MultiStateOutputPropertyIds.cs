/*
 * Maps a textual property name, such as "Present_Value", to the matching
 * System.IO.BACnet.BacnetPropertyIds value through one switch over a fixed set of names. The
 * method lives in one part of the partial BacnetConverterHelper class and is private, so only code
 * in that class can call it. It keeps no state and calls nothing else, so the result depends only
 * on the argument. Any input that is not one of the listed strings still returns a value instead
 * of throwing.
 */
namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {
        /// <summary>
        /// Takes object rather than string, so callers can pass an untyped value straight in. Each
        /// case returns at once, so the case order has no effect on the result.
        /// </summary>
        private static System.IO.BACnet.BacnetPropertyIds ConvertMultiStateOutputProperty(object i)
        {
            // The "as" cast yields null for a null argument or any non-string object, such as a
            // boxed enum or an int. A null switch value matches no case and falls through to the
            // final return. Matching is exact and case-sensitive, so "present_value" or "Present
            // Value" does not hit the "Present_Value" case.
            switch(i as string)
            {
                case "Object_Identifier" :
                {
                    // This explicit case returns the same value as the fallback below, so a caller
                    // cannot tell a real "Object_Identifier" request from an unrecognised name by
                    // the result alone.
                    return System.IO.BACnet.BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
                }
                case "Reliability" :
                {
                    return System.IO.BACnet.BacnetPropertyIds.PROP_RELIABILITY;
                }
                case "Present_Value" :
                {
                    return System.IO.BACnet.BacnetPropertyIds.PROP_PRESENT_VALUE;
                }
                case "Feedback_Value" :
                {
                    return System.IO.BACnet.BacnetPropertyIds.PROP_FEEDBACK_VALUE;
                }
                case "Out_Of_Service" :
                {
                    return System.IO.BACnet.BacnetPropertyIds.PROP_OUT_OF_SERVICE;
                }
                case "Event_State" :
                {
                    return System.IO.BACnet.BacnetPropertyIds.PROP_EVENT_STATE;
                }
                case "Status_Flags" :
                {
                    return System.IO.BACnet.BacnetPropertyIds.PROP_STATUS_FLAGS;
                }
                case "Notification_Class" :
                {
                    return System.IO.BACnet.BacnetPropertyIds.PROP_NOTIFICATION_CLASS;
                }
                case "Object_Name" :
                {
                    return System.IO.BACnet.BacnetPropertyIds.PROP_OBJECT_NAME;
                }
                case "Description" :
                {
                    return System.IO.BACnet.BacnetPropertyIds.PROP_DESCRIPTION;
                }
                case "Object_Type" :
                {
                    return System.IO.BACnet.BacnetPropertyIds.PROP_OBJECT_TYPE;
                }
                case "Device_Type" :
                {
                    return System.IO.BACnet.BacnetPropertyIds.PROP_DEVICE_TYPE;
                }
                case "Number_Of_States" :
                {
                    return System.IO.BACnet.BacnetPropertyIds.PROP_NUMBER_OF_STATES;
                }
                case "State_Text" :
                {
                    return System.IO.BACnet.BacnetPropertyIds.PROP_STATE_TEXT;
                }
                // Labels must match the whole string; "Time_Delay_Normal" is a separate case
                // further down and never reaches this one.
                case "Time_Delay" :
                {
                    return System.IO.BACnet.BacnetPropertyIds.PROP_TIME_DELAY;
                }
                case "Notify_Type" :
                {
                    return System.IO.BACnet.BacnetPropertyIds.PROP_NOTIFY_TYPE;
                }
                case "Event_Enable" :
                {
                    return System.IO.BACnet.BacnetPropertyIds.PROP_EVENT_ENABLE;
                }
                case "Acked_Transitions" :
                {
                    return System.IO.BACnet.BacnetPropertyIds.PROP_ACKED_TRANSITIONS;
                }
                case "Event_Time_Stamps" :
                {
                    return System.IO.BACnet.BacnetPropertyIds.PROP_EVENT_TIME_STAMPS;
                }
                case "Event_Message_Texts_Config" :
                {
                    return System.IO.BACnet.BacnetPropertyIds.PROP_EVENT_MESSAGE_TEXTS_CONFIG;
                }
                case "Event_Message_Texts" :
                {
                    return System.IO.BACnet.BacnetPropertyIds.PROP_EVENT_MESSAGE_TEXTS;
                }
                case "Event_Detection_Enable" :
                {
                    return System.IO.BACnet.BacnetPropertyIds.PROP_EVENT_DETECTION_ENABLE;
                }
                case "Priority_Array" :
                {
                    return System.IO.BACnet.BacnetPropertyIds.PROP_PRIORITY_ARRAY;
                }
                case "Current_Command_Priority" :
                {
                    return System.IO.BACnet.BacnetPropertyIds.PROP_CURRENT_COMMAND_PRIORITY;
                }
                case "Relinquish_Default" :
                {
                    return System.IO.BACnet.BacnetPropertyIds.PROP_RELINQUISH_DEFAULT;
                }
                case "Time_Delay_Normal" :
                {
                    return System.IO.BACnet.BacnetPropertyIds.PROP_TIME_DELAY_NORMAL;
                }
                // This is the last listed name; any string not among these cases drops out of the
                // switch.
                case "Profile_Name" :
                {
                    return System.IO.BACnet.BacnetPropertyIds.PROP_PROFILE_NAME;
                }
            }

            // This is the fallback for unknown names, null and non-string input. For example,
            // passing 42 or "Units" returns PROP_OBJECT_IDENTIFIER rather than raising an error.
            return System.IO.BACnet.BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
        }
    }
}
