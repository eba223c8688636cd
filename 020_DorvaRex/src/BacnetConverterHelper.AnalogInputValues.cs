/*
 * Converts a raw BACnet property value into a typed value chosen by the property name: text, an
 * unsigned integer, a float, a boolean or a parsed bit string. A null value, or a name not listed,
 * gives null.
 */
using System;
using System.IO.BACnet;

namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {
        /// <summary>
        /// Key is cast to string, so a key of any other type throws InvalidCastException, while a
        /// null key matches no case.
        /// </summary>
        private static object ConvertBacnetProperty2(object Key, object Value)
        {
            if (Value == null) return null;

            try
            {
                switch ((string)Key)
                {
                    case "Object_Identifier":
                    case "Object_Name":
                    case "Description":
                    case "Device_Type":
                    case "Profile_Name":
                    case "Priority_Array":
                    case "Event_Time_Stamps":
                        return Value.ToString();

                    case "Units":
                    case "Event_State":
                    case "Reliability":
                    case "Notify_Type":
                    case "Time_Delay":
                    case "Object_Type":
                    case "Update_Interval":
                    case "Notification_Class":
                        // A negative input such as -1 throws OverflowException here instead of
                        // wrapping.
                        return System.Convert.ToUInt32(Value);

                    case "Present_Value":
                    case "Cov_Increment":
                    case "Deadband":
                    case "Low_Limit":
                    case "High_Limit":
                    case "Resolution":
                    case "Max_Pres_Value":
                    case "Min_Pres_Value":
                        return System.Convert.ToSingle(Value);

                    case "Out_Of_Service":
                        return System.Convert.ToBoolean(Value);

                    case "Status_Flags":
                    case "Event_Enable":
                    case "Acked_Transitions":
                    case "Limit_Enable":
                        // Parse gets the value's ToString text, so that text decides the resulting
                        // bits.
                        return System.IO.BACnet.BacnetBitString.Parse(Value.ToString());
                }
            }
            catch (Exception)
            {
                // Conversion exceptions reach the caller with their original stack trace.
                throw;
            }

            return null;
        }
    }
}
