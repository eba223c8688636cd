using ConfigSuite.Internationalization;
using Editors;
using Editors.Migrator;
using Kernel.Helpers;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Windows.Media.Imaging;
using WPFHelpers;

namespace OPCDAClientEditor
{
    /// <summary>
    /// Editor plug-in for OPC DA client documents (.opcdacl under Driver\OPC DA Client): icons,
    /// naming, folder, grouping, device documents and version check.
    /// </summary>
    public class OPCDAEditor : AbstractEditor, ICommunicationEditor
    {
        public OPCDAEditor() : base(new OPCDADocumentFactory(), new Views.Docking.DockViewFactory())
        {
        }

        public override object DocumentIcon => Res.LoadBmpPackedImage(@"\Icons\driverWorksheet.ico", "OPCDAClientEditor");
        public override object EditorIcon => Res.LoadBmpPackedImage(@"\Icons\Comm.ico", "OPCDAClientEditor");
        public override string Name => StringTable.OPCDAEditor_Name;
        public override string Extention => "opcdacl";

        public override string Server => ServerType.OpcDA.ToString();

        public override string DocDirectory => RuntimeInformation.IsOSPlatform(OSPlatform.Linux) ? "Driver/OPC DA Client" : "Driver\\OPC DA Client";

        public override Uri DocumentIconUri => Res.GetBmpPackedImageUri(@"\Icons\Server.ico", "OPCDAClientEditor");
        public override Uri EditorIconUri => Res.GetBmpPackedImageUri(@"\Icons\Comm.ico", "OPCDAClientEditor");
        public override string ComboName => ServerType.OpcDA.ToString();
        public override bool IncludeInLogicalTree => true;
        public override bool IncludeDocsInLogicalTree => true;
        public override ELogicalTreeOrder getLogicalTreeOrder => ELogicalTreeOrder.After;

        public override IList<string> Groups
        {
            get
            {
                var res = new List<string>();
                foreach (var d in GetAllDocuments())
                {
                    // Documents with the tunneling prefix are left out of the group list, as in
                    // the other client editors.
                    if (d.ToUpper().StartsWith("TUN___F381D1D201A24018B6CD792B2A344A37"))
                        continue;
                    res.Add("OPC DA Client\\" + d);
                }
                return res;
            }
        }

        public override void CreateDeviceDocument(string path, object info = null)
        {
            // An existing device document is never overwritten.
            if (File.Exists(path))
                return;

            var channelDoc = new OPCDADocument
            {
                Editor = new OPCDAEditor(),
                Path = path,
                IsDriverDevice = true
            };

            if (info is DeviceMigratorItem model)
            {
                if (!string.IsNullOrEmpty(model.DeviceInfo))
                    channelDoc.SetDeviceInfo(JsonSerializer.Deserialize<JsonObject>(model.DeviceInfo));
                if (!string.IsNullOrEmpty(model.Status))
                    channelDoc.Status = model.Status;
            }

            channelDoc.SaveForced();
        }

        public override bool CheckVersion()
        {
            var fvi = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            return ConfigSuite.Configuration.Version.CompareVersion(fvi.FileVersion) < 0;
        }
    }
}
