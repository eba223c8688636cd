/*
 * Undoes or redoes a change to one grid's alternate line colour brush. Restore writes the saved
 * brush back and returns a new memento holding the brush it replaced, so applying that result
 * reverts the step again.
 */
using System.Collections.Generic;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;

namespace GridAltLineColorUndo
{
    class AltLineColorMemento : Graphics.Mementos.GraphicsMemento
    {
        private int shapeIndex;
        private object savedBrush;
        private object childName;

        public AltLineColorMemento(
            int lShape, 
            GPropBrush state)
        {
            shapeIndex = lShape;
            savedBrush = state;
        }

        public AltLineColorMemento(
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
            // Only a GGrouping entry with a non-empty saved name is searched for a child;
            // otherwise the entry itself is cast to GMatrixGrid below.
            if (o is GGrouping && !string.IsNullOrEmpty((string)childName))
            {
                o = ((GGrouping)o).FindChildByName((string)childName);
            }

            GPropBrush exp = ((GMatrixGrid)o).AltLineColor;

            IMemento<List<object>> state;
            // Cloned before SetValue changes exp, so the returned memento keeps the brush from
            // before this restore.
            GPropBrush alinecolor = exp.Clone() as GPropBrush;
            if (string.IsNullOrEmpty((string)childName))
            {
                state = new AltLineColorMemento(shapeIndex, alinecolor);
            }
            else
            {
                state = new AltLineColorMemento(shapeIndex, (string)childName, alinecolor);
            }

            exp.InUndoRedo = true;
            exp.SetValue(savedBrush, string.Empty);
            exp.InUndoRedo = false;

            return state;
        }

    }

}
