/*
 * Reads alarm history rows from a database table through the shared connection _conn, serialised
 * by connectionLock. Both ReadAlarm overloads build a SELECT with optional ts bounds, which are
 * passed as UTC tick parameters. They read fourteen positional columns per row into object arrays,
 * trimming strings and turning stored ticks into local-time ticks. GetAlarmEngItem and
 * GetFirstAlarmDate call OpenConnection, wait once if needed and then delegate to ReadAlarm or
 * ReadFirstAlarmDate. The second ReadAlarm overload adds tag/type matching, AlarmHistFilter
 * clauses, sorting and provider-specific paging. Exceptions go to Logger_HandleError, and the rows
 * read so far are returned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Kernel.Alarm;

namespace Kernel.DataBaseHelper
{
    public partial class DatabaseManager
    {
        /// <summary>
        /// Builds typed AlarmEngItem objects for the range start to end by calling the simple
        /// ReadAlarm overload and mapping each fourteen-element array by position. Because start
        /// and end are passed as non-null values, both ts bounds always reach the query. The
        /// closeConnection flag lets a caller release _conn once the read is done.
        /// </summary>
        public List<AlarmEngItem> GetAlarmEngItem(string tableName, DateTime start, DateTime end,
            bool closeConnection)
        {
            var list = new List<AlarmEngItem>();
            OpenConnection(_connectionString, dataSource);

            // If the IsConnectionOpen check fails, it is retried once after a one-second pause. If it
            // still fails, an empty list is returned and the connection is left untouched.
            if (!IsConnectionOpen())
            {
                Thread.Sleep(1000);
            }

            if (IsConnectionOpen())
            {
                // The returned arrays use the layout built in ReadAlarm: 0 id, 1 tag, 2 state, 3
                // last state, 4 type, 5 priority, 6 message, 7 group, 8 to 10 local ticks, and 11
                // to 13 description, value and commentary.
                List<object[]> rows = ReadAlarm(tableName, start, end, false);
                foreach (object[] item in rows)
                {
                    // Index 0 (id) is not carried over. The direct (int) unbox of item[5] only
                    // works because ReadAlarm stores the priority as a boxed int. The tick fields
                    // are parsed back from the boxed long values.
                    AlarmEngItem alarmItem = new AlarmEngItem
                    {
                        TagName = item[1].ToString(),
                        AlarmStateEnum = (EnumAlarmState)Enum.ToObject(typeof(EnumAlarmState),
                            int.Parse(item[2].ToString())),
                        LastAlarmStateEnum = (EnumAlarmState)Enum.ToObject(typeof(EnumAlarmState),
                            int.Parse(item[3].ToString())),
                        Type = item[4].ToString(),
                        PriorityInt = (int)item[5],
                        MessageString = item[6].ToString(),
                        GroupString = item[7].ToString(),
                        StartTimeDate = new DateTime(long.Parse(item[8].ToString())),
                        AckTimeDate = new DateTime(long.Parse(item[9].ToString())),
                        ReturnTimeDate = new DateTime(long.Parse(item[10].ToString())),
                        TagDescription = item[11].ToString(),
                        TagValue = item[12].ToString(),
                        Commentary = item[13].ToString()
                    };
                    // ReadAlarm passes DateTime.MinValue.Ticks (0) through unconverted as the
                    // "never acknowledged" marker. For example, item[9] = 0 gives new DateTime(0),
                    // which equals MinValue, so AckTimeDate becomes null instead of year 1.
                    DateTime? ackTimeDate =
                        alarmItem.AckTimeDate;
                    if (ackTimeDate.HasValue)
                    {
                        ackTimeDate =
                            alarmItem.AckTimeDate;
                        if (ackTimeDate.Value == DateTime.MinValue)
                        {
                            alarmItem.AckTimeDate = null;
                        }
                    }

                    // The same local variable is reused to apply the MinValue-to-null rule to the
                    // return time, where 0 means the alarm has not returned to normal.
                    ackTimeDate =
                        alarmItem.ReturnTimeDate;
                    if (ackTimeDate.HasValue)
                    {
                        ackTimeDate =
                            alarmItem.ReturnTimeDate;
                        if (ackTimeDate.Value == DateTime.MinValue)
                        {
                            alarmItem.ReturnTimeDate = null;
                        }
                    }

                    list.Add(alarmItem);
                }

                // _conn is closed and disposed only after a successful read path. Later calls
                // rely on OpenConnection to set it up again.
                if (closeConnection)
                {
                    _conn.Close();
                    _conn.Dispose();
                }
            }

            // The list is empty when the connection never reported open, or when ReadAlarm found
            // no rows or failed before the first row.
            return list;
        }

        /// <summary>
        /// Returns the default DateTime when the connection is null, no row exists, or an error is
        /// passed to Logger_HandleError.
        /// </summary>
        public DateTime ReadFirstAlarmDate(string tableName)
        {
            // The default value (ticks 0) is what callers receive for a null connection, an empty
            // table, a failed parse or an exception.
            DateTime result = default(DateTime);
            IDataReader dataReader = null;
            IDbCommand dbCommand = null;
            try
            {
                if (_conn != null)
                {
                    // The lock is shared with both ReadAlarm overloads, so only one command runs
                    // at a time on _conn.
                    lock (connectionLock)
                    {
                        dbCommand = _conn.CreateCommand();
                        string commandText;
                        // The first-row syntax depends on the value of dataSource: LIMIT for the
                        // names listed here, ROWNUM for the Oracle client, and TOP for everything
                        // else.
                        if (dataSource == "PostgresSQL" || dataSource == "System.Data.Odbc" || dataSource == "MySQL")
                        {
                            commandText = string.Format("SELECT ts FROM {0} ORDER BY ts limit 1;", tableName);
                        }
                        else if (dataSource == "Oracle.ManagedDataAccess.Client")
                        {
                            commandText = string.Format("SELECT ts FROM {0} WHERE rownum = 1 ORDER BY ts", tableName);
                        }
                        else
                        {
                            commandText = string.Format("SELECT TOP 1 ts FROM {0} ORDER BY ts", tableName);
                        }

                        dbCommand.CommandText = commandText;
                        // The query sorts ascending by ts, so the single row returned holds the
                        // smallest stored timestamp.
                        dataReader = dbCommand.ExecuteReader();
                        if (dataReader.Read())
                        {
                            // ts is read as a decimal and round-tripped through its string form. A
                            // value printed with a fractional part, such as "123.0", fails
                            // long.TryParse and leaves the result at default.
                            decimal ts = dataReader.GetDecimal(0);
                            if (long.TryParse(ts.ToString(), out long ticks))
                            {
                                // Unlike the ReadAlarm overloads, no ToLocalTime conversion is
                                // applied here. The stored tick count is wrapped as it is, with an
                                // unspecified Kind.
                                result = new DateTime(ticks);
                            }
                        }

                        dataReader.Close();
                    }
                }
            }
            catch (Exception exception)
            {
                Logger_HandleError(exception);
            }
            finally
            {
                // The finally block disposes the reader and command on every path, including when
                // CreateCommand or ExecuteReader throws.
                if (dataReader != null)
                {
                    dataReader.Close();
                    dataReader.Dispose();
                    dataReader = null;
                }

                if (dbCommand != null)
                {
                    dbCommand.Dispose();
                    dbCommand = null;
                }
            }

            return result;
        }

        /// <summary>
        /// Uses the same open-then-wait-once pattern as GetAlarmEngItem but never closes _conn
        /// afterwards. It returns default(DateTime) when the connection stays closed.
        /// </summary>
        public DateTime GetFirstAlarmDate(string tableName)
        {
            OpenConnection(_connectionString, dataSource);
            if (!IsConnectionOpen())
            {
                Thread.Sleep(1000);
            }

            if (IsConnectionOpen())
            {
                return ReadFirstAlarmDate(tableName);
            }

            return default(DateTime);
        }

        /// <summary>
        /// The tsAsDate parameter is not read in this overload. When neither bound is given, the
        /// whole table is returned.
        /// </summary>
        public List<object[]> ReadAlarm(string tableName = "ALARM", DateTime? start = null, DateTime? end = null,
            bool tsAsDate = false)
        {
            var list = new List<object[]>();
            // With no connection object at all, the method returns an empty list without logging
            // anything.
            if (_conn != null)
            {
                lock (connectionLock)
                {
                    IDbCommand dbCommand = null;
                    IDataReader dataReader = null;
                    try
                    {
                        dbCommand = _conn.CreateCommand();
                        string text = string.Format("SELECT * FROM {0}", tableName);
                        // The WHERE clause is opened only when at least one bound exists. With
                        // start only, the text is "SELECT * FROM ALARM WHERE ts >= " followed by
                        // the name from GetParamNameByProvider. With both bounds, the two
                        // conditions are joined by " and ".
                        if (start.HasValue || end.HasValue)
                        {
                            text += " WHERE ";
                            string startName;
                            if (start.HasValue)
                            {
                                startName = GetParamNameByProvider("startDate");
                                text = text + "ts >= " + startName;
                                IDbDataParameter startParameter = dbCommand.CreateParameter();
                                startParameter.DbType = DbType.Decimal;
                                startParameter.ParameterName = startName;
                                // Bounds are converted to UTC ticks before comparison, so the
                                // stored ts values are compared on a UTC basis. Rows are converted
                                // back to local time when read.
                                startParameter.Value = start.Value.ToUniversalTime().Ticks;
                                dbCommand.Parameters.Add(startParameter);
                            }

                            if (end.HasValue)
                            {
                                if (start.HasValue)
                                {
                                    text += " and ";
                                }

                                string endName = GetParamNameByProvider("endDate");
                                text = text + "ts <= " + endName;
                                IDbDataParameter endParameter = dbCommand.CreateParameter();
                                endParameter.DbType = DbType.Decimal;
                                endParameter.ParameterName = endName;
                                endParameter.Value = end.Value.ToUniversalTime().Ticks;
                                dbCommand.Parameters.Add(endParameter);
                            }
                        }

                        dbCommand.CommandText = text;
                        dataReader = dbCommand.ExecuteReader();
                        // Columns are read by position from SELECT *, so the table's column order
                        // must match the fourteen-field layout. A DBNull in columns 1 to 10 makes
                        // the typed getter throw, which ends the loop through the catch block.
                        while (dataReader.Read())
                        {
                            int id = dataReader.GetInt32(0);
                            string tagName = dataReader.GetString(1);
                            int state = dataReader.GetInt32(2);
                            int lastState = dataReader.GetInt32(3);
                            string type = dataReader.GetString(4);
                            int priority = dataReader.GetInt32(5);
                            string message = dataReader.GetString(6);
                            string group = dataReader.GetString(7);
                            decimal startTicks = dataReader.GetDecimal(8);
                            decimal ackTicks = dataReader.GetDecimal(9);
                            decimal returnTicks = dataReader.GetDecimal(10);
                            // The last three columns are read as objects. A DBNull value is not
                            // null, so the ?. operator does not catch it, but DBNull.ToString()
                            // yields an empty string, so the array still gets "".
                            object description = dataReader.GetValue(11);
                            object tagValue = dataReader.GetValue(12);
                            object commentary = dataReader.GetValue(13);
                            // Ack and return ticks equal to MinValue.Ticks stay 0 rather than
                            // going through ToLocalTime. For example, at UTC+2 a converted 0 would
                            // become 72,000,000,000 ticks, and the MinValue check in
                            // GetAlarmEngItem would no longer recognise it. Start ticks are always
                            // converted.
                            var item = new object[14]
                            {
                                id,
                                tagName.Trim(),
                                state,
                                lastState,
                                type.Trim(),
                                priority,
                                message.Trim(),
                                group.Trim(),
                                new DateTime((long)startTicks).ToLocalTime().Ticks,
                                ((long)ackTicks == DateTime.MinValue.Ticks ? DateTime.MinValue.Ticks : new DateTime((long)ackTicks).ToLocalTime().Ticks),
                                ((long)returnTicks == DateTime.MinValue.Ticks ? DateTime.MinValue.Ticks : new DateTime((long)returnTicks).ToLocalTime().Ticks),
                                description?.ToString().Trim() ?? "",
                                tagValue?.ToString().Trim() ?? "",
                                commentary?.ToString().Trim() ?? ""
                            };
                            list.Add(item);
                        }

                        dataReader.Close();
                        dataReader.Dispose();
                        dbCommand.Dispose();
                    }
                    catch (Exception exception)
                    {
                        // Errors go to Logger_HandleError, and whatever rows were already read are still
                        // returned.
                        Logger_HandleError(exception);
                    }
                    finally
                    {
                        if (dataReader != null)
                        {
                            dataReader.Close();
                            dataReader.Dispose();
                            dataReader = null;
                        }

                        if (dbCommand != null)
                        {
                            dbCommand.Dispose();
                            dbCommand = null;
                        }
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Extends the simple read with a list of tag/type pairs and an optional AlarmHistFilter,
        /// which can restrict the rows, sort them and page them. Parameter names get a per-item
        /// suffix so that every tag and type pair binds separately.
        /// </summary>
        public List<object[]> ReadAlarm(string tableName, List<Tuple<string, AlarmFields>> itemsName,
            DateTime? start = null, DateTime? end = null, bool tsAsDate = false,
            AlarmHistFilter alarmHistFilter = null)
        {
            var list = new List<object[]>();
            if (_conn != null)
            {
                lock (connectionLock)
                {
                    IDbCommand dbCommand = null;
                    IDataReader dataReader = null;
                    try
                    {
                        dbCommand = _conn.CreateCommand();
                        string topClause = "";
                        bool isAccess = false;
                        // TOP is put in the select list only for Access. The Access offset
                        // emulation below depends on this exact "SELECT TOP n *" text.
                        if (alarmHistFilter != null && alarmHistFilter.Limit > 0 && IsMicrosoftAccess)
                        {
                            topClause = $"TOP {alarmHistFilter.Limit}";
                        }

                        // With an empty topClause, the text is "SELECT  * FROM ..." with a double
                        // space, which SQL accepts.
                        string query = string.Format("SELECT {0} * FROM {1}", topClause, tableName);
                        // isAccess is keyed on the dataSource string, while TOP and paging are
                        // keyed on IsMicrosoftAccess. Here it selects UCase instead of UPPER and a
                        // Decimal instead of an Int64 parameter type.
                        isAccess = dataSource == "MicrosoftAccess";
                        string upperFunction = (isAccess ? "UCase" : "UPPER");
                        // The itemsName list is applied only inside this block. If neither start
                        // nor end is given, no tag or type condition is added, and any WHERE comes
                        // only from the filter clauses further down.
                        if (start.HasValue || end.HasValue)
                        {
                            query += " WHERE ";
                            string startName;
                            if (start.HasValue)
                            {
                                startName = GetParamNameByProvider("startDate");
                                query = query + "ts >= " + startName;
                                IDbDataParameter startParameter = dbCommand.CreateParameter();
                                startParameter.DbType = (isAccess ? DbType.Decimal : DbType.Int64);
                                startParameter.ParameterName = startName;
                                startParameter.Value = start.Value.ToUniversalTime().Ticks;
                                dbCommand.Parameters.Add(startParameter);
                                // " AND (" opens the group that holds the tag/type alternatives
                                // after the last date condition. It is added here only when no end
                                // bound follows, and otherwise after the end condition.
                                if (!end.HasValue)
                                {
                                    query += " AND (";
                                }
                            }

                            if (end.HasValue)
                            {
                                if (start.HasValue)
                                {
                                    query += " AND ";
                                }

                                string endName = GetParamNameByProvider("endDate");
                                query = query + "ts <= " + endName;
                                IDbDataParameter endParameter = dbCommand.CreateParameter();
                                endParameter.DbType = (isAccess ? DbType.Decimal : DbType.Int64);
                                endParameter.ParameterName = endName;
                                endParameter.Value = end.Value.ToUniversalTime().Ticks;
                                dbCommand.Parameters.Add(endParameter);
                                query += " AND (";
                            }

                            // num counts the pairs actually emitted and also suffixes the
                            // parameter names. Two kept pairs produce "((UPPER(tagname) = t0 AND
                            // type = y0)OR(UPPER(tagname) = t1 AND type = y1))". Skipped pairs do
                            // not advance num.
                            int num = 0;
                            foreach (Tuple<string, AlarmFields> itemName in itemsName)
                            {
                                string tagName = itemName.Item1;
                                // A single leading "@" or "#" is removed before the name is
                                // filtered and bound as a parameter.
                                if (tagName.StartsWith("@") || tagName.StartsWith("#"))
                                {
                                    tagName = tagName.Substring(1);
                                }

                                if (alarmHistFilter != null && alarmHistFilter.Filters?.Count > 0)
                                {
                                    // A pair is skipped when a "Tag" list exists and does not
                                    // contain the name (ignoring case), or when a "Type" list
                                    // exists and no entry's string equals the enum name of Item2.
                                    if ((alarmHistFilter.Filters.TryGetValue("Tag", out List<object> tags) &&
                                         !tags.Any(tag => string.Equals(tag?.ToString(), tagName,
                                             StringComparison.OrdinalIgnoreCase))) ||
                                        (alarmHistFilter.Filters.TryGetValue("Type", out List<object> types) &&
                                         !types.Any(type => type?.ToString() == itemName.Item2.ToString())))
                                    {
                                        continue;
                                    }

                                    // For the Group filter, only the presence of the key matters.
                                    // The tag must appear in one of the TagsGroup lists, and the
                                    // values stored under "Group" are not consulted.
                                    if (alarmHistFilter.Filters.ContainsKey("Group") && alarmHistFilter.TagsGroup != null)
                                    {
                                        bool inGroup = false;
                                        foreach (List<string> groupTags in alarmHistFilter.TagsGroup.Values)
                                        {
                                            if (groupTags != null && groupTags.Any(groupTag =>
                                                    string.Equals(groupTag, tagName, StringComparison.OrdinalIgnoreCase)))
                                            {
                                                inGroup = true;
                                                break;
                                            }
                                        }

                                        if (!inGroup)
                                        {
                                            continue;
                                        }
                                    }
                                }

                                if (num > 0)
                                {
                                    query += "OR";
                                }

                                string tagParameterName = GetParamNameByProvider("tagname" + num);
                                string typeParameterName = GetParamNameByProvider("type" + num);
                                query = query + "(" + upperFunction + "(tagname) = " + tagParameterName +
                                        " AND type = " + typeParameterName + ")";
                                IDbDataParameter tagParameter = dbCommand.CreateParameter();
                                tagParameter.DbType = DbType.String;
                                tagParameter.ParameterName = tagParameterName;
                                // The name is uppercased and compared with UPPER or UCase of the
                                // column, so the match ignores case. The type is bound as the
                                // AlarmFields enum name.
                                tagParameter.Value = tagName.ToUpper();
                                dbCommand.Parameters.Add(tagParameter);
                                IDbDataParameter typeParameter = dbCommand.CreateParameter();
                                typeParameter.DbType = DbType.String;
                                typeParameter.ParameterName = typeParameterName;
                                typeParameter.Value = itemName.Item2.ToString();
                                dbCommand.Parameters.Add(typeParameter);
                                num++;
                            }

                            if (num > 0)
                            {
                                query += ")";
                            }
                        }

                        if (alarmHistFilter != null)
                        {
                            if (alarmHistFilter.Filters?.Count > 0)
                            {
                                string filterClause = "";
                                foreach (KeyValuePair<string, List<object>> filter in alarmHistFilter.Filters)
                                {
                                    // Tag, Type and Group were handled per pair above, so they are
                                    // skipped here, and so are keys with empty value lists. The
                                    // switch below recognises only the exact keys "Priority" and
                                    // "Status".
                                    if (filter.Value.Count <= 0 || string.IsNullOrEmpty(filter.Key) ||
                                        filter.Key.ToLower() == "tag" || filter.Key.ToLower() == "type" ||
                                        filter.Key.ToLower() == "group")
                                    {
                                        continue;
                                    }

                                    filterClause += " AND (";
                                    for (int i = 0; i < filter.Value.Count; i++)
                                    {
                                        if (filter.Value[i] == null)
                                        {
                                            continue;
                                        }

                                        if (i != 0)
                                        {
                                            filterClause += " OR ";
                                        }

                                        string key;
                                        switch (key = filter.Key)
                                        {
                                            case "Priority":
                                                {
                                                    // Priority values are inlined as numeric literals. A
                                                    // value that does not parse becomes "priorityInt =
                                                    // NULL", and under SQL comparison rules that
                                                    // condition matches no row.
                                                    filterClause = filterClause + " priorityInt = " +
                                                                   (long.TryParse(filter.Value[i].ToString(), out long priority)
                                                                       ? priority.ToString()
                                                                       : "NULL");
                                                    break;
                                                }
                                            case "Status":
                                                // Status values map to sentinel tests on the stored
                                                // ticks. "active" means not yet returned, "acked"
                                                // means an acknowledge time is set, and "normalized"
                                                // means a return time is set. Several values are
                                                // joined with OR, and unknown strings add nothing.
                                                switch (filter.Value[i].ToString().ToLower())
                                                {
                                                    case "active":
                                                        filterClause = filterClause + " ReturnTimeDate = " + DateTime.MinValue
                                                            .ToUniversalTime().Ticks;
                                                        break;
                                                    case "acked":
                                                        filterClause = filterClause + " AckTimeDate <> " + DateTime.MinValue
                                                            .ToUniversalTime().Ticks;
                                                        break;
                                                    case "normalized":
                                                        filterClause = filterClause + " ReturnTimeDate <> " + DateTime.MinValue
                                                            .ToUniversalTime().Ticks;
                                                        break;
                                                }

                                                break;
                                        }
                                    }

                                    filterClause += ") ";
                                }

                                // Each filter group starts with " AND (". When no WHERE exists
                                // yet, Substring(4) removes " AND", so " AND (priorityInt = 3) "
                                // becomes " WHERE (priorityInt = 3) ".
                                if (filterClause.Length > 0 && !query.Contains("WHERE"))
                                {
                                    filterClause = " WHERE" + filterClause.Substring(4);
                                }

                                query += filterClause;
                            }

                            // Sorting and paging are applied only when Limit is positive. Without
                            // a limit, the rows come back in whatever order the database returns.
                            if (alarmHistFilter.Limit > 0)
                            {
                                string sortProperty = alarmHistFilter.SortProperty;
                                // SortProperty is inlined into the ORDER BY text, so any value
                                // that is not made only of letters, digits and underscores is
                                // discarded.
                                if (!string.IsNullOrEmpty(sortProperty) && !Regex.IsMatch(sortProperty, @"^\w+$"))
                                {
                                    sortProperty = "";
                                }

                                // With SortProperty "priority" and SortDirection "Descending", the
                                // result is " ORDER BY priority DESC, id DESC". Any other
                                // direction gives ASC, and id DESC is always the final key.
                                string sortClause = (string.IsNullOrEmpty(sortProperty)
                                    ? ""
                                    : (sortProperty + " " +
                                       ((alarmHistFilter.SortDirection == ListSortDirection.Descending.ToString())
                                           ? "DESC"
                                           : "ASC") + ", "));
                                // Access has no OFFSET, so skipped rows are excluded by id. With
                                // Limit 10 and Offset 20, the outer TOP 10 query drops the ids
                                // returned by "SELECT TOP 20 id" under the same WHERE and
                                // ordering, which yields rows 21 to 30.
                                if (IsMicrosoftAccess && alarmHistFilter.Offset > 0)
                                {
                                    // The exclusion below is added with "and", or with WHERE when
                                    // the query has no WHERE yet.
                                    string connector = " and";
                                    if (!query.Contains("WHERE"))
                                    {
                                        connector = " WHERE";
                                    }

                                    // The inner query copies the current WHERE and filter text but
                                    // swaps the TOP count and selects only id.
                                    string offsetQuery = query.Replace("SELECT TOP " + alarmHistFilter.Limit + " *",
                                        "SELECT TOP " + alarmHistFilter.Offset + " id");
                                    query += string.Format("{1} (id NOT IN (SELECT id FROM ({0} ORDER BY {2} id DESC)))",
                                        offsetQuery, connector, sortClause);
                                }

                                query += string.Format(" ORDER BY {0} id DESC", sortClause);
                                // SQL Server and Oracle use OFFSET ... FETCH, which needs the
                                // ORDER BY appended just above. Offset 0 is emitted explicitly.
                                if (IsSqlClient || IsOracle)
                                {
                                    query += string.Format(" OFFSET {0} ROWS FETCH NEXT {1} ROWS ONLY",
                                        alarmHistFilter.Offset, alarmHistFilter.Limit);
                                }
                                else
                                {
                                    // Other providers use LIMIT with an optional OFFSET. Access
                                    // gets neither, because TOP and the NOT IN exclusion already
                                    // bound its page.
                                    if (!IsMicrosoftAccess)
                                    {
                                        string offsetClause = ((alarmHistFilter.Offset > 0)
                                            ? string.Format(" OFFSET {0}", alarmHistFilter.Offset)
                                            : "");
                                        query += string.Format(" LIMIT {0}{1}", alarmHistFilter.Limit, offsetClause);
                                    }
                                }
                            }
                        }

                        dbCommand.CommandText = query;
                        dataReader = dbCommand.ExecuteReader();
                        while (dataReader.Read())
                        {
                            int id = dataReader.GetInt32(0);
                            string tagName = dataReader.GetString(1);
                            int state = dataReader.GetInt32(2);
                            int lastState = dataReader.GetInt32(3);
                            string type = dataReader.GetString(4);
                            int priority = dataReader.GetInt32(5);
                            string message = dataReader.GetString(6);
                            string group = dataReader.GetString(7);
                            decimal startTicks = dataReader.GetDecimal(8);
                            decimal ackTicks = dataReader.GetDecimal(9);
                            decimal returnTicks = dataReader.GetDecimal(10);
                            // Unlike the simple overload, the nullable text columns are checked
                            // with IsDBNull and read with GetString. Commentary is read only when
                            // the result has more than 13 columns and is otherwise "".
                            string description = (dataReader.IsDBNull(11) ? "" : dataReader.GetString(11));
                            string tagValue = (dataReader.IsDBNull(12) ? "" : dataReader.GetString(12));
                            string commentary = ((dataReader.FieldCount > 13)
                                ? (dataReader.IsDBNull(13) ? "" : dataReader.GetString(13))
                                : "");
                            // The array layout matches the simple overload, including the
                            // unconverted MinValue sentinels, so callers can treat the results of
                            // both overloads the same way.
                            var item = new object[14]
                            {
                                id,
                                tagName.Trim(),
                                state,
                                lastState,
                                type.Trim(),
                                priority,
                                message.Trim(),
                                group.Trim(),
                                new DateTime((long)startTicks).ToLocalTime().Ticks,
                                ((long)ackTicks == DateTime.MinValue.Ticks ? DateTime.MinValue.Ticks : new DateTime((long)ackTicks).ToLocalTime().Ticks),
                                ((long)returnTicks == DateTime.MinValue.Ticks ? DateTime.MinValue.Ticks : new DateTime((long)returnTicks).ToLocalTime().Ticks),
                                description.Trim(),
                                tagValue.Trim(),
                                commentary.Trim()
                            };
                            list.Add(item);
                        }

                        dataReader.Close();
                        dataReader.Dispose();
                        dbCommand.Dispose();
                    }
                    catch (Exception exception)
                    {
                        // As in the simple overload, a failure during the query or the reads is
                        // logged, and the rows collected before it are still returned.
                        Logger_HandleError(exception);
                    }
                    finally
                    {
                        if (dataReader != null)
                        {
                            dataReader.Close();
                            dataReader.Dispose();
                            dataReader = null;
                        }

                        if (dbCommand != null)
                        {
                            dbCommand.Dispose();
                            dbCommand = null;
                        }
                    }
                }
            }

            return list;
        }
    }
}
