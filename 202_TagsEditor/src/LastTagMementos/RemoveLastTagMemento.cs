/*
 * Removes the last tag and returns an InsertTagMemento that reinserts it at the same final
 * position.
 */
using ConfigSuite.Internationalization;
using Memento;
using System.Windows;
using TagsEditor.Controls.TagsList;
using TagsEditor.Mementos;
using InsertTagMementos;
using WPFHelpers.DataVirtualization;
using WPFHelpers.Dialogs;

namespace LastTagMementos {
    internal class RemoveLastTagMemento : TagMemento {

        public RemoveLastTagMemento() {
            
        }

        public override IMemento<VirtualizingCollection<TagWrapper>> Restore(VirtualizingCollection<TagWrapper> target) {
            // The collection must not be empty; with three tags the index is 2, and the item is
            // captured before RemoveAt shortens the list.
            int index = target.Count - 1;
            var formerIndex = new InsertTagMemento(index, target[index]);

            target.RemoveAt(target.Count - 1);

            return formerIndex;
        }
    }
}
