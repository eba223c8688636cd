/*
 * Adapts one event, held in an item allocator, into a bindable row for the events list, exposing
 * its type, trigger text, action, alias and dead band as properties that raise PropertyChanged.
 * Changing the event type or the action index rebuilds the trigger and action sub-wrappers. The
 * rebuild subscribes to their change notifications and registers GetIndex with them so they can
 * ask for the row index. Before a user edit is applied, setters and the sub-wrapper
 * PropertyChanging relay push a memento to the owning EventsView, unless _isUpdating is set while
 * UpdateBindings copies values between event objects. The active event is resolved lazily from the
 * allocator's selected item and cached.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using EventsEditor.EventKernel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using WPFHelpers.DataVirtualization;

namespace EventsEditor.Controls
{
    /// <summary>
    /// Raises PropertyChanged for its own properties and also relays its sub-wrappers'
    /// notifications under their original names.
    /// </summary>
    public class EventsWrapper : INotifyPropertyChanged
    {
        /// <summary>
        /// Only stored and read back through IsNew; set true by the constructor that creates a
        /// fresh event and false by the one that wraps existing data.
        /// </summary>
        private bool _isNew;
        EventsView _eventsView;
        /// <summary>
        /// Static, so one factory serves every instance; the default constructor uses it to create
        /// the initial trigger event.
        /// </summary>
        static EventFactory _eventFactory = new EventFactory();
        /// <summary>
        /// Cache for ActiveEvent; while null, the next read calls UpdateBindings to fill it from
        /// the allocator's selected item.
        /// </summary>
        private IEvent _activeEvent;
        IItemAllocator _itemAllocator = null;
        /// <summary>
        /// Trigger sub-wrapper chosen by the EventType setter and exposed through Wrapper.
        /// </summary>
        private object _wrapper = null;
        /// <summary>
        /// Static and public, so it holds the trigger wrapper last built by any instance; the
        /// EventType setter unregisters GetIndex from it before building a new one.
        /// </summary>
        public static object _oldWrapper = null;
        /// <summary>
        /// Row index, -1 until assigned through Index; GetIndex, the automation ids and
        /// SetSelectedItem read it at call time.
        /// </summary>
        int _Index;
        /// <summary>
        /// Action sub-wrapper: an expression wrapper for action index 0, a service wrapper for 1,
        /// otherwise null.
        /// </summary>
        object _wrapperActionType = null;
        bool _isCloned = false;
        bool _isCloning = false;
        /// <summary>
        /// True only while UpdateBindings runs; setters and OnWrapperPropertyChanging check it so
        /// values copied during a rebind push no undo mementos.
        /// </summary>
        bool _isUpdating = false;

        /// <summary>
        /// Backing delegate for OnCloneEvent; null while no handler is attached.
        /// </summary>
        private CloneEventDelegate CloneDelegate = null;
        public event CloneEventDelegate OnCloneEvent
        {
            // Lock-free add: combines onto a snapshot and retries if another thread replaced the
            // delegate between the read and the CompareExchange, so no concurrent subscription is
            // lost.
            add
            {
                var initialValue = CloneDelegate;
                CloneEventDelegate comparand;
                CloneEventDelegate newValue;

                do
                {
                    comparand = initialValue;
                    newValue = (CloneEventDelegate)Delegate.Combine(comparand, value);
                    initialValue = Interlocked.CompareExchange(ref CloneDelegate, newValue, comparand);
                }
                while (initialValue != comparand);
            }
            // Same retry loop as add, using Delegate.Remove; removing a handler that is not
            // attached leaves the list unchanged.
            remove
            {
                var initialValue = CloneDelegate;
                CloneEventDelegate comparand;
                CloneEventDelegate newValue;

                do
                {
                    comparand = initialValue;
                    newValue = (CloneEventDelegate)Delegate.Remove(comparand, value);
                    initialValue = Interlocked.CompareExchange(ref CloneDelegate, newValue, comparand);
                }
                while (initialValue != comparand);
            }
        }

        /// <summary>
        /// Wraps a new trigger event. _eventsView is assigned before EventType so the full
        /// EventType setter can reach the view while it builds the trigger and action sub-wrappers.
        /// </summary>
        public EventsWrapper(EventsView view)
        {
            _itemAllocator = new ItemAllocator<IEvent>(_eventFactory.Create(EnumEventType.Trigger));
            IsNew = true;
            _eventsView = view;
            EventType = StringTable.ListEvent_ComboTrigger;
            NotifyPropertyChanged("EventType");
            _Index = -1;
        }

        /// <summary>
        /// Wraps an existing event. The EventType setter rebuilds the sub-wrappers first, then the
        /// action type and index are reapplied from the data; the index setter rebuilds the action
        /// wrapper even when the value is unchanged.
        /// </summary>
        public EventsWrapper(object data, EventsView view)
        {
            _eventsView = view;

            _itemAllocator = new ItemAllocator<IEvent>(data);

            // Type and action values are read from the given event, which must implement IEvent
            // or the cast throws.
            EventType = ((IEvent)data).StringType;
            EventActionType = ((IEvent)data).ActionType;
            EventActionTypeIndex = ((IEvent)data).ActionTypeIndex;

            NotifyPropertyChanged("EventType");
            NotifyPropertyChanged("EventActionType");
            NotifyPropertyChanged("EventActionTypeIndex");

            IsNew = false;
            _Index = -1;
        }

        /// <summary>
        /// Chains to the data constructor, so all of its setup runs before the cloned flag is
        /// stored.
        /// </summary>
        public EventsWrapper(object data, EventsView view, bool isCloned) : this(data, view)
        {
            _isCloned = isCloned;
        }

        public IItemAllocator ItemAllocator
        {
            get { return _itemAllocator; }
        }

        public bool IsNew
        {
            get { return _isNew; }
            set
            { 
                _isNew = value;
            }
        }

        public string EventTrgTxtBlck
        {
            get 
            {
                if (ActiveEvent is EventKernel.EventTagTrigger)
                {
                    char c = '@';
                    return ActiveEvent.TriggerValue.Replace(c.ToString(), "");
                }
                else if (ActiveEvent is EventKernel.EventCalendar)
                {
                    ProjectSettingsHandler.TimeFormat.IndexOf("tt");

                    return ActiveEvent.TriggerValue;
                }
                else
                    return ActiveEvent.TriggerValue;
            }
            // Normalizes input by event type. Calendar text is parsed with DateTime.TryParse and
            // stored in the project's date-time format; interval text is parsed as a TimeSpan, so
            // "1:30" is stored as "01:30:00". Unparsable calendar or interval text leaves the
            // stored value unchanged, yet PropertyChanged is still raised. No memento is pushed
            // here.
            set
            {
                if (ActiveEvent.TriggerValue != value)
                {
                    if (ActiveEvent is EventKernel.EventCalendar)
                    {
                        DateTime dt;
                        if (DateTime.TryParse(value, out dt))
                            ActiveEvent.TriggerValue = dt.ToString(ProjectSettingsHandler.DateTimeFormatWithSeparator);
                    }
                    else if (ActiveEvent is EventKernel.EventInterval)
                    {
                        TimeSpan timeSpanValue;
                        if(TimeSpan.TryParse(value, out timeSpanValue))
                            ActiveEvent.TriggerValue = timeSpanValue.ToString();
                    }
                    else
                    {
                        ActiveEvent.TriggerValue = value;
                    }

                    NotifyPropertyChanged("EventTrgTxtBlck");
                }
            }
        }

        /// <summary>
        /// Mirrors TriggerAction; the EventActionTypeIndex setter and UpdateBindings fill it from
        /// the event's Expression or Service.
        /// </summary>
        public string EventActionTxtBlck
        {
            get
            {
                return ActiveEvent.TriggerAction;
            }
            set
            {
                if (ActiveEvent.TriggerAction != value)
                {
                    ActiveEvent.TriggerAction = value;
                    NotifyPropertyChanged("EventActionTxtBlck");
                }
            }
        }

        /// <summary>
        /// Resolves the active event from the allocator's selected item and refreshes the shown
        /// trigger and action text from it. When the selected object differs from the previously
        /// cached event, as after a type change, its service, expression, action type and action
        /// index are copied over so the action survives the switch.
        /// </summary>
        void UpdateBindings()
        {
            _isUpdating = true;

            object itemObject = _itemAllocator.Selected;
            // Read from the field, not the property, so this does not go through the lazy getter.
            IEvent previousEvent = _activeEvent;

            // If the selected item is not an IEvent, the cached event is left as it was and no
            // text is refreshed.
            if (itemObject is IEvent)
            {
                IEvent ev = (IEvent)itemObject;
                ActiveEvent = ev;
            }

            if (previousEvent != null && previousEvent != _activeEvent)
            {
                ActiveEvent.Service = previousEvent.Service;
                ActiveEvent.Expression = previousEvent.Expression;
                ActiveEvent.ActionType = previousEvent.ActionType;
                ActiveEvent.ActionTypeIndex = previousEvent.ActionTypeIndex;
            }

            // The typed trigger value is written back through EventTrgTxtBlck so it gets
            // normalized. An interval of 90 minutes becomes "01:30:00", and a calendar value is
            // formatted, reparsed and stored in the project format.
            if (_itemAllocator != null && itemObject is IEvent)
            {
                if (itemObject is IEventCalendarTrigger)
                {
                    DateTime cdt = SelectedCalendarTrg.CalendarTrigger;
                    EventTrgTxtBlck = cdt.ToString();
                }
                else if (itemObject is IEventIntervalTrigger)
                {
                    TimeSpan ts = SelectedIntervalTrg.IntervalTrigger;
                    EventTrgTxtBlck = ts.ToString();
                }
                else if (itemObject is IEventTagTrigger)
                {
                    EventTrgTxtBlck = SelectedTagTrg.TagTrigger;
                }
                else if (itemObject is IEventConditionTrigger)
                {
                    EventTrgTxtBlck = SelectedConditionTrg.ConditionTrigger;
                }

                if (ActiveEvent != null)
                {
                    // Action index 0 shows the expression and 1 the service; -1 and any higher
                    // index leave the action text untouched.
                    if (ActiveEvent.ActionTypeIndex > -1)
                    {
                        if (ActiveEvent.ActionTypeIndex == 0)
                            EventActionTxtBlck = ActiveEvent.Expression;
                        else if (ActiveEvent.ActionTypeIndex == 1)
                            EventActionTxtBlck = ActiveEvent.Service;
                    }
                }
            }

            // Raised even when the type string is unchanged, so bindings pick up a newly resolved
            // event.
            NotifyPropertyChanged("EventType");

            _isUpdating = false;
        }

        public IList<string> EventTypes
        {
            get { return EventFactory.EventTypes; }
        }

        public IList<string> ActionTypes
        {
            get { return EventFactory.ActionTypes; }
        }

        /// <summary>
        /// Lazy accessor: a null cache triggers UpdateBindings. The setter only stores a different
        /// reference and raises no notification.
        /// </summary>
        IEvent ActiveEvent
        {
            get
            {
                if (_activeEvent == null)
                {
                    UpdateBindings();
                }

                return _activeEvent;
            }
            set
            {
                if (_activeEvent == value)
                    return;

                _activeEvent = value;
            }
        }

        /// <summary>
        /// The type string is held by the allocator, not by the event wrapper itself.
        /// </summary>
        public string EventType
        {
            get
            {
                return _itemAllocator.EventType;
            }
            set
            {
                // The memento is pushed before anything changes, so undo captures the old type. It
                // is skipped during rebinds, without a view, or when the type is unchanged.
                if (_eventsView != null && !_isUpdating && _itemAllocator != null && _itemAllocator.EventType != value)
                    _eventsView.PushEventTypeMemento(this);

                if (_itemAllocator != null)
                {
                    // The selected object is re-read after the type is set and receives the id
                    // read here, so the event keeps its id across the type change.
                    Guid guid_Id = ((AbstractEvent)_itemAllocator.Selected).Id;

                    _itemAllocator.EventType = value;

                    ((AbstractEvent)_itemAllocator.Selected).Id = guid_Id;

                    // Uses the static last-built wrapper, which may belong to another row.
                    if (_oldWrapper != null)
                        ((WrapperAutomationModel)_oldWrapper).UnregisterGetItemIndex(GetIndex);
                }

                NotifyPropertyChanged("EventType");

                // Runs before the wrappers below are built, so ActiveEvent and the Selected*Trg
                // accessors see the event for the new type.
                UpdateBindings();

                // Each known type string picks its trigger wrapper, and the action wrapper is
                // rebuilt from the current action index.
                if (EventType.CompareTo(StringTable.ListEvent_ComboTrigger) == 0)
                {
                    _wrapper = new EventTagWrapper(SelectedTagTrg, _eventsView);

                    if (EventActionTypeIndex == 0)
                        _wrapperActionType = new EventExpressionWrapper(ActiveEvent, _eventsView);
                    if (EventActionTypeIndex == 1)
                        _wrapperActionType = new EventServiceWrapper(ActiveEvent, _eventsView);
                }
                else if (EventType.CompareTo(StringTable.ListEvent_ComboCondition) == 0)
                {
                    _wrapper = new EventConditionWrapper(SelectedConditionTrg, _eventsView);

                    if (EventActionTypeIndex == 0)
                        _wrapperActionType = new EventExpressionWrapper(ActiveEvent, _eventsView);
                    if (EventActionTypeIndex == 1)
                        _wrapperActionType = new EventServiceWrapper(ActiveEvent, _eventsView);
                }
                else if (EventType.CompareTo(StringTable.ListEvent_ComboInterval) == 0)
                {
                    _wrapper = new EventIntervalWrapper(SelectedIntervalTrg, _eventsView);

                    if (EventActionTypeIndex == 0)
                        _wrapperActionType = new EventExpressionWrapper(ActiveEvent, _eventsView);
                    if (EventActionTypeIndex == 1)
                        _wrapperActionType = new EventServiceWrapper(ActiveEvent, _eventsView);
                }
                else if (EventType.CompareTo(StringTable.ListEvent_ComboCalendar) == 0)
                {
                    // A calendar wrapper with all three monthly radio values at zero gets the
                    // first set to 1, so one monthly option starts selected.
                    _wrapper = new EventCalendarWrapper(SelectedCalendarTrg, _eventsView);

                    if (((EventCalendarWrapper)_wrapper).rdTpMonthlyDl == 0
                        && ((EventCalendarWrapper)_wrapper).rdTpMonthlyWl == 0
                        && ((EventCalendarWrapper)_wrapper).rdTpMonthlyMl == 0)
                    {
                        ((EventCalendarWrapper)_wrapper).rdTpMonthlyDl = 1;
                    }

                    if (EventActionTypeIndex == 0)
                        _wrapperActionType = new EventExpressionWrapper(ActiveEvent, _eventsView);
                    if (EventActionTypeIndex == 1)
                        _wrapperActionType = new EventServiceWrapper(ActiveEvent, _eventsView);
                }
                else
                {
                    // An unrecognized type falls back to a tag wrapper and keeps the existing
                    // action wrapper; SelectedTagTrg yields null if the event is not a tag
                    // trigger.
                    _wrapper = new EventTagWrapper(SelectedTagTrg, _eventsView);
                }

                // Relays the sub-wrapper's notifications and hooks its PropertyChanging for
                // mementos; the cast to WrapperAutomationModel throws if the wrapper is not one.
                if (_wrapper != null)
                {
                    INotifyPropertyChanged propertyChanged = _wrapper as INotifyPropertyChanged;

                    if (propertyChanged != null)
                        propertyChanged.PropertyChanged += OnWrapperPropertyChanged;

                    INotifyPropertyChanging propertyChanging = _wrapper as INotifyPropertyChanging;

                    if (propertyChanging != null)
                        propertyChanging.PropertyChanging += OnWrapperPropertyChanging;

                    ((WrapperAutomationModel)_wrapper).RegisterGetItemIndex(GetIndex);
                }

                if (_wrapperActionType != null)
                {
                    INotifyPropertyChanged propertyChanged = _wrapperActionType as INotifyPropertyChanged;

                    if (propertyChanged != null)
                        propertyChanged.PropertyChanged += OnWrapperPropertyChanged;

                    INotifyPropertyChanging propertyChanging = _wrapperActionType as INotifyPropertyChanging;

                    if (propertyChanging != null)
                        propertyChanging.PropertyChanging += OnWrapperPropertyChanging;

                    ((WrapperAutomationModel)_wrapperActionType).RegisterGetItemIndex(GetIndex);
                }

                // Bindings to both sub-wrappers and to the dead-band visibility refresh only after
                // both wrappers are rebuilt.
                NotifyPropertyChanged("ActionWrapper");
                NotifyPropertyChanged("Wrapper");
                NotifyPropertyChanged("EventVisibilityDeadBand");

                // Recorded statically so the next type change, on any instance, unregisters
                // GetIndex from it.
                _oldWrapper = _wrapper;
            }
        }         

        /// <summary>
        /// A null action type reads as an empty string; a write notifies only on change and pushes
        /// no memento.
        /// </summary>
        public string EventActionType
        {
            get 
            {
                if (ActiveEvent.ActionType != null)
                    return ActiveEvent.ActionType;

                return "";
            }
            set
            {
                if (ActiveEvent.ActionType != value)
                {
                    ActiveEvent.ActionType = value;
                    NotifyPropertyChanged("EventActionType");
                }
            }
        }

        /// <summary>
        /// Action index 0 selects an expression action, 1 a service action, any other value none.
        /// </summary>
        public int EventActionTypeIndex
        {
            get
            {
                return ActiveEvent.ActionTypeIndex;
            }
            set
            {
                // The memento is pushed before the value changes. An unchanged index raises no
                // memento or notification, yet the action wrapper below is still rebuilt.
                if (ActiveEvent.ActionTypeIndex != value)
                {
                    if (_eventsView != null && !_isUpdating)
                        _eventsView.PushEventActionTypeMemento(this);

                    ActiveEvent.ActionTypeIndex = value;

                    NotifyPropertyChanged("EventActionTypeIndex");
                }

                // The old action wrapper is kept so GetIndex can be unregistered from it and so a
                // change of ActionWrapper can be detected below.
                var wrapper = _wrapperActionType;

                if (wrapper != null)
                    ((WrapperAutomationModel)wrapper).UnregisterGetItemIndex(GetIndex);

                if (EventActionTypeIndex == 0)
                {
                    _wrapperActionType = new EventExpressionWrapper(ActiveEvent, _eventsView);
                    EventActionTxtBlck = ActiveEvent.Expression;
                }
                else if(EventActionTypeIndex == 1)
                {
                    _wrapperActionType = new EventServiceWrapper(ActiveEvent, _eventsView);
                    EventActionTxtBlck = ActiveEvent.Service;
                    // Service actions also refresh the list of available services bound in the
                    // view.
                    NotifyPropertyChanged("AvailableServices");
                }
                else
                {
                    // With no action, the wrapper is dropped and the action text is cleared.
                    _wrapperActionType = null;
                    EventActionTxtBlck = "";
                }

                if (_wrapperActionType != null)
                {
                    INotifyPropertyChanged propertyChanged = _wrapperActionType as INotifyPropertyChanged;

                    if (propertyChanged != null)
                        propertyChanged.PropertyChanged += OnWrapperPropertyChanged;

                    INotifyPropertyChanging propertyChanging = _wrapperActionType as INotifyPropertyChanging;

                    if (propertyChanging != null)
                        propertyChanging.PropertyChanging += OnWrapperPropertyChanging;

                    ((WrapperAutomationModel)_wrapperActionType).RegisterGetItemIndex(GetIndex);
                }

                // A freshly built wrapper is always a new reference, so the notification is
                // skipped only when there was no wrapper before or after.
                if (wrapper != _wrapperActionType)
                    NotifyPropertyChanged("ActionWrapper");
            }
        }

        /// <summary>
        /// A null alias reads as an empty string; a change pushes an alias memento first, unless a
        /// rebind is running.
        /// </summary>
        public string EventAlias
        {
            get 
            {
                var alias = ActiveEvent.Alias;
                return alias == null ? "" : alias;
            }
            set
            {
                if (ActiveEvent.Alias != value)
                {
                    if (_eventsView != null && !_isUpdating)
                        _eventsView.PushEventAlias(this);

                    ActiveEvent.Alias = value;
                    NotifyPropertyChanged("EventAlias");
                }
            }
        }

        /// <summary>
        /// Exact double comparison decides whether the dead band changed; a change pushes a memento
        /// first, except during rebinds.
        /// </summary>
        public double EventDeadBand
        {
            get
            {
                return ActiveEvent.DeadBand;
            }
            set
            {
                if (ActiveEvent.DeadBand != value)
                {
                    if (_eventsView != null && !_isUpdating)
                        _eventsView.PushEventDeadBandMemento(this);

                    ActiveEvent.DeadBand = value;
                    NotifyPropertyChanged("EventDeadBand");
                }
            }
        }

        public Visibility EventVisibilityDeadBand
        {
            get
            {
                // This compares against the string-table entry for the trigger type. Only that
                // event type shows the dead-band field.
                if (_itemAllocator.EventType.Equals(StringTable.ListEvent_ComboTrigger))
                    return Visibility.Visible;

                return Visibility.Collapsed;
            }
        }

        public object ActionWrapper
        {
            get { return _wrapperActionType; }
        }

        public object Wrapper
        {
            get { return _wrapper; }
        }

        /// <summary>
        /// Uses 'as', so it returns null for other event types, whereas the three accessors below
        /// cast and throw InvalidCastException on a mismatch.
        /// </summary>
        public IEventTagTrigger SelectedTagTrg
        {
            get
            {
                return ActiveEvent as IEventTagTrigger;
            }
        }

        public IEventConditionTrigger SelectedConditionTrg
        {
            get
            {
                return (IEventConditionTrigger)ActiveEvent;
            }
        }

        public IEventCalendarTrigger SelectedCalendarTrg
        {
            get
            {
                return (IEventCalendarTrigger)ActiveEvent;
            }
        }

        public IEventIntervalTrigger SelectedIntervalTrg
        {
            get
            {
                return (IEventIntervalTrigger)ActiveEvent;
            }
        }

        /// <summary>
        /// Plain set with no notification, so bound automation ids are not refreshed by a change.
        /// </summary>
        public int Index
        {
            get { return _Index; }
            set
            {
                _Index = value;
            }
        }

        /// <summary>
        /// Set only through the cloning constructor.
        /// </summary>
        public bool IsCloned
        {
            get { return _isCloned; }
            private set
            {
                _isCloned = value;
            }
        }

        public bool IsCloning
        {
            get { return _isCloning; }
            private set
            {
                _isCloning = value;
            }
        }

        /// <summary>
        /// Selects the row at _Index in the view's triggers list and scrolls to it, passing a
        /// DataWrapper built from the index to ScrollIntoView. With the default index of -1 the
        /// list selection is cleared.
        /// </summary>
        public void SetSelectedItem()
        {
            DataWrapper<EventsWrapper> item = new DataWrapper<EventsWrapper>(_Index);

            if (_eventsView != null)
            {
                _eventsView.TriggersList.SelectedIndex = _Index;
                _eventsView.TriggersList.ScrollIntoView(item);
            }
        }

        /// <summary>
        /// Keeps at most one handler per method: when handlers exist, any with the same method are
        /// removed first. Matching is by method only, so a handler for that method on another
        /// target is removed too.
        /// </summary>
        public void RegisterOnCloneEvent(CloneEventDelegate handler)
        {
            if (CloneDelegate == null)
                OnCloneEvent += handler;
            else
            {
                UnregisterOnCloneEvent(handler);
                OnCloneEvent += handler;
            }
        }

        /// <summary>
        /// Removes every attached handler whose method equals the given one, iterating a snapshot
        /// of the invocation list.
        /// </summary>
        public void UnregisterOnCloneEvent(CloneEventDelegate handler)
        {
            if (CloneDelegate != null)
            {
                Delegate[] list = CloneDelegate.GetInvocationList();
                for (int current = 0; current < list.Length; current++)
                {
                    Delegate dlg = list[current];
                    if (dlg.Method == handler.Method)
                        OnCloneEvent -= (CloneEventDelegate)dlg;
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for one property name; does nothing while no handler is attached.
        /// </summary>
        void NotifyPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        /// <summary>
        /// Rebinds from the allocator on any change it is attached to, ignoring sender and property
        /// name.
        /// </summary>
        protected void ProcessPropertyChanged(object obj, PropertyChangedEventArgs e)
        {
            UpdateBindings();
        }

        /// <summary>
        /// Forwards sub-wrapper notifications as this object's own, so bindings written against
        /// this row refresh when a sub-wrapper property changes.
        /// </summary>
        void OnWrapperPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyPropertyChanged(e.PropertyName);
        }

        /// <summary>
        /// Runs before a sub-wrapper property changes, so each listed property name pushes its
        /// matching memento while the old value is still in place. Unlisted names, and any name
        /// during a rebind, push nothing.
        /// </summary>
        void OnWrapperPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "TagTrigger":
                    if (!_isUpdating)
                        _eventsView.PushEventTagTriggerMemento(this);

                    break;

                case "DeadBand":

                    if (!_isUpdating)
                        _eventsView.PushEventDeadBandMemento(this);

                    break;

                case "ExpressionTrigger":
                    if (!_isUpdating)
                        _eventsView.PushEventExpressionTriggerMemento(this);

                    break;

                case "ServiceTrigger":
                    if (!_isUpdating)
                        _eventsView.PushEventServiceTriggerMemento(this);

                    break;

                case "ConditionTrigger":
                    if (!_isUpdating)
                        _eventsView.PushEventConditionTriggerMemento(this);

                    break;

                case "IntervalTimeTrigger":
                    if (!_isUpdating)
                        _eventsView.PushIntervalTimeTriggerMemento(this);

                    break;

                case "RecurEvery_Week":
                    if (!_isUpdating)
                        _eventsView.PushCalendarRecurEveryWeeksMemento(this);

                    break;

                case "CDlRecurEvery_Days":
                    if (!_isUpdating)
                        _eventsView.PushCalendarCDlRecurEveryDaysMemento(this);

                    break;

                case "DayOfWeekOn":
                    if (!_isUpdating)
                        _eventsView.PushCalendarMlDaysOfWeekOnMemento(this);

                    break;

                case "CalendarDateTimeTrigger":
                    if (!_isUpdating)
                        _eventsView.PushCalendarDateTimeTriggerMemento(this);

                    break;

                case "Days":
                    if (!_isUpdating)
                        _eventsView.PushCalendarMlDaysMemento(this);

                    break;

                case "DaysOn":
                    if (!_isUpdating)
                        _eventsView.PushCalendarMlDaysOnMemento(this);

                    break;

                case "Monthes":
                    if (!_isUpdating)
                        _eventsView.PushCalendarCMlMonthesMemento(this);

                    break;

                case "RdTpMonthly":
                    if (!_isUpdating)
                        _eventsView.PushCalendarMlRDTypeMonthlyMemento(this);

                    break;

                case "rdTp":
                    if (!_isUpdating)
                        _eventsView.PushCalendarRDTypeMemento(this);

                    break;

                case "WeekDays":
                    if (!_isUpdating)
                        _eventsView.PushCalendarCWlWeekDaysMemento(this);

                    break;


                default:
                    break;

            }
        }

        /// <summary>
        /// Does nothing while the logical compiler is validating the application; otherwise, like
        /// RegisterOnCloneEvent, it removes handlers with the same method before adding, leaving
        /// one per method.
        /// </summary>
        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (!Kernel.Logic.LogicalCompiler.ValidatingApplication)
            {
                if (PropertyChanged == null)
                    PropertyChanged += handler;
                else
                {
                    UnregisterOnPropertyChanged(handler);
                    PropertyChanged += handler;
                }
            }
        }

        /// <summary>
        /// Same method-based removal as UnregisterOnCloneEvent, applied to PropertyChanged.
        /// </summary>
        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (PropertyChanged != null)
            {
                Delegate[] list = PropertyChanged.GetInvocationList();
                for (int current = 0; current < list.Length; current++)
                {
                    Delegate dlg = list[current];
                    if (dlg.Method == handler.Method)
                        PropertyChanged -= (PropertyChangedEventHandler)dlg;
                }
            }
        }

        /// <summary>
        /// Handed to sub-wrappers as a callback; it reads _Index on each call, so they see later
        /// index changes.
        /// </summary>
        public int GetIndex() { return _Index; }

        /// <summary>
        /// Automation ids are prefixed with the row index: index 3 gives "3comboEvtType", and the
        /// default -1 gives "-1comboEvtType".
        /// </summary>
        public string ComboEventTypeAutomationId
        {
            get { return _Index.ToString() + "comboEvtType"; }
        }
        public string ComboActionTypeAutomationId
        {
            get { return _Index.ToString() + "comboActType"; }
        }

        public string ExpEventsAutomationId
        {
            get { return _Index.ToString() + "ExpEvents"; }
        }
    }
}
