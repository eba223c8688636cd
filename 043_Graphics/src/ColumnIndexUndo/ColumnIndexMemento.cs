/*
 * Undoes a change to a GMatrixGrid's ColumnIndex expression. Restore reads the grid's current
 * expression text into a new memento, then writes the stored text back while
 * ColumnIndex.InUndoRedo is set. The returned memento reverses this call, so undo and redo
 * alternate between two strings.
 */
using Graphics.Objects;
using Graphics;
using Editors;
using Graphics.Mementos;
using System.Collections.Generic;

namespace ColumnIndexUndo
{
    class ColumnIndexMemento : GraphicsMemento
    {
        /// <summary>
        /// Expression text to write back; typed object but set only from string parameters.
        /// </summary>
        private object expression;
        private int objectIndex;
        private object childName;
        public ColumnIndexMemento(int objectIndex, string expression)
        {
            this.objectIndex = objectIndex;
            this.expression = expression;
        }

        public ColumnIndexMemento(int objectIndex, string childName, string expression)
        {
            this.objectIndex = objectIndex;
            this.childName = childName;
            this.expression = expression;
        }

        public override Memento.IMemento<List<object>> Restore(List<object> objects)
        {
            IGraphicObject graphicObject = (IGraphicObject)objects[objectIndex];

            // Child lookup applies only when the name is non-empty and the indexed object is a
            // GGrouping; a null result from FindChildByName makes the ColumnIndex access throw.
            if (!string.IsNullOrEmpty((string)childName) && graphicObject is GGrouping)
            {
                graphicObject = ((GGrouping)graphicObject).FindChildByName((string)childName);
            }


            // Strings are immutable, so saving Expression directly gives the returned memento a
            // fixed copy without cloning.
            GExpr columnIndex = ((GMatrixGrid)graphicObject).ColumnIndex;

            Memento.IMemento<List<object>> undoMemento;
            if (string.IsNullOrEmpty((string)childName))
            {
                undoMemento = new ColumnIndexMemento(objectIndex, columnIndex.Expression);
            }
            else
            {
                undoMemento = new ColumnIndexMemento(objectIndex, (string)childName, columnIndex.Expression);
            }

            ((GMatrixGrid)graphicObject).ColumnIndex.InUndoRedo = true;
            ((GMatrixGrid)graphicObject).ColumnIndex.Expression = (string)expression;
            ((GMatrixGrid)graphicObject).ColumnIndex.InUndoRedo = false;

            // The flag here lives on the ColumnIndex GExpr itself, not on a chart Config.
            return undoMemento;
        }
    }
}
