/*
 * Records and restores which entry an alarm's Order setting has selected. Restore reads the
 * current SelectedIndex into a new memento, assigns the stored index with InUndoRedo raised, and
 * returns the new memento as the inverse step.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using System.Collections.Generic;

namespace App.Undo.Order
{
    class OrderMemento : GraphicsMemento
    {
        private int objectIndex;
        private object childName;
        private int selectedIndex;

        public OrderMemento(int index, int selectedIndex)
        {

            this.objectIndex = index;
            this.selectedIndex = selectedIndex;
        }

        public OrderMemento(int index, string childName, int selectedIndex)
        {

            this.objectIndex = index;
            this.childName = childName;
            this.selectedIndex = selectedIndex;
        }

        public override IMemento<List<object>> Restore(List<object> objects)
        {
            IGraphicObject obj = (IGraphicObject)objects[objectIndex];

            if (obj is GGrouping && !string.IsNullOrEmpty((string)childName))
                obj = ((GGrouping)obj).FindChildByName((string)childName);

            var format = ((GAlarm)obj).Order;
            IMemento<List<object>> State;

            // Example: with a live SelectedIndex of 2 and a stored 0, Restore sets 0 and returns a
            // memento holding 2, whose own Restore sets 2 again; the child name is carried over so
            // the inverse targets the same grouped child.
            if (!string.IsNullOrEmpty((string)childName))
                State = new OrderMemento(objectIndex, (string)childName, format.SelectedIndex);
            else
                State = new OrderMemento(objectIndex, format.SelectedIndex);
           
            format.InUndoRedo = true;
            format.SelectedIndex = selectedIndex;
            format.InUndoRedo = false;
            
            return State;
        }
    }
}
