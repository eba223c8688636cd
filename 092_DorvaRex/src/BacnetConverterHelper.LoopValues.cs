/*
 * Converts a value for a BACnet loop object property into the .NET type used for that property:
 * float, bool, uint, int, string or BacnetBitString. The property is picked by the string form of
 * prop. A null prop, a null obj or an identifier with no case all give null. Exceptions thrown
 * while converting reach the caller unchanged.
 */
using System;
using System.IO.BACnet;


namespace DorvaRex
{
    /// <summary>
    /// Helper class for converting Bacnet properties to internal types.
    /// </summary>
    public partial class BacnetConverterHelper
    {
        /// <summary>
        /// Converts a value to the type expected for the given Bacnet property.
        /// </summary>
        /// 
        /// <param name="prop">Bacnet PropertyIdentifier.</param>
        /// <param name="obj">object value.</param>
        /// 
        /// <returns>Converted value or null.</returns>
        private static object ConvertLoopProperty(object prop, object obj)
        {
            try
            {
                if (prop != null)
                {
                    // Matching uses the string form and is case-sensitive, so prop can be an enum
                    // value whose ToString gives the member name, or a plain string. For example,
                    // "present_value" matches no case and gives null at the end.
                    switch (prop.ToString())
                    {
                        //Bacnet Ausgabe Property Identifier
                        case "Present_Value":
                            if (obj != null)
                            {
                                // Convert.ToSingle accepts numeric types and numeric strings, and
                                // it parses strings with the current culture's number format.
                                return Convert.ToSingle(obj);
                            }
                            return null;
                        case "Out_Of_Service":
                        case "Event_Detection_Enable":
                            if (obj != null)
                            {
                                // Convert.ToBoolean accepts "True" or "False" strings in any case,
                                // or numbers. Any nonzero number gives true, so 0 gives false and
                                // 2 gives true.
                                return Convert.ToBoolean(obj);
                            }
                            return null;

                        //Bacnet Event Enrollment Property Identifier
                        case "Event_Enable":
                            if (obj != null)
                            {
                                // obj is turned into its string form and then parsed, so its
                                // ToString output must be in the form BacnetBitString.Parse
                                // expects.
                                return BacnetBitString.Parse(obj.ToString());
                            }
                            return null;
                        case "Notification_Class":
                        case "Notify_Type":
                            if (obj != null)
                            {
                                // Convert.ToUInt32 throws OverflowException for negative or
                                // too-large values such as -1 or 5000000000.
                                return Convert.ToUInt32(obj);
                            }
                            return null;
                        case "Event_State":
                            if (obj != null)
                            {
                                // Event_State gets the same unsigned conversion as the
                                // notification properties above.
                                return Convert.ToUInt32(obj);
                            }
                            return null;

                        //Bacnet Deadband Property Identifier
                        case "Setpoint":
                        case "Deadband":
                            if (obj != null)
                            {
                                return Convert.ToSingle(obj);
                            }
                            return null;

                        //Bacnet Multistate Output Property Identifier
                        case "Status_Flags":
                            if (obj != null)
                            {
                                // Status_Flags is parsed the same way as Event_Enable, from obj's
                                // string form.
                                return BacnetBitString.Parse(obj.ToString());
                            }
                            return null;
                        case "Object_Identifier":
                        case "Event_Time_Stamps":
                        case "Event_Message_Texts":
                        case "Event_Message_Texts_Config":
                        case "Object_Name":
                        case "Description":
                        case "Profile_Name":
                        case "Controlled_Variable_Reference":
                        case "Setpoint_Reference":
                        case "Manipulated_Variable_Reference":
                            if (obj != null)
                            {
                                // Identifiers, timestamps, texts and references are all passed on
                                // as obj.ToString(), so a structured value ends up as its text
                                // form.
                                return obj.ToString();
                            }
                            // break leaves the switch and reaches the final return null, so a null
                            // obj gives the same result here as in the cases that return null
                            // directly.
                            break;
                        case "Action":
                        case "Proportional_Constant_Units":
                        case "Integral_Constant_Units":
                        case "Derivate_Constant_Units":
                        case "Controlled_Variable_Units":
                        case "Priority_For_Writing":
                        case "Output_Units":
                            if (obj != null)
                            {
                                // These enumerated and unit values become signed ints. A
                                // fractional input is rounded to the nearest even number, so 2.5
                                // becomes 2 and 3.5 becomes 4.
                                return Convert.ToInt32(obj);
                            }
                            break;
                        case "Object_Type":
                            if (obj != null)
                            {
                                return Convert.ToInt32(obj);
                            }
                            break;
                        case "Time_Delay":
                        case "Update_Interval":
                            if (obj != null)
                            {
                                // The two timing properties here become int, while
                                // Time_Delay_Normal below becomes uint.
                                return Convert.ToInt32(obj);
                            }
                            break;
                        case "Time_Delay_Normal":
                        case "Reliability":
                            if (obj != null)
                            {
                                return Convert.ToUInt32(obj);
                            }
                            break;
                        case "Error_Limit":
                        case "Controlled_Variable_Value":
                        case "Bias":
                        case "Maximum_Output":
                        case "Minimum_Output":
                        case "Proportional_Constant":
                        case "Integral_Constant":
                        case "Derivate_Constant":
                            if (obj != null)
                            {
                                // Loop tuning constants, limits and the controlled value all
                                // become float, like Present_Value.
                                return Convert.ToSingle(obj);
                            }
                            break;
                        case "Cov_Increment":
                            if (obj != null)
                            {
                                return Convert.ToSingle(obj);
                            }
                            return null;
                        case "Acked_Transitions":
                            if (obj != null)
                            {
                                return BacnetBitString.Parse(obj.ToString());
                            }
                            return null;
                    }
                }
            }
            catch (Exception)
            {
                // The bare throw keeps the original stack trace, so a FormatException,
                // InvalidCastException or OverflowException from any conversion reaches the caller
                // as it was raised.
                throw;
            }
            // This line is reached when prop is null, when the identifier matches no case, or when
            // a case that uses break had a null obj.
            return null;
        }
    }
}
