/*
 * Serves pages of OPCHDAItemWrapper items to a data-virtualizing collection by passing page loads
 * and unloads to delegates given at construction, while it keeps the item count itself.
 * Single-item add, insert and remove calls first pass the item to the matching delegate. They then
 * adjust the count and raise CollectionChanged with the affected index, so bound views can update
 * without reloading pages. The count changes only through the constructor and those three calls;
 * the fetch results never change it. Event subscriptions are stored with compare-and-swap loops
 * instead of locks.
 */
#pragma warning disable 1591

namespace OPCHDAClientEditor.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using WPFHelpers.DataVirtualization;

    public class OPCHDAItemWrapperProvider : IItemsProvider<OPCHDAItemWrapper>, INotifyPropertyChanged, INotifyCollectionChanged
    {
        #region Private Members

        /// <summary>
        /// Item count reported to the virtualizing collection. For example, a provider built with
        /// 10 reports 11 after one AddElement and 10 again after one RemoveElement.
        /// </summary>
        private int count;
        /// <summary>
        /// Any of these callbacks may be null; the matching method then skips the call but still
        /// updates the count and raises its event as usual.
        /// </summary>
        private FetchRangeDelegate fetchHandler;
        private UnloadPageDelegate unloadHandler;
        private AddChangedHDAItemDelegate addChangedHDAItemHandler;
        private InsertChangedHDAItemDelegate insertChangedHDAItemDelegate;
        private RemoveChangedHDAItemDelegate removeChangedHDAItemHandler;

        #endregion Private Members

        #region Constructor

        /// <summary>
        /// Stores the arguments as given without checking them, so a negative count or null
        /// delegates are accepted here.
        /// </summary>
        public OPCHDAItemWrapperProvider(int count,
            FetchRangeDelegate fetchHandler,
            UnloadPageDelegate unloadHandler,
            AddChangedHDAItemDelegate addChangedHDAItemHandler,
            InsertChangedHDAItemDelegate insertChangedHDAItemDelegate,
            RemoveChangedHDAItemDelegate removeChangedHDAItemHandler)
        {
            this.count = count;
            this.fetchHandler = fetchHandler;
            this.unloadHandler = unloadHandler;
            this.addChangedHDAItemHandler = addChangedHDAItemHandler;
            this.insertChangedHDAItemDelegate = insertChangedHDAItemDelegate;
            this.removeChangedHDAItemHandler = removeChangedHDAItemHandler;
        }

        #endregion Constructor

        #region IItemsProvider Implementation

        public int Count
        {
            get { return this.count; }
        }

        /// <summary>
        /// Returns null when no fetch delegate is set. overallCount comes from the stored count,
        /// not from the size of the returned list, so a short last page does not shrink the
        /// reported total.
        /// </summary>
        public IList<OPCHDAItemWrapper> FetchRange(int startIndex, int pageCount, out int overallCount)
        {
            IList<OPCHDAItemWrapper> a = null;

            if (this.fetchHandler != null)
            {
                a = this.fetchHandler(startIndex, pageCount);
            }

            overallCount = this.Count;

            return a;
        }

        /// <summary>
        /// Hands a page that the collection no longer needs back to the unload delegate along with
        /// its start index; it does nothing if no delegate is set.
        /// </summary>
        public void UnloadPage(int startIndex, IList<OPCHDAItemWrapper> page)
        {
            if (this.unloadHandler != null)
            {
                this.unloadHandler(startIndex, page);
            }
        }

        /// <summary>
        /// The delegate runs before the count changes, so if it throws, the count and the event are
        /// left as they were.
        /// </summary>
        public void AddElement(OPCHDAItemWrapper newElement)
        {
            if (newElement == null)
            {
                throw new ArgumentException();
            }

            if (this.addChangedHDAItemHandler != null)
            {
                this.addChangedHDAItemHandler(newElement);
            }

            this.count++;

            if (this.collectionChanged != null)
            {
                // The new element is reported at the last position: with a count of 5, the
                // increment makes it 6 and the event index is 5.
                this.collectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, newElement, this.count - 1));
            }
        }

        /// <summary>
        /// The index is checked only for being negative, not against the current count; the upper
        /// bound is left to the delegate and the listeners.
        /// </summary>
        public void RemoveElement(int index, OPCHDAItemWrapper removedElement)
        {
            if (index < 0)
            {
                throw new ArgumentException();
            }

            if (removedElement == null)
            {
                throw new ArgumentException();
            }

            if (this.removeChangedHDAItemHandler != null)
            {
                this.removeChangedHDAItemHandler(index, removedElement);
            }

            this.count--;

            // Keeps the count from going below zero when more removals arrive than items were
            // counted, for example when the provider was built with a count of 0.
            if (this.count < 0)
            {
                this.count = 0;
            }

            if (this.collectionChanged != null)
            {
                // A Remove notification carries the removed item as well as its index, so
                // listeners can match it against what they currently show.
                this.collectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removedElement, index));
            }
        }

        public void RemoveManyElements(List<int> indexes, List<OPCHDAItemWrapper> items)
        {
        }

        /// <summary>
        /// Works like AddElement, but the caller picks the position; an index greater than the
        /// count is not rejected here.
        /// </summary>
        public void InsertElement(int index, OPCHDAItemWrapper addedElement)
        {
            if (addedElement == null)
            {
                throw new ArgumentException();
            }

            if (index < 0)
            {
                throw new ArgumentException();
            }

            if (this.insertChangedHDAItemDelegate != null)
            {
                this.insertChangedHDAItemDelegate(index, addedElement);
            }

            this.count++;

            if (this.collectionChanged != null)
            {
                this.collectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, addedElement, index));
            }
        }

        public void InsertManyElements(List<int> indexes, List<OPCHDAItemWrapper> items)
        {
        }
        #endregion IItemsProvider Implementation

        #region INotifyPropertyChanged Implementation

        private PropertyChangedEventHandler propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler a, b, c;
                // Reads the current handler list, builds a new combined list, and swaps it in only
                // if no other thread replaced the field in the meantime; otherwise it reads again
                // and retries.
                do
                {
                    a = this.propertyChanged;
                    b = a;
                    c = (PropertyChangedEventHandler)Delegate.Combine(b, value);
                }
                while (a != System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, c, a));
            }
            remove
            {
                PropertyChangedEventHandler a, b, c;
                do
                {
                    a = this.propertyChanged;
                    b = a;
                    c = (PropertyChangedEventHandler)Delegate.Remove(b, value);
                }
                while (a != System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, c, a));
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            if (this.propertyChanged != null)
                this.propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion INotifyPropertyChanged Implementation

        #region INotifyCollectionChanged Implementation

        /// <summary>
        /// Backing field for CollectionChanged; the add, insert and remove methods read it directly
        /// to raise notifications.
        /// </summary>
        private NotifyCollectionChangedEventHandler collectionChanged;

        public event NotifyCollectionChangedEventHandler CollectionChanged
        {
            add
            {
                NotifyCollectionChangedEventHandler a, b, c;
                do
                {
                    // Uses the same compare-and-swap retry as PropertyChanged, so concurrent
                    // subscribe and unsubscribe calls do not overwrite each other's changes.
                    a = this.collectionChanged;
                    b = a;
                    c = (NotifyCollectionChangedEventHandler)Delegate.Combine(b, value);
                }
                while (a != System.Threading.Interlocked.CompareExchange(ref this.collectionChanged, c, a));
            }
            remove
            {
                NotifyCollectionChangedEventHandler a, b, c;
                do
                {
                    a = this.collectionChanged;
                    b = a;
                    c = (NotifyCollectionChangedEventHandler)Delegate.Remove(b, value);
                }
                while (a != System.Threading.Interlocked.CompareExchange(ref this.collectionChanged, c, a));
            }
        }

        #endregion INotifyCollectionChanged Implementation
    }
}
