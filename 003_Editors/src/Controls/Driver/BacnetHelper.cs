/*
 * Turns a numeric object-type index into the list of property enum values for that object type, so
 * a caller can show only the properties that fit the chosen type. The one static method casts the
 * index to eDriverBacnetTypes and switches on it. It returns the matching property enum's values
 * as a typed sequence, boxed as object. No state is kept between calls, so calls can come in any
 * order.
 */
namespace Editors.Controls.Driver
{
    using System.Linq;
    using System;
    using Kernel.Helpers;


    public class BacnetHelper
    {
        /// <summary>
        /// The return type is object, so callers get the IEnumerable of a property enum without
        /// knowing its element type at compile time and must bind to it or cast it themselves.
        /// Enum.GetValues builds an array of that enum's values, and Cast wraps the array without
        /// copying it into a new collection.
        /// </summary>
        public static object getObjectProperties(int index)
        {
            // The cast does not check the range, so an index with no matching member still becomes
            // an eDriverBacnetTypes value, and the switch then routes it to the default section.
            eDriverBacnetTypes obj = (eDriverBacnetTypes)index;

            // Every section returns, including the default one, so no statement after the switch
            // is ever reached.
            switch (obj)
            {
                case eDriverBacnetTypes.Accumulator:
                    return Enum.GetValues(typeof(eDriverBacnetAccumulatorProperties)).Cast<eDriverBacnetAccumulatorProperties>();
                // AnalogInput shares its section with default. Any index not listed in a case,
                // such as -1 or one past the last defined type, therefore returns the analog input
                // property list rather than throwing.
                case eDriverBacnetTypes.AnalogInput:
                default:
                    // Cast is lazy, so each pass over the returned sequence reads the same
                    // underlying array again and yields the same values in the same order.
                    return Enum.GetValues(typeof(eDriverBacnetAnalogInputProperties)).Cast<eDriverBacnetAnalogInputProperties>();
                case eDriverBacnetTypes.AnalogOutput:
                    return Enum.GetValues(typeof(eDriverBacnetAnalogOutputProperties)).Cast<eDriverBacnetAnalogOutputProperties>();
                case eDriverBacnetTypes.AnalogValue:
                    return Enum.GetValues(typeof(eDriverBacnetAnalogValueProperties)).Cast<eDriverBacnetAnalogValueProperties>();
                case eDriverBacnetTypes.Averaging:
                    return Enum.GetValues(typeof(eDriverBacnetAveragingProperties)).Cast<eDriverBacnetAveragingProperties>();
                case eDriverBacnetTypes.BinaryInput:
                    return Enum.GetValues(typeof(eDriverBacnetBinaryInputProperties)).Cast<eDriverBacnetBinaryInputProperties>();
                case eDriverBacnetTypes.BinaryOutput:
                    return Enum.GetValues(typeof(eDriverBacnetBinaryOutputProperties)).Cast<eDriverBacnetBinaryOutputProperties>();
                case eDriverBacnetTypes.BinaryValue:
                    return Enum.GetValues(typeof(eDriverBacnetBinaryValueProperties)).Cast<eDriverBacnetBinaryValueProperties>();
                case eDriverBacnetTypes.Calendar:
                    return Enum.GetValues(typeof(eDriverBacnetCalendarProperties)).Cast<eDriverBacnetCalendarProperties>();
                case eDriverBacnetTypes.Command:
                    return Enum.GetValues(typeof(eDriverBacnetCommandProperties)).Cast<eDriverBacnetCommandProperties>();
                case eDriverBacnetTypes.Device:
                    return Enum.GetValues(typeof(eDriverBacnetDeviceProperties)).Cast<eDriverBacnetDeviceProperties>();
                case eDriverBacnetTypes.EventEnrollment:
                    return Enum.GetValues(typeof(eDriverBacnetEventEnrollmentProperties)).Cast<eDriverBacnetEventEnrollmentProperties>();
                case eDriverBacnetTypes.File:
                    return Enum.GetValues(typeof(eDriverBacnetFileProperties)).Cast<eDriverBacnetFileProperties>();
                case eDriverBacnetTypes.Group:
                    return Enum.GetValues(typeof(eDriverBacnetGroupProperties)).Cast<eDriverBacnetGroupProperties>();
                case eDriverBacnetTypes.LifeSafetyPoint:
                    return Enum.GetValues(typeof(eDriverBacnetLifeSafetyPointProperties)).Cast<eDriverBacnetLifeSafetyPointProperties>();
                case eDriverBacnetTypes.LifeSafetyZone:
                    return Enum.GetValues(typeof(eDriverBacnetLifeSafetyZoneProperties)).Cast<eDriverBacnetLifeSafetyZoneProperties>();
                case eDriverBacnetTypes.Loop:
                    return Enum.GetValues(typeof(eDriverBacnetLoopProperties)).Cast<eDriverBacnetLoopProperties>();
                case eDriverBacnetTypes.MultiStateInput:
                    return Enum.GetValues(typeof(eDriverBacnetMultiStateInputProperties)).Cast<eDriverBacnetMultiStateInputProperties>();
                case eDriverBacnetTypes.MultiStateOutput:
                    return Enum.GetValues(typeof(eDriverBacnetMultiStateOutputProperties)).Cast<eDriverBacnetMultiStateOutputProperties>();
                case eDriverBacnetTypes.MultiStateValue:
                    return Enum.GetValues(typeof(eDriverBacnetMultiStateValueProperties)).Cast<eDriverBacnetMultiStateValueProperties>();
                case eDriverBacnetTypes.NotificationClass:
                    return Enum.GetValues(typeof(eDriverBacnetNotificationClassProperties)).Cast<eDriverBacnetNotificationClassProperties>();
                case eDriverBacnetTypes.Program:
                    return Enum.GetValues(typeof(eDriverBacnetProgramProperties)).Cast<eDriverBacnetProgramProperties>();
                case eDriverBacnetTypes.PulseConverter:
                    return Enum.GetValues(typeof(eDriverBacnetPulseConverterProperties)).Cast<eDriverBacnetPulseConverterProperties>();
                case eDriverBacnetTypes.Schedule:
                    return Enum.GetValues(typeof(eDriverBacnetScheduleProperties)).Cast<eDriverBacnetScheduleProperties>();
                case eDriverBacnetTypes.TrendLog:
                    return Enum.GetValues(typeof(eDriverBacnetTrendLogProperties)).Cast<eDriverBacnetTrendLogProperties>();
            }
            
        }
    }
}
