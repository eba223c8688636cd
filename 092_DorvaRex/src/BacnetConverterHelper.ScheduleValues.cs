/*
 * Turns a schedule object property value into a C# value chosen by the property's name. Enumerated
 * properties become unsigned integers, text and structured properties become strings, status flags
 * become a parsed bit string, the present value becomes a float and the out-of-service flag
 * becomes a boolean. A null name or value, or a name not listed, gives null.
 */
using System;
using System.IO.BACnet;

namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {
        /// <summary>
        /// Convert BACnet datatype to C# type
        /// </summary>
        /// <param name="i">Property name</param>
        /// <param name="o">Value to convert</param>
        /// <returns></returns>
        private static object ConvertScheduleProperty(object i, object o)
        {
            if (o == null)
            {
                return null;
            }

            if (i == null)
            {
                return null;
            }

            // The name must be a string, because this cast throws an InvalidCastException for any
            // other type.
            switch ((string)i)
            {
                case "Reliability":
                case "Object_Type":
                case "Priority_For_Writing":
                    // A value outside the unsigned range throws an OverflowException; for example,
                    // -1 fails.
                    return System.Convert.ToUInt32(o);
                case "Description":
                case "Object_Name":
                case "Profile_Name":
                case "Weekly_Schedule":
                case "Effective_Period":
                case "Schedule_Default":
                case "Object_Identifier":
                case "Exception_Schedule":
                case "List_Of_Object_Property_References":
                    // Structured values such as Weekly_Schedule are not decoded and are returned
                    // only as their ToString text.
                    return o.ToString();
                case "Status_Flags":
                    // The flags are parsed again from the value's string form.
                    return System.IO.BACnet.BacnetBitString.Parse(o.ToString());
                case "Present_Value":
                    return System.Convert.ToSingle(o);
                case "Out_Of_Service":
                    return System.Convert.ToBoolean(o);
                default:
                    return null;
            }
        }
    }
}
