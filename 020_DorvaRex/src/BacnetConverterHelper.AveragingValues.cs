/*
 * Converts a raw value to the CLR type used for one BACnet averaging-object property, selected by
 * the property name passed as a string. It returns null for null input or names not listed.
 */
namespace DorvaRex
{
    using System;
    using System.IO.BACnet;

    public class BacnetConverterHelper
    {
        /// <summary>
        /// Convert object with to type which provide BACNet property.
        /// </summary>
        private static object ConvertBacnetValue3(object i, object o)
        {
            object returnValue;

            // The value is checked before the name, so a null value returns null even when the
            // name is not a string.
            if (o == null)
            {
                return null;
            }

            try
            {
                if (i == null)
                {
                    return null;
                }

                // A name that is not a string throws InvalidCastException here.
                switch ((string)i)
                {
                    case "Maximum_Value_Timestamp":
                    case "Minimum_Value_Timestamp":
                        returnValue = o.ToString();
                        break;

                    case "Minimum_Value":
                    case "Maximum_Value":
                    case "Average_Value":
                    case "Variance_Value":
                    case "Valid_Samples":
                        // Valid_Samples is converted to float along with the measured values, so
                        // "12" becomes 12f.
                        returnValue = Convert.ToSingle(o);
                        break;

                    case "Window_Interval":
                    case "Window_Sample":
                    case "Object_Type":
                        // A negative value such as -1 throws OverflowException.
                        returnValue = Convert.ToUInt32(o);
                        break;

                    case "Attempted_Samples":
                        returnValue = Convert.ToInt32(o);
                        break;

                    case "Object_Property_Reference":
                        // The value's ToString text must be in a form Parse accepts.
                        returnValue = BacnetDeviceObjectPropertyReference.Parse(o.ToString());
                        break;

                    case "Profile_Name":
                        returnValue = o.ToString();
                        break;
                    case "Object_Identifier":
                    case "Object_Name":
                        returnValue = o.ToString();
                        break;

                    // Matching is exact and case-sensitive.
                    default:
                        returnValue = null;
                        break;
                }
            }
            catch (Exception)
            {
                // Conversion errors reach the caller unchanged.
                throw;
            }

            return returnValue;
        }
    }
}
