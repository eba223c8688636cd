/*
 * Undo and redo step for a numeric tag's minimum value. Restore resolves the tag from its dotted
 * path and saves its present minimum in a new memento. It assigns the stored value, updates the
 * selection in the view and returns the new memento, which undoes this step when restored.
 */
using System;
using System.Linq;
using Kernel.Tag;
using TagsEditor.Mementos;
using WPFHelpers.DataVirtualization;
using TagsEditor.Controls.TagsList;

namespace TagMinValueUndo
{
    class MinValueMemento : TagMemento
    {
        private int index;
        private object tagPath;
        private object minValue;

        public MinValueMemento(int i, string path, object value)
        {
            tagPath = "";
            index = i;
            tagPath = path;
            minValue = value;
        }

        public override Memento.IMemento<VirtualizingCollection<TagWrapper>> Restore(VirtualizingCollection<TagWrapper> tagWrapperCollection)
        {
            TagWrapper container = tagWrapperCollection[index].Data;
            ITagNumeric tag = container.GetTagFromTagObject(container.TagObject, ((string)tagPath).Split('.').ToList()) as ITagNumeric;
            var memento = new MinValueMemento(index, (string)tagPath, tag.MinValue.Value);

            // Checked before the assignment, using the current value's own Equals. A boxed int 0
            // and a double 0.0 therefore count as different.
            bool isSelected = tag.MinValue.Value.Equals(minValue);
            tag.MinValue.Value = minValue;

            if (container.View.CanReselectInUndoRedo)
            {
                if (container.View.TagList.SelectedItem?.Data != container)
                {
                    isSelected = true;
                }
                if (isSelected)
                {
                    container.View.SetSelectedProperty(container, false);
                }
            }
            // The wrapper is made the selected item even when reselection is not allowed.
            container.View.SetSelectedItem(container, false);

            return memento;
        }
    }
}
