/*
 * Translates a property name given as text, such as "Present_Value" or "Units", into the matching
 * BACnet property identifier from the System.IO.BACnet library, as one part of the partial
 * BacnetConverterHelper class.
 */
using System.IO.BACnet;

namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {
        /// <summary>
        /// The argument is cast to string, so a non-string value throws InvalidCastException, while
        /// null passes the cast, matches no name and falls to the default arm. Names match exactly
        /// and case-sensitively, so "present_value" or a name with extra spaces also yields
        /// PROP_OBJECT_IDENTIFIER, and callers cannot tell that result apart from a real
        /// "Object_Identifier" input.
        /// </summary>
        static BacnetPropertyIds ResolvePropertyId2(object i) => (string)i switch
        {
            "Object_Identifier" => BacnetPropertyIds.PROP_OBJECT_IDENTIFIER,
            "Object_Name" => BacnetPropertyIds.PROP_OBJECT_NAME,
            "Object_Type" => BacnetPropertyIds.PROP_OBJECT_TYPE,
            "Present_Value" => BacnetPropertyIds.PROP_PRESENT_VALUE,
            "Status_Flags" => BacnetPropertyIds.PROP_STATUS_FLAGS,
            "Event_State" => BacnetPropertyIds.PROP_EVENT_STATE,
            "Reliability" => BacnetPropertyIds.PROP_RELIABILITY,
            "Out_Of_Service" => BacnetPropertyIds.PROP_OUT_OF_SERVICE,
            "Device_Type" => BacnetPropertyIds.PROP_DEVICE_TYPE,
            "Max_Pres_Value" => BacnetPropertyIds.PROP_MAX_PRES_VALUE,
            "Description" => BacnetPropertyIds.PROP_DESCRIPTION,
            "Notification_Class" => BacnetPropertyIds.PROP_NOTIFICATION_CLASS,
            "Event_Enable" => BacnetPropertyIds.PROP_EVENT_ENABLE,
            "Acked_Transitions" => BacnetPropertyIds.PROP_ACKED_TRANSITIONS,
            "Notify_Type" => BacnetPropertyIds.PROP_NOTIFY_TYPE,
            "Time_Delay" => BacnetPropertyIds.PROP_TIME_DELAY,
            "Event_Time_Stamps" => BacnetPropertyIds.PROP_EVENT_TIME_STAMPS,
            "Limit_Enable" => BacnetPropertyIds.PROP_LIMIT_ENABLE,
            "High_Limit" => BacnetPropertyIds.PROP_HIGH_LIMIT,
            "Prescale" => BacnetPropertyIds.PROP_PRESCALE,
            "Value_Change_Time" => BacnetPropertyIds.PROP_VALUE_CHANGE_TIME,
            "Value_Before_Change" => BacnetPropertyIds.PROP_VALUE_BEFORE_CHANGE,
            "Value_Set" => BacnetPropertyIds.PROP_VALUE_SET,
            "Units" => BacnetPropertyIds.PROP_UNITS,
            "Pulse_Rate" => BacnetPropertyIds.PROP_PULSE_RATE,
            "Scale" => BacnetPropertyIds.PROP_SCALE,
            "Limit_Monitoring_Interval" => BacnetPropertyIds.PROP_LIMIT_MONITORING_INTERVAL,
            "Profile_Name" => BacnetPropertyIds.PROP_PROFILE_NAME,
            _ => BacnetPropertyIds.PROP_OBJECT_IDENTIFIER,
        };
    }
}
