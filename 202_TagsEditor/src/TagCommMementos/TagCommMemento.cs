/*
 * Undoes or redoes a change to a tag's communication setting. Restore takes the wrapper at the
 * stored row and resolves the tag from the stored dotted name. It records the tag's current name
 * and comm value in a new memento of the same type, then overwrites the comm value, so the
 * returned memento reverses this step. The stored string goes through CommURI and its Uri is what
 * gets written.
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

namespace TagCommMementos
{
    internal class TagCommMemento : TagMemento
    {
        /// <summary>
        /// Row position in the virtualizing collection; Restore reads tagsColl at it and copies it
        /// into the wrapper's Index.
        /// </summary>
        int index;
        object oldName = "";
        object oldComm = "";

        public TagCommMemento(int index, string oldName, string oldComm)
        {
            this.index = index;
            this.oldName = oldName;
            this.oldComm = oldComm;
        }

        #region IMemento<VirtualizingCollection<TagWrapper>> Members
        /// <summary>
        /// Eseguo l'undo o il redo
        /// </summary>
        /// <param name="tagsColl">La lista dei tag</param>
        public override IMemento<VirtualizingCollection<TagWrapper>> Restore(VirtualizingCollection<TagWrapper> tagsColl)
        {
            TagWrapper tagWr = tagsColl[this.index].Data;

            ITag actTag = tagWr.GetTagFromTagObject(tagWr.TagObject, ((string)this.oldName).Split('.').ToList()) as ITag;

            // Built before any write so it holds the current values. Only the second '/'-separated
            // segment of the name is kept, for example "X/Y" gives "Y", so the name must contain a
            // '/'.
            IMemento<VirtualizingCollection<TagWrapper>> reverseMemento =
                                    new TagCommMemento(this.index, actTag.Name.ValueString.Split('/')[1], actTag.Comm.ValueString);

            tagWr.Index = this.index;

            ICommURI newComm = new CommURI((string)oldComm);

            actTag.Comm.ValueString = newComm.Uri;

            bool updateGrid = false;
            if (tagWr.View.CanReselectInUndoRedo)
            {
                // The property panel is refreshed only when another row, or no row, is selected.
                if (tagWr.View.TagList.SelectedItem?.Data != tagWr)
                    updateGrid = true;

                if (updateGrid)
                    tagWr.View.SetSelectedProperty(tagWr, false);
            }
            // The row is selected with true here, while the other tag mementos pass false.
            tagWr.View.SetSelectedItem(tagWr, true);

            return reverseMemento;
        }
        #endregion
    }
}
