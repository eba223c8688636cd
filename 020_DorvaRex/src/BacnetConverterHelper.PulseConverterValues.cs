/*
 * Turns a value into the CLR type that the BACnet property named by `name` expects: a string, int,
 * uint, float, bool or parsed bit string. A null value, a null or non-string name, or a name
 * matching no case all give null, and conversion errors reach the caller.
 */
using System;
using System.IO.BACnet;

namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {
        /// <summary>
        /// Convert string values to Bacnet value
        /// </summary>
        private static object ConvertBacnetValue2(object name, object value)
        {
            // Stays null unless a case below assigns it, so an unrecognized property name returns
            // null instead of throwing.
            object retVal = null;
            if (value == null)
                return retVal;
            try
            {
                if (name != null)
                {
                    // The cases are constant patterns on an object, so only a string exactly equal
                    // to a label (case-sensitive) matches; a boxed number or enum never does.
                    switch (name)
                    {
                        case "Description":
                            retVal = value.ToString();
                            break;
                        case "Count":
                        case "Time_Delay":
                        case "Count_Before_Change":
                            {
                                // For example, "42" becomes the boxed int 42, "abc" throws
                                // FormatException, and "3000000000" throws OverflowException.
                                retVal = Convert.ToInt32(value);
                            }
                            break;
                        case "Present_Value":
                            {
                                // String input is parsed with the current culture, so "21.5" gives
                                // 21.5f only where the period is the decimal separator.
                                retVal = Convert.ToSingle(value);
                            }
                            break;
                        case "Event_Message_Texts":
                        case "Event_Message_Texts_Config":
                        case "Count_Change_Time":
                        case "Update_Time":
                        case "Input_Reference":
                        case "Object_Name":
                        case "Limit_Enable":
                        case "Profile_Name":
                        case "Event_Time_Stamps":
                        case "Object_Identifier":
                            retVal = value.ToString();
                            break;
                        case "Time_Delay_Normal":
                            {
                                retVal = Convert.ToUInt32(value);
                            }
                            break;
                        case "Object_Type":
                            {
                                retVal = Convert.ToUInt32(value);
                            }
                            break;
                        case "Out_Of_Service":
                        case "Event_Detection_Enable":
                            {
                                // A string must read "True" or "False" in any letter case, so "1"
                                // throws FormatException; a numeric value converts as true when
                                // nonzero.
                                retVal = Convert.ToBoolean(value);
                            }
                            break;
                        case "Acked_Transitions":
                        case "Event_Enable":
                        case "Status_Flags":
                            {
                                // The value's text form is given to the library's bit-string
                                // parser.
                                retVal = BacnetBitString.Parse(value.ToString());
                            }
                            break;

                        case "Cov_Increment":
                        case "Deadband":
                        case "Low_Limit":
                        case "High_Limit":
                        case "Adjust_Value":
                        case "Scale_Factor":
                            {
                                retVal = Convert.ToSingle(value);
                            }
                            break;
                        case "Reliability":
                        case "Units":
                        case "Event_State":
                        case "Notification_Class":
                        case "Notify_Type":
                            {
                                retVal = Convert.ToUInt32(value);
                            }
                            break;
                    }
                }
            }
            catch (Exception)
            {
                // A bare throw keeps the original exception and its stack trace.
                throw;
            }
            return retVal;
        }
    }
}
