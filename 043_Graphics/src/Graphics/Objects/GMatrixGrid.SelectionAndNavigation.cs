/*
 * Handles cell selection, depth entry, resizing, navigation buttons and property-change dispatch
 * for the matrix grid. On a cell selection, the bound index and value expressions are written from
 * two sources: the selected cell's column position and its row item's Title. Depth typed into a
 * text box is clamped to the tag's size in dimension 2 before the grid is reset. The button
 * handlers forward to Before, Next, First and Last. At runtime, property changes are queued onto
 * the object's dispatcher.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Graphics;
using Graphics.Objects;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using ConfigSuite.RuntimeConfiguration;
using WPFHelpers;
using WPFHelpers.MockHelper;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;

namespace Graphics.Objects
{
    public partial class GMatrixGrid : AbstractObjectWithItems, ICloneable, IEventHandler, Graphics.Objects.Properties.INumberOfDecimals
    {
        /// <summary>
        /// Acts only when a value expression is bound and at least one cell is selected, and reads
        /// only the first selected cell. The column is that cell's position in dataGrid.Columns.
        /// The row is parsed from the row item's Title and stays 0 if the item is not a CellHelper
        /// or the Title does not parse.
        /// </summary>
        private void OnSelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(selectedValue.Expr))
            {
                if (dataGrid.SelectedCells.Count > 0)
                {
                    DataGridCellInfo val = dataGrid.SelectedCells[0];
                    int cellRow = 0;
                    int cellColumn = dataGrid.Columns.IndexOf(val.Column);
                    val = dataGrid.SelectedCells[0];
                    if (val.Item is CellHelper)
                    {
                        val = dataGrid.SelectedCells[0];
                        int.TryParse(((CellHelper)val.Item).Title, out cellRow);
                    }
                    // The index expressions are written first. The selected value is then set to
                    // the displayed text of the cell at (row, column); a missing cell, or content
                    // that is not a TextBlock, leaves it unchanged.
                    UpdateIndexExpressions();
                    DataGridCell cell = GetCell(cellRow, cellColumn);
                    if (cell != null && cell.Content is TextBlock)
                    {
                        selectedValue.Expression = (cell.Content as TextBlock).Text;
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing while isNotifying is set. It indexes SelectedCells[0] without checking, so
        /// it depends on the caller having confirmed that a selection exists. The column index is
        /// written as a number, while the row index copies the Title text without parsing it.
        /// </summary>
        private void UpdateIndexExpressions()
        {
            if (!isNotifying)
            {
                if (!string.IsNullOrEmpty(columnIndex.Expr))
                {
                    GExpr gExpr = columnIndex;
                    int num = dataGrid.Columns.IndexOf(dataGrid.SelectedCells[0].Column);
                    gExpr.Expression = num.ToString();
                }
                if (!string.IsNullOrEmpty(rowIndex.Expr))
                {
                    DataGridCellInfo val = dataGrid.SelectedCells[0];
                    if (val.Item is CellHelper)
                    {
                        rowIndex.Expression = ((CellHelper)val.Item).Title;
                    }
                }
            }
        }

        private void OnDepthTextKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                if (int.TryParse(((TextBox)sender).Text, out var result))
                {
                    if (result >= 0)
                    {
                        string currentTagName;
                        // When DataSource starts with '#', the tag name is resolved first, so the
                        // size lookup uses the referenced tag rather than CurrentTagName itself.
                        if (DataSource.Expr.StartsWith('#'.ToString()))
                        {
                            currentTagName = ResolveTagReference(CurrentTagName, false);
                        }
                        else
                        {
                            currentTagName = CurrentTagName;
                        }
                        // Clamps to the tag's size in dimension 2: with a size of 5, typing 7
                        // shows depth 4 and typing -3 shows depth 0. A size of 0 would pass -1 to
                        // ResetWithoutUpdateZIndex.
                        int num = ViewerTagManager.GetTagSize(currentTagName, 2);
                        if (result < num)
                        {
                            ResetWithoutUpdateZIndex(result, true);
                        }
                        else
                        {
                            ResetWithoutUpdateZIndex(num - 1, true);
                        }
                    }
                    else
                    {
                        ResetWithoutUpdateZIndex(0, true);
                    }
                }
                else
                {
                    // Non-numeric input leaves the depth unchanged, refreshes the buttons and logs
                    // an error that includes this object's name.
                    UpdateButtons();
                    RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.Graphics, string.Format(StringTable.MatrixGrid_DepthError, Name.Text));
                }
            }
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Leaves room for the toolbar plus a 10-unit margin: a 300-unit-high control with a
            // 30-unit toolbar gives the grid 260 units. The width matches the control's full
            // width.
            dataGrid.Height = Mock.GetSizeChangedValues(e, 0).Height - toolbarPanel.Height - 10;
            dataGrid.Width = Mock.GetSizeChangedValues(e, 0).Width;
        }

        private void OnBeforeClick(object sender, RoutedEventArgs e)
        {
            Before();
        }
        private void OnNextClick(object sender, RoutedEventArgs e)
        {
            Next();
        }

        private void OnFirstClick(object sender, RoutedEventArgs e)
        {
            First();
        }
        private void OnLastClick(object sender, RoutedEventArgs e)
        {
            Last();
        }

        /// <summary>
        /// At runtime, handling is queued with BeginInvoke, so it runs later on that dispatcher's
        /// thread; if DispatcherObject is null, the change is dropped. Outside runtime, it is
        /// handled immediately on the calling thread.
        /// </summary>
        protected override void ProcessPropertyChanged(object obj, PropertyChangedEventArgs e)
        {
            if (Program.IsRuntime)
            {
                Dispatcher dispatcherObject = (Dispatcher)DispatcherObject;
                if (dispatcherObject != null)
                {
                    dispatcherObject.BeginInvoke((Action)delegate
                    {
                        HandlePropertyChanged(obj, e);
                    });
                }
            }
            else
            {
                HandlePropertyChanged(obj, e);
            }
        }
    }
}
