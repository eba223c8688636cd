/*
 * Builds grid rows as lists of objects from one of three sources chosen by dgType: a CSV file when
 * it is 3, an aggregate of tag history when it is 2, and otherwise an SQL query run through
 * DatabaseManager on connectionItem. On the history path GetValues resolves the start and end
 * dates and hands the tag list carried in connectionItem to ReadHistoryAggregate. That method
 * merges per-tag history into one row per second and fills gaps from the previous row. The CSV
 * path reports its read error through UpdateTagError, which writes the text into a named tag.
 * tagTypesPerTag is a static cache shared by every call.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Kernel.DataBaseHelper;
using Kernel.Tag;
using Kernel.AppClient;
using Kernel.Helpers;
using Kernel.History;
using ServiceCommonTypes.Tags;
using System.Data;
using System.Text.RegularExpressions;

namespace WebAppServerApi.Helpers
{
    public class DataGridHelper
    {
        public static List<List<object>> GetValues(string connectionItem, string query, string filter, int maxColumns,
            int dgType, int offset, string startDate, string endDate, string dateTimeFields, string csvPath,
            string csvSeparator, string tagError, string orderBy, string columnsInfo, string headers, string isRelativePath)
        {
            // The CSV branch runs before the connectionItem check, so it works with an empty
            // connection. headers are split on '|' after quotes are stripped, and columnsInfo is a
            // '|'-separated list of comma-separated entries.
            if (dgType == 3)
            {
                var rawError = "";
                var tagsType = new List<string[]>();
                var rawheaders = headers.Replace("\"", "").Split("|", StringSplitOptions.RemoveEmptyEntries);
                var rawColInfo = columnsInfo.Split("|", StringSplitOptions.RemoveEmptyEntries);
                if (filter != null)
                    filter = TagManager.UpdateTagsFromDataGridFilter(filter, updateValues: false);
                foreach (var colInfo in rawColInfo)
                {
                    var format = colInfo.Split(",", StringSplitOptions.RemoveEmptyEntries);
                    // Only the first two parts of each entry are kept, e.g. "a,b,c" yields
                    // {"a","b"}; an entry with fewer than two parts throws
                    // IndexOutOfRangeException.
                    tagsType.Add(new[] { format[0], format[1] });
                }
                // isRelativePath must parse as "true" or "false", case-insensitive. When it is
                // true, csvPath is appended directly to the project path with no separator
                // inserted.
                if(bool.Parse(isRelativePath))
                    csvPath = $"{Kernel.Helpers.Paths.ProjectPath}{csvPath}";
                var vals = FileHelper.GetCsvValues(csvPath, csvSeparator, false, ref rawError, filter,
                    tagsType, rawheaders);
                // rawError is filled by GetCsvValues through ref and is written to the error tag
                // even when empty, overwriting any earlier text.
                UpdateTagError(tagError, rawError);
                return vals;
            }

            if (String.IsNullOrEmpty(connectionItem))
                return new List<List<object>>();
            // Dates may be a tag reference starting with '@', a tick count, or text for
            // DateTime.Parse. A reference that doesn't resolve to a TagDateTime leaves that bound
            // at the current time.
            if (dgType == 2)
            {
                var start = DateTime.Now;
                var end = DateTime.Now;
                if (startDate.StartsWith('@'))
                {
                    var tagDateTime = TagManager.GetITag(startDate) as TagDateTime;
                    if (tagDateTime != null)
                        start = tagDateTime.Value.ValueDateTime;
                }
                else
                {
                    // A string that parses as a long is taken as DateTime ticks; anything else
                    // goes to DateTime.Parse, which throws on text it can't read.
                    start = (long.TryParse(startDate, out var ticks)) ? new DateTime(ticks) : DateTime.Parse(startDate);
                }

                if (endDate.StartsWith('@'))
                {
                    var tagDateTime = TagManager.GetITag(endDate) as TagDateTime;
                    if (tagDateTime != null)
                        end = tagDateTime.Value.ValueDateTime;
                }
                else
                    end = (long.TryParse(endDate, out var ticks)) ? new DateTime(ticks) : DateTime.Parse(endDate);
                return ReadHistoryAggregate(start, end, offset, connectionItem);
            }

            if (String.IsNullOrEmpty(query))
            {
                return new List<List<object>>();
            }

            // The filter is appended only when the upper-cased query has no " WHERE ", so a query
            // that already filters ignores it. A trailing ';' is cut first so the clause stays
            // inside the statement, e.g. "SELECT * FROM t;" with filter "a=1" becomes "SELECT *
            // FROM t WHERE a=1".
            var updatedFilter = filter;
            if (!String.IsNullOrEmpty(updatedFilter) && !query.ToUpper().Contains(" WHERE "))
            {
                updatedFilter = TagManager.UpdateTagsFromDataGridFilter(updatedFilter, updateValues: false);
                if (query.TrimEnd().EndsWith(';'))
                    query = query.Substring(0, query.LastIndexOf(';'));
                query = $"{query} WHERE {updatedFilter}";
            }

            if (!String.IsNullOrEmpty(orderBy))
            {
                // An orderBy containing '@' or '#' is treated as a tag name and replaced by that
                // tag property's string value; if the value is empty, no ORDER BY is added.
                if (orderBy.Contains("@") || orderBy.Contains("#"))
                {
                    var tProp = (TagManager.GetRuntimeTagFromTagName(orderBy) as AbstractTag).Value as TagProperty;
                    orderBy = tProp.ValueString;
                }

                if (!String.IsNullOrEmpty(orderBy))
                {
                    query = query.TrimEnd();
                    if (query.EndsWith(';'))
                        query = query.Substring(0, query.Length - 1);

                    // Any "ORDER BY" text in the value is removed case-insensitively before the
                    // keyword is added once, so both "ORDER BY name" and "name" produce " ORDER BY
                    // name".
                    query =
                        $"{query} ORDER BY {Regex.Replace(orderBy, "ORDER BY", "", RegexOptions.IgnoreCase).Trim()}";
                }
            }

            // The fully assembled query, including the WHERE and ORDER BY parts, is passed once
            // more through UpdateTagsFromDataGridFilter before it is executed.
            if (!String.IsNullOrEmpty(query))
                query = TagManager.UpdateTagsFromDataGridFilter(query, false, false);
            var dotNetDatabaseManager = new Kernel.DataBaseHelper.DatabaseManager(connectionItem);
            if (dotNetDatabaseManager != null)
            {
                var tableValues = dotNetDatabaseManager.ReadTable(query, maxColumns, true, dateTimeFields);

                return tableValues;
            }

            return new List<List<object>>();
        }

        /// <summary>
        /// Maps tag name to its type string and is filled by ReadHistoryAggregate. Entries are
        /// never removed, and only non-empty types are added, so a tag with no type is looked up
        /// again on every call.
        /// </summary>
        static Dictionary<string, string> tagTypesPerTag = new Dictionary<string, string>();

        /// <summary>
        /// con is a ';'-separated list of "tagName|flag" entries; a leading '@' on the name is
        /// dropped, and a flag of "true" makes that column show the row time instead of the tag
        /// value. Any exception, including an entry with no '|' part, returns an empty list.
        /// </summary>
        private static List<List<object>> ReadHistoryAggregate(DateTime dt0, DateTime dt1, int offset, object con)
        {
            try
            {
                var timeFormatSQL =
                    $"{ConfigSuite.ProjectSettings.ProjectSettingsHandler.DateFormat} {ConfigSuite.ProjectSettings.ProjectSettingsHandler.TimeFormat}";
                var converter = new WPFHelpers.Converters.ExponentialToDoubleConverter();

                var tags = ((string)con).Split(';');
                if (tags.Length == 0)
                {
                    return new List<List<object>>();
                }

                // The ts primary key holds whole seconds since DateTime.MinValue, so samples of
                // different tags in the same second share one row.
                bool[] forceToTime = new bool[tags.Length];
                var dataTable = new DataTable();
                var primaryKey = dataTable.Columns.Add("ts", typeof(long));
                dataTable.PrimaryKey = new DataColumn[] { primaryKey };
                // A reversed range is swapped so dt0 is the earlier bound.
                if (dt1 < dt0)
                {
                    var dtT = dt1;
                    dt1 = dt0;
                    dt0 = dtT;
                }

                // Distinct tag names are gathered first so history for all columns is fetched in a
                // single call.
                var loggingGroups = new List<string>();
                for (var i = 0; i < tags.Length; i++)
                {
                    var parameters = tags[i].Split('|');
                    if (parameters.Length == 0)
                        continue;
                    var tagName = parameters[0];
                    if (tagName.StartsWith('@')) tagName = tagName.Substring(1);
                    if (String.IsNullOrEmpty(tagName))
                        continue;
                    if (!loggingGroups.Contains(tagName)) loggingGroups.Add(tagName);
                }

                var items = HistoryClientHelper.getTagsHistory(loggingGroups, dt0, dt1, offset);
                // Columns are added in tag order and named by index, so table column i+1 (after
                // ts) matches tags[i]. An entry with an empty name still gets a column so that
                // later indexes don't shift.
                for (var i = 0; i < tags.Length; i++)
                {
                    var parameters = tags[i].Split('|');
                    var tagName = parameters[0];
                    if (tagName.StartsWith('@')) tagName = tagName.Substring(1);
                    var show = parameters[1];
                    var isTime = bool.TryParse(show, out var pIsTime) && pIsTime;
                    forceToTime[i] = isTime;
                    if (String.IsNullOrEmpty(tagName))
                    {
                        dataTable.Columns.Add(i.ToString(), typeof(String));
                        continue;
                    }
                    
                    var timeFilter = items.Where(h => h.TagName == tagName).ToArray();
                    if (timeFilter == null)
                    {
                        dataTable.Columns.Add(i.ToString(), typeof(String));
                        continue;
                    }

                    if (dataTable.MinimumCapacity < timeFilter.Length)
                        dataTable.MinimumCapacity = timeFilter.Length;
                    
                    if (tagTypesPerTag == null)
                        tagTypesPerTag = new Dictionary<string, string>();

                    string tagType = null;
                    // Time columns don't need a type; other columns read it from the cache, or
                    // from TagManager on a cache miss.
                    if (!isTime && !tagTypesPerTag.TryGetValue(tagName, out tagType))
                    {
                        tagType = TagManager.GetTagType(tagName, false);
                        if (!String.IsNullOrEmpty(tagType))
                        {
                            tagTypesPerTag.Add(tagName, tagType);
                        }
                    }

                    var columnName = i.ToString();
                    // Time columns show the sample timestamp in the project date and time format.
                    // DateTime-typed tags pass the value through ExponentialToDoubleConverter as a
                    // double string. All others keep the raw value string.
                    var fun = isTime ? (Func<HistoryItem, string>)(historyItem => historyItem.Timestamp.ToString(timeFormatSQL)) :
                             tagType == EnumTagType.DateTime.ToString() ? (Func<HistoryItem, string>)(historyItem => converter.Convert(historyItem.Value, typeof(double), null, System.Threading.Thread.CurrentThread.CurrentCulture).ToString()) :
                             (Func<HistoryItem, string>)(historyItem => historyItem.Value);

                    dataTable.Columns.Add(columnName, typeof(String));
                    foreach (var historyItem in timeFilter)
                    {
                        // Sub-second parts are dropped, e.g. samples at 12:00:00.2 and 12:00:00.7
                        // land on one ts, and the later write overwrites that cell.
                        var ts = historyItem.Timestamp.Ticks / TimeSpan.TicksPerSecond;
                        
                        var row = dataTable.Rows.Find(ts);
                        if (row == null)
                        {
                            var newRow = dataTable.NewRow();

                            newRow["ts"] = ts;
                            newRow[columnName] = fun(historyItem);
                            dataTable.Rows.Add(newRow);
                        }
                        else
                        {
                            row[columnName] = fun(historyItem);
                        }
                    }
                }
                // Sorting the view by ts makes the output chronological, however the tags' samples
                // were inserted.
                dataTable.DefaultView.Sort = "ts asc";

                var res = new List<List<object>>();
                if (dataTable.DefaultView.Count == 0)
                    return res;
                res.Capacity = dataTable.DefaultView.Count;
                // lastValue starts as the first sorted row without ts, so row 0 has something to
                // carry forward; cells that no sample set are DBNull.
                var lastValue = new List<object>(LibUA.Core.ArrayHelper.SubArray(dataTable.DefaultView[0].Row.ItemArray, 1, tags.Length));
                for (int i = 1; i < lastValue.Count; i++)
                {
                    lastValue[i] = lastValue[i].ToString();
                }

                var valueCounts = tags.Length + 1;
                for (int i = 0; i < dataTable.DefaultView.Count; i++)
                {
                    var row = dataTable.DefaultView[i];
                    var rowValues = new List<object>();
                    // j starts at 1 to skip ts. An unset cell is DBNull, so the as-cast gives null
                    // and the gap is filled. Time columns format the row's own ts, and other
                    // columns repeat the previous output row, with DBNull or null turned into "".
                    // Example: tag A at seconds 10 and 12 and tag B at 11 give rows [a10, ""],
                    // [a10, b11], [a12, b11].
                    for (int j = 1; j < valueCounts; j++)
                    {
                        var v = row[j] as string;
                        if (v == null)
                        {
                            if (forceToTime[j - 1])
                            {
                                var timestamp = (long)row[0];
                                v = (new DateTime(timestamp * TimeSpan.TicksPerSecond)).ToString(timeFormatSQL);
                            }
                            else
                            {
                                var lv = lastValue[j - 1] as string;
                                if (lv != null)
                                {
                                    v = lv;
                                }
                                else if ((lastValue[j - 1] is DBNull) || (lastValue[j - 1] == null))
                                {
                                    v = "";
                                }
                                else
                                    v = lastValue[j - 1].ToString();
                            }
                        }
                        rowValues.Add(v);

                    }

                    lastValue = rowValues;
                    res.Add(rowValues);
                }

                return res;
            }
            catch
            {
                return new List<List<object>>();
            }
        }

        /// <summary>
        /// tagError names the target tag, with or without a leading '@', and an empty name skips
        /// reporting. While the viewer tag manager runs, its tag property is set; otherwise the
        /// runtime tag is set. A tag that isn't found is ignored.
        /// </summary>
        public static void UpdateTagError(string tagError, string error)
        {
            if (string.IsNullOrEmpty(tagError))
                return;
            var tagName = tagError.StartsWith('@') ? tagError.Substring(1) : tagError;

            if (ViewerTagManager.IsRunning)
            {
                var tagKey = new TagKey(tagName);
                var tagProp = ViewerTagManager.GetTagProperty(tagKey, true);
                if (tagProp != null)
                    tagProp.Value = error;
            }
            else
            {
                var tag = TagManager.GetRuntimeTagFromTagName(tagName) as ITag;
                if (tag != null)
                    tag.Value.Value = error;
            }
        }
    }
}
