/*
 * Maps property names given as underscore-separated strings, such as "Event_State" or "File_Size",
 * to matching BacnetPropertyIds values from System.IO.BACnet. Two private static lookups follow
 * the same pattern. Each casts its object argument to string and matches it exactly against its
 * own fixed set of names. Any name outside that set falls back to PROP_OBJECT_IDENTIFIER. The two
 * sets overlap on names such as "Description", "Object_Name" and "Profile_Name", which map to the
 * same ids in both.
 */
using System.IO.BACnet;

namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {
        /// <summary>
        /// Covers event-related names such as "Acked_Transitions", "Event_Parameters" and
        /// "Fault_Type" along with general object names; for example "Time_Delay_Normal" gives
        /// PROP_TIME_DELAY_NORMAL.
        /// </summary>
        private static BacnetPropertyIds ParsePropertyId6(object i)
        {
            // The cast throws InvalidCastException when i is not a string, while a null i casts to
            // null, matches no case and reaches the default. Matching is ordinal and
            // case-sensitive, so "event_state" does not match "Event_State".
            switch ((string)i)
            {
                case "Acked_Transitions":
                    return BacnetPropertyIds.PROP_ACKED_TRANSITIONS;
                case "Notification_Class":
                    return BacnetPropertyIds.PROP_NOTIFICATION_CLASS;
                case "Description":
                    return BacnetPropertyIds.PROP_DESCRIPTION;
                case "Event_Enable":
                    return BacnetPropertyIds.PROP_EVENT_ENABLE;
                case "Event_State":
                    return BacnetPropertyIds.PROP_EVENT_STATE;
                case "Event_Type":
                    return BacnetPropertyIds.PROP_EVENT_TYPE;
                case "Notify_Type":
                    return BacnetPropertyIds.PROP_NOTIFY_TYPE;
                case "Object_Identifier":
                    return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
                case "Object_Name":
                    return BacnetPropertyIds.PROP_OBJECT_NAME;
                case "Object_Property_Reference":
                    return BacnetPropertyIds.PROP_OBJECT_PROPERTY_REFERENCE;
                case "Object_Type":
                    return BacnetPropertyIds.PROP_OBJECT_TYPE;
                case "Event_Parameters":
                    return BacnetPropertyIds.PROP_EVENT_PARAMETERS;
                case "Reliability":
                    return BacnetPropertyIds.PROP_RELIABILITY;
                case "Status_Flags":
                    return BacnetPropertyIds.PROP_STATUS_FLAGS;
                case "Event_Time_Stamps":
                    return BacnetPropertyIds.PROP_EVENT_TIME_STAMPS;
                case "Profile_Name":
                    return BacnetPropertyIds.PROP_PROFILE_NAME;
                case "Event_Message_Texts":
                    return BacnetPropertyIds.PROP_EVENT_MESSAGE_TEXTS;
                case "Event_Message_Texts_Config":
                    return BacnetPropertyIds.PROP_EVENT_MESSAGE_TEXTS_CONFIG;
                case "Event_Detection_Enable":
                    return BacnetPropertyIds.PROP_EVENT_DETECTION_ENABLE;
                case "Time_Delay_Normal":
                    return BacnetPropertyIds.PROP_TIME_DELAY_NORMAL;
                case "Fault_Parameters":
                    return BacnetPropertyIds.PROP_FAULT_PARAMETERS;
                case "Fault_Type":
                    return BacnetPropertyIds.PROP_FAULT_TYPE;
                // Unknown names return the same value as "Object_Identifier", so the result alone
                // cannot tell a recognised name from an unrecognised one.
                default:
                    return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
            }
        }

        /// <summary>
        /// Same pattern as ParsePropertyId6 but for file-related names such as
        /// "File_Access_Method", "Record_Count" and "Read_Only"; names found only in the other
        /// lookup, like "Event_State", fall to the default here.
        /// </summary>
        private static BacnetPropertyIds ParseFilePropertyId(object i)
        {
            // Same cast rules as above: non-string input throws, null reaches the default, and
            // case must match exactly.
            switch ((string)i)
            {
                case "Archive":
                    return BacnetPropertyIds.PROP_ARCHIVE;
                case "Description":
                    return BacnetPropertyIds.PROP_DESCRIPTION;
                case "File_Access_Method":
                    return BacnetPropertyIds.PROP_FILE_ACCESS_METHOD;
                case "File_Size":
                    return BacnetPropertyIds.PROP_FILE_SIZE;
                case "File_Type":
                    return BacnetPropertyIds.PROP_FILE_TYPE;
                case "Modification_Date":
                    return BacnetPropertyIds.PROP_MODIFICATION_DATE;
                case "Object_Identifier":
                    return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
                case "Object_Name":
                    return BacnetPropertyIds.PROP_OBJECT_NAME;
                case "Object_Type":
                    return BacnetPropertyIds.PROP_OBJECT_TYPE;
                case "Read_Only":
                    return BacnetPropertyIds.PROP_READ_ONLY;
                case "Record_Count":
                    return BacnetPropertyIds.PROP_RECORD_COUNT;
                case "Profile_Name":
                    return BacnetPropertyIds.PROP_PROFILE_NAME;
                // Falls back to PROP_OBJECT_IDENTIFIER, so "Object_Identifier" and any unknown
                // name both map to the same id.
                default:
                    return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
            }
        }
    }
}
