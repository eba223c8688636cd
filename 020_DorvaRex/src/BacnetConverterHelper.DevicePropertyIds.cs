/*
 * Maps a text property name onto a BACnet property identifier from the System.IO.BACnet library.
 * The names cover the properties a device object carries, such as vendor, protocol, timing,
 * time-synchronization, backup and restart settings. The private static method keeps no state and
 * expects an object that holds a string. The exact text picks one enum value, and any other string
 * falls back to the object identifier, so every string input yields some value.
 */
using System.IO.BACnet;

namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {
        /// <summary>
        /// Takes the name as object rather than string and never signals failure. An unknown name
        /// and "Object_Identifier" give the same result, so a caller that must know whether a name
        /// was recognized has to check that separately.
        /// </summary>
        private static BacnetPropertyIds ParsePropertyId7(object name)
        {
            // The explicit cast throws InvalidCastException when name holds a non-string, such as
            // a boxed int or enum value. A null name passes the cast as a null string, matches no
            // case label and so reaches default. Matching is ordinal and case-sensitive, so
            // "object_name", or "Object_Name" with a trailing space, does not hit the Object_Name
            // case.
            switch ((string)name)
            {
                // Most labels are the constant's words with underscores kept and only the first
                // letter of each word capitalized. For example, "Protocol_Services_Supported" maps
                // to PROP_PROTOCOL_SERVICES_SUPPORTED.
                case "Object_Identifier":
                    return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
                case "Object_Name":
                    return BacnetPropertyIds.PROP_OBJECT_NAME;
                case "Object_Type":
                    return BacnetPropertyIds.PROP_OBJECT_TYPE;
                case "System_Status":
                    return BacnetPropertyIds.PROP_SYSTEM_STATUS;
                case "Vendor_Name":
                    return BacnetPropertyIds.PROP_VENDOR_NAME;
                case "Vendor_Identifier":
                    return BacnetPropertyIds.PROP_VENDOR_IDENTIFIER;
                case "Model_Name":
                    return BacnetPropertyIds.PROP_MODEL_NAME;
                case "Firmware_Revision":
                    return BacnetPropertyIds.PROP_FIRMWARE_REVISION;
                case "Application_Software_Version":
                    return BacnetPropertyIds.PROP_APPLICATION_SOFTWARE_VERSION;
                case "Location":
                    return BacnetPropertyIds.PROP_LOCATION;
                case "Description":
                    return BacnetPropertyIds.PROP_DESCRIPTION;
                case "Protocol_Version":
                    return BacnetPropertyIds.PROP_PROTOCOL_VERSION;
                case "Protocol_Revision":
                    return BacnetPropertyIds.PROP_PROTOCOL_REVISION;
                case "Protocol_Services_Supported":
                    return BacnetPropertyIds.PROP_PROTOCOL_SERVICES_SUPPORTED;
                case "Protocol_Object_Types_Supported":
                    return BacnetPropertyIds.PROP_PROTOCOL_OBJECT_TYPES_SUPPORTED;
                case "Object_List":
                    return BacnetPropertyIds.PROP_OBJECT_LIST;
                case "Structured_Object_List":
                    return BacnetPropertyIds.PROP_STRUCTURED_OBJECT_LIST;
                case "Max_APDU_Length_Accepted":
                    return BacnetPropertyIds.PROP_MAX_APDU_LENGTH_ACCEPTED;
                case "Segmentation_Supported":
                    return BacnetPropertyIds.PROP_SEGMENTATION_SUPPORTED;
                case "Max_Segments_Accepted":
                    return BacnetPropertyIds.PROP_MAX_SEGMENTS_ACCEPTED;
                case "Local_Time":
                    return BacnetPropertyIds.PROP_LOCAL_TIME;
                case "Local_Date":
                    return BacnetPropertyIds.PROP_LOCAL_DATE;
                case "Utc_Offset":
                    return BacnetPropertyIds.PROP_UTC_OFFSET;
                case "Daylight_Savings_Status":
                    return BacnetPropertyIds.PROP_DAYLIGHT_SAVINGS_STATUS;
                // Abbreviations are not cased the same way across labels: this one is "Apdu",
                // while "Max_APDU_Length_Accepted" and "Number_Of_APDU_Retries" use "APDU".
                // Callers must therefore pass each label's exact spelling.
                case "Apdu_Segment_Timeout":
                    return BacnetPropertyIds.PROP_APDU_SEGMENT_TIMEOUT;
                case "Apdu_Timeout":
                    return BacnetPropertyIds.PROP_APDU_TIMEOUT;
                case "Number_Of_APDU_Retries":
                    return BacnetPropertyIds.PROP_NUMBER_OF_APDU_RETRIES;
                case "Time_Synchronization_Recipients":
                    return BacnetPropertyIds.PROP_TIME_SYNCHRONIZATION_RECIPIENTS;
                case "Utc_Time_Synchronization_Recipients":
                    return BacnetPropertyIds.PROP_UTC_TIME_SYNCHRONIZATION_RECIPIENTS;
                case "Time_Synchronization_Interval":
                    return BacnetPropertyIds.PROP_TIME_SYNCHRONIZATION_INTERVAL;
                case "Align_Intervals":
                    return BacnetPropertyIds.PROP_ALIGN_INTERVALS;
                case "Interval_Offset":
                    return BacnetPropertyIds.PROP_INTERVAL_OFFSET;
                case "Device_Address_Binding":
                    return BacnetPropertyIds.PROP_DEVICE_ADDRESS_BINDING;
                case "Database_Revision":
                    return BacnetPropertyIds.PROP_DATABASE_REVISION;
                case "Configuration_Files":
                    return BacnetPropertyIds.PROP_CONFIGURATION_FILES;
                case "Last_Restore_Time":
                    return BacnetPropertyIds.PROP_LAST_RESTORE_TIME;
                case "Backup_Failure_Timeout":
                    return BacnetPropertyIds.PROP_BACKUP_FAILURE_TIMEOUT;
                case "Active_Cov_Subscriptions":
                    return BacnetPropertyIds.PROP_ACTIVE_COV_SUBSCRIPTIONS;
                case "Last_Restart_Reason":
                    return BacnetPropertyIds.PROP_LAST_RESTART_REASON;
                case "Time_Of_Device_Restart":
                    return BacnetPropertyIds.PROP_TIME_OF_DEVICE_RESTART;
                case "Restart_Notification_Supported":
                case "Restart_Notification_Recipients":
                    return BacnetPropertyIds.PROP_RESTART_NOTIFICATION_RECIPIENTS;
                case "Profile_Name":
                    return BacnetPropertyIds.PROP_PROFILE_NAME;
                // Any text not listed above lands here and returns PROP_OBJECT_IDENTIFIER. For
                // example, "VENDOR_NAME" or "Vendor" returns the object identifier rather than
                // PROP_VENDOR_NAME.
                default:
                    return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
            }
        }
    }
}
