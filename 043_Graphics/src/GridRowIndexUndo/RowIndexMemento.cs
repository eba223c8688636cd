/*
 * Reverts the RowIndex expression of a grid for undo and redo. Restore captures the expression
 * currently on the grid into a new memento, writes the saved string back with InUndoRedo set for
 * the duration of the write, and returns the new memento as the inverse step.
 */
using System.Collections.Generic;
using Graphics.Objects;
using Memento;

namespace GridRowIndexUndo
{
    class RowIndexMemento : Graphics.Mementos.GraphicsMemento
    {
        private object savedValue;
        private int shapeIndex;
        private object childName;

        public RowIndexMemento(int lShape, string state)
        {
            shapeIndex = lShape;
            savedValue = state;
        }

        public RowIndexMemento(int lShape, string name, string state) 
        {
            shapeIndex = lShape;
            childName = name;
            savedValue = state;
        }


        public override IMemento<List<object>> Restore(List<object> shapeList)
        {
            IGraphicObject o = (IGraphicObject)shapeList[shapeIndex];
            // With no stored name, or an entry that is not a grouping, the list entry itself is
            // used and must be a GMatrixGrid or the cast below throws InvalidCastException.
            if (o is GGrouping && !string.IsNullOrEmpty((string)childName))
            {
                o = ((GGrouping)o).FindChildByName((string)childName);
            }

            var exp = ((GMatrixGrid)o).RowIndex;

            IMemento<List<object>> state;
            if (string.IsNullOrEmpty((string)childName))
            {
                state = new RowIndexMemento(shapeIndex, exp.Expression);
            }
            else
            {
                state = new RowIndexMemento(shapeIndex, (string)childName, exp.Expression);
            }

            ((GMatrixGrid)o).RowIndex.InUndoRedo = true;
            ((GMatrixGrid)o).RowIndex.Expression = (string)savedValue;
            ((GMatrixGrid)o).RowIndex.InUndoRedo = false;

            return state;
        }
    }
}
