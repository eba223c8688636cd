/*
 * Declares delegate types that take a date range and return Kernel.Alarm items.
 */
using Kernel.Alarm;
namespace GrpcService.Services;

/// <summary>
/// Results come back grouped, with one list of items under each string key.
/// </summary>
public delegate Dictionary<string, List<AlarmEngItem>> GetDiscrepantAlarmHandler(List<string> tagNames,
    DateTime startDate, DateTime endDate);

public delegate List<EventEngItem> GetDiscrepantEventHandler(DateTime startDate, DateTime endDate);
