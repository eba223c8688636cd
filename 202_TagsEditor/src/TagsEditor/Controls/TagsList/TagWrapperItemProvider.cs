/*
 * Serves a virtualized list of TagWrapper items whose real storage sits behind delegates passed to
 * the constructor. Page fetches and unloads are forwarded to those delegates. Each add, insert or
 * remove first goes to the matching delegate, then updates a locally kept element count, then is
 * announced through CollectionChanged. The count starts from the constructor value and changes
 * only through these methods. For batch operations the index list is exposed through Indexes while
 * the event fires, because the event itself carries only one starting index.
 */
using System;
using System.Collections.Generic;
using WPFHelpers.DataVirtualization;
using Kernel.Helpers;

namespace TagsEditor.Controls.TagsList
{
    public class TagWrapperItemProvider : IItemsProvider<TagWrapper>, System.ComponentModel.INotifyPropertyChanged, System.Collections.Specialized.INotifyCollectionChanged, IItemsProviderManyElements
    {
        /// <summary>
        /// Size seen by consumers; it is never re-read from the fetch delegate, so it stays correct
        /// only if every change goes through the methods below.
        /// </summary>
        int count = 0;
        #region events

        public int Count
        {
            get { return count; }
        }

        /// <summary>
        /// Any handler may be null; each call site checks for null and skips the call, but the
        /// count update and event still happen.
        /// </summary>
        private FetchRangeDelegate fetchHandler = null;
        private UnloadPageDelegate unloadHandler = null;
        private AddChangedTagDelegate addChangedTagHandler = null;
        private InsertChangedTagDelegate insertChangedTagDelegate = null;
        private RemoveChangedTagDelegate removeChangedTagHandler = null;


        public TagWrapperItemProvider(int count, FetchRangeDelegate fetchHandler, UnloadPageDelegate unloadHandler, AddChangedTagDelegate addChangedTagHandler, 
            InsertChangedTagDelegate insertChangedTagDelegate, RemoveChangedTagDelegate removeChangedTagHandler)
        {
            this.count = count;
            this.fetchHandler = fetchHandler;
            this.unloadHandler = unloadHandler;
            this.addChangedTagHandler = addChangedTagHandler;
            this.removeChangedTagHandler = removeChangedTagHandler;
            this.insertChangedTagDelegate = insertChangedTagDelegate;
        }

        #endregion

        #region IItemsProvider<T> Implementation

        /// <summary>
        /// Returns null when no fetch handler was given. overallCount always reports the local
        /// count, so a short page from the handler does not shrink it.
        /// </summary>
        public IList<TagWrapper> FetchRange(int startIndex,
            int pageCount, out int overallCount)
        {
            IList<TagWrapper> rez = null;
            if (fetchHandler != null)
                rez = fetchHandler.Invoke(startIndex, pageCount);

            overallCount = Count;

            return rez;
        }

        public void UnloadPage(int startIndex, IList<TagWrapper> page)
        {
            if (unloadHandler != null)
                unloadHandler.Invoke(startIndex, page);
        }

        #endregion

        #region IItemsProviderManyElements Implementation

        /// <summary>
        /// Appends at the end: after the increment the event index is count - 1, e.g. with 5
        /// elements the new one is reported at index 5.
        /// </summary>
        public void AddElement(TagWrapper newElement)
        {
            if (newElement == null)
                throw new ArgumentException();

            if (addChangedTagHandler != null)
                addChangedTagHandler.Invoke(newElement);

            count++;

            if (CollectionChanged != null)
            {
                // Cleared so listeners reading Indexes during a single-item event do not see the
                // list from an earlier batch; this happens only when a listener is attached.
                indexes = null;
                CollectionChanged(this, new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Add, newElement, count - 1));
            }
        }

        public void RemoveElement(int index, TagWrapper removedElement)
        {
            if (index < 0)
                throw new ArgumentException();

            if (removedElement == null)
                throw new ArgumentException();

            if (removeChangedTagHandler != null)
                removeChangedTagHandler.Invoke(index, removedElement);

            // Clamped so removing from an already empty count cannot make it negative.
            count--;
            if (count < 0)
                count = 0;

            if (CollectionChanged != null)
            {
                indexes = null;
                CollectionChanged(this, new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Remove, removedElement, index));
            }
        }

        /// <summary>
        /// Pairs indexes[i] with items[i]. Null items are skipped for the delegate and the count,
        /// yet stay in the list sent with the event. The event reports the last index as its
        /// position, e.g. indexes {2, 5, 7} gives 7, so listeners needing every position must read
        /// Indexes.
        /// </summary>
        public void RemoveManyElements(List<int> indexes, List<TagWrapper> items)
        {
            if (indexes == null || items == null || indexes.Count != items.Count || indexes.Count < 1)
                throw new ArgumentException();

            for (int i = 0; i < indexes.Count; i++)
            {
                int index = indexes[i];
                TagWrapper removedElement = items[i];

                if (removedElement == null)
                    continue;

                if (removeChangedTagHandler != null)
                    removeChangedTagHandler.Invoke(index, removedElement);

                count--;
                if (count < 0)
                    count = 0;
            }

            if (CollectionChanged != null)
            {
                // The caller's list object itself is kept, so later changes the caller makes to it
                // show through Indexes.
                this.indexes = indexes;
                CollectionChanged(this, new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Remove, items, indexes[indexes.Count - 1]));
            }
        }

        /// <summary>
        /// Unlike batch removal, null items are not skipped: every entry goes to the insert
        /// delegate and raises the count. The event reports the first index, e.g. indexes {3, 4, 9}
        /// gives 3.
        /// </summary>
        public void InsertManyElements(List<int> indexes, List<TagWrapper> items)
        {
            if (indexes == null || items == null || indexes.Count != items.Count || indexes.Count < 1)
                throw new ArgumentException();

            for (int i = 0; i < indexes.Count; i++)
            {
                int index = indexes[i];
                TagWrapper insertedElement = items[i];

                if (insertChangedTagDelegate != null)
                    insertChangedTagDelegate.Invoke(index, insertedElement);

                count++;
            }

            if (CollectionChanged != null)
            {
                this.indexes = indexes;
                CollectionChanged(this, new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Add, items, indexes[0]));
            }
        }

        /// <summary>
        /// The index is only checked for being non-negative; there is no upper bound against count.
        /// </summary>
        public void InsertElement(int index, TagWrapper addedElement)
        {
            if (index < 0)
                throw new ArgumentException();

            if (addedElement == null)
                throw new ArgumentException();

            if (insertChangedTagDelegate != null)
                insertChangedTagDelegate.Invoke(index, addedElement);

            count++;

            if (CollectionChanged != null)
            {
                indexes = null;
                CollectionChanged(this, new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Add, addedElement, index));
            }
        }

        /// <summary>
        /// Holds the batch list from the latest many-element call that had listeners, and null
        /// after a single-element call that had listeners.
        /// </summary>
        private List<int> indexes = null;
        public List<int> Indexes
        {
            get { return indexes; }
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string s)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(s));
        }

        #endregion

        #region INotifyCollectionChanged Members

        /// <summary>
        /// Raised synchronously after count has changed, so handlers already see the new Count.
        /// </summary>
        public event System.Collections.Specialized.NotifyCollectionChangedEventHandler CollectionChanged;

        #endregion
    }
}
