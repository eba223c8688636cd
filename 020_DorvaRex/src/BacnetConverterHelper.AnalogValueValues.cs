/*
 * Converts a loosely typed value into the typed form expected for a named BACnet property. Names
 * are grouped by target type: text, bit string, boolean, unsigned integer, signed integer or
 * float. Unknown names return null.
 */
using System;
using System.IO.BACnet;

namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {

        /// <summary>
        /// Returns null if either argument is null. A property name that is not a string fails the
        /// cast inside the try block and is rethrown.
        /// </summary>
        private static object ConvertPropertyValue(object propertyName, object value)
        {
            if (value == null)
            {
                return null;
            }
            if(propertyName==null)
            {
                return null;
            }
            object result;
            try {
                switch ((string)propertyName)
                {
                    case "Object_Identifier":
                    case "Object_Name":
                    case "Description":
                    case "Profile_Name":
                    case "Event_Message_Texts":
                    case "Event_Time_Stamps":
                    case "Active_Text":
                    case "Inactive_Text":
                    case "Change_Of_State_Time":
                    case "Change_Of_State_Count":
                    case "Time_Of_Active_Time_Reset":
                    case "Event_Message_Texts_Config":
                    case "Device_Type":
                        result = value.ToString();
                        break;

                    case "Status_Flags":/* caso especial pq devuelve un objeto*/
                    case "Event_Enable":/* caso especial pq devuelve un objeto*/
                    case "Acked_Transitions":
                        // The value is first turned into text, so its string form must be one that
                        // BacnetBitString.Parse accepts.
                        result = BacnetBitString.Parse(value.ToString());
                        break;
                    case "Out_Of_Service":
                    case "Event_Detection_Enable":
                        // Numbers map to true when nonzero; text other than "True" or "False"
                        // throws FormatException.
                        result = Convert.ToBoolean(value);
                        break;

                    case "Object_Type":
                    case "Event_State":
                    case "Reliability":
                    case "Time_Delay":
                    case "Time_Delay_Normal":
                    case "Notification_Class":
                    case "Notify_Type":
                    case "Alarm_Value":
                    case "Elapsed_Active_Time":
                    case "Time_Of_State_Count_Reset":
                        // A negative input such as -1 throws OverflowException, and 2.5 rounds to
                        // 2.
                        result = Convert.ToUInt32(value);
                        break;
                    case "Polarity":
                        result = Convert.ToInt32(value);
                        break;
                    case "Present_Value":
                        // Narrowing to float means a double like 0.1 loses precision.
                        result = Convert.ToSingle(value);
                        break;
                    default:
                        // Unknown names give null, just like null input, so callers cannot tell
                        // the two apart.
                        result = null;
                        break;
                }
            } catch(Exception)
            {
                // Conversion exceptions reach the caller unchanged, with their original stack
                // trace.
                throw;
            }
            return result;
        }

    }
}
