/*
 * Undo snapshot of one tag item's name, identified by group and item index. Restoring it swaps
 * names and returns the opposite snapshot, so undo and redo alternate.
 */
using System.Collections;
using System.Collections.Generic;
using Memento;

namespace TagNameMementos
{
    internal class TagNameMemento : TagsGroupEditor.Mementos.TagsGroupMemento
    {
        private object tagName;
        private int groupIndex;
        private int itemIndex;
        public TagNameMemento(int groupIndex, int itemIndex, string tagName)
        {
            this.tagName = tagName;
            this.groupIndex = groupIndex;
            this.itemIndex = itemIndex;
        }
        public override IMemento<ArrayList> Restore(ArrayList target)
        {
            IMemento<ArrayList> result = null;
            // A negative item index restores nothing and returns null. Example: stored "A",
            // current "B" gives the item "A" and a returned memento holding "B".
            if (this.itemIndex >= 0)
            {
                TagsGroupEditor.TagsGroupItem tagsGroupItem = (target[this.groupIndex] as IList<TagsGroupEditor.TagsGroupItem>)[this.itemIndex];
                result = new TagNameMemento(this.groupIndex, this.itemIndex, tagsGroupItem.TagName);
                tagsGroupItem.TagName = (string)this.tagName;
            }
            return result;
        }
    }
}
