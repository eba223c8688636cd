/*
 * Removes communication settings from tags bound to a channel, and creates new driver documents
 * inside a channel, creating the channel itself when it does not exist yet. RemoveTags finds the
 * channel document, clears the comm URI of each tag that belongs to that channel and server type,
 * then saves each affected tag tree once. Create validates and resolves the document and channel
 * names and calls CreateChannelDocument to open or create the channel file. It then checks that
 * the requested settings match the existing channel, writes the settings to both documents, saves
 * the channel and then the driver document, and raises InitDriverEvent. Every failure is logged
 * through RuntimeLogger and returned as false, and exceptions are caught and reported the same
 * way.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Kernel.Helpers;
using Kernel.Helpers.Drivers;
using Kernel.Messages;
using Kernel.Tag;
using DatabaseEditor;
using OPCUAClientEditor;
using Editors;
using ConfigSuite.ProjectSettings;
using DriverEditor.Objects.Properties;
using ConfigSuite.Internationalization;
using Newtonsoft.Json.Linq;

namespace DriverEditor.Util
{
    /// <summary>
    /// Class to create channel configuration files dynamically.
    /// </summary>
    public abstract partial class DriverUtil
    {
        /// <summary>
        /// Remove all product configurations from an array of tags.
        /// </summary>
        /// <param name="driverName">Channel name.</param>
        /// <param name="type">Driver type.</param>
        /// <param name="tags">Array with tags names that have to be removed.</param>
        /// <returns>True if the configurations were removed successfully or false otherwise.</returns>
        public static bool RemoveTags(string driverName, string type, List<string> tags)
        {
            string message;
            try
            {
                // Only the channel name and tag list are checked here; an unknown or empty type is
                // rejected later by the switch's default branch.
                if (string.IsNullOrEmpty(driverName) || tags == null || tags.Count == 0)
                {
                    message = string.Format(StringTable.TordaLin_InvalidParameter, "DorvaRex.RemoveTags");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Driver, message);
                    return false;
                }
                // driverName is passed by ref, so it is rewritten in place before it is used in
                // any path or document lookup below.
                NormalizePathSeparators(ref driverName);

                var driverServerType = GetDriverServerType(type);
                // The default label's position does not affect matching. DriverClient only
                // replaces type with the vendor name and then jumps into the Driver branch, while
                // driverServerType keeps the value DriverClient for the server comparison further
                // down.
                switch (driverServerType)
                {
                    case ServerType.DriverClient:
                        // An empty result means the type could not be resolved to a vendor, so
                        // there is no document to look up.
                        var typeFromProtocol = GetDriverVendor(type, out _);
                        if (string.IsNullOrEmpty(typeFromProtocol))
                        {
                            message = string.Format(StringTable.TordaLin_No_Type, "DorvaRex.RemoveTags", type);
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Driver, message);
                            return false;
                        }
                        type = typeFromProtocol;
                        goto case ServerType.Driver;

                    case ServerType.OpcHDA:
                        message = string.Format(StringTable.TordaLin_RemoveTags_InvalidFunctionality, "OPC HDA Client");
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Driver, message);
                        return false;

                    default:
                        message = string.Format(StringTable.TordaLin_InvalidParameter, "DorvaRex.RemoveTags");
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Driver, message);
                        return false;

                    case ServerType.Driver:
                    case ServerType.Database:
                    case ServerType.OpcUA:
                        // driverPath is used here only to build log messages.
                        var driverPath = GetDriverFilePath(driverName, type);
                        var document = GetAbstractDriverDocument(driverName, type);
                        if (document == null)
                        {
                            message = string.Format(StringTable.TordaLin_DocumentNotFound, "DorvaRex.RemoveTags", driverPath);
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Driver, message);
                            return false;
                        }
                        // channelLine is the document's relative path; a tag must match it through
                        // IsTagGroupMatch to count as part of this channel.
                        var channelLine = GetRelativeDocPath(document);
                        // Collects the distinct root tag managers whose tags were changed, so each
                        // tree is saved once however many of its tags were cleared.
                        var parents = new List<TagManager>();
                        foreach (var tagName in tags)
                        {
                            // A null name yields a null tag, so it gets the same warning and skip
                            // as an unknown or dummy tag instead of throwing.
                            var tag = (tagName == null ? null : TagManager.GetRuntimeTagFromTagName(tagName)) as ITag;
                            if (tag is null || TagManager.IsDummyTag(tag))
                            {
                                message = string.Format(StringTable.TordaLin_RemoveTags_NoTag, tagName, driverName);
                                RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.Driver, message);
                                continue;
                            }
                            var serverTag = tag.CommUri.Server;
                            var containsChannelLine = IsTagGroupMatch(tag, channelLine);
                            // The server names are compared case-insensitively through ToUpper.
                            // For example, a tag with server "OpcUA" that matches channelLine
                            // passes when driverServerType is OpcUA. A tag on another server, or
                            // one outside this channel, is skipped with a warning and left
                            // unchanged.
                            if (serverTag.ToUpper() != driverServerType.ToString().ToUpper() || !containsChannelLine)
                            {
                                // The warning tells apart a tag with no communication configured
                                // (empty or None) from one configured for a different server or
                                // channel.
                                if (string.IsNullOrEmpty(serverTag) || serverTag.ToUpper() == ServerType.None.ToString().ToUpper())
                                    message = string.Format(StringTable.TordaLin_RemoveTags_TagCommNotConfig, tagName, driverName);
                                else
                                    message = string.Format(StringTable.TordaLin_RemoveTags_TagCommAlreadyConfig, tagName, driverName);
                                RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.Driver, message);
                                continue;
                            }
                            // Assigning the Uri of an empty CommURI is how the tag's communication
                            // setting is cleared; the change is only stored once its root is saved
                            // below.
                            var commUri = new CommURI("");
                            tag.Comm.Value = commUri.Uri;

                            // Walks up to the topmost ancestor. A tag without a parent adds
                            // nothing to parents, so its cleared setting is not saved and does not
                            // count toward success.
                            var parent = tag.GetParent();
                            while (parent is not null && parent.GetParent() is not null)
                                parent = parent.GetParent();

                            // Contains prevents saving the same root twice when several tags share
                            // it.
                            if (parent is not null && !parents.Contains(parent))
                                parents.Add(parent);
                        }

                        // True is returned as soon as at least one root was saved, even when other
                        // tags in the list were skipped with warnings.
                        if (parents.Count > 0)
                        {
                            foreach (var parent in parents)
                            {
                                parent.Save();
                            }
                            message = string.Format(StringTable.TordaLin_RemoveTags_Debug, driverPath);
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.Driver, message);
                            return true;
                        }
                        // This point is reached when no tag qualified, for example when every name
                        // was unknown or bound to another channel.
                        message = string.Format(StringTable.TordaLin_RemoveTags_NoTagsRemoved, driverPath);
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Driver, message);
                        return false;
                }
            }
            catch (Exception ex)
            {
                // Any exception from the lookups or saves ends the call with false; roots already
                // saved in the loop stay saved.
                message = string.Format(StringTable.TordaLin_Exception, "DorvaRex.RemoveTags", ex.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Driver, message);
                return false;
            }
        }

        /// <summary>
        /// Create a channel using the given parameters.
        /// </summary>
        /// <param name="channelName">Channel's name where the file will be saved</param>
        /// <param name="docName">New document's name.</param>
        /// <param name="type">Driver type.</param>
        /// <param name="configs">Pairs of name/value default properties.</param>
        /// <returns>True if the new file was created successfully or false otherwise.</returns>
        public static bool Create(string channelName, string docName, string type, Dictionary<string, string> configs)
        {
            string message;
            try
            {
                // channelName may be empty here because a name is generated further down; type is
                // not checked and is rejected later by the default branch.
                if (string.IsNullOrEmpty(docName) || configs == null)
                {
                    message = string.Format(StringTable.TordaLin_InvalidParameter, "DorvaRex.Create");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Driver, message);
                    return false;
                }

                // A case-insensitive copy lets the channel comparisons below find keys whatever
                // their case. If two keys differ only in case, the later one wins in this copy,
                // while the write loop near the end still uses the original configs.
                var configurations = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (var (key, value) in configs)
                {
                    configurations[key] = value;
                }

                IDocument channelDocument;
                AbstractDocument driverDocument;

                // docName is rewritten in place by ref before deciding between a relative name and
                // a full path.
                NormalizePathSeparators(ref docName);
                if (!Path.IsPathRooted(docName))
                {
                    if (!IsValidDocumentPath(docName))
                    {
                        message = string.Format(StringTable.TordaLin_Create_InvalidDocumentName, docName);
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Driver, message);
                        return false;
                    }
                }
                else
                {
                    // A full path must be a valid driver path for this type. The channel name is
                    // then taken from the path through GetPathSegmentAfter, replacing the
                    // channelName argument, and the extension is dropped.
                    if (!IsDriverPathValid(docName, type))
                    {
                        message = string.Format(StringTable.TordaLin_Create_InvalidDocumentName, docName);
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Driver, message);
                        return false;
                    }

                    channelName = GetPathSegmentAfter(docName, type);
                    docName = Path.ChangeExtension(docName, null);
                }

                var driverServerType = GetDriverServerType(type);
                // With no channel name, a new one is generated for the server type and driver
                // type.
                if (string.IsNullOrEmpty(channelName))
                {
                    channelName = DeviceHelper.GetNextChannelName(driverServerType, type);
                }
                else if (!IsValidDocumentPath(channelName))
                {
                    message = string.Format(StringTable.TordaLin_Create_InvalidDocumentName, channelName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Driver, message);
                    return false;
                }

                // Path.Combine returns its second argument when that argument is rooted. So
                // "Line1" with "dev" gives "Line1\dev", while a rooted docName is kept as it is.
                docName = Path.Combine(channelName, docName);

                var newChannel = false;
                // This runs before the type-specific checks, so a channel folder and file may
                // already exist on disk even when one of the checks below rejects the request.
                channelDocument = CreateChannelDocument(channelName, driverServerType, type, configurations, ref newChannel);

                // Assumes the request fits the channel; only the Driver and OpcUA branches can
                // clear this flag.
                var sameChannelLine = true;
                var channelHasDocument = false;
                switch (driverServerType)
                {
                    // Only an existing Database channel is checked. Any .db file anywhere under
                    // its folder blocks creation, which allows one database document per channel.
                    case ServerType.Database:
                        driverDocument = new DBDocument();
                        if (!newChannel)
                        {
                            var dbPath = Path.Combine(Paths.DatabasePath, channelName);
                            if (Directory.Exists(dbPath))
                            {
                                var regFiles = Directory.GetFiles(dbPath, "*.db", SearchOption.AllDirectories);
                                channelHasDocument = regFiles is not null && regFiles.Length > 0;
                            }
                        }
                        break;
                    case ServerType.Driver:
                        // driverJson, returned through the out parameter, holds the property
                        // definitions used to build the default properties below.
                        var typeFromProtocol = GetDriverVendor(type, out var driverJson);
                        if (string.IsNullOrEmpty(typeFromProtocol))
                        {
                            message = string.Format(StringTable.TordaLin_No_Type, "DorvaRex.Create", type);
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Driver, message);
                            return false;
                        }
                        type = typeFromProtocol;
                        // The new document's Type is always set to Modbus here; the resolved
                        // vendor name only replaces type, which is used for the file path.
                        var drvDocument = new DriverDocument { Type = DriverTypes.Modbus };
                        driverDocument = drvDocument;
                        foreach (var item in JsonHelper.GetDocProperties(driverJson))
                        {
                            // A checkbox component becomes a boolean property and every other
                            // component becomes a string, each starting at its default value.
                            var property = new DriverDocumentProperty
                            {
                                Name    = item.Name,
                                Type    = item.Component == "checkbox" ? "boolean" : "string",
                                Value   = item.DefaultValue
                            };
                            drvDocument.PropsDocument.Add(property);

                            if (channelDocument is DriverDocument chDriverDocument)
                            {
                                // For a new channel the lookup is skipped, so every property is
                                // added to the channel as well; the same property object is added
                                // to both documents. In an existing channel, a property that is
                                // missing is added, and one that is present is compared.
                                if ((newChannel ? null : chDriverDocument.PropsDocument.FirstOrDefault(x => x.Name == property.Name)) is { } prop)
                                {
                                    // A mismatch is a channel value that differs both from the
                                    // default and from the requested value. For example, a channel
                                    // value of 9600 with a default of 19200 matches only if the
                                    // configs ask for 9600.
                                    if (prop.Value != item.DefaultValue && (!configurations.TryGetValue(prop.Name, out var chConfig) || prop.Value != chConfig))
                                    {
                                        sameChannelLine = false;
                                        // This break leaves only the foreach, so the remaining
                                        // properties are not added; the switch then ends and the
                                        // flag is reported below.
                                        break;
                                    }
                                }
                                else
                                {
                                    chDriverDocument.PropsDocument.Add(property);
                                }
                            }
                        }
                        break;
                    case ServerType.OpcHDA:
                        message = string.Format(StringTable.TordaLin_Create_InvalidFunctionality, "OPC HDA Client");
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Driver, message);
                        return false;
                    case ServerType.OpcUA:
                        driverDocument = new OPCUADocument();
                        // For an existing OPC UA channel, the channel document itself decides
                        // whether the requested configurations match it.
                        if (!newChannel && channelDocument is OPCUADocument opcDocument)
                        {
                            sameChannelLine = opcDocument.IsSameChannelConfig(configurations);
                        }
                        break;
                    default:
                        message = string.Format(StringTable.TordaLin_InvalidParameter, "DorvaRex.Create");
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Driver, message);
                        return false;
                }

                // Only the Database branch can set channelHasDocument.
                if (channelHasDocument)
                {
                    message = string.Format(StringTable.Channel_CannotSave_MoreThanOne, driverServerType == ServerType.Database ? "Database" : "OPC Client");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Driver, message);
                    return false;
                }
                if (!sameChannelLine)
                {
                    message = string.Format(StringTable.DorvaRex_Create_Error_DifferentChannel, channelName, "DorvaRex.Create");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Driver, message);
                    return false;
                }
                if (driverDocument is null)
                {
                    message = string.Format(StringTable.TordaLin_InvalidParameter, "DorvaRex.Create");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Driver, message);
                    return false;
                }

                var drvPath = GetDriverFilePath(docName, type);
                // An existing file is never overwritten; the request fails instead.
                if (File.Exists(drvPath))
                {
                    message = string.Format(StringTable.TordaLin_Create_DocumentExits, drvPath);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Driver, message);
                    return false;
                }

                // Each setting is written to the channel without checking the result. A setting
                // the driver document does not accept only logs a warning and does not stop
                // creation.
                foreach (var (name, val) in configs)
                {
                    channelDocument?.UpdateDocProperty(name, val);
                    if (!driverDocument.UpdateDocProperty(name, val))
                    {
                        message = string.Format(StringTable.TordaLin_InvalidProperty, "DorvaRex.Create", name, type);
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.Driver, message);
                    }
                }

                // The channel is saved before the driver document. The editor is taken from
                // allEditors by the enum's integer value, which requires that array's order to
                // follow ServerType.
                channelDocument?.Save();
                driverDocument.Editor = allEditors[(int)driverServerType];
                driverDocument.Path = drvPath;
                var fileName = Path.GetFileName(docName);
                // The driver's folder may not exist yet (for example, the subfolder of a full
                // path), so it is created before SaveAs.
                var directoryPath = Path.GetDirectoryName(driverDocument.Path);
                if (!Directory.Exists(directoryPath))
                {
                    Directory.CreateDirectory(directoryPath);
                }
                driverDocument.SaveAs(fileName);

                // Subscribers receive the channel-combined docName and the resolved vendor type;
                // with no subscribers nothing is raised.
                InitDriverEvent?.Invoke(docName, type);
                message = string.Format(StringTable.TordaLin_Create_Debug, drvPath, 0);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.Driver, message);
                return true;
            }
            catch (Exception ex)
            {
                message = string.Format(StringTable.TordaLin_Exception, "DorvaRex.Create", ex.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Driver, message);
                return false;
            }
        }

        /// <summary>
        /// Creates the channel or OP-C Client document associated to the driver document that is being created.
        /// This is used inside the Create method.
        /// </summary>
        /// <param name="channelName">Channel's name where the file will be saved.</param>
        /// <param name="serverType">Driver's type.</param>
        /// <param name="driverType">Tag's type.</param>
        /// <param name="configurations">Configurations to add in the document's constructor.</param>
        /// <param name="newChannel">Out.Returns true if the created document is for a new channel or false if already exists.</param>
        /// <returns>A document instance.</returns>
        public static IDocument CreateChannelDocument(string channelName, ServerType serverType, string driverType,
            Dictionary<string, string> configurations, ref bool newChannel)
        {
            // Opens the channel document for a server type and creates its folder and channel file
            // on disk when they are missing, reporting creation through newChannel.
            IDocument channelDocument = null;
            AbstractEditor editor = null;
            string channelPath;

            // Database and OpcUA channels live under their own root folders; every other server
            // type, including OpcHDA and DriverClient, uses DriverPath/driverType/channelName.
            switch (serverType)
            {
                case ServerType.Database:
                    editor = new DBEditor();
                    channelPath = Path.Combine(Paths.DatabasePath, channelName);
                    break;
                case ServerType.OpcUA:
                    editor = new OPCUAEditor();
                    channelPath = Path.Combine(Paths.OPCUAClientPath, channelName);
                    break;
                default:
                    editor = new DriverEditor();
                    var driversPath = Path.Combine(driverType, channelName);
                    channelPath = Path.Combine(Paths.DriverPath, driversPath);
                    break;
            }

            if (!Directory.Exists(channelPath))
            {
                Directory.CreateDirectory(channelPath);
            }

            // The channel file is named after the channel inside its own folder, for example
            // DriverPath/Modbus/Line1/Line1.chnl.
            var path = Path.Combine(channelPath, channelName + ".chnl");

            if (File.Exists(path))
            {
                // An existing file is only opened, and newChannel keeps whatever value the caller
                // passed in; Create passes false.
                channelDocument = editor.CreateDocument(path);
            }
            else
            {
                // A new file is written first so that CreateDocument has something to open; only
                // this path sets newChannel to true.
                editor.CreateDeviceDocument(path, null);
                channelDocument = editor.CreateDocument(path);
                newChannel = true;
            }
            return channelDocument;
        }
    }
}
