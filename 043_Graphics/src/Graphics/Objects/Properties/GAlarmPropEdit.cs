/*
 * Holds the editable configuration of an alarm grid: data source, alarm type, initial column width
 * and an ordered list of column items. It raises PropertyChanging before and PropertyChanged after
 * edits. Changes inside the column collection and inside each column item are forwarded as
 * "ColumnsFields" notifications once SetNotificationChanges has wired the handlers. Setting Type
 * while CanErase is true retags every column, drops columns the new type does not list and
 * reorders the rest, bracketed by OnItemMoving and OnItemMoved. Clone, CompareTo and SetValue
 * copy, compare and merge whole configurations, and Dispose unhooks the handlers and releases the
 * column list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Windows;
using System.Collections.Specialized;
using ConfigSuite.ProjectSettings;
using WPFHelpers.Collections;
using Kernel;
using Kernel.Messages;
using ConfigSuite.Internationalization;
using Kernel.Helpers;
using Kernel.Logic;

namespace Graphics.Objects.Properties
{
    [DataContract(Name = "GAlarmPropEdit", Namespace = "Graphics.Objects.Properties")]
    public class GAlarmPropEdit : INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, IGraphicProperty, ICommonProperty, IDragDropProperty, IDisposable, Kernel.Helpers.ITooltip
    {

        #region MEMBERS

        [DataMember(Name = "AlarmType")]
        private GPropCombo m_eAlarmType = new GPropCombo();

        [DataMember(Name = "AlarmDates")]
        private GPropEditDateTime m_dtAlarmDates = new GPropEditDateTime();

        [DataMember(Name = "DataSource")]
        private string _dataSource = "";

        [DataMember(Name = "ColumnsFields")]
        private PHIObservableCollectionWpf<GAlarmPropItem> _columnsFields = new PHIObservableCollectionWpf<GAlarmPropItem>();


        /// <summary>
        /// The default of 50 applies to constructed objects; DataContract deserialization skips
        /// field initializers and fills the stored value instead.
        /// </summary>
        [DataMember(Name = "InitialColumnWidth")]
        private int _initialColumnsWidth = 50;

        /// <summary>
        /// Not a DataMember, so the alarm type is not persisted and starts at the enum default
        /// after construction or deserialization.
        /// </summary>
        private AlarmTypes m_eType;

        private int m_iSelectedTab = 0;

        /// <summary>
        /// Gates the column rebuild in the Type setter; the constructor sets it to true.
        /// </summary>
        private bool m_bCanErase;

        private bool m_bInUndoRedo;

        /// <summary>
        /// Set when the ColumnsFields setter replaces the list; the next InitialColumnsWidth change
        /// then skips its own Changing/Changed pair and clears the flag, so that change is reported
        /// only through the ColumnsFields notification already raised.
        /// </summary>
        private bool m_bAlreadySet;

        /// <summary>
        /// True means only PropertyChanged forwarding is attached to the collection and items;
        /// false also attaches the PropertyChanging forwarding. Set by SetNotificationChanges.
        /// </summary>
        private bool _bIsSubscribed;

        /// <summary>
        /// Until this is true, changing Type raises no PropertyChanged for "Type".
        /// </summary>
        private bool m_bIsLoaded;

        private GAlarmPropItem m_SelectedItem;

        private int m_iSelectedIndex;

        private bool m_bIsCommonPropertyEqual;
        #endregion MEMBERS
        #region GET SET

        [Browsable(false)]
        public string TooltipAlarmGridConfig
        {
            get
            {
                // Returns null when tooltips are disabled in project settings, and a null tooltip
                // shows nothing in WPF.
                if (ProjectSettingsHandler.ShowTooltip)
                    return StringTable.PropertyGrid_Config_GridConfig;

                return null;
            }
        }

        public bool IsLoaded
        {
            get
            {
                return m_bIsLoaded;
            }

            set
            {
                m_bIsLoaded = value;
            }
        }

        public bool CanErase
        {
            get
            {
                return m_bCanErase;
            }

            set
            {
                m_bCanErase = value;
            }
        }

        /// <summary>
        /// While true, the ColumnsFields and InitialColumnsWidth setters and SetColumnsFields skip
        /// PropertyChanging but still raise PropertyChanged.
        /// </summary>
        public bool InUndoRedo
        {
            get { return m_bInUndoRedo; }
            set { m_bInUndoRedo = value; }
        }

        public string DataSource
        {
            get { return _dataSource; }
            set
            {
                // Raises only PropertyChanged, never PropertyChanging, and only when the text
                // differs by ordinal comparison.
                if (_dataSource != value)
                {
                    _dataSource = value;
                    SetChanged("DataSource");
                }
            }
        }

        public int SelectedTab
        {
            get { return m_iSelectedTab; }
            // Stored without any notification.
            set
            {
                m_iSelectedTab = value;
            }
        }

        public AlarmTypes Type
        {
            get { return m_eType; }
            set
            {

                // Re-assigning the current type does nothing, so the column rebuild runs only on a
                // real change.
                if (m_eType.Equals(value))
                    return;

                m_eType = value;

                // When CanErase is false the type is stored without touching the columns.
                if (CanErase)
                {
                    PHIObservableCollectionWpf<GAlarmPropItem> collection = new PHIObservableCollectionWpf<GAlarmPropItem>();

                    List<string> fields = new List<string>();

                    // Unhooks the collection's PropertyChanging forwarding for the rebuild;
                    // SetColumnsFields raises one Changing for the whole replacement instead.
                    OnItemMoving();

                    // Every existing column is retagged with the new type. Its Path is recorded in
                    // the same order, so an index in fields is also the index in ColumnsFields.
                    foreach (GAlarmPropItem obj in ColumnsFields)
                    {
                        obj.Type = m_eType;
                        fields.Add(obj.Path);
                    }

                    // These items are only probes whose Path is looked up in fields; none of them
                    // is added to the collection.
                    GAlarmPropItem oTagName = new GAlarmPropItem(DISPLAY_TAGNAME, m_eType);
                    GAlarmPropItem oTagDescription = new GAlarmPropItem(DISPLAY_TAGDESCRIPTION, m_eType);
                    GAlarmPropItem oTagValue = new GAlarmPropItem(DISPLAY_TAGVALUE, m_eType);
                    GAlarmPropItem oPriority = new GAlarmPropItem(DISPLAY_PRIORITY, m_eType);
                    GAlarmPropItem oMessage = new GAlarmPropItem(DISPLAY_MESSAGE, m_eType);
                    GAlarmPropItem oStartTime = new GAlarmPropItem(DISPLAY_STARTTIME, m_eType);
                    GAlarmPropItem oReturnTime = new GAlarmPropItem(DISPLAY_RETURNTIME, m_eType);
                    GAlarmPropItem oAckTime = new GAlarmPropItem(DISPLAY_ACKTIME, m_eType);
                    GAlarmPropItem oAlarmType = new GAlarmPropItem(DISPLAY_TYPE, m_eType);
                    GAlarmPropItem oGroup = new GAlarmPropItem(DISPLAY_GROUP, m_eType);
                    GAlarmPropItem oEventTime = new GAlarmPropItem(DISPLAY_EVENTTIME, m_eType);
                    GAlarmPropItem oCommentary = new GAlarmPropItem(DISPLAY_COMMENTARY, m_eType);

                    // Group, Priority and Message are kept for every type and are appended first,
                    // in that fixed order.
                    int iField = -1;

                    if (fields.Contains(oGroup.Path))
                    {
                        iField = fields.IndexOf(oGroup.Path);

                        collection.Add(ColumnsFields[iField]);
                    }

                    if (fields.Contains(oPriority.Path))
                    {
                        iField = fields.IndexOf(oPriority.Path);

                        collection.Add(ColumnsFields[iField]);
                    }

                    if (fields.Contains(oMessage.Path))
                    {
                        iField = fields.IndexOf(oMessage.Path);

                        collection.Add(ColumnsFields[iField]);
                    }

                    // Matching is on the enum's text name. History and Online keep the ack time,
                    // tag name, description and value, start, return, type and commentary columns
                    // but not event time. Event keeps only event time. EventAndHistory keeps all
                    // of them. Any other type ends with only Group, Priority and Message.
                    switch (m_eType.ToString())
                    {
                        case "History":
                        case "Online":

                            if (fields.Contains(oAckTime.Path))
                            {
                                iField = fields.IndexOf(oAckTime.Path);

                                // Each kept column goes to its old index clamped to the current
                                // count. Example: fields [TAGNAME, MESSAGE, STARTTIME] switching
                                // to Online starts with [MESSAGE]; TAGNAME (index 0) goes to 0,
                                // giving [TAGNAME, MESSAGE]; STARTTIME (index 2) equals the count
                                // 2 and is appended, giving [TAGNAME, MESSAGE, STARTTIME].
                                collection.Insert(iField > collection.Count ? collection.Count : iField, ColumnsFields[iField]);
                            }

                            if (fields.Contains(oTagName.Path))
                            {
                                iField = fields.IndexOf(oTagName.Path);

                                collection.Insert(iField > collection.Count ? collection.Count : iField, ColumnsFields[iField]);
                            }

                            if (fields.Contains(oTagDescription.Path))
                            {
                                iField = fields.IndexOf(oTagDescription.Path);

                                collection.Insert(iField > collection.Count ? collection.Count : iField, ColumnsFields[iField]);
                            }

                            if (fields.Contains(oTagValue.Path))
                            {
                                iField = fields.IndexOf(oTagValue.Path);

                                collection.Insert(iField > collection.Count ? collection.Count : iField, ColumnsFields[iField]);
                            }

                            if (fields.Contains(oStartTime.Path))
                            {
                                iField = fields.IndexOf(oStartTime.Path);

                                collection.Insert(iField > collection.Count ? collection.Count : iField, ColumnsFields[iField]);
                            }

                            if (fields.Contains(oReturnTime.Path))
                            {
                                iField = fields.IndexOf(oReturnTime.Path);

                                collection.Insert(iField > collection.Count ? collection.Count : iField, ColumnsFields[iField]);
                            }

                            if (fields.Contains(oAlarmType.Path))
                            {
                                iField = fields.IndexOf(oAlarmType.Path);

                                collection.Insert(iField > collection.Count ? collection.Count : iField, ColumnsFields[iField]);
                            }

                            if (fields.Contains(oCommentary.Path))
                            {
                                iField = fields.IndexOf(oCommentary.Path);

                                collection.Insert(iField > collection.Count ? collection.Count : iField, ColumnsFields[iField]);
                            }
                            break;

                        // With the same fields [TAGNAME, MESSAGE, STARTTIME], switching to Event
                        // leaves only [MESSAGE], because the tag and start columns are not listed
                        // for this type.
                        case "Event":

                            if (fields.Contains(oEventTime.Path))
                            {
                                iField = fields.IndexOf(oEventTime.Path);

                                collection.Insert(iField > collection.Count ? collection.Count : iField, ColumnsFields[iField]);
                            }
                            break;

                        case "EventAndHistory":

                            if (fields.Contains(oTagName.Path))
                            {
                                iField = fields.IndexOf(oTagName.Path);

                                collection.Insert(iField > collection.Count ? collection.Count : iField, ColumnsFields[iField]);
                            }

                            if (fields.Contains(oTagDescription.Path))
                            {
                                iField = fields.IndexOf(oTagDescription.Path);

                                collection.Insert(iField > collection.Count ? collection.Count : iField, ColumnsFields[iField]);
                            }

                            if (fields.Contains(oTagValue.Path))
                            {
                                iField = fields.IndexOf(oTagValue.Path);

                                collection.Insert(iField > collection.Count ? collection.Count : iField, ColumnsFields[iField]);
                            }

                            if (fields.Contains(oStartTime.Path))
                            {
                                iField = fields.IndexOf(oStartTime.Path);

                                collection.Insert(iField > collection.Count ? collection.Count : iField, ColumnsFields[iField]);
                            }

                            if (fields.Contains(oReturnTime.Path))
                            {
                                iField = fields.IndexOf(oReturnTime.Path);

                                collection.Insert(iField > collection.Count ? collection.Count : iField, ColumnsFields[iField]);
                            }

                            if (fields.Contains(oEventTime.Path))
                            {
                                iField = fields.IndexOf(oEventTime.Path);

                                collection.Insert(iField > collection.Count ? collection.Count : iField, ColumnsFields[iField]);
                            }

                            if (fields.Contains(oAckTime.Path))
                            {
                                iField = fields.IndexOf(oAckTime.Path);

                                collection.Insert(iField > collection.Count ? collection.Count : iField, ColumnsFields[iField]);
                            }

                            if (fields.Contains(oAlarmType.Path))
                            {
                                iField = fields.IndexOf(oAlarmType.Path);

                                collection.Insert(iField > collection.Count ? collection.Count : iField, ColumnsFields[iField]);
                            }

                            if (fields.Contains(oCommentary.Path))
                            {
                                iField = fields.IndexOf(oCommentary.Path);

                                collection.Insert(iField > collection.Count ? collection.Count : iField, ColumnsFields[iField]);
                            }
                            break;
                    }

                    // Re-registers collection-changed forwarding on the current collection before
                    // its contents are swapped.
                    ColumnsFields.RegisterOnCollectionChanged(_columnsFields_CollectionChanged);

                    // Copies the rebuilt list into the existing collection and hooks each item.
                    // This does nothing if the list equals the current one item by item.
                    SetColumnsFields(collection);

                    // Restores the PropertyChanging forwarding removed by OnItemMoving and raises
                    // ItemMoved.
                    OnItemMoved();
                }

                if (m_bIsLoaded)
                    SetChanged("Type");
            }
        }
        public List<string> Alignment
        {
            get
            {
                // A new list is built on each read from the localized strings. The Contains checks
                // drop an entry whose translation equals an earlier one, so the list can hold
                // fewer than three items.
                List<string> lAllign = new List<string>();

                string sAlignLeft = StringTable.AlignLeft;

                if (!lAllign.Contains(sAlignLeft))
                {
                    lAllign.Add(sAlignLeft);
                }

                string sAlignRight = StringTable.AlignRight;

                if (!lAllign.Contains(sAlignRight))
                {
                    lAllign.Add(sAlignRight);
                }

                string sAlignCenter = StringTable.AlignCenter;

                if (!lAllign.Contains(sAlignCenter))
                {
                    lAllign.Add(sAlignCenter);
                }

                return lAllign;
            }
        }

        public GAlarmPropItem SelectedItem
        {
            get { return m_SelectedItem; }
            set
            {
                // When nothing is selected yet, any assignment, even null, is accepted and
                // notified; otherwise the item's CompareTo decides whether the value is new.
                // GroupBoxVisibility is notified too because it is derived from SelectedItem.
                if (m_SelectedItem == null || m_SelectedItem.CompareTo(value) != 0)
                {
                    m_SelectedItem = value;

                    SetChanged("SelectedItem");

                    SetChanged("GroupBoxVisibility");
                }
            }
        }

        public int SelectedIndex
        {
            get { return m_iSelectedIndex; }
            set
            {
                if (m_iSelectedIndex == value) return;

                m_iSelectedIndex = value;

                SetChanged("SelectedIndex");
            }
        }

        public bool AllowColumnConfig
        {
            get
            {
                // An empty column list leaves nothing to configure.
                if (ColumnsFields.Count == 0)
                    return false;

                return true;
            }
        }

        public Visibility GroupBoxVisibility
        {
            get
            {
                if (this.SelectedItem != null)
                    return Visibility.Visible;
                // Hidden rather than Collapsed, so the group box keeps its layout space.
                return Visibility.Hidden;
            }
        }

        public PHIObservableCollectionWpf<GAlarmPropItem> ColumnsFields
        {
            get
            {
                return _columnsFields;
            }
            set
            {

                // The new list replaces the reference as it is, and no item handlers are wired
                // here. SetColumnsFields instead copies into the existing collection and hooks
                // each item.
                if (!IsColumnsFieldsEqual(value))
                {
                    if (!InUndoRedo)
                        SetChanging("ColumnsFields");

                    _columnsFields = value;

                    SetChanged("ColumnsFields");

                    m_bAlreadySet = true;
                }
            }
        }

        public int InitialColumnsWidth
        {
            get { return _initialColumnsWidth; }
            set
            {
                if (_initialColumnsWidth == value)
                    return;

                // Both notifications are skipped for a change that directly follows a
                // ColumnsFields replacement, and the flag is consumed by that one change.
                if (!InUndoRedo && !m_bAlreadySet)
                    SetChanging("InitialColumnsWidth");

                _initialColumnsWidth = value;

                if (!m_bAlreadySet)
                    SetChanged("InitialColumnsWidth");
                else
                    m_bAlreadySet = false;
            }
        }

        #endregion GET SET

        #region CONSTRUCT

        public GAlarmPropEdit()
        {
            m_bCanErase = true;
            // DataContractSerializer does not run this constructor, so deserialized instances
            // start with CanErase and IsCommonPropertyEqual false and have no forwarding until
            // SetNotificationChanges is called.
            m_bIsCommonPropertyEqual = true;

            //NOTIFICATION CHANGING
            SetNotificationChanges(false);
        }

        #endregion CONSTRUCT

        #region NOTIFICATION METHODS

        /// <summary>
        /// Wires forwarding from the current collection and each current item into this object's
        /// notifications. With subscribed false, both changing and changed forwarding are attached;
        /// with true, only changed. Items added later are hooked in
        /// _columnsFields_CollectionChanged or SetColumnsFields.
        /// </summary>
        public void SetNotificationChanges(bool subscribed)
        {
            _bIsSubscribed = subscribed;

            if (!_bIsSubscribed)
                _columnsFields.RegisterOnPropertyChanging(_columnsFields_CollectionChanging);

            _columnsFields.RegisterOnCollectionChanged(_columnsFields_CollectionChanged);

            foreach (GAlarmPropItem Field in _columnsFields)
            {
                Field.RegisterOnPropertyChanged(oFiels_PropertyChanged);
                if (!_bIsSubscribed)
                    Field.RegisterOnPropertyChanging(oFiels_PropertyChanging);
            }
        }

        /// <summary>
        /// Any property change on a column item is reported as a change of the whole ColumnsFields
        /// property.
        /// </summary>
        private void oFiels_PropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            SetChanging("ColumnsFields");
        }

        private void oFiels_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SetChanged("ColumnsFields");
        }

        private void _columnsFields_CollectionChanging(object sender, PropertyChangingEventArgs e)
        {
            SetChanging("ColumnsFields");
        }

        /// <summary>
        /// Every collection action, including add, remove, move, replace and reset, is reported as
        /// a ColumnsFields change. For Add, only the first new item receives the item-level
        /// handlers.
        /// </summary>
        private void _columnsFields_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            SetChanged("ColumnsFields");

            if (e.Action != NotifyCollectionChangedAction.Add) return;

            GAlarmPropItem oField = e.NewItems.Count > 0 ? e.NewItems[0] as GAlarmPropItem : null;

            if (oField != null)
            {
                oField.RegisterOnPropertyChanged(oFiels_PropertyChanged);

                if (!_bIsSubscribed)
                    oField.RegisterOnPropertyChanging(oFiels_PropertyChanging);
            }
        }

        #endregion NOTIFICATION METHODS

        #region LOCAL METHODS

        /// <summary>
        /// Copies the given items into the existing collection, so bindings and handlers on that
        /// instance stay attached, then hooks each item. It raises one Changing (skipped during
        /// undo/redo) and one Changed around the whole copy.
        /// </summary>
        public void SetColumnsFields(PHIObservableCollectionWpf<GAlarmPropItem> collection)
        {
            if (IsColumnsFieldsEqual(collection))
                return;

            // The selection is captured before the copy and written back after it; the
            // SelectedIndex setter raises nothing unless the index changed in between.
            int iLastSelected = SelectedIndex;

            if (!InUndoRedo)
                SetChanging("ColumnsFields");

            this.ColumnsFields.SetCollection(collection);

            foreach (GAlarmPropItem oField in _columnsFields)
            {
                oField.RegisterOnPropertyChanged(oFiels_PropertyChanged);
                if (!_bIsSubscribed)
                    oField.RegisterOnPropertyChanging(oFiels_PropertyChanging);
            }

            SetChanged("ColumnsFields");

            SelectedIndex = iLastSelected;
        }

        /// <summary>
        /// Compares by position: counts must match, and each pair at the same index must compare 0
        /// with CompareTo, so the same items in another order count as different. Two empty lists
        /// are equal, and a null argument throws.
        /// </summary>
        public bool IsColumnsFieldsEqual(PHIObservableCollectionWpf<GAlarmPropItem> oFiels)
        {

            if (oFiels.Count != ColumnsFields.Count)
                return false;

            for (int i = 0; i < oFiels.Count; i++)
            {
                if (oFiels[i].CompareTo(ColumnsFields[i]) != 0)
                    return false;
            }

            return true;
        }

        #endregion LOCAL METHODS

        #region Is Visible.

        private Visibility m_oIsVisible;
        public Visibility IsVisible
        {
            get { return m_oIsVisible; }
            set
            {
                // Raises PropertyChanged on every assignment, even of the same value.
                m_oIsVisible = value;

                SetChanged("IsVisible");
            }
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void SetChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Does nothing while LogicalCompiler.ValidatingApplication is true. Otherwise any handler
        /// with the same method is removed before adding, so repeated registration leaves one copy.
        /// The match is by method only, so a same-method handler bound to another target is
        /// replaced too.
        /// </summary>
        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (LogicalCompiler.ValidatingApplication)
            {
                return;
            }

            if (PropertyChanged == null)
            {
                PropertyChanged += handler;
                return;
            }

            Delegate[] invocationList = PropertyChanged.GetInvocationList();

            for (int i = 0; i < invocationList.Length; i++)
            {
                Delegate @delegate = invocationList[i];

                if (@delegate.Method == handler.Method)
                {
                    PropertyChanged -= (PropertyChangedEventHandler)@delegate;
                }
            }

            PropertyChanged += handler;
        }

        /// <summary>
        /// Removes every handler whose method matches, whatever its target; unlike registration,
        /// this also runs during validation.
        /// </summary>
        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (PropertyChanged == null)
            {
                return;
            }

            Delegate[] invocationList = PropertyChanged.GetInvocationList();

            for (int i = 0; i < invocationList.Length; i++)
            {
                Delegate @delegate = invocationList[i];

                if (@delegate.Method == handler.Method)
                {
                    PropertyChanged -= (PropertyChangedEventHandler)@delegate;
                }
            }
        }

        #endregion

        #region INotifyPropertyChanging Members

        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Private, so only this class raises PropertyChanging, while SetChanged is protected and
        /// open to subclasses.
        /// </summary>
        private void SetChanging(string name)
        {
            if (PropertyChanging != null)
            {
                PropertyChanging(this, new PropertyChangingEventArgs(name));
            }
        }

        /// <summary>
        /// Uses the same validation guard and same-method replacement as RegisterOnPropertyChanged,
        /// applied to PropertyChanging handlers.
        /// </summary>
        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (LogicalCompiler.ValidatingApplication)
            {
                return;
            }

            if (PropertyChanging == null)
            {
                PropertyChanging += handler;
                return;
            }

            Delegate[] invocationList = PropertyChanging.GetInvocationList();

            Delegate d;

            for (int i = 0; i < invocationList.Length; i++)
            {

                d = invocationList[i];

                if (d.Method == handler.Method)
                {
                    PropertyChanging -= (PropertyChangingEventHandler)d;
                }
            }
            PropertyChanging += handler;
        }

        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (PropertyChanging == null)
            {
                return;
            }

            Delegate[] invocationList = PropertyChanging.GetInvocationList();

            Delegate d;

            for (int i = 0; i < invocationList.Length; i++)
            {

                d = invocationList[i];

                if (d.Method == handler.Method)
                {
                    PropertyChanging -= (PropertyChangingEventHandler)d;
                }
            }
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Activator.CreateInstance(GetType()) keeps the runtime type, so a subclass clones as
        /// itself and needs a public parameterless constructor. Only DataSource,
        /// InitialColumnsWidth, SelectedIndex and a clone of the column list are copied; Type and
        /// the flags keep the new instance's values.
        /// </summary>
        public object Clone()
        {
            object newClone = Activator.CreateInstance(GetType());

            ((GAlarmPropEdit)newClone).DataSource = this.DataSource;

            ((GAlarmPropEdit)newClone).InitialColumnsWidth = this.InitialColumnsWidth;

            ((GAlarmPropEdit)newClone).SelectedIndex = this.SelectedIndex;

            ((GAlarmPropEdit)newClone).ColumnsFields = (PHIObservableCollectionWpf<GAlarmPropItem>)ColumnsFields.Clone();

            return newClone;
        }

        #endregion

        #region IComparable Members

        /// <summary>
        /// This is an equality test, not an ordering. It returns 0 only when the columns (by
        /// position), width, DataSource and Type all match, and 1 in every other case, including a
        /// null argument or one of another type.
        /// </summary>
        public int CompareTo(object obj)
        {
            GAlarmPropEdit oGAlarm = obj as GAlarmPropEdit;

            if(oGAlarm == null)
                return 1;

            if (IsColumnsFieldsEqual(oGAlarm.ColumnsFields))
            {
                if (oGAlarm.InitialColumnsWidth == this.InitialColumnsWidth)
                {
                    if (oGAlarm.DataSource.Equals(this.DataSource))
                    {

                        if (oGAlarm.Type.Equals(this.Type))
                            return 0;
                    }
                }
            }
           

            return 1;

        }

        #endregion

        #region IGraphicProperty Members

        /// <summary>
        /// Copies one named property from another GAlarmPropEdit. A value of another type is
        /// ignored, as is any name not listed below.
        /// </summary>
        public void SetValue(object newValue, string propertyName)
        {
            GAlarmPropEdit oGAlarm = (newValue as GAlarmPropEdit);

            if (oGAlarm == null)
                return;

            switch (propertyName)
            {
                case "DataSource":
                    this.DataSource = oGAlarm.DataSource;
                    break;
                case "InitialColumnsWidth":
                    this.InitialColumnsWidth = oGAlarm.InitialColumnsWidth;
                    break;
                case "Type":
                    this.Type = oGAlarm.Type;
                    break;
                case "ColumnsFields":
                    {
                        this.SetColumnsFields(oGAlarm.ColumnsFields);
                        break;
                    }
                // IsVisible is deliberately not copied.
                case "IsVisible":
                {
                    break;
                }
                // SelectedIndex, an empty name or null copy all four settings. Type is set last,
                // so when it differs and CanErase is true its setter retags, filters and reorders
                // the columns just copied.
                case "SelectedIndex":
                case "":
                case null:
                    this.SetColumnsFields(oGAlarm.ColumnsFields);
                    this.InitialColumnsWidth = oGAlarm.InitialColumnsWidth;
                    this.DataSource = oGAlarm.DataSource;
                    this.Type = oGAlarm.Type;
                    break;
            }
        }

        #endregion

        #region CommonPropEdit only

        [Browsable(false)]
        public bool IsCommonPropertyEqual
        {
            get { return m_bIsCommonPropertyEqual; }
            set
            {
                // Notifies only when the value actually changes.
                if (m_bIsCommonPropertyEqual == value)
                    return;

                m_bIsCommonPropertyEqual = value;

                SetChanged("IsCommonPropertyEqual");
            }
        }

        public virtual void CloneValidationEvents(object oTargetObject)
        {

        }

        #endregion

        #region ICommonProperty Members

        [Browsable(false)]
        public bool HasError => false;

        /// <summary>
        /// Nothing here is validated: every text is accepted and no errors are added.
        /// </summary>
        public bool Validate(string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
        {
            return true;
        }

        #endregion

        #region ITooltip Members

        /// <summary>
        /// Raises a change for "TooltipName" so tooltip bindings re-read their text.
        /// </summary>
        public void UpdateTooltip()
        {
            SetChanged("TooltipName");
        }

        #endregion

        #region IDragDropProperty Members

        public bool IsMoving
        {
            get { return m_bIsMoving; }
            set
            {
                m_bIsMoving = value;
            }
        }

        bool m_bIsMoving;

        public event ItemMovingHandler ItemMoving;

        /// <summary>
        /// Removes the collection's PropertyChanging forwarding before raising ItemMoving.
        /// OnItemMoved puts it back, so the two calls must come in pairs.
        /// </summary>
        public void OnItemMoving()
        {
            ColumnsFields.UnregisterOnPropertyChanging(_columnsFields_CollectionChanging);

            if (ItemMoving != null)
            {
                ItemMoving(this);
            }
        }

        public event ItemMovingHandler ItemMoved;

        public void OnItemMoved()
        {
            // Re-attaches only when not in subscribed mode, matching what SetNotificationChanges
            // attached.
            if (!_bIsSubscribed)
            {
                ColumnsFields.RegisterOnPropertyChanging(_columnsFields_CollectionChanging);
            }

            if (ItemMoved != null)
            {
                ItemMoved(this);
            }
        }
        #endregion

        #region PANEL FIELD PROPERTY DEFINITIONS

        public const string DISPLAY_TAGNAME = @"TAGNAME";

        public const string DISPLAY_TAGDESCRIPTION = @"TAGDESCRIPTION";

        public const string DISPLAY_TAGVALUE = @"TAGVALUE";

        public const string DISPLAY_PRIORITY = @"PRIORITY";

        public const string DISPLAY_MESSAGE = @"MESSAGE";

        public const string DISPLAY_STARTTIME = @"STARTTIME";

        public const string DISPLAY_RETURNTIME = @"RETURNTIME";

        public const string DISPLAY_ACKTIME = @"ACKTIME";

        public const string DISPLAY_TYPE = @"TYPE";

        public const string DISPLAY_GROUP = @"GROUP";

        public const string DISPLAY_EVENTTIME = @"EVENTTIME";

        public const string DISPLAY_COMMENTARY = @"COMMENTARY";


        /// <summary>
        /// Built on first read and shared by all instances; each column constant maps to its
        /// localized display name. The names are read once, so later reads return the cached text.
        /// </summary>
        public static Dictionary<string, string> AlarmTypesPaths
        {
            get
            {
                if (m_lAlarmTypesPaths == null)
                {
                    m_lAlarmTypesPaths = new Dictionary<string, string>();
                    m_lAlarmTypesPaths.Add(DISPLAY_TAGNAME, StringTable.DisplayName_IAlarm_TagName);
                    m_lAlarmTypesPaths.Add(DISPLAY_TAGDESCRIPTION, StringTable.DisplayName_IAlarm_TagDescription);
                    m_lAlarmTypesPaths.Add(DISPLAY_TAGVALUE, StringTable.DisplayName_IAlarm_TagValue);
                    m_lAlarmTypesPaths.Add(DISPLAY_PRIORITY, StringTable.DisplayName_Priority);
                    m_lAlarmTypesPaths.Add(DISPLAY_MESSAGE, StringTable.DisplayName_Message);
                    m_lAlarmTypesPaths.Add(DISPLAY_STARTTIME, StringTable.DisplayName_IAlarm_StartTime);
                    m_lAlarmTypesPaths.Add(DISPLAY_RETURNTIME, StringTable.DisplayName_IAlarm_ReturnTime);
                    m_lAlarmTypesPaths.Add(DISPLAY_ACKTIME, StringTable.DisplayName_IAlarm_AckTime);
                    m_lAlarmTypesPaths.Add(DISPLAY_TYPE, StringTable.DisplayName_IAlarm_Type);
                    m_lAlarmTypesPaths.Add(DISPLAY_GROUP, StringTable.DisplayName_IAlarm_Group);
                    m_lAlarmTypesPaths.Add(DISPLAY_EVENTTIME, StringTable.DisplayName_IUserEvent_EventTime);
                    m_lAlarmTypesPaths.Add(DISPLAY_COMMENTARY, StringTable.DisplayName_IAlarm_Commentary);

                }
                    return m_lAlarmTypesPaths;
            }
        }
        #endregion

        #region IDisposable Members
        static Dictionary<string, string> m_lAlarmTypesPaths;
        bool m_bInGarbageCollect = false;
        public bool InGarbageCollect
        {
            get { return m_bInGarbageCollect; }
        }

        bool disposed;

        /// <summary>
        /// Follows the standard dispose pattern; the disposed flag makes repeated calls do nothing.
        /// </summary>
        public void Dispose()
        {

            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {

                if (disposing)
                {
                    // InGarbageCollect reads true while the teardown below runs, so code reacting
                    // to the removals can tell it is happening.
                    m_bInGarbageCollect = true;

                    if (_columnsFields != null)
                    {
                        _columnsFields.UnregisterOnCollectionChanged(_columnsFields_CollectionChanged);
                        _columnsFields.UnregisterOnPropertyChanging(_columnsFields_CollectionChanging);

                        // Handlers are removed from each item before its slot is cleared, so items
                        // stop reporting into this object. Afterwards ColumnsFields and DataSource
                        // are null, and the instance must not be used again.
                        for (int i = 0; i < _columnsFields.Count; i++)
                        {
                            _columnsFields[i].UnregisterOnPropertyChanging(oFiels_PropertyChanging);
                            _columnsFields[i].UnregisterOnPropertyChanged(oFiels_PropertyChanged);
                            _columnsFields[i] = null;
                        }

                        _columnsFields.Clear();
                        _columnsFields = null;
                    }

                    this._dataSource = null;

                    m_bInGarbageCollect = false;
                }

                disposed = true;
            }

        }
        #endregion
    }
}
