/*
 * Converts a raw accumulator property value to a typed result chosen by the property name: text,
 * unsigned or signed integers, a boolean, a parsed bit string, or a float.
 */
using System;
using System.IO.BACnet;

namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {
        private static object ConvertAccumulatorProperty(object propertyName, object value)
        {
            // A null value returns before the name is read, so the Convert calls never see null.
            if (value == null)
            {
                return null;
            }

            // A propertyName that is not a string throws InvalidCastException here, while a null
            // name matches no case and reaches default.
            switch ((string)propertyName)
            {
                case "Object_Identifier":
                case "Object_Name":
                case "Description":
                case "Device_Type":
                case "Profile_Name":
                case "Event_Time_Stamps":
                case "Value_Change_Time":
                    return value.ToString();

                case "Object_Type":
                case "Present_Value":
                case "Event_State":
                case "Reliability":
                case "Units":
                case "Prescale":
                case "Max_Pres_Value":
                case "Value_Set":
                case "Pulse_Rate":
                case "High_Limit":
                case "Limit_Monitoring_Interval":
                case "Notification_Class":
                case "Time_Delay":
                case "Notify_Type":
                    // Negative or too-large numbers throw OverflowException, for example -1 or
                    // 4294967296.
                    return Convert.ToUInt32(value);

                case "Out_Of_Service":
                    return Convert.ToBoolean(value);

                case "Status_Flags":
                case "Limit_Enable":
                case "Event_Enable":
                case "Acked_Transitions":
                    // The value is turned into text first, so the parser always receives its
                    // string form.
                    return BacnetBitString.Parse(value.ToString());

                case "Value_Before_Change":
                    return Convert.ToInt32(value);

                case "Scale":
                // Every unlisted name lands here too, so unknown properties become floats.
                default:
                    return Convert.ToSingle(value);
            }
        }
    }
}
