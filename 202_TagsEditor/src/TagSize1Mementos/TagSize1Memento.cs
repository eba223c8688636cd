/*
 * Undoes or redoes a change to a tag's first array size. Restore resolves the tag from the stored
 * dotted name and records the wrapper's current Size1 and the tag's AtomicName in a reverse
 * memento. It then writes the stored size and refreshes the view selection.
 */
using System;
using System.Linq;
using System.Xml.Serialization;

using Kernel.Alarm;
using Kernel.Helpers;
using Kernel.Tag;
using Memento;
using TagsEditor.Controls.TagsList;
using TagsEditor.Mementos;
using WPFHelpers.DataVirtualization;

namespace TagSize1Mementos
{
    internal class TagSize1Memento : TagMemento
    {
        int index;
        int size;
        object oldName = "";

        public TagSize1Memento(int index, int newSize2, string oldName)
        {
            this.index = index;
            this.size = newSize2;
            this.oldName = oldName;
        }

        #region IMemento<VirtualizingCollection<TagWrapper>> Members

        /// <summary>
        /// Eseguo l'undo o il redo
        /// </summary>
        /// <param name="tagsColl">La lista dei tag</param>
        public override IMemento<VirtualizingCollection<TagWrapper>> Restore(VirtualizingCollection<TagWrapper> tagsColl)
        {
            TagWrapper tagWr = tagsColl[this.index].Data;

            ITypeString actTag = tagWr.GetTagFromTagObject(tagWr.TagObject, ((string)this.oldName).Split('.').ToList());

            // Uses AtomicName directly, with no '/' split as in the comm and description mementos.
            IMemento<VirtualizingCollection<TagWrapper>> reverseMemento =
                                            new TagSize1Memento(index, tagWr.Size1, actTag.AtomicName);

            tagWr.Index = this.index;
            tagWr.Size1 = this.size;
            // If the setter left a different value, for example the stored size is 5 but Size1
            // stays 3, null is returned. The view is then not refreshed.
            if (tagWr.Size1 != this.size)
                return null;

            tagWr.View.SetSelectedProperty(tagWr, false);
            tagWr.View.SetSelectedItem(tagWr, false);

            return reverseMemento;
        }

        #endregion
    }
}
