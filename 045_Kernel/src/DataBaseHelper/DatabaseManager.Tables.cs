/*
 * Lists, drops and probes tables over the manager's shared connection. The parameterless
 * GetTables, DropTable and CheckTableExists first call OpenConnection, wait one second and check
 * once more if it is not open, then do their database work inside connectionLock. Table names
 * found to exist are cached in _dbCommand: CheckTableExists adds a name after a successful count
 * query and DropTable removes it. Errors become an empty array or false; GetTables and DropTable
 * also log them.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Text.RegularExpressions;
using System.Threading;

namespace Kernel.DataBaseHelper
{
    public partial class DatabaseManager
    {
        /// <summary>
        /// Passes dataSource as the provider name to the overload, and returns an empty array if
        /// the connection is still closed after the second check.
        /// </summary>
        public string[] GetTables()
        {
            OpenConnection(_connectionString, dataSource);
            if (!IsConnectionOpen())
            {
                Thread.Sleep(1000);
                if (!IsConnectionOpen())
                {
                    return new string[0];
                }
            }

            return GetTables(dataSource);
        }

        public string[] GetTables(string provider)
        {
            // Only a DbConnection exposes schema collections, so any other connection type yields
            // an empty array.
            if (!(_conn is DbConnection))
            {
                return new string[0];
            }

            try
            {
                // Locks on the manager's connection lock, so every call on the shared connection
                // is serialized.
                lock (connectionLock)
                {
                    string[] restrictions;
                    // Restriction arrays filter the Tables schema by position, for example
                    // catalog, schema, name, type. For MySQL that is any catalog, the current
                    // database, any name and type "BASE TABLE", which leaves views out. Unknown
                    // provider names fall through to the OLE DB filter with type "TABLE".
                    switch (provider)
                    {
                        case "Odbc":
                        case "System.Data.Odbc":
                        case "PostgresSQL":
                            restrictions = new string[3];
                            break;
                        case "MySQL":
                            restrictions = new string[] { null, _conn.Database, null, "BASE TABLE" };
                            break;
                        case "SqlClient":
                        case "System.Data.SqlClient":
                            restrictions = new string[] { null, null, null, "BASE TABLE" };
                            break;
                        case "OracleClient":
                        case "Oracle.ManagedDataAccess.Client":
                            restrictions = new string[2];
                            break;
                        case "OleDb":
                        case "System.Data.OleDb":
                        default:
                            restrictions = new string[] { null, null, null, "TABLE" };
                            break;
                    }

                    DataTable schema;
                    // OLE DB reads tables through its own schema rowset call, given the same
                    // restriction array.
                    if (_conn is OleDbConnection oleDbConnection)
                    {
                        schema = oleDbConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, restrictions);
                    }
                    else
                    {
                        schema = ((DbConnection)_conn).GetSchema("Tables", restrictions);
                    }

                    // The result has one entry per schema row, read from the TABLE_NAME column.
                    string[] tables = new string[schema.Rows.Count];
                    for (int i = 0; i < schema.Rows.Count; i++)
                    {
                        object value = schema.Rows[i]["TABLE_NAME"];
                        tables[i] = value?.ToString();
                    }

                    return tables;
                }
            }
            catch (Exception ex)
            {
                Logger_HandleError(ex);
                return new string[0];
            }
        }

        public void DropTable(string tableName)
        {
            // Returns without doing anything when there is neither a connection string nor a data
            // source.
            if (string.IsNullOrEmpty(_connectionString) && string.IsNullOrEmpty(dataSource))
            {
                return;
            }

            OpenConnection(_connectionString, dataSource);
            if (!IsConnectionOpen())
            {
                Thread.Sleep(1000);
                if (!IsConnectionOpen())
                {
                    return;
                }
            }

            lock (connectionLock)
            {
                try
                {
                    // The table name is spliced straight into the SQL text, so it is checked with
                    // IsValidTableName first; an invalid name means nothing is dropped.
                    if (IsValidTableName(tableName))
                    {
                        IDbCommand command = _conn.CreateCommand();
                        command.CommandText = string.Format("DROP TABLE {0}", tableName);
                        command.ExecuteNonQuery();
                        command.Dispose();
                        // Taking the name out of the cache stops CheckTableExists from reporting
                        // the dropped table as present.
                        if (_dbCommand.Contains(tableName))
                        {
                            _dbCommand.Remove(tableName);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger_HandleError(ex);
                }

                // The connection is closed and disposed after every drop attempt, even a failed
                // one, so later calls rely on OpenConnection to get a usable connection.
                _conn.Close();
                _conn.Dispose();
            }
        }

        public bool CheckTableExists(string tableName)
        {
            // A cached name answers true without any database round trip.
            if (_dbCommand.Contains(tableName))
            {
                return true;
            }

            try
            {
                OpenConnection(_connectionString, dataSource);
                if (!IsConnectionOpen())
                {
                    Thread.Sleep(1000);
                }

                if (IsConnectionOpen() && _conn != null)
                {
                    lock (connectionLock)
                    {
                        if (!IsValidTableName(tableName))
                        {
                            return false;
                        }

                        IDbCommand command = _conn.CreateCommand();
                        // The count query throws if the table does not exist, and the catch turns
                        // that into false. The name is cached only when the query succeeds.
                        command.CommandText = string.Format("SELECT COUNT(*) FROM {0}", tableName);
                        command.ExecuteNonQuery();
                        command.Dispose();
                        _dbCommand.Add(tableName);
                    }
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

    }
}
