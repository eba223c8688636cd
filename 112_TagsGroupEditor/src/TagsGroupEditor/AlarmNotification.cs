/*
 * Keeps a serializable list of alarm notification items and offers deep cloning, a check that a
 * proposed alias is unused, and disposal of the list. Dispose sets the list to null, so Clone or
 * CheckAlias called afterwards fail on iteration.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Editors;
using Kernel;

namespace TagsGroupEditor
{
    /// <summary>
    /// The class to manage the notification of alarms.
    /// </summary>
    [DataContract(Name = "AlarmNotification", Namespace = "TagsGroupEditor")]
    public class AlarmNotification : ICloneable, IDisposable
    {
        #region Private fields

        [DataMember(Name = "AlarmNotificationItems")]
        private Kernel.Collections.PHIObservableCollection<AlarmNotificationItem> alarmNotificationItems;
        public int RemovingItemIndex = -1;

        #endregion Private fields

        public Kernel.Collections.PHIObservableCollection<AlarmNotificationItem> AlarmNotificationItems => alarmNotificationItems;

        public object Clone()
        {
            //creates a dupicate of the current item and returns it
            var progAppTransition = new AlarmNotification();
            foreach (var item in alarmNotificationItems)
            {
                // Each item is cloned, so the copy shares no item instances; the as cast stores
                // null if an item's Clone returns another type.
                progAppTransition.AlarmNotificationItems.Add(item.Clone() as AlarmNotificationItem);
            }
            return progAppTransition;
        }

        public bool CheckAlias(string newAlias)
        {
            // A null or empty alias is treated as unusable.
            if (string.IsNullOrEmpty(newAlias))
            {
                return false;
            }

            foreach (var alarmNotificationItem in this.AlarmNotificationItems)
            {
                // Items without an alias cannot collide with the new one.
                if (alarmNotificationItem.Alias == null)
                    continue;

                // Upper-casing both sides makes the match case-insensitive, so "alarm" is rejected
                // when "ALARM" exists.
                if (alarmNotificationItem.Alias.ToUpper() == newAlias.ToUpper())
                {
                    return false;
                }
            }

            return true;
        }
        public void Dispose()
        {
            if (this.alarmNotificationItems != null)
            {
                this.alarmNotificationItems.Clear();
                this.alarmNotificationItems = null;
            }
        }

        #region Constructors

        public AlarmNotification()
        {
            this.alarmNotificationItems = new Kernel.Collections.PHIObservableCollection<AlarmNotificationItem>();
        }

        #endregion Constructors
    }
}
