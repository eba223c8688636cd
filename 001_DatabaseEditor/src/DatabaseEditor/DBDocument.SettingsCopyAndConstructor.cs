/*
 * Copies one database document's connection settings and queries into other DBDocument instances,
 * and defines the document's defaults and its connection, provider and variable properties.
 * SendDeviceValue runs two passes: it saves the settings into each .db file under Folder that the
 * editor opens as a DBDocument, then pushes them into open documents on this document's channel
 * without changing their dirty flag. CopySettingsTo does the copying in both passes, and only the
 * file pass saves. Setters wrap each change in SetChanging/SetChanged so bound views refresh.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.IO;
using System.Linq;

using Kernel;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Tag;

using Editors;
using WPFHelpers.Utils;


namespace DatabaseEditor
{
    public partial class DBDocument : AbstractDocument, IReferencedObject, IDriverAsDeviceDocument
    {
        public void SendDeviceValue()
        {
            // AllDirectories includes subfolders; when Editor is null, no document is created and
            // no file is saved.
            var files = Directory.GetFiles(Folder, "*.db", SearchOption.AllDirectories);
            for (int i=0; i<files.Length; ++i)
            {
                var path = files[i];
                var doc = Editor?.CreateDocument(path) as DBDocument;
                if (doc != null) CopySettingsTo(doc, true);
            }

            // Without a container the open channel drivers can't be found, so only the saved files
            // receive the settings.
            if (Editor?.Container == null) return;
            var chName = GetChannelName(true);

            var ed = Editor;
            var ctr = ed?.Container;
            var chanDrivs = ctr?.GetChannelDriversOpened(chName);
            if (chanDrivs != null)
            {
                foreach (var vd in chanDrivs)
                {
                    var mDoc = vd?.Document as DBDocument;
                    if (mDoc == null) continue;
                    // The flag is restored after copying so that pushing settings does not change
                    // whether the open document counts as modified.
                    var mIsDirty = mDoc.IsDirty;
                    CopySettingsTo(mDoc, false);
                    mDoc.IsDirty = mIsDirty;
                }
            }
        }

        /// <summary>
        /// With save true, IsUpdateingDeviceInfo is raised only for the duration of Save and
        /// lowered afterwards.
        /// </summary>
        private void CopySettingsTo(DBDocument destDoc, bool save)
        {
            if (destDoc == null) return;

            destDoc.ConnectionItem = connectionItem;
            destDoc.ConnectionString = connectionString;
            destDoc.RetryInterval = retryInterval;
            destDoc.TimeOut = timeOut;
            destDoc.ColumnPrefix = columnPrefix;
            destDoc.ColumnSuffix = columnSuffix;
            destDoc.VarName = varName;
            destDoc.VarIncrement = varIncrement;

            destDoc.SupportMS = supportMS;

            destDoc.DBFilePath = dbFilePath;
            destDoc.IsRelativePath = relativePath;

            destDoc.SelectedSource = selectedSource;
            destDoc.SelectedProvider = selectedProvider;
            // Queries go through CopyQueries rather than sharing this document's dictionary
            // instance.
            destDoc.CopyQueries(queries);

            if (save)
            {
                destDoc.IsUpdateingDeviceInfo = true;
                destDoc.Save();
                destDoc.IsUpdateingDeviceInfo = false;
            }
        }

        /// <summary>
        /// Forwards the engine and activate flag to each query, so a document with no queries does
        /// nothing.
        /// </summary>
        public override void Subscribe(IEngine eng, bool activate)
        {
            foreach (var it in queries.Values)
                it.Subscribe(eng, activate);
        }

        public void ClearExpression()
        {
            if (compiledExpression != null) compiledExpression.Unload();
        }

        /// <summary>
        /// Evaluated on every read by executing enableLogic as a boolean with a null argument.
        /// </summary>
        public bool Expression => ((ILogicalUnit)enableLogic).Execute<bool>(null);

        /// <summary>
        /// Defaults: retry interval 10, timeout 10, enableText "TRUE", varName "?", no queries,
        /// source Unspecified and OleDB provider; firstUpdate starts true.
        /// </summary>
        public DBDocument():base()
        {
            connectionItem = string.Empty;
            connectionString = string.Empty;
            retryInterval = 10;
            timeOut = 10;
            enableText = "TRUE";
            columnPrefix = string.Empty;
            columnSuffix = string.Empty;
            varName = "?";
            dbFilePath = string.Empty;
            queries = new Dictionary<string, DBQuery>();
            selectedSource = DBSource.Unspecified;
            selectedProvider = DBProvider.OleDB;

            firstUpdate = true;

            cachedValue = "";
            cachedKey = "";
        }

        public string ConnectionString
        {
            get => connectionString;
            set
            {
                // The comparison runs before trimming, so " abc" against a stored "abc" still
                // counts as a change and then stores "abc".
                if (connectionString == value)
                    return;
                value = value.Trim();
                if (!_isUndoRedo)
                    WPFHelpers.Utils.Events.RaiseBeginPropertiesChanged(true);
                SetChanging("ConnectionString");
                connectionString = value;
                // Clearing timeoutCounter restarts timeout tracking for the new string, and an
                // empty string closes the connection.
                timeoutCounter = null;
                if (string.IsNullOrEmpty(connectionString))
                    CloseConnection(false);
                // Only the first query's UpdateQueriesList is called, and only when at least one
                // query exists.
                isInitialized = true;
                if (queries.Count > 0)
                {
                    var kvp = queries.ElementAt(0);
                    if (kvp.Value != null) kvp.Value.UpdateQueriesList();
                }
                // Tables, DBFilePath, IsRelativePath and RelativePathVisibility are announced too,
                // since they change with the connection string.
                SetChanged("ConnectionString");
                SetChanged("Tables");
                SetChanged("DBFilePath");
                SetChanged("IsRelativePath");
                SetChanged("RelativePathVisibility");
                if (!_isUndoRedo)
                    WPFHelpers.Utils.Events.RaiseEndPropertiesChanged(true);
            }
        }
        /// <summary>
        /// Maps the selected provider to a provider name; a value not listed falls back to
        /// System.Data.OleDb.
        /// </summary>
        public string Provider
        {
            get
            {
                switch (SelectedProvider)
                {
                    case DBProvider.OleDB:
                        return "System.Data.OleDb";
                    case DBProvider.Odbc:
                        return "System.Data.Odbc";
                    case DBProvider.OracleClient:
                        return "Oracle.ManagedDataAccess.Client";
                    case DBProvider.SqlClient:
                        return "System.Data.SqlClient";
                    case DBProvider.PostgresSQL:
                        return "PostgresSQL";
                }
                return "System.Data.OleDb";
            }
        }
        /// <summary>
        /// Unlike VarName, this setter and SelectedSource raise change notifications even when the
        /// value is unchanged.
        /// </summary>
        public DBProvider SelectedProvider
        {
            get => selectedProvider;

            set
            {
                SetChanging("SelectedProvider");
                selectedProvider = value;
                SetChanged("SelectedProvider");
            }
        }
        public DBSource SelectedSource
        {
            get => selectedSource;

            set
            {
                SetChanging("SelectedSource");
                selectedSource = value;
                SetChanged("SelectedSource");
            }
        }
        public string VarName
        {
            get => varName;
            set
            {
                if (varName != value)
                {
                    SetChanging("VarName");
                    varName = value;
                    SetChanged("VarName");
                }
            }
        }
    }
}
