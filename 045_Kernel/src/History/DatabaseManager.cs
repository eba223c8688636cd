/*
 * Stores and reads tag history through one ADO.NET connection, using tables whose rows hold an
 * integer id, a text value, an integer quality and a ts column of DateTime ticks. The constructor
 * takes a named entry from the project settings and keeps its connection string and provider, and
 * OpenConnection turns these into the open connection in the shared connection field that every
 * query uses. DropTable, GetLastId, GetFirstHistoricDate and the two history-item readers open it
 * themselves; InsertItem gets it open through GetLastId; CreateTable, Read, ReadFirstHistoricDate,
 * RemoveItemByTimestamp and GetTables expect it to be open already. DropTable and the history-item
 * readers close and dispose it when they finish, and the placeholder syntax for bound values
 * depends on the provider.
 */
using ConfigSuite.ProjectSettings;
using Kernel.DataBaseHelper;
using Kernel.Helpers;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Severity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace Kernel.History
{
    /// <summary>
    /// Holds one connection at a time, so two operations on the same instance share it and one that
    /// closes it ends it for the other.
    /// </summary>
    public class DatabaseManager
    {
        #region Private Members
        /// <summary>
        /// The only connection every query method uses; OpenConnection replaces it whenever it is
        /// not in the Open state.
        /// </summary>
        private IDbConnection connection = null;        // connection to the database
        private TimeoutCounter timeoutCounter = null;   // timeout counter (10 seconds)
        /// <summary>
        /// Passed to the TimeoutCounter, which is built from it only once, on the first call to
        /// OpenConnection that gets past the early returns.
        /// </summary>
        private int timeoutValue = 10;
        /// <summary>
        /// When false, OpenConnection reuses a connection that is already open instead of building
        /// a new one.
        /// </summary>
        private bool timeout = false;
        private string connString = "";
        private string provider = "";
        private string type = "";

        public bool _isUndoRedo = false;

        private bool uiDBExists = false;
        #endregion

        #region Constructor

        /// <summary>
        /// Looks up the entry whose key equals conn and copies its list positions into fields: 0
        /// connection string, 1 type, 2 provider, 3 a boolean text; a missing position gives "". If
        /// no key matches, every field stays "" and later calls that test the connection string
        /// return early.
        /// </summary>
        public DatabaseManager(string conn)
        {
            foreach (string key in ProjectSettingsHandler.DataBaseConnections.Keys)
            {
                if (ProjectSettingsHandler.DataBaseConnections.TryGetValue(key, out List<string> value))
                {
                    // Equals is ordinal and case-sensitive, so "Main" does not match a key "main";
                    // conn must not be null or this throws.
                    if (conn.Equals(key))
                    {
                        connString = value.Count > 0 ? value[0] : "";
                        type = value.Count > 1 ? value[1] : "";
                        provider = value.Count > 2 ? value[2] : "";

                        string result = value.Count > 3 ? value[3] : "";

                        // TryParse sets uiDBExists to false when the text is missing or is not
                        // "true"/"false" (case-insensitive).
                        bool.TryParse(result, out uiDBExists);
                        break;
                    }
                }
            }
        }

        #endregion

        #region Public Methods

        #region dbConnection

        /// <summary>
        /// Opens connection to DB using the conn provided
        /// </summary>
        /// <returns>Returns true if successful</returns>
        public bool OpenConnection(string _connString, string providerName)
        {
            bool success = false;

            // An empty connection string fails at once and never touches the existing connection.
            if (string.IsNullOrEmpty(_connString))
            {
                return false;
            }

            // the connection is already open
            if (OpenOrClosed())
            {
                // Reuses the open connection as long as the timeout flag is false, so repeated
                // calls cost nothing once connected.
                if (!timeout)
                {
                    return true;
                }
            }

            // Create timeout counter
            if (timeoutCounter == null)
            {
                timeoutCounter = new TimeoutCounter(timeoutValue, false);
            }

            // Once the counter reports a timeout, no new connection is attempted and every call
            // returns false from here.
            if (timeoutCounter.IsTimedOut)
            {
                return false;
            }

            try
            {
                // try to establish the connection
                connection = DataProvider.GetDbConnection(providerName, _connString);

                // The factory may return null for an unknown provider name, which counts as
                // failure without an exception.
                if (connection != null)
                {
                    connection.Open();
                    timeout = false;

                    success = true;
                }
                else
                {
                    success = false;
                }

            }
            catch (Exception)
            { 
                // Open errors (bad credentials, unreachable server, unknown provider) are
                // swallowed here; the caller only sees false and nothing is logged.
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Determines if the connection state is open
        /// </summary>
        /// <returns>True if the connection state is open</returns>
        private bool OpenOrClosed()
        {
            // A null connection counts as not open, so the first OpenConnection always builds one.
            if (connection != null)
            {
                return connection.State == ConnectionState.Open;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region Table Creation / Removal

        /// <summary>
        /// Retrieves a list of table names by the provider
        /// </summary>
        /// <returns>string array of table names</returns>

        public string[] GetTables(string provider)
        {

            string[] tableNames = new string[0];

            // Does not open the connection itself; with a null or unopened connection this test
            // fails or GetSchema throws, and the result is an empty array.
            if (!(this.connection is DbConnection))
            {
                return new string[0];
            }

            try
            {
                DataTable dt;
                string[] restrictions = null;

                // The provider parameter hides the field of the same name, so the caller's string,
                // not the configured one, picks the restriction set; null leaves restrictions null
                // and GetSchema applies no filter.
                if (provider != null)
                {
                    switch (provider)
                    {
                        case "Odbc":
                        case "PostgresSQL":
                        case "System.Data.Odbc":
                            // Three null restrictions filter nothing, so every entry in the Tables
                            // collection is returned.
                            restrictions = new string[3];
                            break;

                        case "MySQL":
                            // Restricts to the current database name in the second position so
                            // tables of other databases are left out.
                            restrictions = new string[] { null, this.connection.Database, null, "BASE TABLE" };
                            break;

                        case "SqlClient":
                        case "System.Data.SqlClient":
                            // The fourth restriction keeps only base tables, leaving views out.
                            restrictions = new string[] { null, null, null, "BASE TABLE" };
                            break;

                        case "OracleClient":
                        case "System.Data.OracleClient":
                            // Two null restrictions (owner and table name) filter nothing.
                            restrictions = new string[2];
                            break;

                        default: // "OleDb" and all others
                            // OLE DB marks ordinary tables with the type "TABLE" in the fourth
                            // restriction.
                            restrictions = new string[] { null, null, null, "TABLE" };
                            break;
                    }
                }

                // Each row's TABLE_NAME is cast to string; a DBNull name throws, so the catch
                // below logs it and returns an empty array rather than a partial one.
                dt = ((DbConnection)this.connection).GetSchema("Tables", restrictions);

                // allocate an array 
                tableNames = new string[dt.Rows.Count];

                // count tables
                int i = 0;
                // copy table names into array				
                for (; i < dt.Rows.Count; i++)
                {
                    // Fill the table names 
                    tableNames[i] = (string)dt.Rows[i]["TABLE_NAME"];
                }
            }
            catch (System.Exception e)
            {
                Logger.Log(Severity.Error, e);
                tableNames = new string[0];
            }

            return tableNames;
        }


        /// <summary>
        /// Drops the measurement table from the database
        /// </summary>
        public void DropTable(string tableName)
        {
            // Returns only when both settings are empty; if only the connection string is empty,
            // OpenConnection returns false and the method also stops.
            if (string.IsNullOrEmpty(connString) && string.IsNullOrEmpty(provider))
            {
                return;
            }

            if (!this.OpenConnection(connString, provider))
            {
                return;
            }

            try
            {
                IDbCommand command = this.connection.CreateCommand();
                // The table name is placed into the statement text as is, because identifiers
                // cannot be bound as parameters; callers must pass a valid table name.
                string cmd = string.Format("DROP TABLE {0}", tableName);
                command.CommandText = cmd;
                command.ExecuteNonQuery();
                command.Dispose();
            }
            catch (System.Exception e)
            {
                Logger.Log(Severity.Error, e);
            }

            // The connection is closed after the drop whether or not it succeeded, so the next
            // call goes through OpenConnection again.
            this.connection.Close();
            this.connection.Dispose();
        }


        /// <summary>
        /// Creates a new Table to hold the Measurements
        /// </summary>
        /// <returns></returns>
        public int CreateTable(string tableName)
        {
            // Stays -1 when the command throws, for example because the connection was never
            // opened and is still null.
            int result = -1;

            try
            {
                IDbCommand command = this.connection.CreateCommand();
                // Column order here (id, tagValue, quality, ts) is the order Read depends on when
                // it reads by position from SELECT *.
                string command_string = string.Format("CREATE TABLE {0} (id INTEGER PRIMARY KEY, tagValue CHAR(255), quality INTEGER, ts DECIMAL)", tableName);
                command.CommandText = command_string;
                result = command.ExecuteNonQuery();
                command.Dispose();
            }
            catch (System.Exception ex)
            {
                Logger.Log(Severity.Error, ex);
            }
            return result;
        }

        #endregion

        #region Transaction Methods

        /// <summary>
        /// Determines the id of the last record in the Measurements table
        /// </summary>
        /// <returns>-1 on error, the id of the last record otherwise</returns>
        public int GetLastId(string tableName)
        {
            int lastId = -1;
            IDbCommand command = null;
            IDataReader reader = null;

            // Unlike InsertItem's own steps, this opens the connection if needed and leaves it
            // open afterwards, which InsertItem relies on.
            if (string.IsNullOrEmpty(connString) && string.IsNullOrEmpty(provider))
            {
                return lastId;
            }

            if (!this.OpenConnection(connString, provider))
            {
                return lastId;
            }

            try
            {
                // Allocate Command
                command = this.connection.CreateCommand();
                // max(id) gives one row even for an empty table, with a NULL value.
                string selectSQL = string.Format("SELECT max(id) FROM {0}", tableName);
                command.CommandText = selectSQL;

                // execute command
                reader = command.ExecuteReader();
                if (reader.Read())
                {
                    object obj = reader.GetValue(0);
                    // An empty table gives DBNull, so lastId stays -1 and InsertItem starts
                    // numbering at 0.
                    if (!(obj is DBNull))
                    {
                        // If the text does not parse, TryParse sets lastId to 0, not -1; a maximum
                        // of 41 gives 41, and InsertItem then uses 42.
                        int.TryParse(obj.ToString(), out lastId);
                    }
                }

                reader.Close();

                reader.Dispose();
                command.Dispose();
            }
            catch (System.Exception ex)
            {
                Logger.Log(Severity.Error, ex);
            }
            finally
            {
                // Cleanup
                if (reader != null)
                {
                    // Runs on the exception path too, releasing the reader and command that the
                    // try block did not reach.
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

            return lastId;
        }

        /// <summary>
        /// Retrieves all the history objects within a data range.
        /// </summary>
        /// <param name="start">The start date of the range</param>
        /// <param name="end">The end date of the range</param>
        /// <returns>a list of chart objects</returns>
        public List<HistoryItem> GetHistItems(string tableName, DateTime start, DateTime end)
        {
            // The list of chart values to return.
            List<HistoryItem> items = new List<HistoryItem>();

            // If the open fails, the empty list is returned with no error logged.
            if (this.OpenConnection(connString, provider))
            {
                // Read all charts with a timestamp in the range.
                List<object[]> values = Read(tableName, start, end, true);

                // Convert each array into an ChartObject.
                foreach (object[] value in values)
                {
                    HistoryItem item = new HistoryItem();
                    item.Value = value[1].ToString();
                    // Position 2 holds a boxed int from Read and position 3 a DateTime, because
                    // tsAsDate is true; the casts depend on that.
                    item.Quality = (int)value[2];
                    item.Timestamp = (DateTime)value[3];
                    items.Add(item);
                }


                // Close the connection.
                this.connection.Close();
                // The connection is closed after every read, so each call to this method opens a
                // new one.
                this.connection.Dispose();
            }

            return items;
        }

        public List<HistoryEngItem> GetHistoryEngItem(string tableName, DateTime start, DateTime end)
        {
            List<HistoryEngItem> HisEngItems = new List<HistoryEngItem>();

            // Same sequence as GetHistItems, but keeps the ts value as raw ticks instead of a
            // DateTime.
            if (this.OpenConnection(connString, provider))
            {
                // Read all charts with a timestamp in the range.
                List<object[]> values = Read(tableName, start, end, false);

                // Convert each array into an ChartObject.
                foreach (object[] value in values)
                {
                    HistoryEngItem item = new HistoryEngItem();
                    item.Value = value[1].ToString();
                    item.Quality = (int)value[2];
                    // Read stored the ticks as a boxed long when tsAsDate is false, so this
                    // unboxing cast matches.
                    item.Timestamp = (long)value[3];
                    HisEngItems.Add(item);
                }


                // Close the connection.
                this.connection.Close();
                this.connection.Dispose();
            }

            return HisEngItems;
        }


        /// <summary>
        /// Reads values from the database based on optional criteria. Return 
        /// all the values if no criteria supplied.
        /// </summary>
        /// <param name="start">The start date or null</param>
        /// <param name="end">The end date or null</param>
        /// <returns>The list of values using the criteria</returns>
        public List<object[]> Read(string tableName, DateTime? start, DateTime? end, bool tsAsDate)
        {
            // Variables
            IDbCommand command = null;
            IDataReader reader = null;
            // Filled row by row; if an error stops the loop, the rows already read are still
            // returned after the error is logged.
            List<object[]> values = new List<object[]>();
            try
            {
                // Create Command.
                command = this.connection.CreateCommand();
                // Needs an already open connection; with no start and no end every row of the
                // table is returned.
                string sql = string.Format("SELECT * FROM {0}", tableName);
                
                // Check if criteria has been passed in.
                if (start != null || end != null)
                {
                    // With only a start this builds "SELECT * FROM t WHERE ts >= @startDate"; with
                    // both it appends " and ts <= @endDate".
                    sql = sql + " WHERE ";
                    if (start != null)
                    {
                        string startDate = GetParameterIndicator("startDate");
                        sql = sql + "ts >= " + startDate;
                        IDbDataParameter startParam = command.CreateParameter();
                        startParam.DbType = DbType.Decimal;
                        startParam.ParameterName = startDate;
                        // The bound value is the DateTime's ticks, matching how InsertItem stores
                        // ts, so the comparison runs on raw tick counts.
                        startParam.Value = ((DateTime)start).Ticks;
                        command.Parameters.Add(startParam);
                    }
                    if (end != null)
                    {
                        // For ODBC both placeholders are "?", which are bound by position, so
                        // adding the start parameter before the end parameter keeps them matched
                        // to the text.
                        if (start != null)
                        {
                            sql += " and ";
                        }
                        string endDate = GetParameterIndicator("endDate");
                        sql = sql + "ts <= " + endDate;
                        IDbDataParameter endParam = command.CreateParameter();
                        endParam.DbType = DbType.Decimal;
                        endParam.ParameterName = endDate;
                        endParam.Value = ((DateTime)end).Ticks;
                        command.Parameters.Add(endParam);
                    }
                }

                // Set SQL command.
                command.CommandText = sql;

                // Execute command.
                reader = command.ExecuteReader();
                // Columns are read by position 0 to 3, so the table must have the layout that
                // CreateTable builds.
                while (reader.Read())
                {
                    // Get values from reader.
                    int id = reader.GetInt32(0);
                    string tagValue = reader.GetString(1);
                    int quality = reader.GetInt32(2);
                    // A ts value that is not numeric makes GetDecimal throw, which ends the whole
                    // read through the catch.
                    decimal ticksDecimal = reader.GetDecimal(3);
                    long ticks;

                    // The decimal goes through text to become a long; if its text has a fraction
                    // part, such as "100.50", the parse fails and that row is silently skipped.
                    if (Int64.TryParse(ticksDecimal.ToString(), out ticks))
                    {
                        object[] chartValues = new object[4];

                        chartValues[0] = id;
                        chartValues[1] = tagValue;
                        chartValues[2] = quality;
                        // Decides the type at position 3: a DateTime built from the ticks, or the
                        // long itself.
                        if (tsAsDate)
                        {
                            chartValues[3] = new DateTime(ticks);
                        }
                        else
                        {
                            chartValues[3] = ticks;
                        }
                        values.Add(chartValues);
                    }
                }

                // Close reader.
                reader.Close();
                
                // Cleanup
                reader.Dispose();
                command.Dispose();
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so an error cannot be told apart from an
                // empty result.
                Logger.Log(Severity.Error, ex);
            }
            finally
            {
                // Cleanup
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
            return values;
        }

        /// <summary>
        /// Returns the first historic Date in the DB within each table
        /// </summary>
        /// <returns></returns>
        public DateTime ReadFirstHistoricDate(string tableName)
        {
            IDbCommand command = null;
            IDataReader reader = null;
            // Defaults to DateTime.MinValue (zero ticks), which is what the caller gets for an
            // empty table, a parse failure or an error.
            DateTime firstDate = new DateTime();

            try
            {
                // Create Command.
                command = this.connection.CreateCommand();
                // Sorting by ts in ascending order and taking one row gives the smallest stored
                // timestamp, the oldest entry.
                string sql = string.Format("SELECT TOP 1 ts FROM {0} ORDER BY ts", tableName);
                   
                // Set SQL command.
                command.CommandText = sql;

                // Execute command.
                reader = command.ExecuteReader();
                if (reader.Read())
                {
                    // Get values from reader.
                    decimal ticksDecimal = reader.GetDecimal(0);
                    long ticks;

                    // Same decimal-to-long text conversion as Read; a value that fails to parse
                    // leaves the default date.
                    if (Int64.TryParse(ticksDecimal.ToString(), out ticks))
                    {
                        firstDate = new DateTime(ticks);
                    }
                }

                // Close reader.
                reader.Close();

                // Cleanup
                reader.Dispose();
                command.Dispose();
            }
            catch (Exception ex)
            {
                Logger.Log(Severity.Error, ex);
            }
            finally
            {
                // Cleanup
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


            return firstDate;
        }

        /// <summary>
        /// Gets the first Date.
        /// </summary>
        /// <returns>The first Date</returns>
        public DateTime GetFirstHistoricDate(string tableName)
        {
            DateTime firstDate = new DateTime();

            // Opens the connection if needed and, unlike GetHistItems, leaves it open afterwards.
            if (this.OpenConnection(connString, provider))
            {
                firstDate = ReadFirstHistoricDate(tableName);
            }

            return firstDate;
        }


        /// <summary>
        /// Removes the values older than the given Timestamp
        /// </summary>
        /// <param name="timestamp">Timestamp before which the values are removed</param>
        /// <returns>The number of rows affected</returns>
        public int RemoveItemByTimestamp(string tableName, long timestamp)
        {
            int result = -1;
            try
            {
                // Create Command
                IDbCommand command = this.connection.CreateCommand();
                string timestampname = GetParameterIndicator("ts");
                // The comparison is strict, so a row whose ts equals the given ticks is kept;
                // passing DateTime.Now.AddDays(-7).Ticks removes everything older than seven days.
                string sql = string.Format("DELETE FROM {0} WHERE ts < {1}", tableName, timestampname);
                IDbDataParameter tsParameter = command.CreateParameter();
                tsParameter.DbType = DbType.Decimal;
                tsParameter.ParameterName = timestampname;
                // The timestamp must be DateTime ticks to match the values InsertItem stores; the
                // connection must already be open.
                tsParameter.Value = timestamp;
                command.Parameters.Add(tsParameter);
                command.CommandText = sql;
                result = command.ExecuteNonQuery();
                command.Dispose();
            }
            catch (Exception e)
            {
                Logger.Log(Severity.Error, e);
            }
            return result;
        }


        /// <summary>
        /// Inserts a new chart value into the database
        /// </summary>
        /// <param name="item">The value to insert</param>
        /// <returns>the number of rows affected</returns>
        public int InsertItem(string tableName, HistoryEngItem item)
        {
            int count = -1;

            IDbCommand command;

            // GetLastId opens the connection if needed and leaves it open, which the CreateCommand
            // call below needs; if it fails it returns -1, so the new id is 0.
            try
            {
                // Create connection?
                int id = GetLastId(tableName) + 1;

                // Create Command
                command = this.connection.CreateCommand();

                // The parameters are created in the same order their placeholders appear in the
                // INSERT, which matters for ODBC's positional "?" markers.
                IDbDataParameter idParameter = command.CreateParameter();
                idParameter.DbType = DbType.Int32;
                string idname = GetParameterIndicator("id");
                idParameter.ParameterName = idname;
                idParameter.Value = id;

                IDbDataParameter tagValueParameter = command.CreateParameter();
                tagValueParameter.DbType = DbType.String;
                string valuename = GetParameterIndicator("tagValue");
                tagValueParameter.ParameterName = valuename;

                IDbDataParameter qualityParameter = command.CreateParameter();
                qualityParameter.DbType = DbType.Int32;
                string qualityname = GetParameterIndicator("quality");
                qualityParameter.ParameterName = qualityname;

                IDbDataParameter tsParameter = command.CreateParameter();
                tsParameter.DbType = DbType.Decimal;
                string timestampname = GetParameterIndicator("ts");
                tsParameter.ParameterName = timestampname;

                // Only the table name is placed into the text; every value goes through a bound
                // parameter.
                string sql = "INSERT INTO " + tableName + " (id, tagValue, quality, ts) Values (" + idname + ", " + valuename + ", " + qualityname + ", " + timestampname + ");";
                command.CommandText = sql;
                // Values are assigned after CommandText is set; that is allowed because nothing is
                // sent until ExecuteNonQuery.
                command.Parameters.Add(idParameter);
                tagValueParameter.Value = item.Value;
                command.Parameters.Add(tagValueParameter);
                qualityParameter.Value = item.Quality;
                command.Parameters.Add(qualityParameter);
                // Stores the item's long tick count in the decimal ts column, which Read later
                // turns back into a long or a DateTime.
                tsParameter.Value = item.Timestamp;
                command.Parameters.Add(tsParameter);
                count = command.ExecuteNonQuery();
                command.Dispose();
            }
            catch (Exception e)
            {
                Logger.Log(Severity.Error, e);
            }

            return count;
        }

        /// <summary>
        /// Closes the connection
        /// </summary>
        public void Close()
        {
            // Setting the field to null after disposing makes a second Close do nothing and makes
            // OpenConnection build a new connection.
            if (connection != null)
            {
                connection.Close();
                connection.Dispose();
                connection = null;
            }
        }

        #endregion
        #endregion

        #region Private Methods

        /// <summary>
        /// Provides the Parameter Name value inside each query to insert from variables.
        /// </summary>
        /// <returns></returns>
        private string GetParameterIndicator(string parameter)
        {
            // The Oracle managed provider binds by name with a colon prefix, for example ":ts".
            if (this.provider == "Oracle.ManagedDataAccess.Client")
            {
                // Oracle .
                return (":" + parameter );
            }
            else if (this.provider == "System.Data.Odbc")
            {
                // ODBC uses unnamed positional markers, so the names are dropped and parameter
                // order is what matches values to markers.
                return ("?");
            }
            // Every other provider, SqlClient and OLE DB included, gets an "@" prefix, for example
            // "@startDate".
            return ("@" + parameter);
        }
        #endregion
    }
}
