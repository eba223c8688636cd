/*
 * Converts a device property value to the type used for that property name: text for names, dates,
 * lists and identifiers, unsigned integers for counts, revisions and timeouts, signed integers for
 * the UTC offset and system status, and booleans for two flags. A null name, a null value and any
 * name not listed all yield null, so callers cannot tell an unknown property from a missing value.
 */
namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {
        private static object ConvertDeviceProperty(object propertyName, object value)
        {
            // Needed because Convert.ToUInt32, ToInt32 and ToBoolean turn null into 0 or false
            // rather than null.
            if (value == null)
            {
                return null;
            }

            if (propertyName == null)
            {
                return null;
            }

            // The cast throws InvalidCastException if the name is a non-string object, and
            // matching is exact and case-sensitive.
            switch ((string)propertyName)
            {
                case "Object_List":
                case "Object_Name":
                case "Vendor_Name":
                case "Description":
                case "Local_Date":
                case "Local_Time":
                case "Model_Name":
                case "Profile_Name":
                case "Location":
                case "Last_Restore_Time":
                case "Object_Identifier":
                case "Firmware_Revision":
                case "Configuration_Files":
                case "Device_Address_Binding":
                case "Time_Of_Device_Restart":
                case "Structured_Object_List":
                case "Active_Cov_Subscriptions":
                case "Protocol_Services_Supported":
                case "Application_Software_Version":
                case "Restart_Notification_Supported":
                case "Protocol_Object_Types_Supported":
                case "Time_Synchronization_Recipients":
                case "Utc_Time_Synchronization_Recipients":
                    // Values whose type does not override ToString yield only the type name.
                    return value.ToString();

                case "Object_Type":
                case "Apdu_Timeout":
                case "Interval_Offset":
                case "Protocol_Version":
                case "Protocol_Revision":
                case "Vendor_Identifier":
                case "Database_Revision":
                case "Last_Restart_Reason":
                case "Apdu_Segment_Timeout":
                case "Max_Segments_Accepted":
                case "Number_Of_APDU_Retries":
                case "Backup_Failure_Timeout":
                case "Segmentation_Supported":
                case "Max_APDU_Length_Accepted":
                case "Time_Synchronization_Interval":
                    // Throws OverflowException for out-of-range numbers such as -1 and
                    // FormatException for non-numeric strings.
                    return System.Convert.ToUInt32(value);

                case "Utc_Offset":
                case "System_Status":
                    return System.Convert.ToInt32(value);

                case "Align_Intervals":
                case "Daylight_Savings_Status":
                    // Numbers give true when non-zero, and strings must read true or false,
                    // ignoring case.
                    return System.Convert.ToBoolean(value);

                default:
                    return null;
            }
        }
    }
}
