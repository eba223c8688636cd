/*
 * Reverts the DepthIndex expression string of a grid that is either a top-level shape or a named
 * child of a grouping. Restore reads the current expression into an inverse memento before
 * assigning the saved one, so undo and redo can alternate using the returned objects.
 */
using System.Collections.Generic;
using Graphics.Objects;
using Memento;

namespace GridDepthIndexUndo
{
    class DepthIndexMemento : Graphics.Mementos.GraphicsMemento
    {
        private object savedValue;
        private int shapeIndex;
        private object childName;

        public DepthIndexMemento(int lShape, string state)
        {
            shapeIndex = lShape;
            savedValue = state;
        }

        public DepthIndexMemento(int lShape, string name, string state) 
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

            // Example: with shapeIndex 2 and childName "g1", the grouping at shapeList[2] is
            // searched for a child named g1, and the inverse memento is built with (2, "g1", that
            // child's current expression).
            var exp = ((GMatrixGrid)o).DepthIndex;

            IMemento<List<object>> state;
            if (string.IsNullOrEmpty((string)childName))
            {
                state = new DepthIndexMemento(shapeIndex, exp.Expression);
            }
            else
            {
                state = new DepthIndexMemento(shapeIndex, (string)childName, exp.Expression);
            }

            ((GMatrixGrid)o).DepthIndex.InUndoRedo = true;
            ((GMatrixGrid)o).DepthIndex.Expression = (string)savedValue;
            ((GMatrixGrid)o).DepthIndex.InUndoRedo = false;

            return state;
        }
    }
}
