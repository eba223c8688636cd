/*
 * Holds the notification settings for one alarm alias. These are which alarm kinds (LoLo through
 * False) trigger it, the subject and body templates, an enable condition, and the list of email or
 * WhatsApp recipients taken from project settings. The underscore fields marked DataMember are
 * saved through DataContract serialization, while the recipient picker's state lives only in
 * memory and is rebuilt on demand. Recipients are edited through ComboboxItems, which lists the
 * project's aliases not yet added for the current mode, and through AddItem and RemoveItem, which
 * move an alias between that list and NotificationItems. Listeners attach through the Register
 * methods, which keep one entry per handler method.
 */
namespace TagsGroupEditor;

using System.Runtime.Serialization;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using ConfigSuite.Notifications;
using ConfigSuite.ProjectSettings;
using System.ComponentModel;
using Kernel.Collections;
using System;
using System.Linq;
using Kernel.Alarm;
using DynamicExpresso;
using Kernel.Logic;
using Kernel.Tag;

// Ignore Spelling: whatsapp senders whatsapps

[DataContract(Name = "AlarmNotificationItem", Namespace = "TagsGroupEditor")]
public class AlarmNotificationItem : INotifyPropertyChanged, INotifyPropertyChanging, ICloneable
{
    /// <summary>
    /// Validate the alias
    /// </summary>
    /// <param name="newAlias"></param>
    /// <returns></returns>
    public delegate bool CheckAlias(string newAlias);

    /// <summary>
    /// Handlers decide whether a new alias is accepted. With several handlers attached, the Alias
    /// setter sees only the return value of the last one invoked, as usual for a multicast delegate
    /// that returns a value.
    /// </summary>
    public event CheckAlias CheckAliasEvent;

    /// <summary>
    /// Does nothing while LogicalCompiler.ValidatingApplication is set. Otherwise an existing entry
    /// with the same method is removed first, so registering the same handler twice leaves a single
    /// subscription.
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

        // The loop walks a snapshot of the invocation list, so removing from the event inside the
        // loop does not disturb it, and it stops after the first removal.
        var calls = CheckAliasEvent.GetInvocationList();

        for (int i = 0; i < calls.Length; i++)
        {
            var caller = calls[i];

            // Only the MethodInfo is compared, not the delegate target, so a handler of the same
            // method bound to a different object also counts as a match.
            if (caller.Method == handler.Method)
            {
                CheckAliasEvent -= (CheckAlias)caller;
                break;
            }
        }
    }

    /// <summary>
    /// Name of the tag. 
    /// </summary>
    [DataMember(Name = "Alias"), System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0044:Add readonly modifier", Justification = "<Pending>")]
    private string _alias;

    /// <summary>
    /// Is an alarm
    /// </summary>
    [DataMember(Name = "isLoLo"), System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0044:Add readonly modifier", Justification = "<Pending>")]
    private bool _isLoLo;

    [DataMember(Name = "isLo"), System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0044:Add readonly modifier", Justification = "<Pending>")]
    private bool _isLo;

    [DataMember(Name = "isHi"), System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0044:Add readonly modifier", Justification = "<Pending>")]
    private bool _isHi;

    [DataMember(Name = "isHiHi"), System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0044:Add readonly modifier", Justification = "<Pending>")]
    private bool _isHiHi;

    [DataMember(Name = "isDeviation"), System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0044:Add readonly modifier", Justification = "<Pending>")]
    private bool _isDeviation;

    [DataMember(Name = "isFreeze"), System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0044:Add readonly modifier", Justification = "<Pending>")]
    private bool _isFreeze;

    [DataMember(Name = "isWatchDog"), System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0044:Add readonly modifier", Justification = "<Pending>")]
    private bool _isWatchDog;

    [DataMember(Name = "isEnumeration"), System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0044:Add readonly modifier", Justification = "<Pending>")]
    private bool _isEnumeration;

    [DataMember(Name = "isTrue"), System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0044:Add readonly modifier", Justification = "<Pending>")]
    private bool _isTrue;
        
    [DataMember(Name = "isFalse"), System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0044:Add readonly modifier", Justification = "<Pending>")]
    private bool _isFalse;

    [DataMember(Name = "NotificationItems"), System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0044:Add readonly modifier", Justification = "<Pending>")]
    private PHIObservableCollection<NotificationItem> _notificationItems;

    [DataMember(Name = "Subject"), System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0044:Add readonly modifier", Justification = "<Pending>")]
    private string _subject;

    [DataMember(Name = "Body"), System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0044:Add readonly modifier", Justification = "<Pending>")]
    private string _body;

    /// <summary>
    /// Stored as text rather than a bool. It holds either "TRUE" in any case or an expression
    /// containing '@' that IsNotificationEnabled evaluates.
    /// </summary>
    [DataMember(Name = "IsEnabled"), System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0044:Add readonly modifier", Justification = "<Pending>")]
    private string _isEnabled;

    /// <summary>
    /// Not a data member, so it is not saved. OnDeserialized puts it back to true, and Clone leaves
    /// the copy at its constructor default.
    /// </summary>
    private bool _isEmail;


    /// <summary>
    /// Picker state that is never serialized. A null _comboboxItems means the ComboboxItems getter
    /// must rebuild the list, and -1 in _comboboxIndex means nothing is selected.
    /// </summary>
    private int _comboboxIndex = 0;
    private ObservableCollection<string> _comboboxItems;
    private int _notificationItemIndex;

    /// <summary>
    /// Alarm notification
    /// </summary>
    /// <param name="alias"></param>
    public AlarmNotificationItem(string alias)
    {
        // Both constructors set the same defaults: an empty recipient list, a fixed subject, a
        // body that uses the #type and #name placeholders filled by ParseMessage, notifications
        // enabled and email mode.
        _alias = alias;
        _notificationItems = new PHIObservableCollection<NotificationItem>();
        _subject = "QUAMELIN ValroVo - Alarm fired";
        _body = "The #type of the tag #name has been alarmed";
        _isEnabled = "TRUE";
        _isEmail = true;
    }

    public AlarmNotificationItem()
    {
        _alias = "";
        _notificationItems = new PHIObservableCollection<NotificationItem>();
        _subject = "QUAMELIN ValroVo - Alarm fired";
        _body = "The #type of the tag #name has been alarmed";
        _isEnabled = "TRUE";

        _isEmail = true;
    }

    /// <summary>
    /// Name of the alarm. 
    /// </summary>
    public string Alias
    {
        get
        {
            return _alias;
        }
        set
        {
            if (_alias == value)
                return;

            // If a validator is attached and returns false, the new value is dropped silently and
            // no change events are raised.
            if (CheckAliasEvent != null)
                if (!CheckAliasEvent.Invoke(value))
                    return;

            NotifyPropertyChanging(nameof(Alias));

            _alias = value;

            NotifyPropertyChanged(nameof(Alias));

        }
    }

    /// <summary>
    /// Is Email or Whatsapp
    /// </summary>
    public bool IsEmail
    {
        get { return _isEmail; }

        set
        {
            if (_isEmail == value)
                return;

            // The index is set to -1 before the list is cleared and back to 0 at the end. This
            // guarantees a ComboboxIndex change is raised after ComboboxItems is rebuilt, even
            // when the index was already 0 before the switch.
            ComboboxIndex = -1;

            // Dropping the cache makes the next ComboboxItems read rebuild the list for the new
            // mode.
            _comboboxItems = null;

            _isEmail = value;

            NotifyPropertyChanged(nameof(IsEmail));

            NotifyPropertyChanged(nameof(ComboboxItems));

            ComboboxIndex = 0;
        }
    }

    public int ComboboxIndex
    {
        get
        {
            return _comboboxIndex;
        }
        set
        {
            if (_comboboxIndex == value) return;

            _comboboxIndex = value;
            NotifyPropertyChanged(nameof(ComboboxIndex));

        }
    }

    public ObservableCollection<string> ComboboxItems
    {
        get
        {
            // The list is built lazily from ProjectSettingsHandler. In email mode each configured
            // email alias is offered unless NotificationItems already holds a type 0 item with
            // that exact alias, and WhatsApp mode does the same with type 1. Alias matching here
            // is case-sensitive. Example: emails A, B and C, with A already added, gives [B, C].
            if (_comboboxItems == null)
            {
                _comboboxItems = new ObservableCollection<string>();

                if (_isEmail)
                {
                    foreach (var email in ProjectSettingsHandler.Emails)
                        if (NotificationItems.FirstOrDefault(n => n.NotificationType == 0 && n.Alias == email.Alias) == null)
                            _comboboxItems.Add(email.Alias);
                }
                else
                {
                    foreach (var wApp in ProjectSettingsHandler.WhatsApps)
                        if (NotificationItems.FirstOrDefault(n => n.NotificationType == 1 && n.Alias == wApp.Alias) == null)
                            _comboboxItems.Add(wApp.Alias);
                }
            }

            return _comboboxItems;
        }
    }

    public void UpdateComboboxItems()
    {
        // The list is dropped so the next read rebuilds it from settings. Both notifications
        // prompt bindings to read the new list and the current selection again.
        _comboboxItems = null;

        NotifyPropertyChanged(nameof(ComboboxItems));

        NotifyPropertyChanged(nameof(ComboboxIndex));
    }

    public bool IsLoLo
    {
        get { return _isLoLo; }
        set
        {
            if (_isLoLo == value)
                return;

            NotifyPropertyChanging(nameof(IsLoLo));
            _isLoLo = value;
            NotifyPropertyChanged(nameof(IsLoLo));
        }
    }

    public bool IsLo
    {
        get { return _isLo; }
        set
        {
            if (_isLo == value)
                return;

            NotifyPropertyChanging(nameof(IsLo));
            _isLo = value;
            NotifyPropertyChanged(nameof(IsLo));
        }
    }

    public bool IsHi
    {
        get { return _isHi; }
        set
        {
            if (_isHi == value)
                return;

            NotifyPropertyChanging(nameof(IsHi));
            _isHi = value;
            NotifyPropertyChanged(nameof(IsHi));
        }
    }

    public bool IsHiHi
    {
        get { return _isHiHi; }
        set
        {
            if (_isHiHi == value)
                return;

            NotifyPropertyChanging(nameof(IsHiHi));
            _isHiHi = value;
            NotifyPropertyChanged(nameof(IsHiHi));
        }
    }

    public bool IsDeviation
    {
        get { return _isDeviation; }
        set
        {
            if (_isDeviation == value)
                return;

            NotifyPropertyChanging(nameof(IsDeviation));
            _isDeviation = value;
            NotifyPropertyChanged(nameof(IsDeviation));
        }
    }

    public bool IsFreeze
    {
        get { return _isFreeze; }
        set
        {
            if (_isFreeze == value)
                return;

            NotifyPropertyChanging(nameof(IsFreeze));
            _isFreeze = value;
            NotifyPropertyChanged(nameof(IsFreeze));
        }
    }

    public bool IsWatchDog
    {
        get { return _isWatchDog; }
        set
        {
            if (_isWatchDog == value)
                return;

            NotifyPropertyChanging(nameof(IsWatchDog));
            _isWatchDog = value;
            NotifyPropertyChanged(nameof(IsWatchDog));
        }
    }

    public bool IsEnumeration
    {
        get { return _isEnumeration; }
        set
        {
            if (_isEnumeration == value)
                return;

            NotifyPropertyChanging(nameof(IsEnumeration));
            _isEnumeration = value;
            NotifyPropertyChanged(nameof(IsEnumeration));
        }
    }

    public bool IsTrue
    {
        get { return _isTrue; }
        set
        {
            if (_isTrue == value)
                return;

            NotifyPropertyChanging(nameof(IsTrue));
            _isTrue = value;
            NotifyPropertyChanged(nameof(IsTrue));
        }
    }

    public bool IsFalse
    {
        get { return _isFalse; }
        set
        {
            if (_isFalse == value)
                return;

            NotifyPropertyChanging(nameof(IsFalse));
            _isFalse = value;
            NotifyPropertyChanged(nameof(IsFalse));
        }
    }

    /// <summary>
    /// The property is read-only, but the collection itself can be changed. AddItem and RemoveItem
    /// edit it so that change events surround each edit.
    /// </summary>
    public PHIObservableCollection<NotificationItem> NotificationItems
    {
        get { return _notificationItems; }
    }

    public string Subject
    {
        get { return _subject; }
        set
        {
            if (_subject == value)
                return;

            NotifyPropertyChanging(nameof(Subject));
            _subject = value;
            NotifyPropertyChanged(nameof(Subject));
        }
    }

    public string Body
    {
        get { return _body; }
        set
        {
            if (_body == value)
                return;

            NotifyPropertyChanging(nameof(Body));
            _body = value;
            NotifyPropertyChanged(nameof(Body));
        }
    }

    /// <summary>
    /// RemoveItem sets this to 0, or to -1 once the list is empty.
    /// </summary>
    public int NotificationItemIndex
    {
        get 
        {
            return _notificationItemIndex;
        }
        set 
        {
            if (_notificationItemIndex == value)
                return;

            NotifyPropertyChanging(nameof(NotificationItemIndex));
            _notificationItemIndex = value;
            NotifyPropertyChanged(nameof(NotificationItemIndex));
        }
    }

    public string IsEnabled
    {
        get { return _isEnabled; }
        set 
        {
            if (_isEnabled != value)
            {
                NotifyPropertyChanging(nameof(IsEnabled));
                _isEnabled = value;
                NotifyPropertyChanged(nameof(IsEnabled));
            }
        }
    }

    /// <summary>
    /// Parse message
    /// </summary>
    /// <param name="message"></param>
    /// <returns></returns>
    public string ParseMessage(string message, string tagName, string type, string tagValue, string alarmMessage)
    {
        // Placeholders are replaced in a fixed order, ignoring case under current-culture rules.
        // Text inserted for an earlier placeholder is scanned by the later ones, so a tag name
        // containing "#value" would be replaced by the tag value. Example: the default body with
        // type "HiHi" and tag "T1" becomes "The HiHi of the tag T1 has been alarmed". A null
        // message throws.
        message = message.Replace("#name", tagName, StringComparison.CurrentCultureIgnoreCase);

        message = message.Replace("#type", type, StringComparison.CurrentCultureIgnoreCase);

        message = message.Replace("#value", tagValue, StringComparison.CurrentCultureIgnoreCase);

        message = message.Replace("#message", alarmMessage, StringComparison.CurrentCultureIgnoreCase);

        return message;
    }


    public void AddItem()
    {
        // Adds the alias selected in the picker, in the picker's mode, then takes it out of the
        // picker list. Example: list [A, B] with index 1 adds B, leaves [A] and selects index 0;
        // adding the last alias leaves an empty list and index -1. A negative or out-of-range
        // index does nothing.
        if (ComboboxIndex >= 0)
        {
            if (ComboboxItems.Count > ComboboxIndex)
            {
                var alias = ComboboxItems[ComboboxIndex];

                AddItem(alias, IsEmail);

                // The cached list is edited in place rather than rebuilt from settings.
                ComboboxItems.Remove(alias);

                ComboboxIndex = ComboboxItems.Count > 0 ? 0 : -1;

                NotifyPropertyChanged(nameof(ComboboxItems));

                NotifyPropertyChanged(nameof(ComboboxIndex));
            }
        }
    }

    public void AddItem(string alias, bool isEmail)
    {
        NotifyPropertyChanging(nameof(NotificationItems));

        // Type 0 marks an email recipient and type 1 a WhatsApp one, the same codes ComboboxItems
        // filters on. No duplicate check is made here.
        NotificationItem notificationItem = new NotificationItem(alias, isEmail ? 0 : 1);

        NotificationItems.Add(notificationItem);

        NotifyPropertyChanged(nameof(NotificationItems));
    }

    public void RemoveItem(NotificationItem item)
    {
        // Matching ignores the alias's letter case but requires the same type, and only the first
        // match is removed. A missing item leaves everything, including events, untouched.
        var nToRemove = NotificationItems.FirstOrDefault(n => n.Alias.ToUpper() == item.Alias.ToUpper() &&
                                                              n.NotificationType == item.NotificationType);

        if (nToRemove == null)
            return;

        NotifyPropertyChanging(nameof(NotificationItems));

        NotificationItems.Remove(nToRemove);

        // The recipient list's selection resets to the first entry, or to -1 when none remain.
        NotificationItemIndex = NotificationItems.Count > 0 ? 0 : -1;

        NotifyPropertyChanged(nameof(NotificationItems));

        // The alias goes back into the picker only if its type matches the mode shown. A WhatsApp
        // recipient removed in email mode appears again only once the mode switches and the list
        // is rebuilt.
        if (item.NotificationType == 0)
            if (IsEmail)
                ComboboxItems.Add(nToRemove.Alias);

        if (item.NotificationType == 1)
            if (!IsEmail)
                ComboboxItems.Add(nToRemove.Alias);

        // After AddItem empties the picker, its index is -1; now that an alias is available again,
        // the first one is selected.
        if (ComboboxIndex == -1)
            ComboboxIndex = 0;

        NotifyPropertyChanged(nameof(ComboboxItems));
    }

    /// <summary>
    /// Only alias and type are copied into new objects, so the returned list shares no instances
    /// with NotificationItems.
    /// </summary>
    public List<NotificationItem> CloneNotificationItems()
    {
        List<NotificationItem> newlist = new List<NotificationItem>();

        foreach (var item in NotificationItems)
        {
            newlist.Add(new NotificationItem(item.Alias, item.NotificationType));
        }

        return newlist;
    }

    [OnDeserialized]
    private void OnDeserialized(StreamingContext sc)
    {
        // DataContract deserialization does not run constructors, and _isEmail is not serialized,
        // so it arrives as false. This returns every loaded item to email mode.
        if (_isEmail == false)
            _isEmail = true;
    }

    public event PropertyChangedEventHandler PropertyChanged;

    private void NotifyPropertyChanged(string info)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
    }

    /// <summary>
    /// Same guard and one-entry-per-method rule as RegisterCheckAliasEvent.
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

        var calls = PropertyChanged.GetInvocationList();

        for (int i = 0; i < calls.Length; i++)
        {
            var caller = calls[i];

            // As in UnregisterCheckAliasEvent, the match is on method alone and at most one entry
            // is removed.
            if (caller.Method == handler.Method)
            {
                PropertyChanged -= (PropertyChangedEventHandler)caller;
                break;
            }
        }
    }

    /// <summary>
    /// Is alarm configured check
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public bool HasConfigured(AlarmFields type)
    {
        // Maps each AlarmFields value to its flag; any value not listed here yields false.
        switch (type)
        {
            case AlarmFields.LoLo:
                return IsLoLo;

            case AlarmFields.Lo:
                return IsLo;

            case AlarmFields.Hi:
                return IsHi;

            case AlarmFields.HiHi:
                return IsHiHi;

            case AlarmFields.Deviation:
                return IsDeviation;

            case AlarmFields.Freeze:
                return IsFreeze;

            case AlarmFields.WatchDog:
                return IsWatchDog;

            case AlarmFields.Enumeration:
                return IsEnumeration;

            case AlarmFields.True:
                return IsTrue;

            case AlarmFields.False:
                return IsFalse;
        }

        return false;
    }

    public bool IsNotificationEnabled()
    {
        // Null or empty text means notifications are disabled.
        if (string.IsNullOrEmpty(_isEnabled))
            return false;

        try
        {
            // "TRUE" in any letter case enables notifications outright. Any other text without
            // '@', including "FALSE", counts as disabled.
            if (_isEnabled.ToUpper() == "TRUE")
            {
                return true;
            }
            else if (_isEnabled.Contains('@'))
            {
                // Text containing '@' is passed to TagManager.UpdateTagsFromDataGridFilter. A
                // returned "TRUE" or "FALSE" in any case is used as is. Any other text is
                // evaluated as a DynamicExpresso expression and converted to bool.
                var result = TagManager.UpdateTagsFromDataGridFilter(_isEnabled, false, false);

                // A null result falls through to false. So does any exception in this block, such
                // as an expression that cannot be evaluated or converted, since the catch is
                // empty.
                if (result != null)
                {
                    if (result.ToUpper() == "TRUE")
                        return true;
                    else if (result.ToUpper() == "FALSE")
                        return false;
                    else
                        return Convert.ToBoolean(new Interpreter().Eval(result));
                }
            }
        }
        catch
        {
        }

        return false;
    }

    public event PropertyChangingEventHandler PropertyChanging;

    private void NotifyPropertyChanging(string info)
    {
        PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(info));
    }

    /// <summary>
    /// Same guard and one-entry-per-method rule as the other Register methods.
    /// </summary>
    public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
    {
        if (LogicalCompiler.ValidatingApplication)
            return;

        if (PropertyChanging != null)
            UnregisterOnPropertyChanging(handler);

        PropertyChanging += handler;
    }

    public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
    {
        if (PropertyChanging == null)
            return;

        var calls = PropertyChanging.GetInvocationList();

        for (int i = 0; i < calls.Length; i++)
        {
            var caller = calls[i];

            if (caller.Method == handler.Method)
            {
                PropertyChanging -= (PropertyChangingEventHandler)caller;
                break;
            }
        }
    }

    /// <summary>
    /// Values are copied through the public setters of a fresh instance. It has no listeners or
    /// alias validator yet, so no events reach anyone and no alias check runs. Notification items
    /// are cloned one by one. IsEmail, the picker state and NotificationItemIndex are not copied
    /// and keep the constructor defaults.
    /// </summary>
    public object Clone()
    {
        AlarmNotificationItem alarm = new AlarmNotificationItem();

        alarm.Alias = _alias;

        alarm.IsLoLo = _isLoLo;

        alarm.IsLo = _isLo;

        alarm.IsHi = _isHi;

        alarm.IsHiHi = _isHiHi;

        alarm.IsDeviation = _isDeviation;

        alarm.IsFreeze = _isFreeze;

        alarm.IsWatchDog = _isWatchDog;

        alarm.IsEnumeration = _isEnumeration;

        alarm.IsTrue = _isTrue;

        alarm.IsFalse = _isFalse;

        foreach (var item in _notificationItems)
        {
            alarm.NotificationItems.Add(item.Clone() as NotificationItem);
        }

        alarm.Subject = Subject;

        alarm.Body = Body;

        alarm.IsEnabled = IsEnabled;

        return alarm;
    }
}
