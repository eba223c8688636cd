/*
 * Keeps a WPF DataGrid's selection state in sync with this viewer. On a selection change, the
 * selected index is written into SelectedGridIndex and the highlight brush moves to the selected
 * row. In cell-selection mode, the current cell is also re-added. In viewer mode, InitializeViewer
 * and ApplyRowSelection walk the shared rows collection under a lock and apply each unregistered
 * row through ApplyItemToCell. Each row is then flagged as registered so later passes skip it, and
 * DataGridHelper scrolling is switched off around each application.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Graphics.Objects
{
    public partial class MultiTagViewer : AbstractObjectWithItems, ICloneable, Kernel.Tag.IEventHandler, Properties.INumberOfDecimals
    {
        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The index is stored as text, so with no selection SelectedIndex is -1 and "-1" is
            // written.
            SelectedGridIndex.Expression = ((DataGrid)sender).SelectedIndex.ToString();
            RefreshRowBackgrounds((DataGrid)sender);

            // Any exception in the cell step is swallowed, so the index and highlight updates
            // above still stand.
            try
            {
                if ((sender as DataGrid).SelectionUnit != DataGridSelectionUnit.FullRow)
                {
                    if ((sender as DataGrid).SelectedCells.Count > 0)
                    {
                        var cell = (sender as DataGrid).CurrentCell;
                        if (cell.Item is MultiTagViewerRow)
                        {
                            var c = (cell.Item as MultiTagViewerRow).Current;
                            // The current cell is re-added only when its row's current value has a
                            // MultiTagItem that asks for text selection on focus.
                            if (c.Value != null && c.Value.MultiTagItem != null && c.Value.MultiTagItem.SelectTextOnFocus)
                            {
                                (sender as DataGrid).SelectedCells.Add((sender as DataGrid).CurrentCell);
                            }
                        }
                    }
                }
            }
            catch { }
        }

        private void RefreshRowBackgrounds(DataGrid grid)
        {
            if (grid == null)
                return;
            if (grid.ItemsSource == null)
                return;

            //Alle Highlighted Cells zurücksetzen
            foreach (object o in grid.ItemsSource)
            {
                // ContainerFromItem returns null for items without a generated row container, and
                // those items are skipped.
                DataGridRow row = grid.ItemContainerGenerator.ContainerFromItem(o) as DataGridRow;
                if (row != null)
                {
                    // While a row is highlighted, Tag holds its original background. Restoring it
                    // and clearing Tag leaves at most one tracked highlight and keeps the original
                    // brush.
                    if (row.Tag != null && row.Tag is Brush)
                    {
                        row.Background = row.Tag as Brush;
                        row.Tag = null;
                    }
                }
            }

            if (grid.SelectedItem == null)
                return;
            if ((grid.SelectedItem is MultiTagViewerRow) == false)
                return;
            DataGridRow rowItem = grid.ItemContainerGenerator.ContainerFromItem(grid.SelectedItem) as DataGridRow;
            if (rowItem == null)
                return;
            // The original is saved before it is overwritten. If the converted brush is null, the
            // background stays as it was.
            rowItem.Tag = rowItem.Background;
            rowItem.Background = selectedLineStyleBrush.ConvertToBrush(true) ?? rowItem.Background;
        }

        private void InitializeViewer()
        {
            if (ConfigSuite.RuntimeConfiguration.Program.IsViewer == false)
                return;
            if (rows == null)
                return;
            try
            {
                // Before the grid loads, rows stay unregistered, so a later call can still apply
                // them.
                if (dataGrid.IsLoaded == false)
                    return;
                lock (rows)
                {
                    foreach (var item in rows)
                    {
                        // The flag makes each row get applied once across calls, and
                        // ApplyRowSelection sets the same flag.
                        if (item.IsHandlerRegistered)
                            continue;

                        item.IsHandlerRegistered = true;
                        WPFHelpers.DataGridHelper.CanScrollToItem = false;
                        for (int i = 0; i < dataGrid.Columns.Count; i++)
                        {
                            ApplyItemToCell(item, i);
                        }
                        WPFHelpers.DataGridHelper.CanScrollToItem = true;
                    }
                }
            } catch (Exception ex)
            {
                // The failure is logged at Info severity instead of being rethrown.
                Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info, Kernel.Messages.RuntimeSource.Graphics, ex);
            }
        }

        /// <summary>
        /// Unlike InitializeViewer, this applies only the given column index and does not check
        /// IsLoaded. Rows it registers are then skipped by InitializeViewer for the other columns.
        /// </summary>
        private void ApplyRowSelection(int index)
        {
            if (ConfigSuite.RuntimeConfiguration.Program.IsViewer == false)
                return;
            if (rows == null)
                return;

            lock (rows)
            {
                foreach (var item in rows)
                {
                    if (item.IsHandlerRegistered == false)
                    {
                        item.IsHandlerRegistered = true;
                        WPFHelpers.DataGridHelper.CanScrollToItem = false;
                        ApplyItemToCell(item, index);
                        WPFHelpers.DataGridHelper.CanScrollToItem = true;
                    }
                }
            }
        }
    }
}
