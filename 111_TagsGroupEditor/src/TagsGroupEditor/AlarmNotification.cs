/*
 * Keeps a serializable list of alarm notification items, deep-copies it by cloning each item, and
 * checks whether a proposed alias is free among the items, ignoring case. Only the item list is a
 * data member; RemovingItemIndex is not serialized.
 */
using System;
using System.Runtime.Serialization;
using WPFHelpers.Collections;

namespace TagsGroupEditor
{
    [DataContract(Name = "AlarmNotification", Namespace = "TagsGroupEditor")]
    public class AlarmNotification : ICloneable, IDisposable
    {
        [DataMember(Name = "AlarmNotificationItems")]
        private PHIObservableCollectionWpf<AlarmNotificationItem> alarmNotificationItems;

        public int RemovingItemIndex;

        public AlarmNotification()
        {
            alarmNotificationItems = new PHIObservableCollectionWpf<AlarmNotificationItem>();
            // Starts at -1, which is outside every valid list index.
            RemovingItemIndex = -1;
        }

        public PHIObservableCollectionWpf<AlarmNotificationItem> AlarmNotificationItems => 
            alarmNotificationItems;

        public object Clone()
        {
            // The new copy's RemovingItemIndex stays at -1; only the items are carried over, each
            // as the result of its own Clone.
            AlarmNotification copy = new();
            using (var enumerator = alarmNotificationItems.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    AlarmNotificationItem notification = enumerator.Current;
                    copy.AlarmNotificationItems.Add(notification.Clone() as AlarmNotificationItem);
                }
            }

            return copy;
        }

        public bool CheckAlias(string newAlias)
        {
            // Null or empty aliases count as unavailable.
            if (string.IsNullOrEmpty(newAlias))
            {
                return false;
            }

            using (var enumerator = AlarmNotificationItems.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    AlarmNotificationItem notification = enumerator.Current;
                    // Both sides are upper-cased, so "Pump" and "PUMP" collide and return false;
                    // items without an alias never block one.
                    if (notification.Alias != null && notification.Alias.ToUpper() == newAlias.ToUpper())
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        public void Dispose()
        {
            if (alarmNotificationItems != null)
            {
                alarmNotificationItems.Clear();
            }

            // Afterwards AlarmNotificationItems returns null; calling Dispose again does nothing
            // thanks to the null check.
            alarmNotificationItems = null;
        }
    }
}
