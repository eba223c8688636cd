/*
 * Removes the TagsGroupItem at a given index of a tags group, viewed as an IList<TagsGroupItem>.
 * It returns an ItemInsertionMemento that reinserts that same object at that index, so the two
 * classes form an undo/redo pair.
 */
using System.Collections;
using System.Collections.Generic;
using Memento;
using TagsGroupEditor;
using TagsGroupEditor.Mementos;
using ItemInsertion;

namespace ItemRemovalByIndex
{
   class IndexedItemRemovalMemento : TagsGroupMemento
    {
        private int tagsGroupIndex, indexInTagsGroup;

        public IndexedItemRemovalMemento(int tagsGroupIndex, int indexInTagsGroup)
        {
            this.tagsGroupIndex = tagsGroupIndex;
            this.indexInTagsGroup = indexInTagsGroup;
        }

        public override IMemento<ArrayList> Restore(ArrayList activeDocument)
        {
            IList<TagsGroupItem> tagsGroup = activeDocument[tagsGroupIndex] as IList<TagsGroupItem>;
            // Read before RemoveAt, so the inverse holds the removed object rather than the item
            // that moves into its slot; removing index 0 of [a,b] records a at 0.
            TagsGroupItem tag = tagsGroup[indexInTagsGroup];
            ItemInsertionMemento restoreDeletedTagMemento = new ItemInsertionMemento(tagsGroupIndex, indexInTagsGroup, tag);
            tagsGroup.RemoveAt(indexInTagsGroup);
            return restoreDeletedTagMemento;
        }
    }
}
