/*
 * Turns a raw property value into a typed value chosen by the property's name: strings for text
 * and compound properties, unsigned or signed integers, floats, booleans or bit strings, with null
 * returned for a null value or an unlisted name.
 */
using System;
using System.IO.BACnet;

namespace DorvaRex
{
  public partial class BacnetConverterHelper
  {
    private static object ConvertPropertyValue9(object propId, object val)
    {
      if (val == null)
      {
        return null;
      }
      // The hard cast throws if propId is not a string, so callers must pass the property name as
      // text.
      switch ((string) propId)
      {
        case "Object_Name":
        case "Object_Identifier":
        case "Description":
        case "Device_Type":
        case "Profile_Name":
        case "Priority_Array":
        case "Event_Time_Stamps":
        case "Event_Message_Texts":
        case "Event_Message_Texts_Config":
        case "Current_Command_Priority":
        case "State_Text":
          return val.ToString();
        case "Object_Type":
        case "Event_State":
        case "Reliability":
        case "Notify_Type":
        case "Number_Of_States":
        case "Notification_Class":
        case "Time_Delay_Normal":
          // Convert.ToUInt32 throws on negative numbers or unparseable text.
          return Convert.ToUInt32(val);
        case "Event_Enable":
        case "Status_Flags":
        case "Acked_Transitions":
          // The bit string is parsed from the value's text form.
          return BacnetBitString.Parse(val.ToString());
        case "Present_Value":
        case "Relinquish_Default":
          return Convert.ToSingle(val);
        case "Feedback_Value":
        case "Time_Delay":
          return Convert.ToInt32(val);
        case "Out_Of_Service":
          return Convert.ToBoolean(val);
        default:
          return null;
      }
    }
  }
}
