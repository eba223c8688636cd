/*
 * Re-inserts a stored alarm notification item into one AlarmNotification's item list at a fixed
 * position, as the undo of a removal. Restore returns an index-removal memento for the same
 * position, so undoing this step takes out exactly the item it put in.
 */
using System.Collections;
using Memento;
using TagsGroupEditor;
using TagsGroupEditor.Mementos;
using AlarmItemRemovalByIndex;

namespace AlarmItemInsertion
{
    /// <summary>
    /// Memento for restoring when a group child is insterted
    /// </summary>
    class AlarmItemInsertionMemento : TagsGroupMemento
    {
        private object tagNotificationItem;
        private int tagsGroupIndex, indexToInsert;

        public AlarmItemInsertionMemento(int indexinCollection, int indexToInsert, AlarmNotificationItem tagNotificationItem)
        {
            this.tagsGroupIndex = indexinCollection;
            this.tagNotificationItem = tagNotificationItem;
            this.indexToInsert = indexToInsert;
        }

        public override IMemento<ArrayList> Restore(ArrayList activeDocument)
        {
            AlarmNotification tagsGroup = activeDocument[tagsGroupIndex] as AlarmNotification;
            // For example, inserting at 2 yields a memento that removes at 2; it holds only
            // indices, so building it before the Insert is harmless.
            AlarmItemIndexRemovalMemento restoreInsertedTagMemento =
                new AlarmItemIndexRemovalMemento(tagsGroupIndex, indexToInsert);
            tagsGroup.AlarmNotificationItems.Insert(indexToInsert, (AlarmNotificationItem)tagNotificationItem);
            return restoreInsertedTagMemento;
        }
    }
}
