/*
 * Maps property names given as text to BACnet property identifiers, with one table for
 * averaging-style objects and one for binary-input-style objects. Both methods are private and
 * static, share no state and can be called in any order. Each turns its argument into text with
 * ToString and matches it exactly, including case. Null and any name it does not list fall back to
 * PROP_OBJECT_IDENTIFIER.
 */
using System.IO.BACnet;

namespace DorvaRex;
/// <summary>
/// Helper class for converting BACnet enum to string and vice versa.
/// </summary>
public partial class BacnetConverterHelper
{




    /// <summary>
    /// Resolves averaging property names (sample counts, min/max values and their timestamps,
    /// window settings) to BACnet property identifiers.
    /// </summary>
    private static BacnetPropertyIds ConvertAveragingProperty(object i)
    {
        // The null-conditional call turns a null argument into a null string, which matches no
        // case and falls through to the default instead of throwing.
        switch (i?.ToString())
        {
            case "Attempted_Samples": return BacnetPropertyIds.PROP_ATTEMPTED_SAMPLES;
            case "Average_Value": return BacnetPropertyIds.PROP_AVERAGE_VALUE;
            // Matching is by whole string, so the name with the "_Timestamp" suffix and the
            // shorter name without it each resolve to their own identifier.
            case "Maximum_Value_Timestamp": return BacnetPropertyIds.PROP_MAXIMUM_VALUE_TIMESTAMP;
            case "Maximum_Value": return BacnetPropertyIds.PROP_MAXIMUM_VALUE;
            case "Minimum_Value_Timestamp": return BacnetPropertyIds.PROP_MINIMUM_VALUE_TIMESTAMP;
            case "Minimum_Value": return BacnetPropertyIds.PROP_MINIMUM_VALUE;
            case "Object_Identifier": return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
            case "Object_Name": return BacnetPropertyIds.PROP_OBJECT_NAME;
            case "Object_Property_Reference": return BacnetPropertyIds.PROP_OBJECT_PROPERTY_REFERENCE;
            case "Object_Type": return BacnetPropertyIds.PROP_OBJECT_TYPE;
            case "Profile_Name": return BacnetPropertyIds.PROP_PROFILE_NAME;
            case "Valid_Samples": return BacnetPropertyIds.PROP_VALID_SAMPLES;
            case "Variance_Value": return BacnetPropertyIds.PROP_VARIANCE_VALUE;
            case "Window_Interval": return BacnetPropertyIds.PROP_WINDOW_INTERVAL;
            // The text must be exactly "Window_Sample", singular, to reach PROP_WINDOW_SAMPLES.
            case "Window_Sample": return BacnetPropertyIds.PROP_WINDOW_SAMPLES;

            // Unknown, misspelled or differently cased names, such as "average_value", return
            // PROP_OBJECT_IDENTIFIER. A caller cannot tell that result from a genuine
            // "Object_Identifier" match.
            default: return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
        }
    }

    /// <summary>
    /// Resolves alarm, event and status property names to BACnet property identifiers, using the
    /// same exact-text matching and fallback as ConvertAveragingProperty.
    /// </summary>
    private static BacnetPropertyIds ConvertBinaryInputProperty(object i)
    {
        // Any object is accepted and only its ToString text counts, so the string "Polarity" and
        // any other object whose text is "Polarity" give the same identifier.
        switch (i?.ToString())
        {
            case "Active_Text": return BacnetPropertyIds.PROP_ACTIVE_TEXT;
            case "Acked_Transitions": return BacnetPropertyIds.PROP_ACKED_TRANSITIONS;
            case "Alarm_Value": return BacnetPropertyIds.PROP_ALARM_VALUE;
            case "Change_Of_State_Count": return BacnetPropertyIds.PROP_CHANGE_OF_STATE_COUNT;
            case "Change_Of_State_Time": return BacnetPropertyIds.PROP_CHANGE_OF_STATE_TIME;
            case "Description": return BacnetPropertyIds.PROP_DESCRIPTION;
            case "Device_Type": return BacnetPropertyIds.PROP_DEVICE_TYPE;
            case "Elapsed_Active_Time": return BacnetPropertyIds.PROP_ELAPSED_ACTIVE_TIME;
            case "Event_Detection_Enable": return BacnetPropertyIds.PROP_EVENT_DETECTION_ENABLE;
            case "Event_Enable": return BacnetPropertyIds.PROP_EVENT_ENABLE;
            case "Event_Message_Texts_Config": return BacnetPropertyIds.PROP_EVENT_MESSAGE_TEXTS_CONFIG;
            case "Event_Message_Texts": return BacnetPropertyIds.PROP_EVENT_MESSAGE_TEXTS;
            case "Event_State": return BacnetPropertyIds.PROP_EVENT_STATE;
            case "Event_Time_Stamps": return BacnetPropertyIds.PROP_EVENT_TIME_STAMPS;
            case "Status_Flags": return BacnetPropertyIds.PROP_STATUS_FLAGS;
            case "Inactive_Text": return BacnetPropertyIds.PROP_INACTIVE_TEXT;
            case "Notification_Class": return BacnetPropertyIds.PROP_NOTIFICATION_CLASS;
            case "Notify_Type": return BacnetPropertyIds.PROP_NOTIFY_TYPE;
            // This explicit case returns the same value as the default, so it changes no result.
            case "Object_Identifier": return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
            case "Object_Name": return BacnetPropertyIds.PROP_OBJECT_NAME;
            case "Object_Type": return BacnetPropertyIds.PROP_OBJECT_TYPE;
            case "Out_Of_Service": return BacnetPropertyIds.PROP_OUT_OF_SERVICE;
            case "Polarity": return BacnetPropertyIds.PROP_POLARITY;
            case "Present_Value": return BacnetPropertyIds.PROP_PRESENT_VALUE;
            case "Profile_Name": return BacnetPropertyIds.PROP_PROFILE_NAME;
            case "Reliability": return BacnetPropertyIds.PROP_RELIABILITY;
            case "Time_Delay": return BacnetPropertyIds.PROP_TIME_DELAY;
            // "Time_Delay" and "Time_Delay_Normal" are separate exact entries, so one name never
            // matches the other.
            case "Time_Delay_Normal": return BacnetPropertyIds.PROP_TIME_DELAY_NORMAL;
            case "Time_Of_Active_Time_Reset": return BacnetPropertyIds.PROP_TIME_OF_ACTIVE_TIME_RESET;
            case "Time_Of_State_Count_Reset": return BacnetPropertyIds.PROP_TIME_OF_STATE_COUNT_RESET;
            // Null input and unlisted names end here and return PROP_OBJECT_IDENTIFIER, just as in
            // the averaging table.
            default: return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
        }
    }


}
