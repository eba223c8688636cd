/*
 * Resolves file and folder paths for driver and channel documents by server type, opens those
 * documents through the editor registered for that type, and adds tags from a driver into a tag
 * document. The static constructor builds the editor table indexed by server type and the map from
 * type names to server types. GetDriverServerType normalizes a type string, and the path helpers
 * use the result to pick a base folder from driverPathByServer and a file extension from the
 * matching editor. The document getters open a file only if it exists. OpenTagIntegration opens a
 * driver document, shows the tag integration dialog and hands the chosen tags on; TagIntegration
 * creates tags and sets each one's communication URI. Both report their outcome as integer codes.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Editors;
using Kernel;
using Kernel.Helpers;
using Kernel.Helpers.Drivers;
using DatabaseEditor;
using OPCUAClientEditor;
using Kernel.Messages;
using DriverEditor.Objects.Properties;
using Newtonsoft.Json.Linq;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Internationalization;
using Kernel.Tag;
using Kernel.AppClient;

namespace DriverEditor.Util
{
    public abstract partial class DriverUtil
    {
        /// <summary>
        /// Builds the editor table and the name lookup once, before any static member is used.
        /// </summary>
        static DriverUtil()
        {
            // These fields get their own instances; the table below creates separate editor
            // objects.
            driverEditor = new DriverEditor(); databaseEditor = new DBEditor(); opcUaEditor = new OPCUAEditor();

            // Indexed by (int)ServerType with eight slots, of which only 4, 5 and 6 hold editors.
            // Any server type mapped to a null slot makes the lookups below return null, and a
            // value above 7 would throw IndexOutOfRangeException.
            allEditors = new AbstractEditor[]
                          {
                              null,
                              null,
                              null,
                              null,
                              new OPCUAEditor(),
                              new DBEditor(),
                              new DriverEditor(),
                              null,
                          };
            // Keys are upper case with no spaces to match the normalization in
            // GetDriverServerType; each long "CLIENT" form and its short form map to the same
            // type.
            serverTypeByName = new Dictionary<string, ServerType>()
            {
                { "DATABASE",  ServerType.Database},
                { "OPCDACLIENT",  ServerType.OpcDA},
                { "OPCDA",  ServerType.OpcDA},
                { "OPCHDACLIENT",  ServerType.OpcHDA},
                { "OPCHDA",  ServerType.OpcHDA},
                { "OPCUACLIENT",  ServerType.OpcUA},
                { "OPCUA",  ServerType.OpcUA},
            };
        }

        /// <summary>
        /// Gets a new AbstractDocument with name as param and of type driver.
        /// </summary>
        /// <param name="docName">Name of the driver file</param>
        /// <param name="type">Type of the driver</param>
        /// <returns>The document. Can be null if editor couldnt crated it.</returns>
        public static AbstractDocument GetAbstractDriverDocument(string docName, string type)
        {
            if (string.IsNullOrEmpty(docName) || string.IsNullOrEmpty(type))
                return null;

            // File.Exists returns false for a null path, so a type with no resolvable path also
            // returns null here.
            string path = GetDriverFilePath(docName, type);
            if (!File.Exists(path))
                return null;

            ServerType serverType = GetDriverServerType(type);
            AbstractEditor edt = allEditors[(int)serverType];
            if (edt == null)
                return null;

            // Returns null if the editor's document is not an AbstractDocument.
            return edt.CreateDocument(path) as AbstractDocument;
        }

        public static AbstractDocument GetAbstractChannelDriverDocument(string docName, string type)
        {
            if (string.IsNullOrEmpty(docName) || string.IsNullOrEmpty(type))
                return null;

            // Unlike the driver path, a rooted channel path is returned without any extension
            // check.
            string path = GetChannelFilePath(docName, type);
            if (!File.Exists(path))
                return null;

            ServerType serverType = GetDriverServerType(type);
            AbstractEditor edt = allEditors[(int)serverType];
            if (edt == null)
                return null;

            return edt.CreateDocument(path) as AbstractDocument;
        }

        /// <summary>
        /// Gets a new DriverDocument with name as param and of type type.
        /// </summary>
        /// <param name="docName">Name of the driver file</param>
        /// <param name="type">Type of the driver</param>
        /// <returns>The document. Can be null if editor couldnt crated it.</returns>
        public static DriverDocument GetDriverDocument(string docName, string type)
        {
            // Returns null if the file resolves to a document that is not a DriverDocument, such
            // as a database or OPC UA one.
            return GetAbstractDriverDocument(docName, type) as DriverDocument;
        }

        public static string GetDriverFilePath(string docName, string type)
        {
            ServerType serverType = GetDriverServerType(type);
            if (serverType == ServerType.None)
                return null;

            var abstractEditor = allEditors[(int)serverType];
            if (abstractEditor == null)
                return null;

            // For a rooted name, an editor extension of "xyz" gives "C:\d\a" -> "C:\d\a.xyz";
            // "C:\d\a.xyz" is kept as it is; "C:\d\a.txt" gives null. The comparison is
            // case-sensitive.
            if (Path.IsPathRooted(docName))
            {
                if (!string.IsNullOrEmpty(Path.GetExtension(docName)))
                {
                    if (Path.GetExtension(docName) != "." + abstractEditor.Extention)
                        return null;

                    return docName;
                }

                return docName + "." + abstractEditor.Extention;
            }

            // The base folder is concatenated directly, so each stored entry must already end with
            // a directory separator.
            string path = driverPathByServer[(int)serverType];
            if (path == null)
                return null;

            // Generic drivers get a subfolder named after the raw type, e.g. type "Modbus" and
            // name "P1" give base + "Modbus/P1.ext".
            if (serverType == ServerType.Driver)
                path += type + Path.DirectorySeparatorChar;

            return path + docName + "." + abstractEditor.Extention;
        }

        public static string GetChannelFilePath(string docName, string type)
        {
            var path = "";
            var fullpath = "";

            // A rooted name is returned unchanged, with no type or extension check.
            if (Path.IsPathRooted(docName))
                return docName;

            ServerType serverType = GetDriverServerType(type);
            if (serverType == ServerType.None)
                return null;

            var abstractEditor = allEditors[(int)serverType];
            if (abstractEditor == null)
                return null;

            path = driverPathByServer[(int)serverType];
            if (path == null)
                return null;

            if (serverType == ServerType.Driver)
                path += type + Path.DirectorySeparatorChar;

            // Each channel lives in a folder of its own name: docName "Ch1", type "Modbus" gives
            // base + "Modbus/Ch1/Ch1." + DeviceExtention.
            path += docName + Path.DirectorySeparatorChar;

            fullpath = path + docName + "." + abstractEditor.DeviceExtention;
            return fullpath;
        }

        public static string GetChannelFolderPath(string docName, string type)
        {
            if (Path.IsPathRooted(docName))
                return docName;

            ServerType serverType = GetDriverServerType(type);
            if (serverType == ServerType.None)
                return null;

            if (allEditors[(int)serverType] == null)
                return null;

            var path = driverPathByServer[(int)serverType];
            if (path == null)
                return null;

            // The driver branch yields no trailing separator while the other server types end with
            // one, so callers must not assume either form.
            if (serverType == ServerType.Driver)
                path += type + Path.DirectorySeparatorChar + docName;
            else
                path += docName + Path.DirectorySeparatorChar;

            return path;
        }

        public static ServerType GetDriverServerType(string type)
        {
            if (string.IsNullOrEmpty(type))
                return ServerType.None;

            // " Opc Ua Client " becomes "OPCUACLIENT"; a string of only spaces becomes empty and
            // yields None below.
            type = type.Trim().Replace(" ", "").ToUpper();

            if (type.Length == 0)
                return ServerType.None;

            if (serverTypeByName.TryGetValue(type, out var result))
                return result;

            // Any other non-blank name is treated as a generic driver, and GetDriverFilePath uses
            // that raw name as its subfolder.
            return ServerType.Driver;
        }

        /// <summary>
        /// Integrate the driver and the tag document.
        /// </summary>
        public static int TagIntegration(string tagDocument, List<TagIntegrationItem> tags, string driverPath)
        {
            // Returns 0 on success, 5 when the tag document has no manager, 6 when the license
            // refuses a tag, and -1 on an exception.
            int result = 0;

            try
            {
                TagManager tm = TagManager.GetManager(tagDocument, false);

                if (tm == null)
                    return 5;

                // Forward slashes give the key the JsonHelper lookups below use for this driver.
                string relativeDirectoryPath = Paths.GetFullNameFromPath(driverPath).Replace('\\', '/');
                string fileName = Paths.GetDocumentFullNameFromPath(driverPath, Paths.DriverPath, "drv");

                int multi_i = JsonHelper.GetMultiIndex(relativeDirectoryPath);
                var json = JsonHelper.GetJsonDoc(relativeDirectoryPath);
                List<string> comms = new List<string>();
                string comm = null;
                // A communication column is chosen only when multi_i is a valid index into comms;
                // otherwise comm stays null.
                if (multi_i >= 0 && comms.Count > multi_i)
                    comm = comms[multi_i];

                bool changed = false;

                foreach (var tagInfo in tags)
                {
                    // qtt stays 0 when no column is chosen, the tag lacks that key, or the value
                    // is not an integer, since int.TryParse sets 0 on failure.
                    int qtt = 0;
                    if (comm != null)
                        if (tagInfo.Comm.ContainsKey(comm))
                            int.TryParse(tagInfo.Comm[comm], out qtt);

                    // Checked per tag; returning here skips the final Save even if earlier tags
                    // were already changed.
                    if (!Kernel.ProjectInfo.LicenseInfo.CanCreateNewTag(qtt))
                        return 6;

                    ITag tag = null;
                    string err = "";

                    // When qtt exceeds 1, the fourth argument is 1 and qtt is passed as well; the
                    // tag document name is upper-cased.
                    if (TagManager.SaveNewTag(tagInfo.TagName, tagInfo.TagType, tagDocument.ToUpper(), qtt > 1 ? 1 : 0, qtt, 0, 0, false, ref err))
                    {
                        var v = TagManager.GetRuntimeTagFromTagName(tagInfo.TagName);

                        // For an array tag the URI is set on the first element, and only if the
                        // vector has at least one element.
                        if (qtt > 1)
                        {
                            var vect = v as Vector1Dim;
                            if (vect != null && vect.Size1.ValueInt > 0)
                                tag = vect[0] as ITag;
                        }

                        // Falls back to the runtime object itself when it is not a usable vector.
                        if (tag == null)
                            tag = v as ITag;
                    }

                    if (tag != null)
                    {
                        // The group is the driver's document name derived from driverPath, so the
                        // URI points at that driver.
                        ICommURI cuDriver = new CommURI("") { Server = ServerType.Driver.ToString(), Group = fileName };

                        // Builds a '¨'-delimited list with one slot per column in comms order,
                        // blank if the tag lacks it: columns A and B with only A = "10" give
                        // "¨10¨¨".
                        string tagItem = '¨'.ToString();
                        foreach (string cmt in comms)
                        {
                            if (tagInfo.Comm.ContainsKey(cmt))
                                tagItem += tagInfo.Comm[cmt];

                            tagItem += '¨';
                        }

                        cuDriver.Item = tagItem;

                        tag.Comm.Value = cuDriver.Uri;
                        changed = true;
                    }
                }

                // Saves once after the loop, and only if at least one tag got a URI.
                if (changed)
                    tm.Save();
            }
            catch (Exception exc)
            {
                // Errors are logged and turned into -1; the early returns of 5 and 6 are not
                // logged.
                string errorMsg = string.Format(StringTable.OpenTagIntegration_Exception, exc.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Driver, errorMsg);
                result = -1;
            }

            return result;
        }

        public static List<string> GetWorksheetsProperties(string type)
        {
            List<string> returnedList = new List<string>();
            // Never returns null; an empty type or missing JSON gives an empty list.
            if (string.IsNullOrEmpty(type))
                return returnedList;
            JObject json = JsonHelper.GetJsonDocByType(type);
            if (json != null)
            {
                List<ConfigurationItem> configurationItemList = JsonHelper.GetDocProperties(json);
                if (configurationItemList != null)
                    returnedList.AddRange(configurationItemList.Where(item => item.IsWorksheet).Select(item => item.Name).ToList());
            }
            return returnedList;
        }
        #region Tag Integration

        public static int OpenTagIntegration(string docName, string type)
        {
            // Stays -1 only if an exception occurs; every other path sets it explicitly.
            int nRet = -1;

            try
            {
                DriverDocument doc = null;
                doc = GetDriverDocument(docName, type);

                if (doc == null)
                {
                    // 3 means the driver document could not be resolved or opened.
                    nRet = 3;
                    return nRet;
                }

                // The offline flag is read from the driver's JSON before the dialog is built,
                // since the dialog takes it as an argument.
                bool isOffline = JsonHelper.CheckTagIntegrationOffline(JsonHelper.GetJsonDoc(doc.FullName));
                List<Kernel.Helpers.Drivers.TagIntegrationItem> tagsIntegrationItems = null;
                String tagsDB = string.Empty;

                var dlg = new Dialogs.TagIntegrationDlg(doc.DriverType, doc.PropsDocument, isOffline);

                // A nonzero Error right after construction means the dialog could not prepare
                // itself, so it is never shown.
                if (dlg.Error != 0)
                {
                    nRet = dlg.Error;
                    return nRet;
                }

                var dlgResult = dlg.ShowDialog();
                // ShowDialog returns a nullable bool; null or false is treated as cancel and
                // returns the dialog's Error, which may be 0.
                if (dlgResult == null || !dlgResult.Value)
                {
                    nRet = dlg.Error;
                    return nRet;
                }

                tagsDB = dlg.TagsDocument;
                tagsIntegrationItems = dlg.Tags;
                if (string.IsNullOrEmpty(tagsDB))
                {
                    nRet = dlg.Error;
                    return nRet;
                }
                if (tagsIntegrationItems == null )
                {
                    nRet = dlg.Error;
                    return nRet;
                }
                // An empty selection counts as success with nothing to integrate.
                if (tagsIntegrationItems.Count == 0)
                {
                    nRet = 0;
                    return nRet;
                }

                // The result of the helper becomes this method's return code unchanged.
                nRet = DriversClientHelper.TagIntegration(tagsDB, tagsIntegrationItems, doc.Path);
            }
            catch (Exception ex)
            {
                var strDebugInfo = string.Format(StringTable.OpenTagIntegration_Exception, ex.Message);
                nRet = -1;
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Driver, strDebugInfo);
            }
            return nRet;
        }
        #endregion
    }
}
