/*
 * Reinserts a batch of tags at their former indices and returns a RemoveManyTagMemento for the
 * same indices, which undoes the insertion.
 */
using ConfigSuite.Internationalization;
using Memento;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using TagsEditor.Controls.TagsList;
using TagsEditor.Mementos;
using RemoveManyTagMementos;
using WPFHelpers.DataVirtualization;
using WPFHelpers.Dialogs;

namespace InsertManyTagMementos {
    internal class InsertManyTagMemento : TagMemento {
        private List<int> items;
        private List<TagWrapper> removedTags;

        public InsertManyTagMemento(List<int> items, List<TagWrapper> removedTags) {
            this.items = items;
            this.removedTags = removedTags;
        }

        public override IMemento<VirtualizingCollection<TagWrapper>> Restore(VirtualizingCollection<TagWrapper> target) {
            var formerIndices = new RemoveManyTagMemento(items);
            // Both lists arrive in descending order from RemoveManyTagMemento, and reversing them
            // to ascending puts each tag back at its original position: tags removed from 5 and
            // then 2 are reinserted at 2 and then 5.
            items.Reverse(); removedTags.Reverse();

            // The popup appears only for more than 1000 tags in the target or the batch, while
            // Close runs either way.
            if(target.Count > 1000 || items.Count > 1000) {
                ProgressBarPopup.Start(ConfigSuite.Internationalization.StringTable.ProgressBar_AddingTags, 0, 0, true);
            }
            target.InsertMany(items, removedTags);
            ProgressBarPopup.Close();

            return formerIndices;
        }
    }
}
