/*
 * Declares a delegate that takes name and field pairs, a time range and a filter, and returns an
 * array.
 */
using Kernel.Alarm;

namespace GrpcService.Services;

public delegate AlarmHistItem[] GetAlarmHistoryHandlerItems(List<Tuple<string,AlarmFields>>itemsName,DateTime start,DateTime end,AlarmHistFilter alarmHistFilter);
