/*
 * Turns a raw value into the typed form a BACnet property expects, choosing the target type from
 * the property name passed in o: int, uint, string, bit string, float or bool. A null value, a
 * null name or a name not listed yields null, and conversion errors reach the caller unchanged.
 */
using System;
using System.IO.BACnet;

namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {
        private static object ConvertPropertyValue3(object o, object value)
        {
            if (value == null)
                return null;

            try
            {
                if (o == null)
                    return null;

                // A non-string o throws InvalidCastException here, which the catch rethrows.
                switch ((string)o)
                {
                    case "Polarity":
                    case "Time_Delay":
                    case "Feedback_Value":
                    case "Minimum_On_Time":
                    case "Minimum_Off_Time":
                        // Fractional numbers round to nearest even, so 1.7 gives 2 and 2.5 gives
                        // 2; text that is not a number throws FormatException.
                        return System.Convert.ToInt32(value);
                    case "Notify_Type":
                    case "Event_State":
                    case "Reliability":
                    case "Object_Type":
                    case "Time_Delay_Normal":
                    case "Notification_Class":
                    case "Elapsed_Active_Time":
                    case "Change_Of_State_Count":
                        // Negative input such as -1 throws OverflowException.
                        return System.Convert.ToUInt32(value);
                    case "Description":
                    case "Active_Text":
                    case "Object_Name":
                    case "Device_Type":
                    case "Profile_Name":
                    case "Inactive_Text":
                    case "Priority_Array":
                    case "Object_Identifier":
                    case "Event_Time_Stamps":
                    case "Event_Message_Texts":
                    case "Change_Of_State_Time":
                    case "Time_Of_Active_Time_Reset":
                    case "Time_Of_State_Count_Reset":
                    case "Event_Message_Texts_Config":
                        return value.ToString();
                    case "Event_Enable":
                    case "Status_Flags":
                    case "Acked_Transitions":
                        return BacnetBitString.Parse(value.ToString());
                    case "Present_Value":
                    case "Relinquish_Default":
                        // String input is parsed with the current culture, so "1,5" and "1.5" can
                        // differ by locale.
                        return System.Convert.ToSingle(value);
                    case "Out_Of_Service":
                    case "Event_Detection_Enable":
                        // Numbers give true when nonzero; strings must be "True" or "False",
                        // ignoring case.
                        return System.Convert.ToBoolean(value);
                }
            }
            catch (Exception)
            {
                throw;
            }

            // Names not listed in the switch fall through to here.
            return null;
        }
    }
}
