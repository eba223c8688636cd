/*
 * Converts a raw value for a named analog-value property to the type that property carries,
 * returning null for null input or unlisted names.
 */
using System;
using System.IO.BACnet;

namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {
        private static object ConvertAnalogValueProperty(object propertyName, object value)
        {
            // Null values are rejected before the name is checked, so they yield null even for
            // unknown names.
            if (value == null)
            {
                return null;
            }
            if (propertyName == null)
            {
                return null;
            }

            // The cast throws InvalidCastException for a non-string name, and matching is exact
            // and case-sensitive.
            switch ((string)propertyName)
            {
                case "Units":
                case "Event_State":
                case "Reliability":
                case "Notify_Type":
                case "Object_Type":
                case "Time_Delay":
                case "Notification_Class":
                    // Negative numbers throw OverflowException, e.g. -1, and non-numeric strings
                    // throw FormatException.
                    return System.Convert.ToUInt32(value);

                case "Deadband":
                case "Low_Limit":
                case "High_Limit":
                case "Cov_Increment":
                case "Present_Value":
                case "Relinquish_Default":
                    // Doubles narrow to float, losing precision beyond about seven digits.
                    return System.Convert.ToSingle(value);

                case "Object_Name":
                case "Description":
                case "Device_Type":
                case "Profile_Name":
                case "Priority_Array":
                case "Event_Time_Stamps":
                case "Object_Identifier":
                    // Composite values keep only their ToString text.
                    return value.ToString();

                case "Event_Enable":
                case "Limit_Enable":
                case "Status_Flags":
                case "Acked_Transitions":
                    // The value goes through its string form, so it must use text that
                    // BacnetBitString.Parse accepts.
                    return BacnetBitString.Parse(value.ToString());

                case "Out_Of_Service":
                    // Accepts "True"/"False" strings, and any nonzero number becomes true.
                    return System.Convert.ToBoolean(value);

                default:
                    // Unknown names return null, the same as null input, so callers cannot tell
                    // the two apart.
                    return null;
            }
        }
    }
}
