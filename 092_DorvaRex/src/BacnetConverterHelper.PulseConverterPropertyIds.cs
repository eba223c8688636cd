/*
 * Maps the text name of a pulse converter property to its BACnet property identifier from
 * System.IO.BACnet. It is one private static method of the partial BacnetConverterHelper class. It
 * takes the name as an object and returns an enum value through a single switch, with no shared
 * state.
 */
using System.IO.BACnet;

namespace DorvaRex
{
	public partial class BacnetConverterHelper
	{
		/// <summary>
		/// The parameter is typed object, but the value must be a string or null, because any other
		/// type makes the cast throw InvalidCastException.
		/// </summary>
		private static BacnetPropertyIds ConvertPulseConverterProperty(object i)
		{
			// Matching is exact and case-sensitive, so "count" or "Count " falls to the default.
			// The cases are listed in order of name length, which has no effect on the result.
			switch ((string)i)
			{
			case "Count":
				return BacnetPropertyIds.PROP_COUNT;
			case "Units":
				return BacnetPropertyIds.PROP_UNITS;
			case "Deadband":
				return BacnetPropertyIds.PROP_DEADBAND;
			case "Low_Limit":
				return BacnetPropertyIds.PROP_LOW_LIMIT;
			case "High_Limit":
				return BacnetPropertyIds.PROP_HIGH_LIMIT;
			case "Time_Delay":
				return BacnetPropertyIds.PROP_TIME_DELAY;
			case "Description":
				return BacnetPropertyIds.PROP_DESCRIPTION;
			case "Event_State":
				return BacnetPropertyIds.PROP_EVENT_STATE;
			case "Notify_Type":
				return BacnetPropertyIds.PROP_NOTIFY_TYPE;
			case "Object_Name":
				return BacnetPropertyIds.PROP_OBJECT_NAME;
			case "Object_Type":
				return BacnetPropertyIds.PROP_OBJECT_TYPE;
			case "Reliability":
				return BacnetPropertyIds.PROP_RELIABILITY;
			case "Update_Time":
				return BacnetPropertyIds.PROP_UPDATE_TIME;
			case "Scale_Factor":
				return BacnetPropertyIds.PROP_SCALE_FACTOR;
			case "Adjust_Value":
				return BacnetPropertyIds.PROP_ADJUST_VALUE;
			case "Limit_Enable":
				return BacnetPropertyIds.PROP_LIMIT_ENABLE;
			case "Profile_Name":
				return BacnetPropertyIds.PROP_PROFILE_NAME;
			case "Status_Flags":
				return BacnetPropertyIds.PROP_STATUS_FLAGS;
			case "Event_Enable":
				return BacnetPropertyIds.PROP_EVENT_ENABLE;
			case "Cov_Increment":
				return BacnetPropertyIds.PROP_COV_INCREMENT;
			case "Present_Value":
				return BacnetPropertyIds.PROP_PRESENT_VALUE;
			case "Out_Of_Service":
				return BacnetPropertyIds.PROP_OUT_OF_SERVICE;
			case "Input_Reference":
				return BacnetPropertyIds.PROP_INPUT_REFERENCE;
			case "Acked_Transitions":
				return BacnetPropertyIds.PROP_ACKED_TRANSITIONS;
			case "Count_Change_Time":
				return BacnetPropertyIds.PROP_COUNT_CHANGE_TIME;
			case "Event_Time_Stamps":
				return BacnetPropertyIds.PROP_EVENT_TIME_STAMPS;
			case "Object_Identifier":
				return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
			case "Time_Delay_Normal":
				return BacnetPropertyIds.PROP_TIME_DELAY_NORMAL;
			case "Notification_Class":
				return BacnetPropertyIds.PROP_NOTIFICATION_CLASS;
			case "Count_Before_Change":
				return BacnetPropertyIds.PROP_COUNT_BEFORE_CHANGE;
			case "Event_Message_Texts":
				return BacnetPropertyIds.PROP_EVENT_MESSAGE_TEXTS;
			case "Event_Detection_Enable":
				return BacnetPropertyIds.PROP_EVENT_DETECTION_ENABLE;
			case "Event_Message_Texts_Config":
				return BacnetPropertyIds.PROP_EVENT_MESSAGE_TEXTS_CONFIG;
			// Unknown names and null both return PROP_OBJECT_IDENTIFIER, the same value as the
			// "Object_Identifier" case, so callers cannot tell a miss from that property.
			default:
				return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
			}
		}
	}
}
