/*
 * Maps a numeric BACnet object type to the full set of property members defined for that type, so
 * a caller holding only an integer can list which properties apply. The single static method casts
 * the integer to eDriverBacnetTypes, picks the matching per-type property enum in a switch, and
 * returns every member of that enum. No state is kept between calls. Each object type has its own
 * property enum, so a type needs both an enum and a case here to get its own list.
 */
using System.Collections.Generic;
using System.Linq;

namespace Kernel.Helpers
{
    /// <summary>
    /// Has no fields, so the result of the method below depends only on its argument.
    /// </summary>
    public class BacnetHelper
    {
        /// <summary>
        ///     Get the list of properties of a BACnet object type
        /// </summary>
        /// <param name="index">Object type</param>
        /// <returns>List of properties</returns>
        public static object getObjectProperties(int index)
        {
            // Casting an int to an enum does not check that the value is a defined member, so an
            // out-of-range index still becomes a value of the enum type and reaches the switch
            // instead of throwing.
            Kernel.eDriverBacnetTypes type = default;
            type = (Kernel.eDriverBacnetTypes)index;
            // Every case returns at once, so none falls through to another; only an index equal to
            // one of the listed members gets its own property list.
            switch (type)
            {
                // Cases are ordered alphabetically by type name, not by numeric value; their order
                // has no effect on which case is taken.
                case Kernel.eDriverBacnetTypes.Accumulator:
                    // Enum.GetValues returns an untyped Array holding every member of the property
                    // enum, sorted by the unsigned magnitude of the values, and Enumerable.Cast
                    // exposes it as a sequence of that enum type. Because the declared return type
                    // is object, callers must cast the result to the matching IEnumerable type, or
                    // to the non-generic IEnumerable, before they can iterate it.
                    return System.Linq.Enumerable.Cast<Kernel.eDriverBacnetAccumulatorProperties>(
                        System.Enum.GetValues(typeof(Kernel.eDriverBacnetAccumulatorProperties)));
                case Kernel.eDriverBacnetTypes.Analog_Input:
                    return System.Linq.Enumerable.Cast<Kernel.eDriverBacnetAnalogInputProperties>(
                        System.Enum.GetValues(typeof(Kernel.eDriverBacnetAnalogInputProperties)));
                case Kernel.eDriverBacnetTypes.Analog_Output:
                    return System.Linq.Enumerable.Cast<Kernel.eDriverBacnetAnalogOutputProperties>(
                        System.Enum.GetValues(typeof(Kernel.eDriverBacnetAnalogOutputProperties)));
                case Kernel.eDriverBacnetTypes.Analog_Value:
                    return System.Linq.Enumerable.Cast<Kernel.eDriverBacnetAnalogValueProperties>(
                        System.Enum.GetValues(typeof(Kernel.eDriverBacnetAnalogValueProperties)));
                case Kernel.eDriverBacnetTypes.Averaging:
                    return System.Linq.Enumerable.Cast<Kernel.eDriverBacnetAveragingProperties>(
                        System.Enum.GetValues(typeof(Kernel.eDriverBacnetAveragingProperties)));
                case Kernel.eDriverBacnetTypes.Binary_Input:
                    return System.Linq.Enumerable.Cast<Kernel.eDriverBacnetBinaryInputProperties>(
                        System.Enum.GetValues(typeof(Kernel.eDriverBacnetBinaryInputProperties)));
                case Kernel.eDriverBacnetTypes.Binary_Output:
                    return System.Linq.Enumerable.Cast<Kernel.eDriverBacnetBinaryOutputProperties>(
                        System.Enum.GetValues(typeof(Kernel.eDriverBacnetBinaryOutputProperties)));
                case Kernel.eDriverBacnetTypes.Binary_Value:
                    return System.Linq.Enumerable.Cast<Kernel.eDriverBacnetBinaryValueProperties>(
                        System.Enum.GetValues(typeof(Kernel.eDriverBacnetBinaryValueProperties)));
                case Kernel.eDriverBacnetTypes.Calendar:
                    return System.Linq.Enumerable.Cast<Kernel.eDriverBacnetCalendarProperties>(
                        System.Enum.GetValues(typeof(Kernel.eDriverBacnetCalendarProperties)));
                case Kernel.eDriverBacnetTypes.Command:
                    return System.Linq.Enumerable.Cast<Kernel.eDriverBacnetCommandProperties>(
                        System.Enum.GetValues(typeof(Kernel.eDriverBacnetCommandProperties)));
                case Kernel.eDriverBacnetTypes.Device:
                    return System.Linq.Enumerable.Cast<Kernel.eDriverBacnetDeviceProperties>(
                        System.Enum.GetValues(typeof(Kernel.eDriverBacnetDeviceProperties)));
                case Kernel.eDriverBacnetTypes.Event_Enrollment:
                    return System.Linq.Enumerable.Cast<Kernel.eDriverBacnetEventEnrollmentProperties>(
                        System.Enum.GetValues(typeof(Kernel.eDriverBacnetEventEnrollmentProperties)));
                case Kernel.eDriverBacnetTypes.File:
                    return System.Linq.Enumerable.Cast<Kernel.eDriverBacnetFileProperties>(System.Enum.GetValues(
                        typeof(Kernel.eDriverBacnetFileProperties)));
                case Kernel.eDriverBacnetTypes.Group:
                    return System.Linq.Enumerable.Cast<Kernel.eDriverBacnetGroupProperties>(System.Enum.GetValues(
                        typeof(Kernel.eDriverBacnetGroupProperties)));
                case Kernel.eDriverBacnetTypes.Life_Safety_Point:
                    return System.Linq.Enumerable.Cast<Kernel.eDriverBacnetLifeSafetyPointProperties>(
                        System.Enum.GetValues(typeof(Kernel.eDriverBacnetLifeSafetyPointProperties)));
                case Kernel.eDriverBacnetTypes.Life_Safety_Zone:
                    return System.Linq.Enumerable.Cast<Kernel.eDriverBacnetLifeSafetyZoneProperties>(
                        System.Enum.GetValues(typeof(Kernel.eDriverBacnetLifeSafetyZoneProperties)));
                case Kernel.eDriverBacnetTypes.Loop:
                    return System.Linq.Enumerable.Cast<Kernel.eDriverBacnetLoopProperties>(System.Enum.GetValues(
                        typeof(Kernel.eDriverBacnetLoopProperties)));
                case Kernel.eDriverBacnetTypes.Multi_State_Input:
                    return System.Linq.Enumerable.Cast<Kernel.eDriverBacnetMultiStateInputProperties>(
                        System.Enum.GetValues(typeof(Kernel.eDriverBacnetMultiStateInputProperties)));
                case Kernel.eDriverBacnetTypes.Multi_State_Output:
                    return System.Linq.Enumerable.Cast<Kernel.eDriverBacnetMultiStateOutputProperties>(
                        System.Enum.GetValues(typeof(Kernel.eDriverBacnetMultiStateOutputProperties)));
                case Kernel.eDriverBacnetTypes.Multi_State_Value:
                    return System.Linq.Enumerable.Cast<Kernel.eDriverBacnetMultiStateValueProperties>(
                        System.Enum.GetValues(typeof(Kernel.eDriverBacnetMultiStateValueProperties)));
                case Kernel.eDriverBacnetTypes.Notification_Class:
                    return System.Linq.Enumerable.Cast<Kernel.eDriverBacnetNotificationClassProperties>(
                        System.Enum.GetValues(typeof(Kernel.eDriverBacnetNotificationClassProperties)));
                case Kernel.eDriverBacnetTypes.Program:
                    return System.Linq.Enumerable.Cast<Kernel.eDriverBacnetProgramProperties>(System.Enum.GetValues(
                        typeof(Kernel.eDriverBacnetProgramProperties)));
                case Kernel.eDriverBacnetTypes.Pulse_Converter:
                    return System.Linq.Enumerable.Cast<Kernel.eDriverBacnetPulseConverterProperties>(
                        System.Enum.GetValues(typeof(Kernel.eDriverBacnetPulseConverterProperties)));
                case Kernel.eDriverBacnetTypes.Schedule:
                    return System.Linq.Enumerable.Cast<Kernel.eDriverBacnetScheduleProperties>(
                        System.Enum.GetValues(typeof(Kernel.eDriverBacnetScheduleProperties)));
                case Kernel.eDriverBacnetTypes.Trend_Log:
                    return System.Linq.Enumerable.Cast<Kernel.eDriverBacnetTrendLogProperties>(System.Enum.GetValues(
                        typeof(Kernel.eDriverBacnetTrendLogProperties)));
            }
            // Reached by any index that matched no case, including values that are not members of
            // eDriverBacnetTypes at all. Such calls get the analog input property list, the same
            // result as Analog_Input, so the result alone does not show whether the type was
            // known.
            return System.Linq.Enumerable.Cast<Kernel.eDriverBacnetAnalogInputProperties>(
                System.Enum.GetValues(typeof(Kernel.eDriverBacnetAnalogInputProperties)));
        }
    }
}
