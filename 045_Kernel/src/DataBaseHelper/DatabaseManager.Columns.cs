/*
 * Adds and drops table columns with ALTER TABLE, reads a table's column names in a way that
 * depends on the provider, and offers small static helpers for table names and connection
 * suffixes. CreateColumn and DeleteColumn follow the same path: open the connection, wait once if
 * it is not open, confirm the table exists, check the column through GetColumnNames, then take
 * connectionLock and run the command up to three times. Errors go to Logger_HandleError instead of
 * reaching callers, so callers learn the outcome only from the returned code. Close disposes the
 * shared _conn and sets it to null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using Npgsql;


namespace Kernel.DataBaseHelper
{
    public partial class DatabaseManager
    {
        /// <summary>
        /// Returns Int32.MinValue on failure (connection still closed, table missing, null
        /// connection, or all three attempts failing), 0 when the column already exists, and
        /// otherwise the value ExecuteNonQuery returns.
        /// </summary>
        public int CreateColumn(string tableName, string columnName, string dataType)
        {
            // Int32.MinValue keeps failure apart from 0 ("already present") and from any count the
            // provider returns.
            int ret = Int32.MinValue;

            try
            {
                OpenConnection(_connectionString, dataSource);

                if (!IsConnectionOpen())
                {
                    // A single one-second pause gives the connection a second chance; the check
                    // below then decides whether to give up.
                    System.Threading.Thread.Sleep(1000);
                }

                if (!IsConnectionOpen())
                {
                    return ret;
                }

                if (!CheckTableExists(tableName))
                    return ret;

                // The match ignores case, so asking for "TEMP" when "Temp" exists returns 0
                // without running ALTER TABLE.
                if (GetColumnNames(tableName).Contains(columnName, StringComparer.InvariantCultureIgnoreCase))
                {
                    return 0;
                }

                if (_conn == null)
                    return ret;

                object obj = connectionLock;
                bool lockTaken = false;
                try
                {
                    // Passing lockTaken by ref lets the finally block release the monitor only if
                    // Enter actually acquired it.
                    System.Threading.Monitor.Enter(obj, ref lockTaken);

                    using IDbCommand cmd = _conn.CreateCommand();

                    // For example, table "Log", column "Value" and type "FLOAT" give "ALTER TABLE
                    // Log ADD Value FLOAT;"; the Oracle provider gets no trailing semicolon,
                    // because Oracle rejects statements that end with one.
                    cmd.CommandText =
                            "ALTER TABLE " +
                            tableName +
                            " ADD " +
                            columnName +
                            " " +
                            dataType +
                            (dataSource == "Oracle.ManagedDataAccess.Client" ? "" : ";");

                    // Attempts 1 and 2 log a warning and wait 500 ms before retrying; a failure on
                    // attempt 3 is rethrown.
                    for (int i = 1; i <= 3; i++)
                    {
                        try
                        {
                            ret = cmd.ExecuteNonQuery();
                            break;
                        }
                        catch (System.Exception)
                        {
                            if (i != 3)
                            {
                                RuntimeLogger_HandleLog(String.Format(
                                    "Couldn't create column on {0} Attempt:{1}",
                                    tableName,
                                    i),
                                    ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning,
                                    Messages.RuntimeSource.System);

                                System.Threading.Thread.Sleep(500);
                            }
                            else
                            {
                                // The rethrow lands in the outer catch, which logs it, and ret is
                                // still Int32.MinValue when it is returned.
                                throw;
                            }
                        }
                    }
                }
                finally
                {
                    if (lockTaken)
                        System.Threading.Monitor.Exit(obj);
                }


            }
            catch (System.Exception excep)
            {
                Logger_HandleError(excep);
            }

            return ret;
        }

        /// <summary>
        /// Returns -1 on failure, 0 when the column does not exist, and otherwise the value
        /// ExecuteNonQuery returns.
        /// </summary>
        public int DeleteColumn(string tableName, string columnName)
        {
            int result = -1;

            try
            {
                OpenConnection(_connectionString, dataSource);

                if (!IsConnectionOpen())
                {
                    System.Threading.Thread.Sleep(1000);
                }

                if (!IsConnectionOpen())
                {
                    return result;
                }

                if (!CheckTableExists(tableName))
                    return result;

                //verify that the column exists.
                List<string> columns = GetColumnNames(tableName);
                bool found = false;

                foreach (string column in columns)
                {
                    // Matching ignores case, and the name is then replaced by the spelling the
                    // schema reports, so "value" becomes "Value" in the DROP statement.
                    if (column.ToLower() == columnName.ToLower())
                    {
                        columnName = column;
                        found = true;
                        break;
                    }
                }

                if (!found)
                    return 0;

                if (_conn == null)
                    return result;

                var lockObject = connectionLock;
                var lockTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(lockObject, ref lockTaken);

                    using IDbCommand cmd = _conn.CreateCommand();
                    // For example, "ALTER TABLE Log DROP COLUMN Value;", or the same text without
                    // the semicolon when IsOracle is true.
                    cmd.CommandText =
                            "ALTER TABLE " +
                            tableName +
                            " DROP COLUMN " +
                            columnName +
                            (IsOracle ? "" : ";");

                    for (int s = 1; s <= 3; s++)
                    {
                        try
                        {
                            result = cmd.ExecuteNonQuery();
                            break;
                        }
                        catch (System.Exception)
                        {
                            // Unlike CreateColumn, the warning is logged on every failed attempt,
                            // including the third, before that attempt rethrows.
                            RuntimeLogger_HandleLog(String.Format(
                               "Couldn't drop column on {0} Attempt:{1}",
                               tableName,
                               s),
                               ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning,
                               Messages.RuntimeSource.System);
                            if (s != 3)
                            {
                                System.Threading.Thread.Sleep(500);
                            }
                            else
                            {
                                throw;
                            }
                        }
                    }
                }
                finally
                {
                    if (lockTaken)
                        System.Threading.Monitor.Exit(lockObject);
                }
            }
            catch (System.Exception excep)
            {
                Logger_HandleError(excep);
            }

            return result;
        }

        /// <summary>
        /// Returns an empty list when _conn is null or when reading fails, so an empty result can
        /// mean either an unknown table or an error.
        /// </summary>
        private List<string> GetColumnNames(string tableName)
        {
            List<string> columns = new List<string>();
            try
            {
                if (_conn != null)
                {
                    // Holding connectionLock here keeps the schema query from running on the
                    // shared connection while CreateColumn or DeleteColumn hold it.
                    lock (connectionLock)
                    {
                        if (_conn is OleDbConnection oleDbCon)
                        {
                            // The OleDb restriction array is ordered catalog, schema, table,
                            // column, so only the third slot filters, by table name.
                            DataTable dt = oleDbCon.GetOleDbSchemaTable(OleDbSchemaGuid.Columns,
                                    new object[] { null, null, tableName, null });
                            if (dt != null)
                            {
                                foreach (DataRow row in dt.Rows)
                                {
                                    if (row["Column_Name"] != null)
                                    {
                                        columns.Add(row["Column_Name"].ToString());
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Compares dataSource with the ODBC namespace string
                            // "System.Data.Odbc".
                            bool isOdbc = dataSource == typeof(System.Data.Odbc.OdbcConnection).Namespace;
                            // Doubling single quotes lets the name sit inside a SQL string
                            // literal, so "O'Hara" becomes "O''Hara"; a null name stays null.
                            string escapedTableName = tableName?.Replace("'", "''");

                            using IDbCommand cmd = _conn.CreateCommand();
                            if (dataSource == "Oracle.ManagedDataAccess.Client")
                            {
                                cmd.CommandText = string.Format("SELECT column_name FROM user_tab_cols WHERE UPPER(table_name) = UPPER ('{0}')", escapedTableName);
                            }
                            else if (isOdbc || dataSource == "MySQL")
                            {
                                // LIMIT 0 returns no rows, but the reader still carries the
                                // result's schema, and the column names are read from that schema.
                                cmd.CommandText = string.Format("SELECT * FROM {0} LIMIT 0", tableName);
                            }
                            else
                            {
                                cmd.CommandText = string.Format("SELECT column_name FROM INFORMATION_SCHEMA.COLUMNS WHERE LOWER(TABLE_NAME) = LOWER('{0}')", escapedTableName);
                            }

                            using IDataReader reader = cmd.ExecuteReader();
                            if (isOdbc || dataSource == "MySQL")
                            {
                                // GetSchemaTable has one row per result column, and its
                                // "ColumnName" field holds that column's name.
                                DataTable s = reader.GetSchemaTable();
                                if (s != null)
                                {
                                    int v = s.Rows.Count;
                                    for (int w = 0; w < v; w++)
                                    {
                                        columns.Add(s.Rows[w]["ColumnName"].ToString());
                                    }
                                }
                            }
                            else
                            {
                                // Oracle and INFORMATION_SCHEMA queries return one column_name per
                                // row, read from ordinal 0.
                                while (reader.Read())
                                {
                                    columns.Add(reader.GetString(0));
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception excep)
            {
                Logger_HandleError(excep);
            }

            return columns;
        }

        /// <summary>
        /// Returns true only when the name matches the ValidPathSintax pattern.
        /// </summary>
        public static bool ValidateTableName(string tableName)
        {
            if (!Kernel.Helpers.RegularExpressions.ValidPathSintax.IsMatch(tableName))
                return false;

            return true;
        }

        public static string TagNameToTableName(string tagName)
        {
            return tagName.Replace(" ", "").Replace('.', '_').Replace('[', '_').Replace(']', '_').Replace(',', '_');
        }

        /// <summary>
        /// Does nothing when there is no connection, and any exception during close or dispose is
        /// swallowed.
        /// </summary>
        public void Close()
        {
            if (_conn == null)
                return;

            try
            {
                switch (_conn)
                {
                    case NpgsqlConnection:
                        // Clearing the Npgsql pool for this connection makes Close release the
                        // pooled physical connections instead of returning them to the pool.
                        NpgsqlConnection.ClearPool(_conn as NpgsqlConnection);
                        _conn.Close();
                        _conn.Dispose();
                        _conn = null;
                        break;
                    default:
                        _conn.Close();
                        _conn.Dispose();
                        _conn = null;
                        break;
                }
            }
            catch { }
        }

        /// <summary>
        /// Looks up the suffix for this instance's DatabaseConnection.
        /// </summary>
        public string GetSuffix()
        {
            return GetSuffixDatabaseConnection(DatabaseConnection);
        }

        public string GetSuffix(string connection)
        {
            return GetSuffixDatabaseConnection(connection);
        }

        /// <summary>
        /// Scans the configured connection names for an exact, case-sensitive match and returns the
        /// fifth value (index 4) stored for it, or an empty string when no name matches.
        /// </summary>
        public static string GetSuffixDatabaseConnection(string connection)
        {
            foreach (string p in ConfigSuite.ProjectSettings.ProjectSettingsHandler.DataBaseConnections.Keys)
            {
                if (p == connection)
                {
                    if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.DataBaseConnections.TryGetValue(p, out List<string> values))
                    {
                        return values[4];
                    }
                }
            }

            return "";
        }

    }
}
