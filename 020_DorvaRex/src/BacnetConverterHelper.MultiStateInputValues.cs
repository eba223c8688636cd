/*
 * Converts a raw value for one named property into the .NET type used for it: text, a BACnet bit
 * string, an unsigned or signed integer, a boolean or a float. The property name selects the
 * conversion, and a null value or an unlisted name gives null.
 */
using System;
using System.IO.BACnet;

namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {
        /// <summary>
        /// A non-string i throws InvalidCastException at the switch, while a null i matches no case
        /// and returns null.
        /// </summary>
        private static object ConvertPropertyValue10(object i, object o)
        {
            if (o == null)
                return null;

            switch ((string)i)
            {
                case "Object_Identifier":
                case "Object_Name":
                case "Description":
                case "Event_Time_Stamps":
                case "Profile_Name":
                case "State_Text":
                case "Event_Message_Texts":
                case "Event_Message_Texts_Config":
                case "Device_Type":
                    return o.ToString();
                case "Event_Enable":
                case "Acked_Transitions":
                case "Status_Flags":
                    // The bit string is parsed from the value's text form, whatever the value's
                    // own type.
                    return System.IO.BACnet.BacnetBitString.Parse(o.ToString());
                case "Object_Type":
                case "Reliability":
                case "Number_Of_States":
                case "Notification_Class":
                case "Time_Delay_Normal":
                case "Notify_Type":
                case "Event_State":
                case "Fault_Values":
                case "Alarm_Values":
                    // Convert.ToUInt32 throws OverflowException for negatives such as -1 and
                    // FormatException for non-numeric strings.
                    return System.Convert.ToUInt32(o);
                case "Time_Delay":
                    return System.Convert.ToInt32(o);
                case "Out_Of_Service":
                case "Event_Detection_Enable":
                    return System.Convert.ToBoolean(o);
                case "Present_Value":
                    return System.Convert.ToSingle(o);
                default:
                    // An unknown name returns the same null as a null value, so callers cannot
                    // tell the two apart.
                    return null;
            }
        }
    }
}
