/*
 * Translates a property name given as text into the matching BACnet property identifier from the
 * System.IO.BACnet enumeration, so names read from text can be used where a BacnetPropertyIds
 * value is needed. The one method is a plain lookup with no shared state, and it can be called in
 * any order. Names it does not know resolve to the object-identifier property rather than raising
 * an error.
 */
using System;
using System.IO.BACnet;

namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {
        /// <summary>
        /// The argument is typed as object but cast straight to string. Any non-string value throws
        /// InvalidCastException before the lookup. A null casts to a null string and falls through
        /// to the default branch.
        /// </summary>
        private static BacnetPropertyIds MapPropertyId(object propertyName)
        {
            // String switch cases compare by ordinal, so matching is exact and case-sensitive. For
            // example, "present_value" or "Present_Value " with a trailing space does not match
            // "Present_Value" and yields PROP_OBJECT_IDENTIFIER.
            switch ((string)propertyName)
            {
                case "Acked_Transitions": return BacnetPropertyIds.PROP_ACKED_TRANSITIONS;
                case "Action": return BacnetPropertyIds.PROP_ACTION;
                case "Bias": return BacnetPropertyIds.PROP_BIAS;
                case "Notification_Class": return BacnetPropertyIds.PROP_NOTIFICATION_CLASS;
                case "Controlled_Variable_Reference": return BacnetPropertyIds.PROP_CONTROLLED_VARIABLE_REFERENCE;
                case "Controlled_Variable_Units": return BacnetPropertyIds.PROP_CONTROLLED_VARIABLE_UNITS;
                case "Controlled_Variable_Value": return BacnetPropertyIds.PROP_CONTROLLED_VARIABLE_VALUE;
                case "Cov_Increment": return BacnetPropertyIds.PROP_COV_INCREMENT;
                case "Deadband": return BacnetPropertyIds.PROP_DEADBAND;
                // The key here and on the next line is spelled "Derivate_…". Input written as
                // "Derivative_Constant" therefore does not match and lands in the default branch.
                case "Derivate_Constant": return BacnetPropertyIds.PROP_DERIVATIVE_CONSTANT;
                case "Derivate_Constant_Units": return BacnetPropertyIds.PROP_DERIVATIVE_CONSTANT_UNITS;
                case "Description": return BacnetPropertyIds.PROP_DESCRIPTION;
                case "Error_Limit": return BacnetPropertyIds.PROP_ERROR_LIMIT;
                case "Event_Enable": return BacnetPropertyIds.PROP_EVENT_ENABLE;
                case "Event_State": return BacnetPropertyIds.PROP_EVENT_STATE;
                case "Integral_Constant": return BacnetPropertyIds.PROP_INTEGRAL_CONSTANT;
                case "Integral_Constant_Units": return BacnetPropertyIds.PROP_INTEGRAL_CONSTANT_UNITS;
                case "Manipulated_Variable_Reference": return BacnetPropertyIds.PROP_MANIPULATED_VARIABLE_REFERENCE;
                case "Maximum_Output": return BacnetPropertyIds.PROP_MAXIMUM_OUTPUT;
                case "Minimum_Output": return BacnetPropertyIds.PROP_MINIMUM_OUTPUT;
                case "Notify_Type": return BacnetPropertyIds.PROP_NOTIFY_TYPE;
                // The result for this name is the same as the fallback value. A returned
                // PROP_OBJECT_IDENTIFIER cannot tell a caller whether the name was
                // "Object_Identifier" or unknown.
                case "Object_Identifier": return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
                case "Object_Name": return BacnetPropertyIds.PROP_OBJECT_NAME;
                case "Object_Type": return BacnetPropertyIds.PROP_OBJECT_TYPE;
                case "Out_Of_Service": return BacnetPropertyIds.PROP_OUT_OF_SERVICE;
                case "Output_Units": return BacnetPropertyIds.PROP_OUTPUT_UNITS;
                case "Present_Value": return BacnetPropertyIds.PROP_PRESENT_VALUE;
                case "Priority_For_Writing": return BacnetPropertyIds.PROP_PRIORITY_FOR_WRITING;
                case "Proportional_Constant": return BacnetPropertyIds.PROP_PROPORTIONAL_CONSTANT;
                case "Proportional_Constant_Units": return BacnetPropertyIds.PROP_PROPORTIONAL_CONSTANT_UNITS;
                case "Reliability": return BacnetPropertyIds.PROP_RELIABILITY;
                case "Setpoint": return BacnetPropertyIds.PROP_SETPOINT;
                case "Setpoint_Reference": return BacnetPropertyIds.PROP_SETPOINT_REFERENCE;
                case "Status_Flags": return BacnetPropertyIds.PROP_STATUS_FLAGS;
                case "Time_Delay": return BacnetPropertyIds.PROP_TIME_DELAY;
                case "Update_Interval": return BacnetPropertyIds.PROP_UPDATE_INTERVAL;
                case "Event_Time_Stamps": return BacnetPropertyIds.PROP_EVENT_TIME_STAMPS;
                case "Profile_Name": return BacnetPropertyIds.PROP_PROFILE_NAME;
                case "Event_Message_Texts": return BacnetPropertyIds.PROP_EVENT_MESSAGE_TEXTS;
                case "Event_Message_Texts_Config": return BacnetPropertyIds.PROP_EVENT_MESSAGE_TEXTS_CONFIG;
                case "Event_Detection_Enable": return BacnetPropertyIds.PROP_EVENT_DETECTION_ENABLE;
                case "Time_Delay_Normal": return BacnetPropertyIds.PROP_TIME_DELAY_NORMAL;
                // Any name not listed above, including empty or null input, ends here and maps to
                // PROP_OBJECT_IDENTIFIER.
                default: return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
            }
        }
    }
}
