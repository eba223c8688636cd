/*
 * Presents a numeric tag's freeze alarm as editable property objects for an editor and keeps the
 * two in step in both directions. An edit in a child property object raises PropertyChanged into
 * OnPropertyChanged, which writes the value to the tag's alarm and re-raises PropertyChanged under
 * the outer property name. When the alarm reports a change of its enabled flag, dead band, time,
 * message or priority, the CustomDeadBand handlers copy the value they receive as oldValue back
 * into the matching child object. The alarm is reached only through FreezeAlarm, which yields null
 * unless the tag has the freeze alarm switched on, so while it is off the write-backs do nothing.
 * Init builds or re-syncs the children, subscribes to them and to the alarm, and sets their
 * enabled state from the master switch; the dead band is a double for Float tags and an int for
 * String tags.
 */
#pragma warning disable
using Editors;
using Editors.PropertyObjects;
using Kernel.Alarm;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.ComponentModel;
using ConfigSuite.AttributeHelper;

namespace TagsEditor.PropertyObjects
{
    public class TPropertyFreezeAlarm : INotifyPropertyChanged, IEnabledProperties, System.ICloneable, IComparable, ICommonTagProperty, IDisposable
  {
    /// <summary>
    /// Stays null when built with the parameterless constructor; Init then returns at once and no
    /// alarm is ever reached.
    /// </summary>
    private ITagNumeric tag;
    /// <summary>
    /// Master switch; its Value decides the IsEnabled state of the four other property objects.
    /// </summary>
    private PropBool isFreezeEnabled;
    /// <summary>
    /// Typed by interface because the concrete type depends on the tag: PropEditDoubleEnabled for a
    /// Float tag, PropEditIntEnabled for a String tag; for any other tag type Init leaves it null.
    /// </summary>
    private IPropertyEnabled freezeDeadBand;
    private PropEditIntEnabled freezeTime;
    private PropEditEnabled freezeMessage;
    private PropEditIntEnabled freezePriority;
    /// <summary>
    /// Backing delegates for the two custom events, replaced lock-free by the add and remove
    /// accessors.
    /// </summary>
    private PropertyChangedEventHandler PropertyChangedEvent;
    private PropertyChangingEventHandler PropertyChangingEvent;
    /// <summary>
    /// Starts true; the property setter raises a notification only when the value actually changes.
    /// </summary>
    private bool _isCommonPropertyEqual = true;
    private bool _isSampleProperty;
    private bool disposed;

    /// <summary>
    /// Assigning a new PropBool pushes its Value into the alarm's IsEnabled flag when the alarm is
    /// reachable, then raises IsFreezeEnabled; Clone assigns through this setter.
    /// </summary>
    [AttributeDescription("Description_IsEnabled")]
    [AttributeDisplayName("DisplayName_IsEnabled")]
    [Order(0)]
    public PropBool IsFreezeEnabled
    {
      get
      {
        return this.isFreezeEnabled;
      }
      set
      {
        this.isFreezeEnabled = value;
        if (this.FreezeAlarm != null)
          ((IAlarmEnabled) this.FreezeAlarm).IsEnabled.ValueBool = value.Value;
        this.SetChanged("IsFreezeEnabled");
      }
    }

    /// <summary>
    /// The value must be the concrete type matching the tag: for a Float tag a value holding 0.5
    /// sets DeadBand.ValueReal to 0.5, for a String tag the int Value goes to DeadBand.ValueInt,
    /// and for other tag types only the field and notification change.
    /// </summary>
    [Order(1)]
    [AttributeDisplayName("DisplayName_DeadBand")]
    [AttributeDescription("Description_DeadBand")]
    public IPropertyEnabled FreezeDeadBand
    {
      get
      {
        return this.freezeDeadBand;
      }
      set
      {
        this.freezeDeadBand = value;
        if (this.FreezeAlarm != null)
        {
          if (this.tag.StringType == EnumTagType.Float.ToString())
          {
            ITagProperty deadBand = this.FreezeAlarm.DeadBand;
            double? nullable = ((PropEditDouble) (PropEditDoubleEnabled) value).Value;
            double num = nullable.Value;
            deadBand.ValueReal = num;
          }
          else if (this.tag.StringType == EnumTagType.String.ToString())
            this.FreezeAlarm.DeadBand.ValueInt = ((PropEditInt) (PropEditIntEnabled) value).Value;
        }
        this.SetChanged("FreezeDeadBand");
      }
    }

    /// <summary>
    /// The int Value is written into the alarm's watch-dog Time when the alarm is reachable.
    /// </summary>
    [AttributeDisplayName("DisplayName_Time")]
    [AttributeDescription("Description_Time")]
    [Order(2)]
    public PropEditIntEnabled FreezeTime
    {
      get
      {
        return this.freezeTime;
      }
      set
      {
        this.freezeTime = value;
        if (this.FreezeAlarm != null)
          ((IWatchDogAlarm) this.FreezeAlarm).Time.ValueInt = ((PropEditInt) value).Value;
        this.SetChanged("FreezeTime");
      }
    }

    /// <summary>
    /// The editor's Text becomes the alarm Message string when the alarm is reachable.
    /// </summary>
    [AttributeDescription("Description_Message")]
    [AttributeDisplayName("DisplayName_Message")]
    public PropEditEnabled FreezeMessage
    {
      get
      {
        return this.freezeMessage;
      }
      set
      {
        this.freezeMessage = value;
        if (this.FreezeAlarm != null)
          ((IAlarm) this.FreezeAlarm).Message.ValueString = ((PropEdit) value).Text;
        this.SetChanged("FreezeMessage");
      }
    }

    /// <summary>
    /// The int Value becomes the alarm Priority when the alarm is reachable.
    /// </summary>
    [AttributeDisplayName("DisplayName_Priority")]
    [AttributeDescription("Description_Priority")]
    public PropEditIntEnabled FreezePriority
    {
      get
      {
        return this.freezePriority;
      }
      set
      {
        this.freezePriority = value;
        if (this.FreezeAlarm != null)
          ((IAlarm) this.FreezeAlarm).Priority.ValueInt = ((PropEditInt) value).Value;
        this.SetChanged("FreezePriority");
      }
    }

    /// <summary>
    /// Used by Clone through Activator.CreateInstance; with no tag, Init returns immediately, so
    /// the four child objects stay null until they are assigned through the setters.
    /// </summary>
    public TPropertyFreezeAlarm()
    {
      this.isFreezeEnabled = new PropBool();
      this.Init();
      this.IsFreezeEnabled.PropertyChanged += new PropertyChangedEventHandler(this.OnPropertyChanged);
    }

    /// <summary>
    /// Throws ArgumentException for a null tag. isFreezeEnabled must exist before Init runs,
    /// because Init reads its Value to enable or disable the children.
    /// </summary>
    public TPropertyFreezeAlarm(ITagNumeric tag)
    {
      if (tag == null)
        throw new ArgumentException("tag");
      this.tag = tag;
      this.isFreezeEnabled = new PropBool();
      if (this.tag != null)
      {
        // The switch is loaded from the alarm only when the tag reports the freeze alarm on;
        // FreezeAlarm would be null otherwise.
        if (this.tag.IsFreezeAlarmEnabled)
          this.isFreezeEnabled.Value = ((IAlarmEnabled) this.FreezeAlarm).IsEnabled.ValueBool;
        this.Init();
      }
      // From here on, toggling the switch is routed through OnPropertyChanged.
      this.IsFreezeEnabled.PropertyChanged += new PropertyChangedEventHandler(this.OnPropertyChanged);
    }

    /// <summary>
    /// Each child is handled in one of two ways: if it is still null it is created and loaded from
    /// the alarm (alarm to editor); if it already exists its value is pushed into the alarm (editor
    /// to alarm). The first call therefore reads the alarm, while a later call made when the switch
    /// is turned on writes the edited values into the newly enabled alarm.
    /// </summary>
    private void Init()
    {
      if (this.tag == null)
        return;
      if (this.freezeDeadBand == null)
      {
        if (this.tag.StringType == EnumTagType.Float.ToString())
          this.freezeDeadBand = (IPropertyEnabled) new PropEditDoubleEnabled();
        else if (this.tag.StringType == EnumTagType.String.ToString())
          this.freezeDeadBand = (IPropertyEnabled) new PropEditIntEnabled();
        // For example, on a Float tag whose alarm dead band is 2.5, the new editor starts with
        // Value 2.5.
        if (this.FreezeAlarm != null && this.FreezeAlarm.DeadBand != null)
        {
          if (this.tag.StringType == EnumTagType.Float.ToString())
            ((PropEditDouble) (PropEditDoubleEnabled) this.freezeDeadBand).Value = new double?(this.FreezeAlarm.DeadBand.ValueReal);
          else if (this.tag.StringType == EnumTagType.String.ToString())
            ((PropEditInt) (PropEditIntEnabled) this.freezeDeadBand).Value = this.FreezeAlarm.DeadBand.ValueInt;
        }
      }
      else if (this.FreezeAlarm != null && this.FreezeAlarm.DeadBand != null)
      {
        if (this.tag.StringType == EnumTagType.Float.ToString())
        {
          ITagProperty deadBand = this.FreezeAlarm.DeadBand;
          double? nullable = ((PropEditDouble) (PropEditDoubleEnabled) this.freezeDeadBand).Value;
          double num = nullable.Value;
          deadBand.ValueReal = num;
        }
        else if (this.tag.StringType == EnumTagType.String.ToString())
          this.FreezeAlarm.DeadBand.ValueInt = ((PropEditInt) (PropEditIntEnabled) this.freezeDeadBand).Value;
      }
      // Same create-or-push rule for the priority.
      if (this.freezePriority == null)
      {
        this.freezePriority = new PropEditIntEnabled();
        if (this.FreezeAlarm != null && ((IAlarm) this.FreezeAlarm).Priority != null)
          ((PropEditInt) this.freezePriority).Value = ((IAlarm) this.FreezeAlarm).Priority.ValueInt;
      }
      else if (this.FreezeAlarm != null && ((IAlarm) this.FreezeAlarm).Priority != null)
        ((IAlarm) this.FreezeAlarm).Priority.ValueInt = ((PropEditInt) this.freezePriority).Value;
      // Same create-or-push rule for the message; AcceptReservedWords is set on the new editor and
      // set again on an existing one each time Init runs.
      if (this.freezeMessage == null)
      {
        PropEditEnabled propEditEnabled = new PropEditEnabled();
        propEditEnabled.AcceptReservedWords = true;
        this.freezeMessage = propEditEnabled;
        if (this.FreezeAlarm != null && ((IAlarm) this.FreezeAlarm).Message != null)
          ((PropEdit) this.freezeMessage).Text = ((IAlarm) this.FreezeAlarm).Message.ValueString;
      }
      else
      {
        this.freezeMessage.AcceptReservedWords = true;
        if (this.FreezeAlarm != null && ((IAlarm) this.FreezeAlarm).Message != null)
          ((IAlarm) this.FreezeAlarm).Message.ValueString = ((PropEdit) this.freezeMessage).Text;
      }
      // Same create-or-push rule for the watch-dog time.
      if (this.freezeTime == null)
      {
        this.freezeTime = new PropEditIntEnabled();
        if (this.FreezeAlarm != null && ((IWatchDogAlarm) this.FreezeAlarm).Time != null)
          ((PropEditInt) this.freezeTime).Value = ((IWatchDogAlarm) this.FreezeAlarm).Time.ValueInt;
      }
      else if (this.FreezeAlarm != null && ((IWatchDogAlarm) this.FreezeAlarm).Time != null)
        ((IWatchDogAlarm) this.FreezeAlarm).Time.ValueInt = ((PropEditInt) this.freezeTime).Value;
      ((INotifyPropertyChanged) this.freezeDeadBand).PropertyChanged += new PropertyChangedEventHandler(this.OnPropertyChanged);
      ((AbstractPropertyContainer) this.freezePriority).PropertyChanged += new PropertyChangedEventHandler(this.OnPropertyChanged);
      ((AbstractPropertyContainer) this.freezeTime).PropertyChanged += new PropertyChangedEventHandler(this.OnPropertyChanged);
      ((AbstractPropertyContainer) this.freezeMessage).PropertyChanged += new PropertyChangedEventHandler(this.OnPropertyChanged);
      // The alarm handlers are registered each time Init runs with the alarm reachable; Dispose
      // unregisters them.
      if (this.FreezeAlarm != null)
      {
        this.FreezeAlarm.DeadBand.RegisterOnChanging(new PropertyChangingHandler(this.CustomDeadBandPropertyChanging));
        ((IWatchDogAlarm) this.FreezeAlarm).Time.RegisterOnChanging(new PropertyChangingHandler(this.CustomDeadBandPropertyChanging));
        ((IAlarm) this.FreezeAlarm).RegisterOnChanged(new PropertyChangedAlarmHandler(this.CustomDeadBandPropertyChanged));
        ((IAlarmEnabled) this.FreezeAlarm).IsEnabled.RegisterOnChanging(new PropertyChangingHandler(this.CustomDeadBandPropertyChanging));
      }
      // The children's IsEnabled mirrors the switch, so while it is off the editor fields are
      // disabled but keep their values.
      if (this.isFreezeEnabled.Value)
      {
        this.freezeMessage.IsEnabled = true;
        this.freezePriority.IsEnabled = true;
        this.freezeTime.IsEnabled = true;
        this.freezeDeadBand.IsEnabled = true;
      }
      else
      {
        this.freezeMessage.IsEnabled = false;
        this.freezePriority.IsEnabled = false;
        this.freezeTime.IsEnabled = false;
        this.freezeDeadBand.IsEnabled = false;
      }
      // The four notifications are raised with the alarm's CanPush turned off, and CanPush is set
      // back to true afterwards.
      if (this.FreezeAlarm != null)
        ((IWatchDogAlarm) this.FreezeAlarm).CanPush = false;
      this.SetChanged("FreezeDeadBand");
      this.SetChanged("FreezeTime");
      this.SetChanged("FreezeMessage");
      this.SetChanged("FreezePriority");
      if (this.FreezeAlarm != null)
        ((IWatchDogAlarm) this.FreezeAlarm).CanPush = true;
    }

    /// <summary>
    /// Does not discard the children: it unsubscribes from them and disables them but keeps their
    /// values, so a later Init (switch on again) can push those values back into the alarm. The
    /// alarm-level handlers stay registered.
    /// </summary>
    private void DestroyPropertyObjects()
    {
      ((INotifyPropertyChanged) this.freezeDeadBand).PropertyChanged -= new PropertyChangedEventHandler(this.OnPropertyChanged);
      ((AbstractPropertyContainer) this.freezePriority).PropertyChanged -= new PropertyChangedEventHandler(this.OnPropertyChanged);
      ((AbstractPropertyContainer) this.freezeTime).PropertyChanged -= new PropertyChangedEventHandler(this.OnPropertyChanged);
      ((AbstractPropertyContainer) this.freezeMessage).PropertyChanged -= new PropertyChangedEventHandler(this.OnPropertyChanged);
      this.freezeDeadBand.IsEnabled = false;
      this.freezePriority.IsEnabled = false;
      this.freezeTime.IsEnabled = false;
      this.freezeMessage.IsEnabled = false;
      if (this.FreezeAlarm != null)
        ((IWatchDogAlarm) this.FreezeAlarm).CanPush = false;
      this.SetChanged("FreezeDeadBand");
      this.SetChanged("FreezeTime");
      this.SetChanged("FreezeMessage");
      this.SetChanged("FreezePriority");
      if (this.FreezeAlarm != null)
        ((IWatchDogAlarm) this.FreezeAlarm).CanPush = true;
    }

    /// <summary>
    /// Routes a child's change by comparing the sender by reference with each field, re-raises
    /// PropertyChanged under the outer property name, and writes the new value to the alarm.
    /// </summary>
    private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // IsCommonPropertyEqual notifications from children are ignored, so they are not taken as
      // value edits.
      if (e.PropertyName == "IsCommonPropertyEqual")
        return;
      // Turning the switch on sets the tag flag and the alarm's IsEnabled before Init runs; that
      // makes FreezeAlarm reachable, so Init pushes the editor values into the alarm.
      if (sender == this.isFreezeEnabled)
      {
        this.SetChanged("IsFreezeEnabled");
        if (this.IsFreezeEnabled.Value)
        {
          if (this.tag != null)
          {
            this.tag.IsFreezeAlarmEnabled = true;
            ((IAlarmEnabled) this.tag.FreezeAlarm).IsEnabled.ValueBool = true;
          }
          this.Init();
        }
        else
        {
          // Returns early when the tag is already disabled, so the teardown runs only once per
          // switch-off.
          if (this.tag != null && !this.tag.IsFreezeAlarmEnabled)
            return;
          // Runs before the tag flag is cleared, while FreezeAlarm is still reachable for the
          // CanPush toggling inside it.
          this.DestroyPropertyObjects();
          if (this.tag == null)
            return;
          this.tag.IsFreezeAlarmEnabled = false;
          if (this.tag.FreezeAlarm != null)
            ((IAlarmEnabled) this.tag.FreezeAlarm).IsEnabled.ValueBool = false;
        }
      }
      else if (sender == this.freezeDeadBand)
      {
        this.SetChanged("FreezeDeadBand");
        if (this.FreezeAlarm == null)
          return;
        if (this.tag.StringType == EnumTagType.Float.ToString())
        {
          ITagProperty deadBand = this.FreezeAlarm.DeadBand;
          double? nullable = ((PropEditDouble) ((PropEditDoubleEnabled) this.freezeDeadBand)).Value;
          // A null double in the editor leaves the alarm dead band unchanged.
          if (nullable.HasValue)
            deadBand.ValueReal = nullable.Value;
        }
        else if (this.tag.StringType == EnumTagType.String.ToString())
          this.FreezeAlarm.DeadBand.ValueInt = ((PropEditInt) ((PropEditIntEnabled) this.freezeDeadBand)).Value;
      }
      else if (sender == this.freezeTime)
      {
        this.SetChanged("FreezeTime");
        if (this.FreezeAlarm != null)
          ((IWatchDogAlarm) this.FreezeAlarm).Time.ValueInt = ((PropEditInt) this.freezeTime).Value;
      }
      else if (sender == this.freezePriority)
      {
        this.SetChanged("FreezePriority");
        if (this.FreezeAlarm != null)
          ((IAlarm) this.FreezeAlarm).Priority.ValueInt = ((PropEditInt) this.freezePriority).Value;
      }
      else
      {
        // Changes from any other sender are ignored.
        if (sender != this.freezeMessage)
          return;
        this.SetChanged("FreezeMessage");
        if (this.FreezeAlarm != null)
          ((IAlarm) this.FreezeAlarm).Message.ValueString = ((PropEdit) this.freezeMessage).Text;
      }
    }

    /// <summary>
    /// Alarm-level change callback: for Message and Priority the oldValue it receives is written
    /// into the editor, and that editor's own PropertyChanged then sends the value back to the
    /// alarm through OnPropertyChanged. Other property names are ignored, and it always returns
    /// true.
    /// </summary>
    private bool CustomDeadBandPropertyChanged(AbstractAlarm alarm, string propName, object oldValue)
    {
      if (propName == "Message")
        ((PropEdit) this.freezeMessage).Text = oldValue.ToString();
      else if (propName == "Priority")
        ((PropEditInt) this.freezePriority).Value = Convert.ToInt32(oldValue);
      return true;
    }

    /// <summary>
    /// Changing callback shared by the alarm's IsEnabled, DeadBand and Time properties, which are
    /// told apart by reference. The received oldValue is converted to the editor's type (bool,
    /// double or int by tag type, int) and stored there. It always returns true.
    /// </summary>
    private bool CustomDeadBandPropertyChanging(
      ITagProperty oProperty,
      int typeProperty,
      object oldValue)
    {
      if (oProperty == ((IAlarmEnabled) this.FreezeAlarm).IsEnabled)
        this.isFreezeEnabled.Value = Convert.ToBoolean(oldValue);
      else if (oProperty == this.FreezeAlarm.DeadBand)
      {
        if (this.tag.StringType == EnumTagType.Float.ToString())
          ((PropEditDouble) (PropEditDoubleEnabled) this.freezeDeadBand).Value = new double?(Convert.ToDouble(oldValue));
        else if (this.tag.StringType == EnumTagType.String.ToString())
          ((PropEditInt) (PropEditIntEnabled) this.freezeDeadBand).Value = Convert.ToInt32(oldValue);
      }
      else if (oProperty == ((IWatchDogAlarm) this.FreezeAlarm).Time)
        ((PropEditInt) this.freezeTime).Value = Convert.ToInt32(oldValue);
      return true;
    }

    /// <summary>
    /// Null unless a tag is present and has the freeze alarm enabled; every write to the alarm in
    /// this class goes through this gate.
    /// </summary>
    private IFreezeAlarm FreezeAlarm
    {
      get
      {
        if (this.tag != null && this.tag.IsFreezeAlarmEnabled)
          return this.tag.FreezeAlarm;
        return (IFreezeAlarm) null;
      }
    }

    /// <summary>
    /// Always returns null, and the setter discards what it is given.
    /// </summary>
    [Browsable(false)]
    public string LayoutValue
    {
      get
      {
        return null;
      }
      set
      {
      }
    }

    /// <summary>
    /// Each accessor reads the current delegate, builds the combined or reduced one, and swaps it
    /// in only if the field is unchanged, retrying when another thread replaced it in between.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged
    {
      add
      {
        PropertyChangedEventHandler current = this.PropertyChangedEvent;
        PropertyChangedEventHandler expected;
        do
        {
          expected = current;
          current = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.PropertyChangedEvent, expected + value, expected);
        }
        while (current != expected);
      }
      remove
      {
        PropertyChangedEventHandler current = this.PropertyChangedEvent;
        PropertyChangedEventHandler expected;
        do
        {
          expected = current;
          current = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.PropertyChangedEvent, expected - value, expected);
        }
        while (current != expected);
      }
    }

    /// <summary>
    /// Raises synchronously on the calling thread and does nothing when there are no subscribers.
    /// </summary>
    protected void SetChanged(string prop)
    {
      if (this.PropertyChangedEvent == null)
        return;
      this.PropertyChangedEvent((object) this, new PropertyChangedEventArgs(prop));
    }

    /// <summary>
    /// Removes any subscribed handler that has the same Method before adding, so each method ends
    /// up subscribed once. Because only Method is compared, the same method bound to two different
    /// targets counts as one.
    /// </summary>
    public virtual void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
    {
      if (this.PropertyChangedEvent == null)
        this.PropertyChanged += handler;
      else
      {
        this.UnregisterOnPropertyChanged(handler);
        this.PropertyChanged += handler;
      }
    }

    /// <summary>
    /// Removes every invocation whose Method matches the handler's, whatever its target.
    /// </summary>
    public virtual void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
    {
      if (this.PropertyChangedEvent == null)
        return;
      foreach (Delegate invocation in this.PropertyChangedEvent.GetInvocationList())
      {
        if (invocation.Method == ((Delegate) handler).Method)
          this.PropertyChanged -= (PropertyChangedEventHandler) invocation;
      }
    }

    /// <summary>
    /// Same lock-free add and remove scheme as PropertyChanged.
    /// </summary>
    public event PropertyChangingEventHandler PropertyChanging
    {
      add
      {
        PropertyChangingEventHandler current = this.PropertyChangingEvent;
        PropertyChangingEventHandler expected;
        do
        {
          expected = current;
          current = Interlocked.CompareExchange<PropertyChangingEventHandler>(ref this.PropertyChangingEvent, expected + value, expected);
        }
        while (current != expected);
      }
      remove
      {
        PropertyChangingEventHandler current = this.PropertyChangingEvent;
        PropertyChangingEventHandler expected;
        do
        {
          expected = current;
          current = Interlocked.CompareExchange<PropertyChangingEventHandler>(ref this.PropertyChangingEvent, expected - value, expected);
        }
        while (current != expected);
      }
    }

    /// <summary>
    /// Counterpart of SetChanged for the PropertyChanging event.
    /// </summary>
    protected void SetChanging(string prop)
    {
      if (this.PropertyChangingEvent == null)
        return;
      this.PropertyChangingEvent((object) this, new PropertyChangingEventArgs(prop));
    }

    /// <summary>
    /// Same remove-then-add rule as RegisterOnPropertyChanged, matching on Method only.
    /// </summary>
    public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
    {
      if (this.PropertyChangingEvent == null)
      {
        this.PropertyChanging += handler;
      }
      else
      {
        this.UnregisterOnPropertyChanging(handler);
        this.PropertyChanging += handler;
      }
    }

    /// <summary>
    /// Removes every invocation whose Method matches, whatever its target.
    /// </summary>
    public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
    {
      if (this.PropertyChangingEvent == null)
        return;
      foreach (Delegate invocation in this.PropertyChangingEvent.GetInvocationList())
      {
        if (invocation.Method == ((Delegate) handler).Method)
          this.PropertyChanging -= (PropertyChangingEventHandler) invocation;
      }
    }

    /// <summary>
    /// Creates a new instance of the runtime type through its parameterless constructor, so the
    /// copy has no tag and a null FreezeAlarm. Its setters therefore only store the cloned children
    /// and raise notifications.
    /// </summary>
    public object Clone()
    {
      TPropertyFreezeAlarm clone = (TPropertyFreezeAlarm) Activator.CreateInstance(this.GetType());
      clone.IsFreezeEnabled = this.IsFreezeEnabled.Clone() as PropBool;
      clone.FreezeDeadBand = ((ICloneable) this.FreezeDeadBand).Clone() as IPropertyEnabled;
      clone.FreezeTime = ((PropEditInt) this.FreezeTime).Clone() as PropEditIntEnabled;
      clone.FreezeMessage = ((PropEdit) this.FreezeMessage).Clone() as PropEditEnabled;
      clone.FreezePriority = ((PropEditInt) this.FreezePriority).Clone() as PropEditIntEnabled;
      return clone;
    }

    /// <summary>
    /// Tests equality only: it returns 0 when all five children compare equal through their own
    /// CompareTo, and 1 otherwise, including for null or another type. It never returns a negative
    /// value, so it gives no sort order.
    /// </summary>
    public int CompareTo(object obj)
    {
      TPropertyFreezeAlarm freezeAlarm = obj as TPropertyFreezeAlarm;
      if (freezeAlarm == null || freezeAlarm.IsFreezeEnabled.CompareTo((object) this.IsFreezeEnabled) != 0 || ((PropEdit) freezeAlarm.FreezeMessage).CompareTo((object) this.FreezeMessage) != 0 || ((PropEditInt) freezeAlarm.FreezePriority).CompareTo((object) this.FreezePriority) != 0 || ((IComparable) freezeAlarm.FreezeDeadBand).CompareTo((object) this.FreezeDeadBand) != 0 || ((PropEditInt) freezeAlarm.FreezeTime).CompareTo((object) this.FreezeTime) != 0)
        return 1;
      return 0;
    }

    /// <summary>
    /// Copies one named property from another instance by calling the child's SetValue on its Value
    /// or Text. The dead band branch follows this instance's tag type. A newValue of another type
    /// or an unknown name does nothing.
    /// </summary>
    public virtual void SetValue(object newValue, string propertyName)
    {
      TPropertyFreezeAlarm freezeAlarm = newValue as TPropertyFreezeAlarm;
      if (freezeAlarm == null)
        return;
      if (propertyName == "IsFreezeEnabled")
        ((PropBool) this.isFreezeEnabled).SetValue(freezeAlarm.isFreezeEnabled, "Value");
      if (propertyName == "FreezeTime")
        ((PropEditInt) this.freezeTime).SetValue(freezeAlarm.freezeTime, "Value");
      if (propertyName == "FreezeDeadBand" && this.tag.StringType == EnumTagType.Float.ToString())
        ((PropEditDouble) (PropEditDoubleEnabled) this.freezeDeadBand).SetValue(freezeAlarm.freezeDeadBand, "Value");
      else if (propertyName == "FreezeDeadBand" && this.tag.StringType == EnumTagType.String.ToString())
        ((PropEditInt) (PropEditIntEnabled) this.freezeDeadBand).SetValue(freezeAlarm.freezeDeadBand, "Value");
      if (propertyName == "FreezeMessage")
        ((PropEdit) this.freezeMessage).SetValue(freezeAlarm.freezeMessage, "Text");
      if (!(propertyName == "FreezePriority"))
        return;
      ((PropEditInt) this.freezePriority).SetValue(freezeAlarm.freezePriority, "Value");
    }

    /// <summary>
    /// Notifies only on a real change; OnPropertyChanged ignores this name when it comes from
    /// children.
    /// </summary>
    [Browsable(false)]
    public virtual bool IsCommonPropertyEqual
    {
      get
      {
        return this._isCommonPropertyEqual;
      }
      set
      {
        if (this._isCommonPropertyEqual == value)
          return;
        this._isCommonPropertyEqual = value;
        this.SetChanged("IsCommonPropertyEqual");
      }
    }

    [Browsable(false)]
    public virtual bool IsSampleProperty
    {
      get
      {
        return this._isSampleProperty;
      }
      set
      {
        this._isSampleProperty = value;
      }
    }

    /// <summary>
    /// Uses reflection over the runtime type's public properties and returns those whose type is
    /// IPropertyEnabled or implements it, so properties added by derived classes are included.
    /// </summary>
    public List<string> GetPropertiesNamesToEnabled()
    {
      return this.GetType().GetProperties().Where<PropertyInfo>((Func<PropertyInfo, bool>) (oProperty => oProperty.PropertyType.Equals(typeof (IPropertyEnabled)) || oProperty.PropertyType.GetInterfaces().Contains<Type>(typeof (IPropertyEnabled)))).Select<PropertyInfo, string>((Func<PropertyInfo, string>) (oProperty => oProperty.Name)).ToList<string>();
    }

    /// <summary>
    /// Matches the exact type PropBool, not derived types, and returns the name only when exactly
    /// one such property exists; otherwise it returns an empty string.
    /// </summary>
    public virtual string GetIsEnabledPropertyName()
    {
      List<string> stringList = this.GetType().GetProperties().Where<PropertyInfo>((Func<PropertyInfo, bool>) (oProperty => oProperty.PropertyType == typeof (PropBool))).Select<PropertyInfo, string>((Func<PropertyInfo, string>) (oProperty => oProperty.Name)).ToList<string>();
      if (stringList.Count != 1)
        return "";
      return stringList[0];
    }

    /// <summary>
    /// The setter sets the switch and then enables or disables the four children directly,
    /// mirroring the step at the end of Init.
    /// </summary>
    [Browsable(false)]
    public bool IsEnabled
    {
      get
      {
        return this.isFreezeEnabled.Value;
      }
      set
      {
        this.isFreezeEnabled.Value = value;
        if (this.isFreezeEnabled.Value)
        {
          this.freezeMessage.IsEnabled = true;
          this.freezePriority.IsEnabled = true;
          this.freezeTime.IsEnabled = true;
          this.freezeDeadBand.IsEnabled = true;
        }
        else
        {
          this.freezeMessage.IsEnabled = false;
          this.freezePriority.IsEnabled = false;
          this.freezeTime.IsEnabled = false;
          this.freezeDeadBand.IsEnabled = false;
        }
      }
    }

    /// <summary>
    /// Runs the managed cleanup once and suppresses finalization.
    /// </summary>
    public virtual void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize((object) this);
    }

    /// <summary>
    /// A repeated call returns at once; with disposing false only the flag is set.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (this.disposed)
        return;
      if (disposing)
      {
        ((INotifyPropertyChanged) this.freezeDeadBand).PropertyChanged -= new PropertyChangedEventHandler(this.OnPropertyChanged);
        ((AbstractPropertyContainer) this.freezePriority).PropertyChanged -= new PropertyChangedEventHandler(this.OnPropertyChanged);
        ((AbstractPropertyContainer) this.freezeTime).PropertyChanged -= new PropertyChangedEventHandler(this.OnPropertyChanged);
        ((AbstractPropertyContainer) this.freezeMessage).PropertyChanged -= new PropertyChangedEventHandler(this.OnPropertyChanged);
        // Handlers are removed from the tag's alarm whether or not it is still enabled on the tag.
        IFreezeAlarm alarm = this.tag != null ? this.tag.FreezeAlarm : (IFreezeAlarm) null;
        if (alarm != null)
        {
          alarm.DeadBand.UnregisterOnChanging(new PropertyChangingHandler(this.CustomDeadBandPropertyChanging));
          ((IWatchDogAlarm) alarm).Time.UnregisterOnChanging(new PropertyChangingHandler(this.CustomDeadBandPropertyChanging));
          ((IAlarm) alarm).UnregisterOnChanged(new PropertyChangedAlarmHandler(this.CustomDeadBandPropertyChanged));
          ((IAlarmEnabled) alarm).IsEnabled.UnregisterOnChanging(new PropertyChangingHandler(this.CustomDeadBandPropertyChanging));
        }
        ((AbstractPropertyContainer) this.isFreezeEnabled).Dispose();
        // The children are disposed and their fields set to null, so any member that reads them
        // afterwards meets null.
        this.isFreezeEnabled = (PropBool) null;
        ((IDisposable) this.freezeDeadBand).Dispose();
        this.freezeDeadBand = (IPropertyEnabled) null;
        ((AbstractPropertyContainer) this.freezePriority).Dispose();
        this.freezePriority = (PropEditIntEnabled) null;
        ((AbstractPropertyContainer) this.freezeTime).Dispose();
        this.freezeTime = (PropEditIntEnabled) null;
        ((AbstractPropertyContainer) this.freezeMessage).Dispose();
        this.freezeMessage = (PropEditEnabled) null;
      }
      this.disposed = true;
    }
  }
}
