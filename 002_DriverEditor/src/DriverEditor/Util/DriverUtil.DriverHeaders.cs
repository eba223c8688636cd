/*
 * Builds the list of header column values for a driver, database, OPC DA or OPC UA document, and
 * writes new header property values back to one. Both public methods turn the type string into a
 * ServerType, resolve a DRIVER type to its display name, and then load the document through
 * GetDriverFilePath and GetAbstractDriverDocument. GetDriverHeader assembles values in a fixed
 * column order that differs per server type, and for drivers it uses the document's JSON
 * configuration. SetDriverHeaders updates the document and, if asked, its channel document and
 * every sibling driver in the channel folder. It then saves and raises
 * UpdateDocumentPropertyEvent. Every failure is logged through RuntimeLogger rather than thrown:
 * GetDriverHeader returns an empty list and SetDriverHeaders returns a numeric status code.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using DatabaseEditor;
using Editors;
using Kernel.Helpers;
using Kernel.Helpers.Drivers;
using Kernel.Messages;
using Memento;
using Newtonsoft.Json.Linq;
using OPCDAClientEditor;
using OPCHDAClientEditor;
using OPCUAClientEditor;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;

namespace DriverEditor.Util
{
    public abstract partial class DriverUtil
    {
        /// <summary>
        /// Returns the header values of one document as strings in column order. The caller gets an
        /// empty list for a missing name, an unsupported or unknown type, a document that can't be
        /// found, or any exception, so an empty result is the only failure signal.
        /// </summary>
        public static List<String> GetDriverHeader(String docName, String type)
        {
            bool b;

            // This one list is returned on every path. The OPC UA branch replaces it wholesale
            // with the document's own header list.
            List<String> headers = new List<String>();

            try
            {
                if (String.IsNullOrEmpty(docName))
                {
                    String error = String.Format(StringTable.TordaLin_InvalidParameter, "DorvaRex.GetDriverHeader");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.LIBRARY, error);
                    return headers;
                }

                // docName is passed by reference, so the normalized form is what the later path
                // and document lookups receive.
                NormalizeSeparators(ref docName);

                // The server type chooses both which switch case runs and which column layout is
                // built further down.
                ServerType serverType = GetDriverServerType(type);

                String path;
                AbstractDocument document;

                switch (serverType)
                {
                    // OPC HDA client documents have no header support here, so they log an error
                    // and return an empty list.
                    case ServerType.OPCHDA_CLIENT:
                        String error = String.Format(StringTable.TordaLin_GetHeader_InvalidFunctionality, "OPC HDA Client");
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.LIBRARY, error);
                        return headers;
                    case ServerType.DRIVER:
                        // For a generic driver, the type string is replaced by its display name,
                        // which the path and document lookups below are given. An empty display
                        // name means the type is unknown, and the method ends with an empty list.
                        String newType = GetDriverDisplayName(type, out JObject jcatalog);

                        if (String.IsNullOrEmpty(newType))
                        {
                            error = String.Format(StringTable.TordaLin_No_Type, "DorvaRex.GetDriverHeader", type);
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.LIBRARY, error);
                            return headers;
                        }
                        type = newType;
                        // This jumps into the shared lookup code. serverType is still DRIVER, so
                        // the DRIVER branch further down is the one that fills the list.
                        goto case ServerType.OPCDA_CLIENT;
                    case ServerType.OPCDA_CLIENT:
                    case ServerType.OPCUA_CLIENT:
                    case ServerType.DATABASE:
                        // The path is only used in the not-found and debug log messages. The
                        // document itself comes from the separate lookup on the next line.
                        path = GetDriverFilePath(docName, type);
                        document = GetAbstractDriverDocument(docName, type);
                        // The null check runs before any cast, so every branch below can assume a
                        // loaded document.
                        if (document == null)
                        {
                            error = String.Format(StringTable.TordaLin_DocumentNotFound, "DorvaRex.GetDriverHeader", path);
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.LIBRARY, error);
                            return headers;
                        }

                        if (serverType == ServerType.DATABASE)
                        {
                            DBDocument db = document as DBDocument;

                            String enable = db.Enable;

                            // Only the exact upper-case strings are lowered: "TRUE" becomes
                            // "true", while "True" or any other value passes through unchanged.
                            headers.Add(((enable == "TRUE") ||
                                          (enable == "FALSE")) ? enable.ToLower() : enable);
                            headers.Add(db.ConnectionItem ?? "");
                            // Any action other than WRITE or READ, including a combined one, maps
                            // to the read-write label.
                            headers.Add((db.Action == Actions.WRITE ? StringTable.VXL_OPCDA_DB_WriteOption :
                                         db.Action == Actions.READ ? StringTable.VXL_OPCDA_DB_ReadOption :
                                         StringTable.VXL_OPCDA_DB_ReadWriteOption));
                            // The database file path column appears only while it is visible. A
                            // database header therefore has either five or six entries, and
                            // callers must not assume a fixed count.
                            if (db.RelativePathVisibility == Visibility.Visible)
                            {
                                headers.Add(db.DBFilePath ?? "");
                            }
                            headers.Add(db.RetryInterval.ToString());
                            headers.Add(db.TimeOut.ToString());
                        }
                        else if (serverType == ServerType.DRIVER)
                        {
                            DriverDocument driverDoc = document as DriverDocument;

                            String enable = driverDoc.Enable;
                            headers.Add(((enable == "TRUE") ||
                                                  (enable == "FALSE")) ? enable.ToLower() : enable);

                            // Both flags default to true, so the read and write column groups are
                            // included unless the JSON configuration says otherwise.
                            bool show = true;
                            bool showWrite = true;
                            // Property names are keyed upper-cased and trimmed, so a property
                            // named " port " is looked up as "PORT".
                            Dictionary<String, String> dictionary = new Dictionary<String, String>();
                            foreach (var prop in driverDoc.PropsDocument)
                            {
                                // Two properties whose names normalize to the same key make
                                // Dictionary.Add throw. That exception is caught below, and the
                                // method returns an empty list.
                                dictionary.Add(prop.Name.ToUpper().Trim(), prop.Value);
                            }

                            // The order of the configuration items read from the document's JSON
                            // decides the order of the driver-specific columns.
                            JObject json = JsonHelper.GetJsonDoc(driverDoc.FullName);
                            List<ConfigurationItem> configurationItemList = JsonHelper.GetDocProperties(json);

                            foreach (ConfigurationItem item in configurationItemList)
                            {
                                String name = item.Name;
                                // If the document has no properties at all, no configuration
                                // columns are added, although the enable flag and the read/write
                                // groups still are.
                                if (dictionary.Count > 0)
                                {
                                    // Help entries ("help" or "?") and button components are not
                                    // data columns and are skipped. An item with an empty name is
                                    // always kept, even if it is a button.
                                    if (String.IsNullOrEmpty(name) ||
                                        ((name.ToLower().Trim() != "help") &&
                                        (name.ToLower().Trim() != "?") &&
                                        (item.Component != "button")))
                                    {
                                        // A visibility dependency pairs another item's name with
                                        // the values for which this item is shown.
                                        var (propName, valueList) = item.VisibleDepedency;

                                        if (propName != null && valueList != null)
                                        {
                                            ConfigurationItem determineItem = configurationItemList.FirstOrDefault(x => x.Name == propName);
                                            if (determineItem != null)
                                            {
                                                // For example, an item that depends on ("Mode",
                                                // ["TCP"]) is skipped when Mode currently resolves
                                                // to "RTU", so it produces no column.
                                                if (!valueList.Contains(GetConfigurationValue(dictionary, determineItem)))
                                                {
                                                    continue;
                                                }
                                            }
                                        }

                                        headers.Add(GetConfigurationValue(dictionary, item));
                                    }
                                }
                            }
                            // The subscribe column is added only when the JSON's subscribeItems
                            // entry parses as the boolean true, which is matched
                            // case-insensitively by key.
                            object subscribeObj = json.GetValue("subscribeItems", StringComparison.CurrentCultureIgnoreCase);
                            if ((subscribeObj != null) && Boolean.TryParse(subscribeObj.ToString(), out b) && b)
                            {
                                headers.Add(driverDoc.SubscribeItems.ToLower().Trim());
                            }


                            // A "read" object may carry a "show" value. A missing or empty value
                            // leaves show as true, but a non-empty value that Boolean.TryParse
                            // rejects sets it to false.
                            JObject read = json.GetValue("read", StringComparison.CurrentCultureIgnoreCase) as JObject;
                            if (read != null)
                            {
                                string value = null;
                                JValue valueObj = read.GetValue("show", StringComparison.CurrentCultureIgnoreCase) as JValue;
                                if (valueObj != null)
                                {
                                    value = valueObj.Value != null ? valueObj.Value.ToString() : "";
                                }
                                if (!String.IsNullOrEmpty(value))
                                {
                                    Boolean.TryParse(value, out show);
                                }
                            }

                            // The "write" object is handled the same way as "read". Here an
                            // unparseable non-empty "show" value hides the write columns.
                            JObject write = json.GetValue("write", StringComparison.CurrentCultureIgnoreCase) as JObject;
                            if (write != null)
                            {
                                string value = null;
                                JValue valueObj = write.GetValue("show", StringComparison.CurrentCultureIgnoreCase) as JValue;
                                if (valueObj != null)
                                {
                                    value = valueObj.Value != null ? valueObj.Value.ToString() : "";
                                }
                                if (!String.IsNullOrEmpty(value))
                                {
                                    Boolean.TryParse(value, out showWrite);
                                }
                            }


                            // The read group always adds four columns: trigger flag, trigger tag,
                            // refresh flag and refresh time.
                            if (show)
                            {
                                headers.Add(driverDoc.IsTriggerRead.ToString().ToLower());
                                headers.Add(driverDoc.TriggerRead);
                                headers.Add(driverDoc.IsRefreshTimeRead.ToString().ToLower());
                                headers.Add(driverDoc.RefreshTime.ToString());
                            }

                            // At this point type holds the display name, so the comparison is
                            // against the resolved name. That type never gets the three write
                            // columns.
                            if (showWrite && type != "Modbus-FC23")
                            {
                                headers.Add(driverDoc.IsTriggerWrite.ToString().ToLower());
                                headers.Add(driverDoc.TriggerWrite);
                                headers.Add(driverDoc.IsTagChanged.ToString().ToLower());
                            }
                        }
                        else if (serverType == ServerType.OPCDA_CLIENT)
                        {
                            OPCDADocument opcda = document as OPCDADocument;

                            String enable = opcda.Enable;
                            Actions action = opcda.Action;
                            String writeInitValue = opcda.SyncWrite;

                            // An OPC DA header always has seven columns: enable, server, remote
                            // PC, action label, sync write, update rate and force-V2.
                            headers.Add(((enable == "TRUE") ||
                                        (enable == "FALSE")) ? enable.ToLower() : enable);

                            headers.Add(opcda.Server ?? "");
                            headers.Add(opcda.RemotePC ?? "");
                            headers.Add((action == Actions.WRITE ? StringTable.VXL_OPCDA_DB_WriteOption :
                                         action == Actions.READ ? StringTable.VXL_OPCDA_DB_ReadOption :
                                         StringTable.VXL_OPCDA_DB_ReadWriteOption));
                            // SyncWrite gets the same exact-case normalization as the enable flag.
                            headers.Add(((writeInitValue == "TRUE") ||
                                        (writeInitValue == "FALSE")) ? writeInitValue.ToLower() : writeInitValue);
                            headers.Add(opcda.UpdateRateString);
                            headers.Add(opcda.ForceV2String);
                        }
                        else if (serverType == ServerType.OPCUA_CLIENT)
                        {
                            OPCUADocument opcua = document as OPCUADocument;
                            // The document's own header list replaces the local list, so the OPC
                            // UA column layout is defined entirely by OPCUADocument.
                            headers = opcua.GetHeaderDataList();
                        }

                        // A debug message records which file the header was read from, just before
                        // a successful return.
                        String message = String.Format(StringTable.TordaLin_GetHeader_Debug, path);
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.LIBRARY, message);
                        return headers;

                    // Server types not listed above are treated as an invalid parameter.
                    default:
                        error = String.Format(StringTable.TordaLin_InvalidParameter, "DorvaRex.GetDriverHeader");
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.LIBRARY, error);
                        return headers;
                }
            }
            catch (Exception ex)
            {
                // The list is cleared so that a failure partway through never hands back a partial
                // header.
                if (headers.Count > 0)
                {
                    headers.Clear();
                }

                String error = String.Format(StringTable.TordaLin_Exception, "DorvaRex.GetDriverHeader", ex.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.LIBRARY, error);
                return headers;
            }
        }

        /// <param name="dic">Diccionario con las propiedas a cambiar</param>
        /// <param name="setChannelDrivers">If true, change driver configuration in drivers of channel</param>
        /// <returns>
        ///     - 0: success
        ///     - 1: invalid parameters
        ///     - 2: invalid property
        ///     - 3: document not found
        /// </returns>
        public static int SetDriverHeaders(String docName, String type, Dictionary<String, String> dic, Boolean setChannelDrivers)
        {
            // Applies each name/value pair to the document and optionally to its channel. It saves
            // only when at least one property was accepted and then raises the update event. It
            // returns 0 when every key was accepted, 2 when any key was rejected (even if others
            // were saved), 3 when the document or its channel can't be found, and 1 for bad input,
            // unsupported types or exceptions.
            String err;

            try
            {
                //1. Invalid parameters
                if (String.IsNullOrEmpty(docName) || (dic == null) || (dic.Count == 0))
                {
                    err = String.Format(StringTable.TordaLin_InvalidParameter, "DorvaRex.SetDriverHeaders");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.LIBRARY, err);
                    return 1;
                }

                // The name is normalized in place before the file path is built, the same way as
                // in GetDriverHeader.
                NormalizeSeparators(ref docName);

                //Obtener el editor y la extension correspondiente
                ServerType serverType = GetDriverServerType(type);
                // The editor is needed for two things: opening the channel document, and supplying
                // the file extension used to find sibling drivers.
                AbstractEditor editor = null;
                switch (serverType)
                {
                    case ServerType.DATABASE:
                        editor = new DatabaseEditor.DBEditor();
                        break;
                    case ServerType.OPCDA_CLIENT:
                        editor = new OPCDAClientEditor.OPCDAEditor();
                        break;
                    case ServerType.OPCUA_CLIENT:
                        editor = new OPCUAClientEditor.OPCUAEditor();
                        break;
                    case ServerType.DRIVER:
                        editor = new DriverEditor();
                        String newType = GetDriverDisplayName(type, out JObject jcatalog);
                        if (String.IsNullOrEmpty(newType))
                        {
                            err = String.Format(StringTable.TordaLin_No_Type, "DorvaRex.SetDriverHeaders", type);
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.LIBRARY, err);
                            return 1;
                        }

                        // As in GetDriverHeader, the display name is what the path lookup, the
                        // per-driver folder and the raised event use from here on.
                        type = newType;
                        break;
                    case ServerType.OPCHDA_CLIENT:
                        err = String.Format(StringTable.TordaLin_SetHeader_InvalidFunctionality, "OPC HDA Client");
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.LIBRARY, err);
                        return 1;
                    default:
                        err = String.Format(StringTable.TordaLin_InvalidParameter, "DorvaRex.SetDriverHeaders");
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.LIBRARY, err);
                        return 1;
                }

                // This path serves both the log messages and the comparison that keeps the current
                // driver out of the sibling loop.
                String path = GetDriverFilePath(docName, type);
                AbstractDocument document = GetAbstractDriverDocument(docName, type);

                //2. Document not found
                if (document == null)
                {
                    err = String.Format(StringTable.TordaLin_DocumentNotFound, "DorvaRex.SetDriverHeaders", path);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.LIBRARY, err);
                    return 3;
                }
                IDocument channelDocument = null;
                // A channel document is loaded only when the document exposes its channel and that
                // channel file exists on disk.
                if (document is IDriverAsDeviceDocument driverAsDeviceDocument)
                {
                    string channelPath = driverAsDeviceDocument.GetChannelName(true);
                    if (File.Exists(channelPath) && editor != null)
                    {
                        channelDocument = editor.CreateDocument(channelPath);
                    }
                }
                // Without a channel the method returns 3 before changing anything, even when
                // setChannelDrivers is false.
                if (channelDocument == null)
                {
                    err = String.Format(StringTable.DorvaRex_SetDriverHeaders_Error_ChannelNotFound, "DorvaRex.SetDriverHeaders", path);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.LIBRARY, err);
                    return 3;
                }

                int countValidProps = 0;
                int countInvalidProps = 0;

                // Each pair is applied to the driver document first. When propagation is on, the
                // channel document also receives it, but only the driver document's result decides
                // whether a key counts as valid.
                foreach (var (key, value) in dic)
                {
                    Boolean success = document.UpdateDocProperty(key, value);

                    if (setChannelDrivers)
                    {
                        channelDocument.UpdateDocProperty(key, value);
                    }
                    if (success)
                    {
                        countValidProps++;
                    }

                    //3. Invalid property
                    else
                    {
                        countInvalidProps++;
                        err = String.Format(StringTable.TordaLin_InvalidProperty, "DorvaRex.SetDriverHeaders", key, type);
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.LIBRARY, err);
                    }
                }

                // Nothing is saved when every key was rejected. With three keys of which two are
                // accepted, the documents are saved, the event fires, and the method still returns
                // 2.
                if (countValidProps > 0)
                {
                    //Improve performance, save the document once
                    if (setChannelDrivers)
                    {
                        channelDocument.Save();
                    }
                    // Both documents are saved once, after all keys are applied, rather than once
                    // per property.
                    document.Save();

                    if (setChannelDrivers && channelDocument != null && editor != null)
                    {
                        //find all drivers within channel
                        string driverPath = null;
                        // Sibling propagation happens only for generic drivers and OPC UA clients.
                        // For other server types driverPath stays null and the loop is skipped.
                        if (serverType == ServerType.DRIVER)
                        {
                            driverPath = Path.Combine(Paths.DriverPath, type + Path.DirectorySeparatorChar);
                        }
                        else if (serverType == ServerType.OPCUA_CLIENT)
                        {
                            driverPath = Paths.OPCUAClientPath;
                        }
                        if (driverPath != null)
                        {
                            // The whole channel folder is searched recursively for files with the
                            // editor's extension.
                            foreach (var driver in Directory.GetFiles(channelDocument.Folder, $"*.{editor.Extention}", SearchOption.AllDirectories))
                            {
                                if (driver != path) //do not update twice the header if that driver is the very same we are updating
                                {
                                    // A sibling's document name is its full file path with
                                    // driverPath and the extension removed, for example driverPath
                                    // + "Chan\Dev2.ext" becomes "Chan\Dev2". Passing false stops
                                    // each sibling from propagating again, which prevents endless
                                    // recursion.
                                    SetDriverHeaders(driver.Replace(driverPath, "").Replace($".{editor.Extention}", ""), type, dic, false);
                                }
                            }

                        }
                    }

                    // The event carries the document's file name, the resolved type and the same
                    // dictionary, so listeners see exactly the keys that were applied, including
                    // rejected ones.
                    string name = GetDocumentFileName(document);

                    // Notificar el cambio de propiedades a los drivers en ejecución. 
                    UpdateDocumentPropertyEvent?.Invoke(name, type, dic);
                }

                //4. Property not saved 
                if (countInvalidProps > 0)
                {
                    // Rejected keys produce a warning each, plus this summary debug message, and
                    // the method returns 2.
                    err = String.Format(StringTable.TordaLin_SetHeader_InvalidProperty_Debug, path);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.LIBRARY, err);
                    return 2;
                }
                //5. Success
                else
                {
                    err = String.Format(StringTable.TordaLin_SetHeader_Debug, path);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.LIBRARY, err);
                    return 0;
                }
            }
            catch (Exception ex)
            {
                // Any exception returns 1, but saves or sibling updates that finished before the
                // exception are kept.
                err = String.Format(StringTable.TordaLin_Exception, "DorvaRex.SetDriverHeaders", ex.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.LIBRARY, err);
                return 1;
            }
        }
    }
}
