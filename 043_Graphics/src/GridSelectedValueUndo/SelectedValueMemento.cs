/*
 * Saves and restores a grid's SelectedValue expression for undo and redo. Each Restore call
 * returns a memento holding the expression that was on the grid just before the call, so calling
 * Restore on that result puts the grid back where it was.
 */
using System.Collections.Generic;
using Graphics.Objects;
using Memento;

namespace GridSelectedValueUndo
{
    class SelectedValueMemento : Graphics.Mementos.GraphicsMemento
    {
        private object savedValue;
        private int shapeIndex;
        private object childName;

        /// <summary>
        /// Top-level form: childName stays null, which Restore treats the same as an empty name, so
        /// the list entry itself is cast to GMatrixGrid.
        /// </summary>
        public SelectedValueMemento(int lShape, string state)
        {
            shapeIndex = lShape;
            savedValue = state;
        }

        public SelectedValueMemento(int lShape, string name, string state) 
        {
            shapeIndex = lShape;
            childName = name;
            savedValue = state;
        }


        public override IMemento<List<object>> Restore(List<object> shapeList)
        {
            IGraphicObject o = (IGraphicObject)shapeList[shapeIndex];
            if (o is GGrouping && !string.IsNullOrEmpty((string)childName))
            {
                o = ((GGrouping)o).FindChildByName((string)childName);
            }

            var exp = ((GMatrixGrid)o).SelectedValue;

            IMemento<List<object>> state;
            if (string.IsNullOrEmpty((string)childName))
            {
                // The expression string is read before the assignment below replaces it.
                state = new SelectedValueMemento(shapeIndex, exp.Expression);
            }
            else
            {
                state = new SelectedValueMemento(shapeIndex, (string)childName, exp.Expression);
            }

            ((GMatrixGrid)o).SelectedValue.InUndoRedo = true;
            ((GMatrixGrid)o).SelectedValue.Expression = (string)savedValue;
            ((GMatrixGrid)o).SelectedValue.InUndoRedo = false;

            return state;
        }
    }
}
