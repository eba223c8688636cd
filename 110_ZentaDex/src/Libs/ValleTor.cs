/*
 * Provides static functions for tag history: reading it, copying it into another tag, exporting it
 * to text files, and editing history definitions. In the local runtime, reads go through three
 * private static events that another component fills by calling the Register methods, and
 * getTagHistory and getTagsHistory return null until a handler is present. Most public functions
 * first check ViewerTagManager.IsRunning and, when it is true, forward the call to
 * HistoryClientHelper instead of working locally. Otherwise, definition edits go to HistoryUtil.
 * The export functions build on getTagHistoric and getTagsHistoric and report bad input and caught
 * exceptions through RuntimeLogger instead of throwing.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel;
using Kernel.AppClient;
using Kernel.Helpers;
using Kernel.History;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using WPFHelpers.History;

namespace ZentaDex.Libs
{
    /// <summary>
    /// Class containing functions related to historics.
    /// </summary>
    [PhiSystemLibrary]
    public abstract class ValleTor
    {
        #region LoadHistoryToTag

        /// <summary>
        /// Occurs when a load history to tag handler is registered in the manager.
        /// </summary>
        private static event LoadHistoryToTagHandler LoadHistoryToTagEvent;

        /// <summary>
        /// Register a new event form the "LoadHistoryToTagEvent".
        /// </summary>
        /// <param name="handler">Method to register.</param>
        public static void RegisterOnLoadHistoryToTag(LoadHistoryToTagHandler handler)
        {
            // With no subscriber yet, the handler is simply added. Otherwise any subscription with
            // the same method is taken out first, so registering the same handler again leaves a
            // single subscription rather than two.
            if (LoadHistoryToTagEvent == null)
            {
                LoadHistoryToTagEvent += handler;
            }
            else
            {
                // The removal must come before the add, or a repeated registration would make the
                // handler run twice for each load request.
                UnregisterOnLoadHistoryToTag(handler);
                LoadHistoryToTagEvent += handler;
            }
        }

        /// <summary>
        /// Unregister a concrete event from the "LoadHistoryToTagEvent".
        /// </summary>
        /// <param name="handler">Method to unregister.</param>
        public static void UnregisterOnLoadHistoryToTag(LoadHistoryToTagHandler handler)
        {
            if (LoadHistoryToTagEvent != null)
            {
                // The invocation list is only scanned to learn whether any subscriber shares the
                // handler's Method. The removal itself uses -= with the given handler, so it
                // matches on both target and method.
                Delegate[] delegates = LoadHistoryToTagEvent.GetInvocationList();

                for (int i = 0; i < delegates.Length; i++)
                {
                    // The loop stops at the first match, so one call removes at most one
                    // subscription.
                    if (delegates[i].Method == handler.Method)
                    {
                        LoadHistoryToTagEvent -= handler;
                        break;
                    }
                }
            }
        }

        private static void OnLoadHistoryToTag(DateTime citDate, int daysCount, string strSourceTag, long lNumberOfValues, object runtimeTargetTag)
        {
            // With no handler registered, the load request is dropped without any log entry.
            if(LoadHistoryToTagEvent != null)
            {
                // LoadHistoryToTag passes its resolved target tag, which it already holds as an
                // ITypeString, so this cast succeeds for that caller.
                LoadHistoryToTagEvent.Invoke(citDate, daysCount, strSourceTag, lNumberOfValues, (ITypeString) runtimeTargetTag);
            }
        }
        #endregion

        #region GetHistory

        /// <summary>
        /// Occurs when a on Get history is registered in the Manager
        /// </summary>
        private static event GetHistoryHandler GetHistoryEvent;

        /// <summary>
        /// Register a new event from the "GetHistoryEvent".
        /// </summary>
        /// <param name="handler">Method to register</param>
        public static void RegisterGetHistory(GetHistoryHandler handler)
        {
            // Same replace-then-add pattern as RegisterOnLoadHistoryToTag, which keeps a handler
            // from being subscribed twice.
            if (GetHistoryEvent == null)
            {
                GetHistoryEvent += handler;
            }
            else
            {
                UnregisterGetHistory(handler);
                GetHistoryEvent += handler;
            }
        }

        /// <summary>
        /// Unregister a concrete event from the "GetHistoryEvent"
        /// </summary>
        /// <param name="handler">Method to unregister</param>
        public static void UnregisterGetHistory(GetHistoryHandler handler)
        {
            if (GetHistoryEvent != null)
            {
                // Matching is by Method only, as in UnregisterOnLoadHistoryToTag, and at most one
                // subscription is removed per call.
                Delegate[] delegates = GetHistoryEvent.GetInvocationList();

                for (int i = 0; i < delegates.Length; i++)
                {
                    if (delegates[i].Method == handler.Method)
                    {
                        GetHistoryEvent -= handler;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the history of a tag in the range of dates
        /// </summary>
        /// <param name="tagName">Tag name</param>
        /// <param name="start">Start time of query to database.</param>
        /// <param name="end">End time of query to database.</param>
        /// <param name="interval">Number of records to skip in cyclical reading.</param>
        /// <returns>HistoryItem array containing values.</returns>
        public static HistoryItem[] getTagHistory(string tagName, DateTime start, DateTime end, long interval)
        {
            // An empty or null tag name, or a missing handler, gives null rather than an empty
            // array. getTagHistoric applies LINQ to this result, so in that case its Where call
            // throws ArgumentNullException.
            if (!String.IsNullOrEmpty(tagName) && GetHistoryEvent != null)
            {
                // If several handlers are subscribed, the array returned is the one from the last
                // handler invoked, as with any multicast delegate that returns a value.
                return GetHistoryEvent(tagName, start, end, interval);
            }

            return null;
        }

        #endregion

        #region GetHistories

        /// <summary>
        /// Occurs when a on Get multiple historic is registered in the Manager
        /// </summary>
        private static event GetHistorisHandler GetHistorisEvent;

        /// <summary>
        /// Register a new event from the "GetHistorisEvent".
        /// </summary>
        /// <param name="handler">Method to register</param>
        public static void RegisterGetHistories(GetHistorisHandler handler)
        {
            // Same replace-then-add pattern as the other two events, so each handler is subscribed
            // at most once.
            if (GetHistorisEvent == null)
            {
                GetHistorisEvent += handler;
            }
            else
            {
                UnregisterGetHistories(handler);
                GetHistorisEvent += handler;
            }
        }

        /// <summary>
        /// Unregister a concrete event from the "GetHistorisEvent"
        /// </summary>
        /// <param name="handler">Method to unregister</param>
        public static void UnregisterGetHistories(GetHistorisHandler handler)
        {
            if (GetHistorisEvent != null)
            {
                // Only the first subscriber with the same Method causes a removal, as in the other
                // Unregister methods.
                Delegate[] delegates = GetHistorisEvent.GetInvocationList();

                for (int i = 0; i < delegates.Length; i++)
                {
                    if (delegates[i].Method == handler.Method)
                    {
                        GetHistorisEvent -= handler;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the history multi tags in the range of dates
        /// </summary>
        /// <param name="tagsName">Tags name</param>
        /// <param name="start">Start time of query to database.</param>
        /// <param name="end">End time of query to database.</param>
        /// <param name="interval">Number of records to skip in cyclical reading.</param>
        /// <returns>HistoryItem array containing values.</returns>
        public static HistoryItem[] getTagsHistory(List<string> tagsName, DateTime start, DateTime end, long interval)
        {
            // Only a null list is rejected here; an empty list is passed on to the handler
            // unchanged.
            if (GetHistorisEvent != null && tagsName != null)
            {
                // The handler receives the list itself, and its return value is given back as is.
                // getTagsHistoric turns a null result into an ArgumentNullException through
                // ToArray.
                return GetHistorisEvent(tagsName, start, end, interval);
            }

            return null;
        }

        #endregion

        #region Historic high level functions

        /// <summary>
        /// Loads the history of the source tag to the target tag.
        /// </summary>
        /// <param name="startDate">The date of the first element from which history needs to be copied.</param>
        /// <param name="daysCount">The number of days from which history needs to be copied.</param>
        /// <param name="sourceTagName">The source tag name from which history is copied.</param>
        /// <param name="targetTagName">The target tag name to which history is copied.</param>
        /// <param name="numberOfValues">The number of values which are copied into target tag.</param>
        [PhiFunctionComments
        (
            "void LoadHistoryToTag(string startDate, int daysCount, string sourceTagName, string targetTagName, long numberOfValues)",
            "ZentaDex_PHIHistory_LoadHistoryToTag1"
        )]
        public static void LoadHistoryToTag(string startDate, int daysCount, string sourceTagName, string targetTagName, long numberOfValues)
        {
            ITypeString runtimeTag;
            DateTime? citDate;
            string message;
            string message2;
            string message3;

            // In viewer mode the whole operation, validation included, is handed to
            // HistoryClientHelper and nothing below runs.
            if (ViewerTagManager.IsRunning)
            {
                HistoryClientHelper.LoadHistoryToTag(startDate, daysCount, sourceTagName, targetTagName, numberOfValues);
                return;
            }

            // Every '@' is stripped and a single one is prefixed, so "Temp", "@Temp" and "Te@mp"
            // all resolve as "@Temp".
            runtimeTag = TagManager.GetRuntimeTagFromTagName("@" + sourceTagName.Replace("@", ""));
            // The target tag is looked up and checked only when the source resolves to an ITag;
            // otherwise nothing is loaded.
            if (runtimeTag is ITag)
            {
                // runtimeTag is reused from here on to hold the target tag, which is the object
                // OnLoadHistoryToTag finally receives.
                runtimeTag = TagManager.GetRuntimeTagFromTagName("@" + targetTagName.Replace("@", ""));
                if (runtimeTag == null)
                {
                    RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, StringTable.PHIFunctionLibrary_PHIHistory_LoadHistoryToTag1_TagError);
                    return;
                }

                // The target may be a scalar ITag or a Vector1Dim, while the source had to be an
                // ITag.
                if (!(runtimeTag is ITag || runtimeTag is Vector1Dim))
                {
                    RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, StringTable.PHIFunctionLibrary_PHIHistory_LoadHistoryToTag1_TagTypeError);
                    return;
                }
            }
            else
            {
                // A missing source logs the tag error, and a source of some other type logs the
                // type error. In both cases the target is never looked up.
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, runtimeTag == null ? StringTable.PHIFunctionLibrary_PHIHistory_LoadHistoryToTag1_TagError : StringTable.PHIFunctionLibrary_PHIHistory_LoadHistoryToTag1_TagTypeError);
                return;
            }

            // Parameter checks run only after both tags resolve, and each failed check returns at
            // once, so at most one error is logged per call.
            citDate = tryParseDate(startDate);
            if (citDate == null)
            {
                message = String.Format(StringTable.PHIFunctionLibrary_PHIHistory_LoadHistoryToTag1_ParamError, "startDate");
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, message);
                return;
            }

            // Zero or a negative count is rejected; for example, daysCount 0 logs the parameter
            // error naming "daysCount" and loads nothing.
            if (daysCount <= 0)
            {
                message2 = String.Format(StringTable.PHIFunctionLibrary_PHIHistory_LoadHistoryToTag1_ParamError, "daysCount");
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, message2);
                return;
            }

            // At least one value must be requested, so numberOfValues 0 or less stops here.
            if (numberOfValues < 1)
            {
                message3 = String.Format(StringTable.PHIFunctionLibrary_PHIHistory_LoadHistoryToTag1_ParamError, "numberOfValues");
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, message3);
                return;
            }

            // The source name is passed as the caller wrote it, without the '@' normalisation used
            // for the lookup, while the target goes on as the resolved runtime object.
            OnLoadHistoryToTag(citDate.Value, daysCount, sourceTagName, numberOfValues, runtimeTag);
        }

        /// <summary>
        /// Export the values of the tags, based on the specified time stamp.
        /// </summary>
        /// <param name="filePath">Path where the export file will be saved.</param>
        /// <param name="headers">Headers.</param>
        /// <param name="tags">Tag names.</param>
        /// <param name="startDate">The start of the hourly range to export.</param>
        /// <param name="endDate">The end of the hourly range to export.</param>
        /// <param name="filterTag">Tag to be used as filter</param>
        /// <param name="filterValue">Value to filter results based on the filterTag.</param>
        /// <param name="tsOffset">Generate a row of data for the values of the time stamp every X milliseconds</param>
        [PhiFunctionComments
            (
                  "void ExportTagsByTimestamp(string filePath, List<string> headers, List<string> tags, DateTime startDate, DateTime endDate, string filterTag, string filterValue, long tsOffset)",
                          "TalleFen_ValleTor_ExportTagsByTimestamp1"
            )]
        public static void ExportTagsByTimestamp
            (
                string filePath,
                List<string> headers,
                List<string> tags,
                DateTime startDate,
                DateTime endDate,
                string filterTag,
                string filterValue,
                long tsOffset
            )
        {
            ExportTagsByTimestamp(filePath, headers, tags, startDate, endDate, filterTag, filterValue, tsOffset, false);
        }

        [PhiFunctionComments
            (
                    "void ExportTagsByTimestamp(string filePath, List<string> headers, List<string> tags, DateTime startDate, DateTime endDate, string filterTag, string filterValue, long tsOffset, bool downloadWeb)",
                            "TalleFen_ValleTor_ExportTagsByTimestamp2"
            )]
        public static void ExportTagsByTimestamp
            (
                string filePath,
                List<string> headers,
                List<string> tags,
                DateTime startDate,
                DateTime endDate,
                string filterTag,
                string filterValue,
                long tsOffset,
                bool downloadWeb
            )
        {

            try
            {
                // tsOffset becomes GetTagsByTimestamp's interval, the minimum gap in milliseconds
                // between exported rows, and is also passed to the history query.
                List<string> lines =
                    GetTagsByTimestamp
                    (
                        headers,
                        tags,
                        startDate,
                        endDate,
                        filterTag,
                        filterValue,
                        tsOffset
                    );

                // Nothing is deleted or created when there is nothing to write. When headers are
                // given, the list holds at least the header line, so a header-only file can still
                // be written.
                if (lines == null || lines.Count == 0)
                {
                    return;
                }

                // An existing file is removed first, so the export replaces earlier content
                // instead of adding to it.
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }

                using (var sw = File.CreateText(filePath))
                {
                    // Lines are written in the order GetTagsByTimestamp built them: the header
                    // first, then data rows in ascending time.
                    lines.ForEach(line => sw.WriteLine(line));
                }
                
            }
            catch (Exception e)
            {
                // Any failure, such as an invalid path or a locked file, is logged with the
                // exception message and not rethrown. Callers have no signal besides the log.
                string message = String.Format(StringTable.ExportTagsByTimestamp_Exception, e.Message);
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, message);
            }
        }

        /// <summary>
        /// Gets the values of the tags, grouped by time stamp, as export lines.
        /// </summary>
        /// <param name="headers">Headers.</param>
        /// <param name="tags">Tag names.</param>
        /// <param name="startDate">The start of the hourly range to export.</param>
        /// <param name="endDate">The end of the hourly range to export.</param>
        /// <param name="filterTag">Tag to be used as filter</param>
        /// <param name="filterValue">Value to filter results based on the filterTag.</param>
        /// <param name="interval">Generate a row of data for the values of the time stamp every X milliseconds</param>
        public static List<string> GetTagsByTimestamp
            (
                List<string> headers,
                List<string> tags,
                DateTime startDate,
                DateTime endDate,
                string filterTag,
                string filterValue,
                long interval
            )
        {
            // ret collects the output lines and is returned on every path, even after an
            // exception, holding whatever was added before the failure.
            var ret = new List<string>();

            try
            {
                if (headers != null && headers.Count != 0)
                {
                    // The header uses the same project export separator as the data lines and is
                    // added even when no data follows.
                    string headerLine = String.Join(ProjectSettingsHandler.ExportSeparator, headers);
                    
                    ret.Add(headerLine);
                }

                // Rows are keyed by timestamp, so values of different tags recorded at the same
                // instant merge into one row. Rows.Find below depends on this primary key.
                DataTable datatable = new DataTable();
                var columnTimeStamp = datatable.Columns.Add("ts", typeof(DateTime));
                datatable.PrimaryKey = new DataColumn[] { columnTimeStamp };

                // The interval reaches the history query as an int, while the same value is later
                // used as a millisecond spacing for output rows.
                HistoryItem[] data = getTagsHistoric(tags, startDate, endDate, (int)interval);
                if (data == null)
                {
                    return ret;
                }

                var columNames = new List<string>();
                // Each data line starts with the timestamp, followed by one column for each tag
                // that returned data, in the order of tags.
                for (int tagIdx = 0; tagIdx < tags.Count; tagIdx++)
                {
                    var tag = tags[tagIdx];
                    // The index suffix keeps column names unique when a tag is listed twice; for
                    // example, tags "Temp" and "Temp" become columns "Temp_0" and "Temp_1".
                    string columnName = tag + "_" + tagIdx;
                    // filterTag is renamed to the column of the first exact, case-sensitive match.
                    // After that it no longer equals the plain tag name, so later duplicates keep
                    // their own columns.
                    if (tag == filterTag) filterTag = columnName;
                    columNames.Add(columnName);
                    // History items are matched to the tag case-insensitively by upper-casing both
                    // names, unlike the exact match used for filterTag.
                    var tagHistoryData = data.Where(h => h.TagName.ToUpper() == tag.ToUpper()).ToArray();
                    // A tag with no history gets no column at all, so its position is missing from
                    // every line rather than left empty.
                    if (tagHistoryData != null && tagHistoryData.Length > 0)
                    {
                        // A column added by name alone has type string, so each value is stored as
                        // text.
                        datatable.Columns.Add(columnName);

                        foreach (var d in tagHistoryData)
                        {
                            DateTime datetime = d.Timestamp;
                            // Find looks the row up by its timestamp key. A hit fills this tag's
                            // cell in the existing row, and a miss starts a new row whose other
                            // tag cells stay DBNull.
                            var row = datatable.Rows.Find(datetime);
                            if (row != null)
                            {
                                row[columnName] = d.Value;
                            }
                            else
                            {
                                var newRow = datatable.NewRow();
                                newRow["ts"] = datetime;
                                newRow[columnName] = d.Value;
                                datatable.Rows.Add(newRow);
                            }
                        }
                    }
                }

                // When none of the tags returned data, only the header line, if any, is returned.
                if (datatable.Rows.Count == 0)
                {
                    return ret;
                }

                // Rows are sorted by ascending timestamp; the gap test and forward filling below
                // depend on this order.
                datatable.DefaultView.Sort = "ts asc";

                if (!String.IsNullOrEmpty(filterTag) && !String.IsNullOrEmpty(filterValue))
                {
                    // CaseSensitive false makes the filter's string comparison ignore case.
                    datatable.CaseSensitive = false;
                    // The column name is escaped for the bracket syntax by doubling backslashes
                    // and escaping ']', and the value by doubling single quotes; for example,
                    // filterValue "it's" becomes the literal 'it''s'. The cell text must equal the
                    // value as a whole.
                    datatable.DefaultView.RowFilter = "[" + filterTag.Replace("\\", "\\\\").Replace("]", "\\]") + "] = '" + filterValue.Replace("'", "''") + "'";
                }

                // ToTable copies the sorted, filtered view into a new table, so rows are read
                // below in that order and only matching rows remain.
                DataTable dt = datatable.DefaultView.ToTable();

                // Forward filling is seeded with the first row's own text, so empty cells in the
                // first row stay empty. Timestamps use the project date-time format.
                string[] startingValues = dt.Rows.Count > 0 ? dt.Rows[0].ItemArray.Select(field =>
                {
                    if (field is DateTime) return ((DateTime) field).ToString(ProjectSettingsHandler.DateTimeFormatWithSeparator);
                    return field.ToString();
                }).ToArray() : new string[0];

                // previousDateTime starts at DateTime.MinValue, whose Ticks is zero, so the first
                // row's gap equals its own tick count and it passes for any realistic interval.
                DateTime previousDateTime = DateTime.MinValue;
                // This converts milliseconds to ticks, since one millisecond is 10,000 ticks; for
                // example, an interval of 1000 becomes 10,000,000 ticks, one second.
                interval *= 10000;
                for (int rowIdx = 0; rowIdx < dt.Rows.Count; rowIdx++)
                {
                    var row = dt.Rows[rowIdx];
                    DateTime date = (DateTime)row.ItemArray[0];
                    // The gap is measured from the last row that was emitted, not from the
                    // previous row read.
                    long timeDiff = date.Ticks - previousDateTime.Ticks;
                    //Obtains the equivalent values to the starting value
                    string[] lineValues = row.ItemArray.Select
                    (
                        (field, index) =>
                        {
                            if (field is DateTime)
                            {
                                var datetime = (DateTime)field;
                                return datetime.ToString(ProjectSettingsHandler.DateTimeFormatWithSeparator);
                            }

                            // Empty cells, including DBNull, which prints as an empty string, take
                            // the text at the same position in the previous row read. This carries
                            // each tag's last known value forward.
                            if (String.IsNullOrEmpty(field.ToString())) return startingValues[index];
                            else return field.ToString();
                        }
                    ).ToArray();

                    string line = String.Join(ProjectSettingsHandler.ExportSeparator, lineValues);
                    // startingValues is updated for every row, even rows the gap test drops, so an
                    // emitted row can carry values first seen in skipped rows.
                    startingValues = lineValues;

                    // With an interval of 1000 and rows at 0 s, 0.5 s and 1.2 s, the gaps from the
                    // last emitted row are large, 0.5 s and 1.2 s. The 0.5 s row is dropped, and
                    // the 1.2 s row is emitted with its empty cells filled from it. An interval of
                    // 0 emits every row.
                    if (timeDiff >= interval)
                    {
                        previousDateTime = date;
                        ret.Add(line);
                    }
                }
            }
            catch (Exception e)
            {
                // Failures are logged and the lines gathered so far are returned. These include
                // the ArgumentNullException raised by getTagsHistoric when no local history
                // handler is registered.
                string message = String.Format(StringTable.ExportTagsByTimestamp_Exception, e.Message);
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, message);
            }

            return ret;
        }

        public static Dictionary<DateTime, Dictionary<string, string>> createDicHistByTs(List<string> tags, DateTime startDate, DateTime endDate, long tsOffset)
        {
            // All members of all tags share this one dictionary keyed by timestamp, which
            // HistoryHelper.UpdateDicHistByTs fills for each member.
            var retList = new Dictionary<DateTime, Dictionary<string, string>>();
            if (tags != null)
            {
                foreach (var tagName in tags)
                {
                    // Each tag is expanded to all of its members, taken from the viewer's tag
                    // manager when it is running, and the history of every member is read
                    // separately.
                    foreach (string member in ViewerTagManager.IsRunning ? ViewerTagManager.GetTagAllMembers(tagName) : TagManager.GetTagAllMembers(tagName))
                    {
                        TaglistToHistoricList(retList, member, startDate, endDate, tsOffset);
                    }
                }
            }
            else
            {
                // A null list is logged as a wrong parameter and gives null, whereas an empty list
                // gives an empty dictionary.
                string message = String.Format(StringTable.ExportTagsByTimestamp_WrongParameter, "tags");
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, message);
                return null;
            }

            return retList;
        }

        private static void TaglistToHistoricList(Dictionary<DateTime, Dictionary<string, string>> dic, object tag, DateTime startDate, DateTime endDate, long tsOffset)
        {
            // getTagHistoric chooses between the viewer client and the local event and reads with
            // its default interval of 0.
            var data = getTagHistoric((string) tag, startDate, endDate);
            // tsOffset is handed on, so UpdateDicHistByTs decides how the member's history is
            // merged into the shared dictionary.
            WPFHelpers.History.HistoryHelper.UpdateDicHistByTs(dic, (string)tag, data, tsOffset);
        }

        public static DateTime? tryParseDate(string date)
        {
            DateTime? d = null;
            // The project's date-only format is tried first, then its date-time format. Both use
            // the invariant culture, so the result does not depend on the machine's locale, but
            // the text must match a format exactly.
            string format = ProjectSettingsHandler.DateFormat;
            try
            {
                d = DateTime.ParseExact(date, format, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                // Do nothing, just check the following format

                format = ProjectSettingsHandler.DateTimeFormatWithSeparator;
                try
                {
                    // A null date makes ParseExact throw ArgumentNullException in both attempts,
                    // so null input also yields null.
                    d = DateTime.ParseExact(date, format, System.Globalization.CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                    // Do nothing, just return null
                }
            }

            // null means neither format matched; LoadHistoryToTag treats this as a bad startDate.
            return d;
        }

        /// <summary>
        /// Exports the full historical values of the specified tag.
        /// </summary>
        /// <param name="tagName">The name of the tag for which history is exported.</param>
        /// <param name="filePath">Path where the export file will be saved.</param>
        [PhiFunctionComments
            (
                "bool ExportTagHistoric(string tagName, string filePath)",
                "TalleFen_ValleTor_ExportTagHistoric"
            )]
        public static bool ExportTagHistoric(string tagName, string filePath)
        {
            MessageData message;

            // Only empty strings are rejected here; a null tag name or path passes this check.
            if (tagName == "" || filePath == "")
            {
                message = new MessageData(String.Format(StringTable.ValleTor_ExportTagHistoric_Blank_Fields_Error), "ValleTor.ExportTagHistoric");
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, message);
                return false;
            }

            // The text returned by Paths.GetNameFromPath for filePath must match ValidPathSintax,
            // or nothing is exported.
            if (!RegularExpressions.ValidPathSintax.IsMatch(Paths.GetNameFromPath(filePath)))
            {
                message = new MessageData(String.Format(StringTable.ValleTor_ExportTagHistoric_Invalid_Fields_Error, "file path"), "ValleTor.ExportTagHistoric");
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, message);
                return false;
            }

            // Dots and square brackets are removed before each remaining character is checked; for
            // example, "Motor.Speed[2]" is checked as "MotorSpeed2".
            string cleanTagName = tagName.Replace(".", "").Replace("[", "").Replace("]", "");
            if (cleanTagName.Any(c => !TagManager.IsValidTagChar(c)))
            {
                message = new MessageData(String.Format(StringTable.ValleTor_ExportTagHistoric_Invalid_Fields_Error, "tag name"), "ValleTor.ExportTagHistoric");
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, message);
                return false;
            }

            try
            {
                DateTime startDate;
                // The export starts at the earliest history day. It is asked from the viewer
                // client in viewer mode or found from local history file names otherwise.
                if (ViewerTagManager.IsRunning)
                {
                    startDate = HistoryClientHelper.GetFirstHistoricDate(tagName);
                }
                else
                {
                    startDate = getFirstHistoricDate(tagName);
                }

                // The range ends at the current local time, so values stamped later are not
                // written.
                DateTime endDate = DateTime.Now;
                // The overload repeats the same input checks before it reads and writes, and its
                // result is returned unchanged.
                return ExportTagHistoric(tagName, filePath, startDate, endDate);
            }
            catch (Exception e)
            {
                // Errors from finding the first date, such as a history file name whose date does
                // not parse, end here and give false.
                message = new MessageData(String.Format(StringTable.ValleTor_ExportTagHistoric_Error, e.Message), "ValleTor.ExportTagHistoric");
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, message);
                return false;
            }
        }

        /// <summary>
        /// Exports the values of the specified tag for the given date range.
        /// </summary>
        /// <param name="tagName">The name of the tag for which history is exported.</param>
        /// <param name="filePath">Path where the export file will be saved.</param>
        /// <param name="startDate">The start of the range of values to export.</param>
        /// <param name="endDate">The end of the range of values to export.</param>
        [PhiFunctionComments
            (
                "bool ExportTagHistoric(string tagName, string filePath,  DateTime startDate, DateTime endDate)",
                "TalleFen_ValleTor_ExportTagHistoric1"
            )]
        public static bool ExportTagHistoric(string tagName, string filePath, DateTime startDate, DateTime endDate)
        {
            MessageData message;

            if (tagName == "" || filePath == "")
            {
                message = new MessageData(String.Format(StringTable.ValleTor_ExportTagHistoric_Blank_Fields_Error), "ValleTor.ExportTagHistoric");
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, message);
                return false;
            }

            if (!RegularExpressions.ValidPathSintax.IsMatch(Paths.GetNameFromPath(filePath)))
            {
                message = new MessageData(String.Format(StringTable.ValleTor_ExportTagHistoric_Invalid_Fields_Error, "file path"), "ValleTor.ExportTagHistoric");
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, message);
                return false;
            }

            string cleanTagName = tagName.Replace(".", "").Replace("[", "").Replace("]", "");
            if (cleanTagName.Any(c => !TagManager.IsValidTagChar(c)))
            {
                message = new MessageData(String.Format(StringTable.ValleTor_ExportTagHistoric_Invalid_Fields_Error, "tag name"), "ValleTor.ExportTagHistoric");
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, message);
                return false;
            }

            try
            {
                // History is read before the old file is deleted, so a read failure leaves an
                // existing file untouched and returns false.
                var data = getTagHistoric(tagName, startDate, endDate);
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }

                // The file is created, and stays empty, even when the history holds no items.
                using (var sw = File.CreateText(filePath))
                {
                    foreach (var item in data)
                    {
                        DateTime lastTimeStamp = item.Timestamp;
                        // Reading stops at the first item later than endDate, so no item after it
                        // is written, even one that falls inside the range.
                        if (lastTimeStamp.Ticks.CompareTo(endDate.Ticks) > 0)
                        {
                            break;
                        }

                        // The start bound is exclusive: an item stamped exactly at startDate is
                        // skipped, while one a tick later is written.
                        if (lastTimeStamp.Ticks.CompareTo(startDate.Ticks) > 0)
                        {
                            // Each item is written in its own text format, one item per line, with
                            // no header line.
                            sw.WriteLine(item.getTxtFormat());
                        }
                    }
                }

                // true means the file was written, even when no item fell inside the range.
                return true;
            }
            catch (Exception e)
            {
                message = new MessageData(String.Format(StringTable.ValleTor_ExportTagHistoric_Error, e.Message), "ValleTor.ExportTagHistoric");
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, message);
                return false;
            }
        }

        /// <summary>
        /// Gets the first date of the history files of the specified tag.
        /// </summary>
        /// <param name="tagName">Name of the tag.</param>
        /// <returns>The date of the earliest history file of the tag.</returns>
        public static DateTime getFirstHistoricDate(string tagName)
        {
            // Because a found date replaces the result only when it is strictly earlier, a file
            // dated after now never becomes the result.
            DateTime result = DateTime.Now; // For priorize compatibility, this returns DateTime.Now if there is no value.

            if (tagName != null)
            {
                string historyPath = Paths.HistoryPath;

                var docPaths = new List<string>();
                // Files are matched by the upper-cased tag name followed by an underscore, with
                // names ending in HF, and all matches are collected into docPaths.
                Paths.GetDocuments(historyPath, docPaths, tagName.ToUpper() + "_*HF");

                foreach (string path in docPaths)
                {
                    // The date is read from the text after the last underscore in the whole path:
                    // its first four characters are the year, the next two the month and the next
                    // two the day.
                    int indexOf = path.LastIndexOf('_');
                    string sep = path.Substring(indexOf + 1);
                    // Shorter suffixes are ignored. Characters that are not digits, or digits that
                    // form no valid date, throw, and ExportTagHistoric catches and logs that.
                    if (sep.Length >= 8)
                    {
                        int year = int.Parse(sep.Substring(0, 4));
                        int month = int.Parse(sep.Substring(4, 2));
                        int day = int.Parse(sep.Substring(6, 2));
                        // Only the day is kept, so the result is midnight of the earliest file's
                        // day.
                        var newResult = new DateTime(year, month, day);
                        if (result.Ticks.CompareTo(newResult.Ticks) > 0)
                        {
                            result = newResult;
                        }
                    }
                }
            }

            return result;
        }

        public static HistoryItem[] getTagsHistoric(List<string> tagsName, DateTime startDate, DateTime endDate, int interval = 0)
        {
            // Locally the event path is used; a null result from a missing handler or a null list
            // makes ToArray throw ArgumentNullException.
            if (!ViewerTagManager.IsRunning)
            {
                return getTagsHistory(tagsName, startDate, endDate, interval).ToArray();
            }

            // In viewer mode the client helper's result is returned as it is, with no further
            // filtering.
            return HistoryClientHelper.getTagsHistory(tagsName, startDate, endDate, interval);
        }

        public static HistoryItem[] getTagHistoric(string tagName, DateTime startDate, DateTime endDate, int interval = 0)
        {
            if (ViewerTagManager.IsRunning)
            {
                // The viewer result is returned without the exact-name filter applied to local
                // results.
                return HistoryClientHelper.getTagHistory(tagName, startDate, endDate, interval);
            }

            // Local results are narrowed to items whose TagName equals tagName exactly, case
            // included. A null result from getTagHistory makes Where throw ArgumentNullException.
            return getTagHistory(tagName, startDate, endDate, interval).Where(i => i.TagName == tagName).ToArray();
        }

        [PhiFunctionComments
            (
                "List<string> GetHistoryHeader(string historyName)",
                "ZentaDex_GetHistoryHeader"
            )
        ]
        public static List<string> GetHistoryHeader(string historyName)
        {
            // Like the definition functions below, this uses HistoryClientHelper while the viewer
            // runs and HistoryUtil otherwise, returning the result unchanged.
            if (ViewerTagManager.IsRunning)
            {
                return HistoryClientHelper.GetHistoryHeader(historyName);
            }
            else
            {
                return HistoryEditor.Utils.HistoryUtil.GetHistoryHeader(historyName);
            }
        }

        [PhiFunctionComments
            (
                "List<string> GetHistoryTagsList(string historyName)",
                "ZentaDex_GetHistoryTagsList"
            )
        ]
        public static List<string> GetHistoryTagsList(string historyName)
        {
            // Same dispatch as GetHistoryHeader; the tag list comes back from whichever side
            // handled the call.
            if (ViewerTagManager.IsRunning)
            {
                return HistoryClientHelper.GetHistoryTagsList(historyName);
            }
            else
            {
                return HistoryEditor.Utils.HistoryUtil.GetHistoryTagsList(historyName);
            }
        }

        [PhiFunctionComments
            (
                "bool Create(string historyName, List<string> tags)",
                "ZentaDex_PHIHistory_Create"
            )
        ]
        public static bool Create(string historyName, List<string> tags)
        {
            // Without a connection item, both paths receive an empty string in its place.
            if (ViewerTagManager.IsRunning)
            {
                return HistoryClientHelper
                    .Create
                    (
                        historyName,
                        "",
                        tags
                    );
            }
            else
            {
                return HistoryEditor.Utils.HistoryUtil
                    .Create
                    (
                        historyName,
                        "",
                        tags
                    );
            }
        }

        [PhiFunctionComments
            (
                "bool Create(string historyName, string connectionItem, List<string> tags)",
                "ZentaDex_PHIHistory_Create1"
            )
        ]
        public static bool Create(string historyName, string connectionItem, List<string> tags)
        {
            // The connection item is passed as given to whichever side handles the call.
            if (ViewerTagManager.IsRunning)
            {
                return HistoryClientHelper
                    .Create
                    (
                        historyName,
                        connectionItem,
                        tags
                    );
            }
            else
            {
                return HistoryEditor.Utils.HistoryUtil
                    .Create
                    (
                        historyName,
                        connectionItem,
                        tags
                    );
            }
        }

        [PhiFunctionComments
            (
                "bool Delete(string historyName)",
                "ZentaDex_PHIHistory_Delete"
            )
        ]
        public static bool Delete(string historyName)
        {
            // Deletion is done by the viewer client or by HistoryUtil, and their result is
            // returned as is.
            if (ViewerTagManager.IsRunning)
            {
                return HistoryClientHelper
                    .Delete
                    (
                        historyName
                    );
            }
            else
            {
                return HistoryEditor.Utils.HistoryUtil
                    .Delete
                    (
                        historyName
                    );
            }
        }

        [PhiFunctionComments
            (
                "bool AppendTags(string historyName, string tagName)",
                "ZentaDex_PHIHistory_AppendTags"
            )
        ]
        public static bool AppendTags(string historyName, string tagName)
        {
            // The single tag is wrapped in a one-item list so both paths use the list-based call.
            var tags = new List<string>{ tagName };
            if (ViewerTagManager.IsRunning)
            {
                return HistoryClientHelper
                    .AppendTags
                    (
                        historyName,
                        tags
                    );
            }
            else
            {
                return HistoryEditor.Utils.HistoryUtil
                    .AppendTags
                    (
                        historyName,
                        tags
                    );
            }
        }

        [PhiFunctionComments
            (
                "bool AppendTags(string historyName, List<string> tagNames)",
                "ZentaDex_PHIHistory_AppendTags1"
            )
        ]
        public static bool AppendTags(string historyName, List<string> tagNames)
        {
            // The list is passed on as given; no check for null or empty lists is made here.
            if (ViewerTagManager.IsRunning)
            {
                return HistoryClientHelper
                    .AppendTags
                    (
                        historyName,
                        tagNames
                    );
            }
            else
            {
                return HistoryEditor.Utils.HistoryUtil
                    .AppendTags
                    (
                        historyName,
                        tagNames
                    );
            }
        }

        [PhiFunctionComments
            (
                "bool RemoveTags(string historyName, string tagName)",
                "ZentaDex_PHIHistory_RemoveTags"
            )
        ]
        public static bool RemoveTags(string historyName, string tagName)
        {
            // The single tag is wrapped in a one-item list so both paths use the list-based call.
            var tags = new List<string> { tagName };
            if (ViewerTagManager.IsRunning)
            {
                return HistoryClientHelper
                    .RemoveTags
                    (
                        historyName,
                        tags
                    );
            }
            else
            {
                return HistoryEditor.Utils.HistoryUtil
                    .RemoveTags
                    (
                        historyName,
                        tags
                    );
            }
        }

        [PhiFunctionComments
            (
                "bool RemoveTags(string historyName, List<string> tagNames)",
                "ZentaDex_PHIHistory_RemoveTags1"
            )
        ]
        public static bool RemoveTags(string historyName, List<string> tagNames)
        {
            // The list is passed on as given, and the result of whichever side handled it is
            // returned.
            if (ViewerTagManager.IsRunning)
            {
                return HistoryClientHelper
                    .RemoveTags
                    (
                        historyName,
                        tagNames
                    );
            }
            else
            {
                return HistoryEditor.Utils.HistoryUtil
                    .RemoveTags
                    (
                        historyName,
                        tagNames
                    );
            }
        }

        [PhiFunctionComments
            (
                "bool UpdateTagsDeadband(string historyName, string tag, double deadband)",
                "ZentaDex_PHIHistory_UpdateTagsDeadband"
            )
        ]
        public static bool UpdateTagsDeadband(string historyName, string tag, double deadBand)
        {
            // The single tag becomes a one-entry dictionary; Add throws ArgumentNullException for
            // a null tag name before any call is made.
            var tags = new Dictionary<string, double>();
            tags.Add(tag, deadBand);
            if (ViewerTagManager.IsRunning)
            {
                return HistoryClientHelper
                    .UpdateTagsDeadband
                    (
                        historyName,
                        tags
                    );
            }
            else
            {
                return HistoryEditor.Utils.HistoryUtil
                    .UpdateTagsDeadband
                    (
                        historyName,
                        tags
                    );
            }
        }

        [PhiFunctionComments
            (
                "bool UpdateTagsDeadband(string historyName, Dictionary<string, double> tags)",
                "ZentaDex_PHIHistory_UpdateTagsDeadband1"
            )
        ]
        public static bool UpdateTagsDeadband(string historyName, Dictionary<string, double> tags)
        {
            // The dictionary is passed on as given, mapping tag names to dead-band values.
            if (ViewerTagManager.IsRunning)
            {
                return HistoryClientHelper
                    .UpdateTagsDeadband
                    (
                        historyName,
                        tags
                    );
            }
            else
            {
                return HistoryEditor.Utils.HistoryUtil
                    .UpdateTagsDeadband
                    (
                        historyName,
                        tags
                    );
            }
        }

        [PhiFunctionComments
            (
                "bool ChangeType(string historyName, bool isProperty, string connectionItem)",
                "ZentaDex_PHIHistory_ChangeType"
            )
        ]
        public static bool ChangeType(string historyName, bool isProperty, string connectionItem)
        {
            // The three arguments go to the handling side unchanged, and its result is returned.
            if (ViewerTagManager.IsRunning)
            {
                return HistoryClientHelper
                    .ChangeType
                    (
                        historyName,
                        isProperty,
                        connectionItem
                    );
            }
            else
            {
                return HistoryEditor.Utils.HistoryUtil
                    .ChangeType
                    (
                        historyName,
                        isProperty,
                        connectionItem
                    );
            }
        }

        [PhiFunctionComments
            (
                "bool ChangeSettings(string historyName, bool neverDelete, int daysToKeep)",
                "ZentaDex_PHIHistory_ChangeSettings"
            )
        ]
        public static bool ChangeSettings(string historyName, bool neverDelete, int daysToKeep)
        {
            // Retention settings are passed on unchanged; no range check on daysToKeep is made
            // here.
            if (ViewerTagManager.IsRunning)
            {
                return HistoryClientHelper
                    .ChangeSettings
                    (
                        historyName,
                        neverDelete,
                        daysToKeep
                    );
            }
            else
            {
                return HistoryEditor.Utils.HistoryUtil
                    .ChangeSettings
                    (
                        historyName,
                        neverDelete,
                        daysToKeep
                    );
            }
        }

        [PhiFunctionComments
            (
                "bool AddSaveMode(string historyName, int type, string param)",
                "ZentaDex_PHIHistory_AddSaveMode"
            )
        ]
        public static bool AddSaveMode(string historyName, int type, string param)
        {
            // The type and parameter go to the handling side unchanged, and its result is
            // returned.
            if (ViewerTagManager.IsRunning)
            {
                return HistoryClientHelper
                    .AddSaveMode
                    (
                        historyName,
                        type,
                        param
                    );
            }
            else
            {
                return HistoryEditor.Utils.HistoryUtil
                    .AddSaveMode
                    (
                        historyName,
                        type,
                        param
                    );
            }
        }

        [PhiFunctionComments
            (
                "bool RemoveSaveMode(string historyName, int type)",
                "ZentaDex_PHIHistory_RemoveSaveMode"
            )
        ]
        public static bool RemoveSaveMode(string historyName, int type)
        {
            // Same dispatch as AddSaveMode, removing by type.
            if (ViewerTagManager.IsRunning)
            {
                return HistoryClientHelper
                    .RemoveSaveMode
                    (
                        historyName,
                        type
                    );
            }
            else
            {
                return HistoryEditor.Utils.HistoryUtil
                    .RemoveSaveMode
                    (
                        historyName,
                        type
                    );
            }
        }

        [PhiFunctionComments
           (
              "bool ChangeTableType(string docName, int tableType)",
              "TalleFen_ValleTor_ChangeTableType"
           )
        ]
        public static bool ChangeTableType(string docName, int tableType)
        {
            // The short form fills the table name and quality flag differently for each path: the
            // viewer gets an empty name and false, and the local path gets null for both.
            if (ViewerTagManager.IsRunning)
            {
                return HistoryClientHelper
                    .ChangeTableType
                    (
                        docName,
                        tableType,
                        "",
                        false
                    );
            }
            else
            {
                return HistoryEditor.Utils.HistoryUtil
                    .ChangeTableType
                    (
                        docName,
                        tableType,
                        null,
                        null
                    );
            }
        }

        [PhiFunctionComments
           (
              "bool ChangeTableType(string docName, int tableType, string tableName, bool storeQuality)",
              "TalleFen_ValleTor_ChangeTableType1"
           )
        ]
        public static bool ChangeTableType(string docName, int tableType, string tableName, bool storeQuality)
        {
            // The full form passes the same table name and quality flag to both paths.
            if (ViewerTagManager.IsRunning)
            {
                return HistoryClientHelper
                    .ChangeTableType
                    (
                        docName,
                        tableType,
                        tableName,
                        storeQuality
                    );
            }
            else
            {
                return HistoryEditor.Utils.HistoryUtil
                    .ChangeTableType
                    (
                        docName,
                        tableType,
                        tableName,
                        storeQuality
                    );
            }
        }
        #endregion

    }
}
