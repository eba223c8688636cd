/*
 * Removes tags at a list of indices in one batch and returns an InsertManyTagMemento that holds
 * those indices and the removed tags for undo.
 */
using ConfigSuite.Internationalization;
using Memento;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using TagsEditor.Controls.TagsList;
using TagsEditor.Mementos;
using InsertManyTagMementos;
using WPFHelpers.DataVirtualization;
using WPFHelpers.Dialogs;

namespace RemoveManyTagMementos {
    internal class RemoveManyTagMemento : TagMemento {
        private List<int> items;

        public RemoveManyTagMemento(List<int> items) {
            this.items = items;
        }

        public override IMemento<VirtualizingCollection<TagWrapper>> Restore(VirtualizingCollection<TagWrapper> target) {
            List<TagWrapper> removedTags = new List<TagWrapper>();
            // Descending order keeps the lower indices valid while the higher ones go first: for 2
            // and 5, removing 5 leaves index 2 unchanged.
            items = items.OrderByDescending(index => index).ToList();
            foreach(int index in items) {
                var item = target[index];
                // Only non-null slots add their Data to removedTags, and all of it is read before
                // anything is removed.
                if(item != null) {
                    removedTags.Add(item.Data);
                }
            }

            InsertManyTagMemento formerIndices = new InsertManyTagMemento(items, removedTags);

            // Collections of more than 1000 tags get a progress popup, and Close is called in
            // every case.
            if(target.Count > 1000) {
                ProgressBarPopup.Start(ConfigSuite.Internationalization.StringTable.ProgressBar_RemovingTags, 0, 0, true);
            }
            target.RemoveMany(items, removedTags);
            ProgressBarPopup.Close();

            return formerIndices;
        }
    }
}
