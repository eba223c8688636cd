/*
 * Records edits made in the history view as mementos in an undo history, and runs undo and redo
 * through that history. Each Apply method builds a memento from a position in itemList and a
 * current value, then hands it to RecordMemento. The first five take the DefaultItem's position
 * and a value from the passed item. The rest take a control's position and a value from the
 * document. RemoveHistory deletes grid rows inside one compound step and records one insert
 * memento per removed row, then clears untagged items, revalidates and refreshes the view.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using System.Collections;
using System.Collections.Generic;

using Memento;
using Editors;
using WPFHelpers;
using WPFHelpers.Controls;
using Editors.Controls;
using System.Windows.Controls.Primitives;

using HistoryTypeMementos;
using DatabaseConnectionMementos;
using SaveTsFormattedMementos;
using TsFormatTypeIndexMementos;
using TsFormatIndexMementos;
using TagNameMementos;
using ComboSelectionMementos;
using TextBoxHistory;
using CheckBoxHistory;

namespace HistoryEditor {
    public partial class HistoryView : ScrollViewer {
        #region Properties
        #region Undo / Redo Helpers
        public int UndoCount {
            get { return undoHistory.UndoCount; }
        }

        public int RedoCount {
            get { return undoHistory.RedoCount; }
        }
        #endregion
        #endregion

        #region UI events
        internal void ApplyHistoryType(HistoryItem c) {
            // The key is the default item's position in itemList, not a control's, so all five
            // item-based mementos share this one key.
            HistoryTypeMemento oMemento = new HistoryTypeMemento(itemList.IndexOf(document.DefaultItem), c.HistoryType);
            RecordMemento(oMemento);
        }

        internal void ApplyDatabaseConnection(HistoryItem c) {
            DatabaseConnectionMemento oMemento = new DatabaseConnectionMemento(itemList.IndexOf(document.DefaultItem), c.DatabaseConnection);
            RecordMemento(oMemento);
        }

        private void ApplySaveTsFormatted(HistoryItem c) {
            SaveTsFormattedMemento oMemento = new SaveTsFormattedMemento(itemList.IndexOf(document.DefaultItem), c.SaveTsFormatted);
            RecordMemento(oMemento);
        }

        private void ApplyTimestampFormatType(HistoryItem c) {
            TsFormatTypeIndexMemento oMemento = new TsFormatTypeIndexMemento(itemList.IndexOf(document.DefaultItem), c.TsFormatTypeIndex);
            RecordMemento(oMemento);
        }

        private void ApplyTimestampFormat(HistoryItem c) {
            TsFormatIndexMemento oMemento = new TsFormatIndexMemento(itemList.IndexOf(document.DefaultItem), c.TsFormatIndex);
            RecordMemento(oMemento);
        }

        private void ApplyTagPickerTrigger() {
            TagNameMemento oMemento = new TagNameMemento(itemList.IndexOf(m_oTagPickerTrigger), document.Trigger);
            RecordMemento(oMemento);
        }

        private void ApplyTableType() {
            ComboSelectionMemento oMemento = new ComboSelectionMemento(itemList.IndexOf(cbTableType), document.TableType);
            RecordMemento(oMemento);
        }

        internal void ApplyTableName() {
            TextBoxValueMemento oMemento = new TextBoxValueMemento(itemList.IndexOf(ptbTableName), document.TableName);
            RecordMemento(oMemento);
        }

        internal void ApplyStoreQuality() {
            CheckBoxStateMemento oMemento = new CheckBoxStateMemento(itemList.IndexOf(ckbStoreQuality), document.StoreQuality);
            RecordMemento(oMemento);
        }

        /// <summary>
        /// With a selection, each selected row found in HistoryItems is removed. Without one, only
        /// the row at Items.Count - 2 is removed: with 5 rows that is index 3, and with one row or
        /// none nothing is.
        /// </summary>
        private void RemoveHistory() {
            bool bFound = false;

            if(dgHistoryItems != null) {
                undoHistory.BeginCompoundDo();
                List<int> lstIndices = new List<int>();

                if(dgHistoryItems.SelectedItems != null && dgHistoryItems.SelectedItems.Count != 0) {
                    IList lstSelectedItems = dgHistoryItems.SelectedItems;

                    for(int i = 0; i < lstSelectedItems.Count; i++) {
                        HistoryItem oItem = lstSelectedItems[i] as HistoryItem;
                        int iSelIndex = HistoryItems.IndexOf(oItem);
                        if(iSelIndex >= 0) {
                            lstIndices.Add(iSelIndex);
                        }
                    }
                } else {
                    int itemCount = dgHistoryItems.Items.Count;
                    if(itemCount > 1) {
                        lstIndices.Add(itemCount - 2);
                    }
                }
                // Sorting then reversing yields descending indices, so removing a higher row first
                // leaves lower indices valid. For example, {4, 1} removes 4 and then 1, whereas
                // ascending order would shift row 4 to 3 before it is removed.
                lstIndices.Sort();
                lstIndices.Reverse();

                using(List<int>.Enumerator ienum = lstIndices.GetEnumerator()) {
                    int iIndex;
                    while(ienum.MoveNext()) {
                        iIndex = ienum.Current;
                        HistoryItem oItem = HistoryItems[iIndex];
                        // idx is the first position of the row found by IndexOf, taken before
                        // RemoveAt, and is stored in the memento along with the grid's key and the
                        // row itself.
                        int idx = HistoryItems.IndexOf(oItem);
                        HistoryItems.RemoveAt(iIndex);

                        undoHistory.Do(new InsertItemMementos.InsertItemMemento(itemList.IndexOf(dgHistoryItems), idx, oItem));
                        bFound = true;
                    }
                }
                // The compound step is closed even when no index was collected.
                undoHistory.EndCompoundDo();
                // Any exception from Refresh is swallowed, so the dirty marking and cleanup below
                // still run.
                try {
                    dgHistoryItems.Items.Refresh();
                } catch { }

                // Only a removal of at least one row marks the document dirty and sets
                // CheckTablesOnStart on the default item.
                if(bFound) {
                    if(Document.DefaultItem != null) {
                        Document.DefaultItem.CheckTablesOnStart = true;
                    }
                    Document.IsDirty = true;
                }

                // These three calls run whether or not anything was removed.
                RemoveFilteredItems();
                ValidateItems(null);
                RefreshHistoryView();
            }
        }
        #endregion

        #region Undo / Redo
        public void Undo() {
            if(undoHistory.CanUndo) {
                undoHistory.Undo();

                // Undo sets IsDirty and then passes the document to undoHistory.ClearIsDirty,
                // whereas Redo only sets the flag.
                document.IsDirty = true;
                undoHistory.ClearIsDirty(document);

                ValidateItems(null);
            }
        }

        public void Redo() {
            if(undoHistory.CanRedo) {
                undoHistory.Redo();

                document.IsDirty = true;

                ValidateItems(null);
            }
        }
        #endregion

        /// <summary>
        /// Untagged items are found by HasNoTag. They are removed without any memento, so undo does
        /// not bring them back.
        /// </summary>
        private void RemoveFilteredItems() {
            if(historyItems != null) {
                // ToList copies the matches first, so historyItems is not changed while the Where
                // query is still reading it.
                List<HistoryItem> lstRemove = historyItems.Where(HasNoTag).ToList();
                foreach(HistoryItem oCur in lstRemove) {
                    historyItems.Remove(oCur);
                }
            }
        }
    }
}
