using Editors;
using Editors.Migrator;
using Kernel.Helpers;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using Kernel.Tag;
using ConfigSuite;
using ConfigSuite.Internationalization;
using System.Text.Json.Nodes;
using System.Text.Json;

namespace OPCUAClientEditor;
public class OPCUAEditor : AbstractEditor, ICommunicationEditor
{

    #region Enumeradores

    public override string Name => StringTable.OPCUA_Editor;

    public override string Extention => "opcuacl";

    public override string Server => ServerType.OPCUA.ToString();

    public override string DocDirectory
    {
        get
        {
            // On Linux the backslashes are swapped for forward slashes, so the same relative
            // documentation path suits that platform's separator.
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux)) return @"Driver\OPC UA Client".Replace("\\", "/");
            return @"Driver\OPC UA Client";
        }
    }

    public override Uri DocumentIconUri => throw new NotImplementedException();

    public override Uri EditorIconUri => throw new NotImplementedException();

    public override string ComboName => ServerType.OPCUA.ToString();

    public override bool IncludeInLogicalTree => true;

    public override bool IncludeDocsInLogicalTree => true;

    public override ELogicalTreeOrder getLogicalTreeOrder => ELogicalTreeOrder.First;

    public override IList<string> Groups
    {
        get
        {
            IList<string> list = GetAllDocuments();
            IList<string> res = new List<string>();
            foreach (string pathFull in list)
            {
                // The prefix check is case-insensitive because the path is upper-cased first.
                // Documents under this fixed prefix are left out, and every other document gets
                // the "OPC UA Client\" prefix.
                if (pathFull.ToUpper().StartsWith("TUN___F381D1D201A24018B6CD792B2A344A37"))
                    continue;

                res.Add($"OPC UA Client\\{pathFull}");
            }
            return res;
        }
    }
    #endregion

    public override void CreateDeviceDocument(
            string path,
            object? info = null)
    {
        // An existing file is never overwritten. During migration, a .chnl file that already
        // exists keeps its old contents.
        if (File.Exists(path))
            return;

        OPCUADocument deviceDocument = new()
        {
            Editor = new OPCUAEditor(),
            Path = path,
            IsDriverDevice = true
        };

        DeviceMigratorItem? deviceMigratorDocument = info as DeviceMigratorItem;

        // If info is null or not a DeviceMigratorItem, an empty device document is saved.
        if (deviceMigratorDocument == null)
        {
            deviceDocument.SaveForced();
            return;
        }

        if (!string.IsNullOrEmpty(deviceMigratorDocument.DeviceInfo))
        {
            // DeviceInfo holds JSON text, which is parsed into a JsonObject before it is applied
            // to the new document.
            JsonObject? deviceInfo = System.Text.Json.JsonSerializer.Deserialize<JsonObject>(deviceMigratorDocument.DeviceInfo);
            deviceDocument.SetDeviceInfo(deviceInfo);
        }

        if (!string.IsNullOrEmpty(deviceMigratorDocument.Status))
            deviceDocument.Status = deviceMigratorDocument.Status;

        deviceDocument.SaveForced();
    }

    /// <summary>
    /// Returns false if any step throws. Files already moved by then stay moved. Returns true when
    /// no documents load.
    /// </summary>
    public bool MigrateToDriverAsDevice()
    {
        try
        {
            IList<IDocument> exportDocuments = LoadAllDocuments();

            if (exportDocuments == null)
                return true;

            List<DeviceMigratorItem> devices = new();
            List<TagManager> tagsManager = new();

            foreach (IDocument item in exportDocuments)
            {
                OPCUADocument? opcuaDocument = item as OPCUADocument;

                if (opcuaDocument == null) continue;

                string deviceInfo = opcuaDocument.GetDeviceInfo();

                // Documents are grouped by exact string equality of their device info. Two
                // documents whose info strings match share one device, while any difference, even
                // in spacing, creates a separate device.
                DeviceMigratorItem? deviceInfoMigrator = devices.FirstOrDefault(x => x.DeviceInfo == deviceInfo);

                if (deviceInfoMigrator == null)
                {
                    // Keys are numbered by first appearance. The first distinct device info gets
                    // the device label plus "1", the second gets "2", and so on.
                    int countKeys = devices.Count;

                    deviceInfoMigrator = new DeviceMigratorItem()
                    {
                        Key = $"{StringTable.StudioTreeView_Device}{countKeys + 1}",
                        DeviceInfo = deviceInfo,
                        DocsConverted = new List<string>()
                    };

                    devices.Add(deviceInfoMigrator);
                }

                // The device takes its status from the first document in its group that has a
                // non-empty status.
                if (string.IsNullOrEmpty(deviceInfoMigrator.Status))
                    deviceInfoMigrator.Status = opcuaDocument.Status;

                deviceInfoMigrator.DocsConverted.Add(opcuaDocument.FullNameDocument);
            }

            #region Moviendo arquivos

            foreach (DeviceMigratorItem source in devices)
            {
                string pathDeviceDirectory = Path.Combine(Paths.OPCUAClientPath, source.Key);

                if (Directory.Exists(pathDeviceDirectory) == false)
                    Directory.CreateDirectory(pathDeviceDirectory);

                // The channel document is created before any files are moved. It receives the
                // migrator item, so the group's device info and status are written into it.
                CreateDeviceDocument(Path.Combine(pathDeviceDirectory, $"{source.Key}.chnl"), source);
                foreach (string docName in source.DocsConverted)
                {
                    {
                        // docName may include subfolders, which are recreated under the device
                        // folder by the directory check below.
                        string fileSource = Path.Combine(Paths.OPCUAClientPath, $"{docName}.{Extention}");

                        if (File.Exists(fileSource) == false)
                            continue;

                        string file = Path.Combine(pathDeviceDirectory, $"{docName}.{Extention}");

                        string pathFolderSource = Path.GetDirectoryName(fileSource)!;
                        string pathFolderDestiny = Path.GetDirectoryName(file)!;

                        if (Directory.Exists(pathFolderDestiny) == false)
                            Directory.CreateDirectory(pathFolderDestiny);


                        File.Move(fileSource, file);

                        // The source folder is deleted recursively once no files with this
                        // extension remain anywhere beneath it.
                        if (Directory.GetFiles(pathFolderSource, $"*.{Extention}", SearchOption.AllDirectories).Length == 0)
                            Directory.Delete(pathFolderSource, true);
                    }
                    {
                        // A DLL named after the document in the driver folder is removed if
                        // present.
                        string fileSource = Path.Combine(Paths.DriverPath, $"ValroVo.CustomLogic.{docName}.dll");

                        if (File.Exists(fileSource))
                            File.Delete(fileSource);
                    }
                }
            }
            #endregion

            // The tag manager is initialised after the files are moved, and Reset at the end
            // releases it.
            TagManager.Init(false, true);

            IList<ITag> tags = TagManager.RetrieveAllTags(false);
            tagsManager = new List<TagManager>();

            foreach (ITag tag in tags)
            {
                if (tag.CommUri.Server != ServerType.OPCUA.ToString()) continue;
                // The group is split on both separators. The first segment is kept and the rest is
                // joined with the platform separator, so it matches the names in DocsConverted.
                // For example, "OPC UA Client\Folder\Doc" gives docName "Folder\Doc" on Windows
                // and the new group "OPC UA Client\Device1\Folder\Doc".
                string[] pathSplitter = tag.CommUri.Group.Split('\\', '/');

                if (pathSplitter == null || pathSplitter.Length <= 1) continue;

                string docName = string.Join(Path.DirectorySeparatorChar.ToString(), pathSplitter.Skip(1).ToArray());

                DeviceMigratorItem? device = devices.FirstOrDefault(x => x.DocsConverted.Contains(docName));

                if (device == null) continue;

                tag.CommUri.Group = $"{pathSplitter[0]}{Path.DirectorySeparatorChar}{device.Key}{Path.DirectorySeparatorChar}{docName}";
                // The stored comm value is refreshed from the rebuilt URI so it reflects the new
                // group.
                tag.Comm.Value = tag.CommUri.Uri;

                TagManager? tagManager = tag.GetParent();

                // The loop climbs to the topmost tag manager. Only these roots are collected, each
                // once, and saved below.
                while (tagManager != null && tagManager.GetParent() != null)
                {
                    tagManager = tagManager.GetParent() as TagManager;
                }

                if (tagManager != null
                    && !tagsManager.Contains(tagManager))
                    tagsManager.Add(tagManager);
            }

            foreach (TagManager tagM in tagsManager)
            {
                tagM.Save();
            }

            TagManager.Reset();

            return true;

        }
        catch (Exception)
        {
            return false;
        }
    }

    #region Update version

    /// <summary>
    /// True when the configuration's version is lower than this assembly's file version.
    /// </summary>
    public override bool CheckVersion() => Configuration.Version.CompareVersion(FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion) < 0;

    public override void UpgradeVersion()
    {
        base.UpgradeVersion();
        try
        {
            if (Configuration.Version.CompareVersion("4.1.3.0") >= 0)
                return;

            MigrateToDriverAsDevice();
        }
        catch { }
    }


    #endregion
}
