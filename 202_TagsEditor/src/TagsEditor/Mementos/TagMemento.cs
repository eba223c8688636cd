/*
 * Abstract base for tag-list mementos: each Restore changes the collection and returns its inverse
 * memento.
 */
using Memento;
using TagsEditor.Controls.TagsList;
using WPFHelpers.DataVirtualization;

namespace TagsEditor.Mementos {
    public abstract class TagMemento : IMemento<VirtualizingCollection<TagWrapper>> {
        public abstract IMemento<VirtualizingCollection<TagWrapper>> Restore(VirtualizingCollection<TagWrapper> target);
    }
}
