/*
 * Translates a device property name, given as text, into the matching BACnet property identifier
 * from the System.IO.BACnet library. A single switch compares the name against fixed keys written
 * in underscore-separated form. Each key returns its own identifier, except two keys that share
 * one result. Any name without a matching key resolves to the object-identifier property instead
 * of raising an error, so callers always get a usable value.
 */
using System.IO.BACnet;
namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {
        /// <summary>
        /// Takes object rather than string, so the caller may pass an untyped value, but it must
        /// actually hold a string or be null. Being private static, it is reachable only from
        /// within BacnetConverterHelper and keeps no state between calls.
        /// </summary>
        private static BacnetPropertyIds ConvertDeviceProperty(object propertyName)
        {
            // The explicit cast throws InvalidCastException for a non-string argument, such as a
            // boxed int. A null reference casts without error, matches no case and ends at the
            // default branch.
            switch ((string)propertyName)
            {
                // String cases use exact, case-sensitive comparison, so "location" or "Location "
                // with a trailing space fall through to the default. The cases are ordered roughly
                // by key length, but order has no effect on which one matches.
                case "Location":
                    return BacnetPropertyIds.PROP_LOCATION;
                case "Local_Date":
                    return BacnetPropertyIds.PROP_LOCAL_DATE;
                case "Local_Time":
                    return BacnetPropertyIds.PROP_LOCAL_TIME;
                case "Model_Name":
                    return BacnetPropertyIds.PROP_MODEL_NAME;
                case "Utc_Offset":
                    return BacnetPropertyIds.PROP_UTC_OFFSET;
                case "Object_Type":
                    return BacnetPropertyIds.PROP_OBJECT_TYPE;
                case "Description":
                    return BacnetPropertyIds.PROP_DESCRIPTION;
                case "Object_List":
                    return BacnetPropertyIds.PROP_OBJECT_LIST;
                case "Object_Name":
                    return BacnetPropertyIds.PROP_OBJECT_NAME;
                case "Vendor_Name":
                    return BacnetPropertyIds.PROP_VENDOR_NAME;
                case "Apdu_Timeout":
                    return BacnetPropertyIds.PROP_APDU_TIMEOUT;
                case "Profile_Name":
                    return BacnetPropertyIds.PROP_PROFILE_NAME;
                case "System_Status":
                    return BacnetPropertyIds.PROP_SYSTEM_STATUS;
                case "Align_Intervals":
                    return BacnetPropertyIds.PROP_ALIGN_INTERVALS;
                case "Interval_Offset":
                    return BacnetPropertyIds.PROP_INTERVAL_OFFSET;
                case "Protocol_Version":
                    return BacnetPropertyIds.PROP_PROTOCOL_VERSION;
                case "Last_Restore_Time":
                    return BacnetPropertyIds.PROP_LAST_RESTORE_TIME;
                case "Protocol_Revision":
                    return BacnetPropertyIds.PROP_PROTOCOL_REVISION;
                case "Vendor_Identifier":
                    return BacnetPropertyIds.PROP_VENDOR_IDENTIFIER;
                case "Database_Revision":
                    return BacnetPropertyIds.PROP_DATABASE_REVISION;
                case "Firmware_Revision":
                    return BacnetPropertyIds.PROP_FIRMWARE_REVISION;
                case "Configuration_Files":
                    return BacnetPropertyIds.PROP_CONFIGURATION_FILES;
                case "Last_Restart_Reason":
                    return BacnetPropertyIds.PROP_LAST_RESTART_REASON;
                case "Apdu_Segment_Timeout":
                    return BacnetPropertyIds.PROP_APDU_SEGMENT_TIMEOUT;
                case "Max_Segments_Accepted":
                    return BacnetPropertyIds.PROP_MAX_SEGMENTS_ACCEPTED;
                // Key capitalisation is not uniform, as in "APDU" here and "Cov" in
                // Active_Cov_Subscriptions. Input must copy each key's exact spelling, or it
                // silently becomes the default result.
                case "Number_Of_APDU_Retries":
                    return BacnetPropertyIds.PROP_NUMBER_OF_APDU_RETRIES;
                case "Time_Of_Device_Restart":
                    return BacnetPropertyIds.PROP_TIME_OF_DEVICE_RESTART;
                case "Device_Address_Binding":
                    return BacnetPropertyIds.PROP_DEVICE_ADDRESS_BINDING;
                case "Backup_Failure_Timeout":
                    return BacnetPropertyIds.PROP_BACKUP_FAILURE_TIMEOUT;
                case "Segmentation_Supported":
                    return BacnetPropertyIds.PROP_SEGMENTATION_SUPPORTED;
                case "Structured_Object_List":
                    return BacnetPropertyIds.PROP_STRUCTURED_OBJECT_LIST;
                case "Daylight_Savings_Status":
                    return BacnetPropertyIds.PROP_DAYLIGHT_SAVINGS_STATUS;
                case "Active_Cov_Subscriptions":
                    return BacnetPropertyIds.PROP_ACTIVE_COV_SUBSCRIPTIONS;
                case "Max_APDU_Length_Accepted":
                    return BacnetPropertyIds.PROP_MAX_APDU_LENGTH_ACCEPTED;
                case "Protocol_Services_Supported":
                    return BacnetPropertyIds.PROP_PROTOCOL_SERVICES_SUPPORTED;
                case "Application_Software_Version":
                    return BacnetPropertyIds.PROP_APPLICATION_SOFTWARE_VERSION;
                case "Time_Synchronization_Interval":
                    return BacnetPropertyIds.PROP_TIME_SYNCHRONIZATION_INTERVAL;
                case "Restart_Notification_Supported":
                case "Restart_Notification_Recipients":
                    return BacnetPropertyIds.PROP_RESTART_NOTIFICATION_RECIPIENTS;
                case "Protocol_Object_Types_Supported":
                    return BacnetPropertyIds.PROP_PROTOCOL_OBJECT_TYPES_SUPPORTED;
                case "Time_Synchronization_Recipients":
                    return BacnetPropertyIds.PROP_TIME_SYNCHRONIZATION_RECIPIENTS;
                // This key is longer than Time_Synchronization_Recipients and is a separate case.
                // Each of the two names therefore maps to its own recipients property.
                case "Utc_Time_Synchronization_Recipients":
                    return BacnetPropertyIds.PROP_UTC_TIME_SYNCHRONIZATION_RECIPIENTS;
                // Unknown, misspelled or null names end here. For example, "Vendor_ID" returns
                // PROP_OBJECT_IDENTIFIER, and the caller cannot tell this fallback apart from a
                // real request for that property.
                default:
                    return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
            }
        }
    }
}
