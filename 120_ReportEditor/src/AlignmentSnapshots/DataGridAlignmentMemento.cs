/*
 * Undo/redo snapshot of a data grid's header or cell text alignment, held as a combo selected
 * index. Restore finds the grid by name in the collection at collectionIndex, stores the current
 * index in a new memento, applies the saved index and returns that memento, so the next call
 * reverses this one.
 */
using System;
using System.Collections;
using System.Linq;
using Editors.PropertyObjects;
using HistoryModel;
using Memento;
using ReportEditor.Objects;
using WPFHelpers.Collections;

namespace AlignmentSnapshots
{
    internal class DataGridAlignmentMemento : FlagMemento
    {
        public DataGridAlignmentMemento(bool isHeader, int collectionIndex, string gridName, int alignmentIndex)
        {
            this.isHeader = isHeader;
            this.collectionIndex = collectionIndex;
            this.gridName = gridName;
            this.alignmentIndex = alignmentIndex;
        }

        public override IMemento<ArrayList> Restore(ArrayList objects)
        {
            // The name match is exact and case-sensitive, and the first grid with that name is
            // used.
            RDataGrid rdataGrid = ((PHIObservableCollectionWpf<RDataGrid>)objects[this.collectionIndex]).FirstOrDefault(grid => grid.Name.Equals((string)this.gridName));
            PropCombo propCombo = this.isHeader ? rdataGrid.HeaderTextAlignment : rdataGrid.CellTextAlignment;
            // The current index is read before the write. For example, if this memento holds 2 and
            // the grid shows 0, the grid becomes 2 and the returned memento holds 0.
            DataGridAlignmentMemento result = new DataGridAlignmentMemento(this.isHeader, this.collectionIndex, (string)this.gridName, propCombo.SelectedIndex);
            (this.isHeader ? rdataGrid.HeaderTextAlignment : rdataGrid.CellTextAlignment).InUndoRedo = true;
            (this.isHeader ? rdataGrid.HeaderTextAlignment : rdataGrid.CellTextAlignment).SelectedIndex = this.alignmentIndex;
            (this.isHeader ? rdataGrid.HeaderTextAlignment : rdataGrid.CellTextAlignment).InUndoRedo = false;
            return result;
        }

        private bool isHeader;

        private int alignmentIndex;

        private int collectionIndex;

        private object gridName;
    }
}
