/*
 * Converts a raw value into the .NET type that the named analog output property uses: UInt32 for
 * enumerated and count properties, float for analog quantities, bool, string, or a parsed
 * BacnetBitString. A null value, a null name or an unlisted name yields null.
 */
using System;
using System.IO.BACnet;

namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {
        private static object ConvertAnalogOutputProperty(object propertyName, object value)
        {
            // Callers must read null as "not converted".
            if (value == null)
                return null;

            if (propertyName == null)
                return null;

            // A non-string name throws InvalidCastException here rather than returning null.
            switch ((string)propertyName)
            {
                case "Units":
                case "Time_Delay":
                case "Reliability":
                case "Notify_Type":
                case "Event_State":
                case "Object_Type":
                case "Notification_Class":
                    // Convert.ToUInt32 throws on -1 or unparsable text instead of returning null.
                    return Convert.ToUInt32(value);

                case "Deadband":
                case "Low_Limit":
                case "High_Limit":
                case "Resolution":
                case "Cov_Increment":
                case "Present_Value":
                case "Max_Pres_Value":
                case "Min_Pres_Value":
                case "Relinquish_Default":
                    return Convert.ToSingle(value);

                case "Out_Of_Service":
                    return Convert.ToBoolean(value);

                case "Description":
                case "Device_Type":
                case "Object_Name":
                case "Profile_Name":
                // Structured values such as Priority_Array are only flattened to their ToString
                // text.
                case "Priority_Array":
                case "Event_Time_Stamps":
                case "Object_Identifier":
                    return value.ToString();

                case "Status_Flags":
                case "Event_Enable":
                case "Limit_Enable":
                case "Acked_Transitions":
                    return BacnetBitString.Parse(value.ToString());

                // Matching is case-sensitive, so "units" lands here.
                default:
                    return null;
            }
        }
    }
}
