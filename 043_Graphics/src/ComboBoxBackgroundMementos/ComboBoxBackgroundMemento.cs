/*
 * Reverses a change to a combo box's background brush within the graphics object list. Restore
 * finds the combo box by list index, or by child name inside a grouping, snapshots its current
 * brush into a new memento, copies the stored brush values onto it and returns the snapshot, so
 * each restore yields its own inverse.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using System.Collections.Generic;

namespace ComboBoxBackgroundMementos
{
    class ComboBoxBackgroundMemento : GraphicsMemento
    {
        int ObjectIndex;
        object PropertyValue;
        /// <summary>
        /// Null or empty means the top-level object at ObjectIndex is the target.
        /// </summary>
        object ChildName = null;

        public ComboBoxBackgroundMemento(int objectIndex, GPropBrush br)
        {
            ObjectIndex = objectIndex;
            PropertyValue = br;
        }

        public ComboBoxBackgroundMemento(int objectIndex, string childName, GPropBrush b)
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

            GPropBrush brush = (g as GComboBox).Background;

            IMemento<List<object>> SavedMemento;
            if (string.IsNullOrEmpty(ChildName as string))
            {
                // A clone is needed because SetValue below writes into this same brush object; a
                // plain reference would end up holding the restored values.
                SavedMemento = new ComboBoxBackgroundMemento(
                            ObjectIndex,
                            (brush.Clone() as GPropBrush));
            }
            else
            {             
                SavedMemento = new ComboBoxBackgroundMemento(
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
