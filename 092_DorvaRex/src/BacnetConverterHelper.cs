/*
 * Turns object type names written with underscores, such as "Analog_Input", into values of the
 * BACnet library's object type enumeration. It also holds three string constants, each spelled the
 * same as its own name. The conversion is one static switch with no shared state, so calls need no
 * order and can come from any thread.
 */
namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {
        /// <summary>
        /// Matching is exact and case-sensitive, so "analog_input" or "Analog Input" match no case
        /// and fall through to the default. A null argument matches no case label either, and also
        /// reaches the default instead of throwing.
        /// </summary>
        public static System.IO.BACnet.BacnetObjectTypes ConvertBacnetObject(string type)
        {
            switch (type)
            {
                case "Analog_Input":
                    return System.IO.BACnet.BacnetObjectTypes.OBJECT_ANALOG_INPUT;

                case "Analog_Value":
                    return System.IO.BACnet.BacnetObjectTypes.OBJECT_ANALOG_VALUE;

                case "Analog_Output":
                    return System.IO.BACnet.BacnetObjectTypes.OBJECT_ANALOG_OUTPUT;

                case "Binary_Output":
                    return System.IO.BACnet.BacnetObjectTypes.OBJECT_BINARY_OUTPUT;

                case "Binary_Value":
                    return System.IO.BACnet.BacnetObjectTypes.OBJECT_BINARY_VALUE;

                case "Binary_Input":
                    return System.IO.BACnet.BacnetObjectTypes.OBJECT_BINARY_INPUT;

                case "Calendar":
                    return System.IO.BACnet.BacnetObjectTypes.OBJECT_CALENDAR;

                case "Device":
                    return System.IO.BACnet.BacnetObjectTypes.OBJECT_DEVICE;

                case "Event_Enrollment":
                    return System.IO.BACnet.BacnetObjectTypes.OBJECT_EVENT_ENROLLMENT;

                case "File":
                    return System.IO.BACnet.BacnetObjectTypes.OBJECT_FILE;

                case "Group":
                    return System.IO.BACnet.BacnetObjectTypes.OBJECT_GROUP;

                case "Multi_State_Output":
                    return System.IO.BACnet.BacnetObjectTypes.OBJECT_MULTI_STATE_OUTPUT;

                case "Multi_State_Input":
                    return System.IO.BACnet.BacnetObjectTypes.OBJECT_MULTI_STATE_INPUT;

                case "Loop":
                    return System.IO.BACnet.BacnetObjectTypes.OBJECT_LOOP;

                case "Notification_Class":
                    return System.IO.BACnet.BacnetObjectTypes.OBJECT_NOTIFICATION_CLASS;

                case "Program":
                    return System.IO.BACnet.BacnetObjectTypes.OBJECT_PROGRAM;

                case "Schedule":
                    return System.IO.BACnet.BacnetObjectTypes.OBJECT_SCHEDULE;

                case "Averaging":
                    return System.IO.BACnet.BacnetObjectTypes.OBJECT_AVERAGING;

                case "Multi_State_Value":
                    return System.IO.BACnet.BacnetObjectTypes.OBJECT_MULTI_STATE_VALUE;


                // This input spelling keeps an underscore that the enum member OBJECT_TRENDLOG
                // leaves out. So the names here cannot be built by adding "OBJECT_" to the
                // upper-cased input.
                case "Trend_Log":
                    return System.IO.BACnet.BacnetObjectTypes.OBJECT_TRENDLOG;

                case "Life_Safety_Point":
                    return System.IO.BACnet.BacnetObjectTypes.OBJECT_LIFE_SAFETY_POINT;

                case "Life_Safety_Zone":
                    return System.IO.BACnet.BacnetObjectTypes.OBJECT_LIFE_SAFETY_ZONE;

                case "Accumulator":
                    return System.IO.BACnet.BacnetObjectTypes.OBJECT_ACCUMULATOR;

                case "Pulse_Converter":
                    return System.IO.BACnet.BacnetObjectTypes.OBJECT_PULSE_CONVERTER;


                case "Command":
                    return System.IO.BACnet.BacnetObjectTypes.OBJECT_COMMAND;

                // Any unlisted, null or empty name gives Analog Input, the same result as
                // "Analog_Input" itself. A caller therefore cannot tell a real analog input from
                // an unrecognised name by the return value alone.
                default:
                    return System.IO.BACnet.BacnetObjectTypes.OBJECT_ANALOG_INPUT;
            }
        }

        /// <summary>
        /// These are compile-time constants, so their values are copied into any code that uses
        /// them. A changed value reaches other assemblies only after they are rebuilt.
        /// </summary>
        public const string System_Parameters = "System_Parameters";
        public const string Write_Priority = "Write_Priority";
        public const string Time_Synchronize = "Time_Synchronize";
    }
}
