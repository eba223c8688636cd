/*
 * Reads and writes the header settings of driver-related project documents. GetDriverHeader maps
 * the type string to a server type, loads the matching document and flattens its header fields
 * into an ordered list of strings. SetDriverHeaders applies a name/value dictionary to a
 * channel-driver document and, if asked, to its channel document, saves them and raises
 * UpdateDocumentPropertyEvent. Both methods normalize docName first, catch exceptions, log each
 * failure through RuntimeLogger and report errors as an empty list or a numeric code. When
 * setChannelDrivers is true, SetDriverHeaders calls itself once for each other channel file in the
 * folder, passing false so the propagation stops there.
 */
namespace DriverEditor.Util
{
    using ConfigSuite.Internationalization;
    using ConfigSuite.ProjectSettings;
    using DatabaseEditor;
    using global::DriverEditor.Objects.Properties;
    using Editors;
    using Kernel.Helpers;
    using Kernel.Helpers.Drivers;
    using Kernel.Messages;
    using Newtonsoft.Json.Linq;
    using OPCUAClientEditor;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using static global::DriverEditor.DriverEditor;

    /// <summary>
    /// Driver Util.
    /// </summary>
    public abstract partial class DriverUtil
    {
        /// <summary>
        /// Gets driver header.
        /// </summary>
        /// <param name="docName">Document relative file path from the Project.</param>
        /// <param name="type">Driver type.</param>
        /// <returns>Driver header.</returns>
        public static List<string> GetDriverHeader(string docName, string type)
        {
            // Receives only the parsed subscribeItems flag from the driver's JSON definition.
            bool boolValue = false;
            // Returned on every exit path, so invalid input, an unsupported type, a missing
            // document or an exception all give the caller an empty list.
            List<string> dataList = new List<string>();
            string msg;
            try
            {
                if (string.IsNullOrEmpty(docName))
                {
                    msg = string.Format(StringTable.TordaLin_InvalidParameter, "DorvaRex.GetDriverHeader");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.Driver, msg);
                    return dataList;
                }

                // docName is changed in place through ref before it is used to build any path or
                // lookup.
                NormalizePathSeparators(ref docName);

                // The server type picks the branch; for generic drivers the type string itself is
                // replaced further down.
                ServerType serverType = GetDriverServerType(type);

                switch (serverType)
                {
                    // OPC HDA clients have no header support, so the caller gets an empty list and
                    // a warning.
                    case ServerType.OpcHDA:
                        msg = string.Format(StringTable.TordaLin_GetHeader_InvalidFunctionality, "OPC HDA Client");
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.Driver, msg);
                        return dataList;

                    case ServerType.Driver:
                        // Generic drivers are named by a type string that must resolve to a vendor
                        // type; an empty result aborts with an empty list.
                        string typeFromDocDriver = GetDriverVendor(type, out JObject json);

                        if (string.IsNullOrEmpty(typeFromDocDriver))
                        {
                            msg = string.Format(StringTable.TordaLin_No_Type, "DorvaRex.GetDriverHeader", type);
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.Driver, msg);
                            return dataList;
                        }

                        // The resolved type is what GetDriverFilePath and the Modbus-FC23 check
                        // below see. The goto shares the document loading with the OPC and
                        // Database cases, while serverType keeps the value Driver, so the Driver
                        // branch is still the one chosen below.
                        type = typeFromDocDriver;
                        goto case ServerType.OpcDA;

                    case ServerType.OpcDA:
                    case ServerType.OpcUA:
                    case ServerType.Database:

                        // docPath is used only in the log messages of this case.
                        string docPath = GetDriverFilePath(docName, type);
                        AbstractDocument? document = GetAbstractDriverDocument(docName, type);

                        if (document == null)
                        {
                            msg = string.Format(StringTable.TordaLin_DocumentNotFound, "DorvaRex.GetDriverHeader", docPath);
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.Driver, msg);
                            return dataList;
                        }

                        // Branches on serverType, not on type, which may already hold the resolved
                        // vendor type.
                        if (serverType == ServerType.Database)
                        {
                            DBDocument dbDocument = (DBDocument)document;
                            string enable = dbDocument.Enable;

                            Actions action = dbDocument.Action;

                            // Only the exact strings "TRUE" and "FALSE" are lowercased; any other
                            // value, such as "True", is passed through unchanged.
                            dataList.Add(enable == "TRUE" || enable == "FALSE" ? enable.ToLower() : enable);
                            dataList.Add(dbDocument.ConnectionItem ?? "");
                            // Database header order is enable, connection item, action label,
                            // retry interval, timeout. Read maps to the read option, Write to the
                            // write option, and any other action to the read/write option.
                            dataList.Add(action == Actions.Read ? StringTable.VXL_OPCDA_DB_ReadOption : action == Actions.Write ? StringTable.VXL_OPCDA_DB_WriteOption : StringTable.VXL_OPCDA_DB_ReadWriteOption);
                            dataList.Add(dbDocument.RetryInterval.ToString());
                            dataList.Add(dbDocument.TimeOut.ToString());
                        }
                        else if (serverType == ServerType.Driver)
                        {
                            // Driver header order is enable, one value per visible configuration
                            // item, an optional subscribeItems value, then a four-value read block
                            // and a three-value write block, each subject to its show flag.
                            DriverDocument driverDocument = (DriverDocument)document;
                            string enable = driverDocument.Enable;

                            dataList.Add(enable == "TRUE" || enable == "FALSE" ? enable.ToLower() : enable);

                            bool showRead = true;
                            bool showWrite = true;
                            // Keys are upper-cased and trimmed; two properties such as "Port" and
                            // "PORT " collide, Dictionary.Add throws, and the catch block returns
                            // an empty list.
                            Dictionary<string, string> keyValues = new Dictionary<string, string>();

                            foreach (DriverDocumentProperty ddp in driverDocument.PropsDocument)
                            {
                                keyValues.Add(ddp.Name.ToUpper().Trim(), ddp.Value);
                            }

                            // The driver's JSON definition, loaded from the document's FullName,
                            // fixes which item values are emitted and in what order.
                            JObject json2 = JsonHelper.GetJsonDoc(driverDocument.FullName);
                            List<ConfigurationItem> driverProps = JsonHelper.GetDocProperties(json2);

                            foreach (ConfigurationItem item in driverProps)
                            {
                                string groupName = item.Name;

                                // If the document has no properties, no item values are added at
                                // all and the list goes straight on to the flags.
                                if (keyValues.Count > 0)
                                {
                                    // Items named "help" or "?" (trimmed, any case) and button
                                    // components are skipped. An item with an empty name is always
                                    // kept, even if it is a button.
                                    if (String.IsNullOrEmpty(groupName) || (groupName.ToLower().Trim() != "help" && groupName.ToLower().Trim() != "?" && item.Component != "button"))
                                    {
                                        // The dependency key names another item, and the list
                                        // holds the values of that item for which this one is
                                        // shown.
                                        var dependency = item.VisibleDepedency;
                                        string? key = dependency.Key;
                                        var list = dependency.Value;

                                        if (key != null && list != null)
                                        {
                                            // If no item carries the dependency key, the check is
                                            // skipped and the item is emitted.
                                            ConfigurationItem? valueDep = driverProps.FirstOrDefault(x => x.Name == key);

                                            if (valueDep != null)
                                            {
                                                string valueDepText = GetSyviTixemValue(keyValues, valueDep);
                                                // Example: key "Protocol" with list ["TCP"]; if the
                                                // current Protocol value is "RTU", this item adds
                                                // nothing to the header.
                                                if (!list.Contains(valueDepText))
                                                {
                                                    continue;
                                                }
                                            }
                                        }

                                        // The value comes from GetSyviTixemValue using the
                                        // document's key/value map and the item definition.
                                        dataList.Add(GetSyviTixemValue(keyValues, item));
                                    }
                                }
                            }

                            // The document's SubscribeItems is appended only when the JSON flag
                            // parses as true; a missing key, "false" or an unparsable value adds
                            // nothing.
                            object? bV = json2.GetValue("subscribeItems", StringComparison.CurrentCultureIgnoreCase);
                            if (bV != null && bool.TryParse(bV.ToString(), out boolValue) && boolValue)
                            {
                                dataList.Add(driverDocument.SubscribeItems.ToLower().Trim());
                            }

                            // showRead stays true when "read" or its "show" entry is absent or
                            // empty. bool.TryParse sets the flag to false on failure, so "yes"
                            // hides the read block.
                            if (json2.GetValue("read", StringComparison.CurrentCultureIgnoreCase) is JObject jsonRead)
                            {
                                string? txt = null;

                                if (jsonRead.GetValue("show", StringComparison.CurrentCultureIgnoreCase) is JValue jsonValue)
                                {
                                    txt = jsonValue.Value != null ? jsonValue.Value.ToString() : "";
                                }

                                if (!string.IsNullOrEmpty(txt))
                                {
                                    bool.TryParse(txt, out showRead);
                                }
                            }

                            // Same rule for the write block: an absent or empty show keeps it, and
                            // an unparsable one such as "1" hides it.
                            if (json2.GetValue("write", StringComparison.CurrentCultureIgnoreCase) is JObject jsonWrite)
                            {
                                string? txt = null;

                                if (jsonWrite.GetValue("show", StringComparison.CurrentCultureIgnoreCase) is JValue jsonValue)
                                {
                                    txt = jsonValue.Value != null ? jsonValue.Value.ToString() : "";
                                }

                                if (!string.IsNullOrEmpty(txt))
                                {
                                    bool.TryParse(txt, out showWrite);
                                }
                            }

                            if (showRead)
                            {
                                // Read block: trigger-read flag, trigger tag, refresh-time flag,
                                // refresh time.
                                dataList.Add(driverDocument.IsTriggerRead.ToString().ToLower());
                                dataList.Add(driverDocument.TriggerRead);
                                dataList.Add(driverDocument.IsRefreshTimeRead.ToString().ToLower());
                                dataList.Add(driverDocument.RefreshTime.ToString());
                            }

                            // The Modbus-FC23 type, compared after vendor resolution, never gets
                            // the write block.
                            if (showWrite && type != "Modbus-FC23")
                            {
                                // Write block: trigger-write flag, trigger tag, tag-changed flag.
                                dataList.Add(driverDocument.IsTriggerWrite.ToString().ToLower());
                                dataList.Add(driverDocument.TriggerWrite);
                                dataList.Add(driverDocument.IsTagChanged.ToString().ToLower());
                            }
                        }
                        else if (serverType == ServerType.OpcDA)
                        {
                            //Servidor OPC DA
                        }
                        else if (serverType == ServerType.OpcUA)
                        {
                            OPCUADocument opcuaDocument = (OPCUADocument)document;
                            // OPC UA builds its own header list, which replaces dataList entirely.
                            dataList = opcuaDocument.GetHeaderDataList();
                        }

                        // Reached by every loaded document, including OPC DA, which adds no header
                        // values and returns an empty list.
                        msg = string.Format(StringTable.TordaLin_GetHeader_Debug, docPath);
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.Driver, msg);
                        return dataList;

                    // Any server type not listed above is treated as an invalid parameter.
                    default:
                        msg = string.Format(StringTable.TordaLin_InvalidParameter, "DorvaRex.GetDriverHeader");
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.Driver, msg);
                        return dataList;
                }
            }
            catch (Exception ex)
            {
                // A partly filled list is cleared so a failure never returns a partial header.
                if (dataList.Count > 0)
                {
                    dataList.Clear();
                }

                msg = string.Format(StringTable.TordaLin_Exception, "DorvaRex.GetDriverHeader", ex.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.Driver, msg);
                return dataList;
            }
        }

        /// <summary>
        /// Set driver header.
        /// </summary>
        /// <param name="docName">Document relative file path from the Project.</param>
        /// <param name="type">Driver type.</param>
        /// <param name="dic">Dictionary of driver header properties.</param>
        /// <param name="setChannelDrivers">Set channel driver.</param>
        /// <returns>0 - Ok, 1 - Data error, 2 - Property not found, 3 - Document not found.</returns>
        public static int SetDriverHeaders(string docName, string type, Dictionary<string, string> dic, bool setChannelDrivers)
        {
            string msg;
            try
            {
                // Return code 1 covers an empty docName and a null or empty dictionary.
                if (string.IsNullOrEmpty(docName) || dic == null || dic.Count == 0)
                {
                    msg = string.Format(StringTable.TordaLin_InvalidParameter, "DorvaRex.SetDriverHeaders");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.Driver, msg);
                    return 1;
                }

                NormalizePathSeparators(ref docName);

                ServerType serverType = GetDriverServerType(type);
                // The editor opens the channel document and supplies the file extension for the
                // sibling search below.
                AbstractEditor? editorChannel = null;

                switch (serverType)
                {
                    case ServerType.Database:
                        editorChannel = new DBEditor();
                        break;

                    case ServerType.OpcUA:
                        editorChannel = new OPCUAEditor();
                        break;

                    // Generic drivers resolve their type string to a vendor type, which is then
                    // used for all paths, logging, the recursive calls and the event.
                    case ServerType.Driver:
                        editorChannel = new DriverEditor();
                        string typeFromDocDriver = GetDriverVendor(type, out JObject json);

                        if (string.IsNullOrEmpty(typeFromDocDriver))
                        {
                            msg = string.Format(StringTable.TordaLin_No_Type, "DorvaRex.SetDriverHeaders", type);
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.Driver, msg);
                            return 1;
                        }

                        type = typeFromDocDriver;
                        break;

                    case ServerType.OpcHDA:
                        msg = string.Format(StringTable.TordaLin_SetHeader_InvalidFunctionality, "OPC HDA Client");
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.Driver, msg);
                        return 1;

                    // OPC DA shares the default case, so setting headers for it returns 1.
                    case ServerType.OpcDA:

                    default:
                        msg = string.Format(StringTable.TordaLin_InvalidParameter, "DorvaRex.SetDriverHeaders");
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.Driver, msg);
                        return 1;
                }

                // Unlike GetDriverHeader, this looks up the channel-driver document and its path.
                string docPath = GetChannelFilePath(docName, type);
                AbstractDocument? document = GetAbstractChannelDriverDocument(docName, type);

                if (document == null)
                {
                    msg = string.Format(StringTable.TordaLin_DocumentNotFound, "DorvaRex.SetDriverHeaders", docPath);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.Driver, msg);
                    return 3;
                }

                IDocument? channelDocument = null;

                // Only a document that can name its channel yields one, and only if that file
                // exists; otherwise the method returns 3 even though the document itself was
                // found.
                if (document is IDriverAsDeviceDocument driverAsDeviceDocument)
                {
                    string channelName = driverAsDeviceDocument.GetChannelName(true);

                    if (File.Exists(channelName) && editorChannel != null)
                    {
                        channelDocument = editorChannel.CreateDocument(channelName);
                    }
                }

                if (channelDocument == null)
                {
                    msg = string.Format(StringTable.DorvaRex_SetDriverHeaders_Error_ChannelNotFound, "DorvaRex.SetDriverHeaders", docPath);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.Driver, msg);
                    return 3;
                }

                int invalid = 0;
                int update = 0;

                // Each pair is applied to the document, and only that result is counted. The
                // channel document's update result is ignored.
                foreach (KeyValuePair<string, string> item in dic)
                {
                    string name = item.Key;
                    string value = item.Value;

                    bool ok = document.UpdateDocProperty(name, value);

                    if (setChannelDrivers)
                    {
                        channelDocument.UpdateDocProperty(name, value);
                    }

                    if (ok)
                    {
                        update++;
                    }
                    else
                    {
                        // Unknown or rejected names are logged as errors but do not stop the
                        // remaining pairs from being applied.
                        invalid++;
                        msg = string.Format(StringTable.TordaLin_InvalidProperty, "DorvaRex.SetDriverHeaders", name, type);
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Driver, msg);
                    }
                }

                // Nothing is saved unless at least one property was accepted. When channels are
                // included, the channel document is saved before the document.
                if (update > 0)
                {
                    if (setChannelDrivers)
                    {
                        channelDocument.Save();
                    }

                    document.Save();

                    // Copiar channelDriver para os outros channels. Copiar somente as propriedades do channeldriver
                    if (setChannelDrivers && channelDocument != null && editorChannel != null)
                    {
                        // fileDir is the prefix stripped from each sibling path to rebuild the
                        // docName the recursive call expects.
                        string? fileDir = null;
                        if (serverType == ServerType.Driver)
                        {
                            fileDir = Path.Combine(Paths.DriverPath, type + Path.DirectorySeparatorChar);
                        }
                        else if (serverType == ServerType.OpcUA)
                        {
                            fileDir = Paths.OPCUAClientPath;
                        }
                        else if (serverType == ServerType.OpcDA)
                        {
                            fileDir = Paths.OPCDAClientPath;
                        }

                        if (fileDir != null)
                        {
                            // Searches the channel's folder and all its subfolders for files with
                            // the editor's extension.
                            string[] filesDirectory = Directory.GetFiles(channelDocument.Folder, "*." + editorChannel.Extention, SearchOption.AllDirectories);

                            foreach (string docNameTemp in filesDirectory)
                            {
                                if (docNameTemp != docPath)
                                {
                                    // Example: fileDir "D/Modbus/" and file "D/Modbus/Line2.ext"
                                    // give docName "Line2". Passing false stops further
                                    // propagation, and each sibling's return code is discarded.
                                    _ = SetDriverHeaders(docNameTemp.Replace(fileDir, "").Replace("." + editorChannel.Extention, ""), type, dic, false);
                                }
                            }
                        }
                    }

                    // Envia uma notificação para os clientes informando que as propriedades de um documento foram alteradas
                    string topic = GetPathAfterFirstSegment(document);

                    // Raised once per successful save with the full input dictionary, even when
                    // some of its entries were rejected.
                    UpdateDocumentPropertyEvent?.Invoke(topic, type, dic);
                }

                // Any rejected name gives 2, even though the accepted ones were already saved; 0
                // only when every pair was accepted.
                if (invalid > 0)
                {
                    msg = string.Format(StringTable.TordaLin_SetHeader_InvalidProperty_Debug, docPath, invalid);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.Driver, msg);
                    return 2;
                }
                else
                {
                    msg = string.Format(StringTable.TordaLin_SetHeader_Debug, docPath);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.Driver, msg);
                    return 0;
                }
            }
            catch (Exception ex)
            {
                // An exception also returns 1, and saves made before it are not undone.
                msg = string.Format(StringTable.TordaLin_Exception, "DorvaRex.SetDriverHeaders", ex.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.Driver, msg);
                return 1;
            }
        }
    }
}
