/*
 * Undo and redo step for a numeric tag's set point, kept as text. Restore resolves the tag by its
 * dotted path, saves the current set point in a new memento, assigns the stored text, refreshes
 * the view's selection and returns the new memento. Restoring the returned memento undoes this
 * step.
 */
using System;
using System.Linq;
using Kernel.Tag;
using TagsEditor.Mementos;
using WPFHelpers.DataVirtualization;
using TagsEditor.Controls.TagsList;

namespace TagSetPointUndo
{
    class SetPointMemento : TagMemento
    {
        private int index;
        private object tagPath;
        private object setPoint;

        public SetPointMemento(int i, string path, string value)
        {
            tagPath = "";
            setPoint = "";
            index = i;
            tagPath = path;
            setPoint = value;
        }

        public override Memento.IMemento<VirtualizingCollection<TagWrapper>> Restore(VirtualizingCollection<TagWrapper> tagWrapperCollection)
        {
            TagWrapper container = tagWrapperCollection[index].Data;
            ITagNumeric tag = container.GetTagFromTagObject(container.TagObject, ((string)tagPath).Split('.').ToList()) as ITagNumeric;
            var memento = new SetPointMemento(index, (string)tagPath, tag.SetPoint.ValueString);

            // The text is compared ordinally before it is overwritten, so "5" and "5.0" count as
            // different. The result is also forced true below when the list selection is elsewhere
            // or empty.
            var isSelected = tag.SetPoint.ValueString.Equals((string)setPoint);
            tag.SetPoint.ValueString = (string)setPoint;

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
            // Called after the property update, whether or not reselection is allowed.
            container.View.SetSelectedItem(container, false);

            return memento;
        }
    }
}
