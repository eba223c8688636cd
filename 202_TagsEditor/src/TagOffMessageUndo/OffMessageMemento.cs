/*
 * Undo and redo step for a boolean tag's off-message text. Restore resolves the tag by its dotted
 * path, keeps the present message in a new memento, writes the stored message, updates the view's
 * selection and returns the new memento. Restoring the returned memento swaps the text back.
 */
using System;
using System.Linq;
using Kernel.Tag;
using TagsEditor.Mementos;
using WPFHelpers.DataVirtualization;
using TagsEditor.Controls.TagsList;

namespace TagOffMessageUndo
{
    class OffMessageMemento : TagMemento
    {
        private int index;
        private object tagPath;
        private object offMessage;

        public OffMessageMemento(int i, string path, string value)
        {
            tagPath = "";
            index = i;
            tagPath = path;
            offMessage = value;
        }

        public override Memento.IMemento<VirtualizingCollection<TagWrapper>> Restore(VirtualizingCollection<TagWrapper> tagWrapperCollection)
        {
            TagWrapper container = tagWrapperCollection[index].Data;
            ITagBool tag = container.GetTagFromTagObject(container.TagObject, ((string)tagPath).Split('.').ToList()) as ITagBool;
            var memento = new OffMessageMemento(index, (string)tagPath, tag.OffMsg.ValueString);

            tag.OffMsg.ValueString = (string)offMessage;

            // Starts false and does not depend on the text. SetSelectedProperty therefore runs
            // only when reselection is allowed and the list has another item, or nothing,
            // selected.
            var isSelected = false;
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
            // Always runs, so the wrapper ends up as the selected item.
            container.View.SetSelectedItem(container, false);

            return memento;
        }
    }
}
