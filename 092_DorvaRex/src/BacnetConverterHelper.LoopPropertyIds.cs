/*
 * Translates a property name, passed as an object holding a string, into the matching BACnet
 * property identifier for a loop object. It does this with one exact, case-sensitive switch over
 * the underscore-separated names. Any name it does not list falls back to the object-identifier
 * property.
 */
using System.IO.BACnet;

namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {
        /// <summary>
        /// Takes object rather than string and casts it inside, so a caller can pass a boxed value
        /// straight through. A non-string argument throws InvalidCastException at the cast. For
        /// example, "Present_Value" returns PROP_PRESENT_VALUE, while "present_value" returns
        /// PROP_OBJECT_IDENTIFIER.
        /// </summary>
        private static BacnetPropertyIds ConvertLoopProperty(object i)
		{
			// Matching is ordinal and exact, so case, spacing and underscores must agree with the
			// labels. A null reference casts to a null string, matches no case and reaches
			// default.
			switch ((string)i)
			{
				case "Bias":
					return BacnetPropertyIds.PROP_BIAS;
				case "Action":
					return BacnetPropertyIds.PROP_ACTION;
				case "Deadband":
					return BacnetPropertyIds.PROP_DEADBAND;
				case "Setpoint":
					return BacnetPropertyIds.PROP_SETPOINT;
				case "Time_Delay":
					return BacnetPropertyIds.PROP_TIME_DELAY;
				case "Event_State":
					return BacnetPropertyIds.PROP_EVENT_STATE;
				case "Object_Name":
					return BacnetPropertyIds.PROP_OBJECT_NAME;
				case "Object_Type":
					return BacnetPropertyIds.PROP_OBJECT_TYPE;
				case "Reliability":
					return BacnetPropertyIds.PROP_RELIABILITY;
				case "Error_Limit":
					return BacnetPropertyIds.PROP_ERROR_LIMIT;
				case "Description":
					return BacnetPropertyIds.PROP_DESCRIPTION;
				case "Notify_Type":
					return BacnetPropertyIds.PROP_NOTIFY_TYPE;
				case "Event_Enable":
					return BacnetPropertyIds.PROP_EVENT_ENABLE;
				case "Output_Units":
					return BacnetPropertyIds.PROP_OUTPUT_UNITS;
				case "Profile_Name":
					return BacnetPropertyIds.PROP_PROFILE_NAME;
				case "Status_Flags":
					return BacnetPropertyIds.PROP_STATUS_FLAGS;
				case "Cov_Increment":
					return BacnetPropertyIds.PROP_COV_INCREMENT;
				case "Present_Value":
					return BacnetPropertyIds.PROP_PRESENT_VALUE;
				case "Maximum_Output":
					return BacnetPropertyIds.PROP_MAXIMUM_OUTPUT;
				case "Minimum_Output":
					return BacnetPropertyIds.PROP_MINIMUM_OUTPUT;
				case "Out_Of_Service":
					return BacnetPropertyIds.PROP_OUT_OF_SERVICE;
				case "Update_Interval":
					return BacnetPropertyIds.PROP_UPDATE_INTERVAL;
				case "Object_Identifier":
					return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
				case "Time_Delay_Normal":
					return BacnetPropertyIds.PROP_TIME_DELAY_NORMAL;
				case "Acked_Transitions":
					return BacnetPropertyIds.PROP_ACKED_TRANSITIONS;
				// The key text is "Derivate_Constant", and the same stem is used for the units
				// entry below. An input spelled "Derivative_Constant" therefore falls through to
				// default.
				case "Derivate_Constant":
					return BacnetPropertyIds.PROP_DERIVATIVE_CONSTANT;
				case "Event_Time_Stamps":
					return BacnetPropertyIds.PROP_EVENT_TIME_STAMPS;
				case "Integral_Constant":
					return BacnetPropertyIds.PROP_INTEGRAL_CONSTANT;
				case "Notification_Class":
					return BacnetPropertyIds.PROP_NOTIFICATION_CLASS;
				case "Setpoint_Reference":
					return BacnetPropertyIds.PROP_SETPOINT_REFERENCE;
				case "Event_Message_Texts":
					return BacnetPropertyIds.PROP_EVENT_MESSAGE_TEXTS;
				case "Priority_For_Writing":
					return BacnetPropertyIds.PROP_PRIORITY_FOR_WRITING;
				case "Proportional_Constant":
					return BacnetPropertyIds.PROP_PROPORTIONAL_CONSTANT;
				case "Event_Detection_Enable":
					return BacnetPropertyIds.PROP_EVENT_DETECTION_ENABLE;
				case "Derivate_Constant_Units":
					return BacnetPropertyIds.PROP_DERIVATIVE_CONSTANT_UNITS;
				case "Integral_Constant_Units":
					return BacnetPropertyIds.PROP_INTEGRAL_CONSTANT_UNITS;
				case "Controlled_Variable_Units":
					return BacnetPropertyIds.PROP_CONTROLLED_VARIABLE_UNITS;
				case "Controlled_Variable_Value":
					return BacnetPropertyIds.PROP_CONTROLLED_VARIABLE_VALUE;
				case "Event_Message_Texts_Config":
					return BacnetPropertyIds.PROP_EVENT_MESSAGE_TEXTS_CONFIG;
				case "Proportional_Constant_Units":
					return BacnetPropertyIds.PROP_PROPORTIONAL_CONSTANT_UNITS;
				case "Controlled_Variable_Reference":
					return BacnetPropertyIds.PROP_CONTROLLED_VARIABLE_REFERENCE;
				case "Manipulated_Variable_Reference":
					return BacnetPropertyIds.PROP_MANIPULATED_VARIABLE_REFERENCE;
				// Unknown or null names return the same value as "Object_Identifier". A caller
				// cannot tell a recognised identifier request from an unmatched name by the result
				// alone.
				default:
					return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
			}
		}
	}
}
