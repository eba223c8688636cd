/*
 * Passes database work from scripts to SVDatabase: connecting, disconnecting, select, insert,
 * delete and update, listing or opening configured connections, creating database documents and
 * table queries, and adding or removing database tags. Every method forwards its arguments
 * unchanged and returns SVDatabase's result. Ref and out parameters are passed through, so values
 * that SVDatabase assigns reach the caller. Most operations come as overload pairs: one takes a
 * single connParameter string and the other a provider plus a connection string. The class keeps
 * no state. Connect and the Disconnect overloads carry no PhiFunctionComments attribute, unlike
 * every other method here.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Data.Odbc;

namespace ZentaDex.Libs
{
    /// <summary>
    /// Abstract and all-static, so it is only used through its type name.
    /// </summary>
    public abstract class SVDBConnection
    {
		/// <summary>
		/// Because conn is ref, SVDatabase can assign the connection it opens, and the caller's
		/// variable then holds it; the bool result is passed back unchanged.
		/// </summary>
		public static bool Connect(string providerName, string connString, ref IDbConnection conn)
        {
            return SVDatabase.Connect(providerName, connString, ref conn);
        }

        /// <summary>
        /// A ref argument must match the parameter type exactly, so a variable declared as
        /// OdbcConnection selects this overload and one declared as IDbConnection selects the next.
        /// </summary>
        public static void Disconnect(ref OdbcConnection conn)
        {
            SVDatabase.Disconnect(ref conn);
        }


        /// <summary>
        /// The ref lets SVDatabase change the caller's variable; whether it does is decided there.
        /// </summary>
        public static void Disconnect(ref IDbConnection conn)
        {
            SVDatabase.Disconnect(ref conn);
        }

        /// <summary>
        /// Rows come back as lists of strings. This overload names the connection with one string;
        /// the next takes the provider and the connection string separately.
        /// </summary>
        [PhiFunctionComments("List<List<string>> Select(string connParameter, string selString)", "ZentaDex_PHIDBConnection_select1")]
        public static List<List<string>> Select(String connParameter, string selString)
        {
            return SVDatabase.Select(connParameter, selString);         
        }

        [PhiFunctionComments("List<List<string>> Select(string provider, string connString, string selString)", "ZentaDex_PHIDBConnection_select2")]
        public static List<List<string>> Select(String provider, string connString, string selString)
        {
            return SVDatabase.Select(provider, connString, selString);           
        }

        /// <summary>
        /// The int result is SVDatabase's, returned without interpretation; Delete and Update
        /// follow the same pattern.
        /// </summary>
        [PhiFunctionComments("int Insert(string connParameter, string insString)", "ZentaDex_PHIDBConnection_insert1")]
        public static int Insert(string connParameter, string insString)
        {
            return SVDatabase.Insert(connParameter, insString);
        }
              
		[PhiFunctionComments("int Insert(string provider, string connString, string insString)", "ZentaDex_PHIDBConnection_insert2")]
        public static int Insert(string provider, string connString, string insString)
        {
            return SVDatabase.Insert(provider, connString, insString);
        }
              
        [PhiFunctionComments("int Delete(string connParameter, string delString)", "ZentaDex_PHIDBConnection_delete1")]
        public static int Delete(string connParameter, string delString)
        {
            return SVDatabase.Delete(connParameter, delString);
        }
   
        [PhiFunctionComments("int Delete(string provider, string connString, string delString)", "ZentaDex_PHIDBConnection_delete2")]
        public static int Delete(string provider, string connString, string delString)
        {
            return SVDatabase.Delete(provider, connString, delString);      
        }
    
        [PhiFunctionComments("int Update(string connParameter, string updString)", "ZentaDex_PHIDBConnection_update1")]
        public static int Update(string connParameter, string updString)
        {
            return SVDatabase.Update(connParameter, updString);
        }
       
        
        [PhiFunctionComments("int Update(string provider, string connString, string updString)", "ZentaDex_PHIDBConnection_update2")]
        public static int Update(string provider, string connString, string updString)
        {
            return SVDatabase.Update(provider, connString, updString);      
        }
        
        /// <summary>
        /// Returns nothing, so a caller gets no success or failure signal from this wrapper.
        /// </summary>
        [PhiFunctionComments("void OpenDBConnections()", "ZentaDex_PHIDBConnection_OpenDBConnections")]
        public static void OpenDBConnections()
        {
            SVDatabase.OpenDBConnections();
        }

        [PhiFunctionComments("List<string> GetDBConnections()", "ZentaDex_PHIDBConnection_GetDBConnections")]
        public static List<string> GetDBConnections()
        {
            return SVDatabase.GetDBConnections();
        }

        /// <summary>
        /// Three CreateDatabase overloads. This shortest one forwards only docName and
        /// connectionItem to SVDatabase's matching overload.
        /// </summary>
        [PhiFunctionComments("bool CreateDatabase(string docName, string connectionItem)", "ZentaDex_PHIDBConnection_CreateDatabase")]
        public static bool CreateDatabase(string docName, string connectionItem)
        {
            return SVDatabase.CreateDatabase(docName, connectionItem);
        }

        /// <summary>
        /// action, retryInterval and timeout are forwarded as given; no unit conversion or range
        /// check happens here.
        /// </summary>
        [PhiFunctionComments("bool CreateDatabase(string docName, string connectionItem, int action, int retryInterval, int timeout)", "ZentaDex_PHIDBConnection_CreateDatabase1")]
        public static bool CreateDatabase(string docName, string connectionItem, int action, int retryInterval, int timeout)
        {
            return SVDatabase.CreateDatabase(docName, connectionItem, action, retryInterval, timeout);
        }

        /// <summary>
        /// Adds channelName in front of the same arguments.
        /// </summary>
        [PhiFunctionComments("bool CreateDatabase(string channelName, string docName, string connectionItem, int action, int retryInterval, int timeout)", "SVFunctionLibrary_SVDatabase_CreateDatabase2")]
        public static bool CreateDatabase(string channelName, string docName, string connectionItem, int action, int retryInterval, int timeout)
        {
            return SVDatabase.CreateDatabase(channelName, docName, connectionItem, action, retryInterval, timeout);
        }
        /// <summary>
        /// key, value, ts and quality are all strings, so swapping any two still compiles; their
        /// order must match SVDatabase's parameter order.
        /// </summary>
        [PhiFunctionComments("bool CreateTableQuery(string docName, string queryName, string tableName, string key, string value, string ts, string quality)", "ZentaDex_PHIDBConnection_CreateTableQuery")]
        public static bool CreateTableQuery(string docName, string queryName, string tableName, string key, string value, string ts, string quality)
        {
            return SVDatabase.CreateTableQuery(docName, queryName, tableName, key, value, ts, quality);
        }

        /// <summary>
        /// Four AppendTagsToDatabase overloads: a single tag and value or a dictionary of them,
        /// each with or without an out result flag. The void forms without the flag give no result.
        /// </summary>
        [PhiFunctionComments("void AppendTagsToDatabase(string docName, string tagName, string itemValue)", "ZentaDex_PHIDBConnection_AppendTagsToDatabase")]
        public static void AppendTagsToDatabase(string docName, string tagName, string itemValue)
        {
            SVDatabase.AppendTagsToDatabase(docName, tagName, itemValue);
        }

        [PhiFunctionComments("void AppendTagsToDatabase(string docName, Dictionary<string, string> tags)", "ZentaDex_PHIDBConnection_AppendTagsToDatabase1")]
        public static void AppendTagsToDatabase(string docName, Dictionary<string, string> tags)
        {
            SVDatabase.AppendTagsToDatabase(docName, tags);
        }

        /// <summary>
        /// C# requires SVDatabase to assign ret before returning normally, so the caller's flag
        /// always holds a value after the call.
        /// </summary>
        [PhiFunctionComments("void AppendTagsToDatabase(string docName, string tagName, string itemValue, out bool ret)", "ZentaDex_PHIDBConnection_AppendTagsToDatabase2")]
        public static void AppendTagsToDatabase(string docName, string tagName, string itemValue, out bool ret)
        {
            SVDatabase.AppendTagsToDatabase(docName, tagName, itemValue, out ret);
        }

        [PhiFunctionComments("void AppendTagsToDatabase(string docName, Dictionary<string, string> tags, out bool ret)", "ZentaDex_PHIDBConnection_AppendTagsToDatabase3")]
        public static void AppendTagsToDatabase(string docName, Dictionary<string, string> tags, out bool ret)
        {
            SVDatabase.AppendTagsToDatabase(docName, tags, out ret);
        }

        /// <summary>
        /// Mirrors AppendTagsToDatabase: a single name or a list, with or without an out result
        /// flag.
        /// </summary>
        [PhiFunctionComments("void RemoveTagsFromDatabase(string docName, string tagName)", "ZentaDex_PHIDBConnection_RemoveTagsFromDatabase")]
        public static void RemoveTagsFromDatabase(string docName, string tagName)
        {
            SVDatabase.RemoveTagsFromDatabase(docName, tagName);
        }

        [PhiFunctionComments("void RemoveTagsFromDatabase(string docName, List<string> tags)", "ZentaDex_PHIDBConnection_RemoveTagsFromDatabase1")]
        public static void RemoveTagsFromDatabase(string docName, List<string> tags)
        {
            SVDatabase.RemoveTagsFromDatabase(docName, tags);
        }

        /// <summary>
        /// As with the append overloads, ret is always assigned on a normal return.
        /// </summary>
        [PhiFunctionComments("void RemoveTagsFromDatabase(string docName, string tagName, out bool ret)", "ZentaDex_PHIDBConnection_RemoveTagsFromDatabase2")]
        public static void RemoveTagsFromDatabase(string docName, string tagName, out bool ret)
        {
            SVDatabase.RemoveTagsFromDatabase(docName, tagName, out ret);
        }
        
        [PhiFunctionComments("void RemoveTagsFromDatabase(string docName, List<string> tags, out bool ret)", "ZentaDex_PHIDBConnection_RemoveTagsFromDatabase3")]
        public static void RemoveTagsFromDatabase(string docName, List<string> tags, out bool ret)
        {
            SVDatabase.RemoveTagsFromDatabase(docName, tags, out ret);
        }
    }
}
