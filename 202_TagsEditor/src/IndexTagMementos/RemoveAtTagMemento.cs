/*
 * Removes the tag at a stored index and returns an InsertTagMemento that puts it back at that
 * index.
 */
using Memento;
using TagsEditor.Controls.TagsList;
using TagsEditor.Mementos;
using InsertTagMementos;
using WPFHelpers.DataVirtualization;

namespace IndexTagMementos {
    internal class RemoveAtTagMemento : TagMemento {
        private int index;

        public RemoveAtTagMemento(int index) {
            this.index = index;
        }

        public override IMemento<VirtualizingCollection<TagWrapper>> Restore(VirtualizingCollection<TagWrapper> target) {
            // The item is read before RemoveAt so the inverse memento still holds it, and index
            // must be within range.
            var item = target[index];
            var formerRemove = new InsertTagMemento(index, item);
            target.RemoveAt(index);

            return formerRemove;
        }
    }
}
