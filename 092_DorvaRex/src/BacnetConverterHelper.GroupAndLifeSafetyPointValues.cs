/*
 * Turns raw property values read from Group and Life Safety Point objects into plain .NET values,
 * chosen by property name. Each method returns null when the value is null or the key is not one
 * it lists. Conversion errors from Convert or BacnetBitString.Parse are rethrown to the caller
 * unchanged.
 */
using System;

namespace DorvaRex
{
    /// <summary>
    /// Converts a BACnet value to a C# primitive value
    /// </summary>
    public partial class BacnetConverterHelper
    {
        private static object ConvertGroupProperty(string key, object BacnetObject)
        {
            object Value = null;

            // Returning early keeps a missing value as null, since Convert.ToUInt32(null) would
            // otherwise report it as 0.
            if (BacnetObject == null) return Value;

            try
            {
                switch (key)
                {
                    case "Object_Type":
                        // Convert.ToUInt32 throws OverflowException for negative or too-large
                        // numbers (such as -1) and FormatException for non-numeric text.
                        // Fractional numbers round to the nearest even integer, so 2.5 becomes 2.
                        Value = Convert.ToUInt32(BacnetObject);
                        break;

                    case "Object_Name":
                    case "Description":
                    case "Profile_Name":
                    case "List_Of_Group_Members":
                    case "Present_Value":
                    case "Object_Identifier":
                        Value = BacnetObject.ToString();
                        break;
                }
            }
            catch (Exception Ex)
            {
                // The bare throw keeps the original stack trace for the caller.
                throw;
            }
            // Any key not listed above, such as "Units", leaves Value as null.
            return Value;
        }

        /// <summary>
        /// Same contract as ConvertGroupProperty, with a wider key set: Present_Value converts to
        /// float here rather than to text.
        /// </summary>
        private static object ConvertLifeSafetyPointProperty(string key, object BacnetObject)
        {

            object Value = null;
            if (BacnetObject == null) return Value;

            try
            {
                switch (key)
                {
                    case "Profile_Name":
                    case "Description":
                    case "Object_Name":
                        Value = BacnetObject.ToString();
                        break;

                    case "Units":
                    case "Notify_Type":
                    case "Operation_Expected":
                    case "Event_State":
                    case "Accepted_Modes":
                    case "Mode":
                        Value = Convert.ToUInt32(BacnetObject);
                        break;

                    case "Object_Type":
                        Value = Convert.ToUInt32(BacnetObject);
                        break;

                    case "Notification_Class":
                    case "Reliability":
                    case "Alarm_Values":

                        Value = Convert.ToUInt32(BacnetObject);
                        break;

                    case "Object_Identifier":
                    case "Member_Of":
                    case "Device_Type":
                    case "Life_Safety_Alarm_Values":
                    case "Fault_Values":
                    case "Event_Time_Stamps":
                        Value = BacnetObject.ToString();
                        break;

                    case "Event_Enable":
                    case "Status_Flags":
                    case "Acked_Transitions":
                        // The bit string is built from the value's ToString() text, so the
                        // incoming object must print in a form Parse accepts.
                        Value = System.IO.BACnet.BacnetBitString.Parse(BacnetObject.ToString());
                        break;

                    case "Direct_Reading":
                    case "Tracking_Value":
                    case "Present_Value":
                        // This branches on the key's first letter, but all three branches give the
                        // same float. For example, "Tracking_Value" gives 'T', which goes to
                        // Convert.ToSingle.
                        char c = key[0];
                        switch (c)
                        {
                            case 'P':
                                Value = Convert.ToSingle(BacnetObject);
                                break;
                            case 'T':
                                Value = Convert.ToSingle(BacnetObject);
                                break;
                            case 'D':
                                Value = Convert.ToSingle(BacnetObject);
                                break;
                        }
                        break;

                    case "Setting":
                    case "Silenced":
                    case "Maintenance_Required":
                    case "Time_Delay":
                        Value = Convert.ToUInt32(BacnetObject);
                        break;

                    case "Out_Of_Service":
                    case "Out_Of_Services":
                        // Convert.ToBoolean accepts "True" or "False" text in any letter case, and
                        // treats any nonzero number as true.
                        Value = Convert.ToBoolean(BacnetObject);
                        break;
                }
            }
            catch (Exception Ex)
            {
                throw;
            }

            // Keys not matched by any case return null, as in ConvertGroupProperty.
            return Value;
        }


    }
}
