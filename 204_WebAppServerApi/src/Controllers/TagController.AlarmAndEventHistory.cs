/*
 * Serves alarm and event history to HTTP clients as JSON strings. The alarm endpoints turn tag
 * names and field names into (tag, AlarmFields) filter pairs and resolve a time window from
 * absolute dates or a relative span. They pass both to the getAlarmHistoryHandlerItems delegate,
 * map the results to AlarmEventHistItem and sort them by OrderTime, newest first. When asked, they
 * reverse and merge the results through AlarmHelper.MergeHistItems. The delegate fields must be
 * assigned before the endpoints can return data; UnregisterOnGetEvents handles removal for the
 * static getEventsHandler.
 */
using ConfigSuite.ProjectSettings;

using WebAppServerApi.Models;
using WebAppServerApi.Helpers;
using WebAppServerApi.Classes;

using Microsoft.AspNetCore.Mvc;
using Kernel.Alarm;
using GrpcService.Services;
using System.Globalization;

namespace WebAppServerApi.Controllers
{
    public partial class TagController : ControllerBase
    {
        /// <summary>
        /// Finds entries in getEventsHandler whose Method and Target both equal those of handler
        /// and calls UcgMtyR3A4g once per match, so a handler added twice gives two calls. The
        /// invocation list is copied first, so the loop is unaffected if the delegate changes
        /// during it.
        /// </summary>
        public static void UnregisterOnGetEvents(GetEventsHandler handler)
        {
            if (getEventsHandler != null)
            {
                var list = getEventsHandler.GetInvocationList();
                for (int i = 0; i < list.Length; i++)
                {
                    var el = list[i];
                    if (el.Method == handler.Method && el.Target == handler.Target)
                        UcgMtyR3A4g(handler);
                }
            }
        }


        // en este caso tomamos en cuenta grupos de filtrado por el usuario y los fields (nuestro json)
        [HttpPost("GetAlarmHistoryBatch")]
        public string GetAlarmHistoryBatch([FromBody] AlarmHistoryModel model)
        {
            // The list overload always returns an array, possibly empty, never null.
            AlarmEventHistItem[] values = GetValues(model.tagNames, model.fieldsList, model.descriptions, model.start, model.end, model.isAbsolut, model.isForward, model.isBackward, model.relative, model.dateFormat);

            if (model.GroupHistItems)
            {
                // Values arrive sorted by OrderTime descending, so reversing them gives
                // MergeHistItems an ascending sequence.
                AlarmEventHistItem[] reversedItems = Enumerable.Reverse(values).ToList().ToArray();

                List<AlarmEventHistItem> keys = AlarmHelper.MergeHistItems(reversedItems.ToList());

                return JsonHelper.ConvertToJsonString(keys.ToArray());
            }

            return JsonHelper.ConvertToJsonString(values);
        }

        [HttpPost("getAlarmHistory")]
        public string GetAlarmHistory([FromBody] AlarmHistoryModel model)
        {
            string[] fields = JsonHelper.ConvertToStringArray(model.fields);
            // Unlike the batch endpoints, this path can pass null to ConvertToJsonString, because
            // the core GetValues returns null when fields is empty or no history handler is set.
            AlarmEventHistItem[] values = GetValues(pUQMk4Kp22L(model.tagName), fields, model.description, model.start, model.end, model.isAbsolut, model.isForward, model.isBackward, model.relative, model.dateFormat);

            return JsonHelper.ConvertToJsonString(values);
        }

        [HttpPost("getEventHistoryItems")]
        public string GetEventHistoryItems()
        {
            DateTime start;
            DateTime end;

            // Without getOldestEventHandler, start and end are both the current time, so the
            // requested window is roughly zero-length.
            if (getOldestEventHandler != null)
            {
                start = getOldestEventHandler();
            }
            else
            {
                start = DateTime.Now;
            }

            end = DateTime.Now;

            AlarmEventHistItem[] values = QKvMkj3v5lp(start, end);

            return JsonHelper.ConvertToJsonString(values);
        }

        [HttpPost("getAlarmAndEventHistory")]
        public string GetAlarmAndEventHistory([FromBody] AlarmHistoryModel model)
        {
            var values = lt6MkbUghCw(model.tagNames, model.fieldsList, model.descriptions, model.start, model.end, model.isAbsolut, model.isForward, model.isBackward, model.relative, model.dateFormat);

            if (model.GroupHistItems)
            {
                AlarmEventHistItem[] reversedItems = Enumerable.Reverse(values).ToList().ToArray();

                List<AlarmEventHistItem> keys = AlarmHelper.MergeHistItems(reversedItems.ToList());

                return JsonHelper.ConvertToJsonString(keys.ToArray());
            }

            return JsonHelper.ConvertToJsonString(values);
        }


        /// <summary>
        /// Builds one filter pair per field, all sharing the same tag. The field-name normalization
        /// matches TransformToAlarmField, and it runs outside the core method's try block, so a
        /// parse error reaches the caller.
        /// </summary>
        private AlarmEventHistItem[] GetValues(string tagName, string[] fields, string description, string start, string end, bool isAbsolut, bool isForward, bool isBackward, string relative, string dateFormat)
        {
            var filterList = new List<Tuple<string, AlarmFields>>();

            string[] array = fields;
            for (int index = 0; index < array.Length; index++)
            {
                string field = array[index];
                AlarmFields alarmField;
                string validField;
                // A field counts as "True" or "False" if it contains that word in any case. For
                // example, "isTRUE" becomes "True", while any other text is parsed unchanged.
                if (field.ToUpper().Contains("TRUE"))
                {
                    validField = "True";
                }
                else
                {
                    validField = ((!field.ToUpper().Contains("FALSE")) ? field : "False");
                }

                field = validField;
                // Enum.Parse is case-sensitive here and throws ArgumentException for a name that
                // is not an AlarmFields member.
                alarmField = (AlarmFields)Enum.Parse(typeof(AlarmFields), field);

                Tuple<string, AlarmFields> filter = new Tuple<string, AlarmFields>(tagName, alarmField);
                filterList.Add(filter);
            }

            return GetValues(filterList, start, end, isAbsolut, isForward, isBackward, relative, dateFormat);
        }

        /// <summary>
        /// Each tag is paired with its own field list by index. For example, tags ["A","B"] with
        /// fields [["true","False"],["FALSE"]] give (A,True), (A,False), (B,False). If the counts
        /// differ, nothing is queried and an empty array is returned.
        /// </summary>
        private AlarmEventHistItem[] GetValues(List<string> tagNames, List<List<string>> fieldsList, List<string> descriptions, string start, string end, bool isAbsolut, bool isForward, bool isBackward, string relative, string dateFormat)
        {
            var values = new List<AlarmEventHistItem>();
            if (tagNames.Count == fieldsList.Count)
            {
                var filterList = new List<Tuple<string, AlarmFields>>();
                for (int index = 0; index < tagNames.Count; index++)
                {
                    var tagName = tagNames[index];
                    var fields = fieldsList[index];
                    foreach (var field in fields)
                    {
                        var alarmField = TransformToAlarmField(field);
                        filterList.Add(new Tuple<string, AlarmFields>(tagName, alarmField));
                    }
                }

                var items = GetValues(filterList, start, end, isAbsolut, isForward, isBackward, relative, dateFormat);

                // The core GetValues can return null, so the guard keeps AddRange from receiving
                // it.
                if (items != null)
                    values.AddRange(items.ToList());
            }

            return values.ToArray();
        }

        /// <summary>
        /// Maps any string containing "true" or "false" (any case) to the enum names True or False.
        /// Other strings must match an AlarmFields member exactly, or Enum.Parse throws.
        /// </summary>
        private AlarmFields TransformToAlarmField(string field)
        {
            string validField;
            if (field.ToUpper().Contains("TRUE"))
            {
                validField = "True";
            }
            else
            {
                validField = ((!field.ToUpper().Contains("FALSE")) ? field : "False");
            }

            var alarmField = (AlarmFields)Enum.Parse(typeof(AlarmFields), validField);

            return alarmField;
        }

        /// <summary>
        /// Returns null for an empty or null filter list or a missing handler, and an empty array
        /// if any step inside the try block throws. Otherwise it returns one item per AlarmHistItem
        /// from the handler.
        /// </summary>
        private AlarmEventHistItem[] GetValues(List<Tuple<string, AlarmFields>> filterList, string start, string end, bool isAbsolut, bool isForward, bool isBackward, string relative, string dateFormat)
        {
            if (filterList == null || filterList.Count == 0)
                return null;

            if (getAlarmHistoryHandlerItems == null)
                return null;

            try
            {
                var dates = GetDateTimes(start, end, isAbsolut, isForward, isBackward, relative, dateFormat);

                // GetDateTimes returns two entries, holding the start and end of the window in
                // that order.
                DateTime startDateTime = (dates.Length > 0) ? dates[0] : DateTime.Now;
                DateTime endDateTime = (dates.Length > 1) ? dates[1] : DateTime.Now;

                var historyItems = new List<AlarmHistItem>();
                AlarmHistItem[] alarms = getAlarmHistoryHandlerItems.Invoke(filterList, startDateTime, endDateTime);
                if (alarms != null)
                    historyItems.AddRange(alarms);

                var values = new List<AlarmEventHistItem>();
                for (int i = 0; i < historyItems.Count; i++)
                {
                    values.Add(new AlarmEventHistItem());

                    values[i].Message = historyItems[i].MessageString;
                    values[i].Priority = historyItems[i].PriorityInt;
                    // Each timestamp is formatted with the project's date format under the
                    // invariant culture and wrapped in literal double quotes. Missing return and
                    // ack times become an empty string without quotes.
                    values[i].StartTime = "\"" + historyItems[i].StartTimeDate.ToString(ProjectSettingsHandler.DateTimeFormatWithSeparator, CultureInfo.InvariantCulture) + "\"";
                    values[i].ReturnTime = (historyItems[i].ReturnTimeDate != null)
                        ? "\"" + historyItems[i].ReturnTimeDate.Value.ToString(ProjectSettingsHandler.DateTimeFormatWithSeparator, CultureInfo.InvariantCulture) + "\""
                        : "";
                    values[i].AckTime = (historyItems[i].AckTimeDate != null)
                        ? "\"" + historyItems[i].AckTimeDate.Value.ToString(ProjectSettingsHandler.DateTimeFormatWithSeparator, CultureInfo.InvariantCulture) + "\""
                        : "";
                    values[i].AlarmState = (int)historyItems[i].AlarmStateEnum;
                    values[i].LastAlarmState = (int)historyItems[i].LastAlarmStateEnum;
                    values[i].TagName = historyItems[i].TagName;
                    values[i].Group = historyItems[i].GroupString;
                    values[i].Type = historyItems[i].Type;
                    // Marks every item from this path as an alarm, as opposed to event items.
                    values[i].ObjectType = "AlarmItem";
                    values[i].TagValue = historyItems[i].TagValue;
                    values[i].Commentary = historyItems[i].Commentary;
                    values[i].Description = historyItems[i].TagDescription;

                }

                // Sorts newest first by OrderTime. The grouping endpoints rely on this order when
                // they reverse the list.
                values = values.Cast<AlarmEventHistItem>().OrderByDescending(alarm => alarm.OrderTime).ToList();

                return values.ToArray();
            }
            catch (Exception)
            {
                return new AlarmEventHistItem[0];
            }
        }

        /// <summary>
        /// Returns [start, end]. In absolute mode both are parsed dates. In relative mode the
        /// window is built around start: for example, start "Now" at 12:00 with relative "01:30:00"
        /// gives 10:30–12:00 when backward, 12:00–13:30 when forward, 10:30–13:30 when both, and a
        /// zero-length window when neither.
        /// </summary>
        private DateTime[] GetDateTimes(string start, string end, bool isAbsolut, bool isForward, bool isBackward, string relative, string dateFormat)
        {
            var startDate = DateTime.Now;
            var endDate = DateTime.Now;

            if (string.IsNullOrEmpty(dateFormat))
            {
                dateFormat = ProjectSettingsHandler.DateTimeFormatWithSeparator;
            }

            // The comparison with "Now" is exact and case-sensitive, so "now" is sent to the
            // parser instead.
            if (!start.Equals("Now"))
            {
                // If parsing fails, startDate falls back to the current time, as if start were "Now".
                if (!DateTime.TryParseExact(start, dateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out startDate))
                    startDate = DateTime.Now;
            }

            if (isAbsolut)
            {
                if (!end.Equals("Now"))
                {
                    // If this parse fails, TryParseExact sets endDate to DateTime.MinValue, and
                    // the swap below then makes that value the start.
                    DateTime.TryParseExact(end, dateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out endDate);
                }

                // Swapping guarantees start is never later than end, whichever order the caller
                // sent the dates in.
                if (startDate > endDate)
                {
                    DateTime temp = startDate;
                    startDate = endDate;
                    endDate = temp;
                }
            }
            else
            {
                TimeSpan span = new TimeSpan(0L);
                // An unparsable or null relative string leaves span at TimeSpan.Zero.
                TimeSpan.TryParse(relative, out span);
                endDate = startDate;

                if (isBackward)
                {
                    startDate = startDate.Subtract(span);
                }

                if (isForward)
                {
                    endDate = endDate.Add(span);
                }
            }

            DateTime[] dates = new DateTime[2];

            dates[0] = startDate;
            dates[1] = endDate;

            return dates;
        }
    }
}
