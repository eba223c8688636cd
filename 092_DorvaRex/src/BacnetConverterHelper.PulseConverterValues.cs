/*
 * Converts a raw value for a named pulse-converter property into the .NET type that property is
 * handled as: signed or unsigned integer, float, boolean, parsed BACnet bit string or plain text.
 * The property name alone picks the conversion, and a null value, a null name or an unlisted name
 * all return null.
 */
using System;
using System.IO.BACnet;

namespace DorvaRex
{

    public partial class BacnetConverterHelper
    {
        private static object ConvertPulseConverterProperty(object propertyName, object value)
        {
            if (value == null)
            {
                return null;
            }
            if (propertyName == null)
            {
                return null;
            }

            // The cast throws InvalidCastException if the name is a non-string object.
            switch ((string)propertyName)
            {
                case "Count":
                case "Time_Delay":
                case "Count_Before_Change":
                    // Convert.ToInt32 rounds fractional numbers to the nearest even integer, so
                    // 2.5 becomes 2, and it throws on non-numeric text.
                    return Convert.ToInt32(value);

                case "Units":
                case "Event_State":
                case "Notify_Type":
                case "Reliability":
                case "Object_Type":
                case "Time_Delay_Normal":
                case "Notification_Class":
                    return Convert.ToUInt32(value);

                case "Deadband":
                case "Low_Limit":
                case "High_Limit":
                case "Scale_Factor":
                case "Adjust_Value":
                case "Cov_Increment":
                case "Present_Value":
                    return Convert.ToSingle(value);

                case "Out_Of_Service":
                case "Event_Detection_Enable":
                    return Convert.ToBoolean(value);

                case "Status_Flags":
                case "Event_Enable":
                case "Acked_Transitions":
                    // The value is turned into a string before parsing, so any object whose
                    // ToString gives bit-string text is accepted.
                    return BacnetBitString.Parse(value.ToString());

                case "Description":
                case "Object_Name":
                case "Update_Time":
                case "Limit_Enable":
                case "Profile_Name":
                case "Input_Reference":
                case "Count_Change_Time":
                case "Event_Time_Stamps":
                case "Object_Identifier":
                case "Event_Message_Texts":
                case "Event_Message_Texts_Config":
                    // These stay as text, including identifiers and timestamps, with no parsing.
                    return value.ToString();

                default:
                    return null;
            }
        }
    }

}
