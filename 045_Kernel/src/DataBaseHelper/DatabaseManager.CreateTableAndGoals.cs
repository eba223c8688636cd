/*
 * Builds and runs SQL for creating tables and for writing rows to a two-column id/name goals
 * table, over whichever provider the manager's dataSource string names. Two private helpers and
 * the two CreateTable overloads turn generic column types such as VARCHAR, DECIMAL and Boolean
 * into provider-specific SQL, and the identity variant also picks an auto-increment clause or, on
 * Oracle, a sequence plus trigger. Every statement runs on the shared _conn while holding
 * connectionLock, so these methods are serialized with each other. Errors are caught and logged,
 * and callers get false or -1 instead of an exception.
 */
using ConfigSuite;
using Kernel.Helpers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;

namespace Kernel.DataBaseHelper
{

    public partial class DatabaseManager
    {
        /// <summary>
        /// Wraps column names in brackets for Microsoft Access and renames COMMENT, a reserved keyword, on Oracle.
        /// </summary>
        private string FormatColumnName(string c)
        {
            // A null name yields an empty string, so the caller gets no column text rather than an
            // exception.
            if (c == null)
            {
                return "";
            }
            // The Access check comes first, so on Access a column named comment is bracketed as
            // [comment] and never renamed. The COMMENT match ignores case because it compares the
            // upper-cased name.
            if (dataSource == "MicrosoftAccess")
            {
                return "[" + c + "]";
            }
            if (c.ToUpper() == "COMMENT" && IsOracle)
            {
                return "commentary";
            }
            return c;
        }

        /// <summary>
        /// Maps a generic column type to provider-specific SQL. Any type or provider not matched
        /// below comes back unchanged; for example INTEGER stays INTEGER on every provider.
        /// </summary>
        private string ResolveColumnType(string c)
        {
            if (c == "DECIMAL")
            {
                if (dataSource == "System.Data.Odbc" || dataSource == "MySQL")
                {
                    return "DECIMAL(20,0)";
                }
            }
            if (c == "VARCHAR")
            {
                // IsOracle is tested before the provider-name branches. The VARCHAR(1000) result
                // for Oracle.ManagedDataAccess.Client is therefore reached only when IsOracle is
                // false for that data source.
                if (IsOracle)
                {
                    return "VARCHAR2(1000)";
                }
                if (dataSource == "System.Data.SqlClient")
                {
                    return "VARCHAR(MAX)";
                }
                if (dataSource == "Oracle.ManagedDataAccess.Client")
                {
                    return "VARCHAR(1000)";
                }
                if (dataSource == "System.Data.Odbc" || dataSource == "MySQL")
                {
                    return "TEXT";
                }
            }
            return c;
        }

        /// <summary>
        /// Create table
        /// </summary>
        public bool CreateTable(string tableName, List<DataBaseItems> item)
        {
            // Returns false without touching the database when the connection is not open. Any
            // exception raised later is passed to Logger_HandleError and also yields false.
            if (!IsConnectionOpen())
            {
                return false;
            }

            try
            {
                lock (connectionLock)
                {
                    IDbCommand dbCommand = _conn.CreateCommand();
                    // Each item becomes one fragment from GetColumnNameAndFormat, and the
                    // fragments are joined with ", ". An empty list gives an empty string.
                    string text = string.Join(", ", item.Select(GetColumnNameAndFormat));
                    string commandText;
                    // With no item columns the table gets only the id key. Because an id INTEGER
                    // PRIMARY KEY column is always prepended, items should not define their own
                    // id.
                    if (string.IsNullOrEmpty(text))
                    {
                        commandText = "CREATE TABLE " + tableName + " (id INTEGER PRIMARY KEY)";
                    }
                    else
                    {
                        commandText = $"CREATE TABLE {tableName} (id INTEGER PRIMARY KEY, {text})";
                    }

                    dbCommand.CommandText = commandText;
                    dbCommand.ExecuteNonQuery();
                    dbCommand.Dispose();
                    return true;
                }
            }
            catch (Exception exception)
            {
                Logger_HandleError(exception);
                return false;
            }
        }

        /// <summary>
        /// Create table automatically with query command and primary key auto-increment
        /// </summary>
        public int CreateTable(string tableName, DataBaseItems pk, string fk, List<DataBaseItems> items0)
        {
            // Stays -1 when _conn is null or when an exception occurs before any statement runs.
            // On success it holds the ExecuteNonQuery result of the last statement executed, which
            // is the trigger statement when one was built. Unlike the other overload, only _conn
            // being non-null is checked, not whether it is open.
            int result = -1;
            try
            {
                if (_conn != null)
                {
                    lock (connectionLock)
                    {
                        IDbCommand dbCommand = null;
                        string autoIncrementClause = "";
                        string triggerSql = "";
                        string columnType = pk.ColumnType;
                        if (pk.IsIdentity)
                        {
                            // PostgreSQL keeps the key's declared type and adds an identity clause
                            // after PRIMARY KEY.
                            if (dataSource == "PostgresSQL")
                            {
                                autoIncrementClause = "GENERATED ALWAYS AS IDENTITY";
                            }
                            else if (dataSource == "Oracle.ManagedDataAccess.Client")
                            {
                                autoIncrementClause = "";
                                // The sequence is created before the table and the trigger after
                                // it, because the trigger refers to both. For tableName Goals this
                                // creates Goals_seq and, later, Goals_trigger. If the table
                                // creation then fails, the sequence remains.
                                string commandText = $"CREATE SEQUENCE {tableName}_seq START WITH 1 INCREMENT BY 1 NOCACHE";
                                dbCommand = _conn.CreateCommand();
                                dbCommand.CommandText = commandText;
                                result = dbCommand.ExecuteNonQuery();
                                dbCommand.Dispose();
                                // The trigger assigns NEXTVAL to the id column of the new row only
                                // when the insert leaves id null, so an explicitly supplied id is
                                // kept.
                                triggerSql = $"CREATE OR REPLACE TRIGGER {tableName}_trigger\r\n                                        BEFORE INSERT ON {tableName}\r\n                                        FOR EACH ROW\r\n                                    BEGIN\r\n                                        IF :NEW.id IS NULL THEN\r\n                                            SELECT {tableName}_seq.NEXTVAL\r\n                                            INTO :NEW.id\r\n                                            FROM dual;\r\n                                        END IF;\r\n                                    END;";
                            }
                            else if (dataSource == "MySQL" || IsOdbcMySql())
                            {
                                autoIncrementClause = "AUTO_INCREMENT";
                            }
                            else if (dataSource == "System.Data.Odbc")
                            {
                                autoIncrementClause = "AUTOINCREMENT";
                            }
                            else
                            {
                                // Every other provider, SqlClient and MicrosoftAccess included,
                                // gets the IDENTITY(1,1) form.
                                autoIncrementClause = "IDENTITY(1,1)";
                            }
                        }
                        else if (dataSource == "System.Data.SqlClient" || dataSource == "System.Data.Odbc" || dataSource == "MySQL")
                        {
                            // A non-identity VARCHAR key is given an explicit length of 255 on
                            // these providers. Other key types, and VARCHAR on other providers,
                            // are used as declared.
                            if (columnType == "VARCHAR")
                            {
                                columnType = "VARCHAR(255)";
                            }
                        }
                        else if (dataSource == "Oracle.ManagedDataAccess.Client" && columnType == "VARCHAR")
                        {
                            columnType = "VARCHAR2(255)";
                        }

                        dbCommand = _conn.CreateCommand();
                        // For example, a MySQL identity key Id of type INTEGER on table T starts
                        // the statement as CREATE TABLE T (Id INTEGER PRIMARY KEY AUTO_INCREMENT.
                        // When no clause applies, a trailing space is left before the next comma.
                        string createSql = $"CREATE TABLE {tableName} ({pk.ColumnName} {columnType} PRIMARY KEY {autoIncrementClause}";
                        foreach (DataBaseItems item in items0)
                        {
                            string columnName = item.ColumnName;
                            if (columnName == "ts")
                            {
                                // The ts value is converted to a long in place, which changes the
                                // caller's item object. A null ColumnValue throws here and is
                                // caught below, so no table is created.
                                if (long.TryParse(item.ColumnValue.ToString(), out var parsed))
                                {
                                    item.ColumnValue = parsed;
                                }
                            }

                            // Access names are bracketed here directly. The Oracle COMMENT rename
                            // done by FormatColumnName is not applied to these columns.
                            if (dataSource == "MicrosoftAccess")
                            {
                                columnName = "[" + columnName + "]";
                            }

                            string columnSqlType = item.ColumnType;
                            if (item.ColumnType == "DECIMAL" && (dataSource == "System.Data.Odbc" || dataSource == "MySQL"))
                            {
                                columnSqlType = "DECIMAL(20,0)";
                            }
                            else if (item.ColumnType == "VARCHAR")
                            {
                                if (dataSource == "System.Data.SqlClient" || dataSource == "MySQL" || IsOdbcMySql())
                                {
                                    columnSqlType = "VARCHAR(255)";
                                }
                                else if (dataSource == "System.Data.Odbc")
                                {
                                    columnSqlType = "VARCHAR(1000)";
                                }
                                else if (dataSource == "Oracle.ManagedDataAccess.Client")
                                {
                                    columnSqlType = "VARCHAR2(1000)";
                                }
                            }
                            else if (item.ColumnType == "Boolean")
                            {
                                // Boolean becomes BIT on SQL Server and NUMBER(1) on Oracle. Other
                                // providers receive the word Boolean unchanged.
                                if (dataSource == "System.Data.SqlClient")
                                {
                                    columnSqlType = "BIT";
                                }
                                else if (dataSource == "Oracle.ManagedDataAccess.Client")
                                {
                                    columnSqlType = "NUMBER(1)";
                                }
                            }

                            createSql = createSql + ", " + columnName + " " + columnSqlType + (item.IsNotNull ? " NOT NULL" : "");
                        }

                        // fk is appended directly before the closing parenthesis, so a non-empty
                        // value must begin with its own separator, as in ", FOREIGN KEY (...)
                        // REFERENCES ...". An empty or null fk adds nothing.
                        createSql = createSql + fk + ")";
                        dbCommand.CommandText = createSql;
                        result = dbCommand.ExecuteNonQuery();
                        dbCommand.Dispose();
                        // triggerSql is non-empty only on the Oracle identity path.
                        if (!string.IsNullOrEmpty(triggerSql))
                        {
                            dbCommand = _conn.CreateCommand();
                            dbCommand.CommandText = triggerSql;
                            result = dbCommand.ExecuteNonQuery();
                            dbCommand.Dispose();
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Failures are logged as critical database errors and not rethrown. The method
                // then returns whatever result already held, which is -1 or the sequence
                // statement's result.
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.CriticalError, Kernel.Messages.RuntimeSource.Database, exception);
            }

            return result;
        }

        /// <summary>
        /// Updates the name of a goal row.
        /// </summary>
        /// <param name="id">The primary key.</param>
        public int UpdateGoals(string tableGoals, string id, string name)
        {
            // Holds the rows affected by the UPDATE, so 0 means no row had that id. It stays -1 if
            // the connection never opened or an error occurred.
            int result = -1;
            try
            {
                // The second IsConnectionOpen call after a single one-second pause is the only retry; if
                // the connection is still not ready the update is skipped and -1 is returned.
                OpenConnection(_connectionString, dataSource);
                if (!IsConnectionOpen())
                {
                    Thread.Sleep(1000);
                }

                if (IsConnectionOpen() && _conn != null)
                {
                    bool lockTaken = false;
                    object @lock = connectionLock;
                    try
                    {
                        // The lock is the manager's connection lock, the same object CreateTable
                        // locks, so writes through this connection are serialized.
                        Monitor.Enter(@lock, ref lockTaken);
                        IDbCommand dbCommand = _conn.CreateCommand();
                        // GetParamNameByProvider produces the placeholder text and GetParamPlaceHolderByProvider the
                        // parameter-name prefix; the two must match for the provider to bind
                        // values. The table name is inserted as raw text and cannot be a
                        // parameter.
                        string commandText = string.Format("UPDATE {0} SET Name = {1} WHERE Id = {2}", tableGoals, GetParamNameByProvider("name"), GetParamNameByProvider("id"));
                        IDbDataParameter dbDataParameter = dbCommand.CreateParameter();
                        dbDataParameter.DbType = DbType.String;
                        dbDataParameter.ParameterName = GetParamPlaceHolderByProvider() + "name";
                        dbDataParameter.Value = name;

                        // Parameters are added in the same order as their placeholders appear in
                        // the text (name, then id), which matters for providers that bind by
                        // position.
                        dbCommand.Parameters.Add(dbDataParameter);
                        IDbDataParameter dbDataParameter2 = dbCommand.CreateParameter();
                        dbDataParameter2.DbType = DbType.String;
                        dbDataParameter2.ParameterName = GetParamPlaceHolderByProvider() + "id";
                        dbDataParameter2.Value = id;

                        dbCommand.Parameters.Add(dbDataParameter2);
                        dbCommand.CommandText = commandText;
                        result = dbCommand.ExecuteNonQuery();
                        dbCommand.Dispose();
                    }
                    finally
                    {
                        if (lockTaken)
                        {
                            Monitor.Exit(@lock);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.CriticalError, Kernel.Messages.RuntimeSource.Database, exception);
            }
            // Exceptions, including those from OpenConnection, are logged inside the try and never
            // reach the caller.
            return result;
        }

        /// <summary>
        /// Inserts a goal row.
        /// </summary>
        public int InsertGoals(string table, string id, string name)
        {
            // Returns the inserted row count, normally 1, or -1 when _conn is null or the insert
            // throws, for example on a duplicate id.
            int result = -1;
            try
            {
                // Unlike UpdateGoals, this neither reopens nor tests the connection; it only
                // requires _conn to be non-null.
                if (_conn != null)
                {
                    bool lockTaken = default;
                    object @lock = connectionLock;
                    try
                    {
                        // The Enter/Exit pair with lockTaken behaves like a lock statement on
                        // connectionLock. The finally block releases the lock even when command
                        // creation or execution throws.
                        Monitor.Enter(@lock, ref lockTaken);
                        IDbCommand dbCommand = _conn.CreateCommand();
                        // Column names id and name are fixed, so the target table must have
                        // exactly those columns, such as a table built by the first CreateTable
                        // overload with a name column.
                        string commandText = string.Format("INSERT INTO {0} (id, name) VALUES ({1}, {2})", table, GetParamNameByProvider("id"), GetParamNameByProvider("name"));
                        IDbDataParameter dbDataParameter = dbCommand.CreateParameter();
                        dbDataParameter.DbType = DbType.String;
                        dbDataParameter.ParameterName = GetParamPlaceHolderByProvider() + "id";
                        dbDataParameter.Value = id;

                        dbCommand.Parameters.Add(dbDataParameter);
                        IDbDataParameter dbDataParameter2 = dbCommand.CreateParameter();
                        dbDataParameter2.DbType = DbType.String;
                        dbDataParameter2.ParameterName = GetParamPlaceHolderByProvider() + "name";
                        dbDataParameter2.Value = name;

                        // Added after the id parameter to match the placeholder order id, name in
                        // the VALUES list.
                        dbCommand.Parameters.Add(dbDataParameter2);
                        dbCommand.CommandText = commandText;
                        result = dbCommand.ExecuteNonQuery();
                        dbCommand.Dispose();
                    }
                    finally
                    {
                        if (lockTaken)
                        {
                            Monitor.Exit(@lock);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.CriticalError, Kernel.Messages.RuntimeSource.Database, exception);
            }
            return result;
        }
    }
}
