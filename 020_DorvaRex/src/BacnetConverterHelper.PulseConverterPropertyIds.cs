using System.IO.BACnet;

namespace DorvaRex
{
    /// <summary>
    /// Maps property names written as text to BACnet property identifiers.
    /// </summary>
    public partial class BacnetConverterHelper
    {
        /// <summary>
        /// Unknown names return the same identifier as "Object_Identifier", so a caller cannot tell
        /// a typo from a deliberate request for that property.
        /// </summary>
        private static BacnetPropertyIds ResolvePropertyId(object i) {
            // A null input casts to a null string, matches no name and falls back to
            // PROP_OBJECT_IDENTIFIER. Any non-string value throws InvalidCastException instead.
            // Matching is exact and case-sensitive, so "present_value" or "Present Value" also
            // falls back.
            return (string)i switch
            {
                "Present_Value" => BacnetPropertyIds.PROP_PRESENT_VALUE,
                "Description" => BacnetPropertyIds.PROP_DESCRIPTION,
                "Units" => BacnetPropertyIds.PROP_UNITS,
                "Object_Name" => BacnetPropertyIds.PROP_OBJECT_NAME,
                "Out_Of_Service" => BacnetPropertyIds.PROP_OUT_OF_SERVICE,
                "Update_Time" => BacnetPropertyIds.PROP_UPDATE_TIME,
                "Object_Type" => BacnetPropertyIds.PROP_OBJECT_TYPE,
                "Reliability" => BacnetPropertyIds.PROP_RELIABILITY,
                "Object_Identifier" => BacnetPropertyIds.PROP_OBJECT_IDENTIFIER,
                "High_Limit" => BacnetPropertyIds.PROP_HIGH_LIMIT,
                "Low_Limit" => BacnetPropertyIds.PROP_LOW_LIMIT,
                "Profile_Name" => BacnetPropertyIds.PROP_PROFILE_NAME,
                "Cov_Increment" => BacnetPropertyIds.PROP_COV_INCREMENT,
                "Limit_Enable" => BacnetPropertyIds.PROP_LIMIT_ENABLE,
                "Deadband" => BacnetPropertyIds.PROP_DEADBAND,
                "Event_Time_Stamps" => BacnetPropertyIds.PROP_EVENT_TIME_STAMPS,
                "Acked_Transitions" => BacnetPropertyIds.PROP_ACKED_TRANSITIONS,
                "Notify_Type" => BacnetPropertyIds.PROP_NOTIFY_TYPE,
                "Event_Message_Texts" => BacnetPropertyIds.PROP_EVENT_MESSAGE_TEXTS,
                "Event_Message_Texts_Config" => BacnetPropertyIds.PROP_EVENT_MESSAGE_TEXTS_CONFIG,
                "Event_Detection_Enable" => BacnetPropertyIds.PROP_EVENT_DETECTION_ENABLE,
                "Event_Enable" => BacnetPropertyIds.PROP_EVENT_ENABLE,
                "Event_State" => BacnetPropertyIds.PROP_EVENT_STATE,
                "Status_Flags" => BacnetPropertyIds.PROP_STATUS_FLAGS,
                "Notification_Class" => BacnetPropertyIds.PROP_NOTIFICATION_CLASS,
                "Time_Delay" => BacnetPropertyIds.PROP_TIME_DELAY,
                "Count" => BacnetPropertyIds.PROP_COUNT,
                "Count_Before_Change" => BacnetPropertyIds.PROP_COUNT_BEFORE_CHANGE,
                "Count_Change_Time" => BacnetPropertyIds.PROP_COUNT_CHANGE_TIME,
                "Scale_Factor" => BacnetPropertyIds.PROP_SCALE_FACTOR,
                "Input_Reference" => BacnetPropertyIds.PROP_INPUT_REFERENCE,
                "Adjust_Value" => BacnetPropertyIds.PROP_ADJUST_VALUE,
                "Time_Delay_Normal" => BacnetPropertyIds.PROP_TIME_DELAY_NORMAL,
                _ => BacnetPropertyIds.PROP_OBJECT_IDENTIFIER
            };
        }

    }
}
