/*
 * Undoes or redoes a change to a tag's description. Restore takes the wrapper at the stored row
 * index and resolves the tag from the stored dotted name. It captures the tag's current name and
 * description in a reverse memento, writes back the stored description, and updates the view
 * selection. The caller receives the reverse memento, and applying it restores the value that was
 * just replaced.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using Kernel.Alarm;
using Kernel.Tag;
using Kernel.Helpers;
using Memento;
using TagsEditor.Mementos;

using WPFHelpers.DataVirtualization;
using TagsEditor.Controls.TagsList;

namespace TagDescriptionMementos
{
    internal class TagDescriptionMemento : TagMemento
    {
        int index;
        object oldName = "";
        object oldDescription = "";

        public TagDescriptionMemento(int index, string oldName, string oldDescription)
        {
            this.index = index;
            this.oldName = oldName;
            this.oldDescription = oldDescription;
        }

        #region IMemento<VirtualizingCollection<TagWrapper>> Members
        /// <summary>
        /// Eseguo l'undo o il redo
        /// </summary>
        /// <param name="tagsColl">La lista dei tag</param>
        public override IMemento<VirtualizingCollection<TagWrapper>> Restore(VirtualizingCollection<TagWrapper> tagsColl)
        {
            TagWrapper tagWr = tagsColl[this.index].Data;

            // The dotted name is split into a path list for the lookup, for example "A.B" becomes
            // ["A", "B"]. The result is cast to ITag and used without a null check.
            ITag actTag = tagWr.GetTagFromTagObject(tagWr.TagObject, ((string)this.oldName).Split('.').ToList()) as ITag;

            // Captured before the write. Split('/')[1] keeps the second segment of the current
            // name, so "X/Y" gives "Y".
            IMemento<VirtualizingCollection<TagWrapper>> reverseMemento =
                new TagDescriptionMemento(this.index, actTag.Name.ValueString.Split('/')[1], actTag.Description.ValueString);

            tagWr.Index = this.index;
            // The stored string is written as is, with no CommURI conversion as in the comm
            // memento.
            actTag.Description.ValueString = (string)this.oldDescription;
            bool updateGrid = false;
            if (tagWr.View.CanReselectInUndoRedo)
            {
                // The property panel is refreshed only when a different row, or no row, is selected.
                DataWrapper<TagWrapper> selectedRow = tagWr.View.TagList.SelectedItem as DataWrapper<TagWrapper>;
                if (selectedRow == null || selectedRow.Data != tagWr)
                    updateGrid = true;

                if (updateGrid)
                    tagWr.View.SetSelectedProperty(tagWr, false);
            }
            tagWr.View.SetSelectedItem(tagWr, false);

            return reverseMemento;
        }
        #endregion
    }
}
