/*
 * Routes a property value to a conversion method picked by the name of its BACnet object type. The
 * caller passes the type name, the property name and the raw value. Only the type name decides
 * which method runs; property and value go to it unchanged, and its result is returned as is. Type
 * names with no matching case give null.
 */
using BACnet;
using BACnet.Services.Original;

namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {
        /// <summary>
        /// Type names must match exactly, including case and underscores: "Analog_Input" is
        /// dispatched, but "AnalogInput" or "analog_input" returns null. A null type matches no
        /// case and also returns null rather than throwing.
        /// </summary>
        public static object ConvertValueToCorrectType(string type, string property, object value)
        {
            switch (type)
            {
                // Each case hands property and value over untouched, so checking the property name
                // or the value's type happens in the chosen method, not here.
                case "Accumulator":
                    return ConvertPropertyValue12(property, value);
                case "Analog_Input":
                    return ConvertBacnetProperty2(property, value);
                case "Analog_Output":
                    return ConvertPropertyValue14(property, value);
                case "Analog_Value":
                    return ConvertPropertyValue(property, value);
                case "Averaging":
                    return ConvertBacnetValue3(property, value);
                case "Binary_Input":
                    return ConvertBinaryInputValue(property, value);
                case "Binary_Output":
                    return ConvertPropertyValue3(property, value);
                case "Binary_Value":
                    return ConvertBacnetValue(property, value);
                case "Command":
                    return ConvertPropertyValue4(property, value);
                case "Life_Safety_Point":
                    return ConvertPropertyValueByName(property, value);
                case "Life_Safety_Zone":
                    return ConvertPropertyValue6(property, value);
                case "Multi_State_Value":
                    return ConvertPropertyValue8(property, value);
                case "Multi_State_Output":
                    return ConvertPropertyValue9(property, value);
                case "Multi_State_Input":
                    return ConvertPropertyValue10(property, value);
                case "Device":
                    return ConvertPropertyValue7(property, value);
                case "Notification_Class":
                    return ConvertEventPropertyValue(property, value);
                case "Loop":
                    return ConvertLoopValue(property, value);
                case "Group":
                    return ConvertPropertyValue5(property, value);
                case "Event_Enrollment":
                    return ConvertToBacnetValue(property, value);
                case "File":
                    return ConvertToFileValue(property, value);
                case "Trend_Log":
                    return ConvertPropertyValue11(property, value);
                case "Schedule":
                    return ConvertPropertyValue2(property, value);
                case "Calendar":
                    return ConvertCommonBacnetValue(property, value);
                case "Pulse_Converter":
                    return ConvertBacnetValue2(property, value);
                case "Program":
                    return ConvertPropertyValue13(property, value);                
            }
            // Reached only when no case matched; a caller cannot tell this null apart from a null
            // returned by a converter.
            return null;
        }
    }
}
