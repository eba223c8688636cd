/*
 * Stores one height value of a named data grid so that Restore can write it back. Restore looks up
 * the grid by name in the collection at the stored index of the content list. It first records the
 * grid's current header or cell height in a new memento, then writes the stored value back. The
 * returned memento holds the value from before the restore, so restoring it reverses this one.
 */
using System.Linq;
using System.Collections;

using ReportEditor.Objects;

using Editors;
using Editors.PropertyObjects;


namespace HeightSnapshots
{
    internal class GridHeightMemento : HistoryModel.FlagMemento
    {
        private bool bIsHeaderHeight = false;
        private double nValue = 0;
        private int nIndex = 0;
        private object strName;

        public GridHeightMemento(bool isHeaderHeight, int index, string name, double value)
        {
            bIsHeaderHeight = isHeaderHeight;
            nIndex = index;
            strName = name;
            nValue = value;
        }

        public override Memento.IMemento<System.Collections.ArrayList> Restore(System.Collections.ArrayList listContent)
        {
            //get objects
            RDataGrid oDataGrid = (listContent[nIndex] as WPFHelpers.Collections.PHIObservableCollectionWpf<RDataGrid>).FirstOrDefault(a => a.Name.Equals((string)strName));

            // If no grid matches the name, or the height has no value, the recorded value stays 0.
            double dblValue = 0;
            if (oDataGrid != null)
            {
                // bIsHeaderHeight chooses between the header height and the cell height, both here
                // and in the write below.
                PropEditDouble oLength = bIsHeaderHeight ? oDataGrid.HeaderHeight : oDataGrid.CellHeight;
                if (oLength.Value.HasValue)
                {
                    dblValue = oLength.Value.Value;
                }
            }

            GridHeightMemento oRedoItem = new GridHeightMemento(bIsHeaderHeight, nIndex, (string)strName, dblValue);

            // If no grid was found, nothing is changed, but the reverse memento is still returned.
            // The InUndoRedo flag is set only while the stored value is written.
            if (oDataGrid != null)
            {
                //input old value
                (bIsHeaderHeight ? oDataGrid.HeaderHeight : oDataGrid.CellHeight).InUndoRedo = true;
                (bIsHeaderHeight ? oDataGrid.HeaderHeight : oDataGrid.CellHeight).Value = nValue;
                (bIsHeaderHeight ? oDataGrid.HeaderHeight : oDataGrid.CellHeight).InUndoRedo = false;
            }

            return oRedoItem;
        }
    }

}
