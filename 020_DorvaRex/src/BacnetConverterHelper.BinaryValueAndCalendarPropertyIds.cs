/*
 * Maps BACnet property names given as strings to the library's BacnetPropertyIds values, with one
 * switch for binary value objects (28 names) and one for calendar objects (7 names). Each method
 * casts its argument to string, matches it exactly against its own list, and returns
 * PROP_OBJECT_IDENTIFIER for any name it does not list. Because of that shared fallback, a caller
 * cannot tell an unknown or misspelled name from a genuine "Object_Identifier".
 */
using System.IO.BACnet;

namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {
        /// <summary>
        /// Resolves one property name for a binary value object. The result depends only on the
        /// input string; no state is read or kept.
        /// </summary>
        private static BacnetPropertyIds ConvertBinaryValueProperty(object i)
        {
            // The cast throws InvalidCastException when i is a boxed non-string, such as an enum
            // value. A null i casts to null, matches no case and reaches the fallback below.
            // Matching is ordinal and case-sensitive, so "present_value" or " Present_Value" also
            // falls through.
            switch ((string)i)
            {
                // Case order has no effect, since every label is distinct and each returns at
                // once.
                case "Object_Identifier":
                    return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
                case "Elapsed_Active_Time":
                    return BacnetPropertyIds.PROP_ELAPSED_ACTIVE_TIME;
                case "Object_Name":
                    return BacnetPropertyIds.PROP_OBJECT_NAME;
                case "Relinquish_Default":
                    return BacnetPropertyIds.PROP_RELINQUISH_DEFAULT;
                case "Minimum_Off_Time":
                    return BacnetPropertyIds.PROP_MINIMUM_OFF_TIME;
                case "Time_Delay":
                    return BacnetPropertyIds.PROP_TIME_DELAY;
                case "Time_Of_State_Count_Reset":
                    return BacnetPropertyIds.PROP_TIME_OF_STATE_COUNT_RESET;
                case "Alarm_Value":
                    return BacnetPropertyIds.PROP_ALARM_VALUE;
                case "Out_Of_Service":
                    return BacnetPropertyIds.PROP_OUT_OF_SERVICE;
                case "Profile_Name":
                    return BacnetPropertyIds.PROP_PROFILE_NAME;
                case "Reliability":
                    return BacnetPropertyIds.PROP_RELIABILITY;
                case "Description":
                    return BacnetPropertyIds.PROP_DESCRIPTION;
                case "Minimum_On_Time":
                    return BacnetPropertyIds.PROP_MINIMUM_ON_TIME;
                case "Change_Of_State_Count":
                    return BacnetPropertyIds.PROP_CHANGE_OF_STATE_COUNT;
                case "Status_Flags":
                    return BacnetPropertyIds.PROP_STATUS_FLAGS;
                case "Active_Text":
                    return BacnetPropertyIds.PROP_ACTIVE_TEXT;
                case "Time_Of_Active_Time_Reset":
                    return BacnetPropertyIds.PROP_TIME_OF_ACTIVE_TIME_RESET;
                // For example, the string "Present_Value" returns PROP_PRESENT_VALUE here and also
                // in ConvertCalendarProperty.
                case "Present_Value":
                    return BacnetPropertyIds.PROP_PRESENT_VALUE;
                case "Event_Time_Stamps":
                    return BacnetPropertyIds.PROP_EVENT_TIME_STAMPS;
                case "Event_State":
                    return BacnetPropertyIds.PROP_EVENT_STATE;
                case "Event_Enable":
                    return BacnetPropertyIds.PROP_EVENT_ENABLE;
                case "Inactive_Text":
                    return BacnetPropertyIds.PROP_INACTIVE_TEXT;
                case "Change_Of_State_Time":
                    return BacnetPropertyIds.PROP_CHANGE_OF_STATE_TIME;
                case "Notify_Type":
                    return BacnetPropertyIds.PROP_NOTIFY_TYPE;
                case "Notification_Class":
                    return BacnetPropertyIds.PROP_NOTIFICATION_CLASS;
                case "Acked_Transitions":
                    return BacnetPropertyIds.PROP_ACKED_TRANSITIONS;
                case "Object_Type":
                    return BacnetPropertyIds.PROP_OBJECT_TYPE;
                // Priority_Array is listed only for binary value objects.
                case "Priority_Array":
                    return BacnetPropertyIds.PROP_PRIORITY_ARRAY;
            }
            // Unlisted names, empty strings and null all end here with the same value that
            // "Object_Identifier" returns.
            return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
        }

        /// <summary>
        /// Knows fewer names than ConvertBinaryValueProperty. For example, "Priority_Array" yields
        /// PROP_OBJECT_IDENTIFIER here, while "Date_List" is recognised only here.
        /// </summary>
        private static BacnetPropertyIds ConvertCalendarProperty(object i)
        {
            // The same cast and match rules as in ConvertBinaryValueProperty apply.
            switch ((string)i)
            {
                // This is the only name the calendar mapping has that the binary value mapping
                // does not.
                case "Date_List":
                    return BacnetPropertyIds.PROP_DATE_LIST;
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
            }
            // The same fallback as in ConvertBinaryValueProperty.
            return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
        }
    }
}
