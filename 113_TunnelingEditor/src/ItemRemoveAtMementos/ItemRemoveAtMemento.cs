/*
 * Undo step that removes the item at a fixed position in one item collection of the ArrayList
 * target and returns an ItemInsertMemento that puts a copy back at that position.
 */
using System.Collections;
using ItemInsertMementos;
using Memento;
using TunnelingEditor;
using TunnelingEditor.Mementos;
using WPFHelpers.Collections;

namespace ItemRemoveAtMementos
{
    internal class ItemRemoveAtMemento : TunnelingMemento
    {
        private readonly int collectionIndex;
        private readonly int itemIndex;
        private readonly int position;

        public ItemRemoveAtMemento(int collectionIndex, int itemIndex, int position)
        {
            this.collectionIndex = collectionIndex;
            this.itemIndex = itemIndex;
            this.position = position;
        }

        public override IMemento<ArrayList> Restore(ArrayList target)
        {
            var items = (PHIObservableCollectionWpf<TunItem>)target[collectionIndex + 1];

            // The copy must be taken before RemoveAt, because afterwards position holds the next
            // item or lies past the end, e.g. position 2 in a three-item list.
            var memento = new ItemInsertMemento(collectionIndex, itemIndex, position, items[position].Clone() as TunItem);

            items.RemoveAt(position);

            return memento;
        }
    }
}
