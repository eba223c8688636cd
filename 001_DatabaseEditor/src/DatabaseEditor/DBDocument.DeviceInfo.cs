/*
 * Handles the device-level settings of a database channel document. It refuses to save when a .db
 * file already exists under the channel's folder, and it turns the connection and query settings
 * into a JSON string and reads them back. It can also copy those settings from the channel
 * document. GetChannelName builds the channel file path from the first segment of
 * FullNameDocument, and both CannotSave and CopyDeviceValue rely on it. GetDeviceInfo and
 * SetDeviceInfo use the same keys: enums are stored as ints and the queries dictionary as a nested
 * JSON string.
 */
using ConfigSuite.Internationalization;
using Editors;
using Kernel.Helpers;
using Kernel.Tag;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using WPFHelpers.Dialogs;

namespace DatabaseEditor
{
    public partial class DBDocument : Editors.AbstractDocument, IReferencedObject, Kernel.Helpers.IDriverAsDeviceDocument
    {
        /// <summary>
        /// The base check runs first; if it already refuses the save, no folder scan or dialog
        /// happens.
        /// </summary>
        protected override bool CannotSave()
        {
            var cannotSave = base.CannotSave();
            string fullPath;
            string chnltypePath;
            string[] dbFile;

            if (cannotSave)
                return cannotSave;

            fullPath = this.GetChannelName(true);

            // The .db scan only runs when the channel file itself exists on disk.
            if (File.Exists(fullPath))
            {
                //Check if a db file already exists beside the channel
                chnltypePath = Path.GetDirectoryName(fullPath);
                if (Directory.Exists(chnltypePath))
                {
                    // AllDirectories makes a .db file in any subfolder below the channel directory
                    // block the save too.
                    dbFile = Directory.GetFiles(chnltypePath, "*.db", SearchOption.AllDirectories);
                    if (dbFile != null)
                    {
                        if (dbFile.Length > 0)
                        {
                            CustomMessageBox.Show
                            (
                                string.Format
                                (
                                    StringTable.Channel_CannotSave_MoreThanOne,
                                    "Database"
                                ),
                                StringTable.Information,
                                System.Windows.MessageBoxButton.OK,
                                System.Windows.MessageBoxImage.Error
                            );
                            // Any match shows the error dialog and reports that the document
                            // cannot be saved.
                            cannotSave = true;
                        }
                    }
                }
            }

            return cannotSave;
        }

        /// <summary>
        /// Sets HasFile to true when it was false, then calls base.Save directly, so any Save
        /// override in this class is skipped.
        /// </summary>
        public void SaveForced()
        {
            if (!this.HasFile)
                this.HasFile = true;

            base.Save();
        }

        public string GetDeviceInfo()
        {
            JsonObject json;

            // The enum values are written as ints. The queries dictionary is serialized by
            // Newtonsoft into a string, so "Queries" holds a JSON string rather than a nested
            // object; SetDeviceInfo parses that string back.
            json = new JsonObject()
            {
                {"ConnItem", connectionItem },
                {"ConnString", connectionString},
                {"RetryInterval", retryInterval },
                {"TimeOut", timeOut },
                {"ColumnPrefix", columnPrefix},
                {"ColumnSuffix", columnSuffix},
                {"VarName", varName},
                {"VarIncrement", varIncrement},
                {"SupportMS", supportMs},
                {"DbFilePath", dbFilePath},
                {"IsRelativePath", relativePath},
                {"SelectedSource", (int)selectedSource},
                {"SelectedProvider", (int)selectedProvider},
                {"Queries", JsonConvert.SerializeObject(queries)}
            };

            return json.ToString();
        }

        public void SetDeviceInfo(JsonObject json)
        {
            int source;
            int provider;
            string queriesString;

            try
            {
                // A null object returns inside the try and leaves every field as it was.
                if (json == null)
                    return;

                // A missing string key sets its field to null rather than keeping the old value.
                this.connectionItem = json["ConnItem"]?.ToString();
                this.connectionString = json["ConnString"]?.ToString();

                var nodeRetry = json["RetryInterval"];
                var strRetry = nodeRetry == null ? null : nodeRetry.ToString();

                // When the key is missing or not a number, TryParse writes 0 into the field. The
                // bool fields below likewise become false when their key is missing.
                int.TryParse(strRetry, out this.retryInterval);

                var nodeTimeOut = json["TimeOut"];
                var strTimeOut = null == nodeTimeOut ? null : nodeTimeOut.ToString();

                int.TryParse(strTimeOut, out this.timeOut);

                this.columnPrefix = json["ColumnPrefix"]?.ToString();
                this.columnSuffix = json["ColumnSuffix"]?.ToString();
                this.varName = json["VarName"]?.ToString();

                var nodeVarIncr = json["VarIncrement"];
                var strVarIncr = null == nodeVarIncr ? null : nodeVarIncr.ToString();

                bool.TryParse(strVarIncr, out varIncrement);

                var nodeSuppMS = json["SupportMS"];
                var strSuppMS = null == nodeSuppMS ? null : nodeSuppMS.ToString();

                bool.TryParse(strSuppMS, out supportMs);

                this.dbFilePath = json["DbFilePath"]?.ToString();

                var nodeIsRelative = json["IsRelativePath"];
                var strIsrelative = null == nodeIsRelative ? null : nodeIsRelative.ToString();

                bool.TryParse(strIsrelative, out this.relativePath);

                var nodeSource = json["SelectedSource"];
                var strSource = null == nodeSource ? null : nodeSource.ToString();

                int.TryParse(strSource, out source);
                // A missing or unparsable source becomes 0 cast to DBSource, and the value is not
                // checked against the defined members.
                this.selectedSource = (DBSource)source;

                var nodeProvider = json["SelectedProvider"];
                var strProvider = null == nodeProvider ? null : nodeProvider.ToString();

                int.TryParse(strProvider, out provider);
                this.selectedProvider = (DBProvider)provider;

                var nodequeries = json["Queries"];

                queriesString = null == nodequeries ? null : nodequeries.ToString();
                // If "Queries" is missing, the null string makes DeserializeObject throw. The
                // empty catch swallows it, so the queries keep their previous value while the
                // fields read above stay updated.
                this.queries = JsonConvert.DeserializeObject<Dictionary<string, DBQuery>>(queriesString);
            }
            catch { }
        }

        /// <summary>
        /// Example on Windows: FullNameDocument "Proto\Dev1" gives the first segment "Proto" and
        /// returns "Proto\Proto.chnl". When isFullPath is true, that path is placed under
        /// Paths.DatabasePath.
        /// </summary>
        public string GetChannelName(bool isFullPath)
        {
            var fullName = this.FullNameDocument;
            var splittedName = fullName.Split(Path.DirectorySeparatorChar);

            if (splittedName.Length == 0)
                return fullName;

            var protName = splittedName[0];
            var basePath = isFullPath ? Paths.DatabasePath : "";

            return Path.Combine(basePath, Path.Combine(protName, protName + ".chnl"));
        }

        public void CopyDeviceValue()
        {
            var fullName = this.GetChannelName(true);

            // Without an editor, nothing is copied.
            if (null == base.Editor)
                return;

            // If the editor returns something that is not a DBDocument, the cast yields null and
            // no settings change.
            var doc = base.Editor.CreateDocument(fullName) as DBDocument;

            if (null == doc)
                return;

            this.connectionItem = doc.ConnectionItem;
            this.connectionString = doc.ConnectionString;
            this.retryInterval = doc.RetryInterval;
            this.timeOut = doc.TimeOut;
            this.columnPrefix = doc.ColumnPrefix;
            this.columnSuffix = doc.ColumnSuffix;
            this.varName = doc.VarName;
            this.varIncrement = doc.VarIncrement;
            this.supportMs = doc.SupportMS;
            this.dbFilePath = doc.DBFilePath;
            this.relativePath = doc.IsRelativePath;
            this.selectedSource = doc.SelectedSource;
            this.selectedProvider = doc.SelectedProvider;
            // Unlike the other settings, the queries are handed to CopyQueries instead of being
            // assigned to the field directly.
            this.CopyQueries(doc.queries);
        }
    }
}
