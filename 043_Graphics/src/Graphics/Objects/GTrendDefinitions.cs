/*
 * Keeps the serializable settings of a trend object: the grid positions of its trend, toolbar,
 * timestamp and pen areas, its start options, the SPC line settings, the initial time window and
 * two tag strings, the initial pens and a list of additional pen names. Each tracked setter raises
 * PropertyChanging before a change, unless InUndoRedo is set, and PropertyChanged after it. The
 * pen collection and every hooked pen forward their own changes as changes of InitialPens. Clone,
 * CopyDefinitions, SetValue, CompareTo and HasChanged copy or compare the settings member by
 * member, and Clone(object) builds a definition holding only the values two definitions share.
 * Serialization callbacks fill defaults after loading, and Dispose unhooks and releases the pens.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Graphics.Objects.Properties;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows;
using WPFHelpers.Collections;
using Trend = Graphics.Objects.Trend;

namespace Graphics.Objects
{
    /// <summary>
    /// Only fields marked DataMember are serialized. The notification flags, the selection, the
    /// line style list and the screen tag cache are left at their defaults after loading. The data
    /// contract serializer does not run the constructor, so OnDeserialized and the lazy
    /// LineStyleSource getter fill part of what the constructor sets. Within this class, pen hooks
    /// after loading come only from a call to SetNotificationChanges.
    /// </summary>
    [DataContract(Name = "GTrendDefinitions", Namespace = "Graphics.Objects")]
    public class GTrendDefinitions :  INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, Properties.IGraphicProperty, ICommonProperty, ITooltip
    {

        #region variaveis

        [DataMember(Name = "TrendGridIndex")]
        private int _trendGridIndex;
        [DataMember(Name = "PenAreaGridIndex")]
        private int _penAreaGridIndex;
        [DataMember(Name = "ToolbarGridIndex")]
        private int _toolbarGridIndex;
        [DataMember(Name = "TimestampAreaGridIndex")]
        private int _timestampAreaGridIndex;
        [DataMember(Name = "StartPaused")]
        private bool _startPaused;
        [DataMember(Name = "StartCursor")]
        private bool _startCursor;
        [DataMember(Name = "ShowPenArea")]
        private bool _showPenArea;
        [DataMember(Name = "ShowToolbar")]
        private bool _showToolbar;
        [DataMember(Name = "ShowTimestampArea")]
        private bool _showTimestampArea;
        [DataMember(Name = "ShowMultipleScales")]
        private bool _showMultipleScales;
        [DataMember(Name = "SpcThickness")]
        private double _spcThickness;
        [DataMember(Name = "SpcIndexLineStyle")]
        private int _SpcIndexLineStyle;
        [DataMember(Name = "InitialDuration")]
        private TimeSpan _initialDuration;
        [DataMember(Name = "TagInitialDate")]
        private string _tagInitialDate;
        [DataMember(Name = "TagEndDate")]
        private string _tagEndDate;
        [DataMember(Name = "InitialPens")]
        private PHIObservableCollectionWpf<Trend.Pena> _initialPens;
        [DataMember(Name = "AdditionalPens")]
        private List<String> _additionalPens;
        [DataMember(Name = "LimitAdditionalPens")]
        private bool _limitAdditionalPens;
        /// <summary>
        /// When true, SetNotificationChanges, SetInitialPens and IPensCollectionChanged skip
        /// attaching PropertyChanging handlers to the pens and their GPenColor, and
        /// SetNotificationChanges also skips the collection. PropertyChanged handlers are attached
        /// either way.
        /// </summary>
        private bool _notificationChangesIsSetted;
        /// <summary>
        /// While true, the tracked setters skip PropertyChanging but still raise PropertyChanged.
        /// The InUndoRedo setter copies the value to every current pen.
        /// </summary>
        private bool _inUndoRedo;
        private List<String> _lineStyleSource;
        /// <summary>
        /// Selection state for the pen editor. It is not serialized, and it is not compared, copied
        /// or cloned.
        /// </summary>
        private Trend.Pena _selectedItem;
        private int _selectedIndex;

        /// <summary>
        /// Provider of the screen's tag dictionary. ScreenTagDic calls it through the getScreenTag
        /// event on every read.
        /// </summary>
        public delegate DictionaryOfScreenTags ScreenTags();

        /// <summary>
        /// Holds the last dictionary returned by the provider, or the one assigned through
        /// ScreenTagDic when no provider is registered.
        /// </summary>
        private DictionaryOfScreenTags _dicTagsAndObject;

        /// <summary>
        /// Holds ShowMultipleScales as it was loaded, captured in OnDeserialized. Later changes to
        /// ShowMultipleScales leave it unchanged.
        /// </summary>
        private bool _initialShowMultipleScales;
        /// <summary>
        /// Starts true in the constructor and is changed only through IsCommonPropertyEqual.
        /// </summary>
        private bool _isCommonPropertyEqual;
        /// <summary>
        /// Makes Dispose run its release work once; later calls return at once.
        /// </summary>
        private bool disposed;
        #endregion

        #region propriedades

        #region TooltipName

        ///<summary>
        /// Trend tooltip get
        ///</summary>
        [Browsable(false)]
        public string TooltipTrend
        {
            get
            {
                // Returns null instead of the localized text when tooltips are switched off in the
                // project settings.
                if (!ProjectSettingsHandler.ShowTooltip)
                    return null;
                else
                    return StringTable.PropertyGrid_Config_TrendConfiguration;
            }
        }

        #endregion

        #region InUndoRedo
        ///<summary>
        /// InUndoRedo get/set
        ///</summary>
        public bool InUndoRedo
        {
            get { return _inUndoRedo; }
            set
            {
                // Only the flag changes here; no notification is raised. Every current pen gets
                // the same value, but pens added later keep their own flag until this is set
                // again.
                _inUndoRedo = value;
                foreach (var pena in InitialPens)
                    pena.InUndoRedo = _inUndoRedo;
            }
        }
        #endregion

        #region TrendGridIndex
        ///<summary>
        /// TrendGridIndex get/set
        ///</summary>
        public int TrendGridIndex
        {
            get { return _trendGridIndex; }
            set
            {
                // Assigning the current value does nothing, so no notification is raised.
                if (_trendGridIndex != value)
                {
                    // PropertyChanging is skipped while InUndoRedo is true, and the
                    // PropertyChanged below is raised in both cases. Every tracked setter in this
                    // class keeps this order: changing before the field is written, changed after
                    // it.
                    if (!InUndoRedo)
                        SetChanging("TrendGridIndex");

                    _trendGridIndex = value;
                    SetChanged("TrendGridIndex");
                }
            }
        }
        #endregion

        #region PenAreaGridIndex
        ///<summary>
        /// PenAreaGridIndex get/set
        ///</summary>
        public int PenAreaGridIndex
        {
            get { return _penAreaGridIndex; }
            set
            {
                if (_penAreaGridIndex != value)
                {
                    if (!InUndoRedo)
                        SetChanging("PenAreaGridIndex");

                    _penAreaGridIndex = value;
                    SetChanged("PenAreaGridIndex");
                }
            }
        }
        #endregion

        #region ToolbarGridIndex
        ///<summary>
        /// ToolbarGridIndex get/set
        ///</summary>
        public int ToolbarGridIndex
        {
            get { return _toolbarGridIndex; }
            set
            {
                if (_toolbarGridIndex != value)
                {
                    if (!InUndoRedo)
                        SetChanging("ToolbarGridIndex");

                    _toolbarGridIndex = value;
                    SetChanged("ToolbarGridIndex");
                }
            }
        }
        #endregion

        #region TimestampAreaGridIndex
        ///<summary>
        /// TimestampAreaGridIndex get/set
        ///</summary>
        public int TimestampAreaGridIndex
        {
            get { return _timestampAreaGridIndex; }
            set
            {
                if (_timestampAreaGridIndex != value)
                {
                    if (!InUndoRedo)
                        SetChanging("TimestampAreaGridIndex");

                    _timestampAreaGridIndex = value;
                    SetChanged("TimestampAreaGridIndex");
                }
            }
        }
        #endregion

        #region StartPaused
        ///<summary>
        /// StartPaused get/set
        ///</summary>
        public bool StartPaused
        {
            get { return _startPaused; }
            set
            {
                if (_startPaused != value)
                {
                    if (!InUndoRedo)
                        SetChanging("StartPaused");

                    _startPaused = value;
                    SetChanged("StartPaused");
                }
            }
        }
        #endregion

        #region StartCursor
        ///<summary>
        /// StartCursor get/set
        ///</summary>
        public bool StartCursor
        {
            get { return _startCursor; }
            set
            {
                if (_startCursor != value)
                {
                    if (!InUndoRedo)
                        SetChanging("StartCursor");

                    _startCursor = value;
                    SetChanged("StartCursor");
                }
            }
        }
        #endregion

        #region ShowPenArea
        ///<summary>
        /// ShowPenArea get/set
        ///</summary>
        public bool ShowPenArea
        {
            get { return _showPenArea; }
            set
            {
                if (_showPenArea != value)
                {
                    if (!InUndoRedo)
                        SetChanging("ShowPenArea");

                    _showPenArea = value;
                    SetChanged("ShowPenArea");
                }
            }
        }
        #endregion

        #region ShowToolbar
        ///<summary>
        /// ShowToolbar get/set
        ///</summary>
        public bool ShowToolbar
        {
            get { return _showToolbar; }
            set
            {
                if (_showToolbar != value)
                {
                    if (!InUndoRedo)
                        SetChanging("ShowToolbar");

                    _showToolbar = value;
                    SetChanged("ShowToolbar");
                }
            }
        }
        #endregion

        #region ShowTimestampArea
        ///<summary>
        /// ShowTimestampArea get/set
        ///</summary>
        public bool ShowTimestampArea
        {
            get { return _showTimestampArea; }
            set
            {
                if (_showTimestampArea != value)
                {
                    if (!InUndoRedo)
                        SetChanging("ShowTimestampArea");

                    _showTimestampArea = value;
                    SetChanged("ShowTimestampArea");
                }
            }
        }
        #endregion

        #region ShowMultipleScales
        /// <summary>
        /// ShowMultipleScales get/set
        /// </summary>
        public bool ShowMultipleScales
        {
            get { return _showMultipleScales; }
            set
            {
                // Changes here do not touch InitialShowMultipleScales, which keeps the value
                // loaded from data.
                if (_showMultipleScales != value)
                {
                    if (!InUndoRedo)
                        SetChanging("ShowMultipleScales");

                    _showMultipleScales = value;
                    SetChanged("ShowMultipleScales");
                }
            }
        }
        #endregion

        #region SpcThickness
        /// <summary>
        /// SpcThickness get/set
        /// </summary>
        public double SpcThickness
        {
            get { return _spcThickness; }
            set
            {
                // The values are compared as exact doubles, so any difference, however small,
                // counts as a change. A value of 0 loaded from data is turned into 1 by
                // OnDeserialized.
                if (_spcThickness != value)
                {
                    if (!InUndoRedo)
                        SetChanging("SpcThickness");

                    _spcThickness = value;
                    SetChanged("SpcThickness");
                }
            }
        }
        #endregion

        #region SpcIndexLineStyle
        /// <summary>
        /// TrendWindow SPC Index Line Type
        /// </summary>
        public int SpcIndexLineStyle
        {
            get { return _SpcIndexLineStyle; }
            set
            {
                // The value is stored as given; the setter does no range check.
                if (_SpcIndexLineStyle != value)
                {
                    if (!InUndoRedo)
                        SetChanging("SpcIndexLineStyle");
                    _SpcIndexLineStyle = value;
                    SetChanged("SpcIndexLineStyle");
                }
            }
        }

        #endregion

        #region LineStyleSource

        public List<String> LineStyleSource
        {
            // Rebuilt with the five default entries whenever the field is null. This happens after
            // deserialization, because the field is not a DataMember and the constructor is not
            // run, and after Dispose.
            get { return _lineStyleSource ?? (_lineStyleSource = new List<string>() { "___", "- -", "_.", "_..", "..." }); }
            set
            {
                // There is no equality check and no PropertyChanging, so every assignment raises
                // PropertyChanged.
                _lineStyleSource = value;
                SetChanged("LineStyleSource");
            }
        }

        #endregion

        #region InitialDuration
        ///<summary>
        /// InitialDuration get/set
        ///</summary>
        public TimeSpan InitialDuration
        {
            get { return _initialDuration; }
            set
            {
                // TimeSpan compares by ticks, so a 30-second value and a 30000-millisecond value
                // are equal and raise nothing.
                if (_initialDuration != value)
                {
                    if (!InUndoRedo)
                        SetChanging("InitialDuration");

                    _initialDuration = value;
                    SetChanged("InitialDuration");
                }
            }
        }
        #endregion

        #region TagInitialDate
        ///<summary>
        /// TagInitialDate get/set
        ///</summary>
        public string TagInitialDate
        {
            get { return _tagInitialDate; }
            set
            {
                // Strings are compared by value, so assigning an equal string that is a different
                // instance does nothing.
                if (_tagInitialDate != value)
                {
                    if (!InUndoRedo)
                        SetChanging("TagInitialDate");

                    // Only values starting with '@' are checked as tags. A null value is stored
                    // without the check.
                    if (value != null && value.StartsWith('@'.ToString()))
                        ValidationHelper.ValidateTag(value);

                    _tagInitialDate = value;
                    SetChanged("TagInitialDate");
                }
            }
        }
        #endregion

        #region TagEndDate
        ///<summary>
        /// TagEndDate get/set
        ///</summary>
        public string TagEndDate
        {
            get { return _tagEndDate; }
            set
            {
                if (_tagEndDate != value)
                {
                    if (!InUndoRedo)
                        SetChanging("TagEndDate");

                    if (value != null && value.StartsWith('@'.ToString()))
                        ValidationHelper.ValidateTag(value);

                    _tagEndDate = value;
                    SetChanged("TagEndDate");
                }
            }
        }
        #endregion

        #region SelectedItem
        /// <summary>
        /// SelectedItem get/set
        /// </summary>
        public Trend.Pena SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                // While nothing is selected, every assignment, even of null, is stored and raises
                // notifications. Once a pen is selected, a new value is stored only if CompareTo
                // reports a difference. GroupBoxVisibility is raised as well because it is derived
                // from SelectedItem.
                if (_selectedItem == null || _selectedItem.CompareTo(value) != 0)
                {
                    _selectedItem = value;
                    SetChanged("SelectedItem");
                    SetChanged("GroupBoxVisibility");
                }
            }

        }
        #endregion

        #region AllowColumnConfig
        public bool AllowColumnConfig
        {
            get
            {
                // True when at least one initial pen exists. IPensCollectionChanged raises a
                // change for this property whenever the collection changes.
                if (InitialPens.Count > 0)
                    return true;
                return false;
            }
        }
        #endregion

        #region SelectedIndex
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                // Not tracked like the settings: no PropertyChanging is raised. SetInitialPens
                // saves this value and writes it back around reloading the pens.
                if (_selectedIndex != value)
                {
                    _selectedIndex = value;
                    SetChanged("SelectedIndex");
                }
            }
        }

        #endregion

        #region GroupBoxVisibility
        public Visibility GroupBoxVisibility
        {
            get
            {
                // Computed on each read and has no field, which is why the SelectedItem setter
                // raises its change.
                return (SelectedItem != null) ? Visibility.Visible : Visibility.Collapsed;
            }

        }
        #endregion

        #region InitialPens
        ///<summary>
        /// InitialPens get/set
        ///</summary>
        public PHIObservableCollectionWpf<Trend.Pena> InitialPens
        {
            get { return _initialPens; }
            set
            {
                // The pens are compared by position first, so assigning an equal collection does
                // nothing. The _initialPens instance is never replaced here; the given pens go to
                // SetCollection on the existing collection, which keeps the hooks already
                // registered on it.
                if(!IsInitialPensEquals(value))
                {
                    if (!InUndoRedo)
                        SetChanging("InitialPens");
                    SetInitialPens(value);
                }
            }
        }
        #endregion

        #region AdditionalPens
        ///<summary>
        /// AdditionalPens get/set
        ///</summary>
        public List<String> AdditionalPens
        {
            get { return _additionalPens; }
            set
            {
                // There is no equality check, so each assignment raises both notifications, with
                // changing raised only outside undo and redo. The list is stored by reference, not
                // copied.
                if (!InUndoRedo)
                    SetChanging("AdditionalPens");
                _additionalPens = value;
                SetChanged("AdditionalPens");
            }
        }
        #endregion

        /// <summary>The page's trend loads its time picker with the timestamp area.</summary>
        [System.ComponentModel.Browsable(false)]
        public bool ShowTimePicker => ShowTimestampArea;

        /// <summary>The page's trend loads its colour picker with the pen area (pen colours).</summary>
        [System.ComponentModel.Browsable(false)]
        public bool ShowColorPicker => ShowPenArea;

        /// <summary>How many pens the operator may add while additional pens are limited: the listed ones.</summary>
        [System.ComponentModel.Browsable(false)]
        public int MaxNumberAdditionalPens => AdditionalPens?.Count ?? 0;

        #region LimitAdditionalPens
        ///<summary>
        /// LimitAdditionalPens get/set
        ///</summary>
        public bool LimitAdditionalPens
        {
            get { return _limitAdditionalPens; }
            set
            {
                // There is no equality check, so assigning the same value still raises both
                // notifications. SetAdditionalPens relies on this.
                if (!InUndoRedo)
                    SetChanging("LimitAdditionalPens");

                _limitAdditionalPens = value;
                SetChanged("LimitAdditionalPens");
            }
        }
        #endregion

        #region ScreenTagDic
        public DictionaryOfScreenTags ScreenTagDic
        {
            get
            {
                // With a provider registered, every read calls it and caches the result; with
                // several handlers, the event returns the value of the last one invoked. Without a
                // provider, the last cached or assigned dictionary is returned, which may be null.
                if (getScreenTag != null)
                    _dicTagsAndObject = getScreenTag();
                return _dicTagsAndObject;
            }
            set
            {
                _dicTagsAndObject = value;
            }
        }
        #endregion

        #region InitialShowMultipleScales
        public bool InitialShowMultipleScales
        {
            // Read-only and set only in OnDeserialized, so it stays false for an object built by
            // the constructor.
            get { return _initialShowMultipleScales; }
        }


        #endregion

        public List<String> CloneAdditionalPens()
        {
            // Returns a new list of the same strings, so later changes to the copy leave
            // AdditionalPens as it is.
            var pens = new List<string>();
            foreach (var item in AdditionalPens)
                pens.Add(item);
            return pens;
        }

        #endregion

        #region CTors
        public GTrendDefinitions()
        {
            // The defaults are a 30-second initial window, no pens, no additional pens and the
            // five line styles. SpcThickness stays 0 here; only OnDeserialized turns 0 into 1.
            _initialDuration = new TimeSpan(0, 0, 30);
            _initialPens = new PHIObservableCollectionWpf<Trend.Pena>();
            _additionalPens = new List<string>();
            _lineStyleSource = new List<string>() { "___", "- -", "_.", "_..", "..." };
            _isCommonPropertyEqual = true;
            // Hooks the empty pen collection with PropertyChanging forwarding, so pens added later
            // are hooked through IPensCollectionChanged.
            SetNotificationChanges(false);
        }
        #endregion

        #region ChangesHandler

        /// <summary>
        /// The flag is stored first because the later hooks in SetInitialPens and
        /// IPensCollectionChanged read it. Passing true leaves out all PropertyChanging forwarding
        /// from the collection and the pens, while PropertyChanged forwarding is always attached.
        /// </summary>
        public void SetNotificationChanges(bool subscribed)
        {
            _notificationChangesIsSetted = subscribed;

            if (!_notificationChangesIsSetted)
                _initialPens.RegisterOnPropertyChanging(IPens2PropertieChanging);
            _initialPens.RegisterOnCollectionChanged(IPensCollectionChanged);

            // Each existing pen and its GPenColor are hooked, so edits to a pen or its colour
            // reach listeners of this object as changes of InitialPens.
            foreach (var pena in InitialPens)
            {
                if (!_notificationChangesIsSetted)
                {
                    pena.RegisterOnPropertyChanging(IPenPropertiesChanging);
                    pena.GPenColor.RegisterOnPropertyChanging(IPenPropertiesChanging);
                }
                pena.RegisterOnPropertyChanged(IPenPropertiesChanged);
                pena.SetNotificationChanges();
                pena.GPenColor.RegisterOnPropertyChanged(IPenPropertiesChanged); //register on GPenColor change
            }

        }


        /// <summary>
        /// Forwards a pending change of the collection itself as a pending change of InitialPens.
        /// </summary>
        private void IPens2PropertieChanging(object sender, PropertyChangingEventArgs e)
        {
            SetChanging("InitialPens");
        }

        private void IPensCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Raised for every collection action, including remove, move and reset, before any new
            // pen is hooked.
            SetChanged("InitialPens");
            SetChanged("AllowColumnConfig");

            // Only additions lead to hooking a pen.
            if (e.Action != NotifyCollectionChangedAction.Add || e.NewItems.Count <= 0)
                return;

            // Only the first new item is hooked, so an Add that carries several pens at once hooks
            // just the first. Items that are not a Trend.Pena are ignored.
            var pena = e.NewItems[0] as Trend.Pena;
            if (pena == null)
                return;

            if (!_notificationChangesIsSetted)
            {
                pena.RegisterOnPropertyChanging(IPenPropertiesChanging);
                pena.GPenColor.RegisterOnPropertyChanging(IPenPropertiesChanging);
            }
            pena.RegisterOnPropertyChanged(IPenPropertiesChanged);
            pena.SetNotificationChanges();
            pena.GPenColor.RegisterOnPropertyChanged(IPenPropertiesChanged);
        }

        private void IPenPropertiesChanging(object o, PropertyChangingEventArgs e)
        {
            SetChanging("InitialPens");
        }

        /// <summary>
        /// Changes to the listed pen properties are not reported, and any other property name
        /// raises PropertyChanged for InitialPens. IPenPropertiesChanging has no such filter, so a
        /// change of a pen's Max raises PropertyChanging for InitialPens but no PropertyChanged.
        /// </summary>
        private void IPenPropertiesChanged(object o, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "Nro" &&
                 e.PropertyName != "Max" &&
                 e.PropertyName != "Min" &&
                 e.PropertyName != "CursorValue" &&
                 e.PropertyName != "ShowTagPicker" &&
                 e.PropertyName != "SelectedBrushDesc" &&
                 e.PropertyName != "ShowDynamic")
                SetChanged("InitialPens");
        }

        #endregion
       

        #region Cloning

        public bool IsInitialPensEquals(PHIObservableCollectionWpf<Trend.Pena> penas)
        {
            // Pens are compared by position with CompareTo, so the same pens in another order
            // count as different: [A, B] against [B, A] gives false at index 0. Two empty
            // collections are equal.
            if (InitialPens.Count != penas.Count)
                return false;
            for (int i = 0; i < penas.Count; i++)
            {
                if (InitialPens[i].CompareTo(penas[i]) != 0)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Set and copy the colection
        /// </summary>
        public void SetInitialPens(PHIObservableCollectionWpf<Trend.Pena> penas)
        {
            if(!IsInitialPensEquals(penas))
            {
                // The index is kept before the collection is reloaded and assigned back after the
                // pens are hooked, so SelectedIndex holds the same value afterwards.
                int selectedIndex = SelectedIndex;
                // When this is reached from the InitialPens setter outside undo and redo,
                // PropertyChanging for InitialPens has already been raised once and is raised
                // again here.
                if (!InUndoRedo)
                    SetChanging("InitialPens");
                InitialPens.SetCollection(penas);
                // Every pen now in the collection is hooked under the same rules as in
                // SetNotificationChanges.
                foreach (var pena in _initialPens)
                {
                    if (!_notificationChangesIsSetted)
                    {
                        pena.RegisterOnPropertyChanging(IPenPropertiesChanging);
                        pena.GPenColor.RegisterOnPropertyChanging(IPenPropertiesChanging);
                    }
                    pena.RegisterOnPropertyChanged(IPenPropertiesChanged);
                    pena.SetNotificationChanges();

                    pena.GPenColor.RegisterOnPropertyChanged(IPenPropertiesChanged); //register on GPenColor change
                }
                SelectedIndex = selectedIndex;
            }
            
        }
        /// <summary>
        /// Replace additional pens with new List
        /// </summary>
        public void SetAdditionalPens(List<String> pens)
        {
            // The existing list is edited in place, so any reference to AdditionalPens held
            // elsewhere sees the new entries. A null pens argument throws in the loop below.
            AdditionalPens.Clear();
            foreach (var pena in pens)
            {
                AdditionalPens.Add(pena);
            }

            SetChanged("AdditionalPens");
            // Toggling LimitAdditionalPens twice leaves its value as it was. Because its setter
            // has no equality check, this raises two PropertyChanging and PropertyChanged pairs
            // for that property.
            LimitAdditionalPens = !LimitAdditionalPens;
            LimitAdditionalPens = !LimitAdditionalPens;
        }

        /// <summary>
        /// Returns true on the first difference found. Pens are compared by position, so the same
        /// pens in another order count as changed. Additional pens are checked both ways, ignoring
        /// order. SpcThickness and SpcIndexLineStyle are not compared.
        /// </summary>
        public bool HasChanged(GTrendDefinitions def)
        {
            if (InitialDuration != def.InitialDuration) return true;
            // The pen count is compared first, so the index loop below never reads past the end of
            // def.InitialPens.
            if (InitialPens.Count != def.InitialPens.Count) return true;

            for (int i = 0; i < InitialPens.Count; i++)
            {
                if (InitialPens[i].HasChanged(def.InitialPens[i]))
                {
                    return true;
                }
            }

            if (PenAreaGridIndex != def.PenAreaGridIndex) return true;
            if (StartPaused != def.StartPaused) return true;
            if (StartCursor != def.StartCursor) return true;
            if (ShowPenArea != def.ShowPenArea) return true;
            if (ShowTimestampArea != def.ShowTimestampArea) return true;
            if (ShowMultipleScales != def.ShowMultipleScales) return true;
            if (ShowToolbar != def.ShowToolbar) return true;
            if (TimestampAreaGridIndex != def.TimestampAreaGridIndex) return true;
            if (ToolbarGridIndex != def.ToolbarGridIndex) return true;
            if (TrendGridIndex != def.TrendGridIndex) return true;
            if (TagInitialDate != def.TagInitialDate) return true;
            if (TagEndDate != def.TagEndDate) return true;
            if (LimitAdditionalPens != def.LimitAdditionalPens) return true;

            // Only membership is tested, so repeated entries are ignored: ["A", "A"] against ["A"]
            // counts as unchanged, while ["A"] against ["A", "B"] is a change.
            foreach (string newPen in AdditionalPens )
            {
                if (!def.AdditionalPens.Contains(newPen))
                {
                    return true;
                }
            }

            foreach (string oldPen in def.AdditionalPens)
            {
                if (!AdditionalPens.Contains(oldPen))
                {
                    return true;
                }
            }

            return false;
        }

        #endregion

        #region Notification

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises nothing when there are no subscribers.
        /// </summary>
        public void SetChanged(string prop)
        {
            if (this.PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        /// <summary>
        /// Returns without subscribing while the application is being validated. Otherwise any
        /// earlier handler with the same method is removed first, so registering twice leaves a
        /// single subscription.
        /// </summary>
        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (LogicalCompiler.ValidatingApplication)
                return;

            if (this.PropertyChanged != null)
                UnregisterOnPropertyChanged(handler);
            this.PropertyChanged += handler;
        }

        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (this.PropertyChanged != null)
            {
                Delegate[] delegates = this.PropertyChanged.GetInvocationList();
                for (int i = 0; i < delegates.Length; i++)
                {

                    Delegate dlgEntry = delegates[i];
                    // Handlers are matched by method only, not by target object, so a handler with
                    // the same method registered by another instance is removed as well.
                    if (dlgEntry.Method == handler.Method)
                        this.PropertyChanged -= dlgEntry as PropertyChangedEventHandler;
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        public void SetChanging(string prop)
        {
            if (this.PropertyChanging != null)
                PropertyChanging(this, new PropertyChangingEventArgs(prop));
        }

        /// <summary>
        /// Follows the same rules as RegisterOnPropertyChanged, for PropertyChanging.
        /// </summary>
        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (LogicalCompiler.ValidatingApplication)
                return;

            if (this.PropertyChanging != null)
                UnregisterOnPropertyChanging(handler);
            this.PropertyChanging += handler;
        }

        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (this.PropertyChanging != null)
            {
                Delegate[] delegates = this.PropertyChanging.GetInvocationList();
                for (int i = 0; i < delegates.Length; i++)
                {
                    Delegate dlgEntry = delegates[i];
                    if (dlgEntry.Method == handler.Method)
                        this.PropertyChanging -= dlgEntry as PropertyChangingEventHandler;
                }
            }
        }

        /// <summary>
        /// Multicast event that returns a value; ScreenTagDic invokes it and keeps what it returns.
        /// </summary>
        public event ScreenTags getScreenTag;

        /// <summary>
        /// Unlike the property notifications, this registration is not skipped during application
        /// validation. A handler with the same method is replaced rather than added twice.
        /// </summary>
        public void RegisterOnGetScreenTag(ScreenTags handler)
        {
            if (getScreenTag != null)
                UnregisterOnGetScreenTag(handler);
            getScreenTag += handler;
        }

        public void UnregisterOnGetScreenTag(ScreenTags handler)
        {
            if (getScreenTag != null)
            {
                Delegate[] delegates = this.getScreenTag.GetInvocationList();
                for (int i = 0; i < delegates.Length; i++)
                {

                    Delegate dlgEntry = delegates[i];
                    if (dlgEntry.Method == handler.Method)
                        this.getScreenTag -= dlgEntry as ScreenTags;
                }
            }
        }

        #endregion

        #region IGraphicProperties
        public void SetDefaultValues()
        {
            // The default grid indices are toolbar 0, trend 1, timestamp area 2 and pen area 3.
            // The values go through the setters, so each real change raises notifications. Pens,
            // additional pens, SpcThickness and SpcIndexLineStyle are left as they are.
            ToolbarGridIndex = 0;
            TrendGridIndex = 1;
            TimestampAreaGridIndex = 2;
            PenAreaGridIndex = 3;
            StartPaused = false;
            StartCursor = true;
            ShowPenArea = true;
            ShowTimestampArea = true;
            ShowToolbar = true;
            ShowMultipleScales = true;
            TagInitialDate = "";
            TagEndDate = "";
            LimitAdditionalPens = false;
            InitialDuration = new TimeSpan(0, 0, 30);
        }

        /// <summary>
        /// Clona todas as propriedades um IDefinition especifico para outro
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // The copy is a new instance with its own hooks. Its pens are the results of each
            // pen's Clone, and the additional pen list is copied, so editing the copy's list
            // leaves this object's list as it is.
            GTrendDefinitions def = new GTrendDefinitions();
            CopyDefinitions(def, this);
            return def;
        }

        /// <summary>
        /// Builds a definition holding only the values this object and obj share; a member that
        /// differs keeps the new instance's default. For example, TrendGridIndex 1 here and 2 in
        /// obj leaves 0, and InitialDuration 10 s against 20 s leaves 30 s. ToolbarGridIndex is not
        /// compared, so it stays 0.
        /// </summary>
        public object Clone(Object obj)
        {
            GTrendDefinitions def = (obj as GTrendDefinitions);
            GTrendDefinitions common = new GTrendDefinitions();
            List<String> tempAdditionalPens;

            if (this.TrendGridIndex == def.TrendGridIndex) common.TrendGridIndex = this.TrendGridIndex;
            if (this.PenAreaGridIndex == def.PenAreaGridIndex) common.PenAreaGridIndex = this.PenAreaGridIndex;
            if (this.TimestampAreaGridIndex == def.TimestampAreaGridIndex) common.TimestampAreaGridIndex = this.TimestampAreaGridIndex;
            if (this.StartPaused == def.StartPaused) common.StartPaused = this.StartPaused;
            if (this.StartCursor == def.StartCursor) common.StartCursor = this.StartCursor;
            if (this.ShowPenArea == def.ShowPenArea) common.ShowPenArea = this.ShowPenArea;
            if (this.ShowToolbar == def.ShowToolbar) common.ShowToolbar = this.ShowToolbar;
            if (this.ShowTimestampArea == def.ShowTimestampArea) common.ShowTimestampArea = this.ShowTimestampArea;
            if (this.ShowMultipleScales == def.ShowMultipleScales) common.ShowMultipleScales = this.ShowMultipleScales;
            if (this.SpcThickness == def.SpcThickness) common.SpcThickness = this.SpcThickness;
            if (this.SpcIndexLineStyle == def.SpcIndexLineStyle) common.SpcIndexLineStyle = this.SpcIndexLineStyle;
            if (this.InitialDuration == def.InitialDuration) common.InitialDuration = this.InitialDuration;
            if (this.TagInitialDate == def.TagInitialDate) common.TagInitialDate = this.TagInitialDate;
            if (this.TagEndDate == def.TagEndDate) common.TagEndDate = this.TagEndDate;
            // The pens are taken only when both collections match position by position.
            if (this.IsInitialPensEquals(def.InitialPens)) common.SetInitialPens(this.InitialPens);
            if (this.LimitAdditionalPens == def.LimitAdditionalPens) common.LimitAdditionalPens = this.LimitAdditionalPens;

            tempAdditionalPens = new List<string>();
            foreach (var item in this.AdditionalPens)
                tempAdditionalPens.Add(item);
            // The list is copied when every entry of this list appears in obj's list, and extra
            // entries in obj's list don't prevent it. Otherwise the common list stays empty.
            if (this.CompareAdditionalPens(def.AdditionalPens))
                common.AdditionalPens = tempAdditionalPens;

            return common;
        }

        /// <summary>
        /// Overwrites this object's settings with those of baseDefs and raises the usual
        /// notifications for each change.
        /// </summary>
        public void copyDefs(GTrendDefinitions baseDefs)
        {
            CopyDefinitions(this, baseDefs);
        }

        private void CopyDefinitions(GTrendDefinitions copy, GTrendDefinitions origin)
        {
            // All values go through the copy's setters, so the copy raises notifications for each
            // change, and its tag setters apply their '@' check.
            copy.InitialDuration = origin.InitialDuration;
            // The setter never replaces the copy's collection instance; a collection that differs
            // is handed to SetInitialPens. The Add calls below then go into the copy's own
            // collection, whose CollectionChanged hook raises changes of InitialPens and hooks
            // each cloned pen.
            copy.InitialPens = new PHIObservableCollectionWpf<Trend.Pena>();
            foreach (var pen in origin.InitialPens)
            {
                copy.InitialPens.Add(pen.Clone() as Trend.Pena);
            }

            List<String> tempAdditionalPens = new List<string>();
            foreach (var item in origin.AdditionalPens)
                tempAdditionalPens.Add(item);
            copy.AdditionalPens = tempAdditionalPens;

            copy.PenAreaGridIndex = origin.PenAreaGridIndex;
            copy.StartPaused = origin.StartPaused;
            copy.StartCursor = origin.StartCursor;
            copy.ShowPenArea = origin.ShowPenArea;
            copy.ShowTimestampArea = origin.ShowTimestampArea;
            copy.ShowMultipleScales = origin.ShowMultipleScales;
            copy.ShowToolbar = origin.ShowToolbar;
            copy.TagInitialDate = origin.TagInitialDate;
            copy.SpcThickness = origin.SpcThickness;
            copy.SpcIndexLineStyle = origin.SpcIndexLineStyle;
            copy.TagEndDate = origin.TagEndDate;
            copy.TimestampAreaGridIndex = origin.TimestampAreaGridIndex;
            copy.ToolbarGridIndex = origin.ToolbarGridIndex;
            copy.TrendGridIndex = origin.TrendGridIndex;
            copy.LimitAdditionalPens = origin.LimitAdditionalPens;
        }

        /// <summary>
        /// Returns 0 when the objects are equal, and 1 for any difference or for an argument that
        /// is not a GTrendDefinitions. It never returns a negative value, so it tells equality, not
        /// order. ShowMultipleScales, ToolbarGridIndex and the two SPC values are not compared.
        /// </summary>
        public int CompareTo(object obj)
        {
            GTrendDefinitions newdefs = obj as GTrendDefinitions;

            if (newdefs == null)
                return 1;

            if (newdefs.TrendGridIndex != TrendGridIndex) return 1;
            if (newdefs.PenAreaGridIndex != PenAreaGridIndex) return 1;
            if (newdefs.TimestampAreaGridIndex != TimestampAreaGridIndex) return 1;
            if (newdefs.ShowPenArea != ShowPenArea) return 1;
            if (newdefs.LimitAdditionalPens != LimitAdditionalPens) return 1;
            if (newdefs.StartPaused != StartPaused) return 1;
            if (newdefs.StartCursor != StartCursor) return 1;
            if (newdefs.ShowToolbar != ShowToolbar) return 1;
            if (newdefs.ShowTimestampArea != ShowTimestampArea) return 1;
            if (newdefs.TagInitialDate != TagInitialDate) return 1;
            if (newdefs.TagEndDate != TagEndDate) return 1;
            if (newdefs.InitialDuration != InitialDuration) return 1;
            if (!newdefs.IsInitialPensEquals(InitialPens)) return 1; //We need to see if all pens are the same
            // Checks that each of newdefs' additional pens appears in this list; entries that only
            // this list has are not detected.
            if (!newdefs.CompareAdditionalPens(AdditionalPens)) return 1;

            return 0;
        }

        /// <summary>
        /// One-way subset test that returns true when each entry here is in pensToCompare. This [A]
        /// against [A, B] gives true, [A, B] against [A] gives false, and an empty list here always
        /// gives true.
        /// </summary>
        public bool CompareAdditionalPens(List<String> pensToCompare)
        {
            foreach (String s in this.AdditionalPens)
                if (!pensToCompare.Contains(s))
                    return false;
            return true;
            
        }

        /// <summary>
        /// Copies one named setting from newValue, which must be a GTrendDefinitions; anything else
        /// is ignored. Values go through the setters, so notifications and the tag check apply.
        /// </summary>
        public void SetValue(object newValue, string propertyName)
        {
            GTrendDefinitions def = newValue as GTrendDefinitions;

            if (def == null)
                return;

            switch (propertyName)
            {
                case "InitialPens":
                    SetInitialPens(def.InitialPens);
                    return;
                case "AdditionalPens":
                    // The list of def is shared by reference, not copied.
                    AdditionalPens = def.AdditionalPens;
                    return;
                case "TrendGridIndex":
                    TrendGridIndex = def.TrendGridIndex;
                    return;
                case "PenAreaGridIndex":
                    PenAreaGridIndex = def.PenAreaGridIndex;
                    return;
                case "TimestampAreaGridIndex":
                    TimestampAreaGridIndex = def.TimestampAreaGridIndex;
                    return;
                case "ShowPenArea":
                    ShowPenArea = def.ShowPenArea;
                    return;
                case "ShowMultipleScales":
                    ShowMultipleScales = def.ShowMultipleScales;
                    return;
                case "ShowToolbar":
                    ShowToolbar = def.ShowToolbar;
                    return;
                case "ShowTimestampArea":
                    ShowTimestampArea = def.ShowTimestampArea;
                    return;
                case "TagInitialDate":
                    TagInitialDate = def.TagInitialDate;
                    return;
                case "TagEndDate":
                    TagEndDate = def.TagEndDate;
                    return;
                case "StartPaused":
                    StartPaused = def.StartPaused;
                    return;
                case "StartCursor":
                    StartCursor = def.StartCursor;
                    return;
                case "InitialDuration":
                    InitialDuration = def.InitialDuration;
                    return;
                case "LimitAdditionalPens":
                    LimitAdditionalPens = def.LimitAdditionalPens;
                    return;
                case "SpcThickness":
                    SpcThickness = def.SpcThickness;
                    return;
                case "SpcIndexLineStyle":
                    SpcIndexLineStyle = def.SpcIndexLineStyle;
                    return;
                default:
                    break;
            }

            // A name that matches no case does nothing; only a null or empty name falls through to
            // the block below.
            if (!String.IsNullOrEmpty(propertyName))
                return;

            // This block leaves out ToolbarGridIndex, AdditionalPens, LimitAdditionalPens and the
            // two SPC values. ToolbarGridIndex also has no case in the switch above.
            TrendGridIndex = def.TrendGridIndex;
            PenAreaGridIndex = def.PenAreaGridIndex;
            TimestampAreaGridIndex = def.TimestampAreaGridIndex;
            StartPaused = def.StartPaused;
            StartCursor = def.StartCursor;
            ShowPenArea = def.ShowPenArea;
            ShowToolbar = def.ShowToolbar;
            ShowTimestampArea = def.ShowTimestampArea;
            ShowMultipleScales = def.ShowMultipleScales;
            InitialDuration = def.InitialDuration;
            TagInitialDate = def.TagInitialDate;
            TagEndDate = def.TagEndDate;
            SetInitialPens(def.InitialPens);
        }


        /// <summary>
        /// Raises only PropertyChanged, and only when the value actually changes.
        /// </summary>
        [Browsable(false)]
        public bool IsCommonPropertyEqual { get { return _isCommonPropertyEqual; } set { if (_isCommonPropertyEqual != value) { _isCommonPropertyEqual = value;  SetChanged("IsCommonPropertyEqual"); } } }

        /// <summary>
        /// Does nothing here; a derived class can override it.
        /// </summary>
        public virtual void CloneValidationEvents(Object oTargetObject)
        {
        }

        #endregion

        #region Validation

        [Browsable(false)]
        public bool HasError
        {
            // True as soon as any initial pen reports an error; an empty collection gives false.
            get
            {
                foreach (var item in _initialPens)
                    if (item.HasError)
                        return true;

                return false;
            }
        }


        /// <summary>
        /// Before saving, the pens are validated again only when one of them already reports an
        /// error. Validate gets an empty text and a new message list.
        /// </summary>
        [OnSerializing]
        void OnSerializing(StreamingContext sc)
        {
            if (!HasError)
                return;

            List<MessageData> annotations = new List<MessageData>();
            Validate(String.Empty, ref annotations);
            annotations.Clear();
        }

        public virtual bool Validate(string text, ref List<MessageData> errors, 
            string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
        {
            bool isValid = true;
            // The non-short-circuit & makes every pen validate and add its messages, even after an
            // earlier pen fails. ScreenTagDic is read once per pen, so a registered provider is
            // called for each pen, and with no dictionary the pens get null.
            foreach (var item in _initialPens)
                isValid = isValid & item.Validate(ref errors, ScreenTagDic?.Dic, 
                    propertyName, objectName, fileName);

            return isValid;
        }

        #endregion

        
        #region Metodos que podem ser undone/redone

        /// <summary>
        /// Raises PropertyChanged with the name TooltipName and no PropertyChanging.
        /// </summary>
        public void UpdateTooltip()
        {
            SetChanged("TooltipName");
        }

        #endregion

        #region Deserialization / Serialization

        /// <summary>
        /// Called by the framework on deserialization
        /// </summary>
        /// <param name="sc">framework provided object</param>
        [OnDeserialized]
        void OnDeserialized(StreamingContext sc)
        {
            // A zero thickness, including one missing from the data, becomes 1.
            if (_spcThickness == 0)
                _spcThickness = 1d;

            // Loops such as those in HasChanged and CompareTo iterate this list, so a missing list
            // is replaced by an empty one.
            if (_additionalPens == null)
                _additionalPens = new List<string>();

            // Fields are written directly, so no notifications are raised during loading. The
            // loaded ShowMultipleScales is kept as InitialShowMultipleScales.
            _initialShowMultipleScales = ShowMultipleScales;
        }


        #endregion

        #region IDisposable Members

        /// <summary>
        /// Runs the release work with disposing set to true, then calls GC.SuppressFinalize.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Unhooks every handler this object attached to the collection, each pen and each pen's
        /// GPenColor, disposes the pens and drops both lists. After this, InitialPens returns null,
        /// so members that walk the pens, such as HasError, Validate or SetNotificationChanges, can
        /// no longer be used.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing)
            {
                if (_initialPens != null)
                {
                    _initialPens.UnregisterOnCollectionChanged(IPensCollectionChanged);
                    _initialPens.UnregisterOnPropertyChanging(IPens2PropertieChanging);

                    for (int i = 0; i < _initialPens.Count; i++)
                    {
                        if (_initialPens[i] != null)
                        {
                            if (_initialPens[i].GPenColor != null)
                            {
                                _initialPens[i].GPenColor.UnregisterOnPropertyChanged(IPenPropertiesChanged);
                                _initialPens[i].GPenColor.UnregisterOnPropertyChanging(IPenPropertiesChanging);
                            }

                            // Handlers are removed before the pen is disposed, so nothing the pen
                            // raises while disposing reaches this object.
                            _initialPens[i].UnregisterOnPropertyChanged(IPenPropertiesChanged);
                            _initialPens[i].UnregisterOnPropertyChanging(IPenPropertiesChanging);
                            _initialPens[i].Dispose();

                            _initialPens[i] = null;
                        }
                    }
                    _initialPens.Clear();
                    _initialPens = null;
                }

                if (_lineStyleSource != null)
                {
                    for (int i = 0; i < _lineStyleSource.Count; i++)
                        _lineStyleSource[i] = null;
                    _lineStyleSource.Clear();
                    _lineStyleSource = null;
                }
            }

            // Set even when disposing is false, so a later Dispose(true) does nothing.
            disposed = true;
        }

        #endregion
    }
}
