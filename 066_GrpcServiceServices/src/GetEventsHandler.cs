/*
 * Declares a delegate that returns an event array for a time range and an AlarmHistFilter
 * argument.
 */
using Kernel.Alarm;

namespace GrpcService.Services;

public delegate EventItem[] GetEventsHandler(DateTime start, DateTime end, AlarmHistFilter eventHistFilter);
