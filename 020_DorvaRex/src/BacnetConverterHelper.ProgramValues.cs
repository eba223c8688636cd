/*
 * Converts a raw value into the CLR type used for a named BACnet program-object property;
 * unrecognized names yield null.
 */
using System;
using System.IO.BACnet;

namespace DorvaRex;

public partial class BacnetConverterHelper
{
    /// <summary>
    /// A null value returns null before the property name is checked.
    /// </summary>
    private static object ConvertPropertyValue13(object type, object value)
    {
        if (value == null)
            return null;
        try
        {
            // A type that is not a string throws InvalidCastException; a null type matches no case
            // and returns null.
            switch ((string)type)
            {
                case "Object_Type":
                case "Reliability":
                    // Convert.ToUInt32 throws on negative or out-of-range input such as -1, and
                    // the exception reaches the caller unchanged.
                    return Convert.ToUInt32(value);
                case "Out_Of_Service":
                    return Convert.ToBoolean(value);
                case "Program_State":
                case "Program_Change":
                case "Reason_For_Halt":
                    return Convert.ToInt32(value);
                case "Status_Flags":
                    return BacnetBitString.Parse(value.ToString());
                case "Object_Name":
                case "Instance_Of":
                case "Description":
                case "Profile_Name":
                case "Program_Location":
                case "Object_Identifier":
                case "Description_Of_Halt":
                    return value.ToString();
            }
        }
        catch (Exception)
        {
            throw;
        }
        return null;
    }
}
