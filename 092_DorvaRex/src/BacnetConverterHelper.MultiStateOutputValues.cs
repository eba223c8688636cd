/*
 * Turns a raw value for one property of a multi-state output object into a typed value chosen by
 * the property's name. A single switch maps each known name to an unsigned or signed integer, a
 * float, a boolean, a string, or a BACnet bit string parsed from the value's text.
 */
using System;
using System.IO.BACnet;

namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {
        //some properties need special conversions
        private static object ConvertMultiStateOutputProperty(object propertyName, object o)
        {
            object result = null;

            // A null value returns null before any conversion is attempted.
            if (o == null)
                return null;

            try
            {
                if (propertyName != null)
                {
                    // The cast throws InvalidCastException if propertyName is not a string.
                    switch ((string)propertyName)
                    {
                        case "Object_Type":
                        case "Notify_Type":
                        case "Event_State":
                        case "Reliability":
                        case "Notification_Class":
                        case "Time_Delay_Normal":
                        case "Number_Of_States":
                            // Negative input such as -1 makes Convert.ToUInt32 throw
                            // OverflowException.
                            result = Convert.ToUInt32(o);
                            return result;

                        //string type only
                        case "State_Text":
                        case "Object_Name":
                        case "Description":
                        case "Device_Type":
                        case "Profile_Name":
                        case "Priority_Array":
                        case "Object_Identifier":
                        case "Event_Time_Stamps":
                        case "Event_Message_Texts":
                        case "Current_Command_Priority":
                        case "Event_Message_Texts_Config":
                            // These properties are kept as text rather than parsed into structured
                            // values.
                            result = o.ToString();
                            return result;

                        case "Time_Delay":
                        case "Feedback_Value":
                            result = Convert.ToInt32(o);
                            return result;

                        case "Present_Value":
                        case "Relinquish_Default":
                            // A value such as the string "3" becomes the float 3.
                            result = Convert.ToSingle(o);
                            return result;

                        case "Out_Of_Service":
                            result = Convert.ToBoolean(o);
                            return result;

                        case "Event_Enable":
                        case "Status_Flags":
                        case "Acked_Transitions":
                            // The value's string form must be text that BacnetBitString.Parse
                            // accepts.
                            result = BacnetBitString.Parse(o.ToString());
                            return result;
                    }
                }
            }
            catch (System.Exception)
            {
                // Conversion errors reach the caller with their original stack trace.
                throw;
            }

            // Reached when propertyName is null or matches no case.
            return null;
        }
    }
}
