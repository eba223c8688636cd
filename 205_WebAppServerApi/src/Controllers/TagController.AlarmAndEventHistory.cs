/*
 * Serves alarm and event history over HTTP POST and returns each result as a JSON string. Request
 * fields are parsed into pairs of a tag name and an AlarmFields value, and the time strings into a
 * start/end window. Both are passed to the registered alarm-history handler, and the returned
 * items are mapped into flat response items. Event history has its own path, which uses the
 * oldest-event handler and the events handler. The static register and unregister methods manage
 * the subscribers that the events path depends on.
 */
#region

using ConfigSuite.ProjectSettings;
using GrpcService.Services;
using Kernel.Alarm;
using Microsoft.AspNetCore.Mvc;
using System.Globalization;
using WebAppServerApi.Classes;
using WebAppServerApi.Helpers;
using WebAppServerApi.Models;

#endregion

namespace WebAppServerApi.Controllers;

public partial class TagController : ControllerBase
{
    #region Public methods

    /// <summary>
    /// Any earlier subscription of the same target and method is removed before adding, so calling
    /// this twice leaves one copy of the handler in the invocation list.
    /// </summary>
    public static void RegisterOnGetEvents(GetEventsHandler handler)
    {
        if (getEventsHandler != null)
            UnregisterOnGetEvents(handler);

        OnGetEvents += handler;
    }

    public static void UnregisterOnGetEvents(GetEventsHandler handler)
    {
        if (getEventsHandler == null)
            return;

        // Each invocation-list entry that matches both target and method triggers one removal, so
        // a handler subscribed twice is removed twice.
        var delegates = getEventsHandler.GetInvocationList();

        for (var i = 0; i < delegates.Length; i++)
        {
            var del = delegates[i];

            if (del.Target == handler.Target && del.Method == handler.Method)
                OnGetEvents -= handler;
        }
    }

    [HttpPost("GetAlarmHistoryBatch")]
    public string GetAlarmHistoryBatch([FromBody] AlarmHistoryModel model)
    {
        // Without grouping, the items keep the newest-first order set in GetAlarmHistoryItems.
        if (!model.GroupHistItems)
            return JsonHelper.ConvertToJsonString(GrpcAlarmAndEventHistory(model.tagNames, model.fieldsList,
                model.descriptions,
                model.start, model.end, model.isAbsolut, model.isForward, model.isBackward, model.relative,
                model.dateFormat));
        {
            var grpcAlarmAndEventHistory = GrpcAlarmAndEventHistory(model.tagNames, model.fieldsList, model.descriptions,
                model.start, model.end, model.isAbsolut, model.isForward, model.isBackward, model.relative,
                model.dateFormat);
            // GrpcAlarmAndEventHistory never returns null, so Reverse always has an array to work
            // on. Reversing turns the descending OrderTime order into ascending order before
            // MergeHistItems combines the items.
            grpcAlarmAndEventHistory = AlarmHelper.MergeHistItems(grpcAlarmAndEventHistory.Reverse().ToList()).ToArray();

            return JsonHelper.ConvertToJsonString(grpcAlarmAndEventHistory);
        }
    }

    [HttpPost("getAlarmHistory")]
    public string GetAlarmHistory([FromBody] AlarmHistoryModel model)
    {
        var fields = JsonHelper.ConvertToStringArray(model.fields);
        // Only the alias-resolved name from GetRealName is sent to the handler. The result can be
        // null when no fields were given or no history handler is registered.
        var grpcAlarmHistory = GrpcAlarmHistory(GetRealName(model.tagName), fields, model.description, model.start, model.end,
            model.isAbsolut, model.isForward, model.isBackward, model.relative, model.dateFormat);

        return JsonHelper.ConvertToJsonString(grpcAlarmHistory);
    }

    [HttpPost("getEventHistoryItems")]
    public string GetEventHistoryItems()
    {
        var timeTemp = DateTime.Now;
        var grpcOldestEvent = DateTime.Now;
        Classes.AlarmEventHistItem[] grpcEventHistItems;

        // With no oldest-event handler, the window runs from about now to now, so it is nearly
        // empty.
        if (getOldestEventHandler != null)
            grpcOldestEvent = getOldestEventHandler();

        timeTemp = DateTime.Now;
        grpcEventHistItems = GetEventsHistory(grpcOldestEvent, timeTemp);
        return JsonHelper.ConvertToJsonString(grpcEventHistItems);
    }

    [HttpPost("getAlarmAndEventHistory")]
    public string GetAlarmAndEventHistory([FromBody] AlarmHistoryModel model)
    {
        var grpcAlarmAndEventHistory = GrpcAlarmAndEventHistory(model.tagNames, model.fieldsList,
            model.descriptions,
            model.start, model.end, model.isAbsolut, model.isForward, model.isBackward, model.relative,
            model.dateFormat);
        // Gives the same output as GetAlarmHistoryBatch for the same model, grouped or not.
        if (model.GroupHistItems)
            grpcAlarmAndEventHistory = AlarmHelper.MergeHistItems(grpcAlarmAndEventHistory.Reverse().ToList()).ToArray();
        return JsonHelper.ConvertToJsonString(grpcAlarmAndEventHistory);
    }

    #endregion

    #region Private Methods
    private Classes.AlarmEventHistItem[] GrpcAlarmHistory(string? tagName, string[] fieldsList,
        string? description, string start, string end, bool isAbsolut, bool isForward, bool isBackward,
        string relative, string dateFormat)
    {
        var TagFieldsTuple = new List<Tuple<string, AlarmFields>>();
        var fields = fieldsList;
        // Every field is paired with the same single tag name, so three fields give three pairs
        // for one tag.
        for (var i = 0; i < fields.Length; i++)
        {
            var fieldsOutputString = fields[i];
            var destBool = fieldsOutputString;
            // Any text containing TRUE or FALSE, in any case, is reduced to the exact member name.
            // For example, "\"true\"" becomes "True". TRUE is checked first, so a string
            // containing both becomes "True".
            if (fieldsOutputString.ToUpper().Contains("TRUE")) destBool = "True";

            else if (fieldsOutputString.ToUpper().Contains("FALSE")) destBool = "False";

            var fieldsInput = destBool;

            // Enum.Parse is case-sensitive here and throws on an unknown name. Nothing in this
            // method catches that.
            var destParamOut =
                (AlarmFields) Enum.Parse(typeof(AlarmFields), fieldsInput);
            var newPair = new Tuple<string, AlarmFields>(tagName, destParamOut);
            TagFieldsTuple.Add(newPair);
        }


        return GetAlarmHistoryItems(TagFieldsTuple, start, end, isAbsolut, isForward, isBackward,
            relative, dateFormat);
    }

    private Classes.AlarmEventHistItem[] GrpcAlarmAndEventHistory(List<string>? tagNames,
        List<List<string>>? fieldsList,
        List<string>? description, string start, string end, bool isAbsolut, bool isForward, bool isBackward,
        string relative, string dateFormat)
    {
        var alarmEventHistItems = new List<Classes.AlarmEventHistItem>();
        // The lists are paired by index. If the counts differ, the result is an empty array and
        // the handler is never called. A null list throws when Count is read.
        if (tagNames.Count == fieldsList.Count)
        {
            var tagNameFieldsTuple = new List<Tuple<string, AlarmFields>>();
            for (var i = 0; i < tagNames.Count; i++)
            {
                var tagName = tagNames[i];
                var fields = fieldsList[i];
                // Flattens the lists. For example, tags [A, B] with fields [[True], [True, False]]
                // give (A, True), (B, True) and (B, False), all sent in one handler call.
                foreach (var field in fields)
                {
                    var fieldsOutput = DeserializeArrayString(field);

                    var temp = new Tuple<string, AlarmFields>(tagName, fieldsOutput);
                    tagNameFieldsTuple.Add(temp);
                }
            }

            var grpcAlarmEventHistItems = GetAlarmHistoryItems(tagNameFieldsTuple, start, end, isAbsolut, isForward,
                isBackward,
                relative, dateFormat);
            // A null result, caused by no pairs or no registered handler, becomes an empty array.
            if (grpcAlarmEventHistItems != null)
                alarmEventHistItems.AddRange(grpcAlarmEventHistItems.ToList());
            return alarmEventHistItems.ToArray();
        }

        return alarmEventHistItems.ToArray();
    }

    private AlarmFields DeserializeArrayString(string field)
    {
        var dest = field;
        // Uses the same TRUE/FALSE normalisation and case-sensitive Enum.Parse as
        // GrpcAlarmHistory, and throws in the same way on an unknown name.
        if (dest.ToUpper().Contains("TRUE"))
            dest = "True";

        else if (dest.ToUpper().Contains("FALSE"))
            dest = "False";

        var dest1 = dest;

        var dest2 =
            (AlarmFields) Enum.Parse(typeof(AlarmFields), dest1);
        return dest2;
    }


    private Classes.AlarmEventHistItem[] GetAlarmHistoryItems(List<Tuple<string, AlarmFields>> tagNameFieldsTuple,
        string startTime,
        string endTime, bool isAbsolut, bool isForward, bool isBackward, string relative, string dateFormat)
    {
        // Returns null for missing input or a missing handler, but an empty array when an
        // exception occurs. Callers may see either one.
        if (tagNameFieldsTuple == null || tagNameFieldsTuple.Count == 0 || getAlarmHistoryHandlerItems == null)
            return null;
        try
        {
            // GetCorrectTime always returns two values, so the Now fallbacks below apply only if
            // that changes. Any exception from time arithmetic is caught by the catch below.
            var startEndTime = GetCorrectTime(startTime, endTime, isAbsolut, isForward, isBackward, relative, dateFormat);
            var start = startEndTime.Length != 0 ? startEndTime[0] : DateTime.Now;
            var end = startEndTime.Length > 1 ? startEndTime[1] : DateTime.Now;
            var resultHist = new List<AlarmHistItem>();
            // The fourth handler argument is always null here.
            var specFild = getAlarmHistoryHandlerItems(tagNameFieldsTuple, start, end, null);
            if (specFild != null)
                resultHist.AddRange(specFild);
            var newHistItems = new List<Classes.AlarmEventHistItem>();
            for (var i = 0; i < resultHist.Count; i++)
            {
                newHistItems.Add(new Classes.AlarmEventHistItem());
                newHistItems[i].Message = resultHist[i].MessageString;
                newHistItems[i].Priority = resultHist[i].PriorityInt;
                // Each time is formatted with the project format and the invariant culture, then
                // wrapped in literal double quotes inside the string. A missing return or
                // acknowledgement time becomes an empty string with no quotes.
                newHistItems[i].StartTime =
                    "\"" + resultHist[i].StartTimeDate.ToString(ProjectSettingsHandler.DateTimeFormatWithSeparator,
                        CultureInfo.InvariantCulture) + "\"";
                newHistItems[i].ReturnTime = resultHist[i].ReturnTimeDate.HasValue
                    ? "\"" +
                      resultHist[i].ReturnTimeDate.Value.ToString(ProjectSettingsHandler.DateTimeFormatWithSeparator,
                          CultureInfo.InvariantCulture) + "\""
                    : "";
                newHistItems[i].AckTime = resultHist[i].AckTimeDate.HasValue
                    ? "\"" + resultHist[i].AckTimeDate.Value.ToString(ProjectSettingsHandler.DateTimeFormatWithSeparator,
                          CultureInfo.InvariantCulture) + "\""
                    : "";
                newHistItems[i].AlarmState = (int) resultHist[i].AlarmStateEnum;
                newHistItems[i].LastAlarmState = (int) resultHist[i].LastAlarmStateEnum;
                newHistItems[i].TagName = resultHist[i].TagName;
                newHistItems[i].Group = resultHist[i].GroupString;
                newHistItems[i].Type = resultHist[i].Type;
                // Every item built here is marked as an alarm item.
                newHistItems[i].ObjectType = "AlarmItem";
                newHistItems[i].TagValue = resultHist[i].TagValue;
                newHistItems[i].Commentary = resultHist[i].Commentary;
                newHistItems[i].Description = resultHist[i].TagDescription;
            }

            // The Cast does not change the items. The list is sorted newest-first by OrderTime,
            // which the batch and grouped paths depend on when they reverse it.
            newHistItems = newHistItems.Cast<Classes.AlarmEventHistItem>().OrderByDescending(alarm => alarm.OrderTime)
                .ToList();
            return newHistItems.ToArray();
        }
        catch (Exception)
        {
            return new Classes.AlarmEventHistItem[0];
        }
    }

    /// <summary>
    /// Builds the query window from either an absolute start/end pair or a start plus a relative
    /// span. A start that fails to parse falls back to the current time, as "Now" does; an end
    /// that fails to parse is left at DateTime.MinValue, because TryParseExact writes default.
    /// </summary>
    private DateTime[] GetCorrectTime(string start, string end, bool isAbs, bool isForvard, bool isBackward,
        string relative,
        string inputFormat)
    {
        var startTime = DateTime.Now;
        var endTime = DateTime.Now;
        if (string.IsNullOrEmpty(inputFormat))
            inputFormat = ProjectSettingsHandler.DateTimeFormatWithSeparator;

        // The comparison with "Now" is exact and case-sensitive, so "now" goes through parsing
        // instead. It then fails to parse and falls back to the current time anyway.
        if (!start.Equals("Now") && !DateTime.TryParseExact(start, inputFormat, CultureInfo.InvariantCulture, DateTimeStyles.None,
                out startTime))
            startTime = DateTime.Now;

        if (isAbs)
        {
            if (!end.Equals("Now"))
                DateTime.TryParseExact(end, inputFormat, CultureInfo.InvariantCulture, DateTimeStyles.None,
                    out endTime);

            // Reversed inputs are swapped: a start of 10:00 and an end of 09:00 give the window
            // 09:00 to 10:00. If the end failed to parse, DateTime.MinValue moves to the start,
            // giving MinValue to 10:00.
            if (startTime > endTime)
            {
                var temp = startTime;
                startTime = endTime;
                endTime = temp;
            }
        }
        else
        {
            var timeRelative = new TimeSpan();
            // If relative fails to parse, the out value is a zero span.
            TimeSpan.TryParse(relative, out timeRelative);
            // The relative span is applied around the parsed start. With a start of 12:00 and a
            // span of 01:30:00: backward only gives 10:30–12:00, forward only gives 12:00–13:30,
            // both give 10:30–13:30, and neither gives the zero-width window 12:00–12:00.
            endTime = startTime;
            if (isBackward)
                startTime = startTime.Subtract(timeRelative);

            if (isForvard)
                endTime = endTime.Add(timeRelative);
        }

        return new[] {startTime, endTime};
    }
    #endregion
}
