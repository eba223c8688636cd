/*
 * Turns a raw value read for a BACnet property into a .NET type picked by the property's name:
 * text, a boolean, an unsigned integer, a bit string or a float. A null value, or a name not
 * listed in the switch, yields null.
 */
using System;
using System.IO.BACnet;

namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {
        private static object ConvertFromBacnet(string property, object valueFromBacnet)
        {
            if (valueFromBacnet != null)
            {
                try
                {
                    // Names are matched exactly and case-sensitively, so "present_value" falls
                    // through to null.
                    switch ((property))
                    {
                        case ("Description"):
                        case ("Profile_Name"):
                        case ("Object_Name"):
                        case ("Object_Identifier"):
                        case ("Device_Type"):
                        case ("Priority_Array"):
                        case ("Event_Time_Stamps"):
                            {
                                return valueFromBacnet.ToString();
                            }
                        case ("Out_Of_Service"):
                            {
                                // Convert.ToBoolean accepts values such as true, "True" or a
                                // nonzero number, and throws FormatException on other text.
                                return Convert.ToBoolean(valueFromBacnet);
                            }
                        case ("Units"):
                        case ("Object_Type"):
                        case ("Notification_Class"):
                        case ("Reliability"):
                        case ("Event_State"):
                        case ("Notify_Type"):
                        case ("Time_Delay"):
                            {
                                // Throws OverflowException for negative or too-large numbers, e.g.
                                // -1.
                                return Convert.ToUInt32(valueFromBacnet);
                            }
                        case ("Status_Flags"):
                        case ("Event_Enable"):
                        case ("Acked_Transitions"):
                        case ("Limit_Enable"):
                            {
                                // Rebuilds the bit string from the value's text form, so ToString
                                // must yield text that BacnetBitString.Parse accepts.
                                return BacnetBitString.Parse(valueFromBacnet.ToString());
                            }
                        case ("Low_Limit"):
                        case ("High_Limit"):
                        case ("Present_Value"):
                        case ("Relinquish_Default"):
                        case ("Cov_Increment"):
                        case ("Deadband"):
                            {
                                return Convert.ToSingle(valueFromBacnet);
                            }
                    }
                }
                catch (Exception)
                {
                    // Conversion errors reach the caller unchanged, with their original stack
                    // trace.
                    throw;
                }
            }
            return null;
        }
    }
}
