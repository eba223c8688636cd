/*
 * Undoes or redoes a change to the selected index of a user object's Stretch property. The object
 * is found by its index in the list passed to Restore, or, when a child name is given and that
 * entry is a grouping, by the child found under that name. Each Restore returns the opposite step:
 * a memento holding 2, applied while the index is 0, sets 2 and returns a memento holding 0.
 */
using Graphics.Objects;
using Graphics.Objects.Properties;

using Memento;

namespace ComboMementos
{
    internal class ComboSelectionMemento : Graphics.Mementos.GraphicsMemento
    {
        private int objectIndex;
        private object childName;
        private int selectedIndex;

        public ComboSelectionMemento(int objectIndex, int selectedIndex)
        {
            this.objectIndex = objectIndex;
            this.selectedIndex = selectedIndex;
        }

        public ComboSelectionMemento(int objectIndex, string childName, int selectedIndex)
        {
            this.objectIndex = objectIndex;
            this.childName = childName;
            this.selectedIndex = selectedIndex;
        }

        public override Memento.IMemento<System.Collections.Generic.List<object>> Restore(System.Collections.Generic.List<object> objects)
        {
            var graphicObject = (IGraphicObject)objects[objectIndex];
            if (graphicObject is GGrouping && !string.IsNullOrEmpty((string)childName))
            {
                graphicObject = ((GGrouping)graphicObject).FindChildByName((string)childName);
            }

            // The target must be a GUserObject here, or the cast throws InvalidCastException.
            var stretch = ((GUserObject)graphicObject).Stretch;
            Memento.IMemento<System.Collections.Generic.List<object>> undoMemento;

            if (string.IsNullOrEmpty((string)childName))
            {
                undoMemento = new ComboSelectionMemento(objectIndex, stretch.SelectedIndex);
            }
            else
            {
                undoMemento = new ComboSelectionMemento(objectIndex, (string)childName, stretch.SelectedIndex);
            }

            stretch.InUndoRedo = true;
            stretch.SelectedIndex = selectedIndex;
            stretch.InUndoRedo = false;

            return undoMemento;
        }
    }

}
