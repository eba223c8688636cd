/*
 * Reads history, event and alarm rows from database tables through the manager's shared connection
 * `_conn` and converts them into object arrays or typed items. The Read methods shown here build a
 * SELECT, optionally bounded on the `ts` column by parameters that hold UTC ticks, and run it
 * under `connectionLock`. They turn stored ticks back into local time and send errors to
 * `Logger_HandleError`, returning whatever rows were collected. The Get methods first call
 * `OpenConnection`, wait briefly if it is not open, then call a Read method and map each row's
 * columns by position onto `EventItem` or `AlarmHistItem`. `GetEventItems` and both
 * `GetAlarmItems` overloads close and dispose `_conn` afterwards, so the next caller has to open
 * it again.
 */
namespace Kernel.DataBaseHelper
{
    #region Using

    using ConfigSuite.ProjectSettings;

    using Kernel.Alarm;

    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;

    #endregion Using

    public partial class DatabaseManager
    {
        #region Public Methods

        /// <summary>
        /// Returns rows as object arrays. Timestamps are local DateTime values when tsAsDate is
        /// true, otherwise local ticks. A null _conn yields an empty list.
        /// </summary>
        public List<object[]> ReadHistory(string tableName, DateTime? start, DateTime? end, bool tsAsDate, bool isSingleTable)
        {
            List<object[]> history = new List<object[]>();
            if (_conn != null)
            {
                // Every query on this connection takes the manager's connection lock, so
                // commands on the shared _conn run one at a time.
                lock (connectionLock)
                {
                    IDbCommand dbcmd = null;
                    IDataReader reader = null;

                    try
                    {
                        dbcmd = _conn.CreateCommand();
                        // The table name is formatted straight into the statement text; only the
                        // `ts` bounds are sent as parameters.
                        string sql = string.Format("SELECT * FROM {0}", tableName);
                        // `sqlDebug` follows `sql` step by step but holds the literal tick values
                        // in place of parameter names, so the debug log shows a readable query.
                        string sqlDebug = sql;

                        if (start.HasValue || end.HasValue)
                        {
                            sql += " WHERE ";
                            sqlDebug += " WHERE ";

                            if (start.HasValue)
                            {
                                // The provider-specific name is used both in the SQL text and as
                                // the parameter's name, so the two always match.
                                string startDate = GetParamNameByProvider("startDate");
                                // The bound is converted to UTC before its ticks are taken,
                                // because `ts` stores UTC ticks. For a local zone one hour ahead
                                // of UTC, the stored bound is one hour of ticks earlier than the
                                // local wall time.
                                start = ((DateTime)start).ToUniversalTime();

                                sql += (("ts >= ") + startDate);
                                sqlDebug += ("ts >= " + ((DateTime)start).Ticks);

                                IDbDataParameter tsValue = dbcmd.CreateParameter();
                                // Access and ODBC MySQL get a Decimal parameter and other
                                // providers get Int64; the value is the same tick count in both
                                // cases.
                                tsValue.DbType = (IsMicrosoftAccess || IsOdbcMySql()) ? DbType.Decimal : DbType.Int64;
                                tsValue.ParameterName = startDate;
                                tsValue.Value = ((DateTime)start).Ticks;
                                dbcmd.Parameters.Add(tsValue);
                            }

                            if (end.HasValue)
                            {
                                // The end bound is inclusive (`<=`) and is converted to UTC the
                                // same way as the start.
                                end = ((DateTime)end).ToUniversalTime();

                                if (start.HasValue)
                                {
                                    // The joining " and " is needed only when both bounds exist;
                                    // with only an end bound the text reads "WHERE ts <= …".
                                    sql += " and ";
                                    sqlDebug += " and ";
                                }

                                string endDate = GetParamNameByProvider("endDate");

                                sql += ("ts <= " + endDate);
                                sqlDebug += ("ts <= " + ((DateTime)end).Ticks);

                                IDbDataParameter tsValue = dbcmd.CreateParameter();
                                tsValue.DbType = (IsMicrosoftAccess || IsOdbcMySql()) ? DbType.Decimal : DbType.Int64;
                                tsValue.ParameterName = endDate;
                                tsValue.Value =  ((DateTime)end).Ticks;
                                dbcmd.Parameters.Add(tsValue);
                            }
                        }


                        dbcmd.CommandText = sql;
                        reader = dbcmd.ExecuteReader();

                        while (reader.Read())
                        {
                            // In the single-table layout column 0 is an int, column 1 holds
                            // decimal ticks, and every later column is copied as it is. The other
                            // layout has exactly four fixed columns.
                            if (isSingleTable)
                            {
                                object[] item = new object[reader.FieldCount];

                                for (int j = 0; j < item.Length; j++)
                                {
                                    if (j == 0)
                                    {
                                        item[0] = reader.GetInt32(0);
                                    }
                                    else if (j == 1)
                                    {
                                        decimal ticks = reader.GetDecimal(1);
                                        // Ticks go through a string parse, so a decimal whose text
                                        // carries a fraction part, such as "5.00", fails. In this
                                        // branch item[1] then stays null, but the row is still
                                        // added.
                                        if (long.TryParse(ticks.ToString(), out long tickslong))
                                        {
                                                // When `tsAsDate` is true the slot gets a local
                                                // DateTime; otherwise it gets the ticks of that
                                                // local time, not the stored UTC ticks.
                                                if (tsAsDate)
                                                        item[1] = new DateTime(tickslong).ToLocalTime();
                                                else
                                                        item[1] = new DateTime(tickslong).ToLocalTime().Ticks;
                                        }
                                    }
                                    else
                                    {
                                        item[j] = reader.GetValue(j);
                                    }
                                }

                                history.Add(item);
                            }
                            else
                            {
                                // The four columns are read by position as int, string, int and
                                // decimal ticks, so the table must have them in this order.
                                int ord = reader.GetInt32(0);
                                string v = reader.GetString(1);
                                int qu = reader.GetInt32(2);
                                decimal ticks = reader.GetDecimal(3);

                                object[] item = new object[4];
                                item[0] = ord;
                                // The string column is trimmed, and a null becomes an empty
                                // string.
                                item[1] = v != null ? v.Trim() : string.Empty;
                                item[2] = qu;

                                if (long.TryParse(ticks.ToString(), out long tickslong))
                                {
                                        if (tsAsDate)
                                                item[3] = new DateTime(tickslong).ToLocalTime();
                                        else
                                                item[3] = new DateTime(tickslong).ToLocalTime().Ticks;
                                    // Unlike the single-table branch, a row is added only when its
                                    // ticks parse; otherwise it is dropped.
                                    history.Add(item);
                                }
                            }
                        }

                        // The debug line records the query with literal ticks and the number of
                        // rows returned.
                        RuntimeLogger_HandleLog((string.Format(ConfigSuite.Internationalization.StringTable.History_Debug_Query, sqlDebug, history.Count)), LogLevel.MessageSeverity.Debug, Messages.RuntimeSource.History);

                        // Closing here and setting the variables to null makes the finally block
                        // skip them on success; the finally block still releases them when an
                        // exception is thrown.
                        reader.Close();
                        reader.Dispose();
                        reader = null;

                        dbcmd.Dispose();
                        dbcmd = null;
                    }
                    catch (Exception ex)
                    {
                        // Failures go to Logger_HandleError and are not rethrown, so callers get
                        // whatever rows were read before the error, possibly none.
                        Logger_HandleError(ex);
                    }
                    finally
                    {
                        if (reader != null)
                        {
                            reader.Close();
                            reader.Dispose();
                            reader = null;
                        }

                        if (dbcmd != null)
                        {
                            dbcmd.Dispose();
                            dbcmd = null;
                        }
                    }
                }
            }
            return history;
        }

        public List<EventItem> GetEventItems(string tableName, DateTime start, DateTime end, AlarmHistFilter eventHistFilter)
        {
            List<EventItem> itemList = new List<EventItem>();

            // The connection is opened, and if it is not yet open the method waits one second and
            // checks once more. If it is still closed, an empty list is returned.
            OpenConnection(_connectionString, dataSource);
            if (!IsConnectionOpen())
                Thread.Sleep(1000);

            if (IsConnectionOpen())
            {
                // Column 0 of each event row is ignored; item[4] is a local DateTime.
                foreach (object[] item in ReadEvent(tableName, start, end, true, eventHistFilter))
                {
                    EventItem i = new EventItem();
                    i.MessageString = item[1].ToString();
                    i.PriorityInt = (int)item[2];
                    i.GroupString = item[3].ToString();
                    i.EventTime = (DateTime)item[4];
                    itemList.Add(i);
                }
                // The shared connection is closed and disposed after the read, so later queries on
                // `_conn` need `OpenConnection` to run again first.
                _conn.Close();
                _conn.Dispose();
            }
            return itemList;
        }

        public List<EventItem> GetEventEngItem(string tableName, DateTime start, DateTime end)
        {
            List<EventItem> itemList = new List<EventItem>();

            OpenConnection(_connectionString, dataSource);
            if (!IsConnectionOpen())
                Thread.Sleep(1000);

            if (IsConnectionOpen())
            {
                // No filter is passed, so no paging, ordering or priority and group conditions are
                // applied.
                foreach (object[] item in ReadEvent(tableName, start, end, false, null))
                {
                    EventItem i = new EventItem();
                    i.MessageString = item[1].ToString();
                    i.PriorityInt = (int)item[2];
                    i.GroupString = item[3].ToString();
                    // ReadEvent returns local times, and this method converts them back to UTC.
                    i.EventTime = ((DateTime)item[4]).ToUniversalTime();
                    itemList.Add(i);
                }
            }
            return itemList;
        }

        public DateTime ReadFirstEventDate(string tableName)
        {
            // The default DateTime (MinValue) is returned when `_conn` is null, the table is
            // empty, the ticks do not parse, or the query fails.
            DateTime firstEventDate = new DateTime();
            IDbCommand dbcmd = null;
            IDataReader reader = null;

            try
            {
                if (_conn != null)
                {
                    lock (connectionLock)
                    {
                        dbcmd = _conn.CreateCommand();

                        string sql;
                        // The one-row syntax is chosen by comparing `dataSource` with exact
                        // strings: LIMIT for "PostgresSQL", rownum for the Oracle managed client,
                        // and TOP for every other value.
                        if (dataSource == "PostgresSQL")
                        {
                            sql = string.Format("SELECT ts FROM {0} ORDER BY ts limit 1;", tableName);
                        }
                        else if (dataSource == "Oracle.ManagedDataAccess.Client")
                        {
                            sql = string.Format("SELECT ts FROM {0} WHERE rownum = 1 ORDER BY ts", tableName);
                        }
                        else
                        {
                            sql = string.Format("SELECT TOP 1 ts FROM {0} ORDER BY ts", tableName);
                        }

                        dbcmd.CommandText = sql;
                        reader = dbcmd.ExecuteReader();

                        if (reader.Read())
                        {
                            decimal ticks = reader.GetDecimal(0);
                            // The first row's decimal ticks are parsed through their string form
                            // and converted to local time, as in ReadHistory.
                            if (long.TryParse(ticks.ToString(), out long tickslong))
                            {
                                firstEventDate = new DateTime(tickslong).ToLocalTime();
                            }
                        }

                        // On success the reader and command are released here; the finally block
                        // releases them again only through its null checks.
                        reader.Close();
                        reader.Dispose();
                        dbcmd.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger_HandleError(ex);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }

                if (dbcmd != null)
                {
                    dbcmd.Dispose();
                    dbcmd = null;
                }
            }

            return firstEventDate;
        }

        public DateTime GetFirstEventDate(string tableName)
        {
            DateTime firstEventDate = new DateTime();
            // The connection is opened and given one second to open before the read; if it is
            // still closed, MinValue is returned.
            OpenConnection(_connectionString, dataSource);
            if (!IsConnectionOpen())
            {
                Thread.Sleep(1000);
            }

            if (IsConnectionOpen())
            {
                // The connection is left open after this read.
                firstEventDate = ReadFirstEventDate(tableName);
            }
            return firstEventDate;
        }

        public List<object[]> ReadEvent(string tableName, DateTime? start, DateTime? end, bool tsAsDate, AlarmHistFilter eventHistFilter)
        {
            List<object[]> events = new List<object[]>();

            IDbCommand dbcmd = null;
            IDataReader reader = null;

            try
            {
                if (_conn != null)
                {
                    lock (connectionLock)
                    {
                        dbcmd = _conn.CreateCommand();
                        string top = "";
                        // For Access the row limit goes into the select list as TOP, because the
                        // other providers' LIMIT and FETCH clauses appended later are not used for
                        // it.
                        if (eventHistFilter != null && eventHistFilter.Limit > 0 && IsMicrosoftAccess)
                        {
                            top = $"TOP {eventHistFilter.Limit}";
                        }
                        // The exact text "SELECT TOP n *" produced here is what the Access offset
                        // subquery later searches for and replaces.
                        string sql = $"SELECT {top} * FROM {tableName}";


                        if (start.HasValue || end.HasValue)
                        {
                            sql += " WHERE ";

                            if (start.HasValue)
                            {
                                start = ((DateTime)start).ToUniversalTime();
                                string startDate = GetParamNameByProvider("startDate");

                                sql += (("ts >= ") + startDate);

                                IDbDataParameter tsValue = dbcmd.CreateParameter();
                                // Here only Access gets a Decimal parameter. ODBC MySQL uses
                                // Int64, unlike in ReadHistory.
                                tsValue.DbType = IsMicrosoftAccess ? DbType.Decimal : DbType.Int64;
                                tsValue.ParameterName = startDate;
                                tsValue.Value = ((DateTime)start).Ticks;
                                dbcmd.Parameters.Add(tsValue);
                            }

                            if (end.HasValue)
                            {
                                end = ((DateTime)end).ToUniversalTime();
                                if (start.HasValue)
                                {
                                    sql += " and ";
                                }

                                string endDate = GetParamNameByProvider("endDate");

                                sql += ("ts <= " + endDate);

                                IDbDataParameter tsValue = dbcmd.CreateParameter();
                                tsValue.DbType = IsMicrosoftAccess ? DbType.Decimal : DbType.Int64;
                                tsValue.ParameterName = endDate;
                                tsValue.Value = ((DateTime)end).Ticks;
                                dbcmd.Parameters.Add(tsValue);
                            }
                        }

                        if (eventHistFilter != null)
                        {
                            if (eventHistFilter.Filters?.Count > 0)
                            {
                                string whereFilter = "";
                                foreach (var filter in eventHistFilter.Filters)
                                {
                                    // A filter is used only when it has at least one value and a
                                    // non-blank key. Keys are compared case-insensitively, and
                                    // only "priority" and "group" are recognized.
                                    if (filter.Value.Count > 0 && !string.IsNullOrWhiteSpace(filter.Key))
                                    {
                                        string key = filter.Key.ToLower();
                                        if (key == "priority" || key == "group")
                                        {
                                            // Null values are dropped and the rest are turned into
                                            // strings.
                                            IEnumerable<string> values = filter.Value.Where(o => o != null).Select(o => o.ToString());
                                            if (key == "priority")
                                            {
                                                // Priority values are kept only if they parse as
                                                // integers, since they are written into the SQL
                                                // unquoted.
                                                values = values.Where(v => int.TryParse(v, out _));
                                            }
                                            if (values.Any())
                                            {
                                                // Each accepted filter becomes an OR list inside its
                                                // own parentheses, joined with AND; the first one
                                                // opens the WHERE when no start or end date was given.
                                                whereFilter += $" AND (";

                                                if(key == "group")
                                                {
                                                    // the property and the DataBase column are diferents
                                                    key = "gp";
                                                    // Group values are quoted with any single quotes
                                                    // doubled, so a value a'b becomes 'a''b'. The
                                                    // property maps to the `gp` column.
                                                    values = values.Select(v => "'" + v.Replace("'", "''") + "'");
                                                }

                                                // For priorities 1 and 2 and group A, the text
                                                // becomes " AND (priority = 1 OR priority = 2)  AND
                                                // (gp = 'A') ".
                                                whereFilter += $"{key} = {values.First()}";
                                                foreach (var value in values.Skip(1))
                                                {
                                                    whereFilter += $" OR {key} = {value}";
                                                }

                                                whereFilter += ") ";
                                            }
                                        }
                                    }
                                }
                                // When no date bound opened a WHERE, Substring(4) removes the
                                // leading " AND" and keeps " (…", giving " WHERE (priority = 1 …".
                                if (whereFilter.Length > 0 && !sql.Contains("WHERE"))
                                {
                                    whereFilter = " WHERE" + whereFilter.Substring(4);
                                }
                                sql += whereFilter;
                            }
                            // Ordering and paging are added only when Limit is positive; otherwise
                            // rows come back in the database's own order.
                            if (eventHistFilter.Limit > 0)
                            {
                                // A sort property is used only if it is made entirely of word
                                // characters. Descending is chosen only when SortDirection equals
                                // "Descending". The trailing ", " keeps `id DESC` as the
                                // tie-breaker: "priority" Descending gives "ORDER BY priority
                                // DESC, id DESC".
                                var orderBy = string.IsNullOrEmpty(eventHistFilter.SortProperty) || !Regex.IsMatch(eventHistFilter.SortProperty, @"^\w+$") ? "" :
                                                $"{eventHistFilter.SortProperty} " +
                                                $"{(eventHistFilter.SortDirection == System.ComponentModel.ListSortDirection.Descending.ToString() ? "DESC" : "ASC")}, ";
                                if (IsMicrosoftAccess && eventHistFilter.Offset > 0 )
                                {
                                    // " and" joins the exclusion to an existing WHERE; " WHERE"
                                    // starts one when there are no date or filter conditions.
                                    string connector = " and";
                                    if(!sql.Contains("WHERE"))
                                    {
                                        connector = " WHERE";
                                    }
                                    // Access has no OFFSET, so paging is emulated by excluding the
                                    // ids of the first Offset rows. The subquery reuses the whole
                                    // statement with "SELECT TOP Limit *" swapped for "SELECT TOP
                                    // Offset id". For Limit 50 and Offset 100, the outer query
                                    // returns the top 50 rows whose id is not among the first 100
                                    // ids, in the same order, that match the same filters. The swap only matches when
                                    // the TOP prefix was added above, which requires Limit > 0 and
                                    // Access.
                                    var subquery = sql.Replace("SELECT TOP " + eventHistFilter.Limit.ToString() + " *", "SELECT TOP " + eventHistFilter.Offset.ToString() + " id");
                                    // The subquery uses the same ordering as the outer query, so
                                    // the excluded rows are the ones earlier pages showed.
                                    sql += $"{connector} (id NOT IN (SELECT id FROM ({subquery} ORDER BY {orderBy} id DESC)))";
                                }
                                // Every paged query ends with `id DESC`, so equal sort values
                                // still come back in a fixed order between pages.
                                sql += $" ORDER BY {orderBy} id DESC";
                                // SQL Server and Oracle always get an OFFSET … FETCH clause, even
                                // when Offset is 0.
                                if (IsSqlClient || IsOracle)
                                {
                                    sql += $" OFFSET {eventHistFilter.Offset} ROWS FETCH NEXT {eventHistFilter.Limit} ROWS ONLY";
                                }
                                else if (!IsMicrosoftAccess)
                                {
                                    // Other non-Access providers get LIMIT with an OFFSET only
                                    // when it is positive; Limit 50 and Offset 100 give " LIMIT 50
                                    // OFFSET 100".
                                    var offset = eventHistFilter.Offset > 0 ? $" OFFSET {eventHistFilter.Offset}" : "";
                                    sql += $" LIMIT {eventHistFilter.Limit}{offset}";
                                }
                            }
                        }

                        dbcmd.CommandText = sql;
                        reader = dbcmd.ExecuteReader();

                        while (reader.Read())
                        {
                            // Events are read as five fixed columns by position: int, string, int,
                            // string and decimal ticks.
                            int ord = reader.GetInt32(0);
                            string msg = reader.GetString(1);
                            int priority = reader.GetInt32(2); 
                            string gp = reader.GetString(3);
                            decimal ticks = reader.GetDecimal(4);

                            object[] item = new object[5];
                            item[0] = ord;
                            item[1] = msg.Trim();
                            item[2] = priority;
                            item[3] = gp.Trim();
                            if (long.TryParse(ticks.ToString(), out long tickslong))
                            {
                                // The time slot is always a local DateTime, which the DateTime
                                // casts in GetEventItems and GetEventEngItem depend on. Rows whose
                                // ticks do not parse are skipped.
                                item[4] = new DateTime(tickslong).ToLocalTime();

                                events.Add(item);
                            }
                        }

                        reader.Close();
                        reader.Dispose();
                        dbcmd.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger_HandleError(ex);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                    reader = null;
                }

                if (dbcmd != null)
                {
                    dbcmd.Dispose();
                    dbcmd = null;
                }
            }

            return events;
        }

        public List<AlarmHistItem> GetAlarmItems(string tableName, DateTime? start, DateTime? end)
        {
            List<AlarmHistItem> alarmList = new List<AlarmHistItem>();
            // This overload waits half a second once if the connection did not open at the first
            // attempt.
            OpenConnection(_connectionString, dataSource);
            if (!IsConnectionOpen())
                Thread.Sleep(500);

            if (IsConnectionOpen())
            {
                // Each alarm row is mapped by position. Slots 2 and 3 are parsed as integers into
                // alarm states, and slots 8 to 10 are parsed as raw tick counts.
                foreach (object[] item in ReadAlarm(tableName, start, end, true))
                {
                    AlarmHistItem i = new AlarmHistItem();
                    i.TagName = item[1].ToString();
                    i.AlarmStateEnum = (EnumAlarmState)Enum.ToObject(typeof(EnumAlarmState), int.Parse(item[2].ToString()));
                    i.LastAlarmStateEnum = (EnumAlarmState)Enum.ToObject(typeof(EnumAlarmState), int.Parse(item[3].ToString()));
                    i.Type = item[4].ToString();
                    // The alarm type is parsed case-insensitively from the type text. An unknown
                    // name makes Enum.Parse throw, and nothing in this method catches it.
                    i.AlarmType = (AlarmFields)Enum.Parse(typeof(AlarmFields), i.Type, true);
                    i.PriorityInt = (int)item[5];
                    i.MessageString = item[6].ToString();
                    i.GroupString = item[7].ToString();
                    i.StartTimeDate = new DateTime(long.Parse(item[8].ToString()));
                    // A stored ack or return time of zero ticks gives DateTime.MinValue and is
                    // turned into null, meaning the alarm was not acknowledged or has not
                    // returned.
                    i.AckTimeDate = new DateTime(long.Parse(item[9].ToString()));
                    if (i.AckTimeDate != null && i.AckTimeDate == DateTime.MinValue)
                        i.AckTimeDate = null;
                    i.ReturnTimeDate = new DateTime(long.Parse(item[10].ToString()));
                    if (i.ReturnTimeDate != null && i.ReturnTimeDate == DateTime.MinValue)
                        i.ReturnTimeDate = null;
                    i.TagDescription = item[11].ToString();
                    // Slot 12 is not copied in this overload; the overload below maps it to
                    // TagValue.
                    i.Commentary = item[13].ToString();
                    alarmList.Add(i);
                }
                _conn.Close();
                _conn.Dispose();
            }
            return alarmList;
        }

        public List<AlarmHistItem> GetAlarmItems(string tableName, List<Tuple<string,AlarmFields>> itemsName, DateTime start, DateTime end, AlarmHistFilter alarmHistFilter)
        {
            List<AlarmHistItem> alarmList = new List<AlarmHistItem>();
            // The connection lock keeps concurrent alarm reads from opening and disposing the
            // shared connection at the same time.
            lock (connectionLock)
            {
                // The lock is held across open, read, close and dispose, so no other locked query
                // can run on `_conn` while it is being replaced or disposed.
                OpenConnection(_connectionString, dataSource);
                // The method polls every 100 ms for at most 50 rounds (about 5 seconds), and stops
                // early once the connection is open or its state is no longer Connecting.
                for (int i = 0; !IsConnectionOpen() && _conn.State == ConnectionState.Connecting && i < 50; i++)
                {
                    Thread.Sleep(100);
                }

                if (IsConnectionOpen())
                {
                    // Tag names are passed to SplitList with a batch size of 80 for Access and 149
                    // otherwise. Each returned list is read separately, and the results are added
                    // to the list in order.
                    int tamDiv = dataSource == "MicrosoftAccess" ? 80 : (149);
                    foreach (List<Tuple<string,AlarmFields>> itemsNameEdited in SplitList(itemsName, tamDiv))
                    {
                        foreach (object[] item in ReadAlarm(tableName, itemsNameEdited, start, end, true, alarmHistFilter))
                        {
                            AlarmHistItem i = new AlarmHistItem();
                            i.TagName = item[1].ToString();
                            i.AlarmStateEnum = (EnumAlarmState)Enum.ToObject(typeof(EnumAlarmState), int.Parse(item[2].ToString()));
                            i.LastAlarmStateEnum = (EnumAlarmState)Enum.ToObject(typeof(EnumAlarmState), int.Parse(item[3].ToString()));
                            i.Type = item[4].ToString();
                            i.AlarmType = (AlarmFields)Enum.Parse(typeof(AlarmFields), i.Type, true);
                            i.PriorityInt = (int)item[5];
                            i.MessageString = item[6].ToString();
                            i.GroupString = item[7].ToString();
                            i.StartTimeDate = new DateTime(long.Parse(item[8].ToString()));
                            i.AckTimeDate = new DateTime(long.Parse(item[9].ToString()));
                            if (i.AckTimeDate != null && i.AckTimeDate == DateTime.MinValue)
                                i.AckTimeDate = null;
                            i.ReturnTimeDate = new DateTime(long.Parse(item[10].ToString()));
                            if (i.ReturnTimeDate != null && i.ReturnTimeDate == DateTime.MinValue)
                                i.ReturnTimeDate = null;
                            i.TagDescription = item[11].ToString();
                            i.TagValue = item[12].ToString();
                            i.Commentary = item[13].ToString();
                            alarmList.Add(i);
                        }
                    }
                    // As in GetEventItems, the shared connection is closed and disposed after all
                    // batches have been read.
                    _conn.Close();
                    _conn.Dispose();
                }
            }
            return alarmList;
        }
        #endregion Public Methods
    }
}
