/*
 * Swaps a MultiTagViewer's SpaceBetweenCells value with a stored number for undo and redo, on a
 * top-level shape or on a named child of a grouping. Restore records the current value in a new
 * memento, writes the stored value while InUndoRedo is raised, and returns the new memento.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Memento;
using System.Collections.Generic;

namespace SpaceBetweenCellsMementos
{
    class SpaceBetweenCellsMemento : GraphicsMemento
    {
        private int host;
        private double prop;
        private string childName;

        public SpaceBetweenCellsMemento(int host, double prop)
        {
            this.host = host;
            this.prop = prop;
        }

        public SpaceBetweenCellsMemento(int host, string childName, double prop)
        {
            this.host = host;
            this.prop = prop;
            this.childName = childName;
        }

        public override IMemento<List<object>> Restore(List<object> this_shapes)
        {
            IGraphicObject obj = (IGraphicObject)this_shapes[host];
            if (obj is GGrouping && !string.IsNullOrEmpty(childName))
            {
                obj = ((GGrouping)obj).FindChildByName(childName);
            }

            // A double is copied by value, so no clone is needed; for example, a stored 5.0 and a
            // current 8.0 give a returned memento holding 8.0, while the viewer becomes 5.0.
            double temp = ((MultiTagViewer)obj).SpaceBetweenCells.Value;
            IMemento<List<object>> memento;
            if (string.IsNullOrEmpty(childName))
                memento = new SpaceBetweenCellsMemento(host, temp);
            else
                memento = new SpaceBetweenCellsMemento(host, childName, temp);
            ((MultiTagViewer)obj).SpaceBetweenCells.InUndoRedo = true;

            ((MultiTagViewer)obj).SpaceBetweenCells.Value = this.prop;
            
            ((MultiTagViewer)obj).SpaceBetweenCells.InUndoRedo = false;

            
            return memento;
        }
    }
}
