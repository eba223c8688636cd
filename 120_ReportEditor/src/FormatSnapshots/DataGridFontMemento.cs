/*
 * Undo/redo snapshot of a data grid's header or cell font: family, size, bold, italic and
 * underline. Restore finds the grid by name in the collection at collectionIndex and picks
 * HeaderFormat or CellFormat by isHeader. It records all five current values in a new memento,
 * then writes the saved ones and returns that memento. The chosen format's InUndoRedo is true for
 * every write and false afterwards.
 */
using System;
using System.Collections;
using System.Linq;
using Editors.PropertyObjects;
using HistoryModel;
using Memento;
using ReportEditor.Objects;
using WPFHelpers.Collections;

namespace FormatSnapshots
{
    internal class DataGridFontMemento : FlagMemento
    {
        public DataGridFontMemento(bool isHeader, int collectionIndex, string gridName, string fontFamily, double fontSize, bool bold, bool italic, bool underline)
        {
            this.isHeader = isHeader;
            this.collectionIndex = collectionIndex;
            this.gridName = gridName;
            this.fontSize = fontSize;
            this.fontFamily = fontFamily;
            this.bold = bold;
            this.italic = italic;
            this.underline = underline;
        }

        public override IMemento<ArrayList> Restore(ArrayList objects)
        {
            // The grid name must match a grid in that collection, and the first match is used.
            RDataGrid rdataGrid = ((PHIObservableCollectionWpf<RDataGrid>)objects[this.collectionIndex]).FirstOrDefault(grid => grid.Name.Equals((string)this.gridName));
            PropEditFont propEditFont = this.isHeader ? rdataGrid.HeaderFormat : rdataGrid.CellFormat;
            // The arguments follow the constructor's order, with family before size, although the
            // constructor assigns size first.
            DataGridFontMemento result = new DataGridFontMemento(this.isHeader, this.collectionIndex, (string)this.gridName, propEditFont.Family, propEditFont.Size, propEditFont.Bold, propEditFont.Italic, propEditFont.Underline);
            (this.isHeader ? rdataGrid.HeaderFormat : rdataGrid.CellFormat).InUndoRedo = true;
            (this.isHeader ? rdataGrid.HeaderFormat : rdataGrid.CellFormat).Family = (string)this.fontFamily;
            // Size and the three styles go to the same format object that received the family;
            // this branch only names that object explicitly.
            if (!this.isHeader)
            {
                rdataGrid.CellFormat.Size = this.fontSize;
                rdataGrid.CellFormat.Bold = this.bold;
                rdataGrid.CellFormat.Italic = this.italic;
                rdataGrid.CellFormat.Underline = this.underline;
            }
            else
            {
                rdataGrid.HeaderFormat.Size = this.fontSize;
                rdataGrid.HeaderFormat.Bold = this.bold;
                rdataGrid.HeaderFormat.Italic = this.italic;
                rdataGrid.HeaderFormat.Underline = this.underline;
            }
            (this.isHeader ? rdataGrid.HeaderFormat : rdataGrid.CellFormat).InUndoRedo = false;
            return result;
        }

        private bool isHeader;

        private int collectionIndex;

        private object gridName;

        private double fontSize;

        private object fontFamily;

        private bool bold;

        private bool italic;

        private bool underline;
    }
}
