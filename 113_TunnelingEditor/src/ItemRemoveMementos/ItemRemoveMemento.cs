/*
 * Undo step that removes the item found at itemIndex from one item collection of the ArrayList
 * target and returns an ItemInsertMemento that restores a copy at the item's found position.
 */
using System;
using System.Collections;
using ItemInsertMementos;
using Memento;
using TunnelingEditor;
using TunnelingEditor.Mementos;
using WPFHelpers.Collections;

namespace ItemRemoveMementos
{
    internal class ItemRemoveMemento : TunnelingMemento
    {
        private readonly int collectionIndex;
        private readonly int itemIndex;

        public ItemRemoveMemento(int collectionIndex, int itemIndex)
        {
            this.collectionIndex = collectionIndex;
            this.itemIndex = itemIndex;
        }

        public override IMemento<ArrayList> Restore(ArrayList target)
        {
            var items = (PHIObservableCollectionWpf<TunItem>)target[collectionIndex + 1];

            TunItem item = items[itemIndex];
            // IndexOf and Remove both act on the first element equal to item, so position is
            // itemIndex or an earlier equal entry.
            int position = items.IndexOf(item);
            
            var memento = new ItemInsertMemento(collectionIndex, itemIndex, position, item.Clone() as TunItem);

            items.Remove(item);

            return memento;
        }
    }
}
