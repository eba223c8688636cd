/*
 * Swaps the expression text of a GMatrixGrid's DataSource with a stored string. Restore finds the
 * grid by index, or by child name inside a GGrouping at that index. It saves the current
 * expression into a fresh memento with the same addressing, then assigns the stored one while
 * DataSource.InUndoRedo is true. Calling Restore on the returned memento puts the text back.
 */
using Graphics.Objects;
using Editors;
using Graphics.Mementos;
using System.Collections.Generic;

namespace DataSourceExpressionUndo
{
    class DataSourceExpressionMemento : GraphicsMemento
    {
        private int objectIndex;
        private object expression;
        /// <summary>
        /// Null when built by the two-argument constructor; both places that read it treat null
        /// like an empty string.
        /// </summary>
        private object childName;
        public DataSourceExpressionMemento(int objectIndex, string expression)
        {
            this.objectIndex = objectIndex;
            this.expression = expression;
        }

        public DataSourceExpressionMemento(int objectIndex, string childName, string expression)
        {
            this.objectIndex = objectIndex;
            this.childName = childName;
            this.expression = expression;
        }

        public override Memento.IMemento<List<object>> Restore(List<object> objects)
        {
            IGraphicObject graphicObject = (IGraphicObject)objects[objectIndex];

            // A non-GGrouping object at the index is used as the grid even when a name is set; any
            // object that is not a GMatrixGrid fails the cast below.
            if (!string.IsNullOrEmpty((string)childName) && graphicObject is GGrouping)
            {
                graphicObject = ((GGrouping)graphicObject).FindChildByName((string)childName);
            }

            var dataSource = ((GMatrixGrid)graphicObject).DataSource;

            // Both branches assign it; for example, a null childName produces a memento with index
            // only, and "Grid2" produces one that searches for "Grid2" again.
            Memento.IMemento<List<object>> undoMemento = null;
            if (string.IsNullOrEmpty((string)childName))
            {
                undoMemento = new DataSourceExpressionMemento(objectIndex, dataSource.Expression);
            }
            else
            {
                undoMemento = new DataSourceExpressionMemento(objectIndex, (string)childName, dataSource.Expression);
            }

            ((GMatrixGrid)graphicObject).DataSource.InUndoRedo = true;
            ((GMatrixGrid)graphicObject).DataSource.Expression = (string)expression;
            ((GMatrixGrid)graphicObject).DataSource.InUndoRedo = false;
            // The returned memento holds the expression that was active just before this restore.
            return undoMemento;
        }
    }
}
