/*
 * Converts a raw property value, often text, into the .NET type used for that property name:
 * string, float, bool, int, uint or BacnetBitString. A null value, a null name or a name not
 * listed all give null. Conversion failures are not caught here and reach the caller.
 */
using System;
using System.IO.BACnet;

namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {
        /// <summary>
        /// propertyName must be a string or null, since any other type fails the string cast in the
        /// switch with InvalidCastException.
        /// </summary>
        private static object ConvertPropertyValue6(object propertyName, object o)
        {
            if (o == null)
            {
                return null;
            }

            try
            {
                if (propertyName != null)
                {
                    switch ((string)propertyName)
                    {
                        case "Description":
                        case "Profile_Name":
                        case "Member_Of":
                        case "Zone_Members":
                        case "Device_Type":
                        case "Object_Name":
                        case "Object_Identifier":
                        case "Accepted_Modes":
                        case "Event_Time_Stamps":
                        case "Event_Message_Texts":
                        case "Event_Message_Texts_Config":
                        case "Life_Safety_Alarm_Values":
                            // These names pass through as text via ToString.
                            return o.ToString();
                        case "Present_Value":
                        case "Tracking_Value":
                            return Convert.ToSingle(o);
                        case "Acked_Transitions":
                        case "Event_Enable":
                        case "Status_Flags":
                            // Bit strings are rebuilt by parsing the value's text form.
                            return BacnetBitString.Parse(o.ToString());
                        case "Out_Of_Service":
                            return Convert.ToBoolean(o);
                        case "Time_Delay":
                            return Convert.ToInt32(o);
                        case "Object_Type":
                        case "Reliability":
                        case "Operation_Expected":
                        case "Notification_Class":
                        case "Maintenance_Required":
                        case "Mode":
                        case "Notify_Type":
                        case "Event_State":
                        case "Silenced":
                        case "Time_Delay_Normal":
                        case "Alarm_Values":
                        case "Fault_Values":
                            // A negative or too-large number throws OverflowException here.
                            return Convert.ToUInt32(o);
                    }
                }
            }
            catch (Exception)
            {
                // Rethrows the original exception with its stack trace intact.
                throw;
            }

            // Reached when propertyName is null or matches no case.
            return null;
        }
    }
}
