using System.Runtime.CompilerServices;
using Kernel.Collections;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Data;

namespace WPFHelpers.Collections
{
    /// <summary>
    /// Thread-safe way to 'Bind' the INotifyCollectionChanged events to the WPF
    /// UI.
    /// </summary>
    public class PHIObservableCollectionWpf<T> : ObservableCollection<T>, ICloneable, INotifyPropertyChanging
    {
        private bool _isBulkEdit = false;

        // Handler is usually a single delegate, but is not always... as a result I had to manually manufacture the
        // 'CollectionChanged' behavior on the OnCollectionChanged.
        private event NotifyCollectionChangedEventHandler _CollectionChanged;

        /// <summary>
        /// Event Notification for the 'UI' to hook, so it knows when an event has happened to the Collection deep within.
        /// </summary>
        public override event NotifyCollectionChangedEventHandler CollectionChanged
        {
            // Subscribers land in _CollectionChanged rather than the base event, so every change
            // must be raised from that field. The loop retries the swap until no other thread
            // replaced the handler in between, so two threads subscribing at once both end up in
            // the list.
            add
            {
                NotifyCollectionChangedEventHandler currHndlr;
                NotifyCollectionChangedEventHandler appliedHndlr;

                do
                {
                    currHndlr = _CollectionChanged;
                    NotifyCollectionChangedEventHandler newHndlr =
                        (NotifyCollectionChangedEventHandler)Delegate.Combine(currHndlr, value);

                    appliedHndlr =
                        Interlocked.CompareExchange<NotifyCollectionChangedEventHandler>(ref _CollectionChanged, newHndlr,
                            currHndlr);
                }
                while (appliedHndlr != currHndlr);
            }
            // Same retry pattern as add; Delegate.Remove builds a new delegate, so the field is
            // only replaced when it still holds the value it was read from.
            remove
            {
                NotifyCollectionChangedEventHandler currHndlr;
                NotifyCollectionChangedEventHandler appliedHndlr;

                do
                {
                    currHndlr = _CollectionChanged;
                    NotifyCollectionChangedEventHandler newHndlr =
                        (NotifyCollectionChangedEventHandler)Delegate.Remove(currHndlr, value);

                    appliedHndlr =
                        Interlocked.CompareExchange<NotifyCollectionChangedEventHandler>(ref _CollectionChanged, newHndlr,
                            currHndlr);
                }
                while (appliedHndlr != currHndlr);
            }
        }

        /// <summary>
        /// As RegisterOnPropertyChanging: the handler's method is removed before it is added.
        /// </summary>
        public void RegisterOnCollectionChanged(NotifyCollectionChangedEventHandler handler)
        {
            UnregisterOnCollectionChanged(handler);
            CollectionChanged += handler;
        }

        public void UnregisterOnCollectionChanged(NotifyCollectionChangedEventHandler handler)
        {
            if (_CollectionChanged == null)
                return;
            foreach (Delegate @delegate in _CollectionChanged.GetInvocationList())
            {
                if (((NotifyCollectionChangedEventHandler)@delegate).Method == handler.Method)
                    CollectionChanged -= (NotifyCollectionChangedEventHandler)@delegate;
            }
        }

        /// <summary>
        /// Detaches every CollectionChanged handler; the items stay in the collection.
        /// </summary>
        public void ClearOnCollectionChanged()
        {
            _CollectionChanged = null;
        }

        public bool IsOnCollectionChangedRegistered(NotifyCollectionChangedEventHandler prospectiveHandler)
        {
            if (_CollectionChanged != null)
            {
                Delegate[] delegates = _CollectionChanged.GetInvocationList();
                for (int i = 0; i < delegates.Length; i++)
                {
                    // Only the method name is compared, so a handler with the same name on another
                    // object, or an overload, also counts as registered.
                    if ((((NotifyCollectionChangedEventHandler)delegates[i]).Method.Name == prospectiveHandler.Method.Name))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Event Notification for the 'DataModel' to hook, so it knows when an event has happened to the PrimarySupplierDataModel
        /// gets 'dirty'
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Really an internal method only, but made 'protected' to allow for inheritence to use this a central location.
        /// </summary>
        protected void NotifyChanging(string propertyName)
        {
            if (PropertyChanging != null)
            {
                PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        protected void NotifyChanging(string propertyName, int itemIndex)
        {
            if (PropertyChanging == null)
            {
                return;
            }
            PropertyChanging(this, new PHINotifyCollectionChangingEventArgs(propertyName, itemIndex));
        }

        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            // Removing first keeps the same method from being subscribed twice, so each change
            // reaches it once.
            if (PropertyChanging != null)
            {
                this.UnregisterOnPropertyChanging(handler);
            }
            // We register the 'IsDirty' to track all changes from descedants
            this.PropertyChanging += handler;
        }

        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (PropertyChanging != null)
            {
                var callebals = PropertyChanging.GetInvocationList();

                for (int i = 0; i < callebals.Length; i++)
                {

                    if (callebals[i] == null)
                        continue;

                    var del = callebals[i];


                    // Matches on Method alone, so every handler using this method is removed,
                    // whatever object it was bound to.
                    if ((del.Method == handler.Method))
                        this.PropertyChanging -= (PropertyChangingEventHandler)del;
                }
            }
        }

        public bool IsPropertyChangingRegistered(PropertyChangingEventHandler prospectiveHandler)
        {
            if (PropertyChanging != null)
            {
                Delegate[] delegates = PropertyChanging.GetInvocationList();
                for (int i = 0; i < delegates.Length; i++)
                {
                    if ((((PropertyChangingEventHandler)delegates[i]).Method.Name == prospectiveHandler.Method.Name))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Raised once for a whole range. A ListCollectionView listener is refreshed instead of
        /// being handed the multi-item arguments, and is left alone while it is adding a new item.
        /// A pending item edit is committed before the refresh.
        /// </summary>
        protected void OnCollectionChangedMultiItem(NotifyCollectionChangedEventArgs e)
        {
            // Views exist only where WPF runs; elsewhere no method that names their types is run.
            if (!OperatingSystem.IsWindows())
            {
                _CollectionChanged?.Invoke(this, e);
                return;
            }
            OnCollectionChangedMultiItemViews(e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnCollectionChangedMultiItemViews(NotifyCollectionChangedEventArgs e)
        {
            // Be nice to whoever is listening in on the 'event'.. copy the 'event' to protect against a third
            // party (who is on a differnet thread than us.. ) from unregistring/registring a handler during our iteration.
            NotifyCollectionChangedEventHandler temp = _CollectionChanged;

            if (temp != null)
            {
                Delegate[] delegates = temp.GetInvocationList();

                for (int i = 0; i < delegates.Length; i++)
                {
                    NotifyCollectionChangedEventHandler context = (NotifyCollectionChangedEventHandler)delegates[i];

                    // Views are refreshed instead of being handed the multi-item change.
                    if (context.Target is ListCollectionView)
                    {
                        if (!((ListCollectionView)context.Target).IsAddingNew)
                        {
                            if (((ListCollectionView)context.Target).IsEditingItem)
                            {
                                ((ListCollectionView)context.Target).CommitEdit();
                            }

                            ((ListCollectionView)context.Target).Refresh();
                        }
                    }
                    else if (context.Target is CollectionView)
                    {
                        ((CollectionView)context.Target).Refresh();
                    }
                    else
                    {
                        context.Invoke(this, e);
                    }
                }
            }
        }

        /// <summary>
        /// Occurrs when 'Add(...)', 'AddRange' 'Remove(...)', 'RemoveRange'/
        /// </summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Suppressed while _isBulkEdit is set, so a range operation raises one notice at the
            // end instead of one per item. Any exception thrown by a handler is caught here and
            // does not reach the caller.
            try
            {
                if (!_isBulkEdit)
                {
                    // Handlers subscribed through the overridden event are not in the base event's
                    // list, so they are invoked explicitly after the base call.
                    base.OnCollectionChanged(e);

                    if (_CollectionChanged != null)
                    {
                        _CollectionChanged.Invoke(this, e);
                    }
                }
            }
            catch
            {
            }
        }

        public PHIObservableCollectionWpf()
        {
        }

        public PHIObservableCollectionWpf(ICollection<T> list) : base(list)
        {
        }

        /// <summary>
        /// Method for adding an item to the collection that will raise the
        /// changing notification before the item is added.
        /// </summary>
        public new void Add(T item)
        {
            // The changing notice is raised before the edit. The index is the slot the item will
            // take: with 3 items it is 3.
            this.NotifyChanging("Add", base.Count);

            base.Add(item);

            CommitListCollctionViewEditing();

        }

        public new void Insert(int index, T item)
        {
            this.NotifyChanging("Insert", index);

            // Goes straight to Items, so the base insert and its notice are bypassed and the
            // single notice below is raised instead.
            this.Items.Insert(index, item);

            OnCollectionChanged(new PHINotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, "Insert", item, index));

        }

        /// <summary>
        /// Adds all items and raises a single notification for them.
        /// </summary>
        public void AddRange(IList<T> collection)
        {
            this.NotifyChanging("AddRange");

            // Per-item notices are muted until the flag is cleared; the flag must be cleared
            // before the single range notice, or that notice would be suppressed as well.
            _isBulkEdit = true;

            foreach (T item in collection)
            {
                base.Add(item);
            }

            _isBulkEdit = false;

            // We add 'ranges' so we also need to cause collection notification to occur 'once'.

            this.OnCollectionChangedMultiItem(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, collection));

        }

        /// <summary>
        /// Removes the items of the first collection, then adds the items of the second.
        /// </summary>
        public void AddRemoveRange(IList<T> removeCollection, IList<T> addCollection)
        {
            this.NotifyChanging("AddRemoveRange");

            // Each base Remove and Add raises its own notice here, since _isBulkEdit is not set.
            foreach (T row in removeCollection)
            {
                base.Remove(row);
            }

            foreach (T row in addCollection)
            {
                base.Add(row);
            }


        }

        public new bool Remove(T item)
        {
            bool success = false;

            try
            {
                // Read before the removal, because the index no longer exists afterwards. An
                // absent item gives -1.
                int indx = base.IndexOf(item);
                this.NotifyChanging("Remove", indx);

                base.Remove(item);


                CommitListCollctionViewEditing();

                // Reports only that no exception occurred.
                success = true;

            }
            catch (Exception)
            {
            }

            return success;
        }

        /// <summary>
        /// http://msdn.microsoft.com/en-us/library/ms653377(v=VS.85).aspx
        /// For bound collections, we need to work with the 
        /// # 'CommitEditing" behavior.. that was irritating that I had to add the following
        /// code.. due to how typical people misuse the 'CollectionView(ListCollectionView)'
        /// As a result I added code to auto-detect for 'CommitEditing' scenarios.
        /// </summary>
        public void CommitListCollctionViewEditing()
        {
            if (_CollectionChanged != null && OperatingSystem.IsWindows())
                CommitViews();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CommitViews()
        {
            NotifyCollectionChangedEventHandler temp = _CollectionChanged;

            if (temp != null)
            {
                Delegate[] delegates = temp.GetInvocationList();

                for (int i = 0; i < delegates.Length; i++)
                {
                    NotifyCollectionChangedEventHandler context = (NotifyCollectionChangedEventHandler)delegates[i];

                    // Only views that are editing an item, and not adding a new one, are committed
                    // and refreshed.
                    if (context.Target is ListCollectionView)
                    {
                        if (!((ListCollectionView)context.Target).IsAddingNew)
                        {
                            if (((ListCollectionView)context.Target).IsEditingItem)
                            {
                                ((ListCollectionView)context.Target).CommitEdit();

                                ((ListCollectionView)context.Target).Refresh();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes the item at the given index; an index that is out of range is ignored.
        /// </summary>
        public new void RemoveAt(int index)
        {
            // Indexes below zero or at or past Count are ignored without a notice.
            if (index > -1)
            {
                if (index < this.Count)
                {
                    this.NotifyChanging("RemoveAt", index);

                    base.RemoveAt(index);

                    CommitListCollctionViewEditing();


                }
                else
                {
                    // Going to ignore - be tollerant of index that are out of range
                }
            }
            else
            {
                // Going to ignore - be tollerant of index that are out of range
            }
        }



        /// <summary>
        /// Removes the items and raises a single notification for them.
        /// </summary>
        public void RemoveRange(IList<T> collection)
        {
            this.NotifyChanging("RemoveRange");

            foreach (T item in collection)
            {
                // Items.Remove bypasses the per-item notices; one Remove notice carrying the whole
                // given list follows.
                if (this.Items.Contains(item))
                {
                    Items.Remove(item);
                }
            }

            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, collection));

            CommitListCollctionViewEditing();



        }

        public new void Clear()
        {
            // A clear is announced as a change to Count.
            this.NotifyChanging("Count"); // Clear is actually 'Count then reset'.. so why not emulate that conceptually inside this code.

            base.Clear();
        }

        /// <summary>
        /// Removes the item at the given index without raising the changing notification.
        /// </summary>
        public void OnlyRemove(int index)
        {
            // No changing notice is raised and no view edit is committed.
            base.RemoveAt(index);
        }

        /// <summary>
        /// Determines whether an item of the collection compares equal to the given value.
        /// </summary>
        public bool Contains(IComparable item)
        {
            var iEnumerator = this.Items.GetEnumerator();
            try
            {
                while (iEnumerator.MoveNext())
                {
                    // Every element is cast to IComparable, so an element that does not implement
                    // it throws InvalidCastException. A null item never matches.
                    IComparable current = (IComparable)iEnumerator.Current;

                    if ((item != null) && item.CompareTo(current) == 0)
                    {
                        return true;
                    }
                }

            }
            finally
            {
                if (iEnumerator != null)
                {
                    iEnumerator.Dispose();
                }
            }

            return false;
        }

        public void SetCollection(Collection<T> collection)
        {
            // This clear runs before the flag is set, so listeners still get its notice.
            base.Clear();

            _isBulkEdit = true;

            if (collection != null)
            {
                foreach (var item in collection)
                {
                    // Only items that implement ICloneable are copied; other items are skipped.
                    ICloneable X = item as ICloneable;
                    if (X != null)
                    {
                        base.Add((T)X.Clone());
                    }
                }
            }

            _isBulkEdit = false;

            if (collection != null)
            {
                // The notice carries the source list, not the clones that were added.
                OnCollectionChangedMultiItem(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, collection));
            }
        }

        // The visibility of this method was definited in the base class as 'public override'
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #region Cloneable

        public object Clone()
        {
            // Uses the runtime type, so a derived class needs a public parameterless constructor
            // and the clone keeps that type.
            var t = Activator.CreateInstance(this.GetType());

            ((PHIObservableCollectionWpf<T>)t).SetCollection(this);

            return t;
        }
        #endregion

        // .. and just providing a 'convinent' that if nothing made it to the 'GetValorItem(...)'
        public T Find(Predicate<T> match)
        {
            // Searches a copy of the items. Returns default(T) when nothing matches.
            var css = this.Items.ToList().Find(match);

            return css;
        }
    }
}
