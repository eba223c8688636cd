/*
 * Undoes or redoes a change to a combo box's foreground brush. Restore resolves the target from
 * the object list by index and, for groupings, by child name. It then saves a clone of the current
 * foreground into the memento it returns before writing the stored brush values into the existing
 * brush object.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using System.Collections.Generic;

namespace ComboBoxForegroundMementos
{
    class ComboBoxForegroundMemento : GraphicsMemento
    {
        int ObjectIndex;
        object PropertyValue;
        /// <summary>
        /// Null or empty targets the object at ObjectIndex directly; the returned memento carries
        /// the same name so it targets the same child.
        /// </summary>
        object ChildName = null;

        public ComboBoxForegroundMemento(int objectIndex, GPropBrush br)
        {
            ObjectIndex = objectIndex;
            PropertyValue = br;
        }

        public ComboBoxForegroundMemento(int objectIndex, string childName, GPropBrush b)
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

            GPropBrush brush = (g as GComboBox).Foreground;

            IMemento<List<object>> SavedMemento;
            if (string.IsNullOrEmpty(ChildName as string))
            {
                SavedMemento = new ComboBoxForegroundMemento(
                            ObjectIndex,
                            (brush.Clone() as GPropBrush));
            }
            else
            {             
                SavedMemento = new ComboBoxForegroundMemento(
                            ObjectIndex,
                            ChildName as string,
                            (brush.Clone() as GPropBrush));
            }

            // The brush itself is updated rather than the Foreground property replaced, with
            // InUndoRedo true only for the duration of that write.
            brush.InUndoRedo = true;
            brush.SetValue(PropertyValue, "");
            brush.InUndoRedo = false;

            return SavedMemento;
        }
    }
}
