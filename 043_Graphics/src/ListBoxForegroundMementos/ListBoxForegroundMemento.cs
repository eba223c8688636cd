/*
 * Undoes or redoes a list box foreground brush change. The target list box comes from the object
 * list index, or from a named child of a grouping. Restore clones its current foreground into the
 * returned memento before overwriting that brush with the stored values, so the clone and the
 * stored brush trade places on each call.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using System.Collections.Generic;

namespace ListBoxForegroundMementos
{
    class ListBoxForegroundMemento : GraphicsMemento
    {
        int ObjectIndex;
        object PropertyValue;
        /// <summary>
        /// When null or empty the entry at ObjectIndex is used as-is; a grouping's child is
        /// searched only for a non-empty name.
        /// </summary>
        object ChildName = null;

        public ListBoxForegroundMemento(int objectIndex, GPropBrush br)
        {
            ObjectIndex = objectIndex;
            PropertyValue = br;
        }

        public ListBoxForegroundMemento(int objectIndex, string childName, GPropBrush b)
        {
            ObjectIndex = objectIndex;
            ChildName = childName;
            PropertyValue = b;
        }

        public override Memento.IMemento<List<object>> Restore(List<object> objects)
        {
            IGraphicObject g = objects[ObjectIndex] as IGraphicObject;

            if (g is GGrouping && !string.IsNullOrEmpty(ChildName as string))
            {
                g = (g as GGrouping).FindChildByName(ChildName as string);
            }

            GPropBrush brush = (g as GListBox).Foreground;

            IMemento<List<object>> SavedMemento;
            if (string.IsNullOrEmpty(ChildName as string))
            {
                // Cloning comes before SetValue because the write changes this brush object in
                // place.
                SavedMemento = new ListBoxForegroundMemento(
                            ObjectIndex,
                            (brush.Clone() as GPropBrush));
            }
            else
            {             
                SavedMemento = new ListBoxForegroundMemento(
                            ObjectIndex,
                            ChildName as string,
                            (brush.Clone() as GPropBrush));
            }

            brush.InUndoRedo = true;
            brush.SetValue(PropertyValue, "");
            brush.InUndoRedo = false;

            return SavedMemento;
        }
    }
}
