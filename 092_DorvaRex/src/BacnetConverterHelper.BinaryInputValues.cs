/*
 * Turns a raw value for a named binary input property into the typed value that property takes:
 * text, a BACnet bit string, a float, a bool, an int or a uint. The property name picks the
 * conversion. Null input or an unlisted name gives null. Conversion errors reach the caller
 * unchanged.
 */
using System;
using System.IO.BACnet;

namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {
        static object ConvertBinaryInputProperty(object i, object o)
        {
            if (i != null && o != null)
            {
                try
                {
                    // The name is matched on the exact, case-sensitive text of i, so an enum value
                    // whose name matches works too.
                    switch (i.ToString())
                    {
                        case "Device_Type":
                        case "Object_Name":
                        case "Description":
                        case "Active_Text":
                        case "Inactive_Text":
                        case "Event_Message_Texts":
                        case "Event_Message_Texts_Config":
                        case "Profile_Name":
                        case "Change_Of_State_Count":
                        case "Time_Of_Active_Time_Reset":
                        case "Event_Time_Stamps":
                        case "Object_Identifier":
                        case "Change_Of_State_Time":
                            // Counts, times and identifiers in this group stay as the text of o
                            // and are not parsed.
                            return o.ToString();
                        case "Status_Flags":
                        case "Event_Enable":
                        case "Acked_Transitions":
                            return System.IO.BACnet.BacnetBitString.Parse(o.ToString());
                        case "Present_Value":
                            // A numeric string such as "1" gives 1f, while a non-numeric string
                            // throws FormatException.
                            return System.Convert.ToSingle(o);
                        case "Event_Detection_Enable":
                        case "Out_Of_Service":
                            // A string must read "True" or "False" in any case, and a number gives
                            // true when it is non-zero.
                            return System.Convert.ToBoolean(o);
                        case "Polarity":
                            return System.Convert.ToInt32(o);
                        case "Object_Type":
                        case "Time_Delay":
                        case "Notification_Class":
                        case "Alarm_Value":
                        case "Notify_Type":
                        case "Time_Delay_Normal":
                        case "Reliability":
                        case "Elapsed_Active_Time":
                        case "Time_Of_State_Count_Reset":
                        case "Event_State":
                            // A negative number throws OverflowException rather than wrapping.
                            return System.Convert.ToUInt32(o);
                        default:
                            return null;
                    }
                }
                catch (Exception)
                {
                    // A bare rethrow keeps the original stack trace.
                    throw;
                }
            }

            return null;
        }
    }
}
