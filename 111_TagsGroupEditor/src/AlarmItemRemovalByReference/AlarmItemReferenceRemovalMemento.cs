/*
 * Removes a specific alarm notification item object from one AlarmNotification's list, matching it
 * through the list's IndexOf and Remove rather than a stored position. It returns an insertion
 * memento that restores the item where it was.
 */
using System.Collections;
using Memento;
using TagsGroupEditor;
using TagsGroupEditor.Mementos;
using AlarmItemInsertion;

namespace AlarmItemRemovalByReference
{
    class AlarmItemReferenceRemovalMemento : TagsGroupMemento
    {
        private int indexInCollection;
        private object tagNotificationItem;

        public AlarmItemReferenceRemovalMemento(int indexinCollection, AlarmNotificationItem tagNotificationItem)
        {
            this.indexInCollection = indexinCollection;
            this.tagNotificationItem = tagNotificationItem;
        }

        public override IMemento<ArrayList> Restore(ArrayList activeDocument)
        {
            AlarmNotification alarmNotification = activeDocument[indexInCollection] as AlarmNotification;
            // The position is looked up before Remove, because after removal the item has no place
            // in the list; for example, removing c from [a,b,c] records index 2.
            AlarmItemInsertionMemento restoreMemento =
                new AlarmItemInsertionMemento(indexInCollection,
                    alarmNotification.AlarmNotificationItems.IndexOf((AlarmNotificationItem)tagNotificationItem),
                    (AlarmNotificationItem)tagNotificationItem);
            alarmNotification.AlarmNotificationItems.Remove((AlarmNotificationItem)tagNotificationItem);
            return restoreMemento;
        }
    }
}
