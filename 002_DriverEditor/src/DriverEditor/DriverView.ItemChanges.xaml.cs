using ConfigSuite;
using ConfigSuite.Internationalization;
using Editors;
using Kernel.Helpers;
using Kernel.Helpers.Drivers;
using Memento;
using TagAddUndo;
using WPFHelpers;
using WPFHelpers.Collections;
using WPFHelpers.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ProjectSettingsHandler = ConfigSuite.ProjectSettings.ProjectSettingsHandler;
using ICloneable = System.ICloneable;

namespace DriverEditor
{
    /// <summary>
    /// Interaction logic for DriverView.xaml
    /// </summary>
    public partial class DriverView : ScrollViewer, IView, ISelectable, IDisposable, ICommunicationView, INotifyPropertyChanged
    {
        #region Change Notification
        /// <summary>
        /// Creates a new item for the driver type, wires up its change handlers
        /// and adds it to the collection.
        /// </summary>
        /// <param name="addItem">True to track the new row index instead of storing an undo step</param>
        private void RefreshItems(bool addItem = false)
        {
            // Stays null for any document type other than the tag grid, which makes the method a
            // no-op for those types.
            IDriverItem item = null;

            switch (m_oDocument.Type)
            {
                case Kernel.Helpers.DriverTypes.Modbus:
                    {
                        item = new TagsGridDriverItem(driverItemName);
                        ((TagsGridDriverItem)item).DisabledValues = disabledColumnValues;
                    }
                    break;
            }

            if (item == null)
            {
                return;
            }

            // Handlers are registered before the row is added, so edits made right after insertion
            // are already observed.
            item.RegisterOnPropertyChanged(OnItemPropertyChanged);
            item.RegisterOnPropertyChanging(OnItemPropertyChanging);
            Items.Add(item);

            DataGridFix dataGrid = GetGrid();

            // Undo is recorded only for rows added on demand; the automatic blank row (addItem
            // true) gets no undo step and does not dirty the document.
            if (dataGrid != null && !addItem)
            {
                //
                // Store the add step in the undoRedo list.
                //
                undoRedoHistory.Do(new TagAddMemento(gridItems.IndexOf(dataGrid)));
            }

            if (addItem)
            {
                // Records the index of the blank row just appended, which is always the last
                // position after the add.
                rowIndexes.Add(Items.Count - 1);
                return;
            }

            //
            // Mark the document dirty.
            //
            m_oDocument.IsDirty = true;
        }

        /// <summary>
        /// Remove the rows at the specified indices.
        /// </summary>
        /// <param name="selectedIndices"></param>
        private void RemoveSelectedItems(List<int> selectedIndices, bool infoFromUser = false)
        {
            DataGridFix dataGrid = GetGrid();

            if (dataGrid != null)
            {
                //
                // If not a unit test, the removal is not already confirmed and nothing
                // is selected, show the notification with an informative message.
                //
                if (!infoFromUser && !ProjectSettingsHandler.IsUnitTest && dataGrid.SelectedCells.Count <= 0)
                {
                    MockHelper.Mock.notification.Show(StringTable.SelectAnItem);
                }
                else
                {
                    //
                    // Make sure the empty row for new entries exists.
                    //
                    PrepareNewItem();

                    //
                    // If the items are empty and there are selection indexes
                    // just return, or if only the last row in the table is selected.
                    // 
                    if ((Items.Count == 0 && selectedIndices.Count > 0) ||
                        selectedIndices.Count == 1 && selectedIndices.Contains(Items.Count - 1))
                    {
                        return;
                    }

                    //
                    // When infoFromUser is true the caller has already confirmed
                    // the removal.
                    //
                    MessageBoxResult buttonSelected = infoFromUser ? MessageBoxResult.Yes :
                        MockHelper.Mock.notification.Show(selectedIndices.Count == 1 ? StringTable.RecipeView_ConfirmRemoveOne_Text : StringTable.RecipeView_ConfirmRemove_Text, StringTable.Question, MessageBoxButton.YesNo, MessageBoxImage.Question);

                    if (buttonSelected == MessageBoxResult.Yes)
                    {
                        // The document is marked modified on any confirmed removal, even when the
                        // index list is empty.
                        m_oDocument.IsDirty = true;

                        if (selectedIndices.Count > 0)
                        {
                            List<IDriverItem> itemsToRemove = new List<IDriverItem>();

                            // Rows are resolved to items before any removal, so later removals
                            // cannot shift which rows the indices refer to.
                            foreach (var rowItemIndex in selectedIndices)
                            {
                                itemsToRemove.Add((IDriverItem)dataGrid.Items.GetItemAt(rowItemIndex));
                            }

                            // Remove these items (with undo).
                            RemoveItems(itemsToRemove, true, infoFromUser);
                        }
                    }

                    //
                    // Make sure the empty row for new entries exists again.
                    //
                    PrepareNewItem();
                }
            }
        }

        /// <summary>
        /// Collects the items of the selected cells and removes them.
        /// </summary>
        /// <param name="sender">The grid whose selected cells are used.</param>
        private void CollectCellItems(DataGrid sender)
        {
            DataGridFix dataGrid = GetGrid();

            if (dataGrid != null)
            {
                List<IDriverItem> itemsToRemove = new();

                foreach (var selectedCell in sender.SelectedCells)
                {
                    // Cells whose row has no generated container (for example, scrolled out of
                    // view under virtualization) are skipped.
                    DataGridRow dataGridRow = (DataGridRow)MockHelper.Mock.ContainerFromItem(dataGrid, selectedCell.Item);

                    if (dataGridRow == null)
                    {
                        continue;
                    }

                    if (dataGridRow.Item is IDriverItem driverItem)
                    {
                        // The first cell of a row adds its item; later cells of the same row are
                        // skipped.
                        if (!itemsToRemove.Contains(driverItem))
                        {
                            itemsToRemove.Add(driverItem);
                        }
                    }
                }

                RemoveItems(itemsToRemove, true);
            }
        }

        /// <summary>
        /// Remove items from the view
        /// </summary>
        /// <param name="items">The list of items to be removed.</param>
        private void RemoveItems(List<IDriverItem> items, bool addUndoCompound = true, bool infoFromUser = false)
        {
            DataGridFix dataGrid = GetGrid();

            if (dataGrid != null)
            {
                // A caller-confirmed removal opens no compound step here, so each removal is
                // stored as its own undo step.
                if (!(infoFromUser) && addUndoCompound)
                {
                    undoRedoHistory.BeginCompoundDo();
                }

                foreach (IDriverItem item in items)
                {
                    // The index is looked up again for every item because each RemoveAt shifts the
                    // rows after it.
                    var index = FindItemIndex(dataGrid, item);

                    //
                    // Store Remove command in the undoRedo list.
                    //
                    if (addUndoCompound)
                    {
                        // A clone of the item is stored, so undo can re-add the row as it was
                        // before removal.
                        undoRedoHistory.Do(
                            new DriverAddition.AddDriverAction(gridItems.IndexOf(dataGrid), item.Clone() as IDriverItem));
                    }

                    driverItems.RemoveAt(index);
                }

                if (!(infoFromUser) && addUndoCompound)
                {
                    undoRedoHistory.EndCompoundDo();
                }
            }
        }

        /// <summary>
        /// Checks whether the item (or the last row when none is given) is empty
        /// and adds a new empty row when the last row is in use.
        /// </summary>
        /// <param name="item">The item to check; the last row when null.</param>
        /// <returns>True if the item is empty.</returns>
        private bool PrepareNewItem(IDriverItem item = null)
        {
            bool isEmpty = true, itemGiven = true;

            if (Items.Count == 0)
            {
                // With no rows at all, add the blank row without an undo step and report false, so
                // callers never treat a missing row as an empty one.
                RefreshItems(true);
                return false;
            }

            // Without an argument the last row is checked, and only in that case can a new blank
            // row be added.
            if (item == null)
            {
                item = Items[Items.Count - 1];
                itemGiven = false;
            }

            switch (m_oDocument.Type)
            {
                case Kernel.Helpers.DriverTypes.Modbus:
                    // For other document types the item stays counted as empty, so no new row is
                    // added.
                    if (!((TagsGridDriverItem)item).IsEmpty())
                    {
                        isEmpty = false;
                    }
                    break;
            }

            //
            // The last row is in use, add a new empty one.
            //
            if (!isEmpty && !itemGiven)
            {
                RefreshItems(true);
            }

            return isEmpty;
        }
        #endregion
    }
}
