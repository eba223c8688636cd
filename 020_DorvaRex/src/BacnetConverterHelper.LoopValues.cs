/*
 * Maps a BACnet loop-object property name to the .NET type its value is held as, and converts a
 * raw value into that type; unlisted names and null values both yield null.
 */
using System;
using System.IO.BACnet;

namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {
        /// <summary>
        /// The property name arrives as an object and is cast to string; the raw value is converted
        /// by that name's group.
        /// </summary>
        private static object convertBacnetPropertyValue(object value, object sourceValue)
        {
            // This check runs before the name cast, so a null value returns null whatever the name
            // is.
            if (sourceValue == null)
                return (object) null;

            // A non-string name throws InvalidCastException, and a null name falls to default.
            switch ((string) value)
            {
                case "Deadband":
                case "Setpoint":
                case "Bias":
                case "Error_Limit":
                case "Cov_Increment":
                case "Present_Value":
                case "Maximum_Output":
                case "Minimum_Output":
                case "Derivate_Constant":
                case "Integral_Constant":
                case "Proportional_Constant":
                case "Controlled_Variable_Value":
                    // Convert.ToSingle parses strings with the current culture, so "21.5" gives
                    // 21.5f.
                    return (object) System.Convert.ToSingle(sourceValue);
                case "Action":
                case "Time_Delay":
                case "Output_Units":
                case "Update_Interval":
                case "Priority_For_Writing":
                case "Integral_Constant_Units":
                case "Derivate_Constant_Units":
                case "Controlled_Variable_Units":
                case "Proportional_Constant_Units":
                    // Doubles round half to even here, so 2.5 becomes 2.
                    return (object) System.Convert.ToInt32(sourceValue);
                case "Event_State":
                case "Object_Type":
                case "Reliability":
                case "Notify_Type":
                case "Time_Delay_Normal":
                case "Notification_Class":
                    // A negative input throws OverflowException.
                    return (object) System.Convert.ToUInt32(sourceValue);
                case "Out_Of_Service":
                case "Event_Detection_Enable":
                    // Strings must read "True" or "False"; any nonzero number gives true.
                    return (object) System.Convert.ToBoolean(sourceValue);
                case "Event_Enable":
                case "Status_Flags":
                case "Acked_Transitions":
                    return (object) BacnetBitString.Parse(sourceValue.ToString());
                case "Object_Name":
                case "Description":
                case "Profile_Name":
                case "Object_Identifier":
                case "Event_Time_Stamps":
                case "Setpoint_Reference":
                case "Event_Message_Texts":
                case "Event_Message_Texts_Config":
                case "Controlled_Variable_Reference":
                case "Manipulated_Variable_Reference":
                    return (object) sourceValue.ToString();
                default:
                    // Callers cannot tell an unknown name from a null value.
                    return (object) null;
            }
        }
    }
}
