/*
 * Turns a raw BACnet property value into a typed value chosen by the property name, for binary
 * value objects and calendar objects. Each method casts the name to string and switches on it.
 * Listed names become a string, a UInt32, a BacnetBitString or a Boolean. A null value, a null
 * name or an unlisted name yields null, and any conversion error propagates to the caller.
 */
using System;
using System.IO.BACnet;

namespace DorvaRex
{
    /// <summary>
    /// Class for Bacnet helper conversion.
    /// </summary>
    public partial class BacnetConverterHelper
    {
        /// <summary>
        /// Function for converting a property value of a binary value object.
        /// </summary>
        /// <param name="i">Property name in bacnet class.</param>
        /// <param name="o">Property value.</param>
        /// <returns>Converted object, or null for an unknown property.</returns>
        private static object ConvertBinaryValueProperty(object i, object o)
        {
            // A null value returns before the name is inspected, so a null value with any name,
            // even a non-string one, returns null without throwing.
            if (o == null)
                return null;

            object result = null;

            try
            {
                if (i != null)
                {
                    // A name that is not a string throws InvalidCastException here, which the
                    // catch below rethrows.
                    switch ((string)i)
                    {
                        case "Object_Name":
                        case "Description":
                        case "Active_Text":
                        case "Inactive_Text":
                        case "Profile_Name":
                        case "Priority_Array":
                        case "Event_Time_Stamps":
                        case "Object_Identifier":
                        case "Change_Of_State_Time":
                        case "Time_Of_Active_Time_Reset":
                        case "Time_Of_State_Count_Reset":
                            // These properties, including composite ones such as the priority
                            // array, are passed on as their ToString text rather than parsed.
                            result = o.ToString();
                            break;
                        case "Time_Delay":
                        case "Reliability":
                        case "Object_Type":
                        case "Notify_Type":
                        case "Alarm_Value":
                        case "Event_State":
                        case "Present_Value":
                        case "Minimum_On_Time":
                        case "Minimum_Off_Time":
                        case "Notification_Class":
                        case "Relinquish_Default":
                        case "Elapsed_Active_Time":
                        case "Change_Of_State_Count":
                            // Convert.ToUInt32 accepts numeric types and numeric strings. A
                            // negative or non-numeric input throws, and a fractional double is
                            // rounded to the nearest even number, so 2.5 becomes 2.
                            result = Convert.ToUInt32(o);
                            break;
                        case "Event_Enable":
                        case "Status_Flags":
                        case "Acked_Transitions":
                            // The value is turned into text first, so Parse receives its ToString
                            // form whatever the original type was.
                            result = BacnetBitString.Parse(o.ToString());
                            break;
                        case "Out_Of_Service":
                            // Convert.ToBoolean treats any nonzero number as true and accepts
                            // "True" or "False" strings, ignoring case; other strings throw.
                            result = Convert.ToBoolean(o);
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception)
            {
                // This rethrows the same exception and keeps its original stack trace.
                throw;
            }

            // Stays null when the name is null or is not among the cases.
            return result;
        }

        /// <summary>
        /// Function for converting a property value of a calendar object.
        /// </summary>
        /// <param name="i">Property name in bacnet class.</param>
        /// <param name="o">Property value.</param>
        /// <returns>Converted object, or null for an unknown property.</returns>
        private static object ConvertCalendarProperty(object i, object o)
        {
            if (o == null)
                return null;

            object result = null;

            try
            {
                if (i != null)
                {
                    switch ((string)i)
                    {
                        case "Date_List":
                        case "Object_Name":
                        case "Description":
                        case "Profile_Name":
                        case "Object_Identifier":
                            result = o.ToString();
                            break;
                        case "Object_Type":
                            result = Convert.ToUInt32(o);
                            break;
                        case "Present_Value":
                            // Present_Value of a calendar is read as a Boolean, while the same
                            // name in a binary value object becomes a UInt32.
                            result = Convert.ToBoolean(o);
                            break;
                        default:
                            break;
                    }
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
