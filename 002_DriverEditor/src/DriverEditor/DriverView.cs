/*
 * Part of a WPF view for editing a driver document inside a dock window, keeping its data grid in
 * edit mode. Selecting a single cell starts editing it at once. When an edit ends on a driver item
 * whose tag picker shows an error, the commit is cancelled and the cell stays in editing. A mouse
 * handler brings the enclosing dock forward as the selected document. The isLoading flag
 * suppresses selection handling while an edit is being started.
 */
using AvalonDock;
using Editors;
using Editors.Controls;
using Kernel.Helpers.Drivers;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WPFHelpers;
using WPFHelpers.Collections;
using WPFHelpers.Controls;

namespace DriverEditor
{
    public partial class DriverView : ICommunicationView, INotifyPropertyChanged
    {
        private void OnCellEditEnding(object a, DataGridCellEditEndingEventArgs e)
        {
            DataGridFix grid = GetGrid();
            DataGridCell cell;
            if (grid == null)
                return;
            // The row index comes from the selectedItem field, not from e.Row, so the cell found
            // depends on that field matching the edited row.
            cell = WPFHelpers.MockHelper.Mock.GetCell(grid, grid.Items.IndexOf(selectedItem), e.Column.DisplayIndex);
            if (cell == null)
                return;
            var t = cell.Content as ContentPresenter;
            var picker = WPFHelper.FindVisualChild<TagPicker>(t);
            if (e.Row.Item is IDriverItem)
            {
                if (picker != null && !string.IsNullOrEmpty(picker.ErrorMessage))
                {
                    // Cancelling while forcing IsEditing back on keeps the invalid value in place,
                    // and ApplyTemplate plus UpdateLayout refresh the presenter's visuals.
                    cell.IsEditing = true;
                    t.ApplyTemplate();
                    t.UpdateLayout();
                    e.Cancel = true;
                }
            }
        }

        private void ActivateParentDock(object a, MouseButtonEventArgs e)
        {
            // The view may sit directly in a DriverDock or in a Grid inside one; any other parent
            // yields null and the click does nothing.
            var dock = this.Parent is Grid ? ((this.Parent as Grid).Parent as DockableWindows.DriverDock) : (this.Parent as DockableWindows.DriverDock);
            if (dock != null)
            {
                dock.Activate();
                dock.Manager.SelectDocument(dock);
                if (docPropertiesCallback != null)
                {
                    docPropertiesCallback();
                }
            }
        }

        #region Implementation of IView

        public FrameworkElement Container
        {
            get
            {
                return this;
            }
        }

        public IDocument Document
        {
            get
            {
                return m_oDocument;
            }
            set
            {
                // The as cast means a document of any other type sets the field to null.
                m_oDocument = value as DriverDocument;

            }
        }
        #endregion

        #region Implementation of ISelectable

        public void UpdateData()
        {
            Keyboard.Focus(this);
        }

        private void LoadDocumentGrid(DriverDocument data)
        {
            InitializeGrid(data.FullNameDocument);
        }

        private void OnSelectedCellsChanged(object a, SelectedCellsChangedEventArgs e)
        {
            if (isLoading)
                return;
            // Multi-cell or empty selection changes are ignored.
            if (e.AddedCells == null || e.AddedCells.Count != 1)
                return;
            var info = e.AddedCells[0];
            if (info.Column == null)
                return;
            var grid = GetGrid();
            int nRow = FindItemIndex(grid, (IDriverItem)info.Item);
            var cell = MockHelper.Mock.GetCell(grid, nRow, info.Column.DisplayIndex);
            if (!cell.IsEditing)
            {
                // Starting an edit can raise further selection changes, and the flag makes those
                // return early instead of re-entering this handler.
                isLoading = true;
                BeginCellEdit(cell, true, null);
                isLoading = false;
            }
        }
        #endregion


    }
}
