/*
 * Removes a given TagsGroupItem object from a tags group, locating it through IndexOf and Remove.
 * It returns an ItemInsertionMemento that puts the object back at the position it had.
 */
using System.Collections;
using System.Collections.Generic;
using Memento;
using TagsGroupEditor;
using TagsGroupEditor.Mementos;
using ItemInsertion;

namespace ItemRemovalByReference
{
    class ReferencedItemRemovalMemento : TagsGroupMemento
    {
        private int tagsGroupIndex;
        private object tagGroupItem;

        public ReferencedItemRemovalMemento(int tagsGroupIndex, TagsGroupItem tagGroupItem)
        {
            this.tagsGroupIndex = tagsGroupIndex;
            this.tagGroupItem = tagGroupItem;
        }

        public override IMemento<ArrayList> Restore(ArrayList activeDocument)
        {
            IList<TagsGroupItem> tagsGroup = activeDocument[tagsGroupIndex] as IList<TagsGroupItem>;
            // IndexOf runs before Remove, since afterwards the item no longer has a position; if
            // the same reference appears twice, both calls act on its first occurrence.
            ItemInsertionMemento restoreDeletedTagMemento =
                new ItemInsertionMemento(tagsGroupIndex, tagsGroup.IndexOf((TagsGroupItem)tagGroupItem), (TagsGroupItem)tagGroupItem);
            tagsGroup.Remove((TagsGroupItem)tagGroupItem);
            return restoreDeletedTagMemento;
        }
    }
}
