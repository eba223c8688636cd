/*
 * Maps a property name, passed as an object holding a string, to the matching BacnetPropertyIds
 * value through one exact string switch, with a fixed fallback for any name it does not list.
 */
using System.IO.BACnet;

#nullable disable

namespace DorvaRex
{
	public partial class BacnetConverterHelper
	{
		/// <summary>
		/// Converts a property name to a BacnetPropertyIds.
		/// </summary>
		/// <returns>
		/// BacnetPropertyIds with the corresponding property, or the object identifier property when the name is unknown.
		/// </returns>
		private static BacnetPropertyIds ResolvePropertyId3(object i)
		{
			// The cast throws InvalidCastException when i holds a non-string. A null i becomes a
			// null string, matches no case and reaches the default. Matching is exact and
			// case-sensitive, so "present_value" or "Present Value" also fall to the default.
			switch ((string)i)
			{
				case "Acked_Transitions": return BacnetPropertyIds.PROP_ACKED_TRANSITIONS;
				case "Notification_Class": return BacnetPropertyIds.PROP_NOTIFICATION_CLASS;
				case "Cov_Increment": return BacnetPropertyIds.PROP_COV_INCREMENT;
				case "Deadband": return BacnetPropertyIds.PROP_DEADBAND;
				case "Description": return BacnetPropertyIds.PROP_DESCRIPTION;
				case "Device_Type": return BacnetPropertyIds.PROP_DEVICE_TYPE;
				case "Event_Enable": return BacnetPropertyIds.PROP_EVENT_ENABLE;
				case "Event_State": return BacnetPropertyIds.PROP_EVENT_STATE;
				case "High_Limit": return BacnetPropertyIds.PROP_HIGH_LIMIT;
				case "Limit_Enable": return BacnetPropertyIds.PROP_LIMIT_ENABLE;
				case "Low_Limit": return BacnetPropertyIds.PROP_LOW_LIMIT;
				case "Max_Pres_Value": return BacnetPropertyIds.PROP_MAX_PRES_VALUE;
				case "Min_Pres_Value": return BacnetPropertyIds.PROP_MIN_PRES_VALUE;
				case "Notify_Type": return BacnetPropertyIds.PROP_NOTIFY_TYPE;
				// Returns the same value as the default branch, so the result alone cannot tell a
				// real Object_Identifier request from an unknown name.
				case "Object_Identifier": return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
				case "Object_Name": return BacnetPropertyIds.PROP_OBJECT_NAME;
				case "Object_Type": return BacnetPropertyIds.PROP_OBJECT_TYPE;
				case "Out_Of_Service": return BacnetPropertyIds.PROP_OUT_OF_SERVICE;
				case "Present_Value": return BacnetPropertyIds.PROP_PRESENT_VALUE;
				case "Priority_Array": return BacnetPropertyIds.PROP_PRIORITY_ARRAY;
				case "Reliability": return BacnetPropertyIds.PROP_RELIABILITY;
				case "Resolution": return BacnetPropertyIds.PROP_RESOLUTION;
				case "Status_Flags": return BacnetPropertyIds.PROP_STATUS_FLAGS;
				case "Time_Delay": return BacnetPropertyIds.PROP_TIME_DELAY;
				case "Units": return BacnetPropertyIds.PROP_UNITS;
				case "Update_Interval": return BacnetPropertyIds.PROP_UPDATE_INTERVAL;
				case "Event_Time_Stamps": return BacnetPropertyIds.PROP_EVENT_TIME_STAMPS;
				case "Profile_Name": return BacnetPropertyIds.PROP_PROFILE_NAME;
				// Any unlisted name, such as "Units_Text", resolves to PROP_OBJECT_IDENTIFIER
				// instead of failing.
				default: return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
			}
		}
	}
}
