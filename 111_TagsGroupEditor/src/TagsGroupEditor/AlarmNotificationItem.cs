/*
 * Holds one alias's alarm-notification setup for WPF binding. It records which alarm kinds trigger
 * a notice, the email or WhatsApp recipients, the subject and body templates, and an enable
 * expression, and persists them through DataContract fields. A picker shows ComboboxItems, built
 * lazily from the project's email or WhatsApp settings minus the recipients already in
 * NotificationItems; AddItem and RemoveItem move aliases between that cached list and
 * NotificationItems and reset the selection indices. HasConfigured maps an alarm field to its
 * flag, IsNotificationEnabled evaluates the enable string, and ParseMessage fills placeholders.
 * The Register methods drop any handler with the same method before subscribing, so repeated
 * registration leaves a single subscription.
 */
using ConfigSuite.Internationalization;
using DynamicExpresso;
using Kernel;
using Kernel.Alarm;
using Kernel.Logic;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using WPFHelpers.Dialogs;
using WPFHelpers.Collections;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Notifications;

namespace TagsGroupEditor
{
    /// <summary>
    /// Only the [DataMember] fields are persisted, so IsEmail, the combobox cache and both indices
    /// are lost on a round trip. DataContractSerializer skips constructors and field initializers,
    /// which is why m_OnDeserialized restores m_IsEmail.
    /// </summary>
    [DataContract(Name = "AlarmNotificationItem", Namespace = "TagsGroupEditor")]
    public class AlarmNotificationItem : INotifyPropertyChanged, INotifyPropertyChanging, ICloneable
    {
        #region robot Source Listent
        /// <summary>
        /// Returns whether a proposed alias is accepted; the Alias setter rejects the value when
        /// this returns false.
        /// </summary>
        public delegate bool CheckAlias(string alias);
        public event CheckAlias CheckAliasEvent;
        /// <summary>
        /// Does nothing while LogicalCompiler.ValidatingApplication is set. Otherwise it first
        /// removes earlier subscriptions of the same method, so calling it twice with one handler
        /// still leaves one subscription.
        /// </summary>
        public void RegisterCheckAliasEvent(CheckAlias handler)
        {
            if (LogicalCompiler.ValidatingApplication)
                return;
            if (CheckAliasEvent != null)
                UnregisterCheckAliasEvent(handler);
            CheckAliasEvent += handler;
        }
        public void UnregisterCheckAliasEvent(CheckAlias handler)
        {
            if (CheckAliasEvent == null)
                return;
            // Matches on Method only, not Target, so handlers bound to other instances of the same
            // method are removed as well.
            Delegate[] delArray = CheckAliasEvent.GetInvocationList();
            for (int index = 0; index < delArray.Length; ++index)
            {
                Delegate del = delArray[index];
                if (del.Method == handler.Method)
                    CheckAliasEvent -= (CheckAlias)del;
            }
        }
        #endregion robot Source Listent

        [DataMember(Name = "Alias")]
        private string m_Alias = "";
        [DataMember(Name = "isLoLo")]
        private bool m_IsLoLo;
        [DataMember(Name = "isLo")]
        private bool m_IsLo;
        [DataMember(Name = "isHi")]
        private bool m_IsHi;
        [DataMember(Name = "isHiHi")]
        private bool m_IsHiHi;
        [DataMember(Name = "isDeviation")]
        private bool m_IsDeviation;
        [DataMember(Name = "isFreeze")]
        private bool m_IsFreeze;
        [DataMember(Name = "isWatchDog")]
        private bool m_IsWatchDog;
        [DataMember(Name = "isEnumeration")]
        private bool m_IsEnumeration;
        [DataMember(Name = "isTrue")]
        private bool m_IsTrue;
        [DataMember(Name = "isFalse")]
        private bool m_IsFalse;
        /// <summary>
        /// Each entry's NotificationType is 0 for an email recipient and 1 for a WhatsApp
        /// recipient, as AddItem(string, bool) sets it.
        /// </summary>
        [DataMember(Name = "NotificationItems")]
        private PHIObservableCollectionWpf<NotificationItem> m_NotificationItems = new PHIObservableCollectionWpf<NotificationItem>();
        [DataMember(Name = "Subject")]
        private string m_Subject = "QUAMELIN ValroVo - Alarm fired";
        [DataMember(Name = "Body")]
        private string m_Body = "The #type of the tag #name has been alarmed";
        /// <summary>
        /// Either the literal TRUE (any case) or an expression containing '@' that
        /// IsNotificationEnabled resolves; any other text counts as disabled.
        /// </summary>
        [DataMember(Name = "IsEnabled")]
        private string m_IsEnabled = "TRUE";
        /// <summary>
        /// Selects which settings list feeds ComboboxItems and which NotificationType AddItem()
        /// creates.
        /// </summary>
        private bool m_IsEmail = true;
        private int m_ComboboxIndex;
        /// <summary>
        /// Lazily built cache; null means the next read of ComboboxItems rebuilds it.
        /// </summary>
        private ObservableCollection<string> m_ComboboxItems;
        private int m_NotificationItemIndex;
        public event PropertyChangedEventHandler PropertyChanged;
        #region robot Actions

        public AlarmNotificationItem(string alias)
        {
            this.m_Alias = alias;
        }

        public AlarmNotificationItem()
        {
        }

        #endregion robot Actions

        #region robot properties
        public string Alias {
            get => this.m_Alias;
            set
            {
                // Unchanged values return early, so neither validation nor events run. With
                // several CheckAlias handlers, only the last handler's return value decides.
                if (this.m_Alias == value)
                    return;
                if (this.CheckAliasEvent != null)
                {
                    if (!this.CheckAliasEvent(value))
                    {
                        // A rejected alias shows an error box and keeps the old value, with no
                        // change events raised.
                        CustomMessageBox.Show(StringTable.AlarmsNotification_InvalidAlias, StringTable.Error, MessageBoxButton.OK, MessageBoxImage.Hand);
                        return;
                    }
                }
                this.NotifyPropertyChanging(nameof(Alias));
                this.m_Alias = value;
                this.NotifyPropertyChanged(nameof(Alias));
            }
        }

        public bool IsEmail
        {
            get => this.m_IsEmail;
            set
            {
                if (this.m_IsEmail == value)
                    return;
                // Moving the index to -1 first makes the later assignment of 0 a real change, so
                // bindings get a ComboboxIndex notification even when the index was already 0.
                this.ComboboxIndex = -1;
                // Drops the cached list so the ComboboxItems notification below makes bindings
                // read a list rebuilt for the new mode.
                this.m_ComboboxItems = null;
                this.m_IsEmail = value;
                this.NotifyPropertyChanged(nameof(IsEmail));
                this.NotifyPropertyChanged(nameof(ComboboxItems));
                // If the rebuilt list is empty, index 0 points past its end; AddItem() guards
                // against that with its Count check.
                this.ComboboxIndex = 0;
            }
        }

        public int ComboboxIndex
        {
            get => this.m_ComboboxIndex;
            set
            {
                if (this.m_ComboboxIndex == value)
                    return;
                this.m_ComboboxIndex = value;
                this.NotifyPropertyChanged(nameof(ComboboxIndex));
            }
        }

        public ObservableCollection<string> ComboboxItems
        {
            get
            {
                // Built only once per cache reset, from ProjectSettingsHandler at that moment.
                // Later settings changes show up only after UpdateComboboxItems, IsEmail or a
                // reset to null.
                if (this.m_ComboboxItems == null)
                {
                    this.m_ComboboxItems = new ObservableCollection<string>();
                    if (this.m_IsEmail)
                    {
                        foreach (EmailSetting individualEmail in ProjectSettingsHandler.Emails)
                        {
                            // Copied into a local so the lambda below captures this iteration's
                            // setting.
                            var e = individualEmail;
                            // Offers only email aliases not yet used as type-0 items, compared
                            // case-sensitively. Example: settings A, B, C with an email item B
                            // yield A, C.
                            if (this.NotificationItems.FirstOrDefault((NotificationItem n) => n.NotificationType == 0 && n.Alias == e.Alias) == null)
                                this.m_ComboboxItems.Add(e.Alias);
                        }
                    }
                    else
                    {
                        foreach (WhatsAppSetting individualWhatsApp in ProjectSettingsHandler.WhatsApps)
                        {
                            var wp = individualWhatsApp;
                            // Same filtering for WhatsApp aliases against type-1 items.
                            if (this.NotificationItems.FirstOrDefault((NotificationItem n) => n.NotificationType == 1 && n.Alias == wp.Alias) == null)
                                this.m_ComboboxItems.Add(wp.Alias);
                        }
                    }
                }
                return this.m_ComboboxItems;
            }
        }

        /// <summary>
        /// Forces a rebuild from current settings on the next read; ComboboxIndex keeps its value
        /// and is only re-announced, so it may now exceed the new list.
        /// </summary>
        public void UpdateComboboxItems()
        {
            this.m_ComboboxItems = null;
            this.NotifyPropertyChanged(nameof(ComboboxItems));
            this.NotifyPropertyChanged(nameof(ComboboxIndex));
        }

        /// <summary>
        /// Each alarm flag below raises PropertyChanging before the write and PropertyChanged after
        /// it, and only when the value actually changes. HasConfigured reads these flags.
        /// </summary>
        public bool IsLoLo
        {
            get => this.m_IsLoLo;
            set
            {
                if (this.m_IsLoLo == value)
                    return;
                this.NotifyPropertyChanging(nameof(IsLoLo));
                this.m_IsLoLo = value;
                this.NotifyPropertyChanged(nameof(IsLoLo));
            }
        }

        public bool IsLo
        {
            get => this.m_IsLo;
            set
            {
                if (this.m_IsLo == value)
                    return;
                this.NotifyPropertyChanging(nameof(IsLo));
                this.m_IsLo = value;
                this.NotifyPropertyChanged(nameof(IsLo));
            }
        }

        public bool IsHi
        {
            get => this.m_IsHi;
            set
            {
                if (this.m_IsHi == value)
                    return;
                this.NotifyPropertyChanging(nameof(IsHi));
                this.m_IsHi = value;
                this.NotifyPropertyChanged(nameof(IsHi));
            }
        }

        public bool IsHiHi
        {
            get => this.m_IsHiHi;
            set
            {
                if (this.m_IsHiHi == value)
                    return;
                this.NotifyPropertyChanging(nameof(IsHiHi));
                this.m_IsHiHi = value;
                this.NotifyPropertyChanged(nameof(IsHiHi));
            }
        }

        public bool IsDeviation
        {
            get => this.m_IsDeviation;
            set
            {
                if (this.m_IsDeviation == value)
                    return;
                this.NotifyPropertyChanging(nameof(IsDeviation));
                this.m_IsDeviation = value;
                this.NotifyPropertyChanged(nameof(IsDeviation));
            }
        }

        public bool IsFreeze
        {
            get => this.m_IsFreeze;
            set
            {
                if (this.m_IsFreeze == value)
                    return;
                this.NotifyPropertyChanging(nameof(IsFreeze));
                this.m_IsFreeze = value;
                this.NotifyPropertyChanged(nameof(IsFreeze));
            }
        }

        public bool IsWatchDog
        {
            get => this.m_IsWatchDog;
            set
            {
                if (this.m_IsWatchDog == value)
                    return;
                this.NotifyPropertyChanging(nameof(IsWatchDog));
                this.m_IsWatchDog = value;
                this.NotifyPropertyChanged(nameof(IsWatchDog));
            }
        }

        public bool IsEnumeration
        {
            get => this.m_IsEnumeration;
            set
            {
                if (this.m_IsEnumeration == value)
                    return;
                this.NotifyPropertyChanging(nameof(IsEnumeration));
                this.m_IsEnumeration = value;
                this.NotifyPropertyChanged(nameof(IsEnumeration));
            }
        }

        public bool IsTrue
        {
            get => this.m_IsTrue;
            set
            {
                if (this.m_IsTrue == value)
                    return;
                this.NotifyPropertyChanging(nameof(IsTrue));
                this.m_IsTrue = value;
                this.NotifyPropertyChanged(nameof(IsTrue));
            }
        }

        public bool IsFalse
        {
            get => this.m_IsFalse;
            set
            {
                if (this.m_IsFalse == value)
                    return;
                this.NotifyPropertyChanging(nameof(IsFalse));
                this.m_IsFalse = value;
                this.NotifyPropertyChanged(nameof(IsFalse));
            }
        }

        public PHIObservableCollectionWpf<NotificationItem> NotificationItems => this.m_NotificationItems;

        public string Subject
        {
            get => this.m_Subject;
            set
            {
                // Returns when the new subject equals the current one.
                if (!(this.m_Subject != value))
                    return;
                this.NotifyPropertyChanging(nameof(Subject));
                this.m_Subject = value;
                this.NotifyPropertyChanged(nameof(Subject));
            }
        }

        public string Body
        {
            get => this.m_Body;
            set
            {
                if (this.m_Body != value)
                {
                    this.NotifyPropertyChanging(nameof(Body));
                    this.m_Body = value;
                    this.NotifyPropertyChanged(nameof(Body));
                }
            }
        }

        /// <summary>
        /// Selection in the NotificationItems list; RemoveItem resets it to 0, or to -1 once the
        /// list is empty.
        /// </summary>
        public int NotificationItemIndex
        {
            get => this.m_NotificationItemIndex;
            set
            {
                if (this.m_NotificationItemIndex == value)
                    return;
                this.m_NotificationItemIndex = value;
                this.NotifyPropertyChanged(nameof(NotificationItemIndex));
            }
        }

        #endregion robot properties

        #region robot methods

        /// <summary>
        /// Raises change events only on a real change; the text is interpreted by
        /// IsNotificationEnabled.
        /// </summary>
        public string IsEnabled
        {
            get => this.m_IsEnabled;
            set
            {
                if (this.m_IsEnabled == value)
                    return;
                this.NotifyPropertyChanging(nameof(IsEnabled));
                this.m_IsEnabled = value;
                this.NotifyPropertyChanged(nameof(IsEnabled));
            }
        }

        /// <summary>
        /// Placeholders are replaced in order #name, #type, #value, #message, ignoring case under
        /// the current culture. Each step works on the previous output, so a tag name containing
        /// "#value" is replaced too. Example: the default body with type "HiHi" and name "T1" gives
        /// "The HiHi of the tag T1 has been alarmed".
        /// </summary>
        public string ParseMessage(string message, string tagName, string type, string tagValue, string alarmMessage)
        {
            return message.Replace("#name", tagName, StringComparison.CurrentCultureIgnoreCase).Replace("#type", type, StringComparison.CurrentCultureIgnoreCase).Replace("#value", tagValue, StringComparison.CurrentCultureIgnoreCase).Replace("#message", alarmMessage, StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// Adds the selected picker alias as a recipient of the current mode. Example: list [A, C]
        /// with index 1 adds C, leaves [A] and sets the index to 0.
        /// </summary>
        public void AddItem()
        {
            if (this.ComboboxIndex < 0)
                return;
            if (this.ComboboxItems.Count <= this.ComboboxIndex)
                return;
            var alias = this.ComboboxItems[this.ComboboxIndex];
            this.AddItem(alias, this.IsEmail);
            // Removes the alias from the cached list in place rather than rebuilding it, so the
            // picker stops offering the alias just added.
            this.ComboboxItems.Remove(alias);
            // An emptied list gets index -1, so a later AddItem() returns at the first guard.
            this.ComboboxIndex = this.ComboboxItems.Count <= 0 ? -1 : 0;
            this.NotifyPropertyChanged(nameof(ComboboxItems));
            this.NotifyPropertyChanged(nameof(ComboboxIndex));
        }

        /// <summary>
        /// Appends without checking for an existing alias of the same type; duplicates are kept out
        /// only by ComboboxItems filtering.
        /// </summary>
        public void AddItem(string alias, bool isEmail)
        {
            this.NotifyPropertyChanging(nameof(NotificationItems));
            var notificationItem = new NotificationItem(alias, isEmail ? (byte)0 : (byte)1);
            this.NotificationItems.Add(notificationItem);
            this.NotifyPropertyChanged(nameof(NotificationItems));
        }

        public void RemoveItem(NotificationItem item)
        {
            // Matches by alias ignoring case (via ToUpper) and by type, then removes the stored
            // instance. The argument itself may be a different object, for example a clone.
            var notificationItem = this.NotificationItems.FirstOrDefault((n) => n.Alias.ToUpper() == item.Alias.ToUpper() && n.NotificationType == item.NotificationType);
            if (notificationItem == null)
                return;
            this.NotifyPropertyChanging(nameof(NotificationItems));
            this.NotificationItems.Remove(notificationItem);
            // Resets the list selection to the first entry, or to -1 once nothing is left.
            this.NotificationItemIndex = this.NotificationItems.Count <= 0 ? -1 : 0;
            this.NotifyPropertyChanged(nameof(NotificationItems));
            // The freed alias returns to the picker only when its type matches the current mode,
            // because the picker lists one mode's aliases at a time.
            if (item.NotificationType == 0)
            {
                if (this.IsEmail)
                    this.ComboboxItems.Add(notificationItem.Alias);
            }
            else if (item.NotificationType == 1)
            {
                if (!this.IsEmail)
                    this.ComboboxItems.Add(notificationItem.Alias);
            }
            // Reselects the first entry when the picker had been empty and now holds the returned
            // alias.
            if (this.ComboboxIndex == -1)
                this.ComboboxIndex = 0;
            this.NotifyPropertyChanged(nameof(ComboboxItems));
        }

        /// <summary>
        /// Builds new items from alias and type only. Clone instead calls NotificationItem.Clone,
        /// which may copy more fields.
        /// </summary>
        public List<NotificationItem> CloneNotificationItems()
        {
            var notificationItemList = new List<NotificationItem>();
            foreach (var notificationItem in this.NotificationItems)
                notificationItemList.Add(new NotificationItem(notificationItem.Alias, notificationItem.NotificationType));
            return notificationItemList;
        }

        /// <summary>
        /// Deserialized objects would otherwise keep m_IsEmail false, since its initializer does
        /// not run; this restores email mode.
        /// </summary>
        [OnDeserialized]
        private void m_OnDeserialized(StreamingContext context)
        {
            this.m_IsEmail = true;
        }
        #endregion robot methods

        #region robot Listent

        /// <summary>
        /// Same registration rules as RegisterCheckAliasEvent: skipped while validating,
        /// de-duplicated by handler method.
        /// </summary>
        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (LogicalCompiler.ValidatingApplication)
                return;
            if (PropertyChanged != null)
                UnregisterOnPropertyChanged(handler);
            PropertyChanged += handler;
        }

        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (PropertyChanged == null)
                return;
            Delegate[] delArray = PropertyChanged.GetInvocationList();
            for (int index = 0; index < delArray.Length; ++index)
            {
                Delegate del = delArray[index];
                if (del.Method == handler.Method)
                    PropertyChanged -= (PropertyChangedEventHandler)del;
            }
        }
        /// <summary>
        /// A no-op when there are no subscribers.
        /// </summary>
        private void NotifyPropertyChanged(string name)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        #endregion robot Listent

        #region robot Result Alarm Validation
        /// <summary>
        /// Alarm fields without a case here, such as any other AlarmFields value, report false.
        /// </summary>
        public bool HasConfigured(AlarmFields type)
        {
            switch (type)
            {
                case AlarmFields.LoLoEnable:
                    return this.IsLoLo;
                case AlarmFields.LoEnable:
                    return this.IsLo;
                case AlarmFields.HiEnable:
                    return this.IsHi;
                case AlarmFields.HiHiEnable:
                    return this.IsHiHi;
                case AlarmFields.DeviationEnable:
                    return this.IsDeviation;
                case AlarmFields.FreezeEnable:
                    return this.IsFreeze;
                case AlarmFields.WatchDogEnable:
                    return this.IsWatchDog;
                case AlarmFields.EnumerationEnable:
                    return this.IsEnumeration;
                case AlarmFields.TrueEnable:
                    return this.IsTrue;
                case AlarmFields.FalseEnable:
                    return this.IsFalse;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Empty or null text means disabled, and TRUE in any case means enabled. Text containing
        /// '@' goes through TagManager.UpdateTagsFromDataGridFilter, and its output decides the
        /// result. Any other text, such as "FALSE" or "1", falls through to false.
        /// </summary>
        public bool IsNotificationEnabled()
        {
            if (string.IsNullOrEmpty(this.m_IsEnabled))
                return false;
            try
            {
                if (this.m_IsEnabled.ToUpper() == "TRUE")
                    return true;
                if (this.m_IsEnabled.Contains('@'))
                {
                    // A null output also falls through to false.
                    var output = TagManager.UpdateTagsFromDataGridFilter(this.m_IsEnabled, false, false);
                    if (output != null)
                    {
                        if (output.ToUpper() == "FALSE")
                            return false;
                        if (output.ToUpper() == "TRUE")
                            return true;
                        // Any other output is evaluated by DynamicExpresso and converted to bool;
                        // for example "3 > 2" yields true.
                        return Convert.ToBoolean(new Interpreter().Eval(output));
                    }
                }
            }
            catch { }
            return false;
        }
        #endregion robot Result Alarm Validation

        #region robot Listent
        /// <summary>
        /// Raised before each persisted value changes, so subscribers can see the old value.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Mirrors RegisterOnPropertyChanged for the PropertyChanging event.
        /// </summary>
        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (LogicalCompiler.ValidatingApplication)
                return;
            if (this.PropertyChanging != null)
                this.UnregisterOnPropertyChanging(handler);
            this.PropertyChanging += handler;
        }

        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (this.PropertyChanging == null)
                return;
            Delegate[] delArray = this.PropertyChanging.GetInvocationList();
            for (int index = 0; index < delArray.Length; ++index)
            {
                Delegate del = delArray[index];
                if (del.Method == handler.Method)
                    this.PropertyChanging -= (PropertyChangingEventHandler)del;
            }
        }

        /// <summary>
        /// A no-op when there are no subscribers.
        /// </summary>
        private void NotifyPropertyChanging(string name)
        {
            this.PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(name));
        }
        #endregion robot Listent


        #region robot Helper

        /// <summary>
        /// The copy is built through the property setters, but it has no CheckAlias handlers yet,
        /// so the alias is not validated. IsEmail, the combobox cache and both indices are not
        /// copied, so the copy starts in email mode with index 0.
        /// </summary>
        public object Clone()
        {
            var notificationAlarm = new AlarmNotificationItem
            {
                Alias = this.m_Alias,
                IsLoLo = this.m_IsLoLo,
                IsLo = this.m_IsLo,
                IsHi = this.m_IsHi,
                IsHiHi = this.m_IsHiHi,
                IsDeviation = this.m_IsDeviation,
                IsFreeze = this.m_IsFreeze,
                IsWatchDog = this.m_IsWatchDog,
                IsEnumeration = this.m_IsEnumeration,
                IsTrue = this.m_IsTrue,
                IsFalse = this.m_IsFalse
            };
            // Recipients are copied one by one through NotificationItem.Clone, so the two objects
            // do not share item instances.
            foreach (NotificationItem notificationItem in this.m_NotificationItems)
                notificationAlarm.NotificationItems.Add(notificationItem.Clone() as NotificationItem);
            notificationAlarm.Subject = this.m_Subject;
            notificationAlarm.Body = this.m_Body;
            notificationAlarm.IsEnabled = this.m_IsEnabled;
            return notificationAlarm;
        }
        #endregion robot Helper
    }
}
