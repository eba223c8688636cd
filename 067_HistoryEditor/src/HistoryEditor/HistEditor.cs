/*
 * Plugs history documents into the editor framework and migrates stored documents between
 * versions. It supplies the documents' file extension, storage folder, icons and place in the
 * logical tree. UpgradeVersion rebuilds document DLLs depending on how the configured version
 * compares with "0.9" and "0.11". UpdateOldDocuments splits each document whose items differ from
 * its default item into numbered documents, one per group of equal settings, then deletes the
 * source file. UpdateConnectionItems and RenameConnectionItem keep item connection names in line
 * with the project settings and save only the documents they change.
 */
using System;
using ConfigSuite;
using System.Collections.Generic;
using WPFHelpers;
using ConfigSuite.Internationalization;
using Editors;
using System.IO;
using System.Windows.Media.Imaging;
using ConfigSuite.ProjectSettings;
using System.Windows;
using System.Linq;
using System.Diagnostics;
using System.Reflection;

namespace HistoryEditor
{
    public class HistEditor : AbstractEditor
    {
        /// <summary>
        /// Document and view creation are delegated to the two factories handed to the base
        /// constructor.
        /// </summary>
        public HistEditor() : base(new HistoryDocumentFactory(), new HistoryViewFactory())
        {
        }

        /// <summary>
        /// Document and editor icons load the same packed resource from the HistoryEditor assembly;
        /// the Uri properties give its location for callers that need one rather than an image.
        /// </summary>
        public override object DocumentIcon => Res.LoadBmpPackedImage(@"\Icons\History.ico", "HistoryEditor");
        public override string Name => global::ConfigSuite.Internationalization.StringTable.DisplayName_HistoryDocument;
        /// <summary>
        /// UpdateOldDocuments builds split file names by replacing the literal ".hist", so a change
        /// here has to be carried over there.
        /// </summary>
        public override string Extention => "hist";
        public override string DocDirectory => "History";
        public override System.Uri DocumentIconUri
        { get { return Res.GetBmpPackedImageUri(@"\Icons\History.ico", "HistoryEditor"); } }
        public override object EditorIcon => Res.LoadBmpPackedImage(@"\Icons\History.ico", "HistoryEditor");
        public override Uri EditorIconUri => Res.GetBmpPackedImageUri(@"\Icons\History.ico", "HistoryEditor");
        public override bool IncludeInLogicalTree => true;
        public override ELogicalTreeOrder getLogicalTreeOrder => ELogicalTreeOrder.First;

        public override bool IncludeDocsInLogicalTree => true;

        public override bool CheckVersion()
        {
            // The version is read from the file on disk through FileVersionInfo, not from assembly
            // attributes, and the method returns true only when CompareVersion gives a negative
            // result for it.
            FileInfo fi = new FileInfo(Assembly.GetExecutingAssembly().Location);
            var fvi = FileVersionInfo.GetVersionInfo(fi.FullName);
            return ConfigSuite.Configuration.Version.CompareVersion(fvi.FileVersion) < 0;
        }
        public override void UpgradeVersion()
        {
            // The base upgrade runs before either document migration.
            base.UpgradeVersion();
            try
            {
                // Both thresholds are checked independently, so a configuration that meets both
                // has its documents loaded and rebuilt twice.
                if (ConfigSuite.Configuration.Version.CompareVersion("0.9") < 0)
                {
                    IList<IDocument> documents = LoadAllDocuments();
                    if (documents != null)
                        if (documents.Count > 0)
                            foreach (IDocument d in documents)
                            {
                                // Progress is reported per document before its DLL is built; the
                                // second block reports nothing.
                                this.OnUpdateMigratingDocument(d.FullNameDocument);
                                d.BuildDll(false);
                            }
                }
            }
            catch
            {
                throw;
            }
            try
            {
                if (ConfigSuite.Configuration.Version.CompareVersion("0.11") < 0)
                {
                    IList<IDocument> documents = LoadAllDocuments();
                    if (documents != null)
                        if (documents.Count > 0)
                            foreach (IDocument d in documents)
                            {
                                d.BuildDll(false);
                                // Unlike the first block, each rebuilt document is also saved
                                // here.
                                d.Save();
                            }
                }
            }
            catch
            {
                throw;
            }
        }
        public void UpdateOldDocuments()
        {
            //Der Nutzer könnte mehrere Connection Strings benutzen. Dies wird vorgesehen
            Dictionary<HistoryItem, List<HistoryItem>> dictItems;
            HistoryItem newHistoryItem;
            // The foreach cast requires every loaded document to be a HistoryDocument.
            foreach (HistoryDocument h in LoadAllDocuments())
            {
                bool created = false;
                if (h.DefaultItem != null)
                {
                    foreach (HistoryItem item in h.Items)
                    {
                        // Seven settings are compared with the default item here; SaveMode is not
                        // among them, though the grouping below uses it.
                        if (h.DefaultItem.NeverDeleteHistory != item.NeverDeleteHistory || h.DefaultItem.DaysToKeep != item.DaysToKeep || h.DefaultItem.IsTrigger != item.IsTrigger
                            || h.DefaultItem.SaveTrigger != item.SaveTrigger || h.DefaultItem.TimeFrequency != item.TimeFrequency
                            || h.DefaultItem.HistoryType != item.HistoryType || h.DefaultItem.DatabaseConnection != item.DatabaseConnection)
                            created = true;
                    }
                }
                else
                    created = true;

                // A document with a default item but no items is skipped. One without a default
                // item is always split; if it also has no items, no new document is written but
                // its file is still deleted.
                if (!created)
                    continue;

                // Grouping starts fresh for each document.
                dictItems = new Dictionary<HistoryItem, List<HistoryItem>>();
                foreach (HistoryItem item in h.Items)
                {
                    bool found = false;
                    if (dictItems.Count > 0)
                    {
                        for (int i = 0; i < dictItems.Count; i++)
                        {
                            HistoryItem key = dictItems.Keys.ToList()[i];
                            // A key's IsTrigger always comes from the document's trigger, so
                            // within one document that test always holds. TimeFrequency decides
                            // only for time-frequency items, so items with other save modes group
                            // regardless of frequency. Example: two on-tag-change items with equal
                            // retention and connection share a key, and a time-frequency item with
                            // frequency "abc" gets its own key with "60".
                            if (key.NeverDeleteHistory == item.NeverDeleteHistory && key.DaysToKeep == item.DaysToKeep && key.SaveMode == item.SaveMode
                                && key.IsOnTagChanged == (item.SaveMode == HistorySaveMode.OnTagChange) && key.IsTimeFrequency == (item.SaveMode == HistorySaveMode.TimeFrequency)
                                && key.IsTrigger == !String.IsNullOrEmpty(h.Trigger) && key.SaveTrigger == item.SaveTrigger
                                && (item.SaveMode != HistorySaveMode.TimeFrequency || key.TimeFrequency == NormalizeFrequency(item.TimeFrequency))
                                && key.HistoryType == item.HistoryType && key.DatabaseConnection == item.DatabaseConnection)
                            {
                                List<HistoryItem> groupItems;
                                // The key comes from dictItems.Keys, so the list is found; it is
                                // extended in place and the break keeps each item in the first
                                // matching group.
                                if (dictItems.TryGetValue(key, out groupItems))
                                {
                                    groupItems.Add(item);
                                    dictItems[key] = groupItems;
                                    found = true;
                                    break;
                                }
                            }
                        }
                    }
                    if (!found)
                    {
                        // The first item with unseen settings becomes the template for a new key,
                        // a fresh HistoryItem rather than the item itself, with its flags derived
                        // from SaveMode and its frequency normalized.
                        newHistoryItem = new HistoryItem();
                        newHistoryItem.NeverDeleteHistory = item.NeverDeleteHistory;
                        newHistoryItem.DaysToKeep = item.DaysToKeep;
                        newHistoryItem.SaveMode = item.SaveMode;
                        newHistoryItem.IsOnTagChanged = item.SaveMode == HistorySaveMode.OnTagChange;
                        newHistoryItem.IsTimeFrequency = item.SaveMode == HistorySaveMode.TimeFrequency;
                        newHistoryItem.IsTrigger = !String.IsNullOrEmpty(h.Trigger);
                        newHistoryItem.SaveTrigger = item.SaveTrigger;
                        newHistoryItem.TimeFrequency = NormalizeFrequency(item.TimeFrequency);
                        newHistoryItem.HistoryType = item.HistoryType;
                        newHistoryItem.DatabaseConnection = item.DatabaseConnection;
                        dictItems.Add(newHistoryItem, new List<HistoryItem>() { item });
                    }
                }

                // Numbering restarts at 1 for each source document and follows the dictionary's
                // enumeration order.
                int counter = 0;
                foreach (HistoryItem key in dictItems.Keys)
                {
                    List<HistoryItem> keyItems;
                    if (!dictItems.TryGetValue(key, out keyItems))
                        continue;
                    counter++;
                    HistoryDocument hN = new HistoryDocument();
                    // Example: "Plant.hist" with two groups gives "Plant 001.hist" and "Plant
                    // 002.hist"; PadLeft only widens, so group 1000 becomes "1000".
                    hN.Path = h.Path.Replace(".hist", " " + counter.ToString().PadLeft(3, '0') + ".hist");
                    hN.Enable = h.Enable;
                    hN.Trigger = h.Trigger;
                    // The group's key becomes the new document's default item, and Enable and
                    // Trigger are copied from the source.
                    hN.DefaultItem = key;
                    hN.SetItems(keyItems);
                    hN.CreateAndSave();
                }
                // Deletion follows the saving of every group, so an exception from CreateAndSave
                // leaves the source file in place.
                if (File.Exists(h.Path))
                {
                    File.Delete(h.Path);
                }
            }
        }
        /// <summary>
        /// Clears any connection name, on the default item or on any item, that the project
        /// settings no longer define. A document is saved only when something changed. A document
        /// with no default item only has its items checked.
        /// </summary>
        public void UpdateConnectionItems()
        {
            foreach (HistoryDocument h in LoadAllDocuments())
            {
                bool isChanged = false;
                if (h.DefaultItem != null && !string.IsNullOrEmpty(h.DefaultItem.DatabaseConnection))
                {
                    if (!ProjectSettingsHandler.DataBaseConnections.Keys.Contains(h.DefaultItem.DatabaseConnection))
                    {
                        // The connection is cleared to an empty string, which the IsNullOrEmpty
                        // checks treat like null.
                        h.DefaultItem.DatabaseConnection = "";
                        isChanged = true;
                    }
                }
                foreach (HistoryItem hItem in h.Items)
                {
                    // Items with no connection are neither checked nor able to mark the document
                    // changed.
                    if (string.IsNullOrEmpty(hItem.DatabaseConnection))
                        continue;
                    if (!ProjectSettingsHandler.DataBaseConnections.Keys.Contains(hItem.DatabaseConnection))
                    {
                        hItem.DatabaseConnection = "";
                        isChanged = true;
                    }
                }
                if (isChanged)
                    h.Save();

            }
        }
        /// <summary>
        /// Only an item whose connection equals oldItemName exactly (ordinal, case-sensitive) is
        /// renamed. The rename happens only if newItemName already exists in the project settings,
        /// so the new connection must be added before this is called. The default item is
        /// renamed the same way.
        /// </summary>
        public void RenameConnectionItem(string oldItemName, string newItemName)
        {
            // With an unknown target name, no document is loaded or saved.
            if (!ProjectSettingsHandler.DataBaseConnections.Keys.Contains(newItemName))
                return;

            foreach (HistoryDocument h in LoadAllDocuments())
            {
                bool isChanged = false;
                // The IsNullOrEmpty guard keeps Equals from being called on a null connection; as
                // a result, a null or empty oldItemName matches nothing.
                if (h.DefaultItem != null && !string.IsNullOrEmpty(h.DefaultItem.DatabaseConnection)
                    && h.DefaultItem.DatabaseConnection.Equals(oldItemName))
                {
                    h.DefaultItem.DatabaseConnection = newItemName;
                    isChanged = true;
                }
                foreach (HistoryItem hItem in h.Items)
                {
                    // Same guard as for the default item, applied to each item.
                    if (string.IsNullOrEmpty(hItem.DatabaseConnection))
                        continue;
                    if (hItem.DatabaseConnection.Equals(oldItemName))
                    {
                        hItem.DatabaseConnection = newItemName;
                        isChanged = true;
                    }
                }
                if (isChanged)
                    h.Save();
            }
        }

        /// <summary>
        /// Values starting with "@" are kept as they are, and positive integers are kept too;
        /// anything else, where a failed parse leaves frequency at 0, becomes "60". Examples: "15"
        /// stays "15", while "0", "-5" and "" all become "60". Expects a non-null string, since
        /// StartsWith is called on it.
        /// </summary>
        private static string NormalizeFrequency(string timeFrequency)
        {
            int frequency;
            int.TryParse(timeFrequency, out frequency);
            return timeFrequency.StartsWith("@") ? timeFrequency : frequency > 0 ? timeFrequency : "60";
        }
    }
}
