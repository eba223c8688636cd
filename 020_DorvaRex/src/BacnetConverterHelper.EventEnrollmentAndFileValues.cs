/*
 * Maps a BACnet property name and a loosely typed value to the .NET type that property is stored
 * as: one switch for event-related properties, another for file properties. Both methods return
 * null for a null value, a null name or an unlisted name.
 */
using System.IO.BACnet;

namespace DorvaRex
{
	public class BacnetConverterHelper
	{
		private static object ConvertToBacnetValue(object propertyName, object value)
		{
			if (value == null)
			{
				return null;
			}
			if (propertyName == null)
			{
				return null;
			}
			// A non-string name makes this cast throw InvalidCastException instead of returning
			// null.
			switch ((string)propertyName)
			{
			case "Description":
			case "Object_Name":
			case "Object_Identifier":
			case "Profile_Name":
			case "Event_Parameters":
			case "Fault_Parameters":
			case "Event_Time_Stamps":
			case "Event_Message_Texts":
			case "Event_Message_Texts_Config":
				return value.ToString();
			case "Event_Type":
			case "Fault_Type":
			case "Time_Delay_Normal":
				// Numeric strings are parsed, so "12" becomes 12; non-numeric text or out-of-range
				// numbers throw.
				return System.Convert.ToInt32(value);
			case "Event_State":
			case "Notify_Type":
			case "Reliability":
			case "Object_Type":
			case "Notification_Class":
				return System.Convert.ToUInt32(value);
			case "Event_Enable":
			case "Status_Flags":
			case "Acked_Transitions":
				// The value is parsed from its text form.
				return System.IO.BACnet.BacnetBitString.Parse(value.ToString());
			case "Event_Detection_Enable":
				return System.Convert.ToBoolean(value);
			case "Object_Property_Reference":
				return System.IO.BACnet.BacnetDeviceObjectPropertyReference.Parse(value.ToString());
			default:
				return null;
			}
		}

		private static object ConvertToFileValue(object propertyName, object value)
		{
			if (value == null)
			{
				return null;
			}
			if (propertyName == null)
			{
				return null;
			}
			// The same cast rule applies: a non-string name throws.
			switch ((string)propertyName)
			{
			case "Archive":
			case "Read_Only":
				return System.Convert.ToBoolean(value);
			case "File_Size":
			case "Record_Count":
			case "File_Access_Method":
				return System.Convert.ToInt32(value);
			case "Object_Type":
				return System.Convert.ToUInt32(value);
			case "File_Type":
			case "Object_Name":
			case "Description":
			case "Profile_Name":
			// The date is kept as text, not parsed.
			case "Modification_Date":
			case "Object_Identifier":
				return value.ToString();
			default:
				return null;
			}
		}
	}
}
