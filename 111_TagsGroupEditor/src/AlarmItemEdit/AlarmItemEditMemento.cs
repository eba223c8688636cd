/*
 * Undoes or redoes an edit of one alarm notification item by writing a stored snapshot back onto
 * the live item, found by a group position in the document and an item position within that group.
 * Restore first clones the live item into a new memento of the same type. It then overwrites the
 * live item's fields and child list from the snapshot. The returned memento therefore reverses
 * this step, and successive Restore calls alternate between the two states.
 */
using System.Collections;
using Memento;
using TagsGroupEditor;
using TagsGroupEditor.Mementos;

namespace AlarmItemEdit
{
    class AlarmItemEditMemento : TagsGroupMemento
    {
        /// <summary>
        /// Snapshot of the item's values, held as object; each use casts it back to
        /// AlarmNotificationItem.
        /// </summary>
        private object alarmNotificationItem;
        /// <summary>
        /// tagsGroupIndex selects the AlarmNotification in the document and notificationIndex
        /// selects the item inside it; a negative notificationIndex makes Restore change nothing.
        /// </summary>
        private int tagsGroupIndex, notificationIndex;

        public AlarmItemEditMemento(int tagsGroupIndex, int notificationIndex, AlarmNotificationItem item)
        {
            this.tagsGroupIndex = tagsGroupIndex;
            this.notificationIndex = notificationIndex;
            alarmNotificationItem = item;
        }

        public override IMemento<ArrayList> Restore(ArrayList activeDocument)
        {
            AlarmNotificationItem notificationItemMulti = null; IMemento<ArrayList> moveMemento = null;
            // With notificationIndex below zero, nothing is touched and Restore returns null, so
            // the caller receives no inverse step.
            if (notificationIndex >= 0)
            {
                notificationItemMulti = (activeDocument[tagsGroupIndex] as AlarmNotification)
                                         .AlarmNotificationItems[notificationIndex];
                // The inverse is built from a clone taken before any field is overwritten; cloning
                // after the copy would capture the snapshot's own values, and the step could not
                // be reversed. Fields are copied onto the existing item rather than replacing it,
                // so anything referring to the live item sees the restored values.
                moveMemento = new AlarmItemEditMemento(tagsGroupIndex, notificationIndex,
                    notificationItemMulti.Clone() as AlarmNotificationItem);
                (activeDocument[tagsGroupIndex] as AlarmNotification).AlarmNotificationItems[notificationIndex].Alias = (alarmNotificationItem as AlarmNotificationItem).Alias;
                (activeDocument[tagsGroupIndex] as AlarmNotification).AlarmNotificationItems[notificationIndex].IsLoLo = (alarmNotificationItem as AlarmNotificationItem).IsLoLo;
                (activeDocument[tagsGroupIndex] as AlarmNotification).AlarmNotificationItems[notificationIndex].IsLo = (alarmNotificationItem as AlarmNotificationItem).IsLo;
                (activeDocument[tagsGroupIndex] as AlarmNotification).AlarmNotificationItems[notificationIndex].IsHi = (alarmNotificationItem as AlarmNotificationItem).IsHi;
                (activeDocument[tagsGroupIndex] as AlarmNotification).AlarmNotificationItems[notificationIndex].IsHiHi = (alarmNotificationItem as AlarmNotificationItem).IsHiHi;
                (activeDocument[tagsGroupIndex] as AlarmNotification).AlarmNotificationItems[notificationIndex].IsDeviation = (alarmNotificationItem as AlarmNotificationItem).IsDeviation;
                (activeDocument[tagsGroupIndex] as AlarmNotification).AlarmNotificationItems[notificationIndex].IsFreeze = (alarmNotificationItem as AlarmNotificationItem).IsFreeze;
                (activeDocument[tagsGroupIndex] as AlarmNotification).AlarmNotificationItems[notificationIndex].IsWatchDog = (alarmNotificationItem as AlarmNotificationItem).IsWatchDog;
                (activeDocument[tagsGroupIndex] as AlarmNotification).AlarmNotificationItems[notificationIndex].IsEnumeration = (alarmNotificationItem as AlarmNotificationItem).IsEnumeration;
                (activeDocument[tagsGroupIndex] as AlarmNotification).AlarmNotificationItems[notificationIndex].IsTrue = (alarmNotificationItem as AlarmNotificationItem).IsTrue;
                (activeDocument[tagsGroupIndex] as AlarmNotification).AlarmNotificationItems[notificationIndex].IsFalse = (alarmNotificationItem as AlarmNotificationItem).IsFalse;
                (activeDocument[tagsGroupIndex] as AlarmNotification).AlarmNotificationItems[notificationIndex].Subject = (alarmNotificationItem as AlarmNotificationItem).Subject;
                (activeDocument[tagsGroupIndex] as AlarmNotification).AlarmNotificationItems[notificationIndex].Body = (alarmNotificationItem as AlarmNotificationItem).Body;
                (activeDocument[tagsGroupIndex] as AlarmNotification).AlarmNotificationItems[notificationIndex].IsEnabled = (alarmNotificationItem as AlarmNotificationItem).IsEnabled;
                (activeDocument[tagsGroupIndex] as AlarmNotification).AlarmNotificationItems[notificationIndex].NotificationItems.Clear();
                // Children are cleared and re-added as clones, so the live item and the snapshot
                // never share NotificationItem objects and stay independent of each other.
                foreach (NotificationItem childItem in (alarmNotificationItem as AlarmNotificationItem).NotificationItems)
                {
                    (activeDocument[tagsGroupIndex] as AlarmNotification).AlarmNotificationItems[notificationIndex].NotificationItems.Add(childItem.Clone() as NotificationItem);
                }

                (activeDocument[tagsGroupIndex] as AlarmNotification).AlarmNotificationItems[notificationIndex].UpdateComboboxItems();


            }

            // Null when the index was negative, otherwise the memento holding the state from
            // before this restore.
            return moveMemento;
        }
    }
}
