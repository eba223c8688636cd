/*
 * Runs SQL against the manager's shared connection in three ways: deleting rows older than a tick
 * value, running a scalar query and returning its text, and checking whether a table has a given
 * column. The first two call OpenConnection and, if the connection is still closed, sleep one
 * second and check once more without reopening. Every database call happens while connectionLock
 * is held, and each command is disposed inside that lock. Failures are logged or swallowed and
 * turned into a default return value instead of being thrown.
 */
using Kernel.Helpers;
using System;
using System.Data;
using System.Data.Odbc;
using System.Data.OleDb;
using Kernel.Messages;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace Kernel.DataBaseHelper
{
    public partial class DatabaseManager
    {
        /// <summary>
        /// Returns the number of rows deleted. It returns -1 if the connection is still closed
        /// after the wait or if an exception was logged. The comparison is strict: with timestamp
        /// 1000, a row with ticks 999 is removed and a row with ticks 1000 is kept.
        /// </summary>
        public int RemoveGoalHistoryByTimestamp(string tableName, long timestamp)
        {
            var result = -1;
            try
            {

                OpenConnection(_connectionString, dataSource);
                // This is only a pause. The second IsConnectionOpen check below decides whether
                // anything runs, and OpenConnection is not called again.
                if (!IsConnectionOpen())
                    System.Threading.Thread.Sleep(1000);

                if (IsConnectionOpen() && _conn != null)
                {
                    // Passing lockTaken by ref to Monitor.Enter means the finally block calls Exit
                    // only when the lock was actually acquired.
                    bool lockTaken = false;
                    // The lock is the manager's connection lock, so every call on its connection is
                    // serialized.
                    var lockObject = connectionLock;
                    try
                    {
                        System.Threading.Monitor.Enter(lockObject, ref lockTaken);

                        var cmd = _conn.CreateCommand();
                        var cmd_query = $"DELETE FROM {tableName} WHERE ticks < {timestamp} ";
                        cmd.CommandText = cmd_query;
                        result = cmd.ExecuteNonQuery();
                        cmd.Dispose();
                    }
                    finally
                    {
                        if (lockTaken)
                            System.Threading.Monitor.Exit(lockObject);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from opening, locking or executing are swallowed here, so result stays -1
                // unless ExecuteNonQuery completed.
                Logger.Log(MessageSeverity.Error, ex);
            }

            return result;
        }

        /// <summary>
        /// Returns the first column of the first row as a string. It returns an empty string when
        /// there are no rows, when the connection never opened, or when an error was logged.
        /// </summary>
        public string ExecuteQuery(
            string query,
            RuntimeSource runtimeSource)
        {
            object returnValue = null;

            try
            {
                OpenConnection(_connectionString, dataSource);
                if (!IsConnectionOpen())
                    System.Threading.Thread.Sleep(1000);

                if (IsConnectionOpen() && _conn != null)
                {
                    bool lockTaken = false;
                    var lockObject = connectionLock;
                    try
                    {
                        System.Threading.Monitor.Enter(lockObject, ref lockTaken);

                        var cmd = _conn.CreateCommand();
                        cmd.CommandText = query;
                        returnValue = cmd.ExecuteScalar();
                        cmd.Dispose();
                    }
                    finally
                    {
                        if (lockTaken)
                            System.Threading.Monitor.Exit(lockObject);
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike the delete method, errors go to the runtime logger tagged with the
                // caller's runtimeSource.
                RuntimeLogger.Log(MessageSeverity.Error, runtimeSource, ex);
            }

            // A null here covers no result row, a closed connection and an exception alike, so
            // callers cannot tell these cases apart from an empty value.
            if (returnValue != null)
                return returnValue.ToString();
            return "";
        }



        /// <summary>
        /// Matches the column name without regard to case. Unlike the methods above, this one never
        /// opens the connection and relies on whatever state _conn is already in.
        /// </summary>
        public bool CheckColumnExists(string tableName, string columnName)
        {
            bool retVal = false;
            try
            {
                // With no connection object at all, the column is reported as present.
                if (_conn == null)
                    return true;
                bool found = false;
                bool lockTaken = false;
                var lockObject = connectionLock;
                try
                {
                    System.Threading.Monitor.Enter(lockObject, ref lockTaken);

                    // For OLE DB, the schema table is filtered by table name, which is the third
                    // restriction. Its rows are then scanned for a matching Column_Name.
                    OleDbConnection oleDbConnection = _conn as OleDbConnection;
                    if (oleDbConnection != null)
                    {
                        DataTable table = oleDbConnection.GetOleDbSchemaTable(
                            OleDbSchemaGuid.Columns,
                            new object[] { null, null, tableName, null });

                        if (table != null)
                        {
                            foreach (DataRow row in table.Rows)
                            {
                                if (row["Column_Name"] is null) continue;
                                if (row["Column_Name"].ToString().ToLower() == columnName.ToLower())
                                {
                                    found = true;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        IDbCommand command = _conn.CreateCommand();
                        // For ODBC, a query that returns no rows still exposes the table's column
                        // layout through GetSchemaTable.
                        bool isOdbc = command is OdbcCommand;
                        if (isOdbc)
                        {
                            command.CommandText = $"SELECT * FROM {tableName} LIMIT 0";
                        }
                        else if (dataSource == "Oracle.ManagedDataAccess.Client")
                        {
                            // For the Oracle provider, only the current user's tables are
                            // searched, and both sides are lowercased in SQL.
                            command.CommandText = "SELECT 1 FROM USER_TAB_COLUMNS WHERE LOWER(TABLE_NAME) = LOWER(:tableName) AND LOWER(COLUMN_NAME) = LOWER(:columnName)";
                            AddQueryParameter(command, ":tableName", tableName);
                            AddQueryParameter(command, ":columnName", columnName);
                        }
                        else
                        {
                            // For other providers, the parameter values are lowercased in C#, so
                            // they compare against LOWER of the stored names.
                            command.CommandText = "SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE LOWER(TABLE_NAME) = @tableName AND LOWER(COLUMN_NAME) = @columnName";
                            AddQueryParameter(command, "@tableName", tableName.ToLower());
                            AddQueryParameter(command, "@columnName", columnName.ToLower());
                        }

                        if (isOdbc)
                        {
                            // The reader is closed before the command is disposed.
                            DataTable table;
                            using (IDataReader reader = command.ExecuteReader())
                                table = reader.GetSchemaTable();
                            command.Dispose();
                            if (table != null)
                            {
                                for (int i = 0; i < table.Rows.Count; i++)
                                {
                                    if (table.Rows[i]["ColumnName"].ToString().ToLower() == columnName.ToLower())
                                    {
                                        found = true;
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            var returnValue = command.ExecuteScalar();
                            command.Dispose();
                            // SELECT 1 yields 1 when a matching row exists and null when none
                            // does.
                            found = returnValue != null;
                        }
                    }
                }
                finally
                {
                    if (lockTaken)
                        System.Threading.Monitor.Exit(lockObject);
                }

                // Returning from inside the try still runs the finally block, so the lock is
                // released first.
                return found;
            }
            catch
            {
                // Any exception, including one thrown while querying, makes the method report the
                // column as missing.
                retVal = false;
            }
            return retVal;
        }

        private static void AddQueryParameter(IDbCommand command, string name, object value)
        {
            IDbDataParameter parameter = command.CreateParameter();
            parameter.ParameterName = name;
            // A null value is stored as DBNull.Value, the ADO.NET marker for SQL NULL.
            parameter.Value = value ?? DBNull.Value;
            command.Parameters.Add(parameter);
        }
    }
}
