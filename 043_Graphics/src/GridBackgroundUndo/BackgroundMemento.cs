/*
 * Reverts a grid's Background brush for undo and redo. The grid is found by its index in the shape
 * list, and by child name inside a grouping when one was stored. Restore swaps the stored brush in
 * and hands back an inverse memento built from the brush it displaced.
 */
using System.Collections.Generic;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;

namespace GridBackgroundUndo
{
    class BackgroundMemento : Graphics.Mementos.GraphicsMemento
    {
        private int shapeIndex;
        private object savedBrush;
        private object childName;

        public BackgroundMemento(
            int lShape, 
            GPropBrush state)
        {
            shapeIndex = lShape;
            savedBrush = state;
        }

        public BackgroundMemento(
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

            GPropBrush exp = ((GMatrixGrid)o).Background;

            IMemento<List<object>> state;
            GPropBrush clone = exp.Clone() as GPropBrush;
            // The inverse memento is given a child name only when this one had one, so it targets
            // the same grid.
            if (string.IsNullOrEmpty((string)childName))
            {
                state = new BackgroundMemento(shapeIndex, clone);
            }
            else
            {
                state = new BackgroundMemento(shapeIndex, (string)childName, clone);
            }

            // InUndoRedo is raised just for this write and cleared afterwards.
            exp.InUndoRedo = true;
            exp.SetValue(savedBrush, string.Empty);
            exp.InUndoRedo = false;

            return state;
        }

    }

}
