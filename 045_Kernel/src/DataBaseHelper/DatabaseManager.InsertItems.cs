/*
 * Deletes rows older than a timestamp and inserts one or many rows through the manager's shared
 * connection, holding connectionLock around each statement. Every insert gets an id one above the
 * table's current maximum, and each column value is bound as a parameter, with string values
 * converted by toValueType to match the column's DbType. InsertItems splits large lists into
 * chunks, turns each chunk into a single multi-row INSERT, and hands one-row lists to InsertItem.
 * Both insert paths run through the static ExecuteNonQuery retry helper. Errors are logged and the
 * methods return -1 instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Threading;
using Kernel.Messages;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace Kernel.DataBaseHelper
{
    public partial class DatabaseManager
    {
        /// <summary>
        ///     Remove records less than the timestamp
        /// </summary>
        /// <returns>Number of rows affected</returns>
        public int RemoveItemByTimestamp(string tableName, long timestamp, string tag = null)
        {
            // Stays -1 when the connection cannot be opened or an exception is logged; otherwise
            // it holds the number of rows deleted.
            int result = -1;
            try
            {
                
                // Locks on the manager's connection lock, so every method that takes it runs one
                // at a time on this connection.
                lock (this.connectionLock)
                {
                    // Tries to reopen with the stored connection string and data source, and gives
                    // up with -1 if the connection is still closed.
                    if (!IsConnectionOpen())
                    {
                        OpenConnection(_connectionString, dataSource);
                        if (!IsConnectionOpen()) { return result; }
                    }

                    using (var command = this._conn.CreateCommand())
                    {
                        // The comparison is strict: a timestamp of 1000 removes a row with ts 999
                        // but keeps one with ts 1000.
                        command.CommandText = @$"DELETE FROM {tableName} WHERE ts < {timestamp}";
                        // A null or empty tag adds no tag filter, so matching rows are deleted for
                        // every tag.
                        if (!string.IsNullOrEmpty(tag))
                        {
                            var tagParameterName = GetParamNameByProvider("tag");
                            // The tag goes in as a bound parameter under the provider-specific
                            // name that GetParamNameByProvider returns.
                            command.CommandText = @$"{command.CommandText} AND tagname = {tagParameterName}";
                            var ITagParameter = command.CreateParameter();
                            ITagParameter.ParameterName = tagParameterName;
                            ITagParameter.DbType = DbType.String;
                            ITagParameter.Value = tag;
                            command.Parameters.Add(ITagParameter);
                        }

                        result = command.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger_HandleError(ex);
            }
            return result;
        }

        /// <summary>
        /// Only string input is parsed: `o as string` yields null for other types, so TryParse
        /// fails and the object comes back unchanged. Strings that do not parse also pass through,
        /// so Int32 "42" becomes 42 while "abc" stays "abc".
        /// </summary>
        private object toValueType(DbType type, object o)
        {
            switch (type)
            {
                case DbType.Int16:
                    if (short.TryParse(o as string, out short shortValue)) { return shortValue; }
                    break;
                case DbType.Int32:
                    if (int.TryParse(o as string, out int intvalue)) { return intvalue; }
                    break;
                case DbType.Int64:
                    if (long.TryParse(o as string, out long longValue)) { return longValue; }
                    break;
                case DbType.UInt16:
                    if (ushort.TryParse(o as string, out ushort ushortValue)) { return ushortValue; }
                    break;
                case DbType.UInt32:
                    if (uint.TryParse(o as string, out uint uintValue)) { return uintValue; }
                    break;
                case DbType.UInt64:
                    if (ulong.TryParse(o as string, out ulong ulongValue)) { return ulongValue; }
                    break;
                case DbType.Boolean:
                    if (bool.TryParse(o as string, out bool boolValue)) { return boolValue; }
                    break;
                case DbType.Byte:
                    if (byte.TryParse(o as string, out byte byteValue)) { return byteValue; }
                    break;
                case DbType.Decimal:
                    // For these two sources the decimal is returned raw; elsewhere it is parsed
                    // with the current culture.
                    if (dataSource == "System.Data.Odbc" || dataSource == "MySQL")
                    {
                        return o;
                    }
                    if (decimal.TryParse(o as string, out decimal decimalvalue)) { return decimalvalue; }
                    break;
                case DbType.Double:
                    if (double.TryParse(o as string, out double doubleValue)) { return doubleValue; }
                    break;
                // These types, and any type not listed, return the input unchanged.
                case DbType.Currency:
                case DbType.Date:
                case DbType.DateTime:
                case DbType.Guid:
                case DbType.Object:
                case DbType.SByte:
                case DbType.Single:
                case DbType.String:
                case DbType.Time:
                default:
                    break;
            }

            return o;
        }

        /// <summary>
        /// Makes up to three attempts. Each failure logs a warning whose {0} is the attempt number,
        /// then waits 500 ms, while the caller still holds connectionLock. The third failure
        /// rethrows to the caller.
        /// </summary>
        private static int ExecuteNonQuery(IDbCommand command, string descriptionRetryFormat)
        {
            int result = -1;
            for (int tryIndex = 1; tryIndex <= 3; tryIndex++)
            {
                try
                {
                    result = command.ExecuteNonQuery();
                    break;
                }
                catch (Exception ex)
                {
                    var description = string.Format(descriptionRetryFormat, tryIndex);
                    RuntimeLogger_HandleLog(description, MessageSeverity.Warning, RuntimeSource.System);
                    if (tryIndex == 3)
                    {
                        throw;
                    }
                    Thread.Sleep(500);
                }

            }

            // The loop exits only through break or throw, so this is the provider's row count.
            return result;
        }

        public int InsertItem(string tableName, List<DataBaseItems> item)
        {
            int result = -1;
            // Unlike RemoveItemByTimestamp, no reopen is attempted; a closed connection returns
            // -1.
            if (!IsConnectionOpen()) return result;
            try
            {

                lock (this.connectionLock)
                {
                    // Access names go through FormatColumnName, Oracle names get a T4_ prefix, and
                    // other providers use the raw names.
                    var variables = dataSource == DataBaseType.MicrosoftAccess.ToString()
                        ? item.Select(x => FormatColumnName(x.ColumnName))
                        : IsOracle 
                            ? item.Select(x =>  $"T4_{x.ColumnName}")
                            : item.Select(x => x.ColumnName);

                    var fields = string.Join(", ", variables);
                    // For columns A and B on a non-Oracle source this yields "(id, A, B) VALUES
                    // (<id param>, @A, @B)".
                    var values = IsOracle
                        ? string.Join(", ", item.Select(x => $":T4_{x.ColumnName}"))
                        : string.Join(", ", item.Select(x => $"@{x.ColumnName}"));
                    var Iid = GetParamNameByProvider("id");
                    var sql = $"INSERT INTO {tableName} (id, {fields}) VALUES ({Iid}, {values})";
                    using (var command = this._conn.CreateCommand())
                    {
                        command.CommandText = sql;

                        // The id is read inside the lock as the current maximum plus one, so a
                        // maximum of 41 gives 42.
                        var Lid = GetMaxId(tableName);
                        var Cid = command.CreateParameter();
                        Cid.ParameterName = Iid;
                        Cid.DbType = DbType.Int64;
                        Cid.Value = (Lid + 1L);
                        command.Parameters.Add(Cid);
                        
                        foreach (var t in item)
                        {
                            var name = t.ColumnName;
                            // For Oracle, a column called COMMENT in any letter case gets its
                            // parameter name built from "commentary" instead.
                            if (IsOracle && name.ToUpper() == "COMMENT") name = "commentary";
                            var IParameter = command.CreateParameter();
                            // In effect the DbType is skipped only for Decimal values on
                            // System.Data.Odbc, which toValueType also left raw; MySQL always
                            // takes the first branch.
                            if(dataSource!="System.Data.Odbc" || ((dataSource=="System.Data.Odbc" || dataSource=="MySQL") && t.DbType != DbType.Decimal))
                                IParameter.DbType = t.DbType;
                            IParameter.ParameterName = GetParamNameByProvider(name);
                            IParameter.Value = toValueType(t.DbType, t.ColumnValue);
                            command.Parameters.Add(IParameter);
                        }

                        // A third failed attempt rethrows here, and the catch below logs it and
                        // returns -1.
                        result = ExecuteNonQuery(command, "Couldn't write on " + tableName + " Attempt: {0}");
                    }
                }
            }
            catch (Exception e) { RuntimeLogger_HandleLog("Error on InsertItem: " + e.Message, MessageSeverity.Error, RuntimeSource.Database); }
            return result;
        }

        public int InsertItems(string tableName, List<List<DataBaseItems>> items, int splitAmount = 149)
        {
            int result = -1;
            // An empty list returns -1, not 0.
            if (!IsConnectionOpen() || items.Count == 0) return result;

            // A single row goes through InsertItem, so it gets InsertItem's Oracle naming and
            // per-row id, which the batch path below does not apply.
            if (items.Count == 1) return this.InsertItem(tableName, items[0]);

            // Chunks are sent one after another, so 400 rows with 149 give 149, 149 and 102.
            // Recursive calls pass 149, so a larger splitAmount chunk of 200 is split again into
            // 149 and 51. The result is the last chunk's count, and earlier chunks stay written if
            // a later one fails.
            if (items.Count > splitAmount)
            {
                var remainder = items.Count;
                while (remainder > 0)
                {
                    var steps = Math.Min(splitAmount, remainder);
                    // The number of rows already handed to earlier chunks.
                    var index = items.Count - remainder;
                    result = InsertItems(tableName, items.GetRange(index, steps), 149);
                    if (result == -1) return result;
                    remainder -= steps;
                }

                return result;
            }

            try
            {

                lock (this.connectionLock)
                {

                    using (var command = this._conn.CreateCommand())
                    {
                        // The column list comes from the first row only, so every row must have
                        // the same columns in the same order.
                        var firstInserter = items[0];
                        var names = dataSource == DataBaseType.MicrosoftAccess.ToString()
                            ? firstInserter.Select(x => FormatColumnName(x.ColumnName))
                            : firstInserter.Select(x=>x.ColumnName);

                        var fields = string.Join(",", names);

                        var sqlBuild = new StringBuilder($"INSERT INTO {tableName} (id, {fields}) VALUES ");

                        // Ids run on without gaps: with a maximum of 10, three rows get 11, 12 and
                        // 13.
                        var idStart = GetMaxId(tableName) + 1L;
                        for (int index = 0; index < items.Count; index++)
                        {
                            var inserter = items[index];
                            // Placeholders carry the row index as a suffix, for example the
                            // provider name for "Temp" followed by 2. This must match the
                            // parameter name built further down. The id placeholder instead passes
                            // "id2" through GetParamNameByProvider.
                            var IDbValues = inserter.Select(x => $"{GetParamNameByProvider(x.ColumnName)}{index}");
                            var values = string.Join(", ", IDbValues);

                            var id = GetParamNameByProvider($"id{index}");
                            // Each tuple ends with ", " and a line break, and the last of these is
                            // cut off below.
                            sqlBuild.AppendLine($"({id}, {values}), ");

                            var IIdParameter = command.CreateParameter();
                            IIdParameter.ParameterName = id;
                            IIdParameter.DbType = DbType.Int64;
                            IIdParameter.Value = idStart++;
                            command.Parameters.Add(IIdParameter);

                            foreach (var t in inserter)
                            {
                                var IParameter = command.CreateParameter();
                                if(dataSource!="System.Data.Odbc" || ((dataSource=="System.Data.Odbc" || dataSource=="MySQL") && t.DbType != DbType.Decimal))
                                    IParameter.DbType = t.DbType;
                                IParameter.ParameterName = GetParamNameByProvider(t.ColumnName) + index.ToString();
                                IParameter.Value = toValueType(t.DbType, t.ColumnValue);
                                command.Parameters.Add(IParameter);
                            }
                        }

                        var sql = sqlBuild.ToString();
                        // The last comma is the one after the final tuple. Cutting there also
                        // drops the trailing space and line break, so "(@id1, @A1), " ends as
                        // "(@id1, @A1)".
                        var trailCommaIndex = sql.LastIndexOf(',');
                        if (trailCommaIndex > 0) { sql = sql.Substring(0, trailCommaIndex); }

                        command.CommandText = sql;

                        result = ExecuteNonQuery(command, "Couldn't write on " + tableName + " Attempt:{0}");
                    }

                }
            }
            catch (Exception e) { RuntimeLogger_HandleLog("Error on InsertItem: " + e.Message, MessageSeverity.Error, RuntimeSource.Database); }
            // The rows affected by the single multi-row statement, or -1 after a logged error.
            return result;
        }

        }
}
