using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Linq;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using DatabaseEditor.Utils;
using Kernel.DataBaseHelper;
using Kernel.Helpers;
using Kernel.Messages;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace ZentaDex.Libs
{
    /// <summary>
    /// Database functions behind SVDBConnection and the web API. Statements run on a connection
    /// opened for the call (ODBC when no provider is named); database documents are created and
    /// changed through the database editor's DatabaseUtil. Failures are logged and reported as
    /// false, -1 or an empty list.
    /// </summary>
    public abstract class SVDatabase
    {
        private const string DefaultProvider = "System.Data.Odbc";

        public static bool Connect(string providerName, string connString, ref IDbConnection conn)
        {
            try
            {
                conn = DataProvider.GetDbConnection(providerName, connString);
                conn.Open();
                return true;
            }
            catch (Exception ex)
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.FunctionLibrary, ex);
                return false;
            }
        }

        public static void Disconnect(ref OdbcConnection conn)
        {
            conn?.Close();
            conn = null;
        }

        public static void Disconnect(ref IDbConnection conn)
        {
            conn?.Close();
            conn = null;
        }

        public static List<List<string>> Select(string connParameter, string selString)
        {
            return Select(DefaultProvider, connParameter, selString);
        }

        /// <summary>
        /// One list per row, each value as text (a DB null as an empty string).
        /// </summary>
        public static List<List<string>> Select(string provider, string connString, string selString)
        {
            var rows = new List<List<string>>();
            IDbConnection conn = null;
            if (!Connect(provider, connString, ref conn))
                return rows;
            try
            {
                using IDbCommand command = conn.CreateCommand();
                command.CommandText = selString;
                using IDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    var row = new List<string>();
                    for (int i = 0; i < reader.FieldCount; i++)
                        row.Add(reader.IsDBNull(i) ? "" : Convert.ToString(reader.GetValue(i)));
                    rows.Add(row);
                }
            }
            catch (Exception ex)
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.FunctionLibrary, string.Format(StringTable.RENRIVANFunctionLibrary_PHIDBConnection_QueryConnectionError, ex.Message));
            }
            finally
            {
                Disconnect(ref conn);
            }
            return rows;
        }

        public static int Insert(string connParameter, string insString) => Execute(DefaultProvider, connParameter, insString);

        public static int Insert(string provider, string connString, string insString) => Execute(provider, connString, insString);

        public static int Delete(string connParameter, string delString) => Execute(DefaultProvider, connParameter, delString);

        public static int Delete(string provider, string connString, string delString) => Execute(provider, connString, delString);

        public static int Update(string connParameter, string updString) => Execute(DefaultProvider, connParameter, updString);

        public static int Update(string provider, string connString, string updString) => Execute(provider, connString, updString);

        /// <summary>
        /// Rows affected, or -1 when the connection or the statement fails.
        /// </summary>
        private static int Execute(string provider, string connString, string sql)
        {
            IDbConnection conn = null;
            if (!Connect(provider, connString, ref conn))
                return -1;
            try
            {
                using IDbCommand command = conn.CreateCommand();
                command.CommandText = sql;
                return command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.FunctionLibrary, string.Format(StringTable.RENRIVANFunctionLibrary_PHIDBConnection_QueryConnectionError, ex.Message));
                return -1;
            }
            finally
            {
                Disconnect(ref conn);
            }
        }

        /// <summary>
        /// Checks every connection of the project settings (field 0 is its connection string) by
        /// opening and closing it; each one that fails is logged.
        /// </summary>
        public static void OpenDBConnections()
        {
            foreach (KeyValuePair<string, List<string>> item in ProjectSettingsHandler.DataBaseConnections)
            {
                IDbConnection conn = null;
                if (item.Value.Count == 0 || !Connect(DefaultProvider, item.Value[0], ref conn))
                    RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.FunctionLibrary, string.Format(StringTable.RENRIVANFunctionLibrary_PHIDBConnection_OpenDBConnections, item.Key));
                Disconnect(ref conn);
            }
        }

        public static List<string> GetDBConnections()
        {
            return ProjectSettingsHandler.DataBaseConnections.Keys.ToList();
        }

        public static DateTime ConvertTicksToDateTime(long ticks)
        {
            return ConvertTicksToDateTime(ticks, false);
        }

        /// <summary>
        /// The ticks as the database stores them (UTC), given back in UTC or in local time;
        /// ticks out of the DateTime range are logged and give DateTime.MinValue.
        /// </summary>
        public static DateTime ConvertTicksToDateTime(long ticks, bool isUTC)
        {
            if (ticks < DateTime.MinValue.Ticks || ticks > DateTime.MaxValue.Ticks)
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.FunctionLibrary, StringTable.RENRIVANFunctionLibrary_PHIDBConnection_ConvertTicksToDateTime);
                return DateTime.MinValue;
            }
            DateTime utc = new DateTime(ticks, DateTimeKind.Utc);
            return isUTC ? utc : utc.ToLocalTime();
        }

        /// <summary>
        /// Retry interval and timeout as a new database document has them (10 and 10), action 0
        /// (get and store for all points).
        /// </summary>
        public static bool CreateDatabase(string docName, string connectionItem)
        {
            return CreateDatabase(docName, connectionItem, 0, 10, 10);
        }

        public static bool CreateDatabase(string docName, string connectionItem, int action, int retryInterval, int timeout)
        {
            return CreateDatabase(null, docName, connectionItem, action, retryInterval, timeout);
        }

        public static bool CreateDatabase(string channelName, string docName, string connectionItem, int action, int retryInterval, int timeout)
        {
            return DatabaseUtil.CreateDatabase(channelName, docName, connectionItem, action, retryInterval, timeout);
        }

        public static bool CreateTableQuery(string docName, string queryName, string tableName, string key, string value, string ts, string quality)
        {
            return DatabaseUtil.CreateTableQuery(docName, queryName, tableName, key, value, ts, quality);
        }

        public static void AppendTagsToDatabase(string docName, string tagName, string itemValue)
        {
            AppendTagsToDatabase(docName, tagName, itemValue, out _);
        }

        public static void AppendTagsToDatabase(string docName, Dictionary<string, string> tags)
        {
            AppendTagsToDatabase(docName, tags, out _);
        }

        public static void AppendTagsToDatabase(string docName, string tagName, string itemValue, out bool ret)
        {
            AppendTagsToDatabase(docName, new Dictionary<string, string> { { tagName, itemValue } }, out ret);
        }

        public static void AppendTagsToDatabase(string docName, Dictionary<string, string> tags, out bool ret)
        {
            ret = DatabaseUtil.AppendTagsToDatabase(docName, tags);
        }

        public static void RemoveTagsFromDatabase(string docName, string tagName)
        {
            RemoveTagsFromDatabase(docName, tagName, out _);
        }

        public static void RemoveTagsFromDatabase(string docName, List<string> tags)
        {
            RemoveTagsFromDatabase(docName, tags, out _);
        }

        public static void RemoveTagsFromDatabase(string docName, string tagName, out bool ret)
        {
            RemoveTagsFromDatabase(docName, new List<string> { tagName }, out ret);
        }

        public static void RemoveTagsFromDatabase(string docName, List<string> tags, out bool ret)
        {
            ret = DatabaseUtil.RemoveTagsFromDatabase(docName, tags);
        }
    }
}
