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
        /// Work runs under a lock so only one caller opens, uses and closes the shared connection
        /// at a time.
        /// </summary>
        public void TruncateTable(string tableName)
        {
            if (string.IsNullOrEmpty(this.qiHp8tQkwa))
                return;

            lock (this.connectionLock)
            {
                try
                {
                    this.OpenConnection(this.qiHp8tQkwa, this.pbmp3eVhnZ);

                    // The connect worker is only awaited for one second, so a slow open gets one
                    // more second here before the command is skipped.
                    if (!this.IsConnectionOpen())
                        System.Threading.Thread.Sleep(1000);

                    if (this.IsConnectionOpen())
                    {
                        // The name is inserted into the SQL text, so only word characters, dots,
                        // brackets, double quotes and backticks are allowed; this lets
                        // schema-qualified and quoted names through. A null name becomes empty and
                        // fails, since the pattern needs at least one character.
                        if (!System.Text.RegularExpressions.Regex.IsMatch(tableName ?? string.Empty, @"^[\w\.\[\]""`]+$"))
                            throw new ArgumentException("Invalid table name.", nameof(tableName));

                        IDbCommand command = this.HlQpfutouF.CreateCommand();
                        command.CommandText = string.Format("TRUNCATE TABLE {0}", tableName);
                        command.ExecuteNonQuery();
                        command.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, ex);
                }

                // The connection is closed and disposed after every call, whether or not the
                // truncate succeeded.
                if (this.HlQpfutouF != null)
                {
                    this.HlQpfutouF.Close();
                    this.HlQpfutouF.Dispose();
                }
            }
        }

        private bool OpenConnection(string connectionString, string driver)
        {
            DatabaseManager.bj oConfig = new DatabaseManager.bj();
            bool retorno = false;

            oConfig.U2w2f0238q = this;
            oConfig.njC2ySC0Gs = driver;
            oConfig.TY72SYd7r5 = connectionString;

            try
            {
                if (string.IsNullOrEmpty(oConfig.TY72SYd7r5))
                    return false;

                // Unless BAQpSFvTkb is set, an open connection is reused. An error recorded in the
                // last ten seconds also stops a new attempt.
                if (!this.BAQpSFvTkb)
                {
                    if (this.IsConnectionOpen())
                        return this.IsConnectionOpen();

                    if (!string.IsNullOrEmpty(this.ConnectionError))
                        return this.IsConnectionOpen();
                }

                #region TimeoutCounter

                // The first attempt starts the timeout counter. Later attempts share it until it
                // runs out or a failure clears it.
                if (this.LE8pyWohha == null)
                {
                    this.LE8pyWohha = new Kernel.Helpers.TimeoutCounter(this.fHNpLkUQGq, true);
                    this.LE8pyWohha.Reset();
                }
                else if (this.LE8pyWohha.IsTimedOut)
                {
                    // Once the timeout has passed, the error is recorded and the worker is
                    // stopped. The counter is cleared so the next call starts a fresh timeout
                    // window.
                    this.ConnectionError = ConfigSuite.Internationalization.StringTable.Database_Connection_Error_Timeout;

                    if (this.idepijVIMs != null)
                    {
                        this.idepijVIMs.Interrupt();
                        this.idepijVIMs = null;
                    }

                    this.LE8pyWohha = null;
                    return false;
                }
                else if (this.idepijVIMs != null && this.idepijVIMs.IsAlive)
                {
                    this.idepijVIMs.Join(1000);
                }

                #endregion

                // While a worker is still connecting, no second one is started; the call reports
                // failure instead.
                if (this.idepijVIMs != null)
                {
                    if (this.idepijVIMs.IsAlive)
                        return false;

                    this.idepijVIMs.Interrupt();
                    this.idepijVIMs = null;
                }

                // The result flag is reset before the worker starts and is read after a one-second
                // join. A worker that finishes later still leaves this call returning false.
                oConfig.aIv2LnoiYD = false;
                this.idepijVIMs = new System.Threading.Thread(new System.Threading.ThreadStart(oConfig.pc62vjCRLZ));
                this.idepijVIMs.Start();
                this.idepijVIMs.Join(1000);
                retorno = oConfig.aIv2LnoiYD;
            }
            catch
            {
                try
                {
                    if (this.HlQpfutouF != null)
                    {
                        this.HlQpfutouF.Close();
                        this.HlQpfutouF.Dispose();
                        this.HlQpfutouF = null;
                    }
                    else
                        this.ConnectionError = ConfigSuite.Internationalization.StringTable.Database_Connection_Error;
                }
                catch { } // do nothing.

                retorno = false;
            }

            return retorno;
        }

        private bool HandleConnectionFailure(Exception exception, string message)
        {
            try
            {
                if (this.HlQpfutouF != null)
                {
                    if (this.HlQpfutouF.State > ConnectionState.Connecting)
                        this.HlQpfutouF.Close();

                    this.HlQpfutouF.Dispose();
                    this.HlQpfutouF = null;
                }

                this.ConnectionError = message;
                this.I4BEh0r3uF(exception);
                this.idepijVIMs = null;
                this.LE8pyWohha = null;
            }
            catch { } // do nothing.

            return false;
        }

        public string ConnectionError
        {
            get
            {
                return this.fkMpTx5BOA;
            }
            set
            {
                this.fkMpTx5BOA = value;

                // Each non-empty value schedules the callback ten seconds later. This keeps the
                // error for that long.
                if (!string.IsNullOrEmpty(this.fkMpTx5BOA))
                    System.Threading.Tasks.Task.Delay(10000).ContinueWith(new Action<System.Threading.Tasks.Task>(yrMp6YyZg6));
            }
        }

        public bool TryConnect(int tries = 1)
        {
            bool retorno;

            while (true)
            {
                retorno = this.OpenConnection(this.qiHp8tQkwa, this.pbmp3eVhnZ);
                if (retorno)
                    break;

                // A count of zero or less never reaches zero here, so the loop retries once a
                // second until a connection opens.
                if ((tries = tries - 1) == 0)
                    break;

                System.Threading.Thread.Sleep(1000);
            }

            return retorno;
        }

        private bool IsConnectionOpen()
        {
            if (this.HlQpfutouF != null)
                return this.HlQpfutouF.State == ConnectionState.Open;

            return false;
        }

        public bool IsOdbcMySql()
        {
            if (this.HlQpfutouF is MySqlConnector.MySqlConnection)
                return true;
            // A MySqlConnector connection or a "MySQL" data source counts as MySQL without looking
            // at any ODBC driver name.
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

        private bool DriverContains(string driverName)
        {
            // Driver names are only checked for an ODBC DSN source. A closed connection gets one
            // open attempt and a one-second wait first.
            if (!(this.dataSource == "OdbcDsn"))
                return false;

            if (!this.IsConnectionOpen())
            {
                this.OpenConnection(this.qiHp8tQkwa, this.pbmp3eVhnZ);
                System.Threading.Thread.Sleep(1000);
            }

            // The MySQL check also matches a MySqlConnector connection, which has no ODBC driver
            // name.
            if (driverName == "myodbc" && this.HlQpfutouF is MySqlConnector.MySqlConnection)
                return true;

            System.Data.Odbc.OdbcConnection oConexaoTeste = this.HlQpfutouF as System.Data.Odbc.OdbcConnection;
            if (oConexaoTeste == null)
                return false;

            // The match is case-sensitive and uses the driver reported by the open ODBC
            // connection.
            if (oConexaoTeste.Driver != null)
                return oConexaoTeste.Driver.Contains(driverName);

            return false;
        }

        public bool IsMicrosoftAccess { get { return this.dataSource == "MicrosoftAccess"; } }

        public bool IsOracle { get { return this.pbmp3eVhnZ == "Oracle.ManagedDataAccess.Client"; } }

        public bool IsSqlClient { get { return this.pbmp3eVhnZ == "System.Data.SqlClient"; } }

        public bool IsPostgresSQL { get { return this.pbmp3eVhnZ == "PostgresSQL"; } }
    }
}
