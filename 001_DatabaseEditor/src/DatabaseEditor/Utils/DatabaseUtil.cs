/*
 * Static helpers that configure database channels, database documents, table queries and tag
 * bindings on disk, all through one shared DBEditor. CreateDatabase opens or creates a channel
 * folder under Paths.DatabasePath, opens or creates a database document inside it, and copies the
 * same connection settings onto both. CreateTableQuery adds or updates a query on the channel
 * document that owns a database. AppendTagsToDatabase and RemoveTagsFromDatabase rewrite the
 * communication URI of runtime tags and then save their root managers. Each public method first
 * normalizes path separators, logs any failure through RuntimeLogger and returns false rather than
 * throwing; document names are relative paths whose first segment is the channel name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Editors;
using Kernel.Helpers;
using Kernel.Helpers.Drivers;
using Kernel.Messages;
using Kernel.Tag;

namespace DatabaseEditor.Utils
{
    /// <summary>
    /// Class to manipulate database in code.
    /// </summary>
    public class DatabaseUtil
    {
        /// <summary>
        /// Single editor instance that every open, create and save in this class goes through, so
        /// all calls share its state and its file extension.
        /// </summary>
        private static readonly DBEditor Editor = new DBEditor();

        /// <summary>
        /// Names of every database document the editor knows; ResolveDatabaseGroupName searches
        /// this list for a case-insensitive match on Windows.
        /// </summary>
        public static IList<string> DBDocs => Editor.GetAllDocuments();

        /// <summary>
        /// Create a database channel, PUBLIC metohd.
        /// </summary>
        /// <param name="channelName">Name of the device (empty for let the system define by automatically)</param>
        /// <param name="docName">Name of the database (empty not adimited)</param>
        /// <param name="connectionItem">Connection item (ODBC)</param>
        /// <param name="action">Action (0 to 2, any other value is replaced by 2)</param>
        /// <param name="retryInterval">Retry interval</param>
        /// <param name="timeout">Time Out</param>
        /// <returns>Success or not</returns>
        public static bool CreateDatabase(string channelName, string docName, string connectionItem, int action, int retryInterval, int timeout)
        {
            DBDocument channel, database;
            string message;
            try
            {
                // Check document
                if (string.IsNullOrEmpty(docName))
                {
                    // An empty document name is rejected before anything is created on disk.
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Device, StringTable.SVDatabase_CreateDatabase_NameNullOrEmpty);
                    return false;
                }

                // Fix separators
                FixPathSeparator(ref docName);

                // Check creation or update
                if (string.IsNullOrEmpty(channelName))
                {
                    // With no channel given, the name comes from DeviceHelper for the DATABASE
                    // server type, so the caller learns it only from the log or the folder.
                    channelName = DeviceHelper.GetNextChannelName(ServerType.DATABASE, null);
                }
                // From here on docName is relative to the database root and starts with the
                // channel, e.g. channel "DB1" and name "Plant/Main" give "DB1/Plant/Main" on
                // Linux. Separators were already fixed, so Path.Combine does not mix them.
                docName = Path.Combine(channelName, docName);

                // Open or create channel
                var newChannel = false;
                // OpenOrCreateChannel creates the channel folder and its .chnl file when missing
                // and sets newChannel to true only in that case.
                channel = OpenOrCreateChannel(channelName, ref newChannel);
                if (!newChannel)
                {
                    // Full path
                    var channelPath = Path.Combine(Paths.DatabasePath, channelName);
                    // For a channel that already existed, finding any *.db file anywhere under its
                    // folder, searched recursively, makes the whole call fail with an error and
                    // leaves nothing changed.
                    if (Directory.Exists(channelPath))
                    {
                        var chnlFiles = Directory.GetFiles(channelPath, "*.db", SearchOption.AllDirectories);
                        if (chnlFiles != null && chnlFiles.Length is not 0)
                        {
                            message = string.Format(StringTable.Channel_CannotSave_MoreThanOne, ServerType.DATABASE);
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Channel, message);
                            return false;
                        }
                    }
                }

                // Open existing database or create a new one
                var existingDatabase = true;
                // OpenDatabase returns null when no file exists for this name, which selects the
                // creation branch below.
                database = OpenDatabase(docName);
                if (database is null)
                {
                    // Only a new database has its name checked, segment by segment; an existing
                    // document is updated without this check.
                    if (!CheckFullName(docName))
                    {
                        return false;
                    }

                    // The path is built by plain concatenation in the same format OpenDatabase
                    // uses, so later calls with the same docName find this file.
                    database = new DBDocument
                    {
                        Editor = Editor,
                        Path = $"{Paths.DatabasePath}{docName}.{Editor.Extention}"
                    };
                    existingDatabase = false;
                }

                // The connection item is set before UpdateConnectionItem runs further down.
                database.ConnectionItem = connectionItem;

                // Check action
                if (action < 0 || action > 2)
                {
                    // An out-of-range action is not fatal: it is logged as a warning and replaced
                    // by 2, e.g. 5 or -1 both become 2.
                    message = string.Format(StringTable.SVDatabase_CreateDatabase_WrongAction, action, docName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.Device, message);
                    action = 2;
                }

                // The cast to Actions relies on the value now lying in 0 to 2.
                database.Action = (Actions)action;
                database.RetryInterval = retryInterval;
                database.TimeOut = timeout;
                // UpdateConnectionItem is called only after connection item, action, retry
                // interval and timeout are all assigned.
                database.UpdateConnectionItem(true);

                // Update channel
                if (channel is not null)
                {
                    // The channel receives the same four settings and is saved at once, before the
                    // database; if the database save fails afterwards, the channel keeps the new
                    // settings.
                    channel.ConnectionItem = connectionItem;
                    channel.Action = (Actions)action;
                    channel.RetryInterval = retryInterval;
                    channel.TimeOut = timeout;
                    channel.UpdateConnectionItem(true);
                    channel.Save();
                }

                // Save
                if (existingDatabase)
                {
                    // An existing document is saved in place at the path it was opened from.
                    database.Save();
                }
                else
                {
                    // A new document is written with SaveAs using only the last segment of
                    // docName, e.g. "Main" for "DB1/Plant/Main", after its target folder has been
                    // created.
                    var fileName = Path.GetFileName(docName);
                    var databasePath = Path.GetDirectoryName(database.Path);
                    if (!Directory.Exists(databasePath))
                    {
                        Directory.CreateDirectory(databasePath);
                    }
                    database.SaveAs(fileName);
                }

                // Success is logged at Low severity with the channel-relative document name.
                var debug = string.Format(StringTable.SVDatabase_CreateDatabase_Debug, docName);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Low, RuntimeSource.Device, debug);

                return true;
            }
            catch (Exception e)
            {
                // Any exception is logged with the method name and turned into false; folders or a
                // channel already saved earlier in the call stay on disk.
                message = string.Format(StringTable.SVDatabase_Exception, "SVDatabase.CreateDatabase", e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Device, message);
                return false;
            }
        }

        /// <summary>
        /// Create a table query, PUBLIC method.
        /// </summary>
        /// <param name="docName">Name of the database (empty not admitted)</param>
        /// <param name="queryName">Name of the query (empty not allowed)</param>
        /// <param name="tableName">Name of the table in the database (empty not allowed)</param>
        /// <param name="key">Name of the key column (empty not allowed)</param>
        /// <param name="value">Name of the value column (empty not allowed)</param>
        /// <param name="ts">Name of the timestamp column (empty by default indicates is not supported)</param>
        /// <param name="quality">Name of the quality column (empty by default indicates is not supported)</param>
        /// <returns>Success or not</returns>
        public static bool CreateTableQuery(string docName, string queryName, string tableName, string key, string value, string ts, string quality)
        {
            DBQuery query;
            string message;
            var ret = true;
            try
            {
                // Check document
                if (string.IsNullOrEmpty(docName))
                {
                    // Checks run in order: document, query, table, key column, value column; the
                    // first empty one is logged and ends the call. The timestamp and quality
                    // columns may be empty.
                    message = string.Format(StringTable.SVDatabase_EmptyDocName, "SVDatabase.CreateTableQuery");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Device, message);
                    return false;
                }

                // Fix path separators
                FixPathSeparator(ref docName);

                // Check Query
                if (string.IsNullOrEmpty(queryName))
                {
                    message = string.Format(StringTable.SVDatabase_CreateTableQuery_EmptyParam, "queryName");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Device, message);
                    return false;
                }

                // Check Table
                if (string.IsNullOrEmpty(tableName))
                {
                    message = string.Format(StringTable.SVDatabase_CreateTableQuery_EmptyParam, "tableName");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Device, message);
                    return false;
                }

                // Check Key
                if (string.IsNullOrEmpty(key))
                {
                    message = string.Format(StringTable.SVDatabase_CreateTableQuery_EmptyParam, "key");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Device, message);
                    return false;
                }

                // Check Value
                if (string.IsNullOrEmpty(value))
                {
                    message = string.Format(StringTable.SVDatabase_CreateTableQuery_EmptyParam, "value");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Device, message);
                    return false;
                }

                // Check Database
                if (OpenDatabase(docName) is null)
                {
                    // The database document must already exist; this method never creates one.
                    message = string.Format(StringTable.SVDatabase_CreateTableQuery_NoDocument, docName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Device, message);
                    return false;
                }

                // Find channel
                var channelName = docName.Split(Path.DirectorySeparatorChar)[0];
                // The channel is the first path segment of docName, e.g. "DB1/Main" gives "DB1",
                // and the query is stored on that channel document, not on the database document.
                var database = OpenChannel(channelName);

                // Check channel
                if (database is null)
                {
                    message = string.Format(StringTable.SVDatabase_CreateTableQuery_NoChannel, channelName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Device, message);
                    return false;
                }

                // Check creation or update
                var queries = database.Queries;
                // A query with the same name is reused and overwritten; otherwise a new one is
                // added to the channel's Queries dictionary under its name.
                if (queries.ContainsKey(queryName))
                {
                    query = queries[queryName];
                }
                else
                {
                    // A new query is bound to the channel document it is being added to.
                    query = new DBQuery(database) {Name = queryName};
                    queries.Add(queryName, query);
                }

                // Identifier
                query.IsTableQuery = true;

                // Table
                query.Table = tableName;

                // Configuration
                query.ConfigColumn1 = key;  // Key
                query.ConfigColumn2 = value; // Value
                // Empty timestamp or quality names leave ConfigColumn3 and ConfigColumn4 as they
                // were, so updating an existing query keeps columns set by an earlier call.
                if (!string.IsNullOrEmpty(ts)) // Timestamp
                {
                    query.ConfigColumn3 = ts;
                }
                if (!string.IsNullOrEmpty(quality))  // Quality
                {
                    query.ConfigColumn4 = quality;
                }

                // Each property is read and assigned back to itself, so its getter and setter both
                // run after the table and all four columns are set.
                query.SQLQuery = query.SQLQuery;
                query.SQLUpdate = query.SQLUpdate;

                // User queries are always enable
                query.EnableQuery   = "TRUE";   // Enable query
                query.SimultaneousUpdates = 1;  // Query should't be async
                // The polling rate is fixed at 1000 for every query set up here, replacing any
                // earlier value on a reused query.
                query.PoolingRate   = 1000;     // Update rate

                // Save
                database.Save();

                // Only the channel document is saved here; the query is written as part of it.
                var debug = string.Format(StringTable.SVDatabase_CreateTableQuery_Debug, queryName, channelName);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Low, RuntimeSource.Device, debug);

                return ret;
            }
            catch (Exception e)
            {
                message = string.Format(StringTable.SVDatabase_Exception, "SVDatabase.CreateTableQuery", e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Device, message);
                return false;
            }
        }

        /// <summary>
        /// Append tags to a database document, PUBLIC method.
        /// </summary>
        /// <param name="docName">Name of the database document</param>
        /// <param name="tags">Dictionary of tag names and database column names</param>
        /// <returns>Success or not</returns>
        public static bool AppendTagsToDatabase(string docName, Dictionary<string, string> tags)
        {
            string message;

            try
            {
                // Check parameters
                if (string.IsNullOrEmpty(docName) || tags == null || tags.Count == 0)
                {
                    // A null or empty document name, a null tag dictionary or an empty one are all
                    // rejected before any document is opened.
                    message = string.Format(StringTable.SVDatabase_InvalidParameter, "SVDatabase.AppendTagsToDatabase");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Device, message);
                    return false;
                }

                // Fix path separators
                FixPathSeparator(ref docName);

                // Get document
                var dbDoc = OpenDatabase(docName);
                // The database document must exist; no tag is touched otherwise.
                if (dbDoc is null)
                {
                    message = string.Format(StringTable.SVDatabase_AppendTagsToDatabase_NoDocument, docName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Device, message);
                    return false;
                }

                // Get group name for URI
                var groupName = ResolveDatabaseGroupName(dbDoc);

                // Track tags to save
                var tagsToSave = new List<TagManager>();

                // Process each tag
                foreach (var kvp in tags)
                {
                    // Each key is a tag name and each value the database column that tag binds to;
                    // a null column becomes an empty item in the URI.
                    var tagName = kvp.Key;
                    var columnName = kvp.Value;

                    // Find tag
                    var tag = TagManager.GetRuntimeTagFromTagName(tagName) as ITag;
                    // Unknown tags and dummy tags are skipped with a warning, and the loop goes on
                    // with the rest.
                    if (tag is null || TagManager.IsDummyTag(tag))
                    {
                        message = string.Format(StringTable.SVDatabase_AppendTagsToDatabase_NoTag, tagName, docName);
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.Device, message);
                        continue;
                    }

                    // Check if tag is already in use by another device
                    var server = tag.CommUri.Server;
                    // A tag counts as in use when its server is set to anything other than OPCDA,
                    // compared case-insensitively; tags with no server or an OPCDA server are
                    // rebound. A tag already bound to DATABASE is also skipped here.
                    if (!string.IsNullOrEmpty(server) && server.ToUpper() != ServerType.OPCDA.ToString().ToUpper())
                    {
                        message = string.Format(StringTable.SVDatabase_AppendTagsToDatabase_TagInUse, tagName, docName);
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.Device, message);
                        continue;
                    }

                    // Setup URI for database tag
                    var uri = new CommURI
                    {
                        Server = ServerType.DATABASE.ToString(),
                        Group = groupName,  // Database document
                        Item = columnName ?? string.Empty  // Column name
                    };

                    // Apply configuration
                    tag.Comm.Value = uri.Uri;

                    // Track for saving
                    var elem = tag.GetParent();
                    // The walk climbs to the topmost parent, which is the manager that gets saved;
                    // tags under the same root are saved once.
                    while (elem != null && elem.GetParent() != null)
                    {
                        elem = elem.GetParent();
                    }

                    // The list keeps each root once, so a root shared by many tags is saved a
                    // single time.
                    if (elem != null && !tagsToSave.Contains(elem))
                        tagsToSave.Add(elem);

                    // Log success
                    var debug = string.Format(StringTable.SVDatabase_AppendTagsToDatabase_Debug, tagName, docName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Low, RuntimeSource.Device, debug);
                }

                // Save all modified tags
                if (tagsToSave.Count > 0)
                {
                    // Saving happens only after every tag has been processed; if one Save throws,
                    // later roots stay unsaved and the catch below returns false although runtime
                    // tags already hold the new URI.
                    foreach (var tagManager in tagsToSave)
                    {
                        tagManager.Save();
                    }
                    // True as soon as at least one tag was rebound, even when others were skipped
                    // with warnings.
                    return true;
                }

                // Every tag was skipped, so nothing is saved and the call counts as a failure.
                message = string.Format(StringTable.SVDatabase_AppendTagsToDatabase_NoTagsAdded, docName);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Device, message);
                return false;
            }
            catch (Exception e)
            {
                // Exceptions from lookup, URI building or saving all end here as a logged error
                // and false.
                message = string.Format(StringTable.SVDatabase_Exception, "SVDatabase.AppendTagsToDatabase", e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Device, message);
                return false;
            }
        }

        /// <summary>
        /// Remove tags from a database document, PUBLIC method.
        /// </summary>
        /// <param name="docName">Name of the database document</param>
        /// <param name="tags">List of tag names</param>
        /// <returns>Success or not</returns>
        public static bool RemoveTagsFromDatabase(string docName, List<string> tags)
        {
            string message;

            try
            {
                // Check parameters
                if (string.IsNullOrEmpty(docName) || tags == null || tags.Count == 0)
                {
                    // Same parameter rules as AppendTagsToDatabase: empty name, null list or empty
                    // list fail at once.
                    message = string.Format(StringTable.SVDatabase_InvalidParameter, "SVDatabase.RemoveTagsFromDatabase");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Device, message);
                    return false;
                }

                // Fix path separators
                FixPathSeparator(ref docName);

                // Get document
                var dbDoc = OpenDatabase(docName);
                // Without the database document there is no group name to compare tags against.
                if (dbDoc is null)
                {
                    message = string.Format(StringTable.SVDatabase_RemoveTagsFromDatabase_NoDocument, docName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Device, message);
                    return false;
                }

                // Get group name for URI
                var groupName = GetDatabaseGroupName(dbDoc);

                // Track tags to save
                var tagsToSave = new List<TagManager>();

                // Process each tag
                foreach (var tagName in tags)
                {
                    // Find tag
                    var tag = (tagName is null ? null : TagManager.GetRuntimeTagFromTagName(tagName)) as ITag;
                    // A null entry in the list is treated like an unknown tag: warned about and
                    // skipped.
                    if (tag is null || TagManager.IsDummyTag(tag))
                    {
                        message = string.Format(StringTable.SVDatabase_RemoveTagsFromDatabase_NoTag, tagName, docName);
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.Device, message);
                        continue;
                    }

                    // Check if tag belongs to this database
                    var tagServer = tag.CommUri.Server;
                    // The group here comes from GetDatabaseGroupName without the Windows name
                    // lookup; it differs from the group written at append time only in letter
                    // case, and on Windows IsTagInDatabase ignores case, so both still match.
                    var isInDatabase = IsTagInDatabase(tag, groupName);

                    // A tag is detached only when its server is DATABASE, ignoring case, and its
                    // group is this document; tags bound elsewhere are warned about and left
                    // alone.
                    if (tagServer.ToUpper() != ServerType.DATABASE.ToString().ToUpper() || !isInDatabase)
                    {
                        message = string.Format(StringTable.SVDatabase_RemoveTagsFromDatabase_TagNotConfig, tagName, docName);
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.Device, message);
                        continue;
                    }

                    // Revert to default configuration
                    var defaultUri = new CommURI("");
                    // Writing the URI of an empty CommURI clears the tag's binding instead of
                    // restoring an earlier one.
                    tag.Comm.Value = defaultUri.Uri;

                    // Track for saving
                    var elem = tag.GetParent();
                    // As in AppendTagsToDatabase, the topmost parent is the element saved,
                    // collected once per root.
                    while (elem != null && elem.GetParent() != null)
                    {
                        elem = elem.GetParent();
                    }

                    if (elem != null && !tagsToSave.Contains(elem))
                        tagsToSave.Add(elem);

                    // Log success
                    var debug = string.Format(StringTable.SVDatabase_RemoveTagsFromDatabase_Debug, tagName, docName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Low, RuntimeSource.Device, debug);
                }

                // Save all modified tags
                if (tagsToSave.Count > 0)
                {
                    foreach (var tagManager in tagsToSave)
                    {
                        // Roots are saved after the loop; a failing Save leaves later roots
                        // unsaved and the call returns false from the catch.
                        tagManager.Save();
                    }
                    // True if at least one tag was detached, even when others were skipped.
                    return true;
                }

                // No tag was detached, so nothing is saved and the call fails.
                message = string.Format(StringTable.SVDatabase_RemoveTagsFromDatabase_NoTagsRemoved, docName);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Device, message);
                return false;
            }
            catch (Exception e)
            {
                message = string.Format(StringTable.SVDatabase_Exception, "SVDatabase.RemoveTagsFromDatabase", e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Device, message);
                return false;
            }
        }

        /// <summary>
        /// Fix the path separator
        /// </summary>
        private static void FixPathSeparator(ref string docName)
        {
    #pragma warning disable CA1416
            // The other separator is replaced by the platform one, e.g. "DB1\Main" becomes
            // "DB1/Main" on Linux and "DB1/Main" becomes "DB1\Main" on Windows; any other
            // separator leaves the name unchanged.
            var separator = Path.DirectorySeparatorChar;
            switch (separator)
            {
                case '/':
                    docName = docName.Replace('\\', separator);
                    break;
                case '\\':
                    docName = docName.Replace('/', separator);
                    break;
            }
    #pragma warning restore CA1416
        }

        /// <summary>
        /// Check full path name
        /// </summary>
        private static bool CheckFullName(object name)
        {
            // Names with separators are split into segments and each is checked, e.g.
            // "DB1/Plant/Main" checks "DB1", "Plant" and "Main"; the first failing segment ends
            // the check.
            var sep = Path.DirectorySeparatorChar;
            if (((string) name).Contains(sep))
            {
                var subnames = ((string) name).Split(sep, StringSplitOptions.None);
                for (var i = 0; i < subnames.Length; i++)
                {
                    if (!CheckName(subnames[i]))
                        return false;
                }
                return true;
            }
            // A name with no separator is checked as a single segment.
            return CheckName(name);
        }

        /// <summary>
        /// Check name
        /// </summary>
        private static bool CheckName(object e)
        {
            // Three checks run in order, path syntax, reserved words, then leading digit; the
            // first failure logs its own error and returns false.
            var regex = RegularExpressions.ValidPathSintax;
            if (!regex.IsMatch((string)e))
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Device, StringTable.SVDatabase_CreateDatabase_InvalidName);
                return false;
            }

            // A reserved word is refused even when its syntax is valid.
            var reserved = new ReservedWords();
            if (!reserved.IsValid((string)e, false))
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Device, StringTable.SVDatabase_CreateDatabase_CantCreateWithReservedWord);
                return false;
            }

            // Names must not start with a number
            if (!int.TryParse(((string)e).AsSpan(0, 1), out _))
                return true;

            // Reached only when the first character parses as an integer, e.g. "1Main" is refused
            // while "Main1" passes.
            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Device, StringTable.SVDatabase_CreateDatabase_CantCreateWithInteger);
            return false;
        }

        /// <summary>
        /// Open a channel document, creating it when it doesn't exist
        /// </summary>
        /// <param name="channelName">Name of the channel</param>
        /// <param name="isCreated">Set to true when the channel document is created</param>
        /// <returns>Channel document</returns>
        private static DBDocument OpenOrCreateChannel(object channelName, ref bool isCreated)
        {
            // Each channel has its own folder under the database root holding a file named after
            // the channel, e.g. "DB1" maps to DB1/DB1.chnl inside Paths.DatabasePath.
            var channelPath = Path.Combine(Paths.DatabasePath, (string) channelName);
            if (!Directory.Exists(channelPath))
            {
                // The folder is created even before it is known whether the channel file exists.
                Directory.CreateDirectory(channelPath);
            }

            var channelFile = Path.Combine(channelPath, (string) channelName + ".chnl");
            if (File.Exists(channelFile))
            {
                // An existing channel file is opened and isCreated is left untouched, so the
                // caller's false stays.
                return Editor.CreateDocument(channelFile) as DBDocument;
            }

            // The device document is written first, then opened the same way as an existing file,
            // and only then is isCreated set.
            Editor.CreateDeviceDocument(channelFile, null);
            var channel = Editor.CreateDocument(channelFile) as DBDocument;
            isCreated = true;
            return channel;
        }

        /// <summary>
        /// Open a channel document
        /// </summary>
        /// <param name="channelName">Name of the channel</param>
        /// <returns>Channel document or null</returns>
        private static DBDocument OpenChannel(object channelName)
        {
            // Uses the same folder and file layout as OpenOrCreateChannel but never creates
            // anything; empty names and missing files both give null.
            if (string.IsNullOrEmpty((string) channelName))
                return null;

            var path = Path.Combine(Path.Combine(Paths.DatabasePath, (string) channelName), (string) channelName + ".chnl");
            if (!File.Exists(path))
                return null;

            return Editor.CreateDocument(path) as DBDocument;
        }

        /// <summary>
        /// Open a database document io read and write configurations
        /// </summary>
        /// <param name="docName">Name of the database</param>
        /// <returns>Database document or null</returns>
        private static DBDocument OpenDatabase(object docName)
        {
            if (string.IsNullOrEmpty((string) docName))
                return null;

            // Built by plain concatenation of root, name, a dot and the editor's extension,
            // matching the path CreateDatabase gives a new document.
            var path = $"{Paths.DatabasePath}{docName}.{Editor.Extention}";
            if (!File.Exists(path))
                return null;

            return Editor.CreateDocument(path) as DBDocument;
        }

        /// <summary>
        /// Get group name (document path) from database document
        /// </summary>
        /// <param name="document">Database document</param>
        private static string GetDatabaseGroupName(object document)
        {
            if (document is null)
                return null;

            // Everything up to and including the first '/' of FullName is dropped and the
            // remaining '/' become the platform separator, e.g. "A/B/C" gives "B/C" on Linux and
            // "B\C" on Windows; with no '/' the full name is returned unchanged.
            var fullName = ((AbstractDocument)document).FullName;
            var i = fullName.IndexOf('/');
            var result = i >= 0 ? fullName.Substring(i + 1, fullName.Length - i - 1) : fullName;
            return result.Replace('/', Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// Get group name for a tag URI, using the stored document name on Windows
        /// </summary>
        /// <param name="document">Database document</param>
        private static string ResolveDatabaseGroupName(object document)
        {
            var groupName = GetDatabaseGroupName(document);
            // On other platforms the computed group name is used as is, with its case untouched.
            if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                return groupName;

            // On Windows the editor's document list is searched for a name that, after the
            // "Database" prefix and separator, equals the group name ignoring case; a match
            // replaces the group with the prefix plus the stored name, so only letter case can
            // change.
            var docs = DBDocs;
            var prefix = "Database" + Path.DirectorySeparatorChar;
            var match = docs.FirstOrDefault(doc => (prefix + doc).ToUpper() == groupName.ToUpper());
            if (match != null)
                groupName = prefix + match;

            return groupName;
        }

        /// <summary>
        /// Check whether the group of the tag URI is the database
        /// </summary>
        private static bool IsTagInDatabase(object tag, object groupName)
        {
            // On Windows groups are compared ignoring case, matching the case-insensitive lookup
            // in ResolveDatabaseGroupName; elsewhere the comparison is exact.
            var tagGroup = ((ITag)tag).CommUri.Group;
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                return tagGroup.ToUpper() == ((string) groupName).ToUpper();

            return tagGroup == (string) groupName;
        }
    }
}
