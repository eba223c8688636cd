/*
 * Pushes per-item images and colours into the data grid's cells, one column per call. Both methods
 * walk every row under the rows lock and pick the item whose MultiTagItem sits at index
 * ColumnToHandle of Config.ColumnsFields. They then reach the cell through the row container, its
 * DataGridCellsPresenter and the cell container at that same index. SetRowImages replaces the
 * Image source inside the cell, while ApplyCellColors writes the item's brushes onto the cell, the
 * control from dynamicItem.GetControl and any inner Grid or TextBlock. Rows whose container or
 * presenter can't be found are skipped.
 */
using System;

using Kernel.Tag;
using ConfigSuite;
using Graphics.Objects.Properties;
using Graphics.Objects.ItemObjects;
using System.Windows.Controls;
using WPFHelpers;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace Graphics.Objects
{
    public partial class MultiTagViewer : AbstractObjectWithItems, ICloneable, Kernel.Tag.IEventHandler, Graphics.Objects.Properties.INumberOfDecimals
    {
        /// <summary>
        /// Refreshes the image in column ColumnToHandle of each row from that row's own item, not
        /// from resolvedPhoto; resolvedPhoto only gates the work, which is skipped when it is null
        /// or its dynamic expression has no LogicalExpr.
        /// </summary>
        private void SetRowImages(GItemImage resolvedPhoto, int ColumnToHandle)
        {
            if (resolvedPhoto != null)
            {
                // The whole walk runs under the rows lock, so other code locking rows waits until
                // every row has been visited.
                lock (rows)
                {
                    foreach (var row in rows)
                    {
                        foreach (var rowItm in row)
                        {
                            // This test doesn't depend on the row or item, so it lets either all
                            // items through or none.
                            if (resolvedPhoto.DynamicImages.DynamicExpression.LogicalExpr != null)
                            {
                                // ColumnToHandle serves both as the ColumnsFields index and as the
                                // cell position in the row, so the two orders must line up; with
                                // ColumnToHandle 2, only the item whose MultiTagItem is third in
                                // ColumnsFields is handled.
                                if (ColumnToHandle == Config.ColumnsFields.IndexOf(rowItm.Value.MultiTagItem))
                                {
                                    // ContainerFromItem gives null for rows without a generated
                                    // container, such as rows virtualized out of view; those rows
                                    // keep their old image.
                                    DataGridRow dataGridRow = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromItem(row);
                                    if (dataGridRow != null)
                                    {
                                        DataGridCellsPresenter dataGridCellsPresenter = WPFHelper.FindVisualChild<System.Windows.Controls.Primitives.DataGridCellsPresenter>(dataGridRow);
                                        // A row that hasn't been laid out yet may have no cells
                                        // presenter in its visual tree; UpdateLayout forces a
                                        // layout pass before the second lookup.
                                        if (dataGridCellsPresenter == null)
                                        {
                                            dataGrid.UpdateLayout();
                                            dataGridCellsPresenter = WPFHelper.FindVisualChild<System.Windows.Controls.Primitives.DataGridCellsPresenter>(dataGridRow);
                                        }
                                        // This break leaves only the current row's item loop, so
                                        // the next row is still tried.
                                        if (dataGridCellsPresenter == null)
                                            break;
                                        DataGridCell dataGridCell = dataGridCellsPresenter.ItemContainerGenerator.ContainerFromIndex(ColumnToHandle) as DataGridCell;
                                        if (dataGridCell != null)
                                        {
                                            Image cellImage = WPFHelper.FindVisualChild<System.Windows.Controls.Image>(dataGridCell);
                                            if (cellImage != null)
                                            {
                                                // After the first matching item sets the image, the
                                                // break ends this row, so each row gets at most one
                                                // image per call.
                                                cellImage.Source = rowItm.Value.ConvertToImageSource();
                                                break;
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Copies the brushes of the item in column ColumnToHandle onto each realized row's cell;
        /// dynamicItem supplies the control inside the cell and gets its DynamicChanged flags
        /// raised. Unlike SetRowImages there is no expression check, and a cell that isn't
        /// generated yet is scrolled to.
        /// </summary>
        private void ApplyCellColors(MultiTagViewerItem dynamicItem, int ColumnToHandle)
        {
            if (dynamicItem != null)
                lock (rows)
                {
                    foreach (var row in rows)
                    {
                        foreach (var rowItm in row)
                        {
                            if (ColumnToHandle == Config.ColumnsFields.IndexOf(rowItm.Value.MultiTagItem))
                            {
                                DataGridRow dataGridRow = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromItem(row);
                                if (dataGridRow != null)
                                {
                                    DataGridCellsPresenter dataGridCellsPresenter = WPFHelper.FindVisualChild<System.Windows.Controls.Primitives.DataGridCellsPresenter>(dataGridRow);
                                    if (dataGridCellsPresenter == null)
                                    {
                                        dataGrid.UpdateLayout();
                                        dataGridCellsPresenter = WPFHelper.FindVisualChild<System.Windows.Controls.Primitives.DataGridCellsPresenter>(dataGridRow);
                                    }
                                    if (dataGridCellsPresenter == null)
                                        break;
                                    DataGridCell dataGridCell = dataGridCellsPresenter.ItemContainerGenerator.ContainerFromIndex(ColumnToHandle) as DataGridCell;
                                    // When the cell has no container yet, ScrollIntoView on the
                                    // row and column asks the grid to bring it into view before
                                    // the lookup is repeated; if it is still null the row stays
                                    // uncoloured.
                                    if (dataGridCell == null)
                                    {
                                        ((System.Windows.Controls.DataGrid)dataGrid).ScrollIntoView(dataGridRow, ((System.Windows.Controls.DataGrid)dataGrid).Columns[ColumnToHandle]);
                                        dataGridCell = dataGridCellsPresenter.ItemContainerGenerator.ContainerFromIndex(ColumnToHandle) as DataGridCell;
                                    }
                                    if (dataGridCell != null)
                                    {
                                        // A null brush means that colour is left as it is; each
                                        // assignment below is guarded by it.
                                        var Foreground = rowItm.Value.GetForegroundBrush();
                                        var Background = rowItm.Value.GetBackgroundBrush();
                                        // The control is looked up through dynamicItem, not the
                                        // row item, so every row uses the same lookup on its own
                                        // cell.
                                        System.Windows.Controls.Control control = dynamicItem.GetControl(dataGridCell);
                                        if (Background != null)
                                        {
                                            // The cell's background is set before the cell is
                                            // handed to CreateGifBackground.
                                            dataGridCell.Background = Background;
                                            backgroundBrush.CreateGifBackground(dataGridCell);
                                        }
                                        if (control != null)
                                        {
                                            if (Background != null)
                                                backgroundBrush.CreateGifBackground(control);
                                            // Brushes are only assigned when they differ from the
                                            // current value, so an equal brush leaves the property
                                            // untouched.
                                            if (Foreground != null)
                                                if ((control.Foreground).Equals(Foreground) == false)
                                                    control.Foreground = Foreground;
                                            // A control with no background at all also takes the
                                            // brush, since the Equals test is called on the
                                            // current value and needs it to exist.
                                            if (Background != null && (control.Background == null || ((control.Background).Equals(Background) == false)))
                                                control.Background = Background;
                                            // This flag is raised whenever a control was found,
                                            // even if both brushes were null.
                                            dynamicItem.Background.DynamicChanged = true;
                                            // For a check box the background also goes on a Grid:
                                            // first one inside the control, otherwise one inside
                                            // the cell looked up again at ColumnToHandle.
                                            if (control is System.Windows.Controls.CheckBox)
                                            {
                                                if (control != null && Foreground != null)
                                                    ((System.Windows.Controls.CheckBox)control).Foreground = Foreground;
                                                var gridControl = WPFHelpers.WPFHelper.FindVisualChild<System.Windows.Controls.Grid>(control);
                                                if (gridControl != null)
                                                {
                                                    backgroundBrush.CreateGifBackground(gridControl);
                                                    if (Background != null)
                                                        gridControl.Background = Background;
                                                }
                                                else
                                                {
                                                    var checkCell = dataGridCellsPresenter.ItemContainerGenerator.ContainerFromIndex(ColumnToHandle) as DataGridCell;
                                                    gridControl = WPFHelpers.WPFHelper.FindVisualChild<System.Windows.Controls.Grid>(checkCell);
                                                    if (gridControl != null)
                                                    {
                                                        backgroundBrush.CreateGifBackground(gridControl);
                                                        if (Background != null)
                                                            gridControl.Background = Background;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Any other control is passed to CreateGifBackground
                                                // a second time, then gets the same
                                                // compare-before-assign treatment for both brushes.
                                                backgroundBrush.CreateGifBackground(control);
                                                if ((Background != null) && (Background != null))
                                                    if ((control.Background).Equals(Background) == false)
                                                        control.Background = Background;
                                                if ((Foreground != null) && (Foreground != null))
                                                    if ((control.Foreground).Equals(Foreground) == false)
                                                        control.Foreground = Foreground;
                                            }
                                        }
                                        // The cell and its first TextBlock get the foreground
                                        // whether or not a control was found, so plain text cells
                                        // are coloured too.
                                        if (Foreground != null)
                                            dataGridCell.Foreground = Foreground;
                                        // The foreground flag is raised once a cell exists,
                                        // regardless of whether a foreground brush was present.
                                        dynamicItem.Foreground.DynamicChanged = true;
                                        var textControl = WPFHelpers.WPFHelper.FindVisualChild<System.Windows.Controls.TextBlock>(dataGridCell);
                                        if (textControl != null && Foreground != null)
                                            if ((textControl.Foreground).Equals(Foreground) == false)
                                                textControl.Foreground = Foreground;
                                        // Once one cell is coloured the row is done, so each row
                                        // changes at most one cell per call.
                                        break;
                                    }
                                }
                            }

                        }
                    }
                }
        }
    }
}
