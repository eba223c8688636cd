/*
 * Holds an alias paired with an integer notification type, readable only through getters, with
 * both fields marked for data-contract serialization.
 */
using System;

namespace TagsGroupEditor
{
    [System.Runtime.Serialization.DataContract(Name = "NotificationItem", Namespace = "AlarmNotificationEditor")]
    public class NotificationItem : ICloneable
    {
        [System.Runtime.Serialization.DataMember(Name = "Alias")]
        private string _alias;
        [System.Runtime.Serialization.DataMember(Name = "NotificationType")]
        private int _notificationType;


        public NotificationItem(string alias, int notificationType)
        {
            _alias = alias;
            _notificationType = notificationType;
        }

        public string Alias
        {
            get { return _alias; }
        }


        public int NotificationType
        {
            get { return _notificationType; }
        }


        /// <summary>
        /// Copies both values into a new instance, and since neither field can change after
        /// construction, the copy stays independent of the source.
        /// </summary>
        public object Clone()
        {
            return new NotificationItem(_alias, _notificationType);
        }

    }
}
