/*
 * Undo step that empties one item collection in the ArrayList target and returns a
 * TunItemCollectionMemento for that collection as its inverse.
 */
using System.Collections;
using ClearedItemsMementos;
using Memento;
using TunnelingEditor.Mementos;
using WPFHelpers.Collections;

namespace ClearItemsMementos
{
    internal class ClearItemsMemento : TunnelingMemento
    {
        private readonly int collectionIndex;

        public ClearItemsMemento(int collectionIndex)
        {
            this.collectionIndex = collectionIndex;
        }

        public override IMemento<ArrayList> Restore(ArrayList target)
        {
            // The collection for collectionIndex sits one slot later, so index 0 reads target[1].
            var items = (PHIObservableCollectionWpf<TunnelingEditor.TunItem>)target[collectionIndex + 1];

            // Built before Clear, while the collection still holds its items.
            var memento = new TunItemCollectionMemento(collectionIndex, items);

            items.Clear();

            return memento;
        }
    }
}
