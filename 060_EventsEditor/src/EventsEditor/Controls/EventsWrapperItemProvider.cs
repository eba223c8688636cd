/*
 * Adapts caller-supplied delegates into an item provider for the data-virtualization layer. Page
 * fetches and unloads go to those handlers, while the provider itself keeps only a running item
 * count. Add, remove and insert calls adjust that count, call the matching handler and raise
 * CollectionChanged so bound views can update. The count given at construction must match the
 * backing data, because FetchRange reports it as the overall count and nothing here reads it again
 * from the source.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using WPFHelpers.DataVirtualization;

namespace EventsEditor.Controls
{
    public class EventsWrapperItemProvider : IItemsProvider<EventsWrapper>, INotifyPropertyChanged, INotifyCollectionChanged
    {
        /// <summary>
        /// Running item count. Only the add, remove and insert methods change it; it is never
        /// recomputed from the fetch handler.
        /// </summary>
        private int _count;
        private FetchRangeDelegate _FetchRangeMethod;
        private UnloadPageDelegate _PageUnloadMethod;
        private AddChangedEventDelegate _AddChangedEventMethod;
        private InsertChangedEventDelegate _InsertChangedEventMethod;
        private RemoveChangedEventDelegate _RemoveChangedEventMethod;

        public EventsWrapperItemProvider(int count, FetchRangeDelegate fetchHandler, UnloadPageDelegate unloadHandler, AddChangedEventDelegate addChangedEventHandler,
            InsertChangedEventDelegate insertChangedEventDelegate, RemoveChangedEventDelegate removeChangedEventHandler)
        {
            _count = count;
            _FetchRangeMethod = fetchHandler;
            _PageUnloadMethod = unloadHandler;
            _AddChangedEventMethod = addChangedEventHandler;
            _RemoveChangedEventMethod = removeChangedEventHandler;
            _InsertChangedEventMethod = insertChangedEventDelegate;
        }

        public int Count { get { return _count; } }

        public event PropertyChangedEventHandler PropertyChanged;

        public IList<EventsWrapper> FetchRange(int startIndex, int pageCount, out int overallCount)
        {
            // Stays null when no fetch handler was supplied, so callers get null rather than an
            // empty list.
            IList < EventsWrapper > returnValue = null;
            if (_FetchRangeMethod != null)
            {
                returnValue = _FetchRangeMethod(startIndex, pageCount);

            }
            // The overall count comes from the tracked counter, not from the fetched page. For
            // example, a provider built with 100 items that then gets two AddElement calls reports
            // 102.
            overallCount = this.Count;
            return returnValue;
        }

        public void UnloadPage(int startIndex, IList<EventsWrapper> page)
        {
            if (_PageUnloadMethod != null)
            {
                _PageUnloadMethod(startIndex, page);
            }
        }

        public void AddElement(EventsWrapper newElement)
        {
            if (newElement == null)
                throw new ArgumentException();
            _count++;
            if (CollectionChanged != null)
            {
                // The new item is reported at the last position: when _count rises from 5 to 6,
                // the index passed is 5.
                NotifyCollectionChangedEventArgs arg = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, newElement, _count - 1);
                CollectionChanged(this, arg);
            }
            if(_AddChangedEventMethod != null)
            {
                _AddChangedEventMethod(newElement);
            }
        }

        public void RemoveElement(int index, EventsWrapper removedElement)
        {
            if (removedElement == null)
                throw new ArgumentException();
            if (index < 0)
                throw new ArgumentException();
            _count--;
            // Clamps at zero, so removing from an empty provider leaves Count at 0 instead of
            // going negative.
            if(_count < 0)
            {
                _count = 0;
            }
            if (_RemoveChangedEventMethod != null)
                _RemoveChangedEventMethod(index, removedElement);
            if (CollectionChanged != null)
            {
                NotifyCollectionChangedEventArgs arg = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removedElement, index);
                CollectionChanged(this, arg);
            }
        }

        public void RemoveManyElements(List<int> indexes, List<EventsWrapper> items)
        {
        }

        /// <summary>
        /// Unlike AddElement, the caller picks the position; the index is only checked for being
        /// non-negative, not compared with Count.
        /// </summary>
        public void InsertElement(int index, EventsWrapper addedElement)
        {
            if (addedElement == null)
                throw new ArgumentException();
            if (index < 0)
                throw new ArgumentException();
            if (_InsertChangedEventMethod != null)
                _InsertChangedEventMethod(index, addedElement);
            if (CollectionChanged != null)
            {
                NotifyCollectionChangedEventArgs arg = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, addedElement, index);
                CollectionChanged(this, arg);
            }
            // The count rises only after the handler and listeners have run, so during those calls
            // they still see the previous Count.
            _count++;
        }

        public void InsertManyElements(List<int> indexes, List<EventsWrapper> items)
        {

        }

        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;
    }
}
