/*
 * Keeps the device settings of a database document: connection, timing, column naming, variable,
 * file path, source, provider and queries. GetDeviceInfo packs these settings into a JSON string
 * and SetDeviceInfo reads them back. CopyDeviceValue pulls the same settings from the channel
 * document, and CopyToDocument pushes them onto another document. GetChannelName finds that
 * channel document from the first segment of this document's full name, and both CannotSave and
 * CopyDeviceValue depend on it. Subscribe hands the engine to every stored query.
 */
using Editors;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Tag;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text.Json.Nodes;

namespace DatabaseEditor
{
    public partial class DBDocument : AbstractDocument, IReferencedObject, IDriverAsDeviceDocument
    {
        /// <summary>
        /// Saving is refused when the base class refuses, or when the channel file exists and its
        /// folder or any subfolder holds at least one .db file; in every other case the base
        /// result, false here, is returned.
        /// </summary>
        protected override bool CannotSave()
        {
            bool result = false;

            result = base.CannotSave();

            if (result == true)
                return result;

            var fileName = GetChannelName(true);

            if (!File.Exists(fileName) || !Directory.Exists(System.IO.Path.GetDirectoryName(fileName)))
                return result;

            var dirName = System.IO.Path.GetDirectoryName(fileName);

            // The search is recursive, so a .db file several folders below the channel file also
            // blocks saving.
            var fileNames = Directory.GetFiles(dirName, "*.db", SearchOption.AllDirectories);

            if (fileNames == null)
                return result;

            if (fileNames.Length == 0)
                return result;

            result = true;

            return result;
        }

        /// <summary>
        /// Marks the document as backed by a file before calling the base class save.
        /// </summary>
        public void SaveForced()
        {
            if (!HasFile)
                HasFile = true;

            base.Save();
        }

        public override void SaveFileDialog_FileOk(object sender, CancelEventArgs e)
        {
        }

        public string GetDeviceInfo()
        {
            // Enums are written as their integer values, and the queries are serialized by
            // Newtonsoft into one string value, so they appear as an escaped string rather than as
            // a nested object.
            return (new JsonObject
            {
                ["ConnItem"] = connectionItem,
                ["ConnString"] = connectionString,
                ["RetryInterval"] = retryInterval,
                ["TimeOut"] = timeOut,
                ["ColumnPrefix"] = columnPrefix,
                ["ColumnSuffix"] = columnSuffix,
                ["VarName"] = varName,
                ["VarIncrement"] = varIncrement,
                ["SupportMS"] = supportMS,
                ["DbFilePath"] = dbFilePath,
                ["IsRelativePath"] = isRelativePath,
                ["SelectedSource"] = (int)selectedSource,
                ["SelectedProvider"] = (int)selectedProvider,
                ["Queries"] = JsonConvert.SerializeObject(queries),
            }.ToString());

        }

        public void SetDeviceInfo(JsonObject json)
        {
            try
            {
                if (json == null) return;

                string tpStr, tmStr, vIncStr, dbStr, suppMSStr, relPathStr, selSrcStr, selDrvStr, qySerStr;

                connectionItem = json["ConnItem"]?.ToString();

                connectionString = json["ConnString"]?.ToString();

                tpStr = json["RetryInterval"]?.ToString();

                // A missing or non-numeric value makes TryParse write 0, so an absent key resets
                // the field instead of keeping its old value.
                int.TryParse(tpStr, out retryInterval);

                tmStr = json["TimeOut"]?.ToString();

                int.TryParse(tmStr, out timeOut);

                columnPrefix = json["ColumnPrefix"]?.ToString();

                columnSuffix = json["ColumnSuffix"]?.ToString();

                varName = json["VarName"]?.ToString();

                vIncStr = json["VarIncrement"]?.ToString();

                // As with the numbers, a missing or unparsable value sets the flag to false.
                bool.TryParse(vIncStr, out varIncrement);

                suppMSStr = json["SupportMS"]?.ToString();

                bool.TryParse(suppMSStr, out supportMS);

                dbStr = json["DbFilePath"]?.ToString();

                dbFilePath = dbStr;

                relPathStr = json["IsRelativePath"]?.ToString();

                bool.TryParse(relPathStr, out isRelativePath);

                selSrcStr = json["SelectedSource"]?.ToString();

                int.TryParse(selSrcStr, out int vSrc);

                // The integer is cast with no range check; an absent key gives the enum member
                // with value 0.
                selectedSource = (DBSource)vSrc;

                selDrvStr = json["SelectedProvider"]?.ToString();

                int.TryParse(selDrvStr, out int vDrv);

                selectedProvider = (DBProvider)vDrv;

                qySerStr = json["Queries"]?.ToString();

                // A missing Queries key passes null to DeserializeObject, which throws; the catch
                // then returns, and the fields assigned above keep their new values.
                queries = JsonConvert.DeserializeObject<Dictionary<string, DBQuery>>(qySerStr);
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// Example with a backslash separator: a FullNameDocument of "Plant1\Orders.db" splits into
        /// "Plant1" and "Orders.db", which gives "Plant1\Plant1.chnl", prefixed with
        /// Paths.DatabasePath when isFullPath is true.
        /// </summary>
        public string GetChannelName(bool isFullPath)
        {
            string path = FullNameDocument;

            var parts = path.Split(System.IO.Path.DirectorySeparatorChar, StringSplitOptions.None);

            if (parts.Length == 0)
                return path;

            string baseApp = "";

            if (isFullPath)
                baseApp = Paths.DatabasePath;

            var channelPath = System.IO.Path.Combine(parts[0], $"{parts[0]}.chnl");

            return System.IO.Path.Combine(baseApp, channelPath);
        }

        /// <summary>
        /// Opens the channel document through the editor and copies its settings into this
        /// document's fields; nothing changes if there is no editor or the result is not a
        /// DBDocument.
        /// </summary>
        public void CopyDeviceValue()
        {
            DBDocument sourceDev = null;

            string devChnPath = GetChannelName(true);

            if(base.Editor != null)
                sourceDev = base.Editor.CreateDocument(devChnPath) as DBDocument;

            if(sourceDev==null)
                return;

            connectionItem = sourceDev.ConnectionItem;

            connectionString = sourceDev.ConnectionString;

            retryInterval = sourceDev.RetryInterval;

            timeOut = sourceDev.TimeOut;

            columnPrefix = sourceDev.ColumnPrefix;

            columnSuffix = sourceDev.ColumnSuffix;

            varName = sourceDev.VarName;

            varIncrement = sourceDev.VarIncrement;

            supportMS = sourceDev.SupportMS;

            dbFilePath = sourceDev.DBFilePath;

            isRelativePath = sourceDev.IsRelativePath;

            selectedSource = sourceDev.SelectedSource;

            selectedProvider = sourceDev.SelectedProvider;

            // Queries go through CopyQueries, while the other settings are assigned directly.
            CopyQueries(sourceDev.queries);
        }

        public void SendDeviceValue()
        {

        }

        /// <summary>
        /// Writes through the target's public properties, whereas CopyDeviceValue writes this
        /// document's fields.
        /// </summary>
        private void CopyToDocument(DBDocument newDevice, bool save)
        {
            if (newDevice == null)
                return;

            newDevice.ConnectionItem = this.connectionItem;

            newDevice.ConnectionString = this.connectionString;

            newDevice.RetryInterval = this.retryInterval;

            newDevice.TimeOut = this.timeOut;

            newDevice.ColumnPrefix = this.columnPrefix;

            newDevice.ColumnSuffix = this.columnSuffix;

            newDevice.VarName = this.varName;

            newDevice.VarIncrement = this.varIncrement;

            newDevice.SupportMS = this.supportMS;

            newDevice.DBFilePath = this.dbFilePath;

            newDevice.IsRelativePath = this.isRelativePath;

            newDevice.SelectedSource = this.selectedSource;

            newDevice.SelectedProvider = this.selectedProvider;

            newDevice.CopyQueries(this.queries);
            
            if (save)
            {
                // The flag is raised only for the length of the Save call, so code running during
                // that save can tell it comes from a device-info copy.
                newDevice.IsUpdateingDeviceInfo = true;

                newDevice.Save();

                newDevice.IsUpdateingDeviceInfo = false;
            }

            return;
        }

        /// <summary>
        /// Forwards the engine and the activate flag to each query in the dictionary.
        /// </summary>
        public override void Subscribe(IEngine eng, bool activate)
        {
            foreach (DBQuery query in queries.Values)
                query.Subscribe(eng, activate);
        }
    }
}
