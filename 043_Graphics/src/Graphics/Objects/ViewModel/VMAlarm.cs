/*
 * Wraps one alarm-grid row around one source: a configured GAlarmItem read through an alarm-type
 * index, a runtime IAlarm, a user event, or a sample LimitAlarm built from a state. Properties
 * read through the source in the order alarm item, alarm, event, so bindings see the same members
 * for every kind of row. A message template is kept apart from the displayed message, which
 * UpdateMessageTagValue fills with tag names or values before updateProperties raises
 * PropertyChanged. History rows given a handler poll once a second and raise RemoveFromGrid when
 * their latest time leaves the date range; Dispose stops that timer and disposes the source.
 */
using ConfigSuite.ProjectSettings;

using AlarmsEditor.Util;
using Graphics.Objects.Properties;
using Kernel.Alarm;
using Kernel.Helpers;
using Kernel.Tag;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime;
using System.Runtime.CompilerServices;

using System.Timers;

using AlarmEvent = Graphics.Objects.Properties.IAlarmEvent;
namespace Graphics.Objects.ViewModel
{
  /// <summary>
  /// Each constructor sets one of _alarmItem, _alarm or _event and leaves the others null. Nearly
  /// every property tests them in a fixed order and answers from the first one that is set.
  /// </summary>
  public class VMAlarm:AlarmEvent, IOrderedAlarmEvent, INotifyPropertyChanged, IComparable, IEquatable<VMAlarm>
  {
    /// <summary>
    /// Signature of RemoveFromGrid subscribers; the row passes itself so the grid can find and drop
    /// it.
    /// </summary>
    public delegate void AlarmHandler(VMAlarm alarm);

    /// <summary>
    /// Source for runtime alarms and for the sample rows built from an EnumAlarmState.
    /// </summary>
    private IAlarm? _alarm;
    /// <summary>
    /// Source for configured alarms; its properties are reached through GetAlarmProperty with
    /// _alarmTypeIndex.
    /// </summary>
    private GAlarmItem? _alarmItem;
    /// <summary>
    /// Selects which alarm type's properties of _alarmItem this row shows, and doubles as the
    /// AlarmFields value returned by AlarmType.
    /// </summary>
    private int _alarmTypeIndex;

    private IUserEvent? _event;

    /// <summary>
    /// Cache for TypeAlarm. It is set only when a matching enumeration is found, so while it stays
    /// null the configuration is searched again on every read.
    /// </summary>
    private AlarmEnumeration? _enumeration;

    private bool _disposed;

    /// <summary>
    /// Raised by the timer when the row falls outside the date range; RegisterRemoveHandler keeps
    /// it to one subscription per handler method.
    /// </summary>
    public event AlarmHandler? RemoveFromGrid;

    /// <summary>
    /// Created only by Initialize for history rows; null means no polling.
    /// </summary>
    private Timer? _timer;

    /// <summary>
    /// Date range checked by OnTimerElapsed; set in Initialize just before the timer can start.
    /// </summary>
    private GPropEditDateTime? _alarmDates;

    /// <summary>
    /// Name used in place of '#' in message templates when there is no alarm item.
    /// </summary>
    private string? _originalName;

    /// <summary>
    /// Displayed message, backing Message. For alarm items it is a clone of the template, so
    /// expanding tags into it leaves OriginalMessage unchanged.
    /// </summary>
    private ITagProperty? _message;

    public IAlarm Alarm
    {
      get
      {
        return _alarm;
      }
    }

    public GAlarmItem AlarmItem
    {
      get
      {
        return _alarmItem;
      }
    }

    public int AlarmTypeIndex
    {
      get
      {
        return _alarmTypeIndex;
      }
    }

    public IUserEvent Event
    {
      get
      {
        return _event;
      }
    }

    /// <summary>
    /// For enumeration alarms of an alarm item, maps the current tag value to the text of the
    /// enumeration named by a tag property. Any other row, an empty enumeration name, or a value
    /// with no text falls back to Type.
    /// </summary>
    public string? TypeAlarm
    {
      get
      {
        if (AlarmType != AlarmFields.Enumeration || _alarmItem == null) {
          return Type;
        }

        if (_enumeration == null) {
          // _alarmItem is dereferenced here. The check above returns early for rows without an
          // alarm item, so this branch is reached only for alarm-item rows.
          ITagProperty? tagProperty = ViewerTagManager.GetTagProperty(_alarmItem.TagFullName, 117, false);
          if (tagProperty != null) {
            string enumeration = tagProperty.ValueString;
            if (string.IsNullOrEmpty(enumeration)) {
              return Type;
            }

            // Each configured entry is a serialized AlarmEnumeration; the first whose Name equals
            // the tag's string value is cached.
            foreach (string serialized in ProjectSettingsHandler.AlarmEnumerationConfig) {
              AlarmEnumeration current = AlarmEnumeration.Deserialize(serialized);
              if (current != null && current.Name == enumeration) {
                _enumeration = current;
                break;
              }
            }
          }
        }

        // Runs even if no enumeration was found, passing a null _enumeration; a null result falls
        // back to Type.
        string? text = AlarmsUtil.GetEnumerationType(_enumeration, _alarmItem.TagValue);
        if (text != null) {
          return text;
        }

        return Type;
      }
    }

    /// <summary>
    /// _alarmItem and _alarmTypeIndex must be assigned before OriginalMessage is read, because it
    /// looks the message up through both.
    /// </summary>
    public VMAlarm(GAlarmItem oAlarm, int iAlarmType, AlarmHandler? handler, GPropEditDateTime? alarmDates)
    {
      _alarmItem = oAlarm;
      _alarmTypeIndex = iAlarmType;

      if (OriginalMessage != null) {
        _message = (ITagProperty)OriginalMessage.Clone();
      }

      Initialize(handler, alarmDates);
    }

    /// <summary>
    /// When the alarm has a Message, that object is used as returned, without Clone, unlike the
    /// alarm-item constructor.
    /// </summary>
    public VMAlarm(IAlarm oAlarm, AlarmHandler? handler, GPropEditDateTime? alarmDates)
    {
      _alarm = oAlarm;

      _message = ((oAlarm.Message == null) ? ((OriginalMessage == null) ? ((ITagProperty)null) : ((ITagProperty)((ICloneable)OriginalMessage).Clone())) : oAlarm.Message);

      Initialize(handler, alarmDates);
    }

    public VMAlarm(IUserEvent? oEvent, AlarmHandler? handler, GPropEditDateTime alarmDates)
    {
      _event = oEvent;
      Initialize(handler, alarmDates);
    }

    /// <summary>
    /// Builds a sample row from a fresh LimitAlarm. Each field is set only if the alarm exposes it,
    /// and the extra timestamp depends on the state: ReturnedUnack sets ReturnTime, ActiveAck sets
    /// AckTime, and other states get only StartTime.
    /// </summary>
    public VMAlarm(EnumAlarmState state, AlarmHandler? handler, GPropEditDateTime? alarmDates)
    {
      _alarm = new LimitAlarm();

      if (_alarm.AlarmState != null) {
        _alarm.AlarmState.ValueInt = (int)state;
      }

      if (_alarm.Message != null) {
        _alarm.Message.ValueString = "Alarm Message";
      }

      if (_alarm.Priority != null) {
        _alarm.Priority.ValueInt = 0;
      }

      if (_alarm.StartTime != null) {
        _alarm.StartTime.ValueDateTime = DateTime.Now;
      }

      if (_alarm.Group != null) {
        _alarm.Group.ValueString = "Group";
      }

      if (state == EnumAlarmState.ReturnedUnack) {
        if (_alarm.ReturnTime != null) {
          _alarm.ReturnTime.ValueDateTime = DateTime.Now;
        }
      } else if (state == EnumAlarmState.ActiveAck) {
        if (_alarm.AckTime != null) {
          _alarm.AckTime.ValueDateTime = DateTime.Now;
        }
      }

      Initialize(handler, alarmDates);
    }

    /// <summary>
    /// Disposes whichever source the row holds and nulls it, so the source must not be used after
    /// the row is disposed.
    /// </summary>
    public void Dispose()
    {
      Dispose(disposing: true);
      GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
      // Makes repeated Dispose calls a no-op.
      if (_disposed) {
        return;
      }

      if (disposing) {
        if (_timer != null) {
          _timer.Dispose();
          _timer = null;
        }

        if (_alarm != null) {
          _alarm.Dispose();
          _alarm = null;
        }

        if (_alarmItem != null) {
          _alarmItem.Dispose();
          _alarmItem = null;
        }

        if (_event != null) {
          _event.Dispose();
          _event = null;
        }

        // Detaches the grid subscriber so a disposed row can no longer be removed through it.
        UnregisterRemoveHandler(RemoveFromGrid);
      }

      _disposed = true;
    }

    /// <summary>
    /// Only history rows (AlarmHistItem alarms or EventItem events) that have a handler get the
    /// handler and the date range; other rows keep neither.
    /// </summary>
    private void Initialize(AlarmHandler? handler, GPropEditDateTime? alarmDates)
    {
      if (handler == null) {
        return;
      }

      if (!(Alarm is AlarmHistItem) && !(_event is EventItem)) {
        return;
      }

      RegisterRemoveHandler(handler);
      _alarmDates = alarmDates;

      GAlarm? gAlarm = handler.Target as GAlarm;
      // The handler's target is checked here because the owning GAlarm's configuration decides
      // whether polling runs. When AlarmType.SelectedIndex is 2 the handler stays registered but
      // no timer is created.
      if (gAlarm != null && gAlarm.AlarmConfiguration != null && gAlarm.AlarmConfiguration.AlarmType.SelectedIndex == 2) {
        return;
      }

      // Polls every 1000 ms. System.Timers.Timer raises Elapsed on a thread-pool thread, so
      // RemoveFromGrid subscribers run off the UI thread.
      _timer = new Timer(1000.0);
      _timer.Elapsed += OnTimerElapsed;
      _timer.Start();
    }

    private void OnTimerElapsed(object? sender, ElapsedEventArgs e)
    {
      // Stops the timer first so a slow check cannot overlap the next tick; it is restarted at the
      // end if the row stays.
      if (_timer != null) {
        _timer.Stop();
      }

      DateTime? dateTime = _alarmDates.StartDate;
      if (dateTime.HasValue) {
        dateTime = _alarmDates.EndDate;
        // Removal applies only when both dates are set and IsAbsolut is false.
        if (dateTime.HasValue && !_alarmDates.IsAbsolut) {
          // The range is open at both ends: with start 10:00 and end 11:00, an OrderTime of
          // exactly 11:00 counts as outside and the row is removed.
          if (OrderTime <= _alarmDates.StartDate.Value || OrderTime >= _alarmDates.EndDate.Value) {
            if (RemoveFromGrid != null) {
              RemoveFromGrid.Invoke(this);
              // After the row is removed it unsubscribes and discards the timer, so RemoveFromGrid
              // fires at most once per row.
              UnregisterRemoveHandler(RemoveFromGrid);
            }

            if (_timer != null) {
              _timer.Dispose();
              _timer = null;
            }

            return;
          }
        }
      }

      if (_timer != null) {
        _timer.Start();
      }
    }

    /// <summary>
    /// If anything is already subscribed, the same method is removed first, so registering twice
    /// does not double the removal call.
    /// </summary>
    private void RegisterRemoveHandler(AlarmHandler handler)
    {
      if (RemoveFromGrid != null) {
        UnregisterRemoveHandler(handler);
      }

      RemoveFromGrid += handler;
    }

    private void UnregisterRemoveHandler(AlarmHandler? handler)
    {
      if (RemoveFromGrid == null) {
        return;
      }

      // Subscribers are matched by Method only, so any entry with the same method as handler
      // triggers removal of handler.
      Delegate[] invocationList = RemoveFromGrid.GetInvocationList();
      for (int i = 0; i < invocationList.Length; i++) {
        if (invocationList[i].Method == handler!.Method) {
          RemoveFromGrid -= handler;
        }
      }
    }

    /// <summary>
    /// With no name, it re-expands the message and then notifies every bound property. A known name
    /// notifies that property and its typed companion, such as StartTime and StartTimeDate. Any
    /// other name notifies nothing.
    /// </summary>
    public void updateProperties(string propertyName = "")
    {
      if (string.IsNullOrEmpty(propertyName)) {
        UpdateMessageTagValue(false);
        OnPropertyChanged("TagName");
        OnPropertyChanged("TagValue");
        OnPropertyChanged("TagDescription");
        OnPropertyChanged("TagValue");
        OnPropertyChanged("Type");
        OnPropertyChanged("TypeAlarm");
        OnPropertyChanged("Ack");
        OnPropertyChanged("EventTime");
        OnPropertyChanged("Group");
        OnPropertyChanged("GroupString");
        OnPropertyChanged("AlarmState");
        OnPropertyChanged("AlarmStateEnum");
        OnPropertyChanged("LastAlarmState");
        OnPropertyChanged("LastAlarmStateEnum");
        OnPropertyChanged("Message");
        OnPropertyChanged("MessageString");
        OnPropertyChanged("Priority");
        OnPropertyChanged("PriorityInt");
        OnPropertyChanged("StartTime");
        OnPropertyChanged("StartTimeDate");
        OnPropertyChanged("ReturnTime");
        OnPropertyChanged("ReturnTimeDate");
        OnPropertyChanged("AckTime");
        OnPropertyChanged("AckTimeDate");
        OnPropertyChanged("Commentary");
        return;
      }

      switch (propertyName) {
        case "Group":
          OnPropertyChanged("Group");
          OnPropertyChanged("GroupString");
          break;
        case "StartTime":
          OnPropertyChanged("StartTime");
          OnPropertyChanged("StartTimeDate");
          break;
        case "ReturnTime":
          OnPropertyChanged("ReturnTime");
          OnPropertyChanged("ReturnTimeDate");
          break;
        case "AckTime":
          OnPropertyChanged("AckTime");
          OnPropertyChanged("AckTimeDate");
          break;
        case "Ack":
          OnPropertyChanged("Ack");
          break;
      }
    }

    public void UpdateMessageTagValue(bool reset = false)
    {
      if (Type == "Enumeration") {
        if (OriginalMessage != null) {
          MessageString = OriginalMessage.ValueString;
        }

        return;
      }

      // Without a template the current displayed text is used as the source, so the expansion
      // works on whatever was last written.
      string text = (OriginalMessage != null) ? OriginalMessage.ValueString : MessageString;
      if (string.IsNullOrEmpty(text)) {
        return;
      }

      if (text.Contains('#')) {
        string tagName = OriginalName;
        // An OriginalName that already starts with '@' is used as is, so it never gets a second
        // '@'.
        if (!tagName.StartsWith('@')) {
          tagName = "@" + tagName;
        }

        text = text.Replace("#", tagName + ".");
      }

      // Text with no '@' reference, even after '#' expansion, is left unwritten.
      if (!text.Contains('@')) {
        return;
      }

      // reset writes the expanded text with tag names in it instead of resolving them through
      // TagManager.
      string value = reset ? text : Kernel.Tag.TagManager.ChangeTagsNameToValue(text);
      // Written to the clone in Message when there is one; only when Message is null does the text
      // go to the runtime alarm.
      if (Message != null) {
        Message.ValueString = value;
      } else if (Alarm != null) {
        Alarm.MessageString = value;
      }
    }

    /// <summary>
    /// Like the other ITagProperty members below, it reads the alarm item's property for
    /// _alarmTypeIndex by name. Otherwise it reads the runtime alarm and, for this and the next
    /// two, the event.
    /// </summary>
    public ITagProperty? Priority
    {
      get
      {
        if (AlarmItem != null) {
          return AlarmItem.GetAlarmProperty(_alarmTypeIndex, "Priority");
        }

        if (Alarm != null) {
          return Alarm.Priority;
        }

        return Event?.Priority;
      }
    }

    /// <summary>
    /// Template message with '#' and '@' markers still in place; Message holds the expanded text.
    /// </summary>
    public ITagProperty? OriginalMessage
    {
      get
      {
        if (AlarmItem != null) {
          return AlarmItem.GetAlarmProperty(_alarmTypeIndex, "Message");
        }

        if (Alarm != null) {
          return Alarm.Message;
        }

        return Event?.Message;
      }
    }

    public ITagProperty? Group
    {
      get
      {
        if (AlarmItem != null) {
          return AlarmItem.GetAlarmProperty(_alarmTypeIndex, "Group");
        }

        if (Alarm != null) {
          return Alarm.Group;
        }

        return Event?.Group;
      }
    }

    /// <summary>
    /// Time, state and Ack properties have no event fallback; for event rows they are null.
    /// </summary>
    public ITagProperty? StartTime
    {
      get
      {
        if (AlarmItem != null) {
          return AlarmItem.GetAlarmProperty(_alarmTypeIndex, "StartTime");
        }

        return Alarm?.StartTime;
      }
    }

    public ITagProperty? ReturnTime
    {
      get
      {
        if (AlarmItem != null) {
          return AlarmItem.GetAlarmProperty(_alarmTypeIndex, "ReturnTime");
        }

        return Alarm?.ReturnTime;
      }
    }

    public ITagProperty? AckTime
    {
      get
      {
        if (AlarmItem != null) {
          return AlarmItem.GetAlarmProperty(_alarmTypeIndex, "AckTime");
        }

        return Alarm?.AckTime;
      }
    }

    public ITagProperty? AlarmState
    {
      get
      {
        if (AlarmItem != null) {
          return AlarmItem.GetAlarmProperty(_alarmTypeIndex, "State");
        }

        return Alarm?.AlarmState;
      }
    }

    public ITagProperty? LastAlarmState
    {
      get
      {
        if (AlarmItem != null) {
          return AlarmItem.GetAlarmProperty(_alarmTypeIndex, "LastState");
        }

        return Alarm?.LastAlarmState;
      }
    }

    public ITagProperty? Ack
    {
      get
      {
        if (AlarmItem != null) {
          return AlarmItem.GetAlarmProperty(_alarmTypeIndex, "Ack");
        }

        return Alarm?.Ack;
      }
    }

    public string? Type
    {
      get
      {
        if (AlarmItem != null) {
          // For alarm items the type is the name of the AlarmFields value for _alarmTypeIndex,
          // which UpdateMessageTagValue compares with "Enumeration".
          return Enum.Format(typeof(AlarmFields), AlarmType, "g");
        }

        return Alarm?.Type;
      }
    }

    public string? TagName
    {
      get
      {
        if (AlarmItem != null) {
          return AlarmItem.TagName;
        }

        return Alarm?.TagName;
      }
    }

    /// <summary>
    /// Alarm items always give their own name. Otherwise the set value is used, with null or empty
    /// read as "".
    /// </summary>
    public string OriginalName
    {
      get
      {
        if (AlarmItem != null) {
          return AlarmItem.OriginalName;
        }

        if (string.IsNullOrEmpty(_originalName)) {
          return "";
        }

        return _originalName;
      }
      set
      {
        _originalName = value;
      }
    }

    public string? TagDescription
    {
      get
      {
        if (AlarmItem != null) {
          return AlarmItem.TagDescription;
        }

        return Alarm?.TagDescription;
      }
    }

    /// <summary>
    /// Commentary is shown only in the acknowledged states, ActiveAck and ReturnedAck; every other
    /// state gives "".
    /// </summary>
    public string Commentary
    {
      get
      {
        if (AlarmItem != null) {
          EnumAlarmState state = AlarmStateEnum;
          if (state == EnumAlarmState.ActiveAck || state == EnumAlarmState.ReturnedAck) {
            return AlarmItem.AckCommentary;
          }

          return "";
        }

        if (Alarm != null) {
          if (Alarm.AlarmStateEnum == EnumAlarmState.ActiveAck || Alarm.AlarmStateEnum == EnumAlarmState.ReturnedAck) {
            return Alarm.Commentary;
          }
        }

        return "";
      }
    }

    public string TagValue
    {
      get
      {
        if (AlarmItem != null) {
          return AlarmItem.TagValue;
        }

        if (Alarm != null) {
          return Alarm.TagValue;
        }

        return "";
      }
      set
      {
        if (AlarmItem != null) {
          AlarmItem.TagValue = value;
        } else if (Alarm != null) {
          Alarm.TagValue = value;
        }

        OnPropertyChanged("TagValue");
      }
    }

    public AlarmFields AlarmType
    {
      get
      {
        if (AlarmItem != null) {
          // Enum.ToObject does no range check, so an index with no AlarmFields member gives an
          // undefined value.
          return (AlarmFields)Enum.ToObject(typeof(AlarmFields), _alarmTypeIndex);
        }

        if (Alarm != null) {
          return Alarm.AlarmType;
        }

        return default(AlarmFields);
      }
      set
      {
      }
    }

    /// <summary>
    /// Runtime alarm times pass through TimeZoneHelper and treat DateTime.MinValue as unset.
    /// Alarm-item times are returned raw and treat default(DateTime) as unset. Both give null when
    /// unset.
    /// </summary>
    public DateTime? StartTimeDate
    {
      get
      {
        if (Alarm != null) {
          if (Alarm.StartTimeDate != DateTime.MinValue) {
            return TimeZoneHelper.GetDateFromTimeZone(Alarm.StartTimeDate);
          }

          return null;
        }

        if (AlarmItem != null) {
          if (StartTime == null || StartTime.ValueDateTime == default(DateTime))
            return null;

          return StartTime.ValueDateTime;
        }

        return null;
      }
      // When a source exists the value must not be null, because value.Value throws
      // InvalidOperationException.
      set
      {
        if (AlarmItem == null) {
          if (Alarm != null) {
            Alarm.StartTimeDate = value.Value;
            return;
          }

          return;
        }

        if (StartTime == null) {
          return;
        }

        StartTime.ValueDateTime = value.Value;
      }
    }

    public DateTime? ReturnTimeDate
    {
      get
      {
        if (Alarm != null) {
          if (Alarm.ReturnTimeDate.HasValue) {
            DateTime? returnTimeDate = Alarm.ReturnTimeDate;
            if (returnTimeDate.GetValueOrDefault() != DateTime.MinValue) {
              returnTimeDate = Alarm.ReturnTimeDate;
              return TimeZoneHelper.GetDateFromTimeZone(returnTimeDate.Value);
            }
          }

          return null;
        }

        if (AlarmItem != null) {
          if (ReturnTime == null || ReturnTime.ValueDateTime == default(DateTime))
            return null;

          return ReturnTime.ValueDateTime;
        }

        return null;
      }
      set
      {
        if (AlarmItem == null) {
          if (Alarm != null) {
            Alarm.ReturnTimeDate = value.Value;
            return;
          }

          return;
        }

        if (ReturnTime == null) {
          return;
        }

        ReturnTime.ValueDateTime = value.Value;
      }
    }

    public DateTime? AckTimeDate
    {
      get
      {
        if (Alarm != null) {
          if (Alarm.AckTimeDate.HasValue) {
            DateTime? ackTimeDate = Alarm.AckTimeDate;
            // Only the date part is compared, so any time on the day of DateTime.MinValue counts
            // as unset; ReturnTimeDate compares the full value.
            if (ackTimeDate.GetValueOrDefault().Date != DateTime.MinValue.Date) {
              ackTimeDate = Alarm.AckTimeDate;
              return TimeZoneHelper.GetDateFromTimeZone(ackTimeDate.Value);
            }
          }

          return null;
        }

        if (AlarmItem != null) {
          if (AckTime == null || AckTime.ValueDateTime == default(DateTime)) {
            return null;
          }

          return AckTime.ValueDateTime;
        }

        return null;
      }
      set
      {
        if (AlarmItem == null) {
          if (Alarm != null) {
            Alarm.AckTimeDate = value.Value;
            return;
          }

          return;
        }

        if (AckTime == null) {
          return;
        }

        AckTime.ValueDateTime = value.Value;
      }
    }

    /// <summary>
    /// An alarm item without a Priority property reads as 0, and writing to it does nothing.
    /// </summary>
    public int PriorityInt
    {
      get
      {
        if (AlarmItem != null) {
          if (Priority != null) {
            return Priority.ValueInt;
          }

          return 0;
        }

        if (Alarm != null) {
          return Alarm.PriorityInt;
        }

        if (Event != null) {
          return Event.PriorityInt;
        }

        return 0;
      }
      set
      {
        if (AlarmItem != null) {
          if (Priority != null) {
            Priority.ValueInt = value;
          }

          return;
        }

        if (Alarm != null) {
          Alarm.PriorityInt = value;
          return;
        }

        if (Event != null) {
          Event.PriorityInt = value;
        }
      }
    }

    public ITagProperty? Message => _message;

    /// <summary>
    /// For alarm items this reads the expanded Message, not OriginalMessage; rows with no source
    /// give "".
    /// </summary>
    public string? MessageString
    {
      get
      {
        if (AlarmItem != null) {
          if (Message == null) {
            return "";
          }

          return Message.ValueString;
        }

        if (Alarm != null) {
          return Alarm.MessageString;
        }

        if (Event != null) {
          return Event.MessageString;
        }

        return "";
      }
      set
      {
        if (AlarmItem != null) {
          if (Message != null) {
            Message.ValueString = value;
          }

          return;
        }

        if (Alarm != null) {
          Alarm.MessageString = value;
          return;
        }

        if (Event != null) {
          Event.MessageString = value;
        }
      }
    }

    public string? GroupString
    {
      get
      {
        if (AlarmItem != null) {
          if (Group == null) {
            return "";
          }

          return Group.ValueString;
        }

        if (Alarm != null) {
          return Alarm.GroupString;
        }

        if (Event != null)
          return Event.GroupString;

        return "";
      }
      set
      {
        if (AlarmItem != null) {
          if (Group != null) {
            Group.ValueString = value;
          }

          return;
        }

        if (Alarm != null) {
          Alarm.GroupString = value;
          return;
        }

        if (Event != null) {
          Event.GroupString = value;
        }
      }
    }

    /// <summary>
    /// Alarm items store the state as an int in the State property and cast it to EnumAlarmState; a
    /// missing property or source reads as None.
    /// </summary>
    public EnumAlarmState AlarmStateEnum
    {
      get
      {
        if (AlarmItem != null) {
          if (AlarmState == null) {
            return EnumAlarmState.None;
          }

          return (EnumAlarmState)AlarmState.ValueInt;
        }

        if (Alarm == null) {
          return EnumAlarmState.None;
        }

        return Alarm.AlarmStateEnum;
      }
      set
      {
        if (AlarmItem != null) {
          if (AlarmState != null) {
            AlarmState.ValueInt = (int)value;
          }

          return;
        }

        if (Alarm != null) {
          Alarm.AlarmStateEnum = value;
        }
      }
    }

    public EnumAlarmState LastAlarmStateEnum
    {
      get
      {
        if (AlarmItem != null) {
          if (LastAlarmState != null) {
            return (EnumAlarmState)LastAlarmState.ValueInt;
          }

          return EnumAlarmState.None;
        }

        if (Alarm == null) {
          return EnumAlarmState.None;
        }

        return Alarm.LastAlarmStateEnum;
      }
      set
      {
        if (AlarmItem != null) {
          if (LastAlarmState != null) {
            LastAlarmState.ValueInt = (int)value;
          }

          return;
        }

        if (Alarm != null) {
          Alarm.LastAlarmStateEnum = value;
        }
      }
    }

    /// <summary>
    /// Only alarm items can be acknowledged here. The commentary is stored in every case, and the
    /// Ack flag is inverted only in ActiveUnack or ReturnedUnack; for example, Ack false becomes
    /// true. In any other state, or with no State property (read as None), it is left alone.
    /// </summary>
    public void doAck(string commentary)
    {
      if (AlarmItem == null) {
        return;
      }

      AlarmItem.AckCommentary = commentary;

      EnumAlarmState enumAlarmState = (AlarmState != null) ? (EnumAlarmState)AlarmState.ValueInt : AlarmStateEnum;
      if (enumAlarmState == EnumAlarmState.ActiveUnack || enumAlarmState == EnumAlarmState.ReturnedUnack) {
        if (Ack != null) {
          Ack.ValueBool = !Ack.ValueBool;
        }
      }
    }

    public object Clone()
    {
      return null;
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    private void OnPropertyChanged(string propertyName)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Returns 0 only when obj is this row, its own alarm item or its own event, and 1 for anything
    /// else, including null.
    /// </summary>
    public int CompareTo(object obj)
    {
      if (obj is VMAlarm) {
        if (obj == this) {
          return 0;
        }

        return 1;
      }

      if (obj is GAlarmItem) {
        if (obj == AlarmItem) {
          return 0;
        }

        return 1;
      }

      if (obj is Kernel.Alarm.IUserEvent) {
        if (obj == Event) {
          return 0;
        }

        return 1;
      }

      return 1;
    }

    /// <summary>
    /// Alarm rows take the latest of start, return and ack time, so start 10:00 with return 10:05
    /// and no ack gives 10:05. Event rows use EventTime, and a row with no time gives
    /// DateTime.MinValue, which OnTimerElapsed compares against the date range.
    /// </summary>
    public DateTime OrderTime
    {
      get
      {
        DateTime value = System.DateTime.MinValue;

        if (AlarmItem != null || Alarm != null) {
          DateTime? startTimeDate = StartTimeDate;
          if (startTimeDate.HasValue) {
            value = startTimeDate.Value;
          }

          DateTime? returnTimeDate = ReturnTimeDate;
          if (returnTimeDate.HasValue && returnTimeDate.Value > value) {
            value = returnTimeDate.Value;
          }

          DateTime? ackTimeDate = AckTimeDate;
          if (ackTimeDate.HasValue && ackTimeDate.Value > value) {
            value = ackTimeDate.Value;
          }
        } else if (Event != null) {
          DateTime? eventTime = EventTime;
          if (eventTime.HasValue) {
            value = eventTime.Value;
          }
        }

        return value;
      }
    }

    /// <summary>
    /// Uses the start time alone, ignoring return and ack times.
    /// </summary>
    public DateTime OnlineOrderTime
    {
      get
      {
        DateTime? startTimeDate = StartTimeDate;

        if (startTimeDate.HasValue) {
          return startTimeDate.Value;
        }

        return DateTime.MinValue;
      }
    }

    public void RegisterOnChanged(PropertyChangedAlarmHandler handler)
    {
    }

    public void UnregisterOnChanged(PropertyChangedAlarmHandler handler)
    {
    }

    /// <summary>
    /// Only event rows have a time here, converted through TimeZoneHelper; the setter needs a
    /// non-null value when an event exists.
    /// </summary>
    public DateTime? EventTime
    {
      get
      {
        if (Event == null) {
          return null;
        }

        return TimeZoneHelper.GetDateFromTimeZone(Event.EventTime);
      }
      set
      {
        if (Event != null) {
          Event.EventTime = value.Value;
        }
      }
    }

    /// <summary>
    /// Compares displayed values, not identity, so two rows with equal fields are equal even when
    /// they wrap different source objects.
    /// </summary>
    public bool Equals(VMAlarm? other)
    {
      if (other is null) {
        return false;
      }

      return TagName == other.TagName
        && TagValue == other.TagValue
        && TagDescription == other.TagDescription
        && Type == other.Type
        && GroupString == other.GroupString
        && MessageString == other.MessageString
        && PriorityInt == other.PriorityInt
        && AlarmStateEnum == other.AlarmStateEnum
        && LastAlarmStateEnum == other.LastAlarmStateEnum
        && StartTimeDate == other.StartTimeDate
        && ReturnTimeDate == other.ReturnTimeDate
        && AckTimeDate == other.AckTimeDate
        && EventTime == other.EventTime
        && Commentary == other.Commentary;
    }

    /// <summary>
    /// The fields of the alarm for one CSV line, in the order of the headers (the names of
    /// Constants.CsvAlarmsHeaders plus MESSAGE, GROUP, DESCRIPTION, COMMENTARY); without headers,
    /// the fields of Constants.CsvAlarmsHeaders. An unknown header gives an empty field.
    /// </summary>
    public object[] ConvertToCsvLineFields(List<string> lHeaders)
    {
      // A null header list is replaced by the default CSV headers.
      lHeaders ??= new List<string>(Constants.CsvAlarmsHeaders);
      var fields = new object[lHeaders.Count];
      for (int i = 0; i < lHeaders.Count; i++)
      {
        // State, priority and time fields take the tag property's ValueString, so they are written
        // as raw text without time-zone conversion and are null when the property is missing.
        // MESSAGE writes the template, not the expanded text.
        fields[i] = lHeaders[i] switch
        {
          "TAGNAME" => TagName,
          "TYPE" => Type,
          "STATE" => AlarmState?.ValueString,
          "PRIORITY" => Priority?.ValueString,
          "TAGVALUE" => TagValue,
          "STARTTIME" => StartTime?.ValueString,
          "RETURNTIME" => ReturnTime?.ValueString,
          "ACKTIME" => AckTime?.ValueString,
          "MESSAGE" => OriginalMessage?.ValueString,
          "GROUP" => Group?.ValueString,
          "DESCRIPTION" => TagDescription,
          "COMMENTARY" => Commentary,
          _ => ""
        };
      }
      return fields;
    }
  }
}
