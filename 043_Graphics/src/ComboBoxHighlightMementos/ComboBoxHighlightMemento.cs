/*
 * Restores a combo box's highlight-item brush to a recorded state and produces the memento that
 * reverses that restore. The combo box is found in the object list by index, or as a named child
 * when that entry is a grouping. Its current highlight brush is cloned into the returned memento,
 * then the recorded brush is applied to it in place.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using System.Collections.Generic;

namespace ComboBoxHighlightMementos
{
    class ComboBoxHighlightMemento : GraphicsMemento
    {
        int ObjectIndex;
        object PropertyValue;
        /// <summary>
        /// Same role as a child name: when empty, the object at ObjectIndex is itself the combo
        /// box.
        /// </summary>
        object SubObjName = null;

        public ComboBoxHighlightMemento(int objectIndex, GPropBrush brush)
        {
            ObjectIndex = objectIndex;
            PropertyValue = brush;
        }

        public ComboBoxHighlightMemento(int objectIndex, string subObjName, GPropBrush brush)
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

            // Example: stored red, current blue; Restore makes the highlight red and returns a
            // memento holding a blue clone.
            GPropBrush brush = (obj as GComboBox).HighlightItem;

            IMemento<List<object>> SavedMemento;
            if (string.IsNullOrEmpty(SubObjName as string))
            {
                SavedMemento = new ComboBoxHighlightMemento(
                            ObjectIndex,
                            (brush.Clone() as GPropBrush));
            }
            else
            {             
                SavedMemento = new ComboBoxHighlightMemento(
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
