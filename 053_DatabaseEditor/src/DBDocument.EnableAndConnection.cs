/*
 * Keeps the document's Enable expression and its database connection. LoadSaveExpression turns the
 * Enable text into either a cached constant or an expression object subscribed to the engine.
 * EvaluateEnable reads that result and EnableChanged re-executes it. OpenConnection opens or
 * reuses the shared connection field, updates the status tag, and uses a timeout counter to limit
 * retries after a failure. Tables and GetCommand both call OpenConnection first. Each falls back
 * to an empty result or null, closing the connection when the schema query or command creation
 * throws.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using ConfigSuite;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Editors;
using Kernel;
using Kernel.DataBaseHelper;
using Kernel.Engine;
using Kernel.Exceptions;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Tag;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace DatabaseEditor
{
    public partial class DBDocument : AbstractDocument, IReferencedObject, IDriverAsDeviceDocument
    {
        public void LoadSaveExpression(IEngine eng, bool activate)
        {
            // ToUpper makes the literal match case-insensitive, so "true", "True" and "TRUE" all
            // take the constant branch and no expression is built.
            switch (enableValue.ToUpper())
            {
                case "TRUE":
                    cachedEnableResult = true;
                    // Clearing enableLogic makes EvaluateEnable and EnableChanged ignore any
                    // expression left from an earlier load.
                    enableLogic = null;
                    break;
                case "FALSE":
                    cachedEnableResult = false;
                    enableLogic = null;
                    break;
                default:
                    // A null cache sends EvaluateEnable to the expression branch. The
                    // null-conditional guards the case where BuildDll leaves enableLogic null, and
                    // then EvaluateEnable returns false.
                    cachedEnableResult = null;
                    BuildDll(true);
                    enableLogic?.Subscribe(eng, this, 0, activate);
                    break;
            }
        }

        /// <summary>
        /// Avalia se o documento deve preencher a tag Enable com true ou false
        /// </summary>
        public bool EvaluateEnable()
        {
            // False is the result when there is neither a cached constant nor an expression.
            var enable = false;
            if (cachedEnableResult != null)
            {
                enable = cachedEnableResult.Value;
            }
            else if (enableLogic != null)
            {
                try
                {
                    // Reading the last result is preferred to executing again. Only when the read
                    // throws ExprNotExecutedExpection is the expression run once here and read
                    // again.
                    enable = enableLogic.LastResultBool;
                }
                catch (ExprNotExecutedExpection)
                {
                    try
                    {
                        enableLogic.Execute();
                        enable = enableLogic.LastResultBool;
                    }
                    catch (Exception ex)
                    {
                        // An error while executing is logged with the document name and disables
                        // the document rather than propagating.
                        Logger.Log(MessageSeverity.Error, new MessageData(StringTable.History_EnableExpr_Error, FullNameDocument, ex, GetEditorReference()));
                        enable = false;
                    }
                }
            }
            return enable;
        }

        /// <summary>
        /// Aciona o documento para avaliação da tag Enable
        /// </summary>
        public void EnableChanged()
        {
            // Executing an expression that is not subscribed is skipped, so a document loaded with
            // a TRUE or FALSE literal ignores this call.
            if (enableLogic?.IsSubscribed == true)
            {
                enableLogic.Execute<bool>();
            }
        }

        /// <summary>
        /// A null connection counts as closed, so this never throws before the first open.
        /// </summary>
        private bool IsConnectionOpen() => connection == null ? false : connection.State == ConnectionState.Open;

        public bool OpenConnection()
        {
            if (string.IsNullOrEmpty(connectionString))
            {
                return false;
            }
            // An already open connection is reused unless connectionChanged was set, which forces
            // a close and reopen.
            if (IsConnectionOpen() && !connectionChanged)
            {
                // A Conexão já está aberta.
                return true;
            }

            // Outside runtime, isOpen is set to true after a failed attempt, so later design-time
            // calls return false without retrying.
            if (!ConfigSuite.RuntimeConfiguration.Program.IsRuntime && isOpen)
            {
                return false;
            }

            // The first failed attempt starts the counter. Later calls return false without
            // opening until it times out, which restarts it, so another attempt is made once every
            // retryInterval. The counter is cleared only on success.
            if (timeoutCounter == null)
            {
                // The counter is created just before an attempt. If that attempt fails it stays
                // set, and calls return false until IsTimedOut reports true.
                timeoutCounter = new TimeoutCounter(retryInterval, false);
            }
            else if (!timeoutCounter.IsTimedOut)
            {
                return false;
            }

            try
            {
                if (connection != null)
                {
                    // Any previous connection is closed before a new one replaces the field, so
                    // the old object is not abandoned while open.
                    CloseConnection(false);
                }

                // The status tag is set to 1 for the duration of the attempt, then to 0 on success
                // or -1 in the catch.
                UpdateStatusTag(1, 0);
                connection = DataProvider.GetDbConnection(Provider, connectionString);
                connection?.Open();
                connectionOpened = true;
                connectionChanged = false;
                UpdateStatusTag(0, 0);
                // Clearing the counter means the next failure starts a new retry interval instead
                // of waiting on an old one.
                timeoutCounter = null;
                return true;
            }
            catch (Exception ex)
            {
                // The connection string is masked before it reaches the log. If it cannot be
                // parsed, an empty string is logged in its place.
                var message = string.Format(StringTable.DatabaseError_Open, HidePassword(connectionString), ex.Message);
                if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                {
                    RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Database, message);
                }
                else
                {
                    Logger.Log(MessageSeverity.Error, message);
                    isOpen = true;
                }
                UpdateStatusTag(-1, 0);
                return false;
            }
        }

        private static string HidePassword(string value)
        {
            try
            {
                // Parsing through DbConnectionStringBuilder finds the keys whatever their case.
                // For example, "Server=s;Password=abc" comes back with the password value replaced
                // by asterisks.
                var builder = new DbConnectionStringBuilder { ConnectionString = value };
                foreach (var key in new[] { "Password", "Pwd" })
                {
                    if (builder.ContainsKey(key))
                    {
                        builder[key] = "*****";
                    }
                }
                return builder.ConnectionString;
            }
            catch (ArgumentException)
            {
                // ArgumentException means the string is malformed. Nothing from it is returned, so
                // no unmasked part can reach the log.
                return string.Empty;
            }
        }

        public string[] Tables
        {
            get
            {
                string[] restrictions;

                if (OpenConnection())
                {
                    if (connection is DbConnection)
                    {
                        try
                        {
                            DataTable tablesSchema;

                            switch (SelectedProvider)
                            {
                                case DBProvider.SqlClient:
                                    // Each provider's Tables schema takes restrictions in a
                                    // different position and count. The last slot filters base
                                    // tables for SqlClient and MySQL, and the second slot limits
                                    // PostgreSQL to the public schema.
                                    restrictions = new string[] { null, null, null, "BASE TABLE" };
                                    break;
                                case DBProvider.OracleClient:
                                    restrictions = new string[2];
                                    break;
                                case DBProvider.MySQL:
                                    restrictions = new string[] { null, connection.Database, null, "BASE TABLE" };
                                    break;
                                case DBProvider.PostgresSQL:
                                    restrictions = new string[] { null, "public", null, null };
                                    break;
                                case DBProvider.Odbc:
                                    restrictions = new string[3];
                                    break;
                                case DBProvider.OleDB:
                                default:
                                    restrictions = new string[] { null, null, null, "TABLE" };
                                    break;
                            }

                            // OleDb connections are queried through GetOleDbSchemaTable with
                            // OleDbSchemaGuid.Tables rather than GetSchema.
                            if (connection is OleDbConnection)
                            {
                                tablesSchema = ((OleDbConnection)connection).GetOleDbSchemaTable(OleDbSchemaGuid.Tables, restrictions);
                            }
                            else
                            {
                                tablesSchema = ((DbConnection)connection).GetSchema("Tables", restrictions);
                            }

                            var result = new string[tablesSchema.Rows.Count];
                            for (var i = 0; i < tablesSchema.Rows.Count; i++)
                            {
                                result[i] = tablesSchema.Rows[i]["TABLE_NAME"]?.ToString();
                            }
                            // Names are sorted so callers get them in alphabetical order whatever
                            // order the provider returned.
                            Array.Sort(result);
                            return result;
                        }
                        catch (Exception ex)
                        {
                            // A schema failure closes the connection, so the next OpenConnection
                            // builds a fresh one.
                            CloseConnection(false);
                            Logger.Log(MessageSeverity.Error, new MessageData(ex, Name));
                            return new string[] { };
                        }
                    }
                }
                // An empty array, not null, is returned when no connection could be opened.
                return new string[] { };
            }
        }

        public IDbCommand GetCommand()
        {
            if (!OpenConnection())
            {
                return null;
            }

            IDbCommand dbCmd;
            try
            {
                dbCmd = connection.CreateCommand();
            }
            catch (Exception ex)
            {
                // Closing here means a broken connection is rebuilt on the next call. Callers must
                // handle a null command both here and when the open fails.
                CloseConnection(false);
                Logger.Log(MessageSeverity.Error, new MessageData(ex, Name));
                dbCmd = null;
            }

            return dbCmd;
        }
    }
}
