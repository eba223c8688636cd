/*
 * Keeps one DatabaseManager per connection key in a static dictionary and reuses it across calls.
 * ReadTable gets the manager for its key and holds a lock on it while reading, so reads on one key
 * never overlap.
 */
using System.Collections.Generic;

namespace GrpcService.HelpersGrpc
{
    public class DbConnectionHelper
    {
        /// <summary>
        /// Keyed by the connection item string and shared by every caller in the process.
        /// </summary>
        private static Dictionary<string, Kernel.DataBaseHelper.DatabaseManager> dbManagers;

        protected static Kernel.DataBaseHelper.DatabaseManager GetDbManager(string connItem)
        {
            if (dbManagers == null)
            {
                dbManagers = new Dictionary<string, Kernel.DataBaseHelper.DatabaseManager>();
            }
            // The lock makes the lookup and the Add one step, so two threads asking for a new key
            // cannot both create a manager and hit a duplicate-key exception.
            lock (dbManagers)
            {
                if (!dbManagers.ContainsKey(connItem))
                {
                    var newManager = new Kernel.DataBaseHelper.DatabaseManager(connItem);
                    dbManagers.Add(connItem, newManager);
                    return newManager;
                }
                return dbManagers[connItem];
            }
        }
        /// <summary>
        /// دریافت داده های یک جدول از پایگاه داده - با خواندن تمامی سطرها
        /// </summary>
        public static List<List<object>> ReadTable(string connectionItem, string query = "",
            string tableName = "", string columns = "", string filter = "", int maxColumns = 0,
            string orderBy = "", bool formatDateTime = false, string dateTimeFields = "")
        {
            var dbManager = GetDbManager(connectionItem);
            if (dbManager != null)
            {
                lock (dbManager)
                {
                    // Passing "SELECT ..." as the query ignores tableName, columns, filter and
                    // orderBy; only an empty or null query uses them.
                    if (string.IsNullOrEmpty(query))
                    {
                        return dbManager.ReadTable(tableName, columns, filter, maxColumns, orderBy);
                    }
                    return dbManager.ReadTable(query, maxColumns, false, "");
                }
            }
            return new List<List<object>>(); ;
        }
        public DbConnectionHelper()
        {
        }

        /// <summary>
        /// Runs before any static member is used, so the dictionary already exists on the first
        /// call.
        /// </summary>
        static DbConnectionHelper()
        {
            dbManagers = new Dictionary<string, Kernel.DataBaseHelper.DatabaseManager>();
        }
    }
}
