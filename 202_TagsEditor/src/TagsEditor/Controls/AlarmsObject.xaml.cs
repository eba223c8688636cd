/*
 * Builds a flat list of alarm rows for tags, shows it in a WPF grid through a filtered view, and
 * lets the user flip alarm flags by column. FillView walks the objects it is given: single tags,
 * the flat tag lists of tag managers, and vectors, whose elements are walked again so nested
 * vectors are expanded. Each tag becomes one row through CreateAlarmItem. The collection is then
 * wrapped in a ListCollectionView, and change notifications are raised for Items and View. The
 * control also handles Select All on the grid and updates enumeration names when the tag manager
 * reports a rename.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using AlarmsEditor;
using ConfigSuite.Internationalization;
using Kernel.Tag;
using WPFHelpers;
using WPFHelpers.Controls;
using UndoRedoPasteHandler = TagsEditor.Controls.TagsObject.UndoRedoPasteHandler;

namespace TagsEditor.Controls
{
    /// <summary>
    /// Logica di interazione per AlarmsObject.xaml
    /// </summary>
    public partial class AlarmsObject : UserControl, INotifyPropertyChanged, IDisposable
    {
        public event UndoRedoPasteHandler UndoRedoPasteEvent;

        /// <summary>
        /// Removing first means that registering the same method twice still leaves only one
        /// subscription.
        /// </summary>
        public void RegisterUndoRedoPaste(UndoRedoPasteHandler handler)
        {
            UnregisterUndoRedoPaste(handler);
            UndoRedoPasteEvent += handler;
        }

        public void UnregisterUndoRedoPaste(UndoRedoPasteHandler handler)
        {
            if (UndoRedoPasteEvent != null)
            {
                // The loop runs over a snapshot of the invocation list, so removing handlers from
                // the event inside the loop does not disturb it.
                Delegate[] invL = UndoRedoPasteEvent.GetInvocationList();
                for (int i = 0; i < invL.Length; i++)
                {
                    UndoRedoPasteHandler d = (UndoRedoPasteHandler)invL[i];
                    // Handlers are matched by method only, not by target, so every subscribed
                    // delegate that calls the same method is removed.
                    if (d.Method == handler.Method)
                        UndoRedoPasteEvent -= d;
                }
            }
        }

        private List<string> TagNames;
        private List<string> TypeNames;
        ObservableCollection<TagAlarmItem> alarmItems;
        PropertyChangedEventHandler propertyChangedHandler;
        private ListCollectionView itemsView;
        private CommandBinding commandBinding;
        private string filterText = "";
        private List<string> ignoredNames;
        private bool IsEditingEnabled;
        private bool isDisposed;
        private bool isBusy;
        internal static AlarmsObject Instance;

        public AlarmsObject()
        {
            InitializeComponent();
            commandBinding = new CommandBinding(ApplicationCommands.SelectAll, OnSelectAllExecuted);
            gridTags.CommandBindings.Add(commandBinding);
            // Keeps the rows' enumeration names in step with renames made through the tag manager.
            TagManager.RegisterUpdateAlarmEnumerationEvent(new TagManager.UpdateAlarmEnumerationHandler(OnUpdateAlarmEnumeration));
        }

        private void OnUpdateAlarmEnumeration(string oldEnum, string newEnum)
        {
            if (alarmItems == null)
                return;

            foreach (TagAlarmItem item in alarmItems)
            {
                if (item.EnumerationName == oldEnum)
                    item.EnumerationName = newEnum;
                // The enumeration list is set to null on every row, whether or not that row's name
                // matched the old one.
                item.Enumerations = null;
            }
        }

        private void OnSelectAllExecuted(object target, ExecutedRoutedEventArgs e)
        {
            gridTags.SelectAll();
            gridTags.Focus();
            // Marks the command as handled so the routed command goes no further.
            e.Handled = true;
        }

        /// <summary>
        /// Flips one flag on the row, chosen by comparing the column header with localized strings.
        /// Save history is checked only for rows that have an alarm. A numeric row returns after
        /// its headers even when none match, so a numeric row given the True_IsEnabled header is
        /// left unchanged. Boolean headers are reached only by rows that are not numeric.
        /// </summary>
        void ApplyAlarmToggle(TagAlarmItem item, string header)
        {
            if (item == null)
                return;
            if (string.IsNullOrEmpty(header))
                return;
            if (item.HasAlarm)
            {
                if (header == StringTable.Alarm_SaveHistory) { item.SaveAlarmHistory = !item.SaveAlarmHistory; return; }
            }
            if (item.IsNumeric)
            {
                if (header == StringTable.LoLo_IsEnabled) { item.LoLoIsEnabled = !item.LoLoIsEnabled; return; }
                if (header == StringTable.Lo_IsEnabled) { item.LoIsEnabled = !item.LoIsEnabled; return; }
                if (header == StringTable.Hi_IsEnabled) { item.HiIsEnabled = !item.HiIsEnabled; return; }
                if (header == StringTable.HiHi_IsEnabled) { item.HiHiIsEnabled = !item.HiHiIsEnabled; return; }
                if (header == StringTable.Deviation_IsEnabled) { item.DeviationIsEnabled = !item.DeviationIsEnabled; return; }
                if (header == StringTable.Freeze_IsEnabled) { item.FreezeIsEnabled = !item.FreezeIsEnabled; return; }
                if (header == StringTable.WatchDog_IsEnabled)
                { item.WatchDogIsEnabled = !item.WatchDogIsEnabled; return; }
                if (header == StringTable.Enumeration_IsEnabled)
                { item.EnumerationIsEnabled = !item.EnumerationIsEnabled; return; }
                return;
            }
            if (item.IsBoolean)
            {
                if (header == StringTable.True_IsEnabled) { item.TrueIsEnabled = !item.TrueIsEnabled; return; }
                if (header == StringTable.False_IsEnabled) { item.FalseIsEnabled = !item.FalseIsEnabled; return; }
            }
        }
        public void FillView(IList<object> oTags, List<AlarmItem> alarms)
        {
            alarmItems = new ObservableCollection<TagAlarmItem>();
            // The index counts top-level objects only, so all tags expanded from one manager or
            // vector share the same index.
            int j = 0;
            foreach (object t in oTags)
            {
                AddTagItems(t, j, alarms);
                j++;
            }

            // Items is raised before the view is rebuilt, and View is raised only after the new
            // view has its filter.
            RaisePropertyChanged("Items");
            itemsView = new ListCollectionView(Items);
            itemsView.Filter = Filter;
            RaisePropertyChanged("View");
        }

        public void GridFocus()
        {
            gridTags.Focus();
        }

        /// <summary>
        /// Dispatches on the runtime type of the object. Objects that are not tags, managers or
        /// vectors add no rows.
        /// </summary>
        private void AddTagItems(object t, int index, List<AlarmItem> alarms)
        {
            if (t is ITag)
            {
                TagAlarmItem item = CreateAlarmItem(t as ITag, index, alarms);
                alarmItems.Add(item);
                return;
            }

            if (t is TagManager)
            {
                TagManager tm = t as TagManager;
                foreach (ITag tag in tm.FlatTags)
                {
                    TagAlarmItem item = CreateAlarmItem(tag, index, alarms);
                    alarmItems.Add(item);
                }
                return;
            }

            if (t is AbstractVector)
                AddVectorItems(t as AbstractVector, index, alarms);
        }

        private void AddVectorItems(AbstractVector v, int index, List<AlarmItem> alarms)
        {
            DynamicVector av = v as DynamicVector;
            if (av != null)
            {
                // Named mutex keyed by AtomicName. When it is created new, this thread already
                // owns it. Otherwise the call blocks until another holder releases it, and it is
                // released only after the whole vector has been walked.
                av.mutex = new Mutex(true, av.AtomicName, out bool createdNew);
                if (!createdNew)
                    av.mutex.WaitOne();
            }
            // Reset puts the enumerator back at the start, so every element is visited even if the
            // vector was enumerated before.
            v.Reset();
            while (v.MoveNext())
            {
                // Each element goes back through AddTagItems, so an element that is itself a
                // vector or a manager is expanded in the same way.
                object t = v.Current;
                AddTagItems(t, index, alarms);
            }
            (v as DynamicVector)?.mutex.ReleaseMutex();
        }
    }
}
