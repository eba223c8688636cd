/*
 * Provides the editor for OPC UA client driver documents. Its property overrides give the base
 * editor the icons, file extension, storage folder and group names it shows. It also writes device
 * (.chnl) documents and migrates older documents into per-device folders. The migration groups
 * documents that have the same device info, creates one device folder and device document per
 * group, and moves the documents into those folders. It then rewrites the communication group of
 * matching tags and saves each affected root TagManager. UpgradeVersion starts the migration only
 * when the stored configuration version is older than the threshold.
 */
using Kernel;
using Kernel.Helpers;

using Editors;
using Editors.Migrator;

using WPFHelpers;
using WPFHelpers.Dialogs;

using ConfigSuite.Internationalization;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Diagnostics;
using System.Reflection;

using Kernel.Tag;

namespace OPCUAClientEditor
{
    /// <summary>
    /// The base constructor receives the document factory and the dock view factory; everything
    /// else here overrides or extends AbstractEditor behaviour.
    /// </summary>
    public class OPCUAEditor : AbstractEditor, ICommunicationEditor
    {
        public OPCUAEditor() : base(new OPCUADocumentFactory(), new ViewFactories.OPCUADockViewFactory())
        {
        }

        public override object DocumentIcon => Res.LoadBmpPackedImage(@"\Icons\driverWorksheet.ico", "OPCUAClientEditor");
        public override object EditorIcon => Res.LoadBmpPackedImage(@"\Icons\Comm.ico", "OPCUAClientEditor");
        public override string Name => StringTable.OPCUA_Editor;
        public override string Extention => "opcuacl";
        
        public override string Server => ServerType.OpcUA.ToString();

        /// <summary>
        /// On Linux the backslash in the relative folder becomes a forward slash, giving Driver/OPC
        /// UA Client; other platforms keep the backslash form.
        /// </summary>
        public override string DocDirectory => RuntimeInformation.IsOSPlatform(OSPlatform.Linux) ? "Driver\\OPC UA Client".Replace("\\", "/") : "Driver\\OPC UA Client";

        public override Uri DocumentIconUri => Res.GetBmpPackedImageUri(@"\Icons\Server.ico", "OPCUAClientEditor");
        public override Uri EditorIconUri => Res.GetBmpPackedImageUri(@"\Icons\Comm.ico", "OPCUAClientEditor");
        public override string ComboName => ServerType.OpcUA.ToString();
        public override bool IncludeInLogicalTree => true;
        public override bool IncludeDocsInLogicalTree => true;
        public override ELogicalTreeOrder getLogicalTreeOrder => ELogicalTreeOrder.After;

        /// <summary>
        /// Each document name from GetAllDocuments is prefixed with the OPC UA Client folder, so a
        /// document Line1 yields OPC UA Client\Line1; names whose upper-cased form starts with the
        /// fixed prefix are left out.
        /// </summary>
        public override IList<string> Groups //this list is used to existing driver document and new driver document 
        {
            get
            {
                var docs = GetAllDocuments();
                var res = new List<string>();
                foreach (var d in docs)
                {
                    if (d.ToUpper().StartsWith("TUN___F381D1D201A24018B6CD792B2A344A37"))
                        continue;
                    res.Add("OPC UA Client\\" + d);
                }
                return res;
            }
        }
        /// <summary>
        /// Returns without writing when a file already exists at path, so an existing device
        /// document is never overwritten. When info is a DeviceMigratorItem, its non-empty
        /// DeviceInfo JSON and Status are copied onto the new document before SaveForced writes it.
        /// </summary>
        public override void CreateDeviceDocument(string path, object info = null)
        {
            if (File.Exists(path))
                return;

            var channelDoc = new OPCUADocument();

            channelDoc.Editor = new OPCUAEditor();
            channelDoc.Path = path;
            channelDoc.IsDriverDevice = true;

            DeviceMigratorItem model = info as DeviceMigratorItem;
            if (model != null)
            {
                if (!string.IsNullOrEmpty(model.DeviceInfo))
                {
                    var json = JsonSerializer.Deserialize<JsonObject>(model.DeviceInfo);
                    channelDoc.SetDeviceInfo(json);
                }

                if (!string.IsNullOrEmpty(model.Status))
                    channelDoc.Status = model.Status;
            }

            channelDoc.SaveForced();
        }
        /// <summary>
        /// Returns true when no documents load or every step completes; any exception shows an
        /// error box and returns false, and steps already done are not undone.
        /// </summary>
        public bool MigrateToDriverAsDevice()
        {
            bool ret = false;
            try
            {
                var docs = LoadAllDocuments();
                if (docs == null)
                    return true;

                //extract devices 
                var migrate = new List<DeviceMigratorItem>();
                foreach (var d in docs)
                {
                    var doc = d as OPCUADocument;
                    if (doc == null)
                        continue;
                    var deviceInfo = doc.GetDeviceInfo();
                    // Documents whose GetDeviceInfo strings are exactly equal share one item.
                    // Three documents with identical info therefore become one device that lists
                    // all three names and keeps the first non-empty Status among them. Keys are
                    // the device label plus a running number starting at 1.
                    var model = migrate.FirstOrDefault(item => item.DeviceInfo == deviceInfo);
                    //check if device exist 
                    if (model == null)
                    {
                        model = new DeviceMigratorItem
                        {
                            Key = StringTable.StudioTreeView_Device + (migrate.Count + 1),
                            DeviceInfo = deviceInfo,
                            DocsConverted = new List<string>()
                        };
                        migrate.Add(model);
                    }
                    model.DocsConverted.Add(doc.FullNameDocument);
                    if (string.IsNullOrEmpty(model.Status))
                        model.Status = doc.Status;
                }

                // For each device, a folder named by its key is made under the OPC UA client path
                // and a key.chnl device document is written into it. Each listed document file is
                // then moved from its old location into that folder, keeping its relative
                // sub-path.
                foreach (var i in migrate)
                {
                    //create new folder device 
                    var folderPath = System.IO.Path.Combine(Paths.OPCUAClientPath, i.Key);
                    if (!Directory.Exists(folderPath))
                    {
                        Directory.CreateDirectory(folderPath);
                    }

                    //create new device document 
                    CreateDeviceDocument(System.IO.Path.Combine(folderPath, i.Key + ".chnl"), i);

                    foreach (var dStr in i.DocsConverted)
                    {
                        var oldPath = System.IO.Path.Combine(Paths.OPCUAClientPath, dStr + ".opcuacl");
                        if (!File.Exists(oldPath))
                            continue;
                        var newPath = System.IO.Path.Combine(folderPath, dStr + ".opcuacl");
                        var newFolder = System.IO.Path.GetDirectoryName(newPath);
                        if (!Directory.Exists(newFolder))
                        {
                            Directory.CreateDirectory(newFolder);
                        }
                        File.Move(oldPath, newPath);

                        // After the move, the source folder is deleted recursively only once no
                        // .opcuacl file remains anywhere below it.
                        var folderToDelete = System.IO.Path.GetDirectoryName(oldPath);
                        var files = Directory.GetFiles(folderToDelete, "*.opcuacl", SearchOption.AllDirectories);
                        if (files.Length == 0)
                        {
                            Directory.Delete(folderToDelete, true);
                        }

                        //remove custm logic 
                        var customLogicPath = System.IO.Path.Combine(Paths.DriverPath, $"ValroVo.CustomLogic.{dStr}.dll");
                        // The custom logic DLL named after the moved document is deleted from the
                        // driver folder when present.
                        if (File.Exists(customLogicPath))
                            File.Delete(customLogicPath);
                    }
                }

                // Tags are loaded fresh here so their communication groups can be pointed at the
                // new device folders.
                TagManager.Init(false, true);

                var tags = TagManager.RetrieveAllTags(false);
                var tagmanagers = new List<TagManager>();
                foreach (var t in tags)
                {
                    var drv_path = t.CommUri.Server;
                    if (drv_path != ServerType.OpcUA.ToString())
                        continue;
                    var tagKeys = t.CommUri.Group.Split('\\', '/');
                    if (tagKeys == null || tagKeys.Length <= 1)
                        continue;
                    var drvKey = tagKeys[0];
                    // For a group OPC UA Client\Line1\Doc, drvKey is OPC UA Client and docKey is
                    // Line1\Doc. If Line1\Doc was migrated under a key ending in 1, the group
                    // becomes OPC UA Client, that key and Line1\Doc joined by the separator.
                    // Groups with fewer than two parts are skipped earlier.
                    var docKey = string.Join(System.IO.Path.DirectorySeparatorChar.ToString(), tagKeys.Skip(1).ToArray());
                    var item = migrate.FirstOrDefault(m => m.DocsConverted.Contains(docKey));
                    if (item == null)
                        continue;
                    t.CommUri.Group = drvKey + System.IO.Path.DirectorySeparatorChar + item.Key + System.IO.Path.DirectorySeparatorChar + docKey;
                    // Comm.Value is refreshed from the rebuilt URI so the stored value matches the
                    // new group.
                    t.Comm.Value = t.CommUri.Uri;

                    // Walks up to the topmost TagManager; each distinct root is collected once and
                    // saved after the loop, and TagManager.Reset is called after the saves.
                    var manager = t.GetParent();
                    while (manager != null && manager.GetParent() != null)
                        manager = manager.GetParent();
                    if (manager != null && !tagmanagers.Contains(manager))
                        tagmanagers.Add(manager);
                }

                foreach (var m in tagmanagers)
                    m.Save();

                TagManager.Reset();
                ret = true;
            }
            catch (Exception exc)
            {
                CustomMessageBox.Show(string.Format(StringTable.DriverAsDevice_Migration_Error, exc.Message), StringTable.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                ret = false;
            }

            return ret;
        }
        /// <summary>
        /// Returns true when the configured version compares lower than this assembly's file
        /// version.
        /// </summary>
        public override bool CheckVersion()
        {
            var fvi = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            return ConfigSuite.Configuration.Version.CompareVersion(fvi.FileVersion) < 0;
        }
        public override void UpgradeVersion()
        {
            base.UpgradeVersion();

            try
            {
                if (ConfigSuite.Configuration.Version.CompareVersion("4.1.3.0") < 0)
                    MigrateToDriverAsDevice();
            }
            catch
            {
            }
        }
    }
}
