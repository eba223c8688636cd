/*
 * Caches one DatabaseManager per connection item in a static dictionary and runs reads through it.
 * GetDbManager creates a manager on first request for a key and reuses it afterwards. ReadTable
 * locks that shared manager, so reads on the same connection item run one at a time.
 */
using System.Collections.Generic;
using Kernel.DataBaseHelper;

namespace GrpcService.HelpersGrpc
{
    public class DbConnectionHelper
    {
        private static Dictionary<string, DatabaseManager> DbManagerCollection = new Dictionary<string, DatabaseManager>();
        
        protected static DatabaseManager GetDbManager(string connItem)
        {
            if (DbManagerCollection == null)
                DbManagerCollection = new Dictionary<string, DatabaseManager>();
            DatabaseManager result;
            // Holding the lock across the lookup and the Add keeps concurrent first calls for one
            // key from both adding, which would make Add throw on the duplicate key.
            lock (DbManagerCollection)
            {
                if (DbManagerCollection.ContainsKey(connItem))
                {
                    result = DbManagerCollection[connItem];
                }
                else
                {
                    DatabaseManager dbManager = new DatabaseManager(connItem);
                    DbManagerCollection.Add(connItem, dbManager);
                    result = dbManager;
                }
                
            }
            return result;
        }

        public static List<List<object>> ReadTable(string connectionItem, string query = "", string tableName = "", string columns = "", string filter = "", int maxColumns = 0, string orderBy = "", bool formatDateTime = false, string dateTimeFields = "")
        {
            List<List<object>> result;
            DatabaseManager dbManagerFileLogging = GetDbManager(connectionItem);
            if (dbManagerFileLogging != null)
            {
                // Serialises every read sharing this connection item across threads.
                lock (dbManagerFileLogging)
                {
                    // A non-empty query wins; the table, column, filter and ordering arguments are
                    // then not passed on.
                    if (!string.IsNullOrEmpty(query))
                    {
                        result = dbManagerFileLogging.ReadTable(query, maxColumns, false, "");
                    }
                    else
                    {
                        result = dbManagerFileLogging.ReadTable(tableName, columns, filter, maxColumns, orderBy);
                    }
                }
            }
            else
            {
                // Callers get an empty list rather than null.
                result = new List<List<object>>();
            }
            return result;
        }
    }
}
