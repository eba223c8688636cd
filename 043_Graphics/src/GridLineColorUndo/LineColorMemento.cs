/*
 * Restores a grid's LineColor brush for undo and redo and returns the memento that reverses the
 * restore. The target is located by index into the list passed to Restore, then by child name when
 * the entry is a grouping and a name was stored.
 */
using System.Collections.Generic;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;

namespace GridLineColorUndo
{
    class LineColorMemento : Graphics.Mementos.GraphicsMemento
    {
        private int shapeIndex;
        private object savedBrush;
        private object childName;

        public LineColorMemento(
            int lShape, 
            GPropBrush state)
        {
            shapeIndex = lShape;
            savedBrush = state;
        }

        /// <summary>
        /// Variant for a grid nested in a GGrouping; only the name is kept, and it is matched with
        /// FindChildByName each time Restore runs.
        /// </summary>
        public LineColorMemento(
            int lShape, 
            string name, 
            GPropBrush state)
        {
            shapeIndex = lShape;
            childName = name;
            savedBrush = state;
        }


        public override IMemento<List<object>> Restore(List<object> shapeList)
        {
            IGraphicObject o = (IGraphicObject)shapeList[shapeIndex];
            if (o is GGrouping && !string.IsNullOrEmpty((string)childName))
            {
                o = ((GGrouping)o).FindChildByName((string)childName);
            }

            GPropBrush exp = ((GMatrixGrid)o).LineColor;

            IMemento<List<object>> state;
            // Clone of the current brush, captured before exp is overwritten.
            GPropBrush b = exp.Clone() as GPropBrush;
            if (string.IsNullOrEmpty((string)childName))
            {
                state = new LineColorMemento(shapeIndex, b);
            }
            else
            {
                state = new LineColorMemento(shapeIndex, (string)childName, b);
            }

            exp.InUndoRedo = true;
            exp.SetValue(savedBrush, string.Empty);
            exp.InUndoRedo = false;

            return state;
        }

    }

}
