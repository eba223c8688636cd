/*
 * Maps a trend-log property name to a typed value, choosing a string, unsigned integer, boolean,
 * date, BACnet bit string or float from the name, and gives static access to the shared Instance.
 * The converter returns null both for a null value and for any name it does not list.
 */
using System;
using System.IO.BACnet;

namespace DorvaRex
{
    /// <summary>
    /// Used to convert BACnet data.
    /// </summary>
    public partial class BacnetConverterHelper
    {
        private static object ConvertPropertyValue11(object propertyName, object value)
        {
            // A null value returns null before the name is checked, so no conversion below ever
            // sees null.
            if (value == null)
                return null;

            // The cast throws InvalidCastException when propertyName is not a string; a null name
            // falls through to default.
            switch ((string)propertyName)
            {
                case "Object_Identifier":
                case "Object_Name":
                case "Description":
                case "Profile_Name":
                case "Event_Time_Stamps":
                case "Event_Message_Texts":
                case "Event_Message_Texts_Config":
                case "Log_Device_Object_Property":
                    return value.ToString();

                case "Object_Type":
                case "Event_State":
                case "Reliability":
                case "Notify_Type":
                case "Buffer_Size":
                case "Record_Count":
                case "Log_Interval":
                case "Logging_Type":
                case "Interval_Offset":
                case "Last_Notify_Record":
                case "Notification_Class":
                case "Total_Record_Count":
                case "Notification_Threshold":
                case "Records_Since_Notification":
                case "Cov_Resubscription_Interval":
                    // Convert.ToUInt32 throws OverflowException for negative or too-large numbers
                    // and FormatException for non-numeric text; for example "300" becomes 300u.
                    return System.Convert.ToUInt32(value);

                case "Enable":
                case "Trigger":
                case "Stop_When_Full":
                case "Align_Intervals":
                case "Event_Detection_Enable":
                    return System.Convert.ToBoolean(value);

                case "Start_Time":
                case "Stop_Time":
                    // DateTime.Parse follows the current culture and throws FormatException on
                    // text it cannot read.
                    return DateTime.Parse(value.ToString());

                case "Event_Enable":
                case "Status_Flags":
                case "Acked_Transitions":
                    return BacnetBitString.Parse(value.ToString());

                case "Client_Cov_Increment":
                    return System.Convert.ToSingle(value);

                // Unlisted names give null, which callers cannot tell apart from a null value.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Used to convert BACnet data.
        /// </summary>
        public BacnetConverterHelper()
        {
        }

        /// <summary>
        /// Lets callers check for a missing instance before using GetInstance.
        /// </summary>
        internal static bool IsInstanceNull()
        {
            return Instance == null;
        }

        internal static BacnetConverterHelper GetInstance()
        {
            return Instance;
        }
    }
}
