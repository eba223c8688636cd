/*
 * Converts a raw value for one named property of an event enrollment object into the type that
 * property needs, choosing the conversion by the text of key. Name-like and structured properties
 * stay strings, numeric properties go through Convert to int or uint, flag sets become a
 * BacnetBitString, Event_Detection_Enable becomes a bool, and the property reference is parsed
 * into a BacnetDeviceObjectPropertyReference. A null value, a null key or an unmatched name gives
 * null, and conversion errors reach the caller.
 */
using System;
using System.IO.BACnet;

namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {
        /// <summary>
        /// The case is picked from key.ToString(), so key can be any object whose text is exactly
        /// one of the names below; matching is case-sensitive.
        /// </summary>
        static object ConvertEventEnrollmentProperty(object key, object value)
        {
            object ret = null;

            // A null value returns null before key is looked at, so even a known name yields null
            // here.
            if (value == null)
                return null;

            try
            {
                if (key != null)
                {
                    switch (key.ToString())
                    {
                        case "Object_Identifier":
                            ret = value.ToString();
                            break;
                        case "Object_Property_Reference":
                            // The library parser reads the text form, so value must already be
                            // text it accepts; if it throws, the exception leaves through the
                            // catch below.
                            ret = BacnetDeviceObjectPropertyReference.Parse(value.ToString());
                            break;
                        case "Event_Message_Texts":
                            ret = value.ToString();
                            break;
                        case "Object_Name":
                            ret = value.ToString();
                            break;
                        case "Event_Detection_Enable":
                            // Convert.ToBoolean takes a bool, a number (nonzero is true) or the
                            // text True or False in any case; other text throws FormatException.
                            ret = Convert.ToBoolean(value);
                            break;
                        case "Event_Enable":
                            ret = BacnetBitString.Parse(value.ToString());
                            break;
                        case "Event_State":
                            // ToUInt32 throws OverflowException on negative input such as -1,
                            // while Event_Type just below uses ToInt32 and would accept it.
                            ret = Convert.ToUInt32(value);
                            break;
                        case "Event_Type":
                            ret = Convert.ToInt32(value);
                            break;
                        case "Notification_Class":
                            ret = Convert.ToUInt32(value);
                            break;
                        case "Notify_Type":
                            ret = Convert.ToUInt32(value);
                            break;
                        case "Acked_Transitions":
                            ret = BacnetBitString.Parse(value.ToString());
                            break;
                        case "Status_Flags":
                            ret = BacnetBitString.Parse(value.ToString());
                            break;
                        case "Description":
                            ret = value.ToString();
                            break;
                        case "Fault_Type":
                            ret = Convert.ToInt32(value);
                            break;
                        case "Time_Delay_Normal":
                            ret = Convert.ToInt32(value);
                            break;
                        case "Reliability":
                            ret = Convert.ToUInt32(value);
                            break;
                        // Time stamps, message text configuration and the fault and event
                        // parameter blocks are not parsed; they come back as text.
                        case "Event_Time_Stamps":
                            ret = value.ToString();
                            break;
                        case "Object_Type":
                            ret = Convert.ToUInt32(value);
                            break;
                        case "Event_Message_Texts_Config":
                            ret = value.ToString();
                            break;
                        case "Fault_Parameters":
                            ret = value.ToString();
                            break;
                        case "Event_Parameters":
                            ret = value.ToString();
                            break;
                        case "Profile_Name":
                            ret = value.ToString();
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // A bare throw passes the original exception on with its stack trace intact.
                throw;
            }

            // Still null when key is null or no case matched the name.
            return ret;
        }

    }
}
