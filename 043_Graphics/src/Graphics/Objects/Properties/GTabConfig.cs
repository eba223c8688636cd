/*
 * Holds the column configuration of a tab as an observable list of GTabItem objects and relays
 * every change in that list, or in any item, as PropertyChanging/PropertyChanged notifications for
 * "ColumnsFields". SetNotificationChanges wires handlers onto the collection and its current
 * items, and the collection-changed handler wires items added later the same way. Changing
 * notifications feed undo/redo and can be switched off for a whole drag move by calling
 * OnItemMoving before the move and OnItemMoved after it. Equality, cloning and SetValue all
 * compare or copy only the column list, so selection, owner and handlers are not part of the
 * compared state.
 */
using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Runtime.Serialization;
using WPFHelpers.Collections;
using System.Windows;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Logic;

namespace Graphics.Objects.Properties
{
    [DataContract(Name = "GTabConfig", Namespace = "Graphics.Objects.Properties")]
    public class GTabConfig : INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, IGraphicProperty, ICommonProperty, IDragDropProperty, IDisposable, ITooltip
    {
        /// <summary>
        /// Only this list is serialized, so it is all a deserialized instance carries over;
        /// selection, owner and subscribed handlers are not.
        /// </summary>
        [DataMember(Name = "ColumnsFields")]
        private PHIObservableCollectionWpf<GTabItem> columnsFields;
        /// <summary>
        /// Last flag passed to SetNotificationChanges; it is also pushed down to items added later,
        /// and while it is false the changing handlers are attached.
        /// </summary>
        private bool SubscribedChanges = false;
        /// <summary>
        /// While true, the ColumnsFields setter raises only PropertyChanged and skips
        /// PropertyChanging.
        /// </summary>
        private bool InternalInUndoRedo = false;
        private string owner;
        /// <summary>
        /// Set to a fresh GTabItem by the constructor, so SelectedItem falls back to the first
        /// column only after this has been set to null.
        /// </summary>
        private GTabItem mSelectedItem;
        private int mSelectedIndex;
        /// <summary>
        /// Delegate behind the PropertyChanged event; it is swapped atomically by the accessors and
        /// read directly by SetChanged and the Register/Unregister methods.
        /// </summary>
        private PropertyChangedEventHandler PropertyChangedEventHandler;
        private PropertyChangingEventHandler PropertyChangingEventHandler;
        /// <summary>
        /// Starts true and is exposed through IsCommonPropertyEqual.
        /// </summary>
        private bool mCommonEQ = true;
        private bool mIsMoving = false;
        private ItemMovingHandler ItemMovingEventHandler;
        private ItemMovingHandler ItemMovedEventHandler;
        /// <summary>
        /// True only while Dispose(true) is running its clean-up.
        /// </summary>
        private bool mInGarbageCollect = false;
        private bool Disposed = false;

        [Browsable(false)]
        public string TooltipTabConfig {
            get {
                // With tooltips turned off in the project settings the getter yields null instead
                // of the localized text.
                if (!ProjectSettingsHandler.ShowTooltip) {
                    return null;
                } else {
                    return StringTable.PropertyGrid_Config_TabConfig;
                }
            }
        }

        public bool InUndoRedo {
            get { return InternalInUndoRedo; }
            set { InternalInUndoRedo = value; }
        }

        public GTabConfig()
        {
            // The collection must exist before SetNotificationChanges runs, since that method
            // registers handlers on it straight away.
            columnsFields = new PHIObservableCollectionWpf<GTabItem>();
            mSelectedItem = new GTabItem();
            mCommonEQ = true;
            // Passing false attaches the collection and item changing handlers as well as the
            // changed handlers from the start.
            SetNotificationChanges(false);
        }

        public void SetNotificationChanges(bool subscribed)
        {
            SubscribedChanges = subscribed;
            // Changing handlers are attached only when subscribed is false; a call with true adds
            // no changing handlers and removes none already attached.
            if (!SubscribedChanges) {
                columnsFields.RegisterOnPropertyChanging(columnsFields_OnPropertyChanging);
            }
            columnsFields.RegisterOnCollectionChanged(columnsFields_OnCollectionChanged);
            // Only items already in the list are handled here; items added later are wired in
            // columnsFields_OnCollectionChanged.
            foreach (GTabItem item in columnsFields) {
                item.SetNotificationChanges(SubscribedChanges);
                item.RegisterOnPropertyChanged(columnsFields_OnPropertyChanged);
                if (!SubscribedChanges) {
                    item.RegisterOnPropertyChanging(columnsFields_OnItemPropertyChanging);
                }
            }
        }

        private void columnsFields_OnItemPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            SetChanging("ColumnsFields");
        }

        private void columnsFields_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SetChanged("ColumnsFields");
        }

        private void columnsFields_OnPropertyChanging(object sender, System.ComponentModel.PropertyChangingEventArgs e)
        {
            SetChanging("ColumnsFields");
        }

        private void columnsFields_OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Raised for every kind of collection change, including Remove, Replace, Move and
            // Reset.
            SetChanged("ColumnsFields");
            // Only Add passes new items through the same wiring as SetNotificationChanges; removed
            // items keep whatever handlers they had.
            if (e.Action == NotifyCollectionChangedAction.Add) {
                foreach (GTabItem item in e.NewItems) {
                    item.SetNotificationChanges(SubscribedChanges);
                    item.RegisterOnPropertyChanged(columnsFields_OnPropertyChanged);
                    if (!SubscribedChanges) {
                        item.RegisterOnPropertyChanging(columnsFields_OnItemPropertyChanging);
                    }
                }
            }
            // The item count may have crossed zero, e.g. adding the first column turns
            // AllowColumnConfig from false to true, so bindings must re-read it.
            SetChanged("AllowColumnConfig");
        }

        public string Owner {
            set { owner = value; }
            get {
                return owner;
            }
        }

        public bool IsColumnsFieldsEqual(PHIObservableCollectionWpf<GTabItem> oFiels)
        {
            // The comparison depends on order: [A, B] against [B, A] has the same count but fails
            // at index 0 unless A.CompareTo(B) is 0.
            if (oFiels.Count != ColumnsFields.Count) {
                return false;
            }
            for (int i = 0; i < oFiels.Count; i++) {
                if (oFiels[i].CompareTo(ColumnsFields[i]) != 0) {
                    return false;
                }
            }
            return true;
        }

        public PHIObservableCollectionWpf<GTabItem> ColumnsFields {
            get {
                return columnsFields;
            }
            // Assigning a list whose items compare equal to the current ones does nothing, so no
            // notification is raised and the old reference is kept.
            set {
                if (!IsColumnsFieldsEqual(value)) {
                    // During undo/redo replay the changing notification is skipped so the replay
                    // is not itself recorded, while PropertyChanged still lets the UI refresh.
                    if (!InUndoRedo) {
                        SetChanging("ColumnsFields");
                    }
                    // The reference is replaced without any call to SetNotificationChanges, so the
                    // new list's handlers are whatever the caller set up.
                    columnsFields = value;
                    SetChanged("ColumnsFields");
                }
            }
        }

        public void SetColumnsFields(PHIObservableCollectionWpf<GTabItem> collection)
        {
            // Unlike the setter, this always raises PropertyChanging, ignores InUndoRedo, and
            // passes the items to SetCollection on the current collection object, so the field
            // keeps pointing at that same instance.
            if (!IsColumnsFieldsEqual(collection)) {
                SetChanging("ColumnsFields");
                ColumnsFields.SetCollection(collection);
                SetChanged("ColumnsFields");
            }
        }

        public GTabItem SelectedItem {
            get {
                if (mSelectedItem != null) {
                    return mSelectedItem;
                }
                // Reached only after SelectedItem has been set to null; the first column is then
                // returned, or null if the list is empty.
                if (ColumnsFields.Count > 0) {
                    return ColumnsFields[0];
                }
                return null;
            }
            set {
                // Setting null while the stored item is already null still raises SelectedItem,
                // because the null check short-circuits the Equals test.
                if (mSelectedItem == null || !mSelectedItem.Equals(value)) {
                    mSelectedItem = value;
                    SetChanged("SelectedItem");
                }
            }
        }

        public int SelectedIndex {
            get { return mSelectedIndex; }
            set {
                if (mSelectedIndex != value) {
                    mSelectedIndex = value;
                    SetChanged("SelectedIndex");
                    // GroupBoxVisibility is derived from SelectedIndex, so its binding must be
                    // told to re-read whenever the index changes.
                    SetChanged("GroupBoxVisibility");
                }
            }
        }

        public System.Windows.Visibility GroupBoxVisibility {
            get {
                // -1 means no row is selected, which hides the group box; every other index,
                // including out-of-range ones, shows it.
                if (SelectedIndex == -1) {
                    return Visibility.Hidden;
                }
                return Visibility.Visible;
            }
        }

        public bool AllowColumnConfig {
            get {
                if (ColumnsFields.Count == 0) {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Copies nothing and reads the handler field once; with no subscribers nothing is raised.
        /// </summary>
        protected void SetChanged(string name)
        {
            if (PropertyChangedEventHandler != null) {
                PropertyChangedEventHandler(this, new PropertyChangedEventArgs(name));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged {
            add {
                PropertyChangedEventHandler oldPropertyChangedHandler;
                PropertyChangedEventHandler newPropertyChangedHandler;
                // Lock-free add: if another thread replaces the field between the read and
                // CompareExchange, the exchange fails and the loop repeats with the newer
                // delegate, so no concurrent subscription is lost.
                do {
                    oldPropertyChangedHandler = PropertyChangedEventHandler;
                    newPropertyChangedHandler = (PropertyChangedEventHandler)Delegate.Combine(oldPropertyChangedHandler, value);
                } while (Interlocked.CompareExchange(ref PropertyChangedEventHandler, newPropertyChangedHandler, oldPropertyChangedHandler) != oldPropertyChangedHandler);
            }
            remove {
                PropertyChangedEventHandler oldPropertyChangedHandler;
                PropertyChangedEventHandler newPropertyChangedHandler;
                // Same compare-and-retry loop as add, using Delegate.Remove on the latest value.
                do {
                    oldPropertyChangedHandler = PropertyChangedEventHandler;
                    newPropertyChangedHandler = (PropertyChangedEventHandler)Delegate.Remove(oldPropertyChangedHandler, value);
                } while (Interlocked.CompareExchange(ref PropertyChangedEventHandler, newPropertyChangedHandler, oldPropertyChangedHandler) != oldPropertyChangedHandler);
            }
        }

        public void RegisterOnPropertyChanged(System.ComponentModel.PropertyChangedEventHandler handler)
        {
            // While LogicalCompiler.ValidatingApplication is true nothing is attached, so no
            // handlers build up on the objects handled during that phase.
            if (LogicalCompiler.ValidatingApplication) {
                return;
            }
            if (PropertyChangedEventHandler == null) {
                this.PropertyChanged += handler;
                return;
            }
            // Every existing subscriber whose Method matches the handler's is removed before the
            // handler is added, so calling this twice leaves one copy; matching ignores the
            // target, so a handler of the same method bound to another object is dropped too.
            Delegate[] delegados = PropertyChangedEventHandler.GetInvocationList();
            for (int i = 0; i < delegados.Length; i++) {
                Delegate delegado = delegados[i];
                if (delegado.Method == handler.Method) {
                    this.PropertyChanged -= (PropertyChangedEventHandler)delegado;
                }
            }
            this.PropertyChanged += handler;
        }

        public void UnregisterOnPropertyChanged(System.ComponentModel.PropertyChangedEventHandler handler)
        {
            // With no subscribers there is nothing to remove; otherwise every entry whose method
            // matches is removed, whatever object it is bound to.
            if (PropertyChangedEventHandler == null) {
                return;
            }
            Delegate[] delegados = PropertyChangedEventHandler.GetInvocationList();
            for (int i = 0; i < delegados.Length; i++) {
                Delegate delegado = delegados[i];
                if (delegado.Method == handler.Method) {
                    this.PropertyChanged -= (PropertyChangedEventHandler)delegado;
                }
            }
        }

        // per fer les gestions de undo/redo
        protected void SetChanging(string name)
        {
            if (PropertyChangingEventHandler != null) {
                PropertyChangingEventHandler(this, new System.ComponentModel.PropertyChangingEventArgs(name));
            }
        }

        public event PropertyChangingEventHandler PropertyChanging {
            add {
                PropertyChangingEventHandler oldPropertyChangedHandler;
                PropertyChangingEventHandler newPropertyChangedHandler;
                // Same lock-free compare-and-retry subscription as PropertyChanged, applied to the
                // changing delegate.
                do {
                    oldPropertyChangedHandler = PropertyChangingEventHandler;
                    newPropertyChangedHandler = (PropertyChangingEventHandler)Delegate.Combine(oldPropertyChangedHandler, value);
                } while (Interlocked.CompareExchange(ref PropertyChangingEventHandler, newPropertyChangedHandler, oldPropertyChangedHandler) != oldPropertyChangedHandler);
            }
            remove {
                PropertyChangingEventHandler oldPropertyChangedHandler;
                PropertyChangingEventHandler newPropertyChangedHandler;
                do {
                    oldPropertyChangedHandler = PropertyChangingEventHandler;
                    newPropertyChangedHandler = (PropertyChangingEventHandler)Delegate.Remove(oldPropertyChangedHandler, value);
                } while (Interlocked.CompareExchange(ref PropertyChangingEventHandler, newPropertyChangedHandler, oldPropertyChangedHandler) != oldPropertyChangedHandler);
            }
        }

        public void RegisterOnPropertyChanging(System.ComponentModel.PropertyChangingEventHandler handler)
        {
            // Mirrors RegisterOnPropertyChanged: skipped while validating, otherwise handlers with
            // the same method are removed and then the new one is added once.
            if (LogicalCompiler.ValidatingApplication) {
                return;
            }
            if (PropertyChangingEventHandler == null) {
                this.PropertyChanging += handler;
                return;
            }
            Delegate[] delegados = PropertyChangingEventHandler.GetInvocationList();
            for (int i = 0; i < delegados.Length; i++) {
                Delegate delegado = delegados[i];
                if (delegado.Method == handler.Method) {
                    this.PropertyChanging -= (System.ComponentModel.PropertyChangingEventHandler)delegado;
                }
            }
            this.PropertyChanging += handler;
        }

        public void UnregisterOnPropertyChanging(System.ComponentModel.PropertyChangingEventHandler handler)
        {
            // Mirrors UnregisterOnPropertyChanged for the changing delegate.
            if (PropertyChangingEventHandler == null) {
                return;
            }
            Delegate[] delegados = PropertyChangingEventHandler.GetInvocationList();
            for (int i = 0; i < delegados.Length; i++) {
                Delegate delegado = delegados[i];
                if (delegado.Method == handler.Method) {
                    this.PropertyChanging -= (System.ComponentModel.PropertyChangingEventHandler)delegado;
                }
            }
        }

        public object Clone()
        {
            // Only the column list is carried over; owner, selection, InUndoRedo and subscribers
            // start fresh on the copy.
            GTabConfig gtconf = new GTabConfig();
            // Goes through the setter, so when the source list is empty it equals the new empty
            // list and the copy keeps its own collection instead of the cloned one.
            gtconf.ColumnsFields = (PHIObservableCollectionWpf <GTabItem> )ColumnsFields.Clone();
            return gtconf;
        }

        /// <summary>
        /// Acts only as an equality test: 0 when the column lists match item by item, otherwise 1,
        /// never negative, so it gives no ordering for sorting.
        /// </summary>
        public int CompareTo(object obj)
        {
            GTabConfig gtconf = obj as GTabConfig;
            if (gtconf == null) {
                return 1; // no son iguales
            }
            if (!gtconf.IsColumnsFieldsEqual(ColumnsFields)) {
                return 1;
            }
            return 0;
        }

        public void SetValue(object newValue, string propertyName)
        {
            // propertyName is not used; any value that is not a GTabConfig is ignored, and a
            // GTabConfig has its columns copied in through SetColumnsFields.
            GTabConfig mynewValue = newValue as GTabConfig;
            if (mynewValue == null) {
                return;
            }
            SetColumnsFields(mynewValue.ColumnsFields);
        }

        [Browsable(false)]
        public bool IsCommonPropertyEqual {
            get { return mCommonEQ; }
            set {
                if (mCommonEQ != value) {
                    mCommonEQ = value;
                    SetChanged("IsCommonPropertyEqual");
                }
            }
        }

        public virtual void CloneValidationEvents(object oTargetObject)
        {
        }

        [Browsable(false)]
        public bool HasError {
            get {
                // Stops at the first item reporting an error; an empty list gives false.
                foreach (GTabItem item in ColumnsFields) {
                    if (item.HasError) {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool Validate(string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
        {
            bool res = true;
            // &= evaluates every item even after a failure, so errors from all columns are
            // gathered into the shared list; each item gets an empty text and is not passed
            // filePath.
            foreach (GTabItem item in ColumnsFields) {
                res &= item.Validate("", ref errors, propertyName, objectName, fileName);
            }
            return res;
        }

        public void UpdateTooltip()
        {
            // Only raises the notification for "TooltipName"; no tooltip text is computed here.
            SetChanged("TooltipName");
        }

        public bool IsMoving {
            get { return mIsMoving; }
            set { mIsMoving = value; }
        }

        /// <summary>
        /// Same lock-free compare-and-retry subscription as the other events, on the moving
        /// delegate.
        /// </summary>
        public event ItemMovingHandler ItemMoving {
            add {
                ItemMovingHandler oldItemMovingHandler;
                ItemMovingHandler newItemMovingHandler;
                do {
                    oldItemMovingHandler = ItemMovingEventHandler;
                    newItemMovingHandler = (ItemMovingHandler)Delegate.Combine(oldItemMovingHandler, value);
                } while (Interlocked.CompareExchange(ref ItemMovingEventHandler, newItemMovingHandler, oldItemMovingHandler) != oldItemMovingHandler);
            }
            remove {
                ItemMovingHandler oldItemMovingHandler;
                ItemMovingHandler newItemMovingHandler;
                do {
                    oldItemMovingHandler = ItemMovingEventHandler;
                    newItemMovingHandler = (ItemMovingHandler)Delegate.Remove(oldItemMovingHandler, value);
                } while (Interlocked.CompareExchange(ref ItemMovingEventHandler, newItemMovingHandler, oldItemMovingHandler) != oldItemMovingHandler);
            }
        }

        public void OnItemMoving()
        {
            // While a move is in progress the collection's own changing notifications stop
            // reaching this object, so only the single ItemMoving signal reports the start of the
            // move; item-level changing handlers stay attached.
            columnsFields.UnregisterOnPropertyChanging(columnsFields_OnPropertyChanging);
            if (ItemMovingEventHandler != null) {
                ItemMovingEventHandler(this);
            }
        }

        /// <summary>
        /// Shares the ItemMovingHandler delegate type with ItemMoving but is stored in its own
        /// field and raised only from OnItemMoved.
        /// </summary>
        public event ItemMovingHandler ItemMoved {
            add {
                ItemMovingHandler oldItemMovingHandler;
                ItemMovingHandler newItemMovingHandler;
                do {
                    oldItemMovingHandler = ItemMovedEventHandler;
                    newItemMovingHandler = (ItemMovingHandler)Delegate.Combine(oldItemMovingHandler, value);
                } while (Interlocked.CompareExchange(ref ItemMovedEventHandler, newItemMovingHandler, oldItemMovingHandler) != oldItemMovingHandler);
            }
            remove {
                ItemMovingHandler oldItemMovingHandler;
                ItemMovingHandler newItemMovingHandler;
                do {
                    oldItemMovingHandler = ItemMovedEventHandler;
                    newItemMovingHandler = (ItemMovingHandler)Delegate.Remove(oldItemMovingHandler, value);
                } while (Interlocked.CompareExchange(ref ItemMovedEventHandler, newItemMovingHandler, oldItemMovingHandler) != oldItemMovingHandler);
            }
        }

        public void OnItemMoved()
        {
            // Re-attaches the collection changing handler removed in OnItemMoving before telling
            // listeners the move is over; a call without an earlier OnItemMoving just attaches the
            // handler once more.
            columnsFields.RegisterOnPropertyChanging(columnsFields_OnPropertyChanging);
            if (ItemMovedEventHandler != null) {
                ItemMovedEventHandler(this);
            }
        }

        public bool InGarbageCollect {
            get { return mInGarbageCollect; }
        }

        /// <summary>
        /// Llibera la memória ocupada per aquest objecte.
        /// </summary>
        public void Dispose()
        {
            // SuppressFinalize is called after the clean-up.
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Llibera la memória ocupada per aquest objecte.
        /// </summary>
        /// <param name="disposing">Diu si s'ha de fer amb forma explicita sino és que l'està cridant el garbage collector.</param>
        protected virtual void Dispose(bool disposing)
        {
            // A second call returns here, so disposal runs at most once per instance.
            if (this.Disposed) {
                return;
            }
            // With disposing false only the Disposed flag is set and no other object is touched.
            if (disposing) {
                mInGarbageCollect = true;
                if (columnsFields != null) {
                    columnsFields.RegisterOnCollectionChanged(columnsFields_OnCollectionChanged);
                    columnsFields.RegisterOnPropertyChanging(columnsFields_OnPropertyChanging);
                    // Each item is disposed and its slot set to null before Clear, so the list
                    // never holds a disposed item once this loop finishes.
                    for (int i = 0; i < columnsFields.Count; i++) {
                        columnsFields[i].RegisterOnPropertyChanged(columnsFields_OnPropertyChanged);
                        columnsFields[i].RegisterOnPropertyChanging(columnsFields_OnItemPropertyChanging);
                        columnsFields[i].Dispose();
                        columnsFields[i] = null;
                    }
                    columnsFields.Clear();
                    // After this, members that read ColumnsFields, such as AllowColumnConfig,
                    // HasError or IsColumnsFieldsEqual, throw a NullReferenceException.
                    columnsFields = null;
                }
                owner = null;
                mSelectedItem = null;
                // Reset at the end, so InGarbageCollect reads true only for code called while the
                // clean-up above is running.
                mInGarbageCollect = false;
            }
            Disposed = true;
        }
    }
}
