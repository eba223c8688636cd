/*
 * Inserts one previously removed tag at a stored index and returns a RemoveAtTagMemento for that
 * index as its inverse.
 */
using ConfigSuite.Internationalization;
using Memento;
using System.Windows;
using TagsEditor.Controls.TagsList;
using TagsEditor.Mementos;
using IndexTagMementos;
using WPFHelpers.DataVirtualization;
using WPFHelpers.Dialogs;

namespace InsertTagMementos {
    internal class InsertTagMemento : TagMemento {
        private int index;
        private object removedTag;

        public InsertTagMemento(int index, object removedTag) {
            this.index = index;
            this.removedTag = removedTag;
        }

        public override IMemento<VirtualizingCollection<TagWrapper>> Restore(VirtualizingCollection<TagWrapper> target) {
            var formerAdd = new RemoveAtTagMemento(index);
            // The stored object is cast with as, so anything other than a DataWrapper<TagWrapper>
            // is inserted as null.
            target.Insert(index, removedTag as DataWrapper<TagWrapper>);

            return formerAdd;
        }
    }
}
