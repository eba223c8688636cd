/*
 * Attaches and detaches per-cell event handlers of a multi-tag data grid, and builds the grid's
 * columns from the configured column fields. ApplyItemToCell and ClearCellItem mirror each other:
 * each finds the cell for a row and column, then picks an attach or detach helper by the column's
 * graphic object type. RefreshColumnCells runs ClearCellItem over every row whose handlers are
 * registered, and RefreshAllColumns runs it for all configured columns at once. RebuildColumns
 * adds one grid column per field, and ComputeColumnWidths may then add an empty filler column.
 */
namespace Graphics.Objects
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using ConfigSuite.ProjectSettings;
    using ConfigSuite.RuntimeConfiguration;
    using Kernel.Helpers;
    using Kernel.Messages;
    using WPFHelpers;
    using Graphics.Objects.ItemObjects;

    public partial class MultiTagViewer
    {
        #region DYN1 methods

        /// <summary>
        /// Removes the handlers of the given columns from every row that still has its handlers registered.
        /// </summary>
        /// <param name="column"></param>
        /// <param name="count">The number of columns from <paramref name="column"/> on.</param>
        private void RefreshColumnCells(int column, int count = 1)
        {
            // Detaching runs only when the program is a viewer. Otherwise the method returns with
            // nothing changed.
            if (!Program.IsViewer)
            {
                return;
            }

            if (rows == null)
            {
                return;
            }

            // Locking the rows collection keeps other code that locks it from changing the rows
            // during the pass.
            lock (rows)
            {
                foreach (var row in rows)
                {
                    if (row.IsHandlerRegistered)
                    {
                        // The flag is cleared before the cells are detached, so later calls skip
                        // this row until the flag is set again.
                        row.IsHandlerRegistered = false;
                        // Scrolling to an item is turned off while this row's cells are detached
                        // and turned back on once they are done.
                        DataGridHelper.CanScrollToItem = false;
                        // This clears columns column through column + count - 1. For example,
                        // column 2 with count 3 clears columns 2, 3 and 4.
                        for (var i = column; i < column + count; i++)
                        {
                            ClearCellItem(row, i);
                        }

                        DataGridHelper.CanScrollToItem = true;
                    }
                }
            }
        }

        private void ApplyItemToCell(MultiTagViewerRow row, int column)
        {
            if (dataGrid == null)
            {
                return;
            }

            // The grid row is the row's Index minus Config.StartIndex. For example, Index 105 with
            // StartIndex 100 gives grid row 5. When no cell is returned, the call does nothing.
            var cell = DataGridHelper.GetCell(dataGrid, row.Index - Config.StartIndex, column);
            if (cell == null)
            {
                return;
            }

            var field = config.ColumnsFields[column];

            // The type checks run in this order and the first match wins. Any other type falls
            // through to AttachEditorHandlers2.
            if (field.GraphicObject is GItemButton)
            {
                AttachButtonHandlers(field, (ContentPresenter)cell.Content);
                return;
            }

            if (field.GraphicObject is GItemImage)
            {
                AttachCellHandlers(field, (ContentPresenter)cell.Content);
                return;
            }

            if (field.GraphicObject is GItemComboBox)
            {
                SetHookObjects(field, (ContentPresenter)cell.Content);
                return;
            }

            if (field.GraphicObject is GItemCheckBox)
            {
                AttachEditorHandlers(field, (ContentPresenter)cell.Content);
                return;
            }

            AttachEditorHandlers2(field, (ContentPresenter)cell.Content);
        }

        private void RefreshAllColumns()
        {
            if (Config == null)
            {
                return;
            }

            if (Config.ColumnsFields == null)
            {
                return;
            }

            // All columns are detached in one pass over the rows, so the first column's cleared
            // flags do not make the later columns skip their rows.
            RefreshColumnCells(0, Config.ColumnsFields.Count);
        }

        /// <summary>
        /// Unregisters the callbacks in the contents of a cell
        /// </summary>
        /// <param name="row"></param>
        /// <param name="column"></param>
        private void ClearCellItem(MultiTagViewerRow row, int column)
        {
            if (dataGrid == null)
            {
                return;
            }

            var cell = DataGridHelper.GetCell(dataGrid, row.Index - Config.StartIndex, column);
            if (cell == null)
            {
                return;
            }

            var field = config.ColumnsFields[column];

            // The checks run in the same order as in ApplyItemToCell, so a cell's handlers are
            // removed by the detach helper matching the attach helper of the same kind.
            if (field.GraphicObject is GItemButton)
            {
                DetachButtonHandlers(field, (ContentPresenter)cell.Content);
                return;
            }

            if (field.GraphicObject is GItemImage)
            {
                DetachCellHandlers(field, (ContentPresenter)cell.Content);
                return;
            }

            if (field.GraphicObject is GItemComboBox)
            {
                UnhookObjects(field, (ContentPresenter)cell.Content);
                return;
            }

            if (field.GraphicObject is GItemCheckBox)
            {
                DetachEditorHandlers(field, (ContentPresenter)cell.Content);
                return;
            }

            DetachEditorHandlers2(field, (ContentPresenter)cell.Content);
        }

        private void RebuildColumns()
        {
            try
            {
                foreach (MultiTagViewerItem item in config.ColumnsFields)
                {
                    // Each field loads its component data before its column is created, and
                    // columns are appended in ColumnsFields order.
                    item.LoadComponentData(this);
                    var column = CreateColumn(item, false);
                    dataGrid.Columns.Add(column);

                    if (IsSubscribed)
                    {
                        // Visibility is set only while subscribed. The column index comes from
                        // IndexOf, which gives the first position of the item in the list.
                        SetColumnVisibility(config.ColumnsFields.IndexOf(item), item.IsVisible.ExpressionBool);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception stops the loop and leaves the columns already added in place. It is
                // logged only in runtime mode and otherwise ignored.
                if (Program.IsRuntime)
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, ex);
                }
            }
        }

        private void ComputeColumnWidths()
        {
            try
            {
                if (dataGrid == null)
                {
                    return;
                }

                foreach (var c in dataGrid.Columns)
                {
                    // Only visible columns add their Width.Value to the running total.
                    if (c.Visibility != Visibility.Visible)
                    {
                        continue;
                    }

                    totalColumnWidth += c.Width.Value;
                }

                // For example, visible widths 100 and 150 on a grid 300 wide give 250, which is
                // below 300, so a filler column with an empty header and path is added. If the
                // grid's Width is unset (NaN), the comparison is false and no filler is added.
                if (totalColumnWidth < dataGrid.Width)
                {
                    var filler = new MultiTagViewerItem();
                    filler.Header = string.Empty;
                    filler.Path = string.Empty;
                    dataGrid.Columns.Add(CreateColumn(filler, false));
                }

                // The total is kept in a field, so it is reset to zero here for the next call.
                totalColumnWidth = 0;
            }
            catch (Exception ex)
            {
                if (Program.IsRuntime)
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, ex);
                }
            }
        }

        #endregion DYN1 methods
    }
}
