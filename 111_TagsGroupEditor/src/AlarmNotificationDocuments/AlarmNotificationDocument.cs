/*
 * Exposes a tags-group document's alarm notification as a property-grid entry and relays edits of
 * its items to the base class's change tracking. The constructor takes the document's
 * AlarmNotification and subscribes an alias-check handler and property-changing and
 * property-changed handlers on each existing item. It also subscribes collection-changed and
 * collection property-changing handlers on the item list. Items added later get the same item
 * subscriptions in OnItemsCollectionChanged, and removed items lose their change handlers. Each
 * handler turns its event into a SetChanging or SetChanged call on the base class. Dispose undoes
 * the subscriptions, disposes the notification and clears the reference.
 */
using AvalonDock;
using ConfigSuite.AttributeHelper;
using Editors;
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using TagsGroupEditor.Mementos;

namespace AlarmNotificationDocuments
{
    [AttributeDisplayName("DisplayName_TagsGroupDocument")]
    class AlarmNotificationDocument : GenericDocProperty
    {
        /// <summary>
        /// Held as object and cast to TagsGroupEditor.AlarmNotification at each use; Dispose sets
        /// it to null, after which OnCheckAlias answers false.
        /// </summary>
        private object alarmNotification;
        /// <summary>
        /// Index of the item whose property is about to change; this class sets it only for the
        /// duration of the SetChanging call in OnItemPropertyChanging and sets it back to -1 right
        /// after.
        /// </summary>
        public int ChangingItemIndex = -1;
        public AlarmNotificationDocument(TagsGroupEditor.TagsGroupDocument document)
            : base(document)
        {
            this.alarmNotification = new TagsGroupEditor.AlarmNotification();
            // The document's own notification replaces the fresh instance, so the subscriptions
            // and every edit below act on the document's data.
            this.alarmNotification = document.AlarmNotification;
            foreach (TagsGroupEditor.AlarmNotificationItem current in ((TagsGroupEditor.AlarmNotification)this.alarmNotification).AlarmNotificationItems)
            {
                current.RegisterCheckAliasEvent(new TagsGroupEditor.AlarmNotificationItem.CheckAlias(this.OnCheckAlias));
                current.RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.OnItemPropertyChanging));
                current.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.OnItemPropertyChanged));
            }
            ((TagsGroupEditor.AlarmNotification)this.alarmNotification).AlarmNotificationItems.RegisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(this.OnItemsCollectionChanged));
            ((TagsGroupEditor.AlarmNotification)this.alarmNotification).AlarmNotificationItems.RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.OnItemsPropertyChanging));
        }
        /// <summary>
        /// Item alias checks are answered by AlarmNotification.CheckAlias on the whole notification
        /// rather than by the item itself.
        /// </summary>
        private bool OnCheckAlias(string alias)
        {
            if (this.alarmNotification != null)
            {
                return ((TagsGroupEditor.AlarmNotification)this.alarmNotification).CheckAlias(alias);
            }
            return false;
        }
        /// <summary>
        /// The setter only swaps the reference; handlers stay on the items that were subscribed,
        /// while Dispose unregisters from whatever value is current.
        /// </summary>
        [AttributeDisplayName("DisplayName_AlarmNotification")]
        [OrderCategory(8)]
        [AttributeCategory("Category_Configuration")]
        [AttributeDescription("Description_AlarmNotification")]
        [AttributeTooltip("PropertyGrid_Config_AlarmsNotification")]
        public TagsGroupEditor.AlarmNotification AlarmNotification
        {
            get
            {
                return (TagsGroupEditor.AlarmNotification)this.alarmNotification;
            }
            set
            {
                this.alarmNotification = value;
            }
        }
        /// <summary>
        /// Keeps subscriptions in step with the item list, then reports a single change for the
        /// whole list.
        /// </summary>
        private void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            IEnumerator enumerator = null;
            TagsGroupEditor.AlarmNotificationItem oldItem;
            TagsGroupEditor.AlarmNotificationItem alarmNotificationItem;
            try
            {
                // Entries added after construction get the change handlers and the alias
                // check handler that the constructor attaches to existing entries.
                if (args.NewItems != null)
                {
                    enumerator = args.NewItems.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        alarmNotificationItem = (enumerator.Current as TagsGroupEditor.AlarmNotificationItem);
                        if (alarmNotificationItem != null)
                        {
                            alarmNotificationItem.RegisterCheckAliasEvent(new TagsGroupEditor.AlarmNotificationItem.CheckAlias(this.OnCheckAlias));
                            alarmNotificationItem.RegisterOnPropertyChanged(new PropertyChangedEventHandler(this.OnItemPropertyChanged));
                            alarmNotificationItem.RegisterOnPropertyChanging(new PropertyChangingEventHandler(this.OnItemPropertyChanging));
                        }
                    }
                }
            }
            finally
            {
                System.IDisposable disposable = enumerator as System.IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            // Removed entries stop forwarding their property-changing and property-changed events
            // to this document.
            if (args.OldItems != null)
            {
                enumerator = args.OldItems.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        oldItem = (enumerator.Current as TagsGroupEditor.AlarmNotificationItem);
                        if (oldItem != null)
                        {
                            oldItem.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.OnItemPropertyChanged));
                            oldItem.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.OnItemPropertyChanging));
                        }
                    }
                }
                finally
                {
                    System.IDisposable disposable = enumerator as System.IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
            }
            // Runs for every collection event, including one that carries neither new nor old
            // items.
            base.SetChanged("AlarmNotificationItems");
        }
        /// <summary>
        /// Maps the list's "Remove" and "Add" notifications to distinct changing names; any other
        /// property name is ignored.
        /// </summary>
        private void OnItemsPropertyChanging(object sender, PropertyChangingEventArgs args)
        {
            if (args.PropertyName == "Remove")
            {
                base.SetChanging("RemoveAlarmNotificationItems");
                return;
            }
            if (args.PropertyName == "Add")
            {
                base.SetChanging("AddAlarmNotificationItems");
                return;
            }
        }
        /// <summary>
        /// Forwards item changes under the item's own property name, except ComboboxIndex,
        /// ComboboxItems and IsEmail, which never mark the document changed.
        /// </summary>
        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (args.PropertyName != "ComboboxIndex" && args.PropertyName != "ComboboxItems" && args.PropertyName != "IsEmail")
            {
                base.SetChanged(args.PropertyName);
            }
        }
        private void OnItemPropertyChanging(object sender, PropertyChangingEventArgs args)
        {
            TagsGroupEditor.AlarmNotificationItem alarmNotificationItem;
            // Only notifications whose sender is an alarm notification item are forwarded; other
            // senders are ignored.
            if ((alarmNotificationItem = (sender as TagsGroupEditor.AlarmNotificationItem)) != null)
            {
                // For an item at position 2, ChangingItemIndex reads 2 while SetChanging runs and
                // is -1 again afterwards; an item no longer in the list gives -1 from IndexOf.
                this.ChangingItemIndex = ((IList)((TagsGroupEditor.AlarmNotification)this.alarmNotification).AlarmNotificationItems).IndexOf(alarmNotificationItem);
                base.SetChanging(args.PropertyName);
                this.ChangingItemIndex = -1;
            }
        }
        /// <summary>
        /// Repeated calls stop at the Disposed check; list and item subscriptions are removed
        /// before the notification is disposed and cleared, and base.Dispose runs last.
        /// </summary>
        public override void Dispose()
        {
            if (this.Disposed)
            {
                return;
            }
            ((TagsGroupEditor.AlarmNotification)this.alarmNotification).AlarmNotificationItems.UnregisterOnCollectionChanged(new NotifyCollectionChangedEventHandler(this.OnItemsCollectionChanged));
            ((TagsGroupEditor.AlarmNotification)this.alarmNotification).AlarmNotificationItems.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.OnItemsPropertyChanging));
            IEnumerator enumerator = null;
            try
            {
                enumerator = ((IList)((TagsGroupEditor.AlarmNotification)this.alarmNotification).AlarmNotificationItems).GetEnumerator();
                while (enumerator.MoveNext())
                {
                    // Direct cast, so each entry in the list must be an alarm notification item.
                    TagsGroupEditor.AlarmNotificationItem alarmNotificationItem = (TagsGroupEditor.AlarmNotificationItem)enumerator.Current;
                    alarmNotificationItem.UnregisterCheckAliasEvent(new TagsGroupEditor.AlarmNotificationItem.CheckAlias(this.OnCheckAlias));
                    alarmNotificationItem.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(this.OnItemPropertyChanging));
                    alarmNotificationItem.UnregisterOnPropertyChanged(new PropertyChangedEventHandler(this.OnItemPropertyChanged));
                }
            }
            finally
            {
                System.IDisposable disposable = enumerator as System.IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            ((TagsGroupEditor.AlarmNotification)this.alarmNotification).Dispose();
            this.alarmNotification = null;
            base.Dispose();
        }
    }
}
