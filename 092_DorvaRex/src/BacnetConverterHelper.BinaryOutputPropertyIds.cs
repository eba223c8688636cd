/*
 * Turns a property name, passed as an object holding a string, into the matching BacnetPropertyIds
 * value through one private static lookup in this part of the partial class. Each of the 33 listed
 * names maps to exactly one PROP_ constant. Any other string, including Object_Identifier itself,
 * yields PROP_OBJECT_IDENTIFIER, so the method never throws for an unknown name.
 */
using System;
using System.IO.BACnet;

namespace DorvaRex;
public partial class BacnetConverterHelper
{
    #region Property handling

    /// <summary>
    /// Convert a string to a PropertyIdentifier
    /// Does not support proprietary values
    /// </summary>
    /// <param name="str">String</param>
    /// <returns>PropertyIdentifier</returns>
    private static BacnetPropertyIds ConvertBinaryOutputProperty(Object str)
    {
        // The explicit cast throws InvalidCastException when the argument is not a string, but a
        // null argument casts cleanly, matches no case and reaches the default branch. Matching is
        // exact and case-sensitive, so "present_value" or "Present Value" also falls through to
        // the default.
        switch ((string)str)
        {
            // Names are spelled with capitalised words joined by underscores, and the cases run in
            // alphabetical order. A new name therefore has to use that exact spelling to be found.
            case "Acked_Transitions":
                return BacnetPropertyIds.PROP_ACKED_TRANSITIONS;
            case "Active_Text":
                return BacnetPropertyIds.PROP_ACTIVE_TEXT;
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
            case "Event_Detection_Enable":
                return BacnetPropertyIds.PROP_EVENT_DETECTION_ENABLE;
            case "Event_Enable":
                return BacnetPropertyIds.PROP_EVENT_ENABLE;
            case "Event_Message_Texts":
                return BacnetPropertyIds.PROP_EVENT_MESSAGE_TEXTS;
            case "Event_Message_Texts_Config":
                return BacnetPropertyIds.PROP_EVENT_MESSAGE_TEXTS_CONFIG;
            case "Event_State":
                return BacnetPropertyIds.PROP_EVENT_STATE;
            case "Event_Time_Stamps":
                return BacnetPropertyIds.PROP_EVENT_TIME_STAMPS;
            case "Feedback_Value":
                return BacnetPropertyIds.PROP_FEEDBACK_VALUE;
            case "Inactive_Text":
                return BacnetPropertyIds.PROP_INACTIVE_TEXT;
            case "Minimum_Off_Time":
                return BacnetPropertyIds.PROP_MINIMUM_OFF_TIME;
            case "Minimum_On_Time":
                return BacnetPropertyIds.PROP_MINIMUM_ON_TIME;
            case "Notification_Class":
                return BacnetPropertyIds.PROP_NOTIFICATION_CLASS;
            case "Notify_Type":
                return BacnetPropertyIds.PROP_NOTIFY_TYPE;
            case "Object_Name":
                return BacnetPropertyIds.PROP_OBJECT_NAME;
            case "Object_Type":
                return BacnetPropertyIds.PROP_OBJECT_TYPE;
            case "Out_Of_Service":
                return BacnetPropertyIds.PROP_OUT_OF_SERVICE;
            case "Polarity":
                return BacnetPropertyIds.PROP_POLARITY;
            // For example, "Present_Value" returns PROP_PRESENT_VALUE, while "Present_value"
            // differs only in case and returns PROP_OBJECT_IDENTIFIER.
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
            case "Time_Delay_Normal":
                return BacnetPropertyIds.PROP_TIME_DELAY_NORMAL;
            case "Time_Of_Active_Time_Reset":
                return BacnetPropertyIds.PROP_TIME_OF_ACTIVE_TIME_RESET;
            case "Time_Of_State_Count_Reset":
                return BacnetPropertyIds.PROP_TIME_OF_STATE_COUNT_RESET;
            // Object_Identifier shares the default branch, so a caller cannot tell a real request
            // for it from an unrecognised name. For example, "Units" is not listed and returns
            // PROP_OBJECT_IDENTIFIER.
            case "Object_Identifier":
            default:
                return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
        }
    }

    #endregion


}
