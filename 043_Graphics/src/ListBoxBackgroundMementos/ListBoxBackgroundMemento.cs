/*
 * Reverses a change to a list box's background brush. Restore picks the list box from the object
 * list by index, descending into a grouping by child name when one is stored. It records a clone
 * of the present background in a new memento, applies the stored brush values in place and returns
 * that new memento for the opposite direction.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using System.Collections.Generic;

namespace ListBoxBackgroundMementos
{
    class ListBoxBackgroundMemento : GraphicsMemento
    {
        int ObjectIndex;
        object PropertyValue;
        /// <summary>
        /// Null or empty means no child lookup; the same value is passed on to the inverse memento.
        /// </summary>
        object ChildName = null;

        public ListBoxBackgroundMemento(int objectIndex, GPropBrush br)
        {
            ObjectIndex = objectIndex;
            PropertyValue = br;
        }

        public ListBoxBackgroundMemento(int objectIndex, string childName, GPropBrush b)
        {
            ObjectIndex = objectIndex;
            ChildName = childName;
            PropertyValue = b;
        }

        public override Memento.IMemento<List<object>> Restore(List<object> objects)
        {
            IGraphicObject GObj = objects[ObjectIndex] as IGraphicObject;

            if (GObj is GGrouping && !string.IsNullOrEmpty(ChildName as string))
            {
                GObj = (GObj as GGrouping).FindChildByName(ChildName as string);
            }

            GPropBrush brush = (GObj as GListBox).Background;

            IMemento<List<object>> SavedMemento;
            if (string.IsNullOrEmpty(ChildName as string))
            {
                SavedMemento = new ListBoxBackgroundMemento(
                            ObjectIndex,
                            (brush.Clone() as GPropBrush));
            }
            else
            {             
                SavedMemento = new ListBoxBackgroundMemento(
                            ObjectIndex,
                            ChildName as string,
                            (brush.Clone() as GPropBrush));
            }

            // InUndoRedo is raised only around SetValue and lowered straight after, leaving the
            // flag false once Restore returns.
            brush.InUndoRedo = true;
            brush.SetValue(PropertyValue, "");
            brush.InUndoRedo = false;

            return SavedMemento;
        }
    }
}
