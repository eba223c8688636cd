/*
 * Turns a BACnet object-type name and a property name, both as strings, into a BacnetPropertyIds
 * value. The type name picks one of the per-type resolvers declared elsewhere in this partial
 * class, and that resolver interprets the property string. The conversion itself is done entirely
 * by the chosen resolver.
 */
using System.IO.BACnet;

namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {
        /// <summary>
        /// Converts the BACnet property.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="property">The property.</param>
        /// <returns>BacnetPropertyIds.</returns>
        public static BacnetPropertyIds ConvertBacnetProperty(string type, string property)
        {
            // Type names match only by exact, case-sensitive comparison, and a null type matches
            // no constant pattern. For example, "Binary_Input" routes to GetPropertyId, while
            // "binary_input", null or any unknown name falls through to the discard arm. That arm
            // uses the same resolver as "Analog_Input", so unmatched types are resolved as
            // Analog_Input rather than rejected.
            return type switch
            {
                "Accumulator" => ResolvePropertyId2(property),
                "Analog_Input" => ResolvePropertyId3(property),
                "Analog_Output" => FindPropertyId(property),
                "Analog_Value" => ParseCommonPropertyId(property),
                "Averaging" => ParseAveragingPropertyId(property),
                "Binary_Input" => GetPropertyId(property),
                "Binary_Output" => GetPropertyId2(property),
                "Binary_Value" => ParsePropertyId5(property),
                "Calendar" => ParseCommonPropertyId2(property),
                "Command" => ToPropertyId2(property),
                "Device" => ParsePropertyId7(property),
                "Event_Enrollment" => ParsePropertyId6(property),
                "File" => ParseFilePropertyId(property),
                "Group" => ParsePropertyId2(property),
                "Life_Safety_Point" => ParseAlarmPropertyId(property),
                "Life_Safety_Zone" => ToPropertyId(property),
                "Loop" => MapPropertyId(property),
                "Multi_State_Input" => ParsePropertyId3(property),
                "Multi_State_Output" => ParsePropertyId4(property),
                "Multi_State_Value" => ResolvePropertyIdByName(property),
                "Notification_Class" => ResolveNotificationPropertyId(property),
                "Program" => ParsePropertyId(property),
                "Pulse_Converter" => ResolvePropertyId(property),
                "Schedule" => ParseSchedulePropertyId(property),
                "Trend_Log" => GetPropertyId3(property),
                _ => ResolvePropertyId3(property),
            };
        }
    }
}
