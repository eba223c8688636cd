using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Windows.Media.Imaging;
using ConfigSuite.Internationalization;
using Editors;
using Editors.Migrator;
using Kernel.Helpers;
using WPFHelpers;

namespace DatabaseEditor
{
    /// <summary>
    /// Editor for database documents (".db" files in the "Driver\Database" folder): each document is
    /// a connection to an outside database with the queries that move values between its tables
    /// and the tags. The tags name a document as the group "Database\&lt;document&gt;".
    /// </summary>
    public class DBEditor : AbstractEditor
    {
        public DBEditor() : base(new DBDocumentFactory(), new ViewFactories.DatabaseViewFactory())
        {
        }

        public override object DocumentIcon => Res.LoadBmpPackedImage(@"\Icons\Database.ico", "DatabaseEditor");
        public override object EditorIcon => Res.LoadBmpPackedImage(@"\Icons\Database.ico", "DatabaseEditor");
        public override Uri DocumentIconUri => Res.GetBmpPackedImageUri(@"\Icons\Database.ico", "DatabaseEditor");
        public override Uri EditorIconUri => Res.GetBmpPackedImageUri(@"\Icons\Database.ico", "DatabaseEditor");

        public override string Name => StringTable.DisplayName_DBDocument;
        public override string Extention => "db";
        public override string Server => ServerType.Database.ToString();
        public override string ComboName => ServerType.Database.ToString();

        public override string DocDirectory => RuntimeInformation.IsOSPlatform(OSPlatform.Linux) ? Paths.DOC_DIRECTORY_DATABASE.Replace("\\", "/") : Paths.DOC_DIRECTORY_DATABASE;

        public override bool IncludeInLogicalTree => true;
        public override bool IncludeDocsInLogicalTree => true;

        /// <summary>
        /// True when the project's version is older than this assembly's file version.
        /// </summary>
        public override bool CheckVersion()
        {
            return ConfigSuite.Configuration.Version.CompareVersion(FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion) < 0;
        }

        /// <summary>
        /// Rebuilds the logic library (enable and query conditions) of every document for the
        /// current version.
        /// </summary>
        public override void UpgradeVersion()
        {
            base.UpgradeVersion();
            IList<IDocument> documents = LoadAllDocuments();
            if (documents == null)
                return;
            foreach (IDocument d in documents)
            {
                OnUpdateMigratingDocument(d.FullNameDocument);
                d.BuildDll(false);
            }
        }

        /// <summary>
        /// The documents as the tags name their group: "Database\" and the document's path below
        /// the database folder.
        /// </summary>
        public override IList<string> Groups
        {
            get
            {
                var res = new List<string>();
                foreach (var d in base.Groups)
                    res.Add("Database\\" + d);
                return res;
            }
        }

        /// <summary>
        /// Creates the channel (device) document of a database folder; an existing one is kept.
        /// A DeviceMigratorItem passes the connection settings and status to take over.
        /// </summary>
        public override void CreateDeviceDocument(string path, object info = null)
        {
            if (File.Exists(path))
                return;

            var channelDoc = new DBDocument();
            channelDoc.Editor = new DBEditor();
            channelDoc.Path = path;
            channelDoc.IsDriverDevice = true;

            var model = info as DeviceMigratorItem;
            if (model != null)
            {
                if (!string.IsNullOrEmpty(model.DeviceInfo))
                    channelDoc.SetDeviceInfo(JsonSerializer.Deserialize<JsonObject>(model.DeviceInfo));
                if (!string.IsNullOrEmpty(model.Status))
                    channelDoc.Status = model.Status;
            }

            channelDoc.SaveForced();
        }

        /// <summary>
        /// Refreshes a document's connection settings from the project's database connection it
        /// names; a non-empty connectionItem switches the document to that connection first.
        /// True when a setting changed.
        /// </summary>
        public bool UpdateConnectionItem(IDocument document, string connectionItem)
        {
            var dbDocument = document as DBDocument;
            if (dbDocument == null)
                return false;
            if (!string.IsNullOrEmpty(connectionItem))
                dbDocument.ConnectionItem = connectionItem;
            return dbDocument.UpdateConnectionItem(false);
        }
    }
}
