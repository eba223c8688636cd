/*
 * Undoes or redoes a change to a tag's data type. Restore resolves the tag from the stored dotted
 * name and snapshots the wrapper's type, dimension and three sizes, together with the tag's name,
 * into a reverse memento. It then applies the stored type and layout with TView.allowUndoRedo
 * cleared, refreshes the view selection, and sets the flag back to true before returning.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using Kernel.Alarm;
using TagsEditor;
using Kernel.Helpers;
using Kernel.Tag;
using Memento;
using TagsEditor.Controls.TagsList;
using TagsEditor.Mementos;
using WPFHelpers.DataVirtualization;

namespace TagTypeMementos
{
    internal class TagTypeMemento : TagMemento
    {
        int index;
        object tagType = "";
        int dimension;
        int size1;
        int size2;
        int size3;
        object oldName = "";

        public TagTypeMemento(int index, string TagType, int dimension,
            int size1, int size2, int size3, string oldName)
        {
            this.index = index;
            this.tagType = TagType;
            this.dimension = dimension;
            this.size1 = size1;
            this.size2 = size2;
            this.size3 = size3;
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

            // A reverse memento is built only when the resolved object is an ITag or a TagManager.
            // For any other result it stays null, although the stored values are still applied.
            // Both branches keep the second '/' segment of the name, so "X/Y" gives "Y".
            IMemento<VirtualizingCollection<TagWrapper>> reverseMemento = null;
            if (actTag is ITag)
                reverseMemento = new TagTypeMemento(this.index, tagWr.Type, tagWr.Dimension,
                                                tagWr.Size1, tagWr.Size2, tagWr.Size3, (actTag as ITag).Name.ValueString.Split('/')[1]);
            else
                if (actTag is TagManager)
                    reverseMemento = new TagTypeMemento(this.index, tagWr.Type, tagWr.Dimension,
                                                    tagWr.Size1, tagWr.Size2, tagWr.Size3, (actTag as TagManager).Name.Split('/')[1]);

            TView.allowUndoRedo = false;

            tagWr.Index = this.index;

            //Restore tag type
            tagWr.Type = (string)this.tagType;

            // The dimension and sizes are written after Type, so the stored values are the last
            // ones assigned. Whether the wrapper keeps them is not checked here.
            tagWr.Dimension = this.dimension;
            tagWr.Size1 = this.size1;
            tagWr.Size2 = this.size2;
            tagWr.Size3 = this.size3;

            tagWr.View.SetSelectedProperty(tagWr, false);
            tagWr.View.SetSelectedItem(tagWr, false);

            // Not reached if a setter above throws, which would leave the shared flag false.
            TView.allowUndoRedo = true;

            return reverseMemento;
        }

        #endregion
    }
}
