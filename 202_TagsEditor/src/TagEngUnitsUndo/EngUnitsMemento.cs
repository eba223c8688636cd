/*
 * Undo and redo step for a numeric tag's engineering-units text. Restore finds the tag by its
 * dotted path under the wrapper at the stored row and saves the current text in a new memento. It
 * then writes the stored text, updates the view's selection and returns the new memento, which
 * reverses this step when restored.
 */
using System;
using System.Linq;
using Kernel.Tag;
using TagsEditor.Mementos;
using WPFHelpers.DataVirtualization;
using TagsEditor.Controls.TagsList;

namespace TagEngUnitsUndo
{
    class EngUnitsMemento : TagMemento
    {
        private int index;
        private object tagPath;
        private object engUnits;

        public EngUnitsMemento(int i, string path, string value)
        {
            tagPath = "";
            engUnits = "";
            index = i;
            tagPath = path;
            engUnits = value;
        }

        public override Memento.IMemento<VirtualizingCollection<TagWrapper>> Restore(VirtualizingCollection<TagWrapper> tagWrapperCollection)
        {
            TagWrapper container = tagWrapperCollection[index].Data;
            ITagNumeric tag = container.GetTagFromTagObject(container.TagObject, ((string)tagPath).Split('.').ToList()) as ITagNumeric;
            var memento = new EngUnitsMemento(index, (string)tagPath, tag.EngUnits.ValueString);

            // Compared before the write, so this is true when the text does not change. It is also
            // set true below when the list has another item, or none, selected.
            var isSelected = tag.EngUnits.ValueString.Equals((string)engUnits);
            tag.EngUnits.ValueString = (string)engUnits;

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
            // Runs whether or not reselection is allowed.
            container.View.SetSelectedItem(container, false);

            return memento;
        }
    }
}
