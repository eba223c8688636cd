/*
 * Translates textual property names for two kinds of BACnet objects, event enrollment and file,
 * into the System.IO.BACnet BacnetPropertyIds enumeration. Each private static converter casts its
 * argument to a string and matches it exactly against a fixed list of names. Any name not in that
 * list maps to PROP_OBJECT_IDENTIFIER. Neither method keeps state, so they can be called in any
 * order and from any thread.
 */
using System.IO.BACnet;
namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {
        private static BacnetPropertyIds ConvertEventEnrollmentProperty(object i)
        {
            // The cast throws InvalidCastException if the argument is a non-string object. A null
            // argument casts to a null string, matches no case and goes to the default. Matching
            // is ordinal and case-sensitive, so "event_state" or "Event_State " (trailing space)
            // falls through to the default.
            switch ((string)i)
            {
                case "Acked_Transitions":
                    return BacnetPropertyIds.PROP_ACKED_TRANSITIONS;
                case "Description":
                    return BacnetPropertyIds.PROP_DESCRIPTION;
                case "Event_Enable":
                    return BacnetPropertyIds.PROP_EVENT_ENABLE;
                case "Event_State":
                    return BacnetPropertyIds.PROP_EVENT_STATE;
                case "Event_Type":
                    return BacnetPropertyIds.PROP_EVENT_TYPE;
                case "Event_Parameters":
                    return BacnetPropertyIds.PROP_EVENT_PARAMETERS;
                case "Event_Time_Stamps":
                    return BacnetPropertyIds.PROP_EVENT_TIME_STAMPS;
                case "Event_Message_Texts":
                    return BacnetPropertyIds.PROP_EVENT_MESSAGE_TEXTS;
                case "Event_Message_Texts_Config":
                    return BacnetPropertyIds.PROP_EVENT_MESSAGE_TEXTS_CONFIG;
                case "Event_Detection_Enable":
                    return BacnetPropertyIds.PROP_EVENT_DETECTION_ENABLE;
                case "Fault_Parameters":
                    return BacnetPropertyIds.PROP_FAULT_PARAMETERS;
                case "Fault_Type":
                    return BacnetPropertyIds.PROP_FAULT_TYPE;
                case "Notification_Class":
                    return BacnetPropertyIds.PROP_NOTIFICATION_CLASS;
                case "Notify_Type":
                    return BacnetPropertyIds.PROP_NOTIFY_TYPE;
                case "Object_Name":
                    return BacnetPropertyIds.PROP_OBJECT_NAME;
                case "Object_Property_Reference":
                    return BacnetPropertyIds.PROP_OBJECT_PROPERTY_REFERENCE;
                case "Object_Type":
                    return BacnetPropertyIds.PROP_OBJECT_TYPE;
                case "Profile_Name":
                    return BacnetPropertyIds.PROP_PROFILE_NAME;
                case "Reliability":
                    return BacnetPropertyIds.PROP_RELIABILITY;
                case "Status_Flags":
                    return BacnetPropertyIds.PROP_STATUS_FLAGS;
                // The only time-delay property recognised here is Time_Delay_Normal; "Time_Delay"
                // has no case and returns PROP_OBJECT_IDENTIFIER.
                case "Time_Delay_Normal":
                    return BacnetPropertyIds.PROP_TIME_DELAY_NORMAL;
                // Unrecognised names, for example "Present_Value", return PROP_OBJECT_IDENTIFIER
                // instead of throwing.
                default:
                    return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
            }
        }

        /// <summary>
        /// Has the same cast and matching behaviour as ConvertEventEnrollmentProperty. The common
        /// names Description, Object_Name, Object_Type and Profile_Name map to the same identifiers
        /// in both methods.
        /// </summary>
        private static BacnetPropertyIds ConvertFileProperty(object i)
        {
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
                case "Object_Name":
                    return BacnetPropertyIds.PROP_OBJECT_NAME;
                case "Object_Type":
                    return BacnetPropertyIds.PROP_OBJECT_TYPE;
                case "Profile_Name":
                    return BacnetPropertyIds.PROP_PROFILE_NAME;
                case "Read_Only":
                    return BacnetPropertyIds.PROP_READ_ONLY;
                case "Record_Count":
                    return BacnetPropertyIds.PROP_RECORD_COUNT;
                // As above, any unlisted name (null included) returns PROP_OBJECT_IDENTIFIER.
                default:
                    return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
            }
        }
    }
}
