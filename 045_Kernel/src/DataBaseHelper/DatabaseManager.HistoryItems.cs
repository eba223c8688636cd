/*
 * Reads history data from SQL tables over the manager's shared connection, which can point at one
 * of several database providers. Each public method opens or reuses `_conn` through
 * `OpenConnection`, waits one second if it is not yet open, and then checks again. Reads run under
 * `connectionLock` so callers sharing this manager do not interleave. The history readers turn
 * rows from `ReadHistory` into typed items, and most of them close the connection afterwards.
 * Table names are placed straight into the SQL text, so the methods that do this first check them
 * against `TableNamePattern`.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using Npgsql;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Threading;
using Kernel.History;
using MySqlConnector;
using Oracle.ManagedDataAccess.Client;
using Newtonsoft.Json.Linq;
using Google.Protobuf;

namespace Kernel.DataBaseHelper
{
    public partial class DatabaseManager
    {
        /// <summary>
        /// The whole name must be word characters, `$`, `#`, dots, square brackets, double quotes
        /// or backticks, so schema-qualified and quoted names like `dbo.[hist_01]` match while
        /// spaces, semicolons and single quotes do not.
        /// </summary>
        private static readonly Regex TableNamePattern = new Regex(@"^[\w$#.\[\]""`]+$");

        private readonly object connectionLock = new object();

        #region Methods
        /// <summary>
        /// Returns -1 when no connection is configured, the name is rejected, the connection is
        /// still closed after the wait, a query error is logged, or every row is NULL (for example
        /// `max(id)` on an empty table).
        /// </summary>
        public long GetMaxId(string tableName)
        {
            long value = -1;

            // Both values are needed by `OpenConnection`, so without them there is nothing to
            // query.
            if (string.IsNullOrEmpty(_connectionString) || string.IsNullOrEmpty(dataSource))
            {
                return value;
            }

            if (!IsSafeTableName(tableName))
            {
                return value;
            }

            // Serialises callers that share this manager's connection; the connect, wait and query
            // run as one unit.
            lock (connectionLock)
            {
                OpenConnection(_connectionString, dataSource);

                if (!IsConnectionOpen())
                {
                    // There is a single one-second pause and no second open call, so a connection
                    // that is still not open afterwards ends the call.
                    Thread.Sleep(1000);
                }

                if (!IsConnectionOpen())
                {
                    return value;
                }

                IDbCommand command = null;
                IDataReader reader = null;

                try
                {
                    command = _conn.CreateCommand();
                    command.CommandText = $"SELECT max(id) FROM {tableName}";

                    reader = command.ExecuteReader();
                    object val = null;

                    while (reader.Read())
                    {
                        val = reader.GetValue(0);

                        if (!(val is DBNull))
                        {
                            // If the text does not parse as a long, for example "12.5", `TryParse`
                            // sets value to 0 rather than leaving -1.
                            long.TryParse(val.ToString(), out value);
                            break;
                        }
                    }

                    reader.Close();
                    reader.Dispose();
                    reader = null;

                    command.Dispose();
                    command = null;
                }
                catch (Exception ex)
                {
                    Logger_HandleError(ex);
                }
                finally
                {
                    // These are only non-null when an exception skipped the cleanup in the try
                    // block.
                    if (reader != null)
                    {
                        reader.Close();
                        reader.Dispose();
                        reader = null;
                    }

                    if (command != null)
                    {
                        command.Dispose();
                        command = null;
                    }
                }
            }

            return value;
        }
        public List<HistoryItem> GetHistItems(string tableName, string tagName, DateTime start, DateTime end)
        {
            var items = new List<HistoryItem>();

            lock (connectionLock)
            {
                OpenConnection(_connectionString, dataSource);

                // If `OpenConnection` already recorded an error, the wait is skipped because it
                // cannot help.
                if (!IsConnectionOpen() && string.IsNullOrEmpty(ConnectionError))
                {
                    Thread.Sleep(1000);
                }

                // If the connection never opens, an empty list comes back rather than null.
                if (IsConnectionOpen())
                {
                    foreach (var tmp in ReadHistory(tableName, start, end, true, false))
                    {
                        HistoryItem h = new HistoryItem();
                        h.TagName = tagName;
                        h.Value = tmp[1].ToString();
                        // The unboxing casts need column 2 to hold exactly an int and column 3 a
                        // DateTime. Any other type throws, and nothing here catches it.
                        h.Quality = (int)tmp[2];
                        h.Timestamp = (DateTime)tmp[3];
                        items.Add(h);
                    }

                    // The connection is closed after every successful read, so the next call
                    // depends on `OpenConnection` to reopen it.
                    _conn.Close();
                    _conn.Dispose();
                }
            }

            return items;
        }
        /// <summary>
        /// Returns the raw rows from `ReadHistory`, or null (not an empty list) when no connection
        /// object exists or it fails to open.
        /// </summary>
        public List<object[]> GetHistSingleTableItems(string tableName, DateTime start, DateTime end)
        {
            if (_conn == null)
            {
                OpenConnection(_connectionString, dataSource);
            }

            if (_conn != null)
            {
                // The lock object belongs to this manager, so calls sharing its connection are
                // serialised.
                lock (connectionLock)
                {
                    OpenConnection(_connectionString, dataSource);

                    if (!IsConnectionOpen() && string.IsNullOrEmpty(ConnectionError))
                    {
                        Thread.Sleep(1000);
                    }

                    if (IsConnectionOpen())
                    {
                        var toReturn = ReadHistory(tableName, start, end, true, true);

                        _conn.Close();
                        _conn.Dispose();

                        return toReturn;
                    }
                }
            }

            return null;
        }
        /// <summary>
        /// Unlike `GetHistItems`, column 3 is read as a long tick count. The caller decides through
        /// `closeConnection` whether `_conn` stays open for later calls.
        /// </summary>
        public List<HistoryEngItem> GetHistoryEngItem(string tableName, DateTime start, DateTime end, bool closeConnection, bool setToLocalTime)
        {
            var items = new List<HistoryEngItem>();

            if (_conn == null)
            {
                OpenConnection(_connectionString, dataSource);
            }

            if (_conn != null)
            {
                lock (connectionLock)
                {
                    OpenConnection(_connectionString, dataSource);

                    if (!IsConnectionOpen())
                    {
                        Thread.Sleep(1000);
                    }

                    if (IsConnectionOpen())
                    {
                        foreach (var tmp in ReadHistory(tableName, start, end, false, false))
                        {
                            HistoryEngItem h = new HistoryEngItem();
                            h.Value = tmp[1].ToString();
                            h.Quality = (int)tmp[2];
                            // `new DateTime(ticks)` has Kind Unspecified, which `ToLocalTime`
                            // treats as UTC. For example, 12:00 read on a UTC+2 machine becomes
                            // 14:00, adding 72,000,000,000 ticks.
                            DateTime tempTimestamp = new DateTime((long)tmp[3]);

                            if (setToLocalTime)
                                tempTimestamp = tempTimestamp.ToLocalTime();

                            h.Timestamp = tempTimestamp.Ticks;

                            items.Add(h);
                        }

                        if (closeConnection)
                        {
                            _conn.Close();
                            _conn.Dispose();
                        }
                    }
                }
            }

            return items;
        }
        /// <summary>
        /// Does not open the connection itself; `_conn` must already be open, as
        /// `GetFirstHistoricDate` arranges. It returns default(DateTime), year 1, when the name is
        /// rejected, `_conn` is null, the table is empty, the value does not parse, or an error is
        /// logged.
        /// </summary>
        public DateTime ReadFirstHistoricDate(string tableName)
        {
            DateTime toReturn = new DateTime();

            if (!IsSafeTableName(tableName))
            {
                return toReturn;
            }

            IDbCommand command = null;
            IDataReader reader = null;

            try
            {
                if (_conn != null)
                {
                    lock (connectionLock)
                    {
                        command = _conn.CreateCommand();

                        string query = null;
                        // Every branch takes the smallest `ts`. MySQL, PostgreSQL and ODBC sources
                        // use LIMIT. Oracle sorts in a subquery because `rownum` is assigned
                        // before an outer ORDER BY would apply. Any other source uses SQL Server's
                        // TOP.
                        if (dataSource == "PostgresSQL")
                            query = string.Format("SELECT ts FROM {0} ORDER BY ts limit 1;", tableName);
                        else if (dataSource == "System.Data.Odbc")
                            query = string.Format("SELECT ts FROM {0} ORDER BY ts limit 1;", tableName);
                        else if (dataSource == "MySQL")
                        {
                            query = string.Format("SELECT ts FROM {0} ORDER BY ts limit 1;", tableName);
                        }
                        else if (dataSource == "Oracle.ManagedDataAccess.Client")
                        {
                            query = string.Format("SELECT ts FROM (SELECT ts FROM {0} ORDER BY ts) WHERE rownum = 1", tableName);
                        }
                        else
                        {
                            query = string.Format("SELECT TOP 1 ts FROM {0} ORDER BY ts", tableName);
                        }

                        command.CommandText = query;
                        reader = command.ExecuteReader();

                        decimal tmpTimestamp = 0;
                        if (reader.Read())
                        {
                            // `ts` is read as a decimal holding ticks. Its text goes through
                            // `long.TryParse`, so a value printed with a fractional part such as
                            // "123.0" fails to parse and the default date is kept.
                            tmpTimestamp = reader.GetDecimal(0);

                            long tmpTimestampInt = 0;
                            if (long.TryParse(tmpTimestamp.ToString(), out tmpTimestampInt))
                            {
                                toReturn = new DateTime(tmpTimestampInt);
                                // The tick value has Kind Unspecified, so this conversion treats
                                // it as UTC.
                                toReturn = toReturn.ToLocalTime();
                            }
                        }

                        reader.Close();
                        reader.Dispose();
                        reader = null;

                        command.Dispose();
                        command = null;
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

                if (command != null)
                {
                    command.Dispose();
                    command = null;
                }
            }

            return toReturn;
        }

        /// <summary>
        /// Opens and waits outside the lock, then relies on `ReadFirstHistoricDate` to take it. The
        /// connection is left open afterwards.
        /// </summary>
        public DateTime GetFirstHistoricDate(string tableName)
        {
            OpenConnection(_connectionString, dataSource);

            if (!IsConnectionOpen())
            {
                Thread.Sleep(1000);
            }

            if (IsConnectionOpen())
            {
                return ReadFirstHistoricDate(tableName);
            }

            return new DateTime();
        }

        private static bool IsSafeTableName(string tableName)
        {
            // A null or empty name fails before the regex runs.
            return !string.IsNullOrEmpty(tableName) && TableNamePattern.IsMatch(tableName);
        }

        #endregion
    }
}
