using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using ConfigSuite.Configuration;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Editors;
using Version = ConfigSuite.Configuration.Version;


namespace HistoryEditor
{
    // Definition of the history editor
    /// <summary>
    /// This class encapsulates the history editor.
    /// </summary>
    public class HistEditor : AbstractEditor
    {
        /// <summary>
        /// Gets the name of the document
        /// </summary>
        /// <returns>The name of the document</returns>
        public override string Name
        {
            get { return StringTable.DisplayName_HistoryDocument; }
        }

        /// <summary>
        /// Gets the extension of the hist editor
        /// </summary>
        public override string Extention
        {
            get { return "hist"; }
        }

        /// <summary>
        /// Gets the plugin directory name.
        /// (in this case: "History")
        /// </summary>
        public override string DocDirectory
        {
            get { return "History"; }
        }

        /// <summary>
        /// Gets if documents or other elements should be included in the logical tree
        /// </summary>
        public override bool IncludeInLogicalTree
        {
            get { return true; }
        }

        /// <summary>
        /// Gets the standard logical tree order
        /// </summary>
        public override ELogicalTreeOrder getLogicalTreeOrder
        {
            get { return ELogicalTreeOrder.BottomFolders; }
        }

        /// <summary>
        /// Gets if documents or other elements should be included in the logical tree
        /// </summary>
        public override bool IncludeDocsInLogicalTree
        {
            get { return true; }
        }

        /// <summary>
        /// Checks whether the ConfigSuite Version is outdated
        /// </summary>
        /// <returns>True if the ConfigSuite Version is old</returns>
        public override bool CheckVersion()
        {
            // True when the stored version is lower than this assembly's file version.
            if (Version.CompareVersion(FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion) < 0)
                return true;

            return false;
        }

        /// <summary>
        /// Updates the old history documents.
        /// If the items of a document differ in their settings,
        /// the document is split into one document per group of equal settings
        /// </summary>
        public void UpdateOldDocuments()
        {
            foreach (HistoryDocument doc in LoadAllDocuments())
            {
                bool differentItems = false;

                // A document with no DefaultItem is always split, even if its items all agree.
                if (doc.DefaultItem == null)
                {
                    differentItems = true;
                }
                else
                {
                    foreach (HistoryItem item in doc.Items)
                    {
                        // This check differs from the grouping rule below: it also compares
                        // TimeFrequency for every save mode, and it does not look at SaveMode.
                        if (doc.DefaultItem.NeverDeleteHistory != item.NeverDeleteHistory
                            || doc.DefaultItem.DaysToKeep != item.DaysToKeep
                            || doc.DefaultItem.IsTrigger != item.IsTrigger
                            || doc.DefaultItem.SaveTrigger != item.SaveTrigger
                            || doc.DefaultItem.TimeFrequency != item.TimeFrequency
                            || doc.DefaultItem.HistoryType != item.HistoryType
                            || doc.DefaultItem.DatabaseConnection != item.DatabaseConnection)
                            differentItems = true;
                    }
                }

                // A document whose items all match the DefaultItem is left as it is.
                if (!differentItems)
                    continue;

                var gruppedTypes = new Dictionary<HistoryItem, List<HistoryItem>>();

                foreach (HistoryItem item in doc.Items)
                {
                    bool grouped = false;

                    for (int j = 0; j < gruppedTypes.Count; j++)
                    {
                        // Only the first matching group takes the item, because the loop stops
                        // with break once it has added it; a group key is never changed after it
                        // is created.
                        HistoryItem groupedItem = gruppedTypes.Keys.ToList()[j];

                        // IsTrigger is compared with the document's Trigger and not with the item,
                        // so every item of one document agrees on it; IsOnTagChanged and
                        // IsTimeFrequency are compared with values derived from SaveMode, the same
                        // way the new group key sets them.
                        if (groupedItem.NeverDeleteHistory != item.NeverDeleteHistory
                            || groupedItem.DaysToKeep != item.DaysToKeep
                            || groupedItem.SaveMode != item.SaveMode
                            || groupedItem.IsOnTagChanged != (item.SaveMode == HistorySaveMode.OnTagChange)
                            || groupedItem.IsTimeFrequency != (item.SaveMode == HistorySaveMode.TimeFrequency)
                            || groupedItem.IsTrigger != !string.IsNullOrEmpty(doc.Trigger)
                            || groupedItem.SaveTrigger != item.SaveTrigger)
                            continue;

                        // TimeFrequency only counts when the item saves by time frequency; items
                        // with any other save mode group together whatever frequency they carry.
                        // The key holds the frequency as normalized below, so the item's is too.
                        if (item.SaveMode == HistorySaveMode.TimeFrequency && groupedItem.TimeFrequency != NormalizeFrequency(item.TimeFrequency))
                            continue;

                        if (groupedItem.HistoryType != item.HistoryType
                            || groupedItem.DatabaseConnection != item.DatabaseConnection)
                            continue;

                        var gruppedItemList = new List<HistoryItem>();
                        if (gruppedTypes.TryGetValue(groupedItem, out gruppedItemList))
                        {
                            gruppedItemList.Add(item);
                            gruppedTypes[groupedItem] = gruppedItemList;
                            grouped = true;

                            break;
                        }
                    }

                    if (grouped)
                        continue;

                    var newGroupItem = new HistoryItem
                    {
                        NeverDeleteHistory = item.NeverDeleteHistory,
                        DaysToKeep = item.DaysToKeep,
                        SaveMode = item.SaveMode,
                        IsOnTagChanged = item.SaveMode == HistorySaveMode.OnTagChange,
                        IsTimeFrequency = item.SaveMode == HistorySaveMode.TimeFrequency,
                        IsTrigger = !string.IsNullOrEmpty(doc.Trigger),
                        SaveTrigger = item.SaveTrigger,
                        TimeFrequency = NormalizeFrequency(item.TimeFrequency),
                        HistoryType = item.HistoryType,
                        DatabaseConnection = item.DatabaseConnection
                    };

                    // The key is a new HistoryItem and not the item itself, so lookups by
                    // reference only find it through the Keys list above.
                    gruppedTypes.Add(newGroupItem, new List<HistoryItem> { item });
                }

                int i = 0;

                foreach (HistoryItem item in gruppedTypes.Keys)
                {
                    var items = new List<HistoryItem>();
                    if (!gruppedTypes.TryGetValue(item, out items))
                        continue;

                    i++;

                    var currDoc = new HistoryDocument
                    {
                        Path = doc.Path.Replace(".hist", " " + i.ToString().PadLeft(3, '0') + ".hist"),
                        Enable = doc.Enable,
                        Trigger = doc.Trigger,
                        DefaultItem = item
                    };
                    currDoc.SetItems(items);
                    currDoc.CreateAndSave();
                }

                // The original file is deleted only after every split document has been saved; if
                // a save throws, the original is still there.
                if (File.Exists(doc.Path))
                    File.Delete(doc.Path);
            }
        }

        /// <summary>
        /// Updates the connection items
        /// </summary>
        public void UpdateConnectionItems()
        {
            foreach (HistoryDocument doc in LoadAllDocuments())
            {
                bool changedDoc = false;

                // A document without a DefaultItem only has its items checked.
                if (doc.DefaultItem != null
                    && !string.IsNullOrEmpty(doc.DefaultItem.DatabaseConnection)
                    && !ProjectSettingsHandler.DataBaseConnections.Keys.Contains(doc.DefaultItem.DatabaseConnection))
                {
                    // A connection name that is no longer in the project settings is cleared, not
                    // removed; an empty name is then skipped.
                    doc.DefaultItem.DatabaseConnection = string.Empty;
                    changedDoc = true;
                }

                foreach (HistoryItem item in doc.Items)
                {
                    if (string.IsNullOrEmpty(item.DatabaseConnection))
                        continue;

                    if (!ProjectSettingsHandler.DataBaseConnections.Keys.Contains(item.DatabaseConnection))
                    {
                        item.DatabaseConnection = string.Empty;
                        changedDoc = true;
                    }
                }

                // Only changed documents are written back, which keeps untouched files as they
                // were.
                if (changedDoc)
                    doc.Save();
            }
        }

        /// <summary>
        /// Renames the connection items
        /// </summary>
        /// <param name="oldItemName">The old itemname</param>
        /// <param name="newItemName">The new item name</param>
        public void RenameConnectionItem(string oldItemName, string newItemName)
        {
            // Nothing is renamed unless the new name already exists as a connection, so the
            // connection must be renamed in the settings first.
            if (!ProjectSettingsHandler.DataBaseConnections.Keys.Contains(newItemName))
                return;

            foreach (HistoryDocument doc in LoadAllDocuments())
            {
                bool changedDoc = false;
                // The DefaultItem's connection is renamed along with the items.
                if (doc.DefaultItem != null && oldItemName.Equals(doc.DefaultItem.DatabaseConnection))
                {
                    doc.DefaultItem.DatabaseConnection = newItemName;
                    changedDoc = true;
                }
                foreach (HistoryItem item in doc.Items)
                {
                    if (string.IsNullOrEmpty(item.DatabaseConnection))
                        continue;

                    if (item.DatabaseConnection.Equals(oldItemName))
                    {
                        item.DatabaseConnection = newItemName;
                        changedDoc = true;
                    }
                }

                if (changedDoc)
                    doc.Save();
            }
        }

        /// <summary>
        /// A frequency starting with "@" or parsing as a positive number is kept; any other text
        /// becomes "60".
        /// </summary>
        private static string NormalizeFrequency(string timeFrequency)
        {
            int.TryParse(timeFrequency, out int frequency);
            return timeFrequency.StartsWith("@") || frequency > 0 ? timeFrequency : "60";
        }

        /// <summary>
        /// Upgrades the history editor to the current version
        /// </summary>
        public override void UpgradeVersion()
        {
            base.UpgradeVersion();

            try
            {
                // The two steps run in order; a project older than 0.9 meets both conditions and
                // so is built twice, the second time also being saved.
                if (Version.CompareVersion("0.9") < 0)
                {
                    IList<IDocument> docs = LoadAllDocuments();

                    if (docs != null && docs.Count > 0)
                    {
                        foreach (IDocument document in docs)
                        {
                            // The migration notice goes out before each build, so it is raised
                            // even if that build then throws.
                            OnUpdateMigratingDocument(document.FullNameDocument);
                            document.BuildDll(false);
                        }
                    }
                }
            }
            catch(Exception ex)
            { throw; }

            try
            {
                if (Version.CompareVersion("0.11") < 0)
                {
                    IList<IDocument> docs = LoadAllDocuments();

                    if (docs != null && docs.Count > 0)
                    {
                        foreach (IDocument document in docs)
                        {
                            document.BuildDll(false);
                            document.Save();
                        }
                    }
                }
            }
            catch (Exception ex)
            { throw; }
        }
    }
}
