using System;
using System.Data;
using System.Threading;

namespace Kernel.DataBaseHelper
{
    /// <summary>
    /// The last connection error and the worker that opens a connection.
    /// </summary>
    public partial class DatabaseManager
    {
        /// <summary>
        /// The last connection error; cleared ten seconds after it is recorded.
        /// </summary>
        private string _connectionError;

        /// <summary>
        /// State of one OpenConnection attempt, run on the connect worker thread so that a slow
        /// server cannot block the caller for more than the join time.
        /// </summary>
        private sealed class ConnectionAttempt
        {
            public DatabaseManager owner;
            public string driver;
            public string connectionString;
            public bool isOpen;

            /// <summary>
            /// Opens a new connection of the driver's kind; on failure records the error and
            /// leaves the manager without a connection.
            /// </summary>
            public void Open()
            {
                DatabaseManager manager = owner;
                try
                {
                    if (manager._conn != null)
                    {
                        manager._conn.Dispose();
                        manager._conn = null;
                    }
                    IDbConnection connection = DataProvider.GetDbConnection(driver, connectionString);
                    connection.Open();
                    manager._conn = connection;
                    manager._devConnectionRetryTimer = null;
                    isOpen = connection.State == ConnectionState.Open;
                }
                catch (ThreadInterruptedException)
                {
                    isOpen = false;
                }
                catch (Exception ex)
                {
                    isOpen = manager.HandleConnectionFailure(ex, ConfigSuite.Internationalization.StringTable.Database_Connection_Error + " " + ex.Message);
                }
            }
        }
    }
}
