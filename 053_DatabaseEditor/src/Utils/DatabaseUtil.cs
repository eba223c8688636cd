/*
 * Creates and edits database documents on disk through one shared DBEditor, and links runtime tags
 * to them. Each name a caller passes is first normalized by CleanBarSeparators and then resolved
 * under Paths.DatabasePath. Channel files sit at "<DatabasePath>/<channel>/<channel>.chnl", and
 * data documents at DatabasePath + name + "." + the editor's extension. CreateTableQuery,
 * AppendTagsToDatabase and RemoveTagsFromDatabase only load an existing data document and return
 * false when its file is missing, so CreateDatabase has to run first. Every public method catches
 * exceptions, logs through RuntimeLogger and reports failure as false instead of throwing.
 */
using Editors;
using ConfigSuite.ProjectSettings;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using Kernel.Helpers.Drivers;

namespace DatabaseEditor.Utils;

/// <summary>
/// Database Document
/// </summary>
public class DatabaseUtil
{
    #region Static Fields

    /// <summary>
    /// Single editor shared by every static method; it builds each loaded document object, supplies
    /// the file extension used in document paths and provides the document list behind DBDocs.
    /// </summary>
    private static readonly DBEditor DBProvider;

    #endregion Static Fields

    #region Ctor.

    /// <summary>
    /// Static Constructor
    /// </summary>
    static DatabaseUtil()
    {
        // Runs once, before the first use of any static member, so DBProvider is set before any
        // method below reads it.
        DBProvider = new DBEditor();
    }

    #endregion Ctor.

    #region Properties


    /// <summary>
    /// Get the DB documents
    /// </summary>
    public static IList<string> DBDocs
    {
        get
        {
            // Queried again on every read, with no caching here; GetTagIdFromDatabase reads it on
            // Windows to recover a channel name's stored casing.
            return DBProvider.GetAllDocuments();
        }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Create DB Database and the Channel if does not exist
    /// <para> The docName accepts relative path inside the channel -> "Data" or "Relative/TheData".</para>
    /// <para> if channel name is null the channel name will be the next "DatabaseX" according to existing directories.</para>
    /// <para> the action parameters allowed are the following: GetAndStoreForAllPoints = 0 GetAndStoreOnChange =1 OnlyGet =2</para>
    /// </summary>
    /// <param name="channelName">The database channel content where the docName must be included</param>
    /// <param name="docName">The document name to create</param>
    /// <param name="connectionItem">The connection item used to connect to database</param>
    /// <param name="action">0 GetAndStoreForAllPoints, 1 GetAndStoreOnChange, 2 OnlyGet</param>
    /// <param name="retryInterval">The retry time out when connection is fault</param>
    /// <param name="timeout">the time out to get and store</param>
    public static bool CreateDatabase(string channelName, string docName,
                       string connectionItem,
                       int action,
                       int retryInterval,
                       int timeout)
    {
        // Set to true by CreateDatabaseDirectory only when this call had to write the channel
        // file; it stays false when the channel file already existed.
        bool createChannel = false;
        var result = false;

        try
        {
            if (!string.IsNullOrEmpty(docName))
            {
                // Normalizes separators first so the later Path.Combine, GetFileName and
                // validation calls see one separator kind, e.g. on Windows "Relative/TheData"
                // becomes "Relative\TheData".
                CleanBarSeparators(ref docName);

                if (string.IsNullOrEmpty(channelName))//The channel name is null or empty
                {
                    // When no channel is given, DeviceHelper picks the next channel name for the
                    // Database server type.
                    channelName = DeviceHelper.GetNextChannelName(ServerType.Database, null);
                }
                // From here docName is relative to the database root, e.g. channel "Database1"
                // with "Data" gives "Database1\Data" on Windows and "Database1/Data" elsewhere.
                docName = Path.Combine(channelName, docName);

                // Makes sure the channel directory and channel file exist and returns the loaded
                // channel document, or null when the editor does not yield a DBDocument for it.
                var channelDocument = CreateDatabaseDirectory(channelName, ref createChannel);

                // This check runs only when the channel already existed: if any "*.db" file is
                // found anywhere under its directory, subfolders included, the call logs an error
                // and returns false before any document is loaded or changed.
                if (!createChannel)
                {
                    var directoryPath = Path.Combine(Paths.DatabasePath, channelName);
                    if (Directory.Exists(directoryPath))
                    {
                        var items = Directory.GetFiles(directoryPath, "*.db", SearchOption.AllDirectories);
                        if (items.Length > 0)
                        {
                            var message = string.Format(ConfigSuite.Internationalization.StringTable.Channel_CannotSave_MoreThanOne, ServerType.Database);
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Error,
                                                    RuntimeSource.Database,
                                                    message);
                            return false;
                        }
                    }
                }

                var isNewDocument = false;
                // CreateDocument only loads a file that already exists; null means the data
                // document must be built here.
                DBDocument? document = CreateDocument(docName);

                if (document is null) // create the document
                {
                    // Names are validated only for new documents; every separator-delimited
                    // segment, channel included, must pass IsValidDocumentName.
                    if (!IsValidChannelDocName(docName))
                    {
                        return false;
                    }

                    // Path is built with the same concatenation that CreateDocument uses, so a
                    // later call with the same docName finds this file.
                    document = new DBDocument
                    {
                        Editor = DBProvider,
                        Path = Paths.DatabasePath + docName + "." + DBProvider.Extention
                    };
                    isNewDocument = true;
                }

                document.ConnectionItem = connectionItem;

                // An out-of-range action is not rejected: it is logged as a warning and replaced,
                // e.g. action 5 or -1 is stored as 2.
                if (action < 0 || action > 2)
                {
                    var message = string.Format(ConfigSuite.Internationalization.StringTable.SVDatabase_CreateDatabase_WrongAction, action, docName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning,
                                            RuntimeSource.System,
                                            message);
                    action = 2;// Only get
                }

                document.Action = (Actions)action;
                document.RetryInterval = retryInterval;
                document.TimeOut = timeout;
                // Runs after ConnectionItem, Action, RetryInterval and TimeOut are assigned; the
                // channel document below goes through the same sequence.
                document.UpdateConnectionItem(true);

                // The channel document receives exactly the same settings as the data document and
                // is saved here, whether the channel was just created or already existed.
                if (channelDocument is not null)
                {
                    channelDocument.ConnectionItem = connectionItem;
                    channelDocument.Action = (Actions)action;
                    channelDocument.RetryInterval = retryInterval;
                    channelDocument.TimeOut = timeout;
                    channelDocument.UpdateConnectionItem(true);
                    channelDocument.Save();
                }

                // A new document is written with SaveAs using only the last segment of docName,
                // e.g. "TheData" for "Database1\Relative\TheData", after creating the folder of
                // its target path, because a nested relative name can point below the channel
                // directory that CreateDatabaseDirectory made.
                if (isNewDocument)
                {
                    var fileName = Path.GetFileName(docName);
                    var documentDirectory = Path.GetDirectoryName(document.Path);
                    if (!Directory.Exists(documentDirectory))
                    {
                        Directory.CreateDirectory(documentDirectory);
                    }
                    document.SaveAs(fileName);
                }
                else
                {
                    // An existing document is saved in place with the new connection settings.
                    document.Save();
                }

                var debugMessage = string.Format(ConfigSuite.Internationalization.StringTable.SVDatabase_CreateDatabase_Debug, docName);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Debug,
                                        RuntimeSource.System,
                                        debugMessage);

                result = true;
            }
            else
            {
                var message = ConfigSuite.Internationalization.StringTable.SVDatabase_CreateDatabase_NameNullOrEmpty;
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error,
                                        RuntimeSource.System,
                                        message);
                result = false;
            }
        }
        catch (Exception e)
        {
            // Any exception, I/O errors included, is logged with its message and turned into
            // false; work already done, such as a created directory or a saved channel file, is
            // left as it is.
            var message = string.Format(ConfigSuite.Internationalization.StringTable.SVDatabase_Exception, "SVDatabase.CreateDatabase", e.Message);
            RuntimeLogger.Log(LogLevel.MessageSeverity.Error,
                                    RuntimeSource.System,
                                    message);
            result = false;
        }
        return result;
    }


    /// <summary>
    /// Create a query as a TableQuery
    /// In order to create a query it must be a query of a table, giving the table name, key value and a normal query
    /// </summary>
    /// <param name="docName">The document name to create</param>
    /// <param name="queryName">The Query name</param>
    /// <param name="tableName">The table name</param>
    /// <param name="key">The table key</param>
    /// <param name="value">The table value</param>
    /// <param name="ts">Timestamp</param>
    /// <param name="quality">quality</param>
    public static bool CreateTableQuery(string docName, string queryName,
        string tableName, string key, string value, string ts, string quality)
    {
        var result = false;
        var channelName = "";
        DBDocument? document;

        try
        {
            // Inputs are checked in a fixed order, docName, queryName, tableName, key, value, then
            // the document file; the first failure logs which item was missing and the method
            // returns false.
            if (!string.IsNullOrEmpty(docName))
            {
                CleanBarSeparators(ref docName);

                if (string.IsNullOrEmpty(queryName))
                {
                    var message = string.Format(ConfigSuite.Internationalization.StringTable.SVDatabase_CreateTableQuery_EmptyParam, "queryName");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error,
                                            RuntimeSource.System,
                                            message);
                    result = false;
                }
                else if (string.IsNullOrEmpty(tableName))
                {
                    var message = string.Format(ConfigSuite.Internationalization.StringTable.SVDatabase_CreateTableQuery_EmptyParam, "tableName");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error,
                                            RuntimeSource.System,
                                            message);
                    result = false;
                }
                else if (string.IsNullOrEmpty(key))
                {
                    var message = string.Format(ConfigSuite.Internationalization.StringTable.SVDatabase_CreateTableQuery_EmptyParam, "key");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error,
                                            RuntimeSource.System,
                                            message);
                    result = false;
                }
                else
                {
                    if (string.IsNullOrEmpty(value))
                    {
                        var message = string.Format(ConfigSuite.Internationalization.StringTable.SVDatabase_CreateTableQuery_EmptyParam, "value");
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error,
                                                RuntimeSource.System,
                                                message);
                        result = false;
                    }
                    else if (CreateDocument(docName) is null)
                    {
                        var message = string.Format(ConfigSuite.Internationalization.StringTable.SVDatabase_CreateTableQuery_NoDocument, docName);
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error,
                                                RuntimeSource.System,
                                                message);
                        result = false;
                    }
                    else
                    {
                        // The channel is the first segment of the normalized docName, e.g.
                        // "Database1\Data" gives "Database1"; the query is stored in that
                        // channel's document, not in the data document. A docName without a
                        // separator is taken whole as the channel name.
                        channelName = docName.Split(Path.DirectorySeparatorChar)[0];
                        document = GetDatabaseDoc(channelName);
                        if (document is not null)
                        {
                            DBQuery? query;
                            query = null;
                            var queries = document.Queries;
                            // An existing query of the same name is updated in place, so a
                            // repeated call overwrites its table, key and value columns.
                            if (queries.ContainsKey(queryName)) // update
                            {
                                query = queries[queryName];
                            }
                            else // create
                            {
                                query = new DBQuery(document) { Name = queryName };
                                queries.Add(queryName, query);
                            }
                            query.IsTableQuery = true;
                            // Table name
                            query.Table = tableName;
                            // Table Key
                            query.ConfigColumn1 = key;
                            // Table Value
                            query.ConfigColumn2 = value;

                            // ts and quality are written only when non-empty, so an update with an
                            // empty ts keeps whatever ConfigColumn3 already held.
                            if (!string.IsNullOrEmpty(ts))
                            {
                                query.ConfigColumn3 = ts;
                            }

                            if (!string.IsNullOrEmpty(quality))
                            {
                                query.ConfigColumn4 = quality;
                            }

                            query.SQLQuery = query.SQLQuery;
                            query.SQLUpdate = query.SQLUpdate;
                            // Every query saved here is enabled, with one simultaneous update and
                            // a PoolingRate of 1000, and these values also overwrite those of an
                            // existing query.
                            query.EnableQuery = "TRUE";
                            query.SimultaneousUpdates = 1;
                            query.PoolingRate = 1000;

                            // Only the channel document is saved, since the query collection
                            // belongs to it.
                            document.Save();

                            var debugMessage = string.Format(ConfigSuite.Internationalization.StringTable.SVDatabase_CreateTableQuery_Debug, queryName, channelName);
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Debug,
                                                    RuntimeSource.System,
                                                    debugMessage);
                            result = true;
                        }
                        else
                        {
                            var message = string.Format(ConfigSuite.Internationalization.StringTable.SVDatabase_CreateTableQuery_NoChannel, channelName);
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Error,
                                                    RuntimeSource.System,
                                                    message);
                            result = false;
                        }
                    }
                }
            }
            else
            {
                var message = string.Format(ConfigSuite.Internationalization.StringTable.SVDatabase_EmptyDocName, "SVDatabase.CreateTableQuery");
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error,
                                        RuntimeSource.System,
                                        message);
                result = false;
            }
        }
        catch (Exception e)
        {
            var message = string.Format(ConfigSuite.Internationalization.StringTable.SVDatabase_Exception, "SVDatabase.CreateTableQuery", e.Message);
            RuntimeLogger.Log(LogLevel.MessageSeverity.Error,
                                    RuntimeSource.System,
                                    message);
            result = false;
        }


        return result;
    }

    /// <summary>
    /// Append a key-value pairs list of tags to the database document
    /// </summary>
    /// <param name="docName">The document name to create</param>
    /// <param name="tags">Dictionary to a format should be: "Tag/0=OSI/1=Database|Group_0=OSI|Item_0=1,Tag/1=OSI/1=Database|Group_0=OSI|Item_0=2"</param>
    /// <returns></returns>
    public static bool AppendTagsToDatabase(string docName, Dictionary<string, string> tags)
    {
        try
        {
            // A null or empty docName, a null dictionary or an empty dictionary is rejected before
            // any file is touched.
            if (string.IsNullOrEmpty(docName) || tags is null || tags.Count is 0)
            {
                var message = string.Format(ConfigSuite.Internationalization.StringTable.SVDatabase_InvalidParameter,
                    "SVDatabase.AppendTagsToDatabase");
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error,
                    RuntimeSource.System,
                    message);
                return false;
            }

            CleanBarSeparators(ref docName);
            var document = CreateDocument(docName);
            if (document is null)
            {
                var message = string.Format(ConfigSuite.Internationalization.StringTable.SVDatabase_AppendTagsToDatabase_NoDocument,
                    docName);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error,
                                        RuntimeSource.System,
                                        message);
                return false;
            }

            // Group string written into each tag's comm URI; on Windows it is matched against
            // DBDocs so it carries the stored casing of the channel name.
            var group = GetTagIdFromDatabase(document);
            List<TagManager> tagsToSaveInFile = new();

            foreach (var tag in tags)
            {
                var tagName = tag.Key;
                var itemId = tag.Value;
                // Each dictionary key is a tag name and its value the item id placed in the tag's
                // comm URI.
                var runtimeTag = TagManager.GetRuntimeTagFromTagName(tagName) as ITag;

                // Unknown or dummy tags are skipped with a warning and do not fail the whole call.
                if (runtimeTag is null || TagManager.IsDummyTag(runtimeTag))
                {
                    var message = string.Format(ConfigSuite.Internationalization.StringTable.SVDatabase_AppendTagsToDatabase_NoTag,
                        tagName, docName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning,
                            RuntimeSource.System,
                            message);
                    continue;
                }

                var server = runtimeTag.CommUri.Server;

                // A tag whose server is non-empty and anything other than None, compared
                // case-insensitively, is skipped, so this method never rebinds a tag already in
                // use; an empty server counts as free.
                if (!string.IsNullOrEmpty(server))
                {
                    if (server.ToUpper() != ServerType.None.ToString().ToUpper())
                    {
                        var message = string.Format(ConfigSuite.Internationalization.StringTable.SVDatabase_AppendTagsToDatabase_TagInUse,
                            tagName, docName);
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Warning,
                                                RuntimeSource.System,
                                                message);
                        continue;
                    }
                }

                //Crear el nuevo uri con la configuracion
                var newComm = new CommURI()
                {
                    Server = ServerType.Database.ToString(),
                    Group = group,
                    Item = itemId ?? string.Empty
                };

                // Replaces the tag's whole communication binding with the Database server, the
                // group and the item id; a null item id is written as empty.
                runtimeTag.Comm.Value = newComm.Uri;

                // Climbs to the topmost ancestor, the node with no parent, because saving happens
                // per root; e.g. tag C under B under A starts at B, moves to A and stops there. A
                // tag with no parent adds nothing to the save list.
                var parent = runtimeTag.GetParent();
                //Recorro al antecesor de mi padre hasta que ya no tenga bisabuelo.
                //Asi recorro hasta obtener elabuelo(ROOT) o padre ROOT para poder guardar ese elemento.	
                while (parent is not null && parent.GetParent() is not null)
                {
                    parent = parent.GetParent();
                }

                //Si el antecesor es el RootTag lo guardo
                if (parent is not null && !tagsToSaveInFile.Contains(parent))
                {
                    tagsToSaveInFile.Add(parent);
                }

                var msg = string.Format(ConfigSuite.Internationalization.StringTable.SVDatabase_AppendTagsToDatabase_Debug, tagName, docName);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Debug,
                        RuntimeSource.System,
                        msg);
            }

            // Returns true as soon as at least one root was collected, even if other tags were
            // skipped; when every tag was skipped, an error is logged and the result is false.
            if (tagsToSaveInFile.Count > 0)
            {
                foreach (var tagToSaveInFile in tagsToSaveInFile)
                {
                    tagToSaveInFile.Save();
                }
                return true;
            }

            var noTagsAddedMsg = string.Format(ConfigSuite.Internationalization.StringTable.SVDatabase_AppendTagsToDatabase_NoTagsAdded,
                        docName);
            RuntimeLogger.Log(LogLevel.MessageSeverity.Error,
                    RuntimeSource.System,
                    noTagsAddedMsg);
            return false;
        }
        catch (Exception e)
        {
            var message = string.Format(ConfigSuite.Internationalization.StringTable.SVDatabase_Exception,
                "SVDatabase.AppendTagsToDatabase", e.Message);
            RuntimeLogger.Log(LogLevel.MessageSeverity.Error,
                                    RuntimeSource.System,
                                    message);
            return false;
        }
    }

    /// <summary>
    /// Remove an existing of tags from the database document
    /// </summary>
    /// <param name="docName">The document name to create</param>
    /// <param name="tags">List of tags names to be removed from the database document</param>
    /// <returns>if the action was sucess True if is false and False is no</returns>
    public static bool RemoveTagsFromDatabase(string docName, List<string> tags)
    {
        try
        {
            // Same input rules as AppendTagsToDatabase: a null or empty docName, a null list or an
            // empty list returns false at once.
            if (string.IsNullOrEmpty(docName) || tags is null || tags.Count is 0)
            {
                var message = string.Format(ConfigSuite.Internationalization.StringTable.SVDatabase_InvalidParameter,
                    "SVDatabase.RemoveTagsFromDatabase");
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error,
                    RuntimeSource.System,
                    message);
                return false;
            }

            CleanBarSeparators(ref docName);
            var document = CreateDocument(docName);
            if (document is null)
            {
                var message = string.Format(ConfigSuite.Internationalization.StringTable.SVDatabase_RemoveTagsFromDatabase_NoDocument,
                    docName);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error,
                                        RuntimeSource.System,
                                        message);
                return false;
            }

            // The group compared here comes straight from GetChannelName, without the Windows
            // lookup through DBDocs that AppendTagsToDatabase performs.
            var group = GetChannelName(document);
            List<TagManager> tagsToSaveInFile = new();

            foreach (var tag in tags)
            {
                var tagName = tag;
                // Null entries in the list are treated like unknown tags and skipped with a
                // warning.
                var runtimeTag = (tagName is null ? null : TagManager.GetRuntimeTagFromTagName(tagName)) as ITag;

                if (runtimeTag is null || TagManager.IsDummyTag(runtimeTag))
                {
                    var message = string.Format(ConfigSuite.Internationalization.StringTable.SVDatabase_RemoveTagsFromDatabase_NoTag,
                        tag, docName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning,
                            RuntimeSource.System,
                            message);
                    continue;
                }
                var server = runtimeTag.CommUri.Server;
                var sameGroup = IsSameGroupName(runtimeTag, group);

                // Only tags bound to the Database server whose group matches this document are
                // cleared; any other tag is left alone with a warning.
                if (server.ToUpper() != ServerType.Database.ToString().ToUpper() || !sameGroup)
                {
                    var message = string.Format(ConfigSuite.Internationalization.StringTable.SVDatabase_RemoveTagsFromDatabase_TagNotConfig,
                        tag, docName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning,
                                            RuntimeSource.System,
                                            message);
                    continue;
                }

                //Crear el nuevo uri con la configuracion
                var newComm = new CommURI("");

                runtimeTag.Comm.Value = newComm.Uri;

                var parent = runtimeTag.GetParent();
                //Recorro al antecesor de mi padre hasta que ya no tenga bisabuelo.
                //Asi recorro hasta obtener elabuelo(ROOT) o padre ROOT para poder guardar ese elemento.	
                while (parent is not null && parent.GetParent() is not null)
                {
                    parent = parent.GetParent();
                }

                //Si el antecesor es el RootTag lo guardo
                if (parent is not null && !tagsToSaveInFile.Contains(parent))
                {
                    tagsToSaveInFile.Add(parent);
                }

                var msg = string.Format(ConfigSuite.Internationalization.StringTable.SVDatabase_RemoveTagsFromDatabase_Debug, tag, docName);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Debug,
                        RuntimeSource.System,
                        msg);
            }

            // Same outcome rule as appending: true when at least one root was saved, otherwise an
            // error is logged and the result is false.
            if (tagsToSaveInFile.Count > 0)
            {
                foreach (var tagToSaveInFile in tagsToSaveInFile)
                {
                    tagToSaveInFile.Save();
                }
                return true;
            }

            var noTagsRemovedMsg = string.Format(ConfigSuite.Internationalization.StringTable.SVDatabase_RemoveTagsFromDatabase_NoTagsRemoved,
                        docName);
            RuntimeLogger.Log(LogLevel.MessageSeverity.Error,
                    RuntimeSource.System,
                    noTagsRemovedMsg);
            return false;
        }
        catch (Exception e)
        {
            var message = string.Format(ConfigSuite.Internationalization.StringTable.SVDatabase_Exception,
                "SVDatabase.RemoveTagsFromDatabase", e.Message);
            RuntimeLogger.Log(LogLevel.MessageSeverity.Error,
                                    RuntimeSource.System,
                                    message);
            return false;
        }
    }

    /// <summary>
    /// clean separator not wellformed
    /// </summary>
    /// <param name="docName"></param>
    private static void CleanBarSeparators(ref string docName)
    {
        // Swaps the other platform's separator for the native one and leaves the string untouched
        // when none is present; e.g. on Linux "A\B" becomes "A/B". Only that one character kind is
        // ever replaced.
        char from;
        if (Path.DirectorySeparatorChar is '\\')
        {
            if (docName.Contains('/'))
            {
                from = '/';
            }else{
                return;
            }
        }
        else
        {
            if (docName.Contains('\\'))
            {
                from = '\\';
            }else{
                return;
            }
        }

        docName = docName.Replace(from, Path.DirectorySeparatorChar);
    }

    /// <summary>
    /// Indicates if the full document path is a valid path Ex: "CHANNEL_XX/DOCUMENT"  is valid
    /// </summary>
    /// <param name="docName"></param>
    /// <returns></returns>
    private static bool IsValidChannelDocName(object docName)
    {
        // Splits on the native separator and requires every segment to pass IsValidDocumentName;
        // checking stops at the first invalid segment, which logs its own error.
        var doc = (string)docName;
        if (doc.Contains(Path.DirectorySeparatorChar))
        {
            var list = doc.Split(Path.DirectorySeparatorChar);

            for (var i = 0; i < list.Length; i++)
            {
                if (!IsValidDocumentName(list[i]))
                {
                    return false;
                }
            }
        }
        else
        {
            // A name without separators is validated as a single segment.
            return IsValidDocumentName(doc);
        }

        return true;
    }


    /// <summary>
    /// Indicates if the name is valid for create a database document or channel
    /// </summary>
    /// <param name="name">the name that is tested</param>
    /// <returns>True if is valid the name</returns>
    private static bool IsValidDocumentName(object name)
    {
        // Three checks run in order: the path-syntax pattern, the reserved-word list, and a
        // leading digit; each failure logs its own message and returns false.
        if (!Kernel.Helpers.RegularExpressions.ValidPathSintax.IsMatch((string)name))
        {
            RuntimeLogger.Log(LogLevel.MessageSeverity.Error,
                                    RuntimeSource.System,
                                    ConfigSuite.Internationalization.StringTable.SVDatabase_CreateDatabase_InvalidName);
            return false;
        }

        if (!new ReservedWords().IsValid((string)name, false))
        {
            RuntimeLogger.Log(LogLevel.MessageSeverity.Error,
                                    RuntimeSource.System,
                                    ConfigSuite.Internationalization.StringTable.SVDatabase_CreateDatabase_CantCreateWithReservedWord);
            return false;
        }

        // Only the first character is parsed, so "1Data" is rejected while "Data1" passes.
        if (int.TryParse(((string)name).AsSpan(0, 1), out _))
        {
            RuntimeLogger.Log(LogLevel.MessageSeverity.Error,
                                    RuntimeSource.System,
                                    ConfigSuite.Internationalization.StringTable.SVDatabase_CreateDatabase_CantCreateWithInteger);
            return false;
        }

        return true;
    }
    

    /// <summary>
    /// Create the database directory and the channel file.
    /// </summary>
    /// <param name="channelName">The channel name</param>
    /// <param name="createChannel">Output Value</param>
    private static DBDocument? CreateDatabaseDirectory(object channelName, ref bool createChannel)
    {
        // The directory is created if it is missing, even when the channel file already exists.
        var directoryPath = Path.Combine(Paths.DatabasePath, (string)channelName);
        if (!Directory.Exists(directoryPath))
        {
            Directory.CreateDirectory(directoryPath);
        }

        // The channel file repeats the channel name, e.g. "Database1" gives
        // "<DatabasePath>/Database1/Database1.chnl".
        var channelPath = Path.Combine(directoryPath, $"{channelName}.chnl");
        if (File.Exists(channelPath))
        {
            // An existing channel file is only loaded, and createChannel keeps its value from the
            // caller.
            return DBProvider.CreateDocument(channelPath) as DBDocument;
        }

        // A missing channel file is first written by the editor, then loaded like an existing one,
        // and the caller is told through createChannel that it was new.
        DBProvider.CreateDeviceDocument(channelPath, null);
        var document = DBProvider.CreateDocument(channelPath) as DBDocument;

        createChannel = true;

        return document;
    }

    // Returns a DatabaseDocument without creating, if the channel doesn't exists returns null
    private static DBDocument? GetDatabaseDoc(object? channelName)
    {
        // A null or empty channel name returns null without touching the file system.
        if (string.IsNullOrEmpty((string)channelName!))
        {
            return null;
        }

        // Same channel-file path as CreateDatabaseDirectory, but this method never creates
        // anything; a missing file gives null.
        var documentPath = Path.Combine(Path.Combine(Paths.DatabasePath, (string)channelName),
                            $"{(string)channelName}.chnl");

        if (!File.Exists(documentPath))
        {
            return null;
        }

        return DBProvider.CreateDocument(documentPath) as DBDocument;
    }

    // Returns a DatabaseDocument without creating, if the database file does not exists returns null
    private static DBDocument? CreateDocument(object? docName)
    {
        const string separator = ".";

        if (string.IsNullOrEmpty((string?)docName))
        {
            return null;
        }
        // Same path formula CreateDatabase uses for new documents; the file is only loaded, never
        // written, so a missing file gives null.
        var documentPath = Paths.DatabasePath + (string)docName + separator + DBProvider.Extention;

        if (!File.Exists(documentPath))
        {
            return null;
        }

        return DBProvider.CreateDocument(documentPath) as DBDocument;
    }

    private static string? GetChannelName(DBDocument? document)
    {
        string? result;

        if (document is null)
        {
            return null;
        }

        // Drops everything up to and including the first '/' of FullName, e.g.
        // "Database/Database1" gives "Database1" and "A/B/C" gives "B/C" before separators are
        // converted. A name without '/' is kept whole.
        var channel = document.FullName;
        var index = channel.IndexOf('/');
        if (index < 0)
        {
            result = channel;
        }
        else
        {
            result = channel.Substring(index + 1, channel.Length - index - 1);
        }
        // Remaining '/' characters become the native separator, so on Windows "B/C" becomes "B\C".
        return result.Replace('/', Path.DirectorySeparatorChar); // The actual channel name
    }

    private static string? GetTagIdFromDatabase(DBDocument document)
    {
        const string key = "Database";
        var relativePath = GetChannelName(document);

        // Off Windows the channel name from GetChannelName is returned unchanged.
        if (!OperatingSystem.IsWindows())//if OSPlatform is not windows
        {
            return relativePath;
        }

        var databaseDocuments = DBDocs;
        string groupPrefix = key + Path.DirectorySeparatorChar; // Database/

        // On Windows each entry of DBDocs is prefixed with "Database" and the native separator and
        // compared case-insensitively with the channel name; e.g. "DATABASE\ch1" matched with
        // entry "Ch1" returns "Database\Ch1", keeping the entry's stored casing.
        var channelDoc = databaseDocuments.FirstOrDefault(groupName =>
        (groupPrefix + groupName).ToUpper() == relativePath!.ToUpper());

        if (channelDoc is not null)
        {
            relativePath = groupPrefix + channelDoc;
        }

        // When no entry matches, the channel name from GetChannelName is returned as it was.
        return relativePath;
    }

    private static bool IsSameGroupName(object tag, object groupName)
    {

        bool sameGroup;

        // Reads the group of the tag's current comm URI, the part that AppendTagsToDatabase fills
        // in.
        var tagGroup = ((ITag)tag).CommUri.Group;
        //Tags are not case sensitive.
        if (!OperatingSystem.IsWindows())//if OSPlatform is not windows
        {
            // Off Windows groups must match exactly, case included.
            sameGroup = (tagGroup == (string)groupName);
        }
        else
        {
            // On Windows both sides are upper-cased first, so "database\ch1" and "Database\Ch1"
            // count as the same group.
            sameGroup = (tagGroup.ToUpper() == ((string)groupName).ToUpper());
        }

        return sameGroup;
    }

    #endregion Methods
}
