/*
 * Swaps a grid's Foreground brush back to a saved one during undo or redo. Each Restore call
 * produces its own inverse: it records the brush currently on the grid in a fresh memento, applies
 * the saved brush, and returns that fresh memento.
 */
using System.Collections.Generic;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;

namespace GridForegroundUndo
{
    class ForegroundMemento : Graphics.Mementos.GraphicsMemento
    {
        private int shapeIndex;
        private object savedBrush;
        private object childName;

        /// <summary>
        /// Used for grids stored directly in the shape list; childName stays null, so Restore casts
        /// the list entry itself.
        /// </summary>
        public ForegroundMemento(
            int lShape, 
            GPropBrush state)
        {
            shapeIndex = lShape;
            savedBrush = state;
        }

        public ForegroundMemento(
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

            GPropBrush exp = ((GMatrixGrid)o).Foreground;

            IMemento<List<object>> state;
            // Taken before SetValue runs so the returned memento reflects the brush being
            // replaced.
            GPropBrush paint = exp.Clone() as GPropBrush;
            if (string.IsNullOrEmpty((string)childName))
            {
                state = new ForegroundMemento(shapeIndex, paint);
            }
            else
            {
                state = new ForegroundMemento(shapeIndex, (string)childName, paint);
            }

            exp.InUndoRedo = true;
            exp.SetValue(savedBrush, string.Empty);
            exp.InUndoRedo = false;

            return state;
        }

    }

}
