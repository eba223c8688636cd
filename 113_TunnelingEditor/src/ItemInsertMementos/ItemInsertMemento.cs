/*
 * Undo step that inserts a stored TunItem copy into one item collection of the ArrayList target
 * and returns an ItemRemoveAtMemento for the same indices as its inverse, so insert and remove-at
 * steps undo each other in turn.
 */
using System;
using System.Collections;
using Memento;
using ItemRemoveAtMementos;
using System.Windows;
using TunnelingEditor;
using TunnelingEditor.Mementos;
using WPFHelpers.Collections;

namespace ItemInsertMementos
{
    internal class ItemInsertMemento : TunnelingMemento
    {
        private readonly int collectionIndex;
        private readonly int itemIndex;
        private readonly int position;
        private readonly object item;

        public ItemInsertMemento(int collectionIndex, int itemIndex, int position, TunItem item)
        {
            this.collectionIndex = collectionIndex;
            this.itemIndex = itemIndex; 
            this.position = position;

            // Stores a clone rather than the caller's instance.
            this.item = item.Clone() as TunItem;

            ((TunItem)this.item).ForceValidation = true;
        }

        public override IMemento<ArrayList> Restore(ArrayList target)
        {
            var items = (PHIObservableCollectionWpf<TunItem>)target[collectionIndex + 1];
            var memento = new ItemRemoveAtMemento(collectionIndex, itemIndex, position);

            items.Insert(position, (TunItem)item);

            // When it has no warning text, the entry at itemIndex has its warning hidden; when
            // itemIndex equals position, that entry is the inserted item.
            if (String.IsNullOrEmpty(items[itemIndex].Warning))
                items[itemIndex].WarningVisibility = Visibility.Collapsed;

            return memento;
        }
    }
}
