using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using DatabaseEditor;
using Editors;
using Kernel.Helpers;
using Kernel.Helpers.Drivers;
using Kernel.Messages;
using Kernel.Tag;
using Kernel.Logic;
using Newtonsoft.Json.Linq;
using OPCDAClientEditor;
using OPCUAClientEditor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace DriverEditor.Util
{
    public abstract partial class DriverUtil
    {

        #region Private Member Function Variables

        /// <summary>
        /// Database editor member used to access Database Editor documents.
        /// </summary>
        private static readonly DBEditor databaseEditor;

        /// <summary>
        /// Driver editor member used to access Driver Editor documents.
        /// </summary>
        private static readonly DriverEditor driverEditor;

        /// <summary>
        /// OPC DA editor member used to access OPC DA Editor documents.
        /// </summary>
        private static readonly OPCDAEditor opcDaEditor;

        /// <summary>
        /// OPC UA editor member used to access OPC UA Editor documents.
        /// </summary>
        private static readonly OPCUAEditor opcUaEditor;

        /// <summary>
        /// Dictionary that converts the string type to ServerType enum.
        /// </summary>
        private static readonly Dictionary<string, ServerType> serverTypeByName;

        /// <summary>
        /// Array of editors that are used in the driver execution.
        /// </summary>
        private static readonly AbstractEditor[] editors;

        /// <summary>
        /// Array of strings with the file extensions of supported editors.
        /// </summary>
        private static readonly string[] DriverExecutionExtensions;
        #endregion

        #region Properties

        /// <summary>
        /// Property to access the list of Database documents.
        /// </summary>
        public static IList<string> DBDocs
        {
            get
            {
                // The editor fields are only read here and are never assigned in this part of the
                // class, so the document lists depend on how they are initialised elsewhere in the
                // class.
                return ((AbstractEditor)databaseEditor).GetAllDocuments();
            }
        }

        /// <summary>
        /// Property to access the list of Driver documents.
        /// </summary>
        public static IList<string> DriverDocs
        {
            get
            {
                return driverEditor.GetAllDocuments();
            }
        }

        /// <summary>
        /// Property to access the list of OPCDA Client documents.
        /// </summary>
        public static IList<string> OPCDADocs
        {
            get
            {
                return ((AbstractEditor)opcDaEditor).GetAllDocuments();
            }
        }

        /// <summary>
        /// Property to access the list of OPCUA Client documents.
        /// </summary>
        public static IList<string> OPCUADocs
        {
            get
            {
                return ((AbstractEditor)opcUaEditor).GetAllDocuments();
            }
        }
        #endregion

        #region Public Event Declarations

        /// <summary>
        /// Event handler called from drivers invoquing UpdateReadWrite method.
        /// </summary>
        public static event UpdateReadWrite UpdateReadWriteEvent;

        /// <summary>
        /// Event handler called when a document is loaded.
        /// </summary>
        public static event InitDriver InitDriverEvent;

        /// <summary>
        /// Event handler called when all documents are loaded.
        /// </summary>
        public static event FinishDriver FinishDriverEvent;

        /// <summary>
        /// Event handler called when a property of a document changes.
        /// </summary>
        public static event UpdateDocumentProperty UpdateDocumentPropertyEvent;
        #endregion

        #region Public Entry Points of the DLL

        /// <summary>
        /// Register a handler to be invoked when a driver want to update the Read Tags and
        /// show the values of Write Tags.
        /// </summary>
        /// <param name="handler">Handler to be registered.</param>
        public static void RegisterUpdateReadWriteEvent(UpdateReadWrite handler)
        {
            // While the application is being validated, no handler is registered, so the event
            // raises nothing for handlers registered in that state.
            if (LogicalCompiler.ValidatingApplication)
            {
                return;
            }
            // Removes any earlier subscription of the same method before adding, so repeated
            // registration leaves a single entry instead of invoking the handler several times.
            if (UpdateReadWriteEvent != null)
            {
                UnregisterUpdateReadWriteEvent(handler);
            }
            UpdateReadWriteEvent += handler;
        }

        /// <summary>
        /// Unregister a handler to be invoked when a driver want to update the Read Tags and
        /// show the values of Write Tags.
        /// </summary>
        /// <param name="handler">Handler to be unregistered.</param>
        public static void UnregisterUpdateReadWriteEvent(UpdateReadWrite handler)
        {
            if (UpdateReadWriteEvent == null)
            {
                return;
            }
            // The invocation list is a snapshot, so removing delegates from the event inside the
            // loop does not disturb the iteration.
            Delegate[] delegates = UpdateReadWriteEvent.GetInvocationList();
            for (int i = 0; i < delegates.Length; i++)
            {
                Delegate d = delegates[i];
                // Matches on the method only, not on the target, so every subscribed instance
                // whose handler is the same method is removed along with the one passed in.
                if (d.Method == handler.Method)
                {
                    UpdateReadWriteEvent -= (UpdateReadWrite)d;
                }
            }
        }

        /// <summary>
        /// Register a handler to be invoked when a document is added, or renamed.
        /// </summary>
        /// <param name="handler">Handler to be registered.</param>
        public static void RegisterInitDriverEvent(InitDriver handler)
        {
            if (LogicalCompiler.ValidatingApplication)
            {
                return;
            }
            if (InitDriverEvent != null)
            {
                UnregisterInitDriverEvent(handler);
            }
            InitDriverEvent += handler;
        }

        /// <summary>
        /// Unregister a handler to be invoked when a document is added, or renamed.
        /// </summary>
        /// <param name="handler">Handler to be unregistered.</param>
        public static void UnregisterInitDriverEvent(InitDriver handler)
        {
            if (InitDriverEvent == null)
            {
                return;
            }
            var delegates = InitDriverEvent.GetInvocationList();
            for (int i = 0; i < delegates.Length; i++)
            {
                var d = delegates[i];
                if (d.Method == handler.Method)
                {
                    InitDriverEvent -= (InitDriver)d;
                }
            }
        }

        /// <summary>
        /// Register a handler to be invoked when all documents are loaded.
        /// </summary>
        /// <param name="handler">Handler to be registered.</param>
        public static void RegisterFinishDriverEvent(FinishDriver handler)
        {
            if (LogicalCompiler.ValidatingApplication)
            {
                return;
            }
            if (FinishDriverEvent != null)
            {
                UnregisterFinishDriverEvent(handler);
            }
            FinishDriverEvent += handler;
        }

        /// <summary>
        /// Unregister a handler to be invoked when all documents are loaded.
        /// </summary>
        /// <param name="handler">Handler to be unregistered.</param>
        public static void UnregisterFinishDriverEvent(FinishDriver handler)
        {
            if (FinishDriverEvent == null)
            {
                return;
            }
            var delegates = FinishDriverEvent.GetInvocationList();
            for (int i = 0; i < delegates.Length; i++)
            {
                var d = delegates[i];
                if (d.Method == handler.Method)
                {
                    FinishDriverEvent -= (FinishDriver)d;
                }
            }
        }

        /// <summary>
        /// Register a handler to be invoked when a property of the document of the current driver changes.
        /// </summary>
        /// <param name="handler">Handler to be registered.</param>
        public static void RegisterUpdateDocumentPropertyEvent(UpdateDocumentProperty handler)
        {
            if (LogicalCompiler.ValidatingApplication)
            {
                return;
            }
            if (UpdateDocumentPropertyEvent != null)
            {
                UnregisterUpdateDocumentPropertyEvent(handler);
            }
            UpdateDocumentPropertyEvent += handler;
        }

        /// <summary>
        /// Unregister a handler to be invoked when a property of the document of the current driver changes.
        /// </summary>
        /// <param name="handler">Handler to be unregistered.</param>
        public static void UnregisterUpdateDocumentPropertyEvent(UpdateDocumentProperty handler)
        {
            if (UpdateDocumentPropertyEvent == null)
            {
                return;
            }
            var delegates = UpdateDocumentPropertyEvent.GetInvocationList();
            for (int i = 0; i < delegates.Length; i++)
            {
                var d = delegates[i];
                if (d.Method == handler.Method)
                {
                    UpdateDocumentPropertyEvent -= (UpdateDocumentProperty)d;
                }
            }
        }

        /// <summary>
        /// Method used to append new Tags of selected driver, to the corresponding document. If a Tag is already in use, the Tag is not appended to the driver.
        /// </summary>
        /// <param name="driverName">Name of the driver already loaded.</param>
        /// <param name="type">Type of the driver.</param>
        /// <param name="tagsData">Dictionary of Tags to be added to document. The first collumn is the Tag to be added.
        /// The second collumn is a Dictionary where are specified the Tag properties and its values. The variables of the
        /// corresponding driver must be specified using the name of the property, and its corresponding value.</param>
        /// <param name="overwrite">Indicate that already configured Tags can be overwrite.</param>
        /// <returns>True is all OK.</returns>
        public static bool AppendTags(string driverName, string type, Dictionary<string, Dictionary<string, string>> tagsData, bool overwrite = false)
        {
            string strMsg;
            try
            {
                // A null or empty driver name or tag set is rejected before any lookup is made.
                if (string.IsNullOrEmpty(driverName) || tagsData == null || tagsData.Count == 0)
                {
                    strMsg = string.Format(StringTable.TordaLin_InvalidParameter, "DorvaRex.AppendTags");
                    RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.SystemVariable, strMsg);
                    return false;
                }
                // Separators are normalised before the path and document lookups, so either
                // separator style finds the same document.
                NormalizeSeparators(ref driverName);

                Dictionary<string, string> pairMacrosValue = null;
                ServerType stype = GetDriverServerType(type);
                switch (stype)
                {
                    case ServerType.JSONDriver:
                        // Resolves the JSON driver type to its display name and document. An empty
                        // name means no such driver type is known.
                        string newType = GetDriverDisplayName(type, out var objDoc);
                        
                        if(string.IsNullOrEmpty(newType))
                        {
                            strMsg = string.Format(StringTable.TordaLin_No_Type, "DorvaRex.AppendTags", type);
                            RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.SystemVariable, strMsg);
                            return false;
                        }

                        pairMacrosValue = JsonHelper.GetItemsProperties(objDoc);
                        type = newType;
                        // Falls through to the shared path with the display name in place of the
                        // type and the editor's property list loaded. Only the JSON branch sets
                        // pairMacrosValue, which changes how the item string is built below.
                        goto case ServerType.OPCClient;
                    case ServerType.OPCClient:
                    case ServerType.Database:
                    case ServerType.OPCUAClient:
                        string driverPath = GetDriverFilePath(driverName, type);
                        AbstractDocument document = GetAbstractDriverDocument(driverName, type);
                        if (document == null)
                        {
                            strMsg = string.Format(StringTable.TordaLin_DocumentNotFound, "DorvaRex.AppendTags", driverPath);
                            RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.SystemVariable, strMsg);
                            return false;
                        }
                        string group = ResolveDocumentPath(document);
                        List<TagManager> tagsParents = new List<TagManager>();
                        foreach (var item in tagsData)
                        {
                            string TagPath = item.Key;
                            ITag tag =  TagManager.GetRuntimeTagFromTagName(TagPath) as ITag;
                            // Names that do not resolve, or that resolve to a dummy tag, are
                            // skipped with a warning rather than failing the whole call.
                            if (tag == null || TagManager.IsDummyTag((ITypeString)tag))
                            {
                                strMsg = string.Format(StringTable.TordaLin_AppendTags_NoTag, TagPath, driverName);
                                RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.SystemVariable, strMsg);
                                
                                continue;
                            }
                            string server = tag.CommUri.Server;
                            // An empty server or "None", in any case, means the tag is free to
                            // take.
                            if(!string.IsNullOrEmpty(server)
                                && server.ToUpper() != ServerType.None.ToString().ToUpper())
                            {
                                // A tag that already belongs to another server is always skipped.
                                // A tag that already belongs to this server type is reassigned
                                // only when overwrite is set. The comparison ignores case.
                                if(!(overwrite && server.ToUpper() == stype.ToString().ToUpper()))
                                {
                                    strMsg = string.Format(StringTable.TordaLin_AppendTags_TagInUse, TagPath, driverName);
                                    RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.SystemVariable, strMsg);
                                    continue;
                                }
                            }

                            var commProperties = item.Value;
                            if(commProperties == null)
                            {
                                strMsg = string.Format(StringTable.TordaLin_AppendTags_NullCommProperties, TagPath, driverName);
                                RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.SystemVariable, strMsg);
                                continue;
                            }
                            // Copies the caller's dictionary with a case-insensitive comparer so
                            // that property lookups ignore case. The caller's dictionary is left
                            // unchanged.
                            commProperties = new Dictionary<string, string>(commProperties, StringComparer.InvariantCultureIgnoreCase);
                            string Item = string.Empty;
                            if(pairMacrosValue != null)
                            { 
                                foreach (var pair in pairMacrosValue)
                                {
                                    // Builds the item string from the editor's own property list,
                                    // not from the caller's keys, so caller keys that the list
                                    // lacks are ignored. Each property adds "¨" plus the caller's
                                    // value or the default. For example, two properties where only
                                    // the first is supplied as "A" and the second defaults to "B"
                                    // give "¨A¨B".
                                    Item += "¨" + (commProperties.TryGetValue(pair.Key, out var result) ? result ?? string.Empty : pair.Value ?? string.Empty);
                                }
                            }
                            else
                            {
                                // Without a property list, the item comes from the "Item" key
                                // alone. If that key is missing or null, the item is empty.
                                Item = commProperties.TryGetValue("Item", out var TagValue) ? TagValue ?? string.Empty : string.Empty;
                            }
                            CommURI commURI = new CommURI
                            {
                                Server = stype.ToString(),
                                Group = group,
                                Item = Item
                            };
                            // Only the in-memory tag changes here. The change is persisted when
                            // the root managers are saved below.
                            tag.Comm.Value = commURI.Uri;

                            // Climbs to the top-level manager so that each tag tree is saved once,
                            // however many of its tags changed.
                            var parent = ((ITypeString)tag).GetParent();
                            while(parent != null && ((AbstractTypeString)parent).GetParent() != null)
                            {
                                parent = ((AbstractTypeString)parent).GetParent();
                            }
                            // Collects distinct roots, which avoids saving the same manager more
                            // than once.
                            if(parent != null && !tagsParents.Contains(parent))
                            {
                                tagsParents.Add(parent);
                            }
                        }

                        // Returns true if at least one tag was assigned. Skipped tags only produce
                        // warnings, so a partial success still counts as success.
                        if (tagsParents.Count > 0)
                        {
                            foreach (var parent in tagsParents)
                            {
                                parent.Save();
                            }
                            strMsg = string.Format(StringTable.TordaLin_AppendTags_Debug, driverPath);
                            RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.SystemVariable, strMsg);

                            return true;
                        }
                        else
                        {
                            strMsg = string.Format(StringTable.TordaLin_AppendTags_NoTagsAdded, driverPath);
                            RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.SystemVariable, strMsg);
                            return false;
                        }
                    // OPC HDA Client does not support appending tags. This is reported as an error
                    // rather than as an invalid parameter.
                    case ServerType.OPCHDAClient:
                        strMsg = string.Format(StringTable.TordaLin_AppendTags_InvalidFunctionality, "OPC HDA Client");
                        RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.SystemVariable, strMsg);
                        return false;
                    default:
                        strMsg = string.Format(StringTable.TordaLin_InvalidParameter, "DorvaRex.AppendTags");
                        RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.SystemVariable, strMsg);
                        return false;
                }
            }
            catch (Exception ex)
            {
                strMsg = string.Format(StringTable.TordaLin_Exception, "DorvaRex.AppendTags", ex.Message);
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.SystemVariable, strMsg);
                return false;
            }
        }

        /// <summary>
        /// Return a list of Tags Names of the selected driver.
        /// </summary>
        /// <param name="docName">Name of the document to get the Tags names (include file extension).</param>
        /// <param name="type">Type of the driver to get the Tags names.</param>
        /// <returns>List of strings with the Tags Names.</returns>
        public static List<string> GetDriverTagsList(string docName, string type)
        {
            string strMsg;
            // Every failure path returns this same empty list, never null, so callers cannot tell
            // a failure from a driver that has no tags except through the log.
            List<string> tagNames = new List<string>();
            try
            {
                if (string.IsNullOrEmpty(docName))
                {
                    strMsg = string.Format(StringTable.TordaLin_InvalidParameter, "DorvaRex.GetDriverTagsList");
                    RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.SystemVariable, strMsg);
                    return tagNames;
                }

                NormalizeSeparators(ref docName);
                string groupName = string.Empty;
                ServerType stype = GetDriverServerType(type);
                // The group name selects which engine group is searched. For JSON drivers, the
                // type is also replaced by the display name before the document lookup.
                switch (stype)
                {
                    case ServerType.Database:
                        groupName = "Database";
                        break;
                    case ServerType.JSONDriver:
                        string newType = GetDriverDisplayName(type, out _);
                        if (string.IsNullOrEmpty(newType))
                        {
                            string message = string.Format(StringTable.TordaLin_No_Type, "DorvaRex.GetDriverTagsList", type);
                            RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.SystemVariable, message);
                            return tagNames;
                        }
                        type = newType;
                        groupName = "Driver";
                        break;
                    case ServerType.OPCClient:
                        groupName = "OPC Client";
                        break;
                    case ServerType.OPCHDAClient:
                        strMsg = string.Format(StringTable.TordaLin_GetDriverTagList_InvalidFunctionality, "OPC HDA Client");
                        RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.SystemVariable, strMsg);
                        return tagNames;
                    case ServerType.OPCUAClient:
                        groupName = "OPC UA Client";
                        break;
                    default:
                        strMsg = string.Format(StringTable.TordaLin_InvalidParameter, "DorvaRex.GetDriverTagsList");
                        RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.SystemVariable, strMsg);
                        return tagNames;
                }

                string driverPath = GetDriverFilePath(docName, type);
                AbstractDocument document = GetAbstractDriverDocument(docName, type);
                if (document == null)
                {
                    strMsg = string.Format(StringTable.TordaLin_DocumentNotFound, "DorvaRex.GetDriverTagsList", driverPath);
                    RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.SystemVariable, strMsg);
                    return tagNames;
                }

                // Only JSON driver documents are matched with the comparer option.
                bool useComparer = stype == ServerType.JSONDriver;
                var list = GetEngineTagNames(GetRelativeDocumentPath(document), stype.ToString(), groupName, useComparer);
                strMsg = string.Format(StringTable.TordaLin_GetDriverTagList_Debug, driverPath);
                RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.SystemVariable, strMsg);
                return list;
            }
            catch (Exception ex)
            {
                strMsg = string.Format(StringTable.TordaLin_Exception, "DorvaRex.GetDriverTagsList", ex.Message);
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.SystemVariable, strMsg);
                return tagNames;
            }
        }
        #endregion
    }
}
