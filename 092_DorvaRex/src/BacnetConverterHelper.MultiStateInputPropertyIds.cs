/*
 * Maps a property name string, written as capitalized words joined by underscores, to the matching
 * BacnetPropertyIds value for a multi-state input object, as a private static part of the partial
 * BacnetConverterHelper class.
 */
namespace DorvaRex;

using System.IO.BACnet;

public partial class BacnetConverterHelper
{
	/// <summary>
	/// The argument must be a string or null, because any other type makes the cast throw
	/// InvalidCastException.
	/// </summary>
	private static BacnetPropertyIds ConvertMultiStateInputProperty(object i)
	{
		// String cases match exactly and case-sensitively, so "present_value" or a name with
		// surrounding spaces reaches the default branch, and so does null.
		switch ((string)i)
		{
			case "Acked_Transitions":
				return BacnetPropertyIds.PROP_ACKED_TRANSITIONS;
			case "Alarm_Values":
				return BacnetPropertyIds.PROP_ALARM_VALUES;
			case "Description":
				return BacnetPropertyIds.PROP_DESCRIPTION;
			case "Device_Type":
				return BacnetPropertyIds.PROP_DEVICE_TYPE;
			case "Event_Enable":
				return BacnetPropertyIds.PROP_EVENT_ENABLE;
			case "Event_State":
				return BacnetPropertyIds.PROP_EVENT_STATE;
			case "Fault_Values":
				return BacnetPropertyIds.PROP_FAULT_VALUES;
			case "Notification_Class":
				return BacnetPropertyIds.PROP_NOTIFICATION_CLASS;
			case "Notify_Type":
				return BacnetPropertyIds.PROP_NOTIFY_TYPE;
			case "Number_Of_States":
				return BacnetPropertyIds.PROP_NUMBER_OF_STATES;
			case "Object_Identifier":
				return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
			case "Object_Name":
				return BacnetPropertyIds.PROP_OBJECT_NAME;
			case "Object_Type":
				return BacnetPropertyIds.PROP_OBJECT_TYPE;
			case "Out_Of_Service":
				return BacnetPropertyIds.PROP_OUT_OF_SERVICE;
			case "Present_Value":
				return BacnetPropertyIds.PROP_PRESENT_VALUE;
			case "Reliability":
				return BacnetPropertyIds.PROP_RELIABILITY;
			case "State_Text":
				return BacnetPropertyIds.PROP_STATE_TEXT;
			case "Status_Flags":
				return BacnetPropertyIds.PROP_STATUS_FLAGS;
			case "Time_Delay":
				return BacnetPropertyIds.PROP_TIME_DELAY;
			case "Event_Time_Stamps":
				return BacnetPropertyIds.PROP_EVENT_TIME_STAMPS;
			case "Profile_Name":
				return BacnetPropertyIds.PROP_PROFILE_NAME;
			case "Event_Message_Texts":
				return BacnetPropertyIds.PROP_EVENT_MESSAGE_TEXTS;
			case "Event_Message_Texts_Config":
				return BacnetPropertyIds.PROP_EVENT_MESSAGE_TEXTS_CONFIG;
			case "Event_Detection_Enable":
				return BacnetPropertyIds.PROP_EVENT_DETECTION_ENABLE;
			case "Time_Delay_Normal":
				return BacnetPropertyIds.PROP_TIME_DELAY_NORMAL;
			// Unknown names return PROP_OBJECT_IDENTIFIER, the same value as the Object_Identifier
			// case, so the result alone cannot show whether the name was recognized.
			default:
				return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
		}
	}
}
