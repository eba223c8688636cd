/*
 * Turns a property name written as underscore-separated words, such as "Present_Value", into the
 * matching BACnetPropertyIds value for the System.IO.BACnet library. It is a single static lookup
 * in the BacnetConverterHelper partial class and keeps no state, so callers can use it in any
 * order.
 */
using System.IO.BACnet;

namespace DorvaRex;

public partial class BacnetConverterHelper
{
    /// <summary>
    /// Takes object rather than string, so the caller can pass any value without casting first.
    /// </summary>
    private static BacnetPropertyIds ParsePropertyId4(object bacnetPropertyIdStr)
    {
        // Each case is a constant string pattern, so it matches only when the argument is a string
        // with exactly the same characters and case. For example, "present_value", "
        // Present_Value" or a boxed number all fall to the default.
        switch (bacnetPropertyIdStr)
        {
            case "Acked_Transitions":
                return BacnetPropertyIds.PROP_ACKED_TRANSITIONS;

            case "Notification_Class":
                return BacnetPropertyIds.PROP_NOTIFICATION_CLASS;

            case "Notify_Type":
                return BacnetPropertyIds.PROP_NOTIFY_TYPE;

            case "Number_Of_States":
                return BacnetPropertyIds.PROP_NUMBER_OF_STATES;

            // This explicit case returns the same value as the default, so the result alone cannot
            // show whether the input was recognised.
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

            case "Profile_Name":
                return BacnetPropertyIds.PROP_PROFILE_NAME;

            case "Reliability":
                return BacnetPropertyIds.PROP_RELIABILITY;

            case "Relinquish_Default":
                return BacnetPropertyIds.PROP_RELINQUISH_DEFAULT;

            case "State_Text":
                return BacnetPropertyIds.PROP_STATE_TEXT;

            case "Status_Flags":
                return BacnetPropertyIds.PROP_STATUS_FLAGS;

            case "Time_Delay":
                return BacnetPropertyIds.PROP_TIME_DELAY;

            case "Time_Delay_Normal":
                return BacnetPropertyIds.PROP_TIME_DELAY_NORMAL;

            case "Description":
                return BacnetPropertyIds.PROP_DESCRIPTION;
                
            case "Device_Type":
                return BacnetPropertyIds.PROP_DEVICE_TYPE;

            case "Event_Detection_Enable":
                return BacnetPropertyIds.PROP_EVENT_DETECTION_ENABLE;

            case "Event_Enable":
                return BacnetPropertyIds.PROP_EVENT_ENABLE;

            case "Event_State":
                return BacnetPropertyIds.PROP_EVENT_STATE;

            case "Event_Message_Texts":
                return BacnetPropertyIds.PROP_EVENT_MESSAGE_TEXTS;

            case "Event_Message_Texts_Config":
                return BacnetPropertyIds.PROP_EVENT_MESSAGE_TEXTS_CONFIG;

            case "Event_Time_Stamps":
                return BacnetPropertyIds.PROP_EVENT_TIME_STAMPS;

            case "Feedback_Value":
                return BacnetPropertyIds.PROP_FEEDBACK_VALUE;

            case "Current_Command_Priority":
                return BacnetPropertyIds.PROP_CURRENT_COMMAND_PRIORITY;

            case "Priority_Array":
                return BacnetPropertyIds.PROP_PRIORITY_ARRAY;

            // Null, non-string and unlisted names all give PROP_OBJECT_IDENTIFIER instead of an
            // exception.
            default:
                return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
        }
    }
}
