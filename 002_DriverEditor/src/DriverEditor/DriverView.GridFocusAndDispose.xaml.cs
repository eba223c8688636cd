/*
 * Handles keyboard interaction on the driver tag grid and tears down the view's communication
 * state. Pressing Enter in a tag cell ends editing when the cell's TagPicker reports no error, and
 * focus changes record the current driver item and its row index via FindItemIndex.
 * DeleteTGCommunication detaches every item, pushes null updates for the listed tags, saves the
 * managers and records the removed items.
 */
using Editors;
using Editors.Controls;
using Kernel.Helpers;
using Kernel.Helpers.Drivers;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WPFHelpers.Collections;
using ConfigSuite;
using WPFHelpers.MockHelper;
using WPFHelpers.Controls;

namespace DriverEditor
{
    /// <summary>
    /// Interaction logic for DriverView.xaml
    /// </summary>
    public partial class DriverView : ScrollViewer, IView, ISelectable, IDisposable, ICommunicationView, INotifyPropertyChanged
    {
        /// <summary>
        /// Enter commits the cell edit only when the TagPicker inside the current cell reports no
        /// error, so an invalid tag name keeps the cell in edit mode.
        /// </summary>
        private void OnTagPickerKeyDown(object sender, KeyEventArgs e)
        {
            var gridStation = GetGrid();
            if (e.Key == Key.Enter && gridStation != null && gridStation.CurrentItem != null)
            {
                var driverTag = Mock.GetCell(gridStation, gridStation.Items.IndexOf(gridStation.CurrentItem), gridStation.CurrentColumn.DisplayIndex);
                if (driverTag != null)
                {
                    var contentGrid = driverTag.Content as ContentPresenter;
                    if (contentGrid == null) return;
                    var cmbTagNames = Mock.FindVisualChild<TagPicker>(contentGrid);
                    if (cmbTagNames != null && !cmbTagNames.TPHasError) driverTag.IsEditing = false;
                }
            }
        }

        public bool DeleteTGCommunication()
        {
            // All items are detached first, before the views are refreshed and the managers saved.
            foreach (var driverItem in Items) RemoveComm(driverItem);
            for (int i = 0; i < tagsToUpdateView.Count; i++)
            {
                ViewUpdater.OnUpdateView(tagsToUpdateView[i], null);
            }
            // Each Save runs under a lock on its own manager, so it cannot interleave with other
            // code that locks the same object.
            foreach (var manager in managersToSave) { lock (manager.Value) manager.Value.Save(); }

            // The RemovedItems list is replaced rather than appended to, and the method always
            // returns true.
            RemovedItems.Clear();
            RemovedItems.AddRange(driverItems);
            return true;
        }

        private void OnGridFocusChanged(object sender, KeyboardFocusChangedEventArgs e)
        {
            var gridStation = GetGrid();
            if (gridStation == null) return;

            selectedItem = gridStation.CurrentItem as IDriverItem;

            // If the current item is not an IDriverItem, null is passed and FindItemIndex falls
            // back to the current cell.
            var indexColumn = FindItemIndex(gridStation, gridStation.CurrentItem as IDriverItem);

            pendingCount = indexColumn;
        }

        /// <summary>
        /// Returns the row of driverItem, or of the current cell's item when driverItem is null, by
        /// reference comparison; e.g. items [a, b, c] and b give 1. Returns -1 when nothing
        /// matches, and any exception returns the value found so far.
        /// </summary>
        private int FindItemIndex(DataGrid dataGrid, IDriverItem driverItem = null)
        {
            var indexRow = -1;

            try
            {
                int index = 0;

                for (; index < dataGrid.Items.Count; index++)
                {
                    object item = null;
                    if (driverItem != null)
                        item = driverItem;
                    else
                    {
                        var currentCell = dataGrid.CurrentCell;
                        if (currentCell.Item != null) item = currentCell.Item;
                        else item = dataGrid.CurrentItem;
                    }
                    if (item == dataGrid.Items.GetItemAt(index)) { indexRow = index; break; }
                }

                // With no match and exactly one selected cell, the search is retried with that
                // cell's item.
                if (indexRow < 0 && dataGrid.SelectedCells.Count == 1)
                {
                    foreach (var driverTag in dataGrid.SelectedCells)
                    {
                        indexRow = FindItemIndex(dataGrid, driverTag.Item as IDriverItem);
                    }
                }

                return indexRow;
            }
            catch (Exception)
            {
                return indexRow;
            }
        }

        private DataGridFix GetGrid()
        {
            return gridTags;
        }

        #region IDisposable Support

        public void Dispose()
        {
            Dispose(true);
            // Suppresses finalization because disposal has already run.
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
