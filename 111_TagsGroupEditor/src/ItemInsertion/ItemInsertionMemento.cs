/*
 * Inserts a stored TagsGroupItem back into a tags group at a fixed position; the group is the
 * document element at tagsGroupIndex, viewed as an IList<TagsGroupItem>. Restore returns an
 * IndexedItemRemovalMemento for the same two indices, so the pair toggles between inserting into
 * and removing from the same slot.
 */
using System.Collections;
using System.Collections.Generic;
using Memento;
using TagsGroupEditor;
using TagsGroupEditor.Mementos;
using ItemRemovalByIndex;

namespace ItemInsertion
{
    /// <summary>
    /// Memento for restoring when a group child is insterted
    /// </summary>
    class ItemInsertionMemento : TagsGroupMemento
    {
        private object tagGroupItem;
        private int tagsGroupIndex, indexToInsert;

        public ItemInsertionMemento(int indexinCollection, int indexToInsert, TagsGroupItem tagGroupItem)
        {
            this.tagsGroupIndex = indexinCollection;
            this.tagGroupItem = tagGroupItem;
            this.indexToInsert = indexToInsert;
        }

        public override IMemento<ArrayList> Restore(ArrayList activeDocument)
        {
            IList<TagsGroupItem> tagsGroup = activeDocument[tagsGroupIndex] as IList<TagsGroupItem>;
            IndexedItemRemovalMemento restoreInsertedTagMemento = 
                new IndexedItemRemovalMemento(tagsGroupIndex, indexToInsert);
            // Insert shifts later items up by one; for example, inserting x at 0 into [a,b] gives
            // [x,a,b], and the returned memento removes index 0 again.
            tagsGroup.Insert(indexToInsert, (TagsGroupItem)tagGroupItem);
            return restoreInsertedTagMemento;
        }
    }
}
