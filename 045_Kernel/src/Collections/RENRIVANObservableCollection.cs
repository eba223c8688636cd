/*
 * Keeps an observable list that, for most public changes, raises PropertyChanging first, naming
 * the operation and, for single-item changes, the index. Collection-changed listeners live in the
 * class's own delegate field, which add and remove update without a lock. AddRange and
 * SetCollection set a suppression flag while they add items one at a time, then clear it and send
 * one multi-item Add event. Register methods remove a handler before adding it, so it is listed
 * once. Clone builds a new instance of the runtime type and fills it through SetCollection.
 */
#nullable enable
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Kernel.Collections
{
    public class PHIObservableCollection<T> : 
        System.Collections.ObjectModel.ObservableCollection<T>, 
        ICloneable, 
        INotifyPropertyChanging
    {
        /// <summary>
        /// While true, OnCollectionChanged drops every collection-changed event. Only that method
        /// reads the flag, so PropertyChanged events that the base class raises during a suppressed
        /// batch still go out.
        /// </summary>
        bool _suppressNotification;
        /// <summary>
        /// Holds the handlers of the overridden CollectionChanged event; both OnCollectionChanged
        /// and OnCollectionChangedMultiItem read it.
        /// </summary>
        NotifyCollectionChangedEventHandler? _collectionChanged;
        /// <summary>
        /// Holds the PropertyChanging handlers; both NotifyChanging overloads read it.
        /// </summary>
        PropertyChangingEventHandler? _propertyChanging;

        public void CommitListCollctionViewEditing()
        {
        }

        /// <summary>
        /// Unlike OnCollectionChanged, this ignores _suppressNotification, skips
        /// base.OnCollectionChanged and lets a handler's exception reach the caller.
        /// </summary>
        protected void OnCollectionChangedMultiItem(NotifyCollectionChangedEventArgs e)
        {
            NotifyCollectionChangedEventHandler? eventHandler = this._collectionChanged;
            if (eventHandler != null)
            {
                // GetInvocationList returns a snapshot array, so handlers added or removed during
                // the loop do not change who is called this time.
                Delegate[] invocationList = eventHandler.GetInvocationList();
                for (int i = 0; i < invocationList.Length; i++)
                {
                    ((NotifyCollectionChangedEventHandler)invocationList[i])(this, e);
                }
            }
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Any exception from the base class or from a handler is caught and dropped, so the
            // change that raised the event completes. Handlers after the one that threw are not
            // called.
            try
            {
                if (!_suppressNotification)
                {
                    base.OnCollectionChanged(e);
                    // Copying the field to a local keeps a concurrent unsubscribe from nulling it
                    // between the check and the call.
                    NotifyCollectionChangedEventHandler? eventHandler = _collectionChanged;
                    if (eventHandler != null)
                    {
                        eventHandler(this, e);
                    }
                }
            }
            catch { }
        }

        public PHIObservableCollection()
        {
        }

        public PHIObservableCollection(ICollection<T> list)
          : base(list)
        {
        }

        public new void Add(T item)
        {
            // Count before the add is the index the item will take; with 3 items the notice
            // carries index 3. If a changing handler throws, the item is not added.
            NotifyChanging(nameof(Add), Count);
            base.Add(item);
            CommitListCollctionViewEditing();
        }

        public new void Insert(int index, T item)
        {
            NotifyChanging(nameof(Insert), index);
            // Writing to Items directly skips the base class's insert path and its events, so the
            // event raised next is the only CollectionChanged notice and no PropertyChanged for
            // Count is raised.
            Items.Insert(index, item);
            OnCollectionChanged(new PHINotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, nameof(Insert), item, index));
        }

        public void AddRange(IList<T> collection)
        {
            // No index is passed because the items take several positions.
            NotifyChanging(nameof(AddRange));
            _suppressNotification = true;
            foreach (T obj in (IEnumerable<T>)collection)
                base.Add(obj);
            _suppressNotification = false;
            // One Add event lists a copy of the input and has no starting index. Empty input still
            // raises it, with an empty list.
            OnCollectionChangedMultiItem(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, collection.ToList()));
        }

        public void AddRemoveRange(IList<T> removeCollection, IList<T> addCollection)
        {
            // One changing notice covers the whole call, while each Remove and Add below raises
            // its own events. Removals run first, so [a,b] with remove [a] and add [a] ends as
            // [b,a]. Items that are not present are skipped.
            NotifyChanging("AddRemoveRange");
            foreach (T obj in (IEnumerable<T>)removeCollection)
                base.Remove(obj);
            foreach (T obj in (IEnumerable<T>)addCollection)
                base.Add(obj);
        }

        public new bool Remove(T item)
        {
            bool removed;
            try
            {
                // IndexOf gives -1 for an absent item. The notice still goes out with -1, and
                // Remove then returns false.
                NotifyChanging(nameof(Remove), base.IndexOf(item));
                removed = base.Remove(item);
                CommitListCollctionViewEditing();
            }
            catch (Exception)
            {
                // The method returns false when an exception is thrown or the item is absent.
                return false;
            }
            return removed;
        }

        public new void RemoveAt(int index)
        {
            // An index that is out of range does nothing and raises no notice; with Count 3, both
            // -1 and 3 return here.
            if (index <= -1 || index >= Count)
                return;
            NotifyChanging(nameof(RemoveAt), index);
            base.RemoveAt(index);
            CommitListCollctionViewEditing();
        }

        public void RemoveRange(IList<T> collection)
        {
            NotifyChanging("RemoveRange");
            // Items.Remove takes the first occurrence and raises nothing. Absent items are skipped
            // but still appear in the event's list.
            foreach (T obj in (IEnumerable<T>)collection)
                Items.Remove(obj);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, collection.ToList()));
            // Because Items bypasses the base class, the Count and Item[] property changes are
            // raised here by hand.
            OnPropertyChanged(new PropertyChangedEventArgs("Count"));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            CommitListCollctionViewEditing();
        }

        public new void Clear()
        {
            // The notice is named "Count", and base.Clear then raises a Reset event.
            NotifyChanging("Count");
            base.Clear();
        }

        public void OnlyRemove(int index)
        {
            // No PropertyChanging notice and no range check here. The base class throws
            // ArgumentOutOfRangeException for a bad index and still raises CollectionChanged on
            // success.
            base.RemoveAt(index);
        }

        public bool Contains(IComparable item)
        {
            using (IEnumerator<T> enumerator = Items.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    // Every element is cast to IComparable, so an element type that does not
                    // implement it throws InvalidCastException. With items {3,5} and item 5, the
                    // second comparison gives 0 and the method returns true. A null item never
                    // matches.
                    IComparable current = (IComparable)(object)enumerator.Current!;
                    if (item != null && item.CompareTo(current) == 0)
                        return true;
                }
            }
            return false;
        }

        public void SetCollection(System.Collections.ObjectModel.Collection<T> collection)
        {
            // This clear runs before suppression, so listeners get a Reset event. It also bypasses
            // the new Clear, so no PropertyChanging is raised.
            base.Clear();
            _suppressNotification = true;
            foreach (T obj in collection)
            {
                // ICloneable elements are copied as clones. Other elements are added as they
                // are.
                switch (obj)
                {
                    case ICloneable cloneable:
                        // The clone is cast back to T, which throws InvalidCastException if Clone
                        // returns another type.
                        base.Add((T)cloneable.Clone());
                        break;
                    default:
                        base.Add(obj);
                        break;
                }
            }
            _suppressNotification = false;
            // One Add event lists a copy of the whole new content.
            OnCollectionChangedMultiItem(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, Items.ToList()));
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override event NotifyCollectionChangedEventHandler? CollectionChanged
        {
            add
            {
                NotifyCollectionChangedEventHandler? comparand, combined;
                do
                {
                    comparand = this._collectionChanged;
                    // The swap succeeds only if the field still holds the value read. If another
                    // thread changed it in between, the loop rebuilds from the new value, so no
                    // subscription is lost.
                    combined = (NotifyCollectionChangedEventHandler?)Delegate.Combine(comparand, value);
                }
                while ((object?)Interlocked.CompareExchange<NotifyCollectionChangedEventHandler?>(ref this._collectionChanged, combined, comparand) != (object?)comparand);
            }
            remove
            {
                NotifyCollectionChangedEventHandler? comparand, remaining;
                do
                {
                    comparand = this._collectionChanged;
                    // Delegate.Remove drops the last occurrence of value and leaves the list
                    // unchanged when value is absent.
                    remaining = (NotifyCollectionChangedEventHandler?)Delegate.Remove(comparand, value);
                }
                while ((object?)Interlocked.CompareExchange<NotifyCollectionChangedEventHandler?>(ref this._collectionChanged, remaining, comparand) != (object?)comparand);
            }
        }

        /// <summary>
        /// Matches on the method and its target.
        /// </summary>
        public bool IsOnCollectionChangedRegistered(NotifyCollectionChangedEventHandler prospectiveHandler)
        {
            if (this._collectionChanged != null)
            {
                Delegate[] invocationList = this._collectionChanged.GetInvocationList();
                for (int index = 0; index < invocationList.Length; ++index)
                {
                    if (invocationList[index].Method == prospectiveHandler.Method && invocationList[index].Target == prospectiveHandler.Target)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// As RegisterOnPropertyChanging: the handler is removed before it is added.
        /// </summary>
        public void RegisterOnCollectionChanged(NotifyCollectionChangedEventHandler handler)
        {
            // Every copy is removed first, so after this the handler appears once. A handler added
            // directly with += is not de-duplicated.
            UnregisterOnCollectionChanged(handler);
            CollectionChanged += handler;
        }

        public void UnregisterOnCollectionChanged(NotifyCollectionChangedEventHandler handler)
        {
            if (_collectionChanged == null)
                return;
            // The loop walks a snapshot, so removing inside it does not disturb the iteration.
            // Every matching copy goes; a handler added twice with += is removed twice.
            foreach (Delegate @delegate in _collectionChanged.GetInvocationList())
            {
                // Only the handler with the same method and target goes.
                if (((NotifyCollectionChangedEventHandler)@delegate).Method == handler.Method && @delegate.Target == handler.Target)
                    CollectionChanged -= (NotifyCollectionChangedEventHandler)@delegate;
            }
        }

        public event PropertyChangingEventHandler? PropertyChanging
        {
            add
            {
                PropertyChangingEventHandler? comparand, combined;
                do
                {
                    comparand = this._propertyChanging;
                    // This is the same compare-and-swap retry as in CollectionChanged.
                    combined = (PropertyChangingEventHandler?)Delegate.Combine(comparand, value);
                }
                while ((object?)Interlocked.CompareExchange<PropertyChangingEventHandler?>(ref this._propertyChanging, combined, comparand) != (object?)comparand);
            }
            remove
            {
                PropertyChangingEventHandler? comparand, remaining;
                do
                {
                    comparand = this._propertyChanging;
                    remaining = (PropertyChangingEventHandler?)Delegate.Remove(comparand, value);
                }
                while ((object?)Interlocked.CompareExchange<PropertyChangingEventHandler?>(ref this._propertyChanging, remaining, comparand) != (object?)comparand);
            }
        }

        protected void NotifyChanging(string propertyName)
        {
            // The notice is raised before the change, so handlers see the old state. Their
            // exceptions propagate and stop the change.
            PropertyChangingEventHandler? eventHandler = _propertyChanging;
            if (eventHandler == null)
                return;
            eventHandler(this, new PropertyChangingEventArgs(propertyName));
        }

        protected void NotifyChanging(string propertyName, int itemIndex)
        {
            PropertyChangingEventHandler? eventHandler = _propertyChanging;
            if (eventHandler == null)
                return;
            // The index travels in PHINotifyCollectionChangingEventArgs together with the
            // operation name.
            eventHandler(this, new PHINotifyCollectionChangingEventArgs(propertyName, itemIndex));
        }

        /// <summary>
        /// The handler is removed before it is added, so that handler appears at most once
        /// in the list.
        /// </summary>
        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            // With no handlers there is nothing to remove, so the handler is added directly.
            if (_propertyChanging == null)
                PropertyChanging += handler;
            else
            {
                UnregisterOnPropertyChanging(handler);
                PropertyChanging += handler;
            }
        }

        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (_propertyChanging == null)
                return;
            Delegate[] invocationList = _propertyChanging.GetInvocationList();
            for (int index = 0; index < invocationList.Length; ++index)
            {
                Delegate @delegate = invocationList[index];
                // Compares the MethodInfo and the target, so this removes only the handler of the
                // same instance.
                if (((PropertyChangingEventHandler)@delegate).Method == handler.Method && @delegate.Target == handler.Target)
                    PropertyChanging -= (PropertyChangingEventHandler)@delegate;
            }
        }

        public bool IsPropertyChangingRegistered(PropertyChangingEventHandler prospectiveHandler)
        {
            if (_propertyChanging != null)
            {
                Delegate[] invocationList = _propertyChanging.GetInvocationList();
                for (int index = 0; index < invocationList.Length; ++index)
                {
                    if (invocationList[index].Method == prospectiveHandler.Method && invocationList[index].Target == prospectiveHandler.Target)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The runtime type needs a public parameterless constructor. The copy holds clones of the
        /// ICloneable elements and the other elements as they are, and no listeners are carried over.
        /// </summary>
        public object Clone()
        {
            // The new instance has no handlers, so the events that SetCollection raises on it
            // reach no one. The source is only read.
            object instance = Activator.CreateInstance(this.GetType())!;
            ((PHIObservableCollection<T>)instance).SetCollection(this);
            return instance;
        }

        public T Find(Predicate<T> match)
        {
            // The items are copied to a List<T>, and the first match is returned. If nothing
            // matches, the result is default(T), which is null for reference types despite the
            // return type.
            return Items.ToList().Find(match)!;
        }
    }
}
