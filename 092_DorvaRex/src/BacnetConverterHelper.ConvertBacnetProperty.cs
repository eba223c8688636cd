/*
 * Turns a BACnet object type name and a property name into a BacnetPropertyIds value.
 * ConvertBacnetProperty picks a per-type converter from the type string and passes the property
 * name on to it. When the type is empty or matches none of the listed names, the property goes to
 * ConvertGenericProperty instead. How the property name itself is mapped is left entirely to those
 * converters.
 */
using System.IO.BACnet;

#nullable disable

namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {
        /// <summary>
        /// Type names are compared with ==, so the match is ordinal and case-sensitive: "Device"
        /// reaches ConvertDeviceProperty, while "device" falls through to the generic converter.
        /// </summary>
        public static BacnetPropertyIds ConvertBacnetProperty(string type, string property)
        {
            // The empty check has to come before type[0], because indexing an empty string would
            // throw; it also covers null.
            if (string.IsNullOrEmpty(type))
                return ConvertGenericProperty(property);

            // The first character only narrows the candidates. Each case still compares the whole
            // string, so a shared first letter never selects the wrong converter.
            switch (type[0])
            {
                // For example, "Averaging" passes the first three tests under 'A' and matches the
                // fourth. A name like "Alarm" starts with 'A', matches none of them and breaks
                // out.
                case 'A':
                    if (type == "Accumulator")
                        return ConvertAccumulatorProperty(property);
                    if (type == "Analog_Output")
                        return ConvertAnalogOutputProperty(property);
                    if (type == "Analog_Value")
                        return ConvertAnalogValueProperty(property);
                    if (type == "Averaging")
                        return ConvertAveragingProperty(property);
                    // Each break leaves the switch without a result, so control goes to the
                    // generic fallback below.
                    break;
                case 'B':
                    if (type == "Binary_Input")
                        return ConvertBinaryInputProperty(property);
                    if (type == "Binary_Output")
                        return ConvertBinaryOutputProperty(property);
                    if (type == "Binary_Value")
                        return ConvertBinaryValueProperty(property);
                    break;
                case 'C':
                    if (type == "Calendar")
                        return ConvertCalendarProperty(property);
                    if (type == "Command")
                        return ConvertCommandProperty(property);
                    break;
                case 'D':
                    if (type == "Device")
                        return ConvertDeviceProperty(property);
                    break;
                case 'E':
                    if (type == "Event_Enrollment")
                        return ConvertEventEnrollmentProperty(property);
                    break;
                case 'F':
                    if (type == "File")
                        return ConvertFileProperty(property);
                    break;
                case 'G':
                    if (type == "Group")
                        return ConvertGroupProperty(property);
                    break;
                case 'L':
                    if (type == "Life_Safety_Point")
                        return ConvertLifeSafetyPointProperty(property);
                    if (type == "Life_Safety_Zone")
                        return ConvertLifeSafetyZoneProperty(property);
                    if (type == "Loop")
                        return ConvertLoopProperty(property);
                    break;
                case 'M':
                    if (type == "Multi_State_Input")
                        return ConvertMultiStateInputProperty(property);
                    if (type == "Multi_State_Output")
                        return ConvertMultiStateOutputProperty(property);
                    if (type == "Multi_State_Value")
                        return ConvertMultiStateValueProperty(property);
                    break;
                case 'N':
                    if (type == "Notification_Class")
                        return ConvertNotificationClassProperty(property);
                    break;
                case 'P':
                    if (type == "Program")
                        return ConvertProgramProperty(property);
                    if (type == "Pulse_Converter")
                        return ConvertPulseConverterProperty(property);
                    break;
                case 'S':
                    if (type == "Schedule")
                        return ConvertScheduleProperty(property);
                    break;
                case 'T':
                    if (type == "Trend_Log")
                        return ConvertTrendLogProperty(property);
                    break;
            }
            // This is reached by any non-empty type with no case for its first letter, and by any
            // type whose first letter matched but whose full name did not.
            return ConvertGenericProperty(property);
        }
    }
}
