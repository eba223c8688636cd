/*
 * Turns a BACnet program object's property value, chosen by property name, into a typed value:
 * text properties become strings, enumerations become signed or unsigned integers, status flags a
 * parsed bit string, and out-of-service a boolean.
 */
using System;
using System.IO.BACnet;

namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {
        private static object ConvertProgramProperty(object propertyID, object propertyValue)
        {
            if (propertyValue != null)
            {
                // The cast throws if propertyID is not a string.
                switch ((string)propertyID)
                {
                    case "Object_Name":
                    case "Description":
                    case "Instance_Of":
                    case "Profile_Name":
                    case "Object_Identifier":
                    case "Program_Location":
                    case "Description_Of_Halt":
                        return propertyValue.ToString();
                    case "Object_Type":
                    case "Reliability":
                        // Convert.ToUInt32 throws on negative, out-of-range or non-numeric input.
                        return System.Convert.ToUInt32(propertyValue);
                    case "Status_Flags":
                        return BacnetBitString.Parse(propertyValue.ToString());
                    case "Program_State":
                    case "Program_Change":
                    case "Reason_For_Halt":
                        return System.Convert.ToInt32(propertyValue);
                    case "Out_Of_Service":
                        return System.Convert.ToBoolean(propertyValue);
                }
            }
            // Reached for a null value or any property name not listed above.
            return null;
        }
    }
}
