/*
 * Turns a raw value for one named property of a BACnet averaging object into a typed value,
 * picking the target type by matching the property name string, and returns null for missing input
 * or unknown names.
 */
using System;

using System.IO.BACnet;


namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {


        private static object ConvertAveraginProperty(object propertyIdentifier, object value)
        {

            try
            {
                if (propertyIdentifier != null && value != null)
                {
                    // The cast throws if the identifier is not a string.
                    switch ((string)propertyIdentifier)
                    {
                        case "Object_Identifier":
                        case "Object_Name":
                        case "Profile_Name":
                        case "Maximum_Value_Timestamp":
                        case "Minimum_Value_Timestamp":
                            return value.ToString();

                        case "Object_Type":
                        case "Window_Sample":
                        case "Window_Interval":
                            // Convert.ToUInt32 throws on negative or non-numeric input, for
                            // example "-1".
                            return Convert.ToUInt32(value);

                        case "Attempted_Samples":
                            return Convert.ToInt32(value);

                        case "Average_Value":
                        case "Maximum_Value":
                        case "Minimum_Value":
                        // Valid_Samples becomes a float, so "12" yields 12.0f.
                        case "Valid_Samples":
                        case "Variance_Value":
                            return Convert.ToSingle(value);

                        case "Object_Property_Reference":
                            // Parses the reference from the value's text form.
                            return System.IO.BACnet.BacnetDeviceObjectPropertyReference.Parse(value.ToString());

                        default:
                            return null;
                    }
                }
                return null;

            }
            catch (Exception)
            {
                // The bare throw keeps the original exception and stack trace for the caller.
                throw;
            }
        }
    }
}
