/*
 * Converts a property value, given with its property name, into the type used for that property of
 * a multi-state value object or a notification class object. Text properties become strings,
 * numeric and enumerated ones become unsigned 32-bit integers, flag sets are parsed into
 * BacnetBitString, and Out_Of_Service becomes a bool. Both converters return null when either
 * argument is null or the name matches no case, so a null result alone does not tell these cases
 * apart.
 */
using System;
using System.IO.BACnet;

namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {
        private static object ConvertMultiStateValueProperty(object property, object propertyValue)
        {
            if (propertyValue == null)
            {
                return null;
            }
            if (property == null)
            {
                return null;
            }
            object propVal = null;
            // The cast throws InvalidCastException when property is not a string. Names must match
            // exactly, including case, so "present_value" falls through and returns null.
            switch ((string)property)
            {
                case "State_Text":
                case "Description":
                case "Object_Name":
                case "Profile_Name":
                case "Priority_Array":
                case "Object_Identifier":
                case "Event_Time_Stamps":
                    {
                        propVal = propertyValue.ToString();
                        break;
                    }
                case "Time_Delay":
                case "Event_State":
                case "Notify_Type":
                case "Object_Type":
                case "Reliability":
                case "Alarm_Values":
                case "Fault_Values":
                case "Present_Value":
                case "Number_Of_States":
                case "Notification_Class":
                case "Relinquish_Default":
                    {
                        // Convert.ToUInt32 parses strings and converts numbers, so "3" gives 3u. A
                        // value of -1 or a non-numeric string throws instead of returning null.
                        propVal = Convert.ToUInt32(propertyValue);
                        break;
                    }
                case "Event_Enable":
                case "Status_Flags":
                case "Acked_Transitions":
                    {
                        propVal = BacnetBitString.Parse(propertyValue.ToString());
                        break;
                    }
                case "Out_Of_Service":
                    {
                        // Convert.ToBoolean accepts "True" or "False" in any case and treats any
                        // nonzero number as true.
                        propVal = Convert.ToBoolean(propertyValue);
                        break;
                    }
            }
            return propVal;
        }

        private static object ConvertNotificationClassProperty(object property, object propertyValue)
        {
            if (propertyValue == null)
            {
                return null;
            }
            if (property == null)
            {
                return null;
            }
            object propVal = null;
            switch ((string)property)
            {
                case "Object_Name":
                case "Description":
                case "Profile_Name":
                case "Recipient_List":
                case "Object_Identifier":
                    {
                        propVal = propertyValue.ToString();
                        break;
                    }
                case "Priority":
                case "Object_Type":
                case "Notification_Class":
                    {
                        propVal = Convert.ToUInt32(propertyValue);
                        break;
                    }
                case "Ack_Required":
                    {
                        // Ack_Required is handled as a flag set here, parsed from its string form
                        // as Status_Flags is in the multi-state converter.
                        propVal = BacnetBitString.Parse(propertyValue.ToString());
                        break;
                    }
            }
            return propVal;
        }
    }
}
