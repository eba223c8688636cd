/*
 * Refreshes the grid cell at the row's index and the current cell's column, using the row's
 * GItemText.
 */
using System;
using System.Windows.Controls;
using Graphics.Objects.ItemObjects;
using Kernel.Tag;

namespace Graphics.Objects
{
	public partial class MultiTagViewer : AbstractObjectWithItems, ICloneable, IEventHandler, Properties.INumberOfDecimals
    {
        private void UpdateCurrentCellForRow(MultiTagViewerRowItemWrapper row)
        {
            // Skip rows whose index is past the grid's items or points at an item that is not a
            // MultiTagViewerRow.
            if (dataGrid.Items.Count <= row.Index || dataGrid.Items[row.Index] is not MultiTagViewerRow)
                return;

            DataGridCellInfo currentCell = dataGrid.CurrentCell;
            // Without a current column, IndexOf would yield -1.
            if (currentCell.Column == null)
                return;
            UpdateRowCell(row.MultiTagItem.GraphicObject as GItemText, dataGrid.Columns.IndexOf(currentCell.Column), row.Index);
        }
    }
}
