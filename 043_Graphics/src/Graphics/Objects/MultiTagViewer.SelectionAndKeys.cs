/*
 * Keeps the viewer's DataGrid and its row list in step by renumbering rows under a lock, selecting
 * and scrolling to a row by index, and setting the row background. It swallows mouse-wheel events,
 * blocks Delete on a focused cell, and replaces Tab with its own cell-to-cell movement that wraps
 * between rows and opens the target cell for editing. It also supplies the default size and script
 * wrapper. LoadContainer binds every expression to this viewer before column components load,
 * except on the thread named "SaveHTMLThread".
 */
using ConfigSuite;
using ConfigSuite.AttributeHelper;
using Graphics.Objects.ScriptObjects;
using Kernel;
using Kernel.Helpers;
using Memento;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using WPFHelpers;
using ConfigSuite.ProjectSettings;
using WPFHelpers.Controls;
using MultiTagViewerScripts;

namespace Graphics.Objects
{
    public partial class MultiTagViewer : AbstractObjectWithItems, ICloneable, Kernel.Tag.IEventHandler, Properties.INumberOfDecimals
    {
        #region Public members

        public void RefreshIndex()
        {
            try
            {
                if (rows == null)
                    return;

                // We use here a lock to be sure to not modify the array during tag evaluation
                lock (rows)
                {
                    // Each row is told its current position in the list.
                    for (int i = 0; i < rows.Count; i++)
                    {
                        rows[i].RefreshIndex(i);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged only at runtime and are otherwise swallowed.
                if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.Graphics, ex);
            }
        }

        #endregion

        #region General framework

        public void UpdateSelectedIndex(int index)
        {
            if (dataGrid == null)
                return;

            try
            {
                // A negative index, or one at or beyond the item count, leaves the selection
                // unchanged.
                if (index > -1)
                {
                    if (index < dataGrid.Items.Count)
                    {
                        dataGrid.SelectedIndex = index;
                        // Layout is updated after the selection changes and before the item is
                        // scrolled into view.
                        dataGrid.UpdateLayout();
                        dataGrid.ScrollIntoView(dataGrid.Items[dataGrid.SelectedIndex]);

                    }

                }

            }
            catch (Exception)
            {
                // On any failure the selection is cleared.
                dataGrid.SelectedIndex = -1;
            }
        }

        public void SetLineBackgroundColor(Brush oBrush)
        {
            if (dataGrid == null)
                return;

            dataGrid.RowBackground = oBrush;

        }

        /// <summary>
        /// Get the default graphics size of the scrollbar
        /// </summary>
        /// <returns></returns>
        public override Size getDefaultSize()
        {
            return new Size(250, 250);
        }

        public override Type getScriptWrapper()
        {
            return typeof(IMultitagViewer);
        }
        public override IAbstractGObject getScriptWrapperObject()
        {
            return new MultiTagViewerScript(this);
        }


        #endregion

        private void HandleMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Every wheel event is marked handled, so later handlers that skip handled events
            // don't act on it.
            e.Handled = true;
        }


        private void HandleKeyDown(object sender, KeyEventArgs e)
        {
            // Delete is swallowed only when a cell holds keyboard focus, and in either case the
            // Tab logic below is skipped.
            if (e.Key == Key.Delete)
            {
                if (Keyboard.FocusedElement is DataGridCell)
                {
                    e.Handled = true;
                }

                return;
            }

            if (e.Key != Key.Tab)
                return;

            DataGrid grid = e.Source as DataGrid;
            if (grid == null)
                return;

            int row = 0;
            int column = 0;
            DataGridCellInfo cellInfo = grid.CurrentCell;
            // The row is the item's Index minus Config.StartIndex, so with StartIndex 1 and Index
            // 3 the row is 2.
            row = ((MultiTagViewerRow)cellInfo.Item).Index - Config.StartIndex;
            cellInfo = grid.CurrentCell;
            column = cellInfo.Column.DisplayIndex;

            // Only plain Shift moves backward. At column 0 the cursor wraps to the last column of
            // the previous row: with 4 columns, row 2 column 0 becomes row 1 column 3. At row 0
            // column 0 it stays put.
            if (Keyboard.Modifiers == ModifierKeys.Shift)
            {
                if (column != 0)
                {
                    if (column > 0)
                        column--;
                }
                else if (row > 0)
                {
                    column = grid.Columns.Count - 1;
                    row--;
                }
            }
            else
            {
                // Moving forward from the last column wraps to column 0 of the next row: with 4
                // columns, row 1 column 3 becomes row 2 column 0. On the last row it stays put.
                if (column != grid.Columns.Count - 1)
                {
                    if (column < grid.Columns.Count - 1)
                        column++;
                }
                else if (row < grid.Items.Count - 1)
                {
                    column = 0;
                    row++;
                }
            }

            FocusCell(grid, row, column);
            // Marking the event handled stops the default Tab focus move.
            e.Handled = true;
        }

        private void FocusCell(DataGrid grid, int row, int column)
        {
            if (grid == null)
                return;

            // A row or column out of range leaves focus where it is.
            if (grid.Items.Count <= row)
                return;

            if (grid.Columns.Count <= column)
                return;

            // Selection switches to cell mode while the current cell is set, then back to full-row
            // before editing begins.
            grid.SelectionUnit = DataGridSelectionUnit.CellOrRowHeader;
            grid.SelectedCells.Clear();
            grid.CurrentCell = new DataGridCellInfo(grid.Items[row], grid.Columns[column]);
            grid.SelectionUnit = DataGridSelectionUnit.FullRow;
            grid.BeginEdit();

            DataGridCellInfo cellInfo = grid.CurrentCell;
            KeyValuePair<Guid, MultiTagViewerRowItemWrapper> current = ((MultiTagViewerRow)cellInfo.Item).Current;
            if (current.Value == null)
                return;

            if (current.Value.MultiTagItem == null)
                return;

            // Text is selected only when the current row item asks for it.
            if (!current.Value.MultiTagItem.SelectTextOnFocus)
                return;

            DataGridCell cell = WPFHelpers.DataGridHelper.GetCell(dataGrid, row, column);
            if (cell == null)
                return;

            // The TextBox inside the cell's content presenter gets focus with all its text
            // selected.
            TextBox textBox = WPFHelper.FindVisualChild<TextBox>((ContentPresenter)cell.Content);
            if (textBox != null)
            {
                textBox.Focus();
                textBox.SelectAll();
            }
        }

        public override void LoadContainer()
        {
            // On this thread nothing is loaded or bound.
            if (Thread.CurrentThread.Name == "SaveHTMLThread")
                return;

            base.LoadContainer();
            // Each index expression and brush expression is given this viewer as its container
            // before the column components load.
            selectedGridIndexExpr.Container = this;
            selectedArrayIndexExpr.Container = this;
            backgroundBrush.Expression.Container = this;
            borderColorBrush.Expression.Container = this;
            headerBackgroundBrush.Expression.Container = this;
            headerForegroundBrush.Expression.Container = this;
            lineStyleBrush.Expression.Container = this;
            alternatedLineStyleBrush.Expression.Container = this;
            selectedLineStyleBrush.Expression.Container = this;
            LoadColumnComponents();
        }
    }
}
