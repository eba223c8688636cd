/*
 * Manages one shared database connection for a named project connection, whose connection string,
 * provider and password the constructor takes from project settings. The save methods and the
 * table methods build a table name from a prefix, a name and a suffix derived from a connection
 * name. They call OpenConnection when needed, and all of them except the list-based CreateTable
 * run inside connectionLock. RenameTable and CreateTable close and dispose the connection when
 * they finish, so the next call has to reopen it. Errors are logged to the runtime logger when
 * running as runtime, and to the general logger otherwise.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using ConfigSuite.ProjectSettings;
using ConfigSuite.RuntimeConfiguration;
using Kernel.Alarm;
using Kernel.Helpers;
using Kernel.Messages;
using Npgsql;

namespace Kernel.DataBaseHelper
{
    public partial class DatabaseManager
    {
        #region Attributes

        /// <summary>
        /// Database connection.
        /// </summary>
#pragma warning disable
        private IDbConnection _conn;
#pragma warning restore

        private TimeoutCounter _devConnectionRetryTimer;

        public bool _isUndoRedo;
        private bool _callCloseEvents;
        /// <summary>
        /// Timeout in milliseconds, 60000 by default; CheckConnectionErrors replaces it with the
        /// connection string's "Connect Timeout" seconds times 1000.
        /// </summary>
        private int _lifeTimeCounter;
        private string _connectionString;
        // The provider is the data source the project's connection names (PostgresSQL, MySQL,
        // System.Data.Odbc, ...; MicrosoftAccess goes through OLE DB).
        public string dataSource;
        /// <summary>
        /// Third entry of the settings list; when it is empty, SaveItem returns false without
        /// trying to connect.
        /// </summary>
        private string _pass;
        private string _catalogName;
        private HashSet<string> _dbCommand;
        private Thread _workerThread;
        #endregion
        #region Contructor

        /// <summary>
        /// Holds the connection name only when it matched a settings key, otherwise null; HasTable
        /// and RenameTable pass it to GetSuffix.
        /// </summary>
        private readonly string _databaseConnection;
        public string DatabaseConnection
        {
            get
            {
                return _databaseConnection;
            }
        }


        /// <summary>
        /// Get database connection string from config file.
        /// </summary>
        public DatabaseManager(string conn)
        {
            _isUndoRedo = false;
            _callCloseEvents = false;
            _lifeTimeCounter = 60000;

            _dbCommand = new HashSet<string>();

            // With an empty name, the connection string and password stay null, so each data and
            // table method here returns at its first check.
            if (string.IsNullOrEmpty(conn))
            {
                return;
            }
            // Compares the name with each key by exact string equality and stops at the match;
            // when no key matches, every connection field stays unset.
            foreach (string item in ProjectSettingsHandler.DataBaseConnections.Keys)
            {
                if (conn.Equals(item))
                {
                    if (ProjectSettingsHandler.DataBaseConnections.TryGetValue(item, out List<string> connectionStrings))
                    {
                        // Reads the settings entry by position: [0] connection string, [1]
                        // provider, [2] password. Missing positions become empty strings, so a
                        // one-entry list leaves the password empty.
                        _connectionString = connectionStrings.Count > 0 ? connectionStrings[0] : "";
                        dataSource = connectionStrings.Count > 1 ? connectionStrings[1] : "";
                        _pass = connectionStrings.Count > 2 ? connectionStrings[2] : "";
                        CheckConnectionErrors(_connectionString);
                    }
                    _databaseConnection = conn;
                    return;
                }

            }
        }

        #endregion
        #region Methods

        #region Events

        /// <summary>
        /// Casts the argument to Exception, so any other object throws InvalidCastException here.
        /// </summary>
        private static void Logger_HandleError(object c)
        {
            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.Database, (Exception)c);
            }
            else
            {
                Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, (Exception)c);
            }
        }

        /// <summary>
        /// Casts the argument to string; if not given, severity defaults to Error and source to
        /// Database.
        /// </summary>
        private static void RuntimeLogger_HandleLog(object c, ConfigSuite.ProjectSettings.LogLevel.MessageSeverity d = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource e = RuntimeSource.Database)
        {
            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                RuntimeLogger.Log(d, e, (string)c);
            }
            else
            {
                Logger.Log(d, (string)c);
            }
        }
        private void CheckConnectionErrors(string c)
        {
            //se for vazia nao faz nada
            if (string.IsNullOrEmpty(c) || c.IndexOf("Connect Timeout") == -1)
            {
                return;
            }

            // Only segments that start exactly with "Connect Timeout" count, so " Connect
            // Timeout=5" with a leading space passes the IndexOf check but is skipped here. For
            // "Server=x;Connect Timeout=15", the counter becomes 15000; a non-numeric value keeps
            // the previous value, and when several segments match, the last parsable one wins.
            string[] strConnection = c.Split(';');


            for (int i = 0; i < strConnection.Length; i++)
            {
                if (strConnection[i].StartsWith("Connect Timeout"))
                {
                    //ao encontrar tem o tempo da string utilizada
                    if (int.TryParse(strConnection[i].Split('=').Last(), out int result))
                    {
                        //guarda o tempo na variavel.
                        _lifeTimeCounter = result * 1000;
                    }
                }
            }


        }

        #endregion
        #region Methods - Data manipulation

        /// <summary>
        /// Checks only the password, makes one attempt to open the connection with no wait, and
        /// returns true once InsertItem returns.
        /// </summary>
        public bool SaveItem(string tagName, List<DataBaseItems> item, string prefix, string databaseName)
        {
            if (string.IsNullOrEmpty(_pass))
            {
                return false;
            }
            // All calls on one manager are serialized around the shared connection.
            lock (connectionLock)
            {
                if (!IsConnectionOpen())
                {
                    OpenConnection(_connectionString, _pass);
                    if (!IsConnectionOpen())
                    {
                        return false;
                    }
                }
                // With prefix "hist_", tag "Tank1" and databaseName "Main", the name is
                // "hist_Tank1_" plus GetSuffix("Main"); with an empty databaseName, it is just
                // "hist_Tank1".
                string tableName = prefix + tagName + (string.IsNullOrEmpty(databaseName) ? "" : ("_" + GetSuffix(databaseName)));
                InsertItem(tableName, item);
            }
            return true;
        }
        /// <summary>
        /// Requires both the connection string and the password. When tryConnect is true, a failed
        /// open is followed by a one-second pause and a final check, without a second
        /// OpenConnection call.
        /// </summary>
        public bool SaveItem(string tagName, List<List<DataBaseItems>> items, string prefix, string databaseName, bool insertTogether = false, bool tryConnect = true)
        {
            if (string.IsNullOrEmpty(_connectionString) || string.IsNullOrEmpty(_pass))
            {
                return false;
            }
            lock (connectionLock)
            {
                if (!IsConnectionOpen())
                {
                    if (tryConnect)
                    {
                        OpenConnection(_connectionString, _pass);
                        if (!IsConnectionOpen())
                        {
                            Thread.Sleep(1000);
                        }
                    }
                    else
                    {
                        OpenConnection(_connectionString, _pass);
                    }

                    if (!IsConnectionOpen()) { return false; }
                }
                string tableName = prefix + tagName + (string.IsNullOrEmpty(databaseName) ? "" : ("_" + GetSuffix(databaseName)));
                // insertTogether passes the whole batch to InsertItems in one call; otherwise each
                // row list goes to InsertItem in list order.
                if (insertTogether)
                {
                    InsertItems(tableName, items);
                }
                else
                {
                    foreach (List<DataBaseItems> item in items)
                    {
                        InsertItem(tableName, item);
                    }
                }
            }
            return true;
        }




        #endregion
        #region Methods - Table manipulation

        /// <summary>
        /// Returns false early only when both the connection string and the password are empty. It
        /// calls OpenConnection on every call, leaves the connection open, and turns any exception
        /// into false.
        /// </summary>
        public bool HasTable(string prefix, string name)
        {
            bool exists = false;
            if (string.IsNullOrEmpty(_connectionString) && string.IsNullOrEmpty(_pass))
            {
                return exists;
            }
            lock (connectionLock)
            {
                string tableName = string.Empty;
                try
                {
                    OpenConnection(_connectionString, _pass);
                    if (!IsConnectionOpen())
                    {
                        Thread.Sleep(1000);
                    }
                    if (IsConnectionOpen())
                    {
                        // Always puts "_" before the suffix of this manager's own connection name,
                        // unlike SaveItem, which leaves the suffix off for an empty name.
                        tableName = prefix + name + "_" + GetSuffix(_databaseConnection);
                        exists = CheckTableExists(tableName);
                    }
                }
                catch
                {
                    return exists;
                }

                return exists;
            }
        }

        /// <summary>
        /// Cuts the list into consecutive chunks of nSize; 300 items with the default 149 give
        /// chunks of 149, 149 and 2, and an empty list gives an empty result.
        /// </summary>
        public static List<List<Tuple<string, AlarmFields>>> SplitList(List<Tuple<string, AlarmFields>> listToBeSplited, int nSize = 149)
        {
            List<List<Tuple<string, AlarmFields>>> list = new List<List<Tuple<string, AlarmFields>>>();

            for (int i = 0; i < listToBeSplited.Count; i += nSize)
            {
                list.Add(listToBeSplited.GetRange(i, Math.Min(nSize, listToBeSplited.Count - i)));
            }
            return list;
        }

        /// <summary>
        /// The new name is the current name plus "_" and newSufix: prefix "hist_", name "Tank1" and
        /// newSufix "old" give "hist_Tank1_&lt;suffix&gt;_old".
        /// </summary>
        public void RenameTable(string prefix, string name, string newSufix)
        {
            if (string.IsNullOrEmpty(_connectionString) && string.IsNullOrEmpty(_pass))
            {
                return;
            }
            lock (connectionLock)
            {
                try
                {
                    OpenConnection(_connectionString, _pass);
                    if (!IsConnectionOpen())
                    {
                        System.Threading.Thread.Sleep(1000);
                    }
                    if (IsConnectionOpen())
                    {
                        string tableName = prefix + name + "_" + GetSuffix(_databaseConnection);
                        string newTableName = tableName + "_" + newSufix;

                        System.Data.IDbCommand comd = _conn.CreateCommand();

                        string sql;
                        if (_conn is Npgsql.NpgsqlConnection)
                        {
                            // Only word characters, "$" and "." are allowed, because the
                            // PostgreSQL branch puts the names straight into ALTER TABLE. The
                            // ArgumentException is caught below and logged, not passed to the
                            // caller.
                            if (!Regex.IsMatch(newTableName, @"^[\w$.]+$"))
                            {
                                comd.Dispose();
                                throw new ArgumentException("Invalid table name: " + newTableName);
                            }
                            sql = string.Format(@"ALTER TABLE {0} RENAME TO {1}", tableName, newTableName);
                        }
                        else
                            sql = string.Format(@"EXEC sp_rename '{0}', '{1}'", tableName.Replace("'", "''"), newTableName.Replace("'", "''"));
                        comd.CommandText = (sql);

                        comd.ExecuteNonQuery();

                        comd.Dispose();
                    }
                }
                catch (Exception c)
                {
                    Logger_HandleError(c);
                }
                // Runs after both success and a logged failure, so the connection is always closed
                // after a rename and the next operation must reopen it.
                _conn.Close();
                _conn.Dispose();
            }
        }


        /// <summary>
        /// O metodo recebe uma Lista de Database Items e cria a tabela correspondente na base de dados
        /// </summary>
        /// <param Name="item"></param>
        /// <param Name="prefix"></param>
        /// <param Name="databaseConnection"></param>
        public void CreateTable(List<DataBaseItems> item, string prefix, string databaseConnection)
        {
            // Returns early only when both the connection string and the password are empty; if
            // the connection still fails to open after a one-second pause, it returns without
            // closing.
            if (string.IsNullOrEmpty(_connectionString) && string.IsNullOrEmpty(_pass))
            {
                return;
            }

            OpenConnection(_connectionString, _pass);
            if (!IsConnectionOpen())
            {
                System.Threading.Thread.Sleep(1000);
            }
            if (!IsConnectionOpen())
            {
                return;
            }
            // The table name has no tag part: prefix "alarms" with connection "Main" gives
            // "alarms_" plus GetSuffix("Main").
            string tableName = prefix + "_" + GetSuffix(databaseConnection);

            if (!CheckTableExists(tableName))
            {
                // Passes the table to the overload that takes a table name only when it does not
                // already exist, so repeated calls do not recreate it.
                CreateTable(tableName, item);
            }
            _conn.Close();
            _conn.Dispose();
        }


        #endregion
        #endregion
    }
}
