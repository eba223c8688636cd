/*
 * Removes the alarm notification item at a given position within one AlarmNotification. It returns
 * an insertion memento that puts the same object back at that position.
 */
using System.Collections;
using Memento;
using TagsGroupEditor;
using TagsGroupEditor.Mementos;
using AlarmItemInsertion;

namespace AlarmItemRemovalByIndex
{
    class AlarmItemIndexRemovalMemento : TagsGroupMemento
    {
        private int indexToDelete, indexInCollection;

        public AlarmItemIndexRemovalMemento(int indexinCollection, int indexToInsert)
        {
            this.indexInCollection = indexinCollection;
            this.indexToDelete = indexToInsert;
        }

        public override IMemento<ArrayList> Restore(ArrayList activeDocument)
        {
            AlarmNotification alarmNotification = activeDocument[indexInCollection] as AlarmNotification;
            // The item is read before RemoveAt, because afterwards that index holds the next item
            // or is out of range; for example, removing index 1 of [a,b,c] records b at 1.
            AlarmNotificationItem alarmNotificationItem = alarmNotification.AlarmNotificationItems[indexToDelete];
            AlarmItemInsertionMemento restoreMemento =
                new AlarmItemInsertionMemento(indexInCollection, indexToDelete, alarmNotificationItem);
            alarmNotification.AlarmNotificationItems.RemoveAt(indexToDelete);

            return restoreMemento;
        }
    }
}
