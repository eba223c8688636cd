/*
 * Keeps an ordered, observable list of alarm event filter items, each with a Header and a Type,
 * and turns changes to that list or its items into PropertyChanging and PropertyChanged events
 * named "EventsFilter" or "GAlarmEventFilterItem". The constructor calls
 * SetNotificationChanges(false) to hook the collection and its items. SetNotificationChange can
 * add a second set of handlers, and InUndoRedo can mute some change-before notices. Headers are
 * grouped by Type into a dictionary. That dictionary is saved as InitialEventsFilter after
 * deserialization and is also written out as JavaScript. Equality, cloning and copying between
 * instances all compare items pairwise and in order.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel.Helpers;
using Kernel.Messages;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System;
using WPFHelpers.Collections;

namespace Graphics.Objects.Properties
{
    [DataContract(Name = "GAlarmEventFilter", Namespace = "Graphics.Objects.Properties")]
    public class GAlarmEventFilter : INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IDisposable, IComparable, IGraphicProperty, ICommonProperty, ITooltip
    {
        #region Variables

        [DataMember(Name = "EventsFilter")]
        private PHIObservableCollectionWpf<GAlarmEventFilterItem> m_oEventsFilter;

        [DataMember(Name = "HasError")]
        protected bool m_bHasError = false;

        /// <summary>
        /// When true, SetNotificationChanges, SetEventsFilter and EventsFilter_OnCollectionChanged
        /// skip hooking change-before events. Only changed events are then passed on.
        /// </summary>
        private bool m_bIsNotificationActivated;
        #endregion

        #region Properties

        [Browsable(false)]
        public string TooltipAlarmFilter
        {
            get
            {
                // Returns null when project settings turn tooltips off, so callers get no text.
                if (ProjectSettingsHandler.ShowTooltip)
                    return StringTable.PropertyGrid_Config_AlarmConfig_Filters;
                return null;
            }
        }

        public PHIObservableCollectionWpf<GAlarmEventFilterItem> EventsFilter
        {
            get { return m_oEventsFilter; }
            set
            {
                // Nothing happens when the new list matches the current one item by item, so no
                // events fire. value must not be null, because the comparison reads its Count.
                if (!IsEventsFilterEqual(value))
                {
                    if (!InUndoRedo)
                    {
                        _NotifyPropertyChanging("EventsFilter");
                    }
                    // This replaces the reference without hooking the new collection or its items.
                    // SetEventsFilter instead keeps the current collection instance and hooks each
                    // item.
                    m_oEventsFilter = value;
                    _NotifyPropertyChanged("EventsFilter");
                }
            }
        }

        public void SetEventsFilter(PHIObservableCollectionWpf<GAlarmEventFilterItem> filters)
        {
            if (!IsEventsFilterEqual(filters))
            {
                if (!InUndoRedo)
                {
                    _NotifyPropertyChanging("EventsFilter");
                }
                // The current collection instance is kept, so collection-level handlers already
                // attached to it stay in place. Every item enumerated afterwards is then hooked.
                EventsFilter.SetCollection(filters);
                foreach (GAlarmEventFilterItem filterItem in m_oEventsFilter)
                {
                    filterItem.RegisterOnPropertyChanged(ProcessPropertyChanged);
                    if (!m_bIsNotificationActivated)
                    {
                        filterItem.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    }
                }
                _NotifyPropertyChanged("EventsFilter");
            }
        }

        private void EventsFilter_OnCollectionGroupChanging(object p_oSender, PropertyChangingEventArgs p_oArgs)
        {
            // Passes a change-before notice from the collection itself on as an "EventsFilter"
            // change. It is hooked only while m_bIsNotificationActivated is false.
            _NotifyPropertyChanging("EventsFilter");
        }

        private void EventsFilter_OnCollectionChanged(object p_oSender, NotifyCollectionChangedEventArgs p_oArgs)
        {
            _NotifyPropertyChanged("EventsFilter");

            // Removals, replacements, moves and resets only raise the changed event. New items are
            // hooked only on Add.
            if (p_oArgs.Action != NotifyCollectionChangedAction.Add || p_oArgs.NewItems.Count <= 0)
            {
                return;
            }

            // Only the first entry of NewItems is hooked here. Entries that are not
            // GAlarmEventFilterItem are skipped.
            GAlarmEventFilterItem oFilter = p_oArgs.NewItems[0] as GAlarmEventFilterItem;

            if (oFilter == null)
            {
                return;
            }
            oFilter.RegisterOnPropertyChanged(ProcessPropertyChanged);
            if (m_bIsNotificationActivated)
            {
                return;
            }

            oFilter.RegisterOnPropertyChanging(ProcessPropertyChanging);
        }

        private bool m_bInUndoRedo;
        public bool InUndoRedo
        {
            get { return m_bInUndoRedo; }
            // The flag is copied to every current item, so their own change-before handling
            // follows the same undo/redo state as this object.
            set
            {
                m_bInUndoRedo = value;
                using (var enumerator = EventsFilter.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        enumerator.Current.InUndoRedo = value;
                    }
                }
            }
        }

        private Dictionary<string, object> m_dicInitialEventsFilter;
        /// <summary>
        /// Holds Type to Header-list groups captured by OnDeserializedMethod. A newly constructed
        /// instance leaves it as an empty dictionary.
        /// </summary>
        public Dictionary<string, object> InitialEventsFilter
        {
            get { return m_dicInitialEventsFilter; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns true when no existing Header matches group, ignoring case under the current
        /// culture. It is the opposite of ContainsItem. Example: with Header "Alarm",
        /// AddEvent("ALARM") returns false, and an empty list always returns true.
        /// </summary>
        public bool AddEvent(string group)
        {
            if (EventsFilter.Count == 0)
            {
                return true;
            }
            else
            {
                using (var enumerator = EventsFilter.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        if (enumerator.Current.Header.Equals(group, StringComparison.CurrentCultureIgnoreCase))
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        public void SetNotificationChange()
        {
            // These handlers report item-level changes under the name "GAlarmEventFilterItem".
            // Unlike SetNotificationChanges, this method hooks item change-before events whatever
            // m_bIsNotificationActivated holds.
            EventsFilter.RegisterOnCollectionChanged(EventsFilter_OnItemsCollectionChanged);
            EventsFilter.RegisterOnPropertyChanging(EventsFilter_OnItemsPropertyChanging);

            using (var enumerator = EventsFilter.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    GAlarmEventFilterItem m_oGAlarmEventFilterItem = enumerator.Current;

                    m_oGAlarmEventFilterItem.RegisterOnPropertyChanged(ProcessPropertyChanged);
                    m_oGAlarmEventFilterItem.RegisterOnPropertyChanging(ProcessPropertyChanging);
                }
            }
        }

        /// <summary>
        /// Starts with an empty list, an empty initial dictionary and IsCommonPropertyEqual true.
        /// It then hooks the collection with change-before forwarding turned on.
        /// </summary>
        public GAlarmEventFilter()
        {
            m_oEventsFilter = new PHIObservableCollectionWpf<GAlarmEventFilterItem>();
            m_dicInitialEventsFilter = new Dictionary<string, object>();
            m_bIsCommonPropertyEqual = true;
            SetNotificationChanges(false);
        }

        public void SetNotificationChanges(bool subscribed)
        {
            // Passing true only skips registering change-before handlers. Any handlers hooked by
            // an earlier call stay attached.
            m_bIsNotificationActivated = subscribed;
            if (!m_bIsNotificationActivated)
            {
                EventsFilter.RegisterOnPropertyChanging(EventsFilter_OnCollectionGroupChanging);
            }
            EventsFilter.RegisterOnCollectionChanged(EventsFilter_OnCollectionChanged);
            using (IEnumerator<GAlarmEventFilterItem> enumerator = EventsFilter.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    GAlarmEventFilterItem filterItem = enumerator.Current;
                    filterItem.RegisterOnPropertyChanged(ProcessPropertyChanged);
                    if (!m_bIsNotificationActivated)
                    {
                        filterItem.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    }
                }
            }
        }

        private void EventsFilter_OnItemsCollectionChanged(object p_oSender, NotifyCollectionChangedEventArgs p_oArgs)
        {
            // Raised for any kind of collection change. Only Add goes on to hook items.
            _NotifyPropertyChanged("GAlarmEventFilterItem");

            if (p_oArgs.Action != NotifyCollectionChangedAction.Add || p_oArgs.NewItems.Count <= 0)
            {
                return;
            }

            // Unlike EventsFilter_OnCollectionChanged, every added item is hooked here, and null
            // entries are skipped.
            foreach (GAlarmEventFilterItem oFilter in p_oArgs.NewItems)
            {
                if (oFilter != null)
                {
                    oFilter.RegisterOnPropertyChanged(ProcessPropertyChanged);
                    oFilter.RegisterOnPropertyChanging(ProcessPropertyChanging);
                }
            }
        }

        void EventsFilter_OnItemsPropertyChanging(object obj, PropertyChangingEventArgs e)
        {
            // Change-before notices from the collection are dropped during undo/redo, while
            // changed notices still go out.
            if (InUndoRedo)
            {
                return;
            }
            _NotifyPropertyChanging("GAlarmEventFilterItem");
        }

        protected void ProcessPropertyChanged(object obj, PropertyChangedEventArgs e)
        {
            // Changes to an item's ShowTextBlock property are not forwarded. Any other item
            // property is reported as a "GAlarmEventFilterItem" change.
            if (e.PropertyName == "ShowTextBlock")
            {
                return;
            }
            _NotifyPropertyChanged("GAlarmEventFilterItem");
        }

        protected void ProcessPropertyChanging(object obj, PropertyChangingEventArgs e)
        {
            if (e.PropertyName == "ShowTextBlock")
            {
                return;
            }
            _NotifyPropertyChanging("GAlarmEventFilterItem");
        }

        public bool ContainsItem(string header)
        {
            using (var enumerator = EventsFilter.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    // Header is compared ignoring case under the current culture, so "alarm"
                    // matches "ALARM". An empty list returns false.
                    if (enumerator.Current.Header.Equals(header, StringComparison.CurrentCultureIgnoreCase))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Groups Headers by Type in first-seen order. Example: items (A,"x"), (B,"y"), (A,"z")
        /// give {A:["x","z"], B:["y"]}. A null Type would throw, because Dictionary keys cannot be
        /// null.
        /// </summary>
        public Dictionary<string, object> GetDicFilter()
        {
            Dictionary<string, object> dicFilter = new Dictionary<string, object>();
            foreach (GAlarmEventFilterItem filter in EventsFilter)
            {
                List<object> oList = null;
                if (dicFilter.ContainsKey(filter.Type))
                {
                    oList = dicFilter[filter.Type] as List<object>;
                }
                else
                {
                    oList = new List<object>();
                    dicFilter.Add(filter.Type, oList);
                }

                if (oList != null)
                    oList.Add(filter.Header);
            }
            return dicFilter;
        }

        /// <summary>
        /// Runs once the serializer has filled the fields, so InitialEventsFilter records the list
        /// as it was loaded.
        /// </summary>
        [OnDeserialized()]
        void OnDeserializedMethod(StreamingContext context)
        {
            m_dicInitialEventsFilter = GetDicFilter();
        }

        /// <summary>
        /// Builds script lines, each prefixed with ident, that refill a JSDictionary named
        /// dicFilter with one array per Type. Backslashes in headers become forward slashes; quotes
        /// and other special characters are escaped.
        /// </summary>
        public string GetHTMLDicFilter(string ident)
        {
            string strHTML = null;
            Dictionary<string, object> dicFilter = GetDicFilter();
            // The output always starts with the dictionary declaration, so an empty filter still
            // yields that one line.
            strHTML = ident + "var dicFilter = new JSDictionary();\n";
            using (var enumerator = dicFilter.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var kp = enumerator.Current;
                    List<object> oList = kp.Value as List<object>;
                    if (oList == null)
                    {
                        continue;
                    }

                    // The same array variable is declared again for each Type. Each dictionary
                    // entry gets the array built just before its Add line.
                    strHTML = strHTML + ident + "var array = [];\n";
                    using (var valueEnumerator = oList.GetEnumerator())
                    {
                        while (valueEnumerator.MoveNext())
                        {
                            var elem = valueEnumerator.Current;
                            // Backslashes are replaced before encoding, so they are not escaped.
                            // Example: ident "\t" and Header "a\b" give "\tarray.push('a/b');".
                            strHTML = strHTML + ident + "array.push('" + System.Web.HttpUtility.JavaScriptStringEncode(elem.ToString().Replace("\\", "/")) + "');\n";
                        }
                    }
                    strHTML = strHTML + ident + "dicFilter.Add('" + System.Web.HttpUtility.JavaScriptStringEncode(kp.Key) + "', array);\n";
                }
                return strHTML;
            }
        }
        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Used for both list and item changes. No event object is built when nobody is subscribed.
        /// </summary>
        void _NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (handler == null)
            {
                return;
            }
            // Removing one matching delegate first means that registering the same handler twice
            // still leaves only one subscription.
            UnregisterOnPropertyChanged(handler);
            PropertyChanged += handler;
        }

        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (PropertyChanged == null)
            {
                return;
            }

            Delegate[] list = PropertyChanged.GetInvocationList();
            int i = 0;
            while (i < list.Length)
            {
                Delegate d = list[i];
                // Delegates match by Method only, not by Target. Registering the same method from
                // another instance therefore replaces the first instance's subscription.
                if (d.Method == handler.Method)
                {
                    PropertyChanged -= (PropertyChangedEventHandler)d;
                    // Only the first match is removed, even if the invocation list holds more than
                    // one.
                    break;
                }

                i++;
            }
        }
        #endregion

        #region INotifyPropertyChanging

        public event PropertyChangingEventHandler PropertyChanging;

        void _NotifyPropertyChanging(String info)
        {
            if (PropertyChanging != null)
            {
                PropertyChanging(this, new PropertyChangingEventArgs(info));
            }
        }

        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (handler == null)
            {
                return;
            }
            // Follows the same remove-then-add rule as RegisterOnPropertyChanged, matching by
            // Method only.
            UnregisterOnPropertyChanging(handler);
            PropertyChanging += handler;
        }

        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (PropertyChanging == null)
            {
                return;
            }

            Delegate[] list = PropertyChanging.GetInvocationList();
            int i = 0;
            while (i < list.Length)
            {
                Delegate d = list[i];
                if (d.Method == handler.Method)
                {
                    PropertyChanging -= (PropertyChangingEventHandler)d;
                    break;
                }
                i++;
            }
        }
        #endregion

        #region ICloneable
        public object Clone(object obj)
        {
            // Returns null when obj is not a GAlarmEventFilter.
            if (!(obj is GAlarmEventFilter))
            {
                return null;
            }

            // Clone new Object
            GAlarmEventFilter oObject = new GAlarmEventFilter();

            // When obj's items differ from this instance's items, an empty filter is returned.
            // When they match, the copy is filled with this instance's items through
            // SetEventsFilter.
            if (IsEventsFilterEqual(((GAlarmEventFilter)obj).EventsFilter))
            {
                oObject.SetEventsFilter(m_oEventsFilter);
            }
            return oObject;
        }

        public object Clone()
        {
            GAlarmEventFilter oObject = new GAlarmEventFilter();

            // Clone all Properties
            oObject.EventsFilter = new PHIObservableCollectionWpf<GAlarmEventFilterItem>();

            // Each item is cloned, so the copy does not share item instances with the original. A
            // new collection is assigned so that the copy does not change the one built by its
            // constructor.
            using (var enumerator = this.EventsFilter.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    GAlarmEventFilterItem item = enumerator.Current;
                    oObject.EventsFilter.Add(item.Clone() as GAlarmEventFilterItem);
                }
            }

            return oObject;
        }
        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Flag: Has Dispose already been called?
        /// </summary>
        bool bDisposed = false;

        /// <summary>
        /// Protected implementation of Dispose pattern.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            int i;

            // A second call returns here and skips the teardown below.
            if (bDisposed)
                return;

            if (disposing)
            {
                // Unhooks the two collection-level handlers attached by SetNotificationChanges
                // before the collection is changed. Teardown changes then no longer reach those
                // handlers.
                this.EventsFilter.UnregisterOnCollectionChanged(EventsFilter_OnCollectionChanged);
                this.EventsFilter.UnregisterOnPropertyChanging(EventsFilter_OnCollectionGroupChanging);

                // Dispose managed resources.
                for (i = 0; i < EventsFilter.Count; ++i)
                {
                    // Each item is unhooked from this object's handlers and disposed, then its
                    // slot is set to null.
                    if (EventsFilter[i] != null)
                    {
                        EventsFilter[i].UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        EventsFilter[i].UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        EventsFilter[i].Dispose();
                        EventsFilter[i] = null;
                    }
                }

                m_oEventsFilter.Clear();
                // After this, members that read EventsFilter or m_oEventsFilter find null,
                // including InUndoRedo, AddEvent and GetDicFilter.
                m_oEventsFilter = null;
            }

            // Indicate that the instance has been disposed.
            bDisposed = true;
        }

        public bool IsEventsFilterEqual(PHIObservableCollectionWpf<GAlarmEventFilterItem> oFilters)
        {
            // The comparison is in order. The same items in a different order are not equal, and a
            // null argument throws.
            if (oFilters.Count != EventsFilter.Count)
            {
                return false;
            }

            int i;

            for (i = 0; i < oFilters.Count; i++)
            {
                // Calls CompareTo on the argument's item with this instance's item. Any non-zero
                // result means the lists differ.
                if (oFilters[i].CompareTo(EventsFilter[i]) != 0)
                {
                    return false;
                }
            }

            return true;
        }
        #endregion

        #region IComparable

        public int CompareTo(object obj)
        {
            GAlarmEventFilter oGAlarmEventFilter = obj as GAlarmEventFilter;
            if (oGAlarmEventFilter == null)
            {
                // Returns only 0 (equal lists) or 1. It never returns a negative value, so it
                // tests equality and does not sort.
                return 1;
            }

            if (!oGAlarmEventFilter.IsEventsFilterEqual(m_oEventsFilter))
            {
                return 1;
            }

            // tout est egale
            return 0;
        }
        #endregion

        #region ICommonProperty
        public void SetValue(object newValue, string propertyName)
        {
            GAlarmEventFilter objectToCloneFrom = newValue as GAlarmEventFilter;
            if (objectToCloneFrom == null)
                return;

            // A null or empty property name copies the whole filter, just as "EventsFilter" does.
            // Any other name is ignored.
            if (propertyName == null || propertyName.Length == 0)
            {
                SetEventsFilter(objectToCloneFrom.EventsFilter);
                return;
            }

            switch (propertyName)
            {
                case "EventsFilter":
                    SetEventsFilter(objectToCloneFrom.EventsFilter);
                    break;
                default:
                    return;
            }
        }

        private bool m_bIsCommonPropertyEqual;
        [Browsable(false)]
        public virtual bool IsCommonPropertyEqual
        {
            get { return m_bIsCommonPropertyEqual; }
            set
            {
                // Raises a changed event only when the value actually changes.
                if (m_bIsCommonPropertyEqual == value)
                    return;

                m_bIsCommonPropertyEqual = value;
                _NotifyPropertyChanged("IsCommonPropertyEqual");
            }
        }
        #endregion

        #region IGraphicProperty
        public void CloneValidationEvents(object oTargetObject)
        {
            // Does nothing; no validation events are copied.
            return;
        }

        public bool Validate(string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
        {
            // Always passes and never adds anything to errors.
            return true; // no errors
        }

        #endregion

        #region Validation

        public void UpdateTooltip()
        {
            // Raises a change under the name "TooltipName" so that listeners bound to that name
            // read their value again.
            _NotifyPropertyChanged("TooltipName");
        }

        [Browsable(false)]
        public bool HasError { get { return false; } }
        #endregion
    }
}
