/*
 * Gives static, editor-wide access to driver documents and to the tags bound to them. Four static
 * events carry driver-validation progress. Their Register methods add a handler only while
 * LogicalCompiler.ValidatingApplication is true, and first remove any entry for the same method.
 * Their Unregister methods remove one matching entry. AppendTags maps a driver type string to a
 * ServerType, resolves the target document, rewrites each listed tag's communication URI to point
 * at it, and then saves every affected root tag manager once. GetDriverTagsList resolves the same
 * kind of document and returns its tag descriptions; both methods log problems through
 * RuntimeLogger and catch exceptions rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using DatabaseEditor;
using Editors;
using Kernel.Helpers;
using Kernel.Helpers.Drivers;
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Tag;
using Newtonsoft.Json.Linq;
using OPCUAClientEditor;


namespace DriverEditor.Util
{
    /// <summary>
    /// This is the general class used to refer to any element in the complete solution.
    /// </summary>
    public abstract partial class DriverUtil
    {
        #region fields

        #region static fields

        /// <summary>
        /// The open data base editor
        /// </summary>
        private static readonly DBEditor databaseEditor;

        /// <summary>
        /// The open driver editor
        /// </summary>
        private static readonly DriverEditor driverEditor;
        /// <summary>
        /// Backs OPCUADocs, as the other editor fields back DBDocs and DriverDocs; being static
        /// readonly, it can only be assigned in a static initializer or static constructor.
        /// </summary>
        private static readonly OPCUAEditor opcUaEditor;
        private static readonly Dictionary<string, ServerType> serverTypeByName;
        private static readonly AbstractEditor[] allEditors;
        // Read on each use: the folders follow the project open now (a runtime may load another).
        private static string[] driverPathByServer => new string[] { null, Paths.PIPath, Paths.OPCHDAClientPath, Paths.OPCDAClientPath, Paths.OPCUAClientPath, Paths.DatabasePath, Paths.DriverPath, null };

        #endregion

        #endregion

        #region events

        /// <summary>
        /// event is launched when Read/write tags is done in a driver request validation
        /// </summary>
        public static UpdateReadWrite UpdateReadWriteEvent;

        /// <summary>
        /// event is launched when a driver request validation begins
        /// </summary>
        public static InitDriver InitDriverEvent;

        /// <summary>
        /// event is launched when a driver request validation ends
        /// </summary>
        public static FinishDriver FinishDriverEvent;


        /// <summary>
        /// event is launched when a document property is updated
        /// </summary>
        public static UpdateDocumentProperty UpdateDocumentPropertyEvent;

        #endregion

        #region properties

        /// <summary>
        /// gets a list with all the opened DB documents
        /// </summary>
        public static IList<string> DBDocs => databaseEditor.GetAllDocuments();


        /// <summary>
        /// gets a list with all the opened driver documents
        /// </summary>
        public static IList<string> DriverDocs => driverEditor.GetAllDocuments();

        /// <summary>
        ///  gets a list with all the opened OPC UA documents
        /// </summary>
        public static IList<string> OPCUADocs => opcUaEditor.GetAllDocuments();

        #endregion

        #region event handlers

        /// <summary>
        /// Registers an event handler to manage when Read/write tags method is called in a driver request validation
        /// </summary>
        /// <param name="handler">handler.</param>
        public static void RegisterUpdateReadWriteEvent(UpdateReadWrite handler)
        {
            // Handlers are accepted only during application validation; at any other time the call
            // returns without registering anything, so a handler passed too early is dropped
            // without notice.
            if (LogicalCompiler.ValidatingApplication)
            {
                if (UpdateReadWriteEvent != null)
                {
                    // Removing any earlier entry for the same method first means registering one
                    // handler twice leaves it in the list once, so it runs once per raise instead
                    // of twice.
                    UnregisterUpdateReadWriteEvent(handler);
                }
                UpdateReadWriteEvent += handler;
            }
        }

        /// <summary>
        /// Unregisters an event handler for Read/write tags method is called
        /// </summary>
        /// <param name="handler">handler.</param>
        public static void UnregisterUpdateReadWriteEvent(UpdateReadWrite handler)
        {
            #region delegate to void function
            // With no subscribers there is nothing to search and the handler is never read.
            if (UpdateReadWriteEvent != null)
            {
                int i;
                // GetInvocationList returns a separate array, so removing from the event inside
                // the loop does not disturb the iteration.
                Delegate[] invokes = UpdateReadWriteEvent.GetInvocationList();

                for (i = 0; i < invokes.Length; i++)
                {
                    Delegate del = invokes[i];
                    // Entries are matched by their method alone, not by target object, so a
                    // delegate for the same method on another instance also matches; a null
                    // handler throws here once the event has subscribers.
                    if (del.Method == handler.Method)
                    {
                        UpdateReadWriteEvent -= (UpdateReadWrite)del;
                        // Only the first match is removed; further copies, for example added
                        // straight to the public field, stay subscribed.
                        break;
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// registers an event handler to manage when a driver request participation is init
        /// </summary>
        /// <param name="handler">handler.</param>
        public static void RegisterInitDriverEvent(InitDriver handler)
        {
            // Same rules as for the read/write event: accepted only while validating, and any
            // entry for the same method is removed first so it runs once per raise.
            if (LogicalCompiler.ValidatingApplication)
            {
                if (InitDriverEvent != null)
                {
                    UnregisterInitDriverEvent(handler);
                }
                InitDriverEvent += handler;
            }
        }

        /// <summary>
        /// unregisters an event handler for driver request participation init
        /// </summary>
        /// <param name="handler">handler.</param>
        public static void UnregisterInitDriverEvent(InitDriver handler)
        {
            #region delegate to void function
            // Matches by method only and removes just the first match, like the read/write
            // unregister method.
            if (InitDriverEvent != null)
            {
                int i;
                Delegate[] invokes = InitDriverEvent.GetInvocationList();

                for (i = 0; i < invokes.Length; i++)
                {
                    Delegate del = invokes[i];
                    if (del.Method == handler.Method)
                    {
                        InitDriverEvent -= (InitDriver)del;
                        break;
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// registers an event handler to manage when a driver request participation is ending
        /// </summary>
        /// <param name="handler">handler.</param>
        public static void RegisterFinishDriverEvent(FinishDriver handler)
        {
            // Ignored outside validation; re-registering the same method replaces its earlier
            // entry rather than adding a second one.
            if (LogicalCompiler.ValidatingApplication)
            {
                if (FinishDriverEvent != null)
                {
                    UnregisterFinishDriverEvent(handler);
                }
                FinishDriverEvent += handler;
            }
        }

        /// <summary>
        /// unregisters an event handler when a driver request participation is ending
        /// </summary>
        /// <param name="handler">handler.</param>
        public static void UnregisterFinishDriverEvent(FinishDriver handler)
        {
            #region delegate to void function
            // Removes the first entry whose method equals the handler's method, whatever its
            // target.
            if (FinishDriverEvent != null)
            {
                int i;
                Delegate[] invokes = FinishDriverEvent.GetInvocationList();

                for (i = 0; i < invokes.Length; i++)
                {
                    Delegate del = invokes[i];
                    if (del.Method == handler.Method)
                    {
                        FinishDriverEvent -= (FinishDriver)del;
                        break;
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// registers an event handler to manage when a document property has changed
        /// </summary>
        /// <param name="handler">handler.</param>
        public static void RegisterUpdateDocumentPropertyEvent(UpdateDocumentProperty handler)
        {
            // Registration is only kept during validation, with an earlier entry for the same
            // method removed first.
            if (LogicalCompiler.ValidatingApplication)
            {
                if (UpdateDocumentPropertyEvent != null)
                {
                    UnregisterUpdateDocumentPropertyEvent(handler);
                }
                UpdateDocumentPropertyEvent += handler;
            }
        }

        /// <summary>
        /// unregisters an event handler when a document property has changed
        /// </summary>
        /// <param name="handler">handler.</param>
        public static void UnregisterUpdateDocumentPropertyEvent(UpdateDocumentProperty handler)
        {
            #region delegate to void function
            // Same lookup as the other unregister methods: first entry with an equal method is
            // removed, then the search stops.
            if (UpdateDocumentPropertyEvent != null)
            {
                int i;
                Delegate[] invokes = UpdateDocumentPropertyEvent.GetInvocationList();

                for (i = 0; i < invokes.Length; i++)
                {
                    Delegate del = invokes[i];
                    if (del.Method == handler.Method)
                    {
                        UpdateDocumentPropertyEvent -= (UpdateDocumentProperty)del;
                        break;
                    }
                }
            }
            #endregion
        }

        #endregion

        #region driver tag class methods

        /// <summary>
        /// Append a list of tag names to the driver with their communication properties
        /// </summary>
        /// <param name="driverName">Driver name</param>
        /// <param name="type">Driver type</param>
        /// <param name="tagsData">List of tags with their communication properties</param>
        /// <param name="overwrite">Replace tag communication properties of tags already assigned to another driver</param>
        /// <returns>True if success, False if failure.</returns>
        public static bool AppendTags(string driverName, string type, Dictionary<string, Dictionary<string, string>> tagsData, bool overwrite = false)
        {
            string message;
            try
            {
                // A null or empty driver name, or no tag entries, is rejected before any type or
                // document lookup.
                if (string.IsNullOrEmpty(driverName) || tagsData == null || tagsData.Count == 0)
                {
                    message = string.Format(StringTable.TordaLin_InvalidParameter, "DorvaRex.AppendTags");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, message);
                    return false;
                }

                string docName = driverName;
                // A rooted path is reduced to its file name without extension for messages and
                // name-based lookups, e.g. a rooted path ending in Line1.drv gives Line1; the full
                // path is still used for the document lookup below.
                if (Path.IsPathRooted(driverName))
                {
                    docName = Path.GetFileNameWithoutExtension(driverName);
                }
                NormalizePathSeparators(ref docName);

                Dictionary<string, string> jsonDefaultCommProps = null;
                // The type string decides the handling: unknown types and OPC HDA fail, while a
                // custom driver is resolved to its vendor protocol and then shares the OPC DA, OPC
                // UA and database path.
                ServerType typeDriver = DriverUtil.GetDriverServerType(type);
                switch (typeDriver)
                {
                    default:
                        // Any ServerType without its own case, such as None, is rejected here.
                        message = string.Format(StringTable.TordaLin_InvalidParameter, "DorvaRex.AppendTags");
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, message);
                        return false;

                    case ServerType.OpcHDA:
                        // No tags assigned in the HDA server because each alarm has it's own server
                        message = string.Format(StringTable.TordaLin_AppendTags_InvalidFunctionality, "OPC HDA Client");
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, message);
                        return false;

                    case ServerType.Driver:
                        // GetDriverVendor yields the protocol name and a JSON node describing its
                        // item properties; an empty name means the type is not a known custom
                        // driver.
                        string customProtocol = GetDriverVendor(type, out JObject nodeTcpClientProt);
                        if (string.IsNullOrEmpty(customProtocol))
                        {
                            message = string.Format(StringTable.TordaLin_No_Type, "DorvaRex.AppendTags", type);
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, message);
                            return false;
                        }
                        // These default item properties fix both the order and the fallback values
                        // of the fields packed into each tag's item string; only this branch sets
                        // them, so other types use the single Item property.
                        jsonDefaultCommProps = JsonHelper.GetItemsProperties(nodeTcpClientProt);
                        // From here on type holds the protocol name, which is what the file and
                        // document lookups receive, while typeDriver stays Driver and is what gets
                        // written into the tags.
                        type = customProtocol;

                        // C# does not allow falling through between non-empty case sections, so
                        // goto case is needed to continue into the shared code.
                        goto case ServerType.OpcDA;

                    case ServerType.OpcDA:
                    case ServerType.OpcUA:
                    case ServerType.Database:

                        string filePath;
                        AbstractDocument document;
                        // Relative names are resolved through the driver type; a rooted path is
                        // used as given, both as filePath for messages and as the lookup key.
                        if (!Path.IsPathRooted(driverName))
                        {
                            filePath = GetDriverFilePath(docName, type);
                            document = GetAbstractDriverDocument(docName, type);
                        }
                        else
                        {
                            filePath = driverName;
                            document = GetAbstractDriverDocument(filePath, type);
                        }

                        // A missing document stops the whole call before any tag is touched.
                        if (document == null)
                        {
                            message = string.Format(StringTable.TordaLin_DocumentNotFound, "DorvaRex.AppendTags", filePath);
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, message);
                            return false;
                        }

                        // The document's folder becomes the Group of every new comm URI, so all
                        // appended tags point at the same document.
                        string group = GetEditorDocumentFolder(document);
                        // Collects the distinct root tag managers of changed tags, so each is
                        // saved once after the loop however many of its tags change.
                        var dirtyAlarmTags = new List<TagManager>();
                        foreach (var newTag in tagsData)
                        {
                            var alarmTagName = newTag.Key;
                            // Each key is a runtime tag name; missing or dummy tags are skipped
                            // with a warning and do not stop the remaining entries.
                            ITag tag = TagManager.GetRuntimeTagFromTagName(alarmTagName) as ITag;
                            if (tag == null || TagManager.IsDummyTag(tag))
                            {
                                message = string.Format(StringTable.TordaLin_AppendTags_NoTag, alarmTagName, docName);
                                RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, Kernel.Messages.RuntimeSource.System, message);
                                continue;
                            }

                            var newServerTag = tag.CommUri.Server;
                            if (!string.IsNullOrEmpty(newServerTag))
                            {
                                // A tag whose server is empty or None, in any letter case, counts
                                // as free; any other value means it is already bound.
                                if (newServerTag.ToUpper() != ServerType.None.ToString().ToUpper())
                                {
                                    // Overwrite only lets a bound tag through when its current
                                    // server equals the target server type name, ignoring case;
                                    // e.g. with overwrite true a tag on OpcUA may move to another
                                    // OpcUA document, but a tag on Database is still skipped.
                                    if (!(overwrite && newServerTag.ToUpper() == typeDriver.ToString().ToUpper()))
                                    {
                                        message = string.Format(StringTable.TordaLin_AppendTags_TagInUse, alarmTagName, docName);
                                        RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, Kernel.Messages.RuntimeSource.System, message);
                                        continue;
                                    }
                                }
                            }

                            var commPropertiesDict = newTag.Value;
                            if (commPropertiesDict == null)
                            {
                                message = string.Format(StringTable.TordaLin_AppendTags_NullCommProperties, alarmTagName, docName);
                                RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, Kernel.Messages.RuntimeSource.System, message);
                                continue;
                            }
                            // The copy makes property lookups ignore case, so a caller's item
                            // matches Item; if the caller passes two keys differing only in case,
                            // this constructor throws and the outer catch returns false.
                            commPropertiesDict = new Dictionary<string, string>(commPropertiesDict, StringComparer.InvariantCultureIgnoreCase);

                            string strItemProp = string.Empty;
                            if (jsonDefaultCommProps != null)
                            {
                                // Each default property, in the order jsonDefaultCommProps
                                // enumerates them, adds a ¨ separator then the caller's value, or
                                // the default when the caller omitted it; a null caller value
                                // becomes empty. Defaults Address=0, Type=Int with caller
                                // address=40001 give ¨40001¨Int, including the leading separator.
                                foreach (var itemProp in jsonDefaultCommProps)
                                {
                                    strItemProp += "¨";
                                    if (!commPropertiesDict.TryGetValue(itemProp.Key, out var propValue))
                                    {
                                        strItemProp += itemProp.Value;
                                    }
                                    else
                                    {
                                        strItemProp += propValue ?? string.Empty;
                                    }
                                }
                            }
                            else
                            {
                                // Without default properties the item string is just the Item
                                // value, or empty when that key is missing or null.
                                if (!commPropertiesDict.TryGetValue("Item", out var propValue))
                                {
                                    strItemProp = string.Empty;
                                }
                                else
                                {
                                    strItemProp = propValue ?? string.Empty;
                                }
                            }

                            // Server records the ServerType name, so a custom driver tag gets
                            // Driver rather than its protocol name; the composed Uri replaces
                            // whatever comm value the tag had before.
                            var newCommUri = new CommURI();
                            newCommUri.Server = typeDriver.ToString();
                            newCommUri.Group = group;
                            newCommUri.Item = strItemProp;
                            tag.Comm.Value = newCommUri.Uri;

                            // Climbs from the tag's parent to the topmost manager, the one whose
                            // own parent is null, because that root is what gets saved; a tag with
                            // no parent is changed but never queued for saving.
                            var tagManager = tag.GetParent();
                            while (tagManager != null && tagManager.GetParent() != null)
                            {
                                tagManager = tagManager.GetParent();
                            }
                            if (tagManager != null && !dirtyAlarmTags.Contains(tagManager))
                            {
                                dirtyAlarmTags.Add(tagManager);
                            }
                        }
                        // Success needs at least one changed tag; the debug message reports
                        // tagsData.Count, which includes skipped entries, so 5 requested with 2
                        // skipped still logs 5.
                        if (dirtyAlarmTags.Count > 0)
                        {
                            foreach (var dirtyAlarmTag in dirtyAlarmTags)
                            {
                                dirtyAlarmTag.Save();
                            }
                            message = string.Format(StringTable.TordaLin_AppendTags_Debug, tagsData.Count, filePath);
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, Kernel.Messages.RuntimeSource.System, message);
                            return true;
                        }
                        else
                        {
                            // Every entry was skipped, so nothing is saved and the call fails.
                            message = string.Format(StringTable.TordaLin_AppendTags_NoTagsAdded, filePath);
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, message);
                            return false;
                        }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from a lookup or a save, is logged with its message
                // and returned as false; tag values already rewritten before it are not rolled
                // back.
                message = string.Format(StringTable.TordaLin_Exception, "DorvaRex.AppendTags", ex.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, message);
                return false;
            }
        }

        /// <summary>
        /// Get the driver tag list with the tag name, Item, DataType, Offset and Endianness properties
        /// </summary>
        /// <param name="docName">Driver document name</param>
        /// <param name="type">Driver type</param>
        /// <returns>The list of the driver tags with their communication properties</returns>
        public static List<string> GetDriverTagsList(string docName, string type)
        {
            string message;
            // Returned on every rejected or failed request, so those paths give callers an empty
            // list rather than null.
            List<string> emptyResult = new List<string>();
            try
            {
                if (string.IsNullOrEmpty(docName))
                {
                    message = string.Format(StringTable.TordaLin_InvalidParameter, "DorvaRex.GetDriverTagsList");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, message);
                    return emptyResult;
                }
                // Unlike AppendTags, a rooted path is not reduced to a file name here; the name
                // reaches the lookups as given after separator normalization.
                NormalizePathSeparators(ref docName);

                string category = string.Empty;
                ServerType typeDriver = DriverUtil.GetDriverServerType(type);
                // Each supported server type picks the category string passed on to
                // RetrieveTagNames; OPC HDA and unknown types are rejected.
                switch (typeDriver)
                {
                    case ServerType.Database:
                        category = "Database";
                        break;

                    case ServerType.Driver:
                        string customProtocol = GetDriverVendor(type, out JObject jsonToken);
                        if (string.IsNullOrEmpty(customProtocol))
                        {
                            message = string.Format(StringTable.TordaLin_No_Type, "DorvaRex.GetDriverTagsList", type);
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, message);
                            return emptyResult;
                        }
                        // As in AppendTags, the vendor protocol name replaces type for the file
                        // and document lookups; the returned JSON node is not used in this method.
                        type = customProtocol;
                        category = "Driver";
                        break;

                    case ServerType.OpcDA:
                        category = "OPC Client";
                        break;

                    case ServerType.OpcHDA:
                        message = string.Format(StringTable.TordaLin_GetDriverTagList_InvalidFunctionality, "OPC HDA Client");
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, message);
                        return emptyResult;

                    case ServerType.OpcUA:
                        category = "OPC UA Client";
                        break;

                    default:
                        message = string.Format(StringTable.TordaLin_InvalidParameter, "DorvaRex.GetDriverTagsList");
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, message);
                        return emptyResult;
                }

                // filePath only feeds the log messages; the document itself comes from
                // GetAbstractDriverDocument.
                var filePath = GetDriverFilePath(docName, type);
                var document = GetAbstractDriverDocument(docName, type);
                if (document == null)
                {
                    message = string.Format(StringTable.TordaLin_DocumentNotFound, "DorvaRex.GetDriverTagsList", filePath);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, message);
                    return emptyResult;
                }

                bool isCustomProtocol = typeDriver == ServerType.Driver;

                // Tags are requested by the document's relative path, the ServerType name and the
                // category chosen above, with isCustomProtocol true only for ServerType.Driver.
                List<string> driverTags = RetrieveTagNames(GetRelativeDocPath(document), typeDriver.ToString(), category, isCustomProtocol);
                message = string.Format(StringTable.TordaLin_GetDriverTagList_Debug, driverTags.Count, filePath);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, Kernel.Messages.RuntimeSource.System, message);

                return driverTags;
            }
            catch (Exception ex)
            {
                // Any exception is logged and turned into the empty list.
                message = string.Format(StringTable.TordaLin_Exception, "DorvaRex.GetDriverTagsList", ex.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.System, message);
                return emptyResult;
            }
        }
        #endregion
    }
}
