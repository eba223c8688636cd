/*
 * Undoes or redoes a change to a tag's second array size. It follows the same steps as the
 * first-size memento, but reads and writes Size2. The reverse memento holds the wrapper's current
 * Size2 and the tag's AtomicName.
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

namespace TagSize2Mementos
{
    internal class TagSize2Memento : TagMemento
    {
        int index;
        int size;
        object oldName = "";

        /// <summary>
        /// The newSize2 argument is kept as the size that Restore will apply.
        /// </summary>
        public TagSize2Memento(int index, int newSize2, string oldName)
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

            IMemento<VirtualizingCollection<TagWrapper>> reverseMemento =
                                new TagSize2Memento(index, tagWr.Size2, actTag.AtomicName);

            tagWr.Index = this.index;
            // The value is read back after the write. Null is returned instead of the reverse
            // memento when they differ, and the selection is not touched in that case.
            tagWr.Size2 = this.size;
            if (tagWr.Size2 != this.size)
                return null;

            tagWr.View.SetSelectedProperty(tagWr, false);
            tagWr.View.SetSelectedItem(tagWr, false);

            return reverseMemento;
        }

        #endregion
    }
}
