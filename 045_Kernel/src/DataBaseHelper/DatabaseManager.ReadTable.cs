/*
 * Reads column lists and row data through the shared connection of the partial DatabaseManager,
 * and shapes the SQL text to suit the provider named in dataSource. Each public reader first calls
 * OpenConnection and waits one second once if the connection is still closed. It then builds and
 * runs a command while holding connectionLock, so these reads are serialized on that lock. Errors
 * go to Logger_HandleError rather than to the caller, who gets whatever was collected, possibly an
 * empty collection. Helper methods rewrite quoting for Access or for free queries, and map column
 * descriptors to provider-specific parameter names.
 */
using ConfigSuite;
using ConfigSuite.ProjectSettings;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Kernel.DataBaseHelper
{
    public partial class DatabaseManager
    {
        /// <summary>
        /// Gives the bare parameter marker for the provider: colon for the Oracle managed client, a
        /// positional question mark for MySQL and ODBC, and an at-sign otherwise.
        /// </summary>
        private string GetParamPlaceHolderByProvider()
        {
            if (dataSource == "Oracle.ManagedDataAccess.Client")
                return ":";

            if (dataSource == "MySQL" || dataSource == "System.Data.Odbc")
                return "?";

            return "@";
        }

        private string GetParamNameByProvider(string name)
        {
            if (dataSource == "Oracle.ManagedDataAccess.Client")
                return ":" + name;

            if (dataSource == "System.Data.Odbc" || dataSource == "MySQL")
                return "?";

            if (dataSource == "MicrosoftAccess")
                return "[" + name + "]";

            return "@" + name;
        }

        /// <summary>
        /// Maps each column name to a type string. Access and non-SQL-Server ODBC read the schema
        /// of a query and give .NET type names such as "System.Int32". Other providers query a
        /// catalog view and give the database's own type names.
        /// </summary>
        public Dictionary<string, string> GetColumnsName(string tableName)
        {
            Dictionary<string, string> colNames = new Dictionary<string, string>();

            // Initialize a connection to the database
            OpenConnection(_connectionString, dataSource);

            //Verifica se a conexão está aberta ou se está no período de migração. Se estiver, aguarda
            if (!IsConnectionOpen())
                Thread.Sleep(1000);

            // Only one retry is made; if the connection is still closed, the query is skipped and
            // the empty dictionary is returned.
            if (IsConnectionOpen())
            {
                IDbCommand command = null;
                IDataReader reader = null;

                try
                {
                    if (_conn != null)
                    {
                        lock (connectionLock)
                        {
                            command = _conn.CreateCommand();
                            bool isAccess = dataSource == "MicrosoftAccess";
                            bool isOracle = dataSource == "Oracle";
                            bool isOdbcCommand = (command is OdbcCommand);
                            // Single quotes are doubled so the name can sit inside the SQL string
                            // literal of the catalog queries, e.g. o'rders becomes o''rders; the
                            // FROM forms use tableName as given.
                            string tableNameLiteral = tableName?.Replace("'", "''");

                            // LIMIT 0 and TOP 1 return at most one row but still expose the column
                            // schema. The catalog queries compare names through LOWER on both
                            // sides, so "History" matches "history".
                            command.CommandText =
                                (isOdbcCommand && !IsOdbcSqlServer())
                                    ? $"SELECT * FROM {tableName} LIMIT 0" :
                                    (isAccess)
                                        ? $"SELECT TOP 1 * FROM {tableName}" :
                                    (isOracle)
                                        ? $"SELECT COLUMN_NAME, DATA_TYPE FROM USER_TAB_COLUMNS WHERE LOWER(TABLE_NAME) = LOWER('{tableNameLiteral}')"
                                    : $"SELECT COLUMN_NAME, DATA_TYPE FROM INFORMATION_SCHEMA.COLUMNS WHERE LOWER(TABLE_NAME) = LOWER('{tableNameLiteral}')";

                            reader = command.ExecuteReader();

                            // This test must match the query choice above, since the schema path
                            // expects a result set and the catalog path expects two string
                            // columns.
                            if (isAccess || (isOdbcCommand && !IsOdbcSqlServer()))
                            {
                                var schemaTable = reader.GetSchemaTable();

                                if (schemaTable != null)
                                {
                                    for (int i = 0, iLen = schemaTable.Rows.Count; i < iLen; i++)
                                    {
                                        // Dictionary.Add throws on a repeated name; the catch then
                                        // logs it and the entries added so far are returned.
                                        colNames.Add(schemaTable.Rows[i]["ColumnName"].ToString(), schemaTable.Rows[i]["DataType"].ToString());
                                    }
                                }
                            }
                            else
                            {
                                while (reader.Read())
                                {
                                    // Both catalog columns are read as strings. A table name found
                                    // in more than one schema would repeat column names and stop
                                    // here through the same duplicate-key path.
                                    colNames.Add(reader.GetString(0), reader.GetString(1));
                                }
                            }

                            // The finally block repeats this cleanup so the reader and command are
                            // also released when an exception skips these lines.
                            reader.Dispose();
                            command.Dispose();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The exception is logged and swallowed, so the caller cannot tell a failure
                    // from a table with no columns.
                    Logger_HandleError(ex);
                }
                finally
                {
                    if (reader != null)
                    {
                        reader.Close();
                        reader.Dispose();
                    }

                    if (command != null)
                    {
                        command.Dispose();
                    }
                }
            }

            return colNames;
        }

        /// <summary>
        /// Maps each column name to its zero-based position, taking colNames.Count before each
        /// insert, so the first column gets 0 and the next 1.
        /// </summary>
        public Dictionary<string, int> GetColumnsNameOrderByPostion(string tableName)
        {
            Dictionary<string, int> colNames = new Dictionary<string, int>();

            // Inicializa uma conexão com o banco de dados
            OpenConnection(_connectionString, dataSource);

            // Verifica se a conexão está aberta ou se está no período de migração. Se estiver, aguarda
            if (!IsConnectionOpen())
                Thread.Sleep(1000);

            if (IsConnectionOpen())
            {
                IDbCommand command = null;
                IDataReader reader = null;

                try
                {
                    if (_conn != null)
                    {
                        lock (connectionLock)
                        {
                            command = _conn.CreateCommand();
                            bool isAccess = dataSource == "MicrosoftAccess";
                            bool isOracle = dataSource == "Oracle";
                            bool isOdbcCommand = (command is OdbcCommand);
                            string tableNameLiteral = tableName?.Replace("'", "''");

                            // Unlike GetColumnsName, Access and every ODBC command, SQL Server
                            // included, share the LIMIT 0 form here. The catalog queries sort by
                            // COLUMN_ID or ORDINAL_POSITION so that the counted positions follow
                            // table order.
                            command.CommandText =
                                (isAccess || isOdbcCommand)
                                    ? $"SELECT * FROM {tableName} LIMIT 0" :
                                     (isOracle)
                                        ? $"SELECT COLUMN_NAME FROM USER_TAB_COLUMNS WHERE LOWER(TABLE_NAME) = LOWER('{tableNameLiteral}') ORDER BY COLUMN_ID"
                                    : $"SELECT COLUMN_NAME FROM INFORMATION_SCHEMA.COLUMNS WHERE LOWER(TABLE_NAME) = LOWER('{tableNameLiteral}') ORDER BY ORDINAL_POSITION";

                            reader = command.ExecuteReader();

                            // The schema table lists columns in result order, which for SELECT *
                            // is the table's column order.
                            if (isAccess || isOdbcCommand)
                            {
                                var schemaTable = reader.GetSchemaTable();

                                if (schemaTable != null)
                                {
                                    for (int i = 0, iLen = schemaTable.Rows.Count; i < iLen; i++)
                                    {
                                        colNames.Add(schemaTable.Rows[i]["ColumnName"].ToString(), colNames.Count);
                                    }
                                }
                            }
                            else
                            {
                                while (reader.Read())
                                {
                                    colNames.Add(reader.GetString(0), colNames.Count);
                                }

                                // These disposals run only on the catalog path; the finally block
                                // covers the schema path.
                                reader.Dispose();
                                command.Dispose();
                            }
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
            }

            return colNames;
        }

        /// <summary>
        /// Turns double-quoted identifiers into Access brackets by toggling quotes between '[' and
        /// ']'. For example SELECT "a b" FROM "t" becomes SELECT [a b] FROM [t]. The argument is
        /// cast to string, so any other type throws InvalidCastException.
        /// </summary>
        private static string ConvertColumnBrackets(object column)
        {
            if (string.IsNullOrEmpty((string)column))
                return column as string;

            if (((string)column).Length == 1)
                return column as string;

            if (!((string)column).Contains('"'))
                return column as string;

            char[] chars = ((string)column).ToCharArray();
            char previous = chars[0];
            // open records whether the next unescaped quote closes a bracket, so quotes alternate
            // as opening and closing.
            bool open = previous == '"';

            if (open)
                chars[0] = '[';

            for (int i = 1; i < chars.Length; i++)
            {
                char current = chars[i];
                // previous holds the original character, not the rewritten one, so a quote
                // directly after a backslash stays unchanged and does not flip open.
                if (current == '\"' && previous != '\\')
                {
                    chars[i] = open ? ']' : '[';
                    open = !open;
                }
                previous = current;
            }

            return new string(chars);
        }

        /// <summary>
        /// Runs queryString and returns each row as a list of cell values. The loop condition i
        /// &lt;= maxColumns keeps up to maxColumns + 1 columns, e.g. 2 keeps columns 0, 1 and 2.
        /// dateTimeFields holds comma-separated zero-based indices, such as "0,3".
        /// </summary>
        public List<List<object>> ReadTable(string queryString, int maxColumns, bool formatDateTime = false, string dateTimeFields = "")
        {
            //Converte as aspas duplas em colchetes para fins de compatibilidade
            if (dataSource == "MicrosoftAccess")
                queryString = ConvertColumnBrackets(queryString);

            // The rows are collected here and returned even when the connection never opens or an
            // error stops reading partway.
            var tableData = new List<List<object>>();

            // Inicializa uma conexão com o banco de dados
            OpenConnection(_connectionString, dataSource);

            // Verifica se a conexão está aberta ou se está no período de migração. Se estiver, aguarda
            if (!IsConnectionOpen())
                Thread.Sleep(1000);

            if (IsConnectionOpen())
            {
                IDbCommand command = null;
                IDataReader reader = null;

                if (_conn != null)
                {
                    lock (connectionLock)
                    {
                        try
                        {
                            var currentCulture = Thread.CurrentThread.CurrentCulture;

                            // A "tt" in the project date-time format means an AM/PM designator.
                            // Switching to en-US then yields "AM"/"PM" text; otherwise the thread
                            // culture formats the values.
                            if (formatDateTime && ProjectSettingsHandler.DateTimeFormatWithSeparator.IndexOf("tt", 0, ProjectSettingsHandler.DateTimeFormatWithSeparator.Length) != -1)
                                currentCulture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");

                            command = _conn.CreateCommand();
                            command.CommandText = queryString;
                            reader = command.ExecuteReader();

                            while (reader.Read())
                            {
                                var row = new List<object>();

                                // Columns beyond FieldCount are never read, so a large maxColumns
                                // simply returns every column.
                                for (var i = 0; i < reader.FieldCount && i <= maxColumns; i++)
                                {
                                    var cellValue = reader.GetValue(i);

                                    // DateTime cells are formatted when formatDateTime is set or
                                    // when their index is listed. With dateTimeFields "" the split
                                    // gives one empty string, which matches no index. ToLocalTime
                                    // treats a DateTime of Unspecified kind as UTC.
                                    if ((formatDateTime || dateTimeFields.Split(',').Contains(i.ToString())) && cellValue is System.DateTime)
                                    {
                                        var tsFormatted = (System.DateTime)cellValue;
                                        tsFormatted = tsFormatted.ToLocalTime();
                                        cellValue = tsFormatted.ToString(ProjectSettingsHandler.DateFormat + " " + ProjectSettingsHandler.TimeFormat, currentCulture);
                                    }
                                    else if ((queryString.Contains(" FROM audit_") && i == 4) || dateTimeFields.Split(',').Contains(i.ToString()))
                                    {
                                        // Here the value is taken as a tick count: column 4 of a
                                        // query containing " FROM audit_", or a listed column that
                                        // is not a DateTime. new DateTime(ticks) has Unspecified
                                        // kind, so it is converted as UTC. Text that does not
                                        // parse as a long, including DBNull's empty string, is
                                        // left unchanged.
                                        if (long.TryParse(cellValue.ToString(), out long _ts))
                                        {
                                            var ts = new DateTime(_ts);
                                            ts = ts.ToLocalTime();
                                            cellValue = ts.ToString(ProjectSettingsHandler.DateFormat + " " + ProjectSettingsHandler.TimeFormat, currentCulture);
                                        }
                                    }

                                    row.Add(cellValue);
                                }

                                tableData.Add(row);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Errors are logged, not thrown; rows read before the failure stay in
                            // tableData.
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
                    }
                }
            }

            return tableData;
        }

        /// <summary>
        /// Builds a SELECT and passes it to the raw-query overload without date formatting. For
        /// example "History", "" and "quality = 192" give SELECT * FROM "History"  WHERE quality =
        /// 192 with trailing spaces. A null tableName returns an empty list before any connection
        /// is opened.
        /// </summary>
        public List<List<object>> ReadTable(string tableName, string columns, string filter, int maxColumns, string orderBy = "")
        {
            if (tableName == null)
                return new List<List<object>> { };

            if (!String.IsNullOrEmpty(filter))
                filter = " WHERE " + filter;

            if (!String.IsNullOrEmpty(orderBy))
                orderBy = "ORDER BY " + orderBy;

            if (String.IsNullOrEmpty(columns))
                columns = "*";

            // Providers other than Access, ODBC MySQL and Oracle get double quotes around the
            // table name, added only on a side that lacks one. For Access, any quotes present are
            // turned into brackets later by ConvertColumnBrackets.
            if (dataSource != "MicrosoftAccess" && !IsOdbcMySql() && !IsOracle)
            {
                if (!tableName.StartsWith("\""))
                    tableName = "\"" + tableName;

                if (!tableName.EndsWith("\""))
                    tableName = tableName + "\"";
            }

            var queryString = $"SELECT {columns} FROM {tableName} {filter} {orderBy}";

            return ReadTable(queryString, maxColumns);
        }

        /// <summary>
        /// Puts double quotes around the first token after FROM, e.g. SELECT * FROM history WHERE x
        /// becomes SELECT * FROM "history" WHERE x. A single-quoted name has its quotes swapped for
        /// double ones. Access and ODBC MySQL queries are returned unchanged, and null or empty
        /// input gives "".
        /// </summary>
        public string UpdateTableNameFreeQuery(string query)
        {
            if (string.IsNullOrEmpty(query))
                return "";

            if (dataSource == "MicrosoftAccess" || IsOdbcMySql())
                return query;

            // Splitting on single spaces keeps empty entries for repeated spaces; they are skipped
            // but preserved, so the Join restores the original spacing.
            string[] queryElements = query.Split(' ');

            bool isSelect = false;

            for (int i = 0; i < queryElements.Length; i++)
            {
                string el = queryElements[i];

                if (string.IsNullOrEmpty(el))
                    continue;

                if (isSelect)
                {
                    char[] chars = el.ToCharArray();

                    bool addStartQuote = false;
                    bool addEndQuote = false;

                    if (chars[0] != '"')
                    {
                        if (chars[0] == '\'')
                            chars[0] = '"';
                        else
                            addStartQuote = true;
                    }

                    if (chars[chars.Length - 1] != '"')
                    {
                        if (chars[chars.Length - 1] == '\'')
                            chars[chars.Length - 1] = '"';
                        else
                            addEndQuote = true;
                    }

                    string t = new string(chars);

                    if (addStartQuote)
                        t = "\"" + t;

                    if (addEndQuote)
                        t += "\"";

                    queryElements[i] = t;
                    // Only the first token after the first FROM is rewritten; the loop stops once
                    // it is done.
                    break;
                }

                // Matched case-insensitively, so "from" and "From" also mark the next token as the
                // table name.
                if (el.ToUpper().Trim() == "FROM")
                    isSelect = true;
            }

            return string.Join(' ', queryElements);
        }

        #region Métodos and Funções

        /// <summary>
        /// Lists the default history columns: tagValue VARCHAR, quality INTEGER and ts DECIMAL,
        /// plus tsFormatted VARCHAR when saveTsFormatted is true. The names come from nameof, so
        /// they follow the property names of NativeObjects.objHistory.
        /// </summary>
        public List<DataBaseItems> GetDefaultDataBaseItems(bool saveTsFormatted)
        {
            var dbItems = new List<DataBaseItems>();

            DataBaseItems tagValue = new DataBaseItems(nameof(NativeObjects.objHistory.tagValue), null, "VARCHAR", DbType.String, false, false);
            DataBaseItems quality = new DataBaseItems(nameof(NativeObjects.objHistory.quality), null, "INTEGER", DbType.Int32, false, false);
            DataBaseItems ts = new DataBaseItems(nameof(NativeObjects.objHistory.ts), null, "DECIMAL", DbType.Decimal, false, false);

            dbItems.Add(tagValue);
            dbItems.Add(quality);
            dbItems.Add(ts);

            if (saveTsFormatted)
            {
                var tsFormatted = new DataBaseItems(nameof(NativeObjects.objHistory.tsFormatted), null, "VARCHAR", DbType.String, false, false);
                dbItems.Add(tsFormatted);
            }

            return dbItems;
        }

        /// <summary>
        /// Clears _connectionError when the task ends, whatever its outcome, since the Task
        /// argument is not inspected.
        /// </summary>
        private void DefaultTaskContinuationAction(Task task)
        {
            _connectionError = null;
        }

        /// <summary>
        /// Joins the formatted name and resolved type with a space into a "name type" fragment.
        /// </summary>
        private string GetColumnNameAndFormat(DataBaseItems column)
        {
            var columnName = FormatColumnName(column.ColumnName);
            var columnType = ResolveColumnType(column.ColumnType);

            return columnName + " " + columnType;
        }

        /// <summary>
        /// A column named COMMENT, in any letter case, is bound under the parameter name
        /// "commentary", e.g. ":commentary" on Oracle; ODBC still gets "?".
        /// </summary>
        private string GetColumnNameForQuery(DataBaseItems column)
        {
            if (column.ColumnName.ToUpper() == "COMMENT")
                return GetParamNameByProvider("commentary");

            return GetParamNameByProvider(column.ColumnName);
        }

        /// <summary>
        /// Unlike GetColumnNameForQuery, no name is substituted here, so COMMENT keeps its own
        /// name.
        /// </summary>
        private string GetColumnNameForRead(DataBaseItems column)
        {
            return GetParamNameByProvider(column.ColumnName);
        }

        #endregion
    }
}
