/*
 * Converts a raw value read for a named schedule property into the type kept for that property:
 * text for names and schedule structures, unsigned integers for enumerations, a float for the
 * present value and a bit string for status flags.
 */
using System;
using System.IO.BACnet;

namespace DorvaRex
{
    /// <summary>
    /// Return the value of the property
    /// </summary>
    public partial class BacnetConverterHelper
    {
        private static object ConvertPropertyValue2(object propertyName, object value)
        {
            if (value == null)
            {
                return null;
            }

            // A name that is not a string throws InvalidCastException here, while a null name
            // matches no case and returns null.
            switch ((string)propertyName)
            {
                case "Object_Identifier":
                case "Object_Name":
                case "Description":
                case "Profile_Name":
                case "Weekly_Schedule":
                case "Effective_Period":
                case "Schedule_Default":
                case "Exception_Schedule":
                case "List_Of_Object_Property_References":
                    return value.ToString();
                case "Object_Type":
                case "Reliability":
                case "Priority_For_Writing":
                    // Convert.ToUInt32 throws OverflowException for negative or too-large numbers.
                    return Convert.ToUInt32(value);
                case "Present_Value":
                    return Convert.ToSingle(value);
                case "Out_Of_Service":
                    return Convert.ToBoolean(value);
                case "Status_Flags":
                    // The bit string is rebuilt from the value's text form.
                    return BacnetBitString.Parse(value.ToString());
                default:
                    return null;
            }
        }
    }
}
