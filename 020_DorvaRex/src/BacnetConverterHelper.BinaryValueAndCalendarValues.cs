/*
 * Turns a raw value into a typed object, chosen by the property name passed as store: text
 * properties become strings, counts and enumerations become UInt32, flag sets become parsed
 * BacnetBitString values, and Out_Of_Service becomes a Boolean. The second converter covers a
 * smaller set of names and reads Present_Value as a Boolean instead of a number. A null value or
 * an unlisted name yields null, and conversion errors reach the caller.
 */
using System;
using System.IO.BACnet;
namespace DorvaRex
{
    /// <summary>
    /// Descripción breve de BacnetConverterHelper
    /// </summary>
    public class BacnetConverterHelper
    {
        /// <summary>
        /// Realiza la conversión entre un store y un valor recibido
        /// </summary>
        private static object ConvertBacnetValue(Object store, Object value)
        {
            // A null value returns null before store is inspected, so even a non-string store
            // gives null here.
            if (value == null) return null;
            try
            {
                if (store == null) return null;
                // A store that is not a string throws InvalidCastException, which the catch passes
                // on unchanged.
                switch (((string)store))
                {
                    case "Description": return value.ToString();
                    // Convert.ToUInt32 rounds fractions to even, so 2.5 gives 2 and 3.5 gives 4;
                    // -1 throws OverflowException and "abc" throws FormatException.
                    case "Object_Type": return Convert.ToUInt32(value);
                    case "Present_Value": return Convert.ToUInt32(value);
                    case "Time_Delay": return Convert.ToUInt32(value);
                    case "Object_Identifier": return value.ToString();
                    case "Active_Text": return value.ToString();
                    case "Inactive_Text": return value.ToString();
                    case "Change_Of_State_Count": return Convert.ToUInt32(value);
                    case "Change_Of_State_Time": return value.ToString();
                    case "Minimum_On_Time": return Convert.ToUInt32(value);
                    case "Minimum_Off_Time": return Convert.ToUInt32(value);
                    case "Relinquish_Default": return Convert.ToUInt32(value);
                    case "Priority_Array": return value.ToString();
                    case "Out_Of_Service": return Convert.ToBoolean(value);
                    case "Elapsed_Active_Time": return Convert.ToUInt32(value);
                    case "Time_Of_Active_Time_Reset": return value.ToString();
                    // The value is parsed from its ToString text, so any input type must print in
                    // the form BacnetBitString.Parse accepts.
                    case "Status_Flags": return BacnetBitString.Parse(value.ToString());
                    case "Event_State": return Convert.ToUInt32(value);
                    case "Time_Of_State_Count_Reset": return value.ToString();
                    case "Alarm_Value": return Convert.ToUInt32(value);
                    case "Notify_Type": return Convert.ToUInt32(value);
                    case "Notification_Class": return Convert.ToUInt32(value);
                    case "Event_Time_Stamps": return value.ToString();
                    case "Acked_Transitions": return BacnetBitString.Parse(value.ToString());
                    case "Profile_Name": return value.ToString();
                    case "Event_Enable": return BacnetBitString.Parse(value.ToString());
                    case "Reliability": return Convert.ToUInt32(value);
                    case "Object_Name": return value.ToString();
                    default: return null;
                }
            }
            catch (Exception)
            {
                // A bare throw keeps the original exception and its stack trace.
                throw;
            }
        }

        /// <summary>
        /// Realiza la conversión entre un valor y un store
        /// </summary>
        private static object ConvertCommonBacnetValue(Object store, Object value)
        {
            if (value == null) return null;
            try
            {
                // No null check on store here; a null string matches no case and falls to default,
                // giving null.
                switch (((string)store))
                {
                    case "Description": return value.ToString();
                    case "Object_Type": return Convert.ToUInt32(value);
                    // Convert.ToBoolean accepts "True" or "false" and numbers (non-zero is true),
                    // but the string "1" throws FormatException.
                    case "Present_Value": return Convert.ToBoolean(value);
                    case "Object_Identifier": return value.ToString();
                    case "Profile_Name": return value.ToString();
                    case "Object_Name": return value.ToString();
                    case "Date_List": return value.ToString();
                    default: return null;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
