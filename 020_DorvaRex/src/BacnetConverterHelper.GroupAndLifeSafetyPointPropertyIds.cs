/*
 * Turns property names held as objects into BACnet property identifiers from the System.IO.BACnet
 * library, with one parser for a short set of group-style names and another for a longer set of
 * alarm and life-safety names. Both methods take the same path: reject null or empty input,
 * compare the text against fixed names in turn, and return the first match. Neither keeps any
 * state. Text that matches no name yields the object identifier property, the same result as the
 * literal name Object_Identifier.
 */
using System.IO.BACnet;

namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {
        #region Private methods

        /// <summary>
        /// Recognises seven names, among them List_Of_Group_Members and Profile_Name; the caller
        /// must pass a string or null, since any other object type makes the cast throw
        /// InvalidCastException.
        /// </summary>
        private static BacnetPropertyIds ParsePropertyId2(object i)
        {
            // The null test comes first so the cast and Length are never reached on null; both
            // null and the empty string skip matching and fall through to the default.
            bool HasValue = i == null || ((string)i).Length == 0 ? false : true;
            if (HasValue)
            {
                // Comparison is ordinal and case-sensitive, so for example present_value, or
                // Present_Value with a trailing space, matches nothing and returns the default
                // below.
                if ((string)i == "Present_Value")
                    return BacnetPropertyIds.PROP_PRESENT_VALUE;
                else if ((string)i == "Object_Identifier")
                    return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
                else if ((string)i == "Object_Name")
                    return BacnetPropertyIds.PROP_OBJECT_NAME;
                else if ((string)i == "Object_Type")
                    return BacnetPropertyIds.PROP_OBJECT_TYPE;
                else if ((string)i == "Description")
                    return BacnetPropertyIds.PROP_DESCRIPTION;
                else if ((string)i == "List_Of_Group_Members")
                    return BacnetPropertyIds.PROP_LIST_OF_GROUP_MEMBERS;
                else if ((string)i == "Profile_Name")
                    return BacnetPropertyIds.PROP_PROFILE_NAME;
            }
            // Fallback for unknown, null or empty input; callers cannot tell it apart from a real
            // Object_Identifier request.
            return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
        }

        /// <summary>
        /// Covers the common object names plus event, status and life-safety properties such as
        /// Mode, Silenced and Tracking_Value, with the same string-or-null precondition as
        /// ParsePropertyId2.
        /// </summary>
        private static BacnetPropertyIds ParseAlarmPropertyId(object i)
        {
            bool HasValue = i == null || ((string)i).Length == 0 ? false : true;
            if (HasValue)
            {
                // Each name appears once, so the order of tests changes only speed, not results;
                // the text must equal the listed spelling exactly, as with Out_Of_Services, which
                // is the only text here that yields PROP_OUT_OF_SERVICE.
                if ((string)i == "Present_Value")
                    return BacnetPropertyIds.PROP_PRESENT_VALUE;
                else if ((string)i == "Object_Identifier")
                    return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
                else if ((string)i == "Object_Name")
                    return BacnetPropertyIds.PROP_OBJECT_NAME;
                else if ((string)i == "Object_Type")
                    return BacnetPropertyIds.PROP_OBJECT_TYPE;
                else if ((string)i == "Description")
                    return BacnetPropertyIds.PROP_DESCRIPTION;
                else if ((string)i == "Event_State")
                    return BacnetPropertyIds.PROP_EVENT_STATE;
                else if ((string)i == "Out_Of_Services")
                    return BacnetPropertyIds.PROP_OUT_OF_SERVICE;
                else if ((string)i == "Units")
                    return BacnetPropertyIds.PROP_UNITS;
                else if ((string)i == "Direct_Reading")
                    return BacnetPropertyIds.PROP_DIRECT_READING;
                else if ((string)i == "Fault_Values")
                    return BacnetPropertyIds.PROP_FAULT_VALUES;
                else if ((string)i == "Mode")
                    return BacnetPropertyIds.PROP_MODE;
                else if ((string)i == "Member_Of")
                    return BacnetPropertyIds.PROP_MEMBER_OF;
                else if ((string)i == "Accepted_Modes")
                    return BacnetPropertyIds.PROP_ACCEPTED_MODES;
                else if ((string)i == "Event_Time_Stamps")
                    return BacnetPropertyIds.PROP_EVENT_TIME_STAMPS;
                else if ((string)i == "Acked_Transitions")
                    return BacnetPropertyIds.PROP_ACKED_TRANSITIONS;
                else if ((string)i == "Event_Enable")
                    return BacnetPropertyIds.PROP_EVENT_ENABLE;
                else if ((string)i == "Notify_Type")
                    return BacnetPropertyIds.PROP_NOTIFY_TYPE;
                else if ((string)i == "Silenced")
                    return BacnetPropertyIds.PROP_SILENCED;
                else if ((string)i == "Setting")
                    return BacnetPropertyIds.PROP_SETTING;
                else if ((string)i == "Notification_Class")
                    return BacnetPropertyIds.PROP_NOTIFICATION_CLASS;
                else if ((string)i == "Device_Type")
                    return BacnetPropertyIds.PROP_DEVICE_TYPE;
                else if ((string)i == "Reliability")
                    return BacnetPropertyIds.PROP_RELIABILITY;
                else if ((string)i == "Life_Safety_Alarm_Values")
                    return BacnetPropertyIds.PROP_LIFE_SAFETY_ALARM_VALUES;
                else if ((string)i == "Alarm_Values")
                    return BacnetPropertyIds.PROP_ALARM_VALUES;
                else if ((string)i == "Operation_Expected")
                    return BacnetPropertyIds.PROP_OPERATION_EXPECTED;
                else if ((string)i == "Time_Delay")
                    return BacnetPropertyIds.PROP_TIME_DELAY;
                else if ((string)i == "Maintenance_Required")
                    return BacnetPropertyIds.PROP_MAINTENANCE_REQUIRED;
                else if ((string)i == "Status_Flags")
                    return BacnetPropertyIds.PROP_STATUS_FLAGS;
                else if ((string)i == "Profile_Name")
                    return BacnetPropertyIds.PROP_PROFILE_NAME;
                else if ((string)i == "Tracking_Value")
                    return BacnetPropertyIds.PROP_TRACKING_VALUE;
            }
            // An unrecognised name, for example Priority_Array, lands here and is read as the
            // object identifier property.
            return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
        }


        #endregion
    }
}
