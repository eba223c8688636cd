/*
 * Converts a value to the type matching its BACnet property name: float, string, bool or uint,
 * returning null for unlisted names or null input.
 */
using System;

namespace DorvaRex
{
    public  class BacnetConverterHelper
    {
        private static object ConvertPropertyValue4(object propertyName, object value)
        {
            if (propertyName == null || value == null) return null;
            try
            {
                // A non-string name throws InvalidCastException here, and the catch below rethrows
                // it unchanged.
                string name = (string)propertyName;
                if (name == "Present_Value" ) return Convert.ToSingle(value);
                if (name == "Object_Name" || name == "Profile_Name" || name == "Action_Text" || name == "Description" || name == "Object_Identifier") return value.ToString();
                if (name == "In_Process" || name == "All_Writes_Successful") return Convert.ToBoolean(value);
                // For example, "12" becomes 12u.
                if (name == "Action" || name == "Object_Type") return Convert.ToUInt32(value);

            }
            catch (Exception ) { throw; }
            return null;
        }
    }
}
