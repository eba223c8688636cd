/*
 * Turns an analog input property value, chosen by its property name, into a typed value for the
 * PLC: unsigned integer, float, string, BACnet bit string or boolean. It returns null when either
 * argument is null or the name is unlisted.
 */
using System;
using System.IO.BACnet;

namespace DorvaRex
{
    // Class is used to convert string of properties to readable for PLC
    public partial class BacnetConverterHelper
    {
        private static object ConvertAnalogInputProperty(object propertyName, object value)
        {
            if (value == null)
            {
                return null;
            }
            if (propertyName == null)
            {
                return null;
            }

            // propertyName must be a string; the cast throws for any other type.
            switch ((string)propertyName)
            {
                case "Object_Type":
                case "Units":
                case "Time_Delay":
                case "Notify_Type":
                case "Reliability":
                case "Event_State":
                case "Update_Interval":
                case "Notification_Class":
                    // Convert.ToUInt32 rounds fractional input to the nearest even integer, so 2.5
                    // becomes 2 and 3.5 becomes 4.
                    return Convert.ToUInt32(value);

                case "Present_Value":
                case "Cov_Increment":
                case "High_Limit":
                case "Low_Limit":
                case "Deadband":
                case "Resolution":
                case "Max_Pres_Value":
                case "Min_Pres_Value":
                    return Convert.ToSingle(value);

                case "Object_Name":
                case "Description":
                case "Profile_Name":
                case "Object_Identifier":
                case "Event_Time_Stamps":
                case "Device_Type":
                case "Priority_Array":
                    return value.ToString();

                case "Status_Flags":
                case "Acked_Transitions":
                case "Event_Enable":
                case "Limit_Enable":
                    // The value's text form must be in the format BacnetBitString.Parse accepts.
                    return BacnetBitString.Parse(value.ToString());

                case "Out_Of_Service":
                    return Convert.ToBoolean(value);

                default:
                    // Callers cannot tell an unknown name from a null input.
                    return null;
            }
        }
    }
}
