/*
 * Restores a list box's highlight-item brush and returns the memento that reverses the restore.
 * Restore looks up the object list entry at ObjectIndex and substitutes the grouping child named
 * by SubObjName when one is set. It clones the current highlight brush into the new memento and
 * then applies the stored brush to the live brush in place.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using System.Collections.Generic;

namespace ListBoxHighlightMementos
{
    class ListBoxHighlightMemento : GraphicsMemento
    {
        int ObjectIndex;
        object PropertyValue;
        /// <summary>
        /// Null or empty leaves the top-level entry as the target; a non-empty name on a
        /// non-grouping entry is ignored for lookup but still copied into the inverse memento.
        /// </summary>
        object SubObjName = null;

        public ListBoxHighlightMemento(int objectIndex, GPropBrush brush)
        {
            ObjectIndex = objectIndex;
            PropertyValue = brush;
        }

        public ListBoxHighlightMemento(int objectIndex, string subObjName, GPropBrush brush)
        {
            ObjectIndex = objectIndex;
            SubObjName = subObjName;
            PropertyValue = brush;
        }

        public override Memento.IMemento<List<object>> Restore(List<object> objects)
        {
            IGraphicObject obj = objects[ObjectIndex] as IGraphicObject;

            if (obj is GGrouping && !string.IsNullOrEmpty(SubObjName as string))
            {
                obj = (obj as GGrouping).FindChildByName(SubObjName as string);
            }

            GPropBrush brush = (obj as GListBox).HighlightItem;

            IMemento<List<object>> SavedMemento;
            if (string.IsNullOrEmpty(SubObjName as string))
            {
                SavedMemento = new ListBoxHighlightMemento(
                            ObjectIndex,
                            (brush.Clone() as GPropBrush));
            }
            else
            {             
                SavedMemento = new ListBoxHighlightMemento(
                            ObjectIndex,
                            SubObjName as string,
                            (brush.Clone() as GPropBrush));
            }

            brush.InUndoRedo = true;
            brush.SetValue(PropertyValue, "");
            brush.InUndoRedo = false;

            return SavedMemento;
        }
    }
}
