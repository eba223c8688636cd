/*
 * Removes tag communication bindings from a driver document, and creates driver documents together
 * with their channel documents. RemoveTags checks its input and resolves the server type and the
 * driver document. For each named runtime tag whose comm server and group match that document, it
 * clears the comm URI and then saves each distinct root tag manager once. Create validates and
 * joins the channel and document names and opens or creates the channel through
 * CreateChannelDocument. It rejects channels that conflict for the server type, then writes the
 * configuration values into both documents, saves them and raises InitDriverEvent. Failures are
 * logged through RuntimeLogger and returned as false instead of being thrown.
 */
using System;
using System.Collections.Generic;
using Editors;
using Kernel;
using Kernel.Helpers;
using Kernel.Helpers.Drivers;
using Kernel.Messages;
using Kernel.Tag;
using Newtonsoft.Json.Linq;

using ConfigSuite.ProjectSettings;
using IO = System.IO;
using System.Linq;
using ConfigSuite.Internationalization;
using DriverEditor.Objects.Properties;

namespace DriverEditor.Util
{
    public abstract partial class DriverUtil
    {
        #region Public Methods

        /// <summary>
        /// Returns true only when at least one tag was unbound and its root tag manager saved. Tags
        /// that fail their own checks are logged at Important level and skipped rather than ending
        /// the call; every other rejection, including a caught exception, is logged as a warning
        /// and returns false.
        /// </summary>
        public static bool RemoveTags(string driverName, string type, List<string> tags)
        {
            string msg;

            try
            {
                // An empty driver name or an empty or null tag list is rejected before any lookup
                // is made.
                if (string.IsNullOrEmpty(driverName) || tags == null || tags.Count == 0)
                {
                    msg = string.Format(StringTable.TordaLin_InvalidParameter, "DorvaRex.RemoveTags");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.TordaLin, msg);
                    return false;
                }

                // The name is passed by ref, so the path and document lookups below receive the
                // normalized form.
                NormalizeSeparators(ref driverName);

                ServerType serverType = GetDriverServerType(type);

                // OPCHDA is refused outright; Custom, OPCDA, OPCUA and Database share one path;
                // any other server type falls to the default case.
                switch (serverType)
                {
                    case ServerType.OPCHDA:
                        msg = string.Format(StringTable.TordaLin_RemoveTags_InvalidFunctionality, "OPC HDA Client");
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.TordaLin, msg);
                        return false;
                    case ServerType.Custom:
                    case ServerType.OPCDA:
                    case ServerType.OPCUA:
                    case ServerType.Database:
                    {
                        // For Custom drivers the type string is replaced by the result of
                        // GetDriverDisplayName before it is used to locate the file, and the call
                        // aborts when that result is empty.
                        if (serverType == ServerType.Custom)
                        {
                            string typeNew = GetDriverDisplayName(type, out JObject jTypeItem);
                            if (string.IsNullOrEmpty(typeNew))
                            {
                                msg = string.Format(StringTable.TordaLin_No_Type, "DorvaRex.RemoveTags", type);
                                RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.TordaLin, msg);
                                return false;
                            }
                            type = typeNew;
                        }

                        // filePath is only used in the log messages of this method.
                        string filePath = GetDriverFilePath(driverName, type);

                        AbstractDocument doc = GetAbstractDriverDocument(driverName, type);

                        if (doc == null)
                        {
                            msg = string.Format(StringTable.TordaLin_DocumentNotFound, "DorvaRex.RemoveTags", filePath);
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.TordaLin, msg);
                            return false;
                        }

                        // The relative path lets IsGroupMatch tell whether a tag belongs to this
                        // particular document and not just to the same server type.
                        string relativePath = GetRelativeDocumentPath(doc);

                        // Distinct root managers are collected so each is saved once, even when
                        // many tags share the same root.
                        List<TagManager> auxTagManagers = new List<TagManager>();
                        foreach (string tag in tags)
                        {
                            // A null entry in tags, or a runtime tag that is not an ITag, yields a
                            // null auxTag and is logged and skipped like an unknown or dummy tag.
                            ITag auxTag = (tag == null ? null : TagManager.GetRuntimeTagFromTagName(tag)) as ITag;
                            if (auxTag == null || TagManager.IsDummyTag(auxTag))
                            {
                                msg = string.Format(StringTable.TordaLin_RemoveTags_NoTag, tag, driverName);
                                RuntimeLogger.Log(LogLevel.MessageSeverity.Important, RuntimeSource.TordaLin, msg);
                                continue;
                            }

                            string auxTagCommServer = auxTag.CommUri.Server;

                            bool tagHasCoherentFilters = IsGroupMatch(auxTag, relativePath);

                            // The server comparison ignores case because both sides are
                            // upper-cased, so a tag server "opcua" matches ServerType.OPCUA. A
                            // mismatch in server or group logs one of two messages: one for a tag
                            // with no comm server (empty or "None"), and one for any other
                            // mismatch.
                            if (auxTagCommServer.ToUpper() != serverType.ToString().ToUpper() || !tagHasCoherentFilters)
                            {
                                if (string.IsNullOrEmpty(auxTagCommServer) || auxTagCommServer.ToUpper() == ServerType.None.ToString().ToUpper())
                                    msg = string.Format(StringTable.TordaLin_RemoveTags_TagCommNotConfig, tag, driverName);
                                else
                                    msg = string.Format(StringTable.TordaLin_RemoveTags_TagCommAlreadyConfig, tag, driverName);

                                RuntimeLogger.Log(LogLevel.MessageSeverity.Important, RuntimeSource.TordaLin, msg);
                            }
                            else
                            {
                                // Writing the Uri of a CommURI built from an empty string replaces
                                // the tag's comm binding with that empty form.
                                CommURI commUri = new CommURI(string.Empty);

                                auxTag.Comm.Value = commUri.Uri;

                                // The loop climbs parent links until it reaches the manager with
                                // no parent, and that topmost manager is the one saved.
                                TagManager auxTm = auxTag.GetParent();
                                while (auxTm != null && auxTm.GetParent() != null)
                                {
                                    auxTm = auxTm.GetParent();
                                }

                                if (auxTm != null && !auxTagManagers.Contains(auxTm))
                                {
                                    auxTagManagers.Add(auxTm);
                                }
                            }                           
                        }

                        // Success depends only on whether any tag was cleared, so some skipped
                        // tags do not make the call fail.
                        if (auxTagManagers.Count > 0)
                        {
                            foreach (TagManager tm in auxTagManagers)
                            {
                                tm.Save();
                            }
                            msg = string.Format(StringTable.TordaLin_RemoveTags_Debug, filePath);
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.TordaLin, msg);
                            return true;
                        }
                        else
                        {
                            msg = string.Format(StringTable.TordaLin_RemoveTags_NoTagsRemoved, filePath);
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.TordaLin, msg);
                            return false;
                        }
                    }
                    default:
                        msg = string.Format(StringTable.TordaLin_InvalidParameter, "DorvaRex.RemoveTags");
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.TordaLin, msg);
                        return false;
                }
            }
            catch (Exception ex)
            {
                msg = string.Format(StringTable.TordaLin_Exception, "DorvaRex.RemoveTags", ex.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.TordaLin, msg);
            }
            // Reached only after an exception has been caught and logged.
            return false;
        }

        /// <summary>
        /// Creates a driver document.
        /// </summary>
        /// <param name="channelName">Channel's name. When empty, the next free channel name is used.</param>
        /// <param name="docName">Document's name.</param>
        /// <param name="type">Driver type.</param>
        /// <param name="configs">Driver configurations and values</param>
        /// <returns>'true' if the driver was successfully created. 'false' otherwise.</returns>
        public static bool Create(string channelName, string docName, string type, Dictionary<string, string> configs)
        {
            string msg;
            try
            {
                // Only docName and configs are required; an empty channelName is later replaced by
                // a generated one.
                if (string.IsNullOrEmpty(docName) || configs == null)
                {
                    msg = string.Format(StringTable.TordaLin_InvalidParameter, "DorvaRex.Create");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.TordaLin, msg);
                    return false;
                }

                // The copy uses a case-insensitive comparer, so a lookup for "baudrate" finds a
                // key supplied as "BaudRate". The caller's original dictionary is still the one
                // iterated when values are written.
                Dictionary<string, string> newConfigs = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (KeyValuePair<string, string> item in configs)
                {
                    newConfigs[item.Key] = item.Value;
                }

                NormalizeSeparators(ref docName);
                // The document name is checked with the same rule as a channel name.
                if (!IsValidChannelName(docName))
                {
                    msg = string.Format(StringTable.TordaLin_Create_InvalidDocumentName, docName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.TordaLin, msg);
                    return false;
                }

                ServerType serverType = GetDriverServerType(type);

                if (string.IsNullOrEmpty(channelName))
                    channelName = DeviceHelper.GetNextChannelName(serverType, type);
                else if (!IsValidChannelName(channelName))
                {
                    msg = string.Format(StringTable.TordaLin_Create_InvalidDocumentName, channelName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.TordaLin, msg);
                    return false;
                }

                // docName becomes a channel-relative path, for example "Chan1" and "Doc" give
                // "Chan1\Doc" on Windows. This form is used for the file path and for
                // InitDriverEvent.
                docName = IO.Path.Combine(channelName, docName);

                bool bNewChannel = false;
                // bNewChannel starts false and CreateChannelDocument only ever sets it to true,
                // when it had to create the .chnl file. For Custom drivers, type is still the
                // caller's value here; it is replaced by the display name only afterwards.
                IDocument channelDocument = CreateChannelDocument(channelName, serverType, type, newConfigs, ref bNewChannel);

                AbstractDocument abstractDocument = null;
                // Either flag can reject the request after the switch: a false
                // bSameConfigrurations or a true bMoreThanOneSave.
                bool bSameConfigrurations = true;
                bool bMoreThanOneSave = false;
                switch (serverType)
                {
                    case ServerType.Database:
                        abstractDocument = new DatabaseEditor.DBDocument();
                        // An existing Database channel whose folder already holds a .db file,
                        // searched recursively, accepts no further document. A newly created
                        // channel skips the scan.
                        if (!bNewChannel)
                        {
                            string strChannelPath = IO.Path.Combine(Paths.DatabasePath, channelName);
                            if (IO.Directory.Exists(strChannelPath))
                            {
                                string[] channelDocs = IO.Directory.GetFiles(strChannelPath, "*.db", IO.SearchOption.AllDirectories);
                                bMoreThanOneSave = channelDocs != null && channelDocs.Length != 0;
                            }
                        }
                        break;
                    case ServerType.Custom:
                    {
                        string typeNew = GetDriverDisplayName(type, out JObject jTypeItem);
                        if (string.IsNullOrEmpty(typeNew))
                        {
                            msg = string.Format(StringTable.TordaLin_No_Type, "DorvaRex.Create", type);
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.TordaLin, msg);
                            return false;
                        }
                        type = typeNew;
                        // Custom drivers are stored as a DriverDocument of type Modbus. Its
                        // properties come from the type's JSON definition, with checkbox
                        // components typed "boolean", all others "string", and the default value
                        // as the starting value.
                        DriverDocument docModbus = new DriverDocument() { Type = DriverTypes.Modbus };
                        abstractDocument = docModbus;
                        foreach (ConfigurationItem docProp in jTypeItem.GetDocProperties())
                        {
                            DriverDocumentProperty auxProp = new DriverDocumentProperty()
                            {
                                Name = docProp.Name,
                                Type = docProp.Component == "checkbox" ? "boolean" : "string",
                                Value = docProp.DefaultValue
                            };

                            docModbus.PropsDocument.Add(auxProp);

                            if (channelDocument is DriverDocument auxPropDoc)
                            {
                                // On a new channel every property is added to the channel
                                // document. On an existing one, only properties it lacks are
                                // added.
                                DriverDocumentProperty propChannelDoc = bNewChannel ? null : auxPropDoc.PropsDocument.FirstOrDefault(o => o.Name == auxProp.Name);

                                if (propChannelDoc == null)
                                {
                                    auxPropDoc.PropsDocument.Add(auxProp);
                                    continue;
                                }

                                //value in document is different from default value
                                if (propChannelDoc.Value != docProp.DefaultValue)
                                {
                                    string originalConfigValue;

                                    //the property value is not into well known configurations or it has different value from well known configurations
                                    if (!newConfigs.TryGetValue(propChannelDoc.Name, out originalConfigValue) || propChannelDoc.Value != originalConfigValue)
                                    {
                                        bSameConfigrurations = false;
                                        break;
                                    }
                                }
                            }
                        }
                        break;
                    }
                    case ServerType.OPCDA:
                        abstractDocument = new OPCDAClientEditor.OPCDADocument();
                        // OPCDA follows the same one-document rule as Database, checking for
                        // .opcdacl files in the channel folder.
                        if (!bNewChannel)
                        {
                            string strChannelPath = IO.Path.Combine(Paths.OPCDAClientPath, channelName);
                            if (IO.Directory.Exists(strChannelPath))
                            {
                                string[] channelDocs = IO.Directory.GetFiles(strChannelPath, "*.opcdacl", IO.SearchOption.AllDirectories);
                                bMoreThanOneSave = channelDocs != null && channelDocs.Length != 0;
                            }
                        }
                        break;
                    case ServerType.OPCHDA:
                        msg = string.Format(StringTable.TordaLin_Create_InvalidFunctionality, "OPC HDA Client");
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.TordaLin, msg);
                        return false;
                    case ServerType.OPCUA:
                        abstractDocument = new OPCUAClientEditor.OPCUADocument();
                        if (!bNewChannel)
                        {
                            // For an existing OPCUA channel the comparison is left to
                            // IsSameChannelConfig, which receives the case-insensitive copy of the
                            // configs.
                            if (channelDocument is OPCUAClientEditor.OPCUADocument channelDoc)
                                bSameConfigrurations = channelDoc.IsSameChannelConfig(newConfigs);
                        }
                        break;
                    default:
                        msg = string.Format(StringTable.TordaLin_InvalidParameter, "DorvaRex.Create");
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.TordaLin, msg);
                        return false;
                }

                // By this point CreateChannelDocument has already created the channel folder and
                // any missing .chnl file; the rejections below leave them in place.
                if (bMoreThanOneSave)
                {
                    msg = string.Format(StringTable.Channel_CannotSave_MoreThanOne, (serverType == ServerType.Database ? "Database" : "OPC Client"));
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.TordaLin, msg);
                    return false;
                }

                if (!bSameConfigrurations)
                {
                    msg = string.Format(StringTable.DorvaRex_Create_Error_DifferentChannel, channelName, "DorvaRex.Create");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.TordaLin, msg);
                    return false;
                }

                if (abstractDocument == null)
                {
                    msg = string.Format(StringTable.TordaLin_InvalidParameter, "DorvaRex.Create");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.TordaLin, msg);
                    return false;
                }

                // The full path is built from the channel-relative docName and the resolved type,
                // and an existing file stops creation rather than being overwritten.
                string fullDocPath = GetDriverFilePath(docName, type);
                if (IO.File.Exists(fullDocPath))
                {
                    msg = string.Format(StringTable.TordaLin_Create_DocumentExits, fullDocPath);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.TordaLin, msg);
                    return false;
                }

                // The channel document's update result is ignored. A key the driver document
                // rejects is logged at Important level and skipped, so unknown keys do not fail
                // the call.
                foreach ((string key, string value) in configs)
                {
                    channelDocument?.UpdateDocProperty(key, value);

                    // Setting configs in driver's document
                    if (!abstractDocument.UpdateDocProperty(key, value))
                    {
                        msg = string.Format(StringTable.TordaLin_InvalidProperty, "DorvaRex.Create", key, type);
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Important, RuntimeSource.TordaLin, msg);
                    }
                }

                // The channel document is saved before the driver document is configured, so a
                // later exception leaves the channel changes on disk.
                channelDocument?.Save();

                // configuring and saving file
                abstractDocument.Editor = editors[(int)serverType];
                abstractDocument.Path = fullDocPath;
                // SaveAs receives only the file name; the folder comes from Path and is created
                // first if it is missing.
                string fileName = IO.Path.GetFileName(docName);
                string directory = IO.Path.GetDirectoryName(abstractDocument.Path);

                if (!IO.Directory.Exists(directory))
                    IO.Directory.CreateDirectory(directory);

                abstractDocument.SaveAs(fileName);

                // The event receives the channel-relative name and the resolved type, and is
                // raised only after the save succeeded.
                InitDriverEvent?.Invoke(docName, type);

                msg = string.Format(StringTable.TordaLin_Create_Debug, fullDocPath);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.TordaLin, msg);

                return true;
            }
            catch (Exception ex)
            {
                msg = string.Format(StringTable.TordaLin_Exception, "DorvaRex.Create", ex.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.TordaLin, msg);
            }

            return false;
        }

        /// <summary>
        /// Picks an editor and channel folder by server type. Database, OPCDA and OPCUA use their
        /// own roots; any other type uses Paths.DriverPath, then driverType, then channelName. It
        /// creates the folder and the .chnl file when they are missing and opens the file.
        /// newChannel is set to true only when the file had to be created and is never reset, so
        /// callers must start it at false.
        /// </summary>
        public static IDocument CreateChannelDocument(string channelName, ServerType serverType, string driverType, Dictionary<string, string> configurations, ref bool newChannel)
        {
            IDocument channelDocument = null;
            AbstractEditor channelEditor = null;
            string strChannelPath;
            switch (serverType)
            {
                case ServerType.Database:
                    channelEditor = new DatabaseEditor.DBEditor();
                    strChannelPath = IO.Path.Combine(Paths.DatabasePath, channelName);
                    break;
                case ServerType.OPCDA:
                    channelEditor = new OPCDAClientEditor.OPCDAEditor();
                    strChannelPath = IO.Path.Combine(Paths.OPCDAClientPath, channelName);
                    break;
                case ServerType.OPCUA:
                    channelEditor = new OPCUAClientEditor.OPCUAEditor();
                    strChannelPath = IO.Path.Combine(Paths.OPCUAClientPath, channelName);
                    break;
                default:
                    channelEditor = new DriverEditor();
                    string typePath = IO.Path.Combine(driverType, channelName);
                    strChannelPath = IO.Path.Combine(Paths.DriverPath, typePath);
                    break;
            }

            if (!IO.Directory.Exists(strChannelPath))
                IO.Directory.CreateDirectory(strChannelPath);

            // The channel file is named after its folder, for example channel "Chan1" gives
            // "Chan1\Chan1.chnl" under the chosen root.
            string strChannelDocPath = IO.Path.Combine(strChannelPath, (channelName + ".chnl"));
            if (IO.File.Exists(strChannelDocPath))
            {
                channelDocument = channelEditor.CreateDocument(strChannelDocPath);
            }
            else
            {
                // A missing channel file is first created by CreateDeviceDocument and then opened
                // by the same CreateDocument call used for existing files.
                channelEditor.CreateDeviceDocument(strChannelDocPath);
                channelDocument = channelEditor.CreateDocument(strChannelDocPath);
                newChannel = true;
            }

            return channelDocument;
        }

        #endregion Public Methods
    }
}
