/*
 * Turns a property name, given as an object holding a string, into the matching BACnet property id
 * from the System.IO.BACnet library. The recognised names are a fixed set of 25, ranging from
 * identity and description properties to state text, alarm, fault and event properties. Any other
 * name falls back to the object identifier property.
 */
using System.IO.BACnet;

namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {
        private static BacnetPropertyIds ParsePropertyId3(object i)
        {
            // The argument must be a string or null. Any other type makes the cast throw
            // InvalidCastException. A null string matches no case and takes the default branch.
            switch ((string)i)
            {
                // Matching is exact and case-sensitive. For example, "object_name" or "Object
                // Name" do not match here and end up returning PROP_OBJECT_IDENTIFIER.
                case "Object_Identifier": return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
                case "Object_Name": return BacnetPropertyIds.PROP_OBJECT_NAME;
                case "Object_Type": return BacnetPropertyIds.PROP_OBJECT_TYPE;
                case "Description": return BacnetPropertyIds.PROP_DESCRIPTION;
                case "Profile_Name": return BacnetPropertyIds.PROP_PROFILE_NAME;
                case "Device_Type": return BacnetPropertyIds.PROP_DEVICE_TYPE;
                case "Alarm_Values": return BacnetPropertyIds.PROP_ALARM_VALUES;
                case "Event_Time_Stamps": return BacnetPropertyIds.PROP_EVENT_TIME_STAMPS;
                case "Fault_Values": return BacnetPropertyIds.PROP_FAULT_VALUES;
                case "Present_Value": return BacnetPropertyIds.PROP_PRESENT_VALUE;
                case "Event_Message_Texts": return BacnetPropertyIds.PROP_EVENT_MESSAGE_TEXTS;
                case "Event_Message_Texts_Config": return BacnetPropertyIds.PROP_EVENT_MESSAGE_TEXTS_CONFIG;
                case "Acked_Transitions": return BacnetPropertyIds.PROP_ACKED_TRANSITIONS;
                case "Notification_Class": return BacnetPropertyIds.PROP_NOTIFICATION_CLASS;
                case "State_Text": return BacnetPropertyIds.PROP_STATE_TEXT;
                case "Number_Of_States": return BacnetPropertyIds.PROP_NUMBER_OF_STATES;
                case "Status_Flags": return BacnetPropertyIds.PROP_STATUS_FLAGS;
                case "Event_Detection_Enable": return BacnetPropertyIds.PROP_EVENT_DETECTION_ENABLE;
                case "Notify_Type": return BacnetPropertyIds.PROP_NOTIFY_TYPE;
                case "Event_Enable": return BacnetPropertyIds.PROP_EVENT_ENABLE;
                case "Event_State": return BacnetPropertyIds.PROP_EVENT_STATE;
                case "Reliability": return BacnetPropertyIds.PROP_RELIABILITY;
                case "Out_Of_Service": return BacnetPropertyIds.PROP_OUT_OF_SERVICE;
                case "Time_Delay": return BacnetPropertyIds.PROP_TIME_DELAY;
                case "Time_Delay_Normal": return BacnetPropertyIds.PROP_TIME_DELAY_NORMAL;

                // Unknown names quietly return the same id as "Object_Identifier". Callers
                // therefore cannot tell a typo apart from a real request for the identifier.
                default: return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
            }
        }
    }
}
