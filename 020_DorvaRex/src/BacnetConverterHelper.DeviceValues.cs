/*
 * Converts a raw device property value into a typed object chosen by the property's name: text,
 * unsigned integer, signed integer or boolean. Null values and unrecognised names both yield null.
 */
using System;

namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {
        /// <summary>
        /// The name arrives as Object and is cast to string, so a non-string name throws
        /// InvalidCastException, while a null name falls through to default.
        /// </summary>
        static Object ConvertPropertyValue7(Object i, Object o)
        {
            // Checked before the name is cast, so a null value returns null even when the name is
            // not a string.
            if (o == null)
            {
                return null;
            }

            switch ((string)i)
            {
                case "Location":
                case "Utc_Time_Synchronization_Recipients":
                case "Local_Date":
                case "Model_Name":
                case "Local_Time":
                case "Object_List":
                case "Object_Name":
                case "Vendor_Name":
                case "Description":
                case "Profile_Name":
                case "Firmware_Revision":
                case "Last_Restore_Time":
                case "Object_Identifier":
                case "Configuration_Files":
                case "Time_Of_Device_Restart":
                case "Device_Address_Binding":
                case "Structured_Object_List":
                case "Active_Cov_Subscriptions":
                case "Protocol_Services_Supported":
                case "Application_Software_Version":
                case "Restart_Notification_Supported":
                case "Protocol_Object_Types_Supported":
                case "Time_Synchronization_Recipients":
                    // Every name in this group, including list-valued ones, becomes whatever the
                    // value's ToString returns.
                    return o.ToString();

                case "Apdu_Timeout":
                case "Protocol_Version":
                case "Database_Revision":
                case "Protocol_Revision":
                case "Vendor_Identifier":
                case "Last_Restart_Reason":
                case "Apdu_Segment_Timeout":
                case "Max_Segments_Accepted":
                case "Number_Of_APDU_Retries":
                case "Backup_Failure_Timeout":
                case "Segmentation_Supported":
                case "Max_APDU_Length_Accepted":
                case "Time_Synchronization_Interval":
                case "Interval_Offset":
                case "Object_Type":
                    // Convert.ToUInt32 turns "42" or 42 into 42u but throws OverflowException for
                    // -1 and FormatException for non-numeric text.
                    return (Object)System.Convert.ToUInt32(o);

                case "Utc_Offset":
                case "System_Status":
                    // A signed conversion keeps -60 as -60.
                    return (Object)System.Convert.ToInt32(o);

                case "Align_Intervals":
                case "Daylight_Savings_Status":
                    // Numeric values map nonzero to true; strings must read "True" or "False", in
                    // any case.
                    return (Object)System.Convert.ToBoolean(o);

                default:
                    // The caller cannot tell an unknown name from a null value, since both return
                    // null.
                    return null;
            }
        }
    }
}
