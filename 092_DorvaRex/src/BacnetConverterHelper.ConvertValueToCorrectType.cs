using System;
using System.Collections.Generic;
using System.Text.Json;

namespace DorvaRex
{
    /// <summary>
    /// Zorgt ervoor dat de eigenschappen van een BACnet object correct worden geconverteerd naar de juiste type in het geval van de Enum types. 
    /// Omdat we bij deze enums 2x hetzelfde type gebruiken voor de PropertyData komt het vaak voor dat in het geval van een enum 
    /// deze gecast wordt naar een uint in plaats van de Enum zelf, hierdoor zouden we veel scripting moeten gebruiken, dit is opgelost met deze class.
    /// In het geval waarin BACnet een specifiek type gebruikt wordt dat in de .Net wereld al in gebruik was wordt deze .NET type gebruikt, smartVision is er dan verder voor verantwoordelijk om dit om te zetten naar de BACnet type.
    /// </summary>
    /// <remarks>
    /// <para> 
    /// Bij het maken van deze class hebben we twee opties gehad.
    /// </para>
    /// <para> 
    /// Optie 1) Steeds een List bij houden die bevat op index de propertyname met daarbij het type, bij elke property een functie maken die de conversie doet van de value naar het correcte type.
    /// </para>
    /// <para> 
    /// Optie 2) Steeds een functie per property.
    /// </para>
    /// <para> 
    /// We hebben in de end gekozen om voor optie 2 te gaan omdat je dan binnen de functie een switch op de specifieke property kunt doen en dan makkelijk nog een conversie kunt uitvoeren.
    /// Stel je hebt bijvoorbeeld enkel een uint en een string als conversie options dan moet je dit overal toe besteden en zou je met een lijst de types strings tot aan uint en daarna ook gaan schrijven.
    /// Bij optie 2 kun je makkelijk dit in een switch proppen.
    /// </para>
    /// </remarks>
    public partial class BacnetConverterHelper
    {
        /// <summary>
        /// Gaat alle mogelijke conversies na van BACnet naar .NET om vervolgens de value om te kunnen zetten naar het correcte type.
        /// </summary>
        /// <remarks>
        /// Zie de naam van de functies voor de property waar deze op zijn afgestemd. 
        /// Een switch case terug vinden op de juiste functie is vrij simpel. 
        /// Neem object Type Property en vervang deze met je value voor het object type. 
        /// Zo vorm je "Binary_Input" -> "ConvertBinaryInputTypeProperty" (hernoemd naar ConvertBinaryInputProperty maar de interne BACnet type is nog steeds het zelfde)
        /// </remarks>
        public static object ConvertValueToCorrectType(string type, string property, object value)
        {
            // The type name must match exactly, including case and underscores; a differently
            // cased or spaced name falls through to the default and yields null.
            switch (type)
            {
                // Each case hands the property name and raw value to a routine for that object
                // kind, so the enum types of that kind's properties are chosen there rather than
                // here.
                case "Accumulator": //BACnetObjectTypes.OBJECT_ACCUMULATOR
                    return ConvertAccumulatorProperty(property, value);
                case "Analog_Input": //BACnetObjectTypes.OBJECT_ANALOG_INPUT
                    return ConvertAnalogInputProperty(property, value);
                case "Analog_Output": //BACnetObjectTypes.OBJECT_ANALOG_OUTPUT
                    return ConvertAnalogOutputProperty(property, value);
                case "Analog_Value": //BACnetObjectTypes.OBJECT_ANALOG_VALUE
                    return ConvertAnalogValueProperty(property, value);
                case "Averaging": //BACnetObjectTypes.OBJECT_AVERAGING
                    // This routine name differs in spelling from the others; keep it matching the
                    // declared method when renaming.
                    return ConvertAveraginProperty(property, value);
                case "Binary_Input": //BACnetObjectTypes.OBJECT_BINARY_INPUT
                    // A new object kind needs both a case here and its own conversion routine;
                    // without the case its values are never converted.
                    return ConvertBinaryInputProperty(property, value);
                case "Binary_Output": //BACnetObjectTypes.OBJECT_BINARY_OUTPUT
                    return ConvertBinaryOutputProperty(property, value);
                case "Binary_Value": //BACnetObjectTypes.OBJECT_BINARY_VALUE
                    return ConvertBinaryValueProperty(property, value);
                case "Calendar": //BACnetObjectTypes.OBJECT_CALENDAR
                    return ConvertCalendarProperty(property, value);
                case "Command": //BACnetObjectTypes.OBJECT_COMMAND
                    return ConvertCommandProperty(property, value);
                case "Device": //BACnetObjectTypes.OBJECT_DEVICE
                    return ConvertDeviceProperty(property, value);
                case "Event_Enrollment": //BACnetObjectTypes.OBJECT_EVENT_ENROLLMENT
                    return ConvertEventEnrollmentProperty(property, value);
                case "File": //BACnetObjectTypes.OBJECT_FILE
                    return ConvertFileProperty(property, value);
                case "Group": //BACnetObjectTypes.OBJECT_GROUP
                    return ConvertGroupProperty(property, value);
                case "Loop": //BACnetObjectTypes.OBJECT_LOOP
                    return ConvertLoopProperty(property, value);
                case "Life_Safety_Point": //BACnetObjectTypes.OBJECT_LIFE_SAFETY_POINT
                    return ConvertLifeSafetyPointProperty(property, value);
                case "Life_Safety_Zone": //BACnetObjectTypes.OBJECT_LIFE_SAFETY_ZONE
                    return ConvertLifeSafetyZoneProperty(property, value);
                case "Multi_State_Input": //BACnetObjectTypes.OBJECT_MULTI_STATE_INPUT
                    return ConvertMultiStateInputProperty(property, value);
                case "Multi_State_Output": //BACnetObjectTypes.OBJECT_MULTI_STATE_OUTPUT
                    return ConvertMultiStateOutputProperty(property, value);
                case "Multi_State_Value": //BACnetObjectTypes.OBJECT_MULTI_STATE_VALUE
                    return ConvertMultiStateValueProperty(property, value);
                case "Notification_Class": //BACnetObjectTypes.OBJECT_NOTIFICATION_CLASS
                    return ConvertNotificationClassProperty(property, value);
                case "Program": //BACnetObjectTypes.OBJECT_PROGRAM
                    return ConvertProgramProperty(property, value);
                case "Pulse_Converter": //BACnetObjectTypes.OBJECT_PULSE_CONVERTER
                    return ConvertPulseConverterProperty(property, value);
                case "Schedule": //BACnetObjectTypes.OBJECT_SCHEDULE
                    return ConvertScheduleProperty(property, value);
                // The trailing comment names the library constant OBJECT_TRENDLOG without an
                // underscore, while the matched string is "Trend_Log".
                case "Trend_Log": //BACnetObjectTypes.OBJECT_TRENDLOG
                    return ConvertTrendLogProperty(property, value);
                // Unknown object kinds return null rather than the raw value, so callers must
                // treat null as "no conversion available" and not as a device value of null.
                default:
                    return null;
            }
        }
    }
}
