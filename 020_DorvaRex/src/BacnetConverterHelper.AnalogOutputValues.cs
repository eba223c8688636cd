/*
 * Turns a loosely typed value into the type its named analog output property expects, keyed by the
 * property name. Enumerations and counters become uint, analog quantities float, flag sets a
 * parsed BACnet bit string, and text-like or compound properties their string form.
 */
using System;
using System.IO.BACnet;

namespace DorvaRex
{
  public partial class BacnetConverterHelper
  {
    private static object ConvertPropertyValue14(object propertyName, object value)
    {
      if (value == null)
      {
        return null;
      }
      if (propertyName == null)
      {
        return null;
      }
      // The cast throws InvalidCastException if propertyName is not a string.
      switch ((string)propertyName)
      {
        case "Units":
        case "Reliability":
        case "Notify_Type":
        case "Event_State":
        case "Object_Type":
        case "Time_Delay":
        case "Notification_Class":
          // A string such as "62" converts to 62; negative or out-of-range values make Convert
          // throw OverflowException.
          return System.Convert.ToUInt32(value);
        case "Deadband":
        case "Low_Limit":
        case "High_Limit":
        case "Resolution":
        case "Cov_Increment":
        case "Present_Value":
        case "Max_Pres_Value":
        case "Min_Pres_Value":
        case "Relinquish_Default":
          return System.Convert.ToSingle(value);
        case "Description":
        case "Device_Type":
        case "Object_Name":
        case "Profile_Name":
        case "Priority_Array":
        case "Event_Time_Stamps":
        case "Object_Identifier":
          // Compound values like Priority_Array are kept as their ToString text, not parsed.
          return value.ToString();
        case "Status_Flags":
        case "Event_Enable":
        case "Limit_Enable":
        case "Acked_Transitions":
          return System.IO.BACnet.BacnetBitString.Parse(value.ToString());
        case "Out_Of_Service":
          return System.Convert.ToBoolean(value);
        default:
          // Unknown names return null, the same result as null input.
          return null;
      }
    }
  }
}
