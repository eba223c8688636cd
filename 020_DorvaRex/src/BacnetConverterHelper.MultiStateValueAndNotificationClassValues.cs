/*
 * Turns a raw property value into the typed value BACnet expects, choosing the conversion by
 * property name: one method covers multi-state value properties, the other notification-class
 * properties. Both return null for a null value or an unlisted name, and they let conversion
 * errors reach the caller.
 */
using System;
using System.IO.BACnet;

namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {
        private static object ConvertPropertyValue8(object PropertyName, object Value)
        {
            object result = null;
            // A null value returns before the name is cast, so it never raises a cast error.
            if (Value == null) return null;
            try
            {
                // A name that is not a string throws InvalidCastException, while a null name
                // matches no case and yields null.
                switch ((string)PropertyName)
                {
                    case "Object_Type":
                    case "Notification_Class":
                    case "Number_Of_States":
                    case "Present_Value":
                    case "Time_Delay":
                    case "Event_State":
                    case "Notify_Type":
                    case "Reliability":
                    case "Alarm_Values":
                    case "Fault_Values":
                    case "Relinquish_Default":

                        // Enumerations and counts become uint: "3" gives 3u, but "-1" throws
                        // OverflowException and non-numeric text throws FormatException.
                        result = Convert.ToUInt32(Value);
                        break;

                    case "Event_Enable":
                    case "Status_Flags":
                    case "Acked_Transitions":
                        // Bit strings are parsed from the value's text form.
                        result = BacnetBitString.Parse(Value.ToString());
                        break;

                    case "Out_Of_Service":
                        result = Convert.ToBoolean(Value);
                        break;

                    case "State_Text":
                    case "Description":
                    case "Object_Name":
                    case "Profile_Name":
                    case "Priority_Array":
                    case "Event_Time_Stamps":
                    case "Object_Identifier":
                        // Compound values such as Priority_Array pass through as text and are not
                        // parsed.
                        result = Value.ToString();
                        break;

                    default:
                        break;
                }
            }
            catch (Exception)
            {
                // Rethrowing keeps the original stack trace for the caller.
                throw;
            }

            return result;
        }

        private static object ConvertEventPropertyValue(object propertyValue, object Value)
        {
            object result = null;
            if (Value == null) return null;

            try
            {
                // Names not listed here leave result null, the same as the other method's default.
                switch ((string)propertyValue)
                {
                    case "Object_Identifier":
                    case "Object_Name":
                    case "Description":
                    case "Profile_Name":
                    case "Recipient_List":

                        result = Value.ToString();
                        break;

                    case "Priority":
                    case "Object_Type":
                    case "Notification_Class":
                        result = Convert.ToUInt32(Value);
                        break;

                    case "Ack_Required":
                        result = BacnetBitString.Parse(Value.ToString());
                        break;
                }
            }
            catch (Exception)
            {
                throw;
            }

            return result;
        }
    }
}
