/*
 * Handles the history editor's menu commands and save flow, and checks this document against the
 * other history documents. MenuCommand routes each command by its name; the three save commands
 * end any open cell edit, run a save check while a progress popup may show, then save and clear
 * undo history. GetTagsForItems resolves item tag names to ITag objects, which HasMatchingTags
 * uses to find tags shared with other documents. HasDuplicateDocument compares table names of
 * single-table documents.
 */
using Kernel;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using Editors;
using ConfigSuite;
using WPFHelpers.Dialogs;
using Kernel.Tag;
using System.Collections;
using Memento;
using WPFHelpers;
using System.IO.Compression;

namespace HistoryEditor
{
    /// <summary>
    /// Interaction logic for HistoryView.xaml
    /// </summary>
    public partial class HistoryView : ScrollViewer, IComponentConnector, IStyleConnector
    {
        private void CommitCurrentCellEdit()
        {
            // The isCellEditing flag is cleared even when no current item or cell is found, so a
            // later call does nothing until a new edit sets it again.
            if (isCellEditing)
            {
                if (dgHistoryItems != null && dgHistoryItems.CurrentItem != null)
                {
                    // The cell is located by the current item's row index and the current column's
                    // display index, and leaving edit mode ends the edit.
                    var cell = DataGridHelper.GetCell(this.dgHistoryItems,
                        dgHistoryItems.Items.IndexOf(dgHistoryItems.CurrentItem as HistoryItem), dgHistoryItems.CurrentColumn.DisplayIndex);
                    if (cell != null) cell.IsEditing = false;
                }
                isCellEditing = false;
            }
            
        }

        public void MenuCommand(string cmd)
        {
            // After any command, known or not, filtered items are removed and the items are
            // validated again.
            switch (cmd)
            {
                case nameof(InsertHistory):
                    InsertHistory();
                    break;
                case nameof(RemoveHistory):
                    RemoveHistory();
                    break;
                case "ExportHistory":
                    ExportHistory();
                    break;
                case "ImportHistory":
                    ImportHistory();
                    break;
                case nameof(Undo):
                    this.Undo();
                    break;
                case nameof(Redo): 
                    this.Redo();
                    break;
                case "Save":
                case "SaveAll":
                case "SaveAs":
                    // Save, SaveAll and SaveAs share one path; only the check differs, with
                    // CanSaveAs for SaveAs and CanSave for the other two.
                    SaveWithProgress();
                    // Ends any open cell edit before the check runs, so the check and the save
                    // read the grid's current values.
                    UpdateData();
                    bool canSave = cmd == "SaveAs" ? CanSaveAs() : CanSave();
                    // The popup is closed after the save check and before document.Save runs.
                    UpdateProgressPopup();
                    if (canSave)
                    {
                        document.Save(HistoryItems);
                        if (document.DefaultItem != null)
                            formatIndex = document.DefaultItem.TsFormatIndex;
                        // The dock is notified only when this view sits directly in a Grid whose
                        // parent is a HistoryDock.
                        if ((Parent is Grid g) && (g.Parent is DockableContent.HistoryDock dock))
                            dock.onSaved(this, new EventArgs());
                        // After a save, undo history is cleared, so Undo cannot step back past the
                        // saved state.
                        undoHistory.Clear();
                    }
                    break;
            }
            RemoveFilteredItems();
            ValidateItems(null);
        }

        private void SaveWithProgress()
        {
            // A popup appears only for more than 100 items, so 101 items show it and 100 do not;
            // UpdateProgressPopup uses the same limit, so it closes only a popup that was started
            // here.
            if (HistoryItems.Count > 100)
                ProgressBarPopup.Start(ConfigSuite.Internationalization.StringTable.OpenDocEngPasswordDlg_SavingDocMsg, 0, 0, true);
        }

        private void UpdateProgressPopup()
        {
            if (HistoryItems != null && HistoryItems.Count > 100)
                ProgressBarPopup.Close();
        }

        private bool IsDirty
        {
            get { return hasTagErrors; }
        }

        /// <summary>
        /// Get all ITag objects.
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        private List<ITag> GetTagsForItems(List<HistoryItem> items)
        {
            List<ITag> tags = new List<ITag>();

            if (items != null)
            {
                foreach (HistoryItem item in items)
                {
                    // Items with no tag name add nothing. A name is parsed with a leading "@",
                    // only the first parsed element is used, and it is looked up only if it parsed
                    // without error.
                    if (string.IsNullOrEmpty(item.TagName))
                        continue;   // all good, just skip
                    // if error. let it be not found
                    var enumerator = new GeneralTagEnumerator("@" + item.TagName);
                    ITypeString tagRef = null;
                    if (enumerator.MoveNext())
                        if (enumerator.Current.ErrorCode.Key == EnumTagStringErrors.NoError)
                            tagRef = enumerator.FindTag(enumerator.Current);
                    // Only a single tag, a vector or a tag manager adds tags to the list; anything
                    // else, including a failed lookup, adds none.
                    if (tagRef is ITag)
                        TagManager.GetAllITags(tagRef, tags);
                    else if (tagRef is AbstractVector)
                        TagManager.GetAllITags(tagRef, tags);
                    else if (tagRef is TagManager)
                        TagManager.GetAllITags(tagRef, tags);
                    enumerator.Dispose();
                }
            }
            return tags;
        }

        /// <summary>
        /// True when another single-table history document uses the same table name.
        /// </summary>
        private bool HasDuplicateDocument
        {
            get
            {
                string tableName;
                // Returns false when there is no document, it is not single-table, it has no
                // default item, or its table name is blank.
                if (Document is null)
                    return false;
                if (!Document.IsSingleTable || Document.DefaultItem == null)
                    return false;
                if (string.IsNullOrWhiteSpace(Document.TableName))
                    return false;
                tableName = Document.TableName.Trim();

                foreach (IDocument document in (new HistEditor()).LoadAllDocuments())
                {
                    if (document == null || document.FullName == Document.FullName)
                        continue;
                    // Table names are trimmed and compared case-insensitively, so " Trends "
                    // matches "trends". The document itself is skipped by its full name.
                    if (document is HistoryDocument historyDocument && historyDocument.IsSingleTable &&
                        historyDocument.TableName?.Trim().Equals(tableName, StringComparison.InvariantCultureIgnoreCase) == true)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// True when a tag of this document is also used by another history document.
        /// </summary>
        private bool HasMatchingTags
        {
            get
            {
                // Every access loads all documents, then gathers the tags of every other history
                // document.
                IList<IDocument> docs = (new HistEditor()).LoadAllDocuments();
                var tags = new List<ITag>();
                foreach (var doc in docs)
                {
                    if (doc == null || doc.FullName == Document.FullName)
                        continue;
                    if (doc is HistoryDocument historyDocument)
                    {
                        tags.AddRange(GetTagsForItems(historyDocument.Items));
                    }
                }

                var tagsDoc = GetTagsForItems(historyItems.ToList());
                foreach (var tag in tagsDoc)
                {
                    // List.Contains compares with Equals, and the first shared tag returns true.
                    if (tags.Contains(tag))
                        return true;    // yes we have at least one
                }
                return false;
            }
        }

        public void UpdateData()
        {
            CommitCurrentCellEdit();
            // Keyboard focus moves to the view after the edit is committed.
            Keyboard.Focus(this);
        }
    }
}
