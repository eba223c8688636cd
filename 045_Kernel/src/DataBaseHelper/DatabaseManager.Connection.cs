/*
 * Opens, checks and closes the DatabaseManager connection, and tells which database backend is in
 * use from dataSource and the ODBC driver name. OpenConnection is the core: TryConnect,
 * TruncateTable and DriverContains call it. It starts the open on a worker thread and waits a
 * bounded time for it. The members share _conn, _workerThread, _devConnectionRetryTimer and
 * ConnectionError. Only TruncateTable holds connectionLock.
 */
using System;
using System.Linq;
using System.Data.Odbc;
using System.Data;
using Kernel.Helpers;

namespace Kernel.DataBaseHelper
{
    public partial class DatabaseManager
    {
        /// <summary>
        /// Opens the connection, runs TRUNCATE, then closes and disposes the connection whatever
        /// the outcome. Failures, including a rejected name, are logged as warnings and never
        /// thrown. An empty connection string returns at once.
        /// </summary>
        public void TruncateTable(string tableName)
        {
            if (string.IsNullOrEmpty(this._connectionString))
                return;

            lock (this.connectionLock)
            {
                try
                {
                    this.OpenConnection(this._connectionString, this.dataSource);

                    // OpenConnection waits at most one second for the worker, so this gives a
                    // slower open one more second before the check.
                    if (!this.IsConnectionOpen())
                        System.Threading.Thread.Sleep(1000);

                    if (this.IsConnectionOpen())
                    {
                        // The name is pasted into the SQL text, so only word characters, dots,
                        // brackets, double quotes and backticks pass. For example "dbo.[Orders]"
                        // passes, but "Orders; DROP" fails on its space and semicolon. A null name
                        // becomes empty and fails.
                        if (!System.Text.RegularExpressions.Regex.IsMatch(tableName ?? string.Empty, @"^[\w\.\[\]""`]+$"))
                            throw new ArgumentException("Invalid table name.", nameof(tableName));

                        IDbCommand command = this._conn.CreateCommand();
                        command.CommandText = string.Format("TRUNCATE TABLE {0}", tableName);
                        command.ExecuteNonQuery();
                        command.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, ex);
                }

                // Closing here means every truncate reopens the connection, even after a failed
                // one.
                if (this._conn != null)
                {
                    this._conn.Close();
                    this._conn.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns true only if the worker marks isOpen within the one-second join. A false result
        /// can still mean the open is running on the worker. The retry timer bounds how long
        /// repeated attempts may go on. Once it times out, the error is set, the worker is
        /// interrupted and the timer is dropped, so a later attempt gets a fresh timer.
        /// </summary>
        private bool OpenConnection(string connectionString, string driver)
        {
            DatabaseManager.ConnectionAttempt oConfig = new DatabaseManager.ConnectionAttempt();
            bool retorno = false;

            oConfig.owner = this;
            oConfig.driver = driver;
            oConfig.connectionString = connectionString;

            try
            {
                if (string.IsNullOrEmpty(oConfig.connectionString))
                    return false;

                // Unless _callCloseEvents is set, an open connection is reused. An error recorded in the
                // last ten seconds also stops a new attempt.
                if (!this._callCloseEvents)
                {
                    if (this.IsConnectionOpen())
                        return this.IsConnectionOpen();

                    if (!string.IsNullOrEmpty(this.ConnectionError))
                        return this.IsConnectionOpen();
                }

                #region TimeoutCounter

                // The first attempt creates and starts the timer that later attempts are measured
                // against.
                if (this._devConnectionRetryTimer == null)
                {
                    this._devConnectionRetryTimer = new Kernel.Helpers.TimeoutCounter(this._lifeTimeCounter, true);
                    this._devConnectionRetryTimer.Reset();
                }
                else if (this._devConnectionRetryTimer.IsTimedOut)
                {
                    this.ConnectionError = ConfigSuite.Internationalization.StringTable.Database_Connection_Error_Timeout;

                    if (this._workerThread != null)
                    {
                        this._workerThread.Interrupt();
                        this._workerThread = null;
                    }

                    this._devConnectionRetryTimer = null;
                    return false;
                }
                else if (this._workerThread != null && this._workerThread.IsAlive)
                {
                    // A previous worker that is still running gets one more second to finish
                    // before the check below.
                    this._workerThread.Join(1000);
                }

                #endregion

                if (this._workerThread != null)
                {
                    // No second worker is started while one is still alive, so the caller just
                    // gets false.
                    if (this._workerThread.IsAlive)
                        return false;

                    this._workerThread.Interrupt();
                    this._workerThread = null;
                }

                oConfig.isOpen = false;
                this._workerThread = new System.Threading.Thread(new System.Threading.ThreadStart(oConfig.Open));
                this._workerThread.Start();
                this._workerThread.Join(1000);
                retorno = oConfig.isOpen;
            }
            catch
            {
                // Disposes any half-made connection. The generic error is set only when there was
                // no connection object.
                try
                {
                    if (this._conn != null)
                    {
                        this._conn.Close();
                        this._conn.Dispose();
                        this._conn = null;
                    }
                    else
                        this.ConnectionError = ConfigSuite.Internationalization.StringTable.Database_Connection_Error;
                }
                catch { } // do nothing.

                retorno = false;
            }

            return retorno;
        }

        /// <summary>
        /// Close is called only for states valued above Connecting (Executing, Fetching, Broken).
        /// Dispose is called in every case. Clearing the worker and the timer makes the next
        /// OpenConnection start over. It always returns false, so callers can return its result
        /// directly.
        /// </summary>
        private bool HandleConnectionFailure(Exception exception, string message)
        {
            try
            {
                if (this._conn != null)
                {
                    if (this._conn.State > ConnectionState.Connecting)
                        this._conn.Close();

                    this._conn.Dispose();
                    this._conn = null;
                }

                this.ConnectionError = message;
                Logger_HandleError(exception);
                this._workerThread = null;
                this._devConnectionRetryTimer = null;
            }
            catch { } // do nothing.

            return false;
        }

        /// <summary>
        /// Setting a non-empty value schedules DefaultTaskContinuationAction after ten seconds.
        /// Null or empty schedules nothing.
        /// </summary>
        public string ConnectionError
        {
            get
            {
                return this._connectionError;
            }
            set
            {
                this._connectionError = value;

                if (!string.IsNullOrEmpty(this._connectionError))
                    System.Threading.Tasks.Task.Delay(10000).ContinueWith(new Action<System.Threading.Tasks.Task>(DefaultTaskContinuationAction));
            }
        }

        /// <summary>
        /// tries counts attempts, with a one-second pause between them. For example, 3 gives up to
        /// three attempts and two sleeps. Zero or a negative value never reaches zero when
        /// decremented, so the loop repeats until a connection opens.
        /// </summary>
        public bool TryConnect(int tries = 1)
        {
            bool retorno;

            while (true)
            {
                retorno = this.OpenConnection(this._connectionString, this.dataSource);
                if (retorno)
                    break;

                if ((tries = tries - 1) == 0)
                    break;

                System.Threading.Thread.Sleep(1000);
            }

            return retorno;
        }

        private bool IsConnectionOpen()
        {
            if (this._conn != null)
                return this._conn.State == ConnectionState.Open;

            return false;
        }

        /// <summary>
        /// Returns true for a MySqlConnector connection, a "MySQL" data source, or an ODBC driver
        /// name containing "myodbc".
        /// </summary>
        public bool IsOdbcMySql()
        {
            if (this._conn is MySqlConnector.MySqlConnection)
                return true;
            if (this.dataSource == "MySQL")
                return true;

            return this.DriverContains("myodbc");
        }

        public bool IsOdbcSqlLite()
        {
            return this.DriverContains("sqlite");
        }

        public bool IsOdbcSqlServer()
        {
            if (this.DriverContains("SQLSRV"))
                return true;

            return this.DriverContains("msodbcsql");
        }

        /// <summary>
        /// Applies only to the "OdbcDsn" source. It can open the connection and sleep a second as a
        /// side effect. The test is a case-sensitive substring match on OdbcConnection.Driver.
        /// </summary>
        private bool DriverContains(string driverName)
        {
            if (!(this.dataSource == "OdbcDsn"))
                return false;

            if (!this.IsConnectionOpen())
            {
                this.OpenConnection(this._connectionString, this.dataSource);
                System.Threading.Thread.Sleep(1000);
            }

            // An OdbcDsn source can still hold a MySqlConnector connection, which counts as
            // myodbc.
            if (driverName == "myodbc" && this._conn is MySqlConnector.MySqlConnection)
                return true;

            System.Data.Odbc.OdbcConnection oConexaoTeste = this._conn as System.Data.Odbc.OdbcConnection;
            if (oConexaoTeste == null)
                return false;

            if (oConexaoTeste.Driver != null)
                return oConexaoTeste.Driver.Contains(driverName);

            return false;
        }

        /// <summary>
        /// These flags compare dataSource exactly and case-sensitively, and need no open
        /// connection.
        /// </summary>
        public bool IsMicrosoftAccess { get { return this.dataSource == "MicrosoftAccess"; } }

        public bool IsOracle { get { return this.dataSource == "Oracle.ManagedDataAccess.Client"; } }

        public bool IsSqlClient { get { return this.dataSource == "System.Data.SqlClient"; } }

        public bool IsPostgresSQL { get { return this.dataSource == "PostgresSQL"; } }
    }
}
