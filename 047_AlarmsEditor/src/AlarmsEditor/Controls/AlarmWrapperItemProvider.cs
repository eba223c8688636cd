using System;
using System.Collections.Generic;
using System.ComponentModel;
using WPFHelpers.DataVirtualization;
using System.Collections.Specialized;

namespace AlarmsEditor.Controls
{
    /// <summary>
    /// Item provider for a virtualized list of alarms. The count is tracked here and is not read
    /// from the fetched data, so every add, insert or remove must go through this class to keep it
    /// in step.
    /// </summary>
    public class AlarmWrapperItemProvider : IItemsProvider<AlarmItemWrapper>, INotifyPropertyChanged, INotifyCollectionChanged
    {
        #region Private Members

        private int count;
        private FetchRangeDelegate fetchRangeImpl;
        private UnloadPageDelegate unloadPageImpl;
        private AddChangedAlarmDelegate addChangedAlarm;
        private InsertChangedAlarmDelegate insertChangedAlarm;
        private RemoveChangedAlarmDelegate removeChangedAlarm;


        #endregion

        #region Ctor

        /// <summary>
        /// Creates ItemProvider.
        /// </summary>
        /// <param name="count">The amount of items returned by this item provider</param>
        /// <param name="fetchHandler">Delegate stub the handler fetching a range of items into the collection.</param>
        /// <param name="unloadHandler">Delegate stub the handler unloading a specific page.</param>
        public AlarmWrapperItemProvider(int count, FetchRangeDelegate fetchHandler, UnloadPageDelegate unloadHandler,
                                        AddChangedAlarmDelegate addChangedAlarmHandler, InsertChangedAlarmDelegate insertChangedAlarmHandler, RemoveChangedAlarmDelegate removeChangedAlarmHandler)
        {
            this.count = count;
            this.fetchRangeImpl = fetchHandler;
            this.unloadPageImpl = unloadHandler;
            this.addChangedAlarm = addChangedAlarmHandler;
            this.insertChangedAlarm = insertChangedAlarmHandler;
            this.removeChangedAlarm = removeChangedAlarmHandler;
        }


        #endregion

        #region Implementation of IItemsProvider<Tag>

        /// <summary>
        /// Determines the amount of items provided by this item provider.
        /// </summary>
        public int Count
        {
            get { return count; }
        }

        /// <summary>
        /// Fetches the range of items.
        /// This method is safe to be called from a thread other than the main UI thread.
        /// </summary>
        /// <param name="startIndex">The start index.</param>
        /// <param name="pageCount">The amount of items to fetch.</param>
        /// <returns>The requested range of items.</returns>
        public IList<AlarmItemWrapper> FetchRange(int startIndex, int pageCount, out int overallCount)
        {
            IList<AlarmItemWrapper> result = null;
            if (fetchRangeImpl != null)
            {
                result = fetchRangeImpl(startIndex, pageCount);
            }

            // The count is reported after the fetch, so the caller gets the total as it stands
            // once the page is loaded. Result stays null when no fetch handler was given.
            overallCount = Count;
            return result;
        }

        /// <summary>
        /// Unloads a page. Derived classes may implement this method to clean up things.
        /// </summary>
        /// <param name="startIndex">Index of the page's first item.</param>
        /// <param name="page">The page to unload.</param>
        public void UnloadPage(int startIndex, IList<AlarmItemWrapper> page)
        {
            if (unloadPageImpl != null)
            {
                unloadPageImpl(startIndex, page);
            }
        }

        public void AddElement(AlarmItemWrapper newElement)
        {
            if (newElement == null)
                return;
            if(addChangedAlarm != null)
                addChangedAlarm(newElement);
            // The count is raised only after the add handler has run, so listeners see the new
            // item at index count-1. For example, with 5 items the added item is reported at index
            // 5.
            count++;
            if(this.CollectionChanged != null)
                this.CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, newElement, count-1));
        }

        public void RemoveElement(int index, AlarmItemWrapper removedElement)
        {
            // A null item or a negative index ends the call early, and nothing changes: no handler
            // runs, the count stays the same and no event is raised.
            if (removedElement == null || index < 0)
                return; // we do not know what item to remove so return;
            if (removeChangedAlarm != null)
                removeChangedAlarm(index, removedElement);
            // The count is clamped at zero, so removing from an empty provider leaves it at 0, yet
            // the Remove event is still raised.
            count--;
            if (count < 0)
                count = 0;
            if (CollectionChanged != null)
                CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removedElement, index));
        }

        public void RemoveManyElements(List<int> indexes, List<AlarmItemWrapper> items)
        {
        }

        public void InsertElement(int index, AlarmItemWrapper addedElement)
        {
            if (addedElement == null)
                return; // we do not know what item to add so return;
            // A negative index is ignored. An index past the count is not checked here and is
            // handed to the insert handler unchanged.
            if (index < 0)
                return;
            if (insertChangedAlarm != null)
                insertChangedAlarm(index, addedElement);
            // The Add event carries the given index, not the end position, so listeners can shift
            // the items that follow it.
            count++;
            if (this.CollectionChanged != null)
                this.CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, addedElement, index));
        }
        
        public void InsertManyElements(List<int> indexes, List<AlarmItemWrapper> items)
        {
        }
        
        public event PropertyChangedEventHandler PropertyChanged;

        void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        #endregion
    }
}
