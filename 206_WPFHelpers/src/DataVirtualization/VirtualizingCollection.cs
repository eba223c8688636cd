/*
 * Exposes a large data source to WPF as an indexable, observable list of DataWrapper items while
 * holding only some pages of it in memory. Reading an index maps it to a page number and offset,
 * loads that page through the items provider if it is missing or too short, may prefetch a
 * neighbouring page, and unloads pages that are not in use and have sat untouched past a timeout.
 * Add, insert and remove calls are only forwarded to the provider. The collection reacts to the
 * provider's own change events by reloading Count, patching or dropping cached pages and
 * re-raising CollectionChanged. Count is loaded lazily on first read and is reassigned after every
 * page fetch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Kernel.Helpers;

namespace WPFHelpers.DataVirtualization
{
    /// <summary>
    /// This class is a generic collection that automatically retrieves 
    /// or "virtualizes" data from the server as needed.
    /// </summary>
    /// <remarks>
    /// As items are accessed through the index operator, adjacent pages
    /// are retrieved from the server preemptively.
    /// In this way, we can prevent the issue of massive data downloads
    /// before the user is even able to view them.  At the same time,
    /// if the user continues to access data outside of what has already
    /// been cached, additional "pages" will continue to be fetched as
    /// required.  Also, whenever the hosting control re-uses display elements
    /// through virtualization, sequential look-ups will result in 
    /// very few page misses since adjacent items are retrieved early.
    /// None of this virtualization would matter however if the initial
    /// count wasn't known.
    /// </remarks>
    /// <typeparam name="T">The type of object stored in the collection</typeparam>

    public class VirtualizingCollection<T> : INotifyPropertyChanged, IList<DataWrapper<T>>, 
        IList, INotifyCollectionChanged
        where T : class
    {
        /// <summary>
        /// Source of counts and page data and target of every edit; its PropertyChanged and
        /// CollectionChanged events drive the cache updates below.
        /// </summary>
        readonly IItemsProvider<T> _ItemsProvider;
        /// <summary>
        /// Items per page; an index maps to page key index / PageSize and offset index % PageSize.
        /// </summary>
        readonly int _PageSize;
        /// <summary>
        /// Milliseconds a page that is not in use may stay untouched before CleanUpPages unloads
        /// it.
        /// </summary>
        readonly long _PageTimeout;
        /// <summary>
        /// Cached item count; -1 means not loaded yet, which makes the Count getter call LoadCount.
        /// </summary>
        int _Count;
        PropertyChangedEventHandler _PropertyChanged;
        /// <summary>
        /// Page cache keyed by page number; page N covers items from N * PageSize onward.
        /// </summary>
        Dictionary<int, DataPage<T>> _Pages;
        /// <summary>
        /// Backing delegate for CollectionChanged, updated without locks by the event accessors.
        /// </summary>
        NotifyCollectionChangedEventHandler _CollectionChanged;

        #region constructors
        /// <summary>
        /// Starts from defaults of 100 items per page and a 10000 ms timeout, then replaces both
        /// with the arguments. Of the three constructors, only this one subscribes to the
        /// provider's CollectionChanged, so only collections built with it patch their cache when
        /// the provider adds or removes items.
        /// </summary>
        public VirtualizingCollection(IItemsProvider<T> itemsProvider, int pageSize, int pageTimeout)
        {
            _PageSize = 100;
            _PageTimeout = 10000;
            _Count = -1;
            _Pages = new Dictionary<int, DataPage<T>>();

            _ItemsProvider = itemsProvider;

            _ItemsProvider.PropertyChanged += OnItemsProviderPropertyChanged;
            _ItemsProvider.CollectionChanged += OnItemsProviderCollectionChanged;
            _PageSize = pageSize;
            _PageTimeout = pageTimeout;
        }

        /// <summary>
        /// Uses the given page size with the default 10000 ms timeout and listens only to the
        /// provider's property changes.
        /// </summary>
        public VirtualizingCollection(IItemsProvider<T> itemsProvider, int pageSize)
        {
            _PageSize = 100;
            _PageTimeout = 10000;
            _Count = -1;
            _Pages = new Dictionary<int, DataPage<T>>();

            _ItemsProvider = itemsProvider;
            _ItemsProvider.PropertyChanged += OnItemsProviderPropertyChanged;
            _PageSize = pageSize;
        }

        /// <summary>
        /// Uses the defaults of 100 items per page and 10000 ms, listening only to the provider's
        /// property changes.
        /// </summary>
        public VirtualizingCollection(IItemsProvider<T> itemsProvider)
        {
            _PageSize = 100;
            _PageTimeout = 10000;
            _Count = -1;
            _Pages = new Dictionary<int, DataPage<T>>();

            _ItemsProvider = itemsProvider;
            _ItemsProvider.PropertyChanged += OnItemsProviderPropertyChanged;
        }
        #endregion

        #region events /////////////////////////////////////////////////////////////////
        /// <summary>
        /// If ItemsProvider is notifying an external change to the count,
        /// recalculate it and then notify the inner list as well
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnItemsProviderPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reloading goes through the Count setter, so this collection raises its own
            // PropertyChanged for Count in turn.
            if (e.PropertyName == nameof(Count))
                LoadCount();
        }

        /// <summary>
        /// Turns one provider add or remove into cache edits and one CollectionChanged event on
        /// this collection; a null sender or argument is ignored.
        /// </summary>
        private void OnItemsProviderCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (sender == null || e == null)
                return;

            // Count is reloaded first, so the wrappers read below and the Add bound check further
            // down see the new total.
            LoadCount();
            if (_CollectionChanged == null)
                return;

            DataWrapper<T> dw = null;
            IList<DataWrapper<T>> data = null;
            // For Add the changed items and start index come from the new items; for every other
            // action they come from the old items.
            IList changed = e.Action == NotifyCollectionChangedAction.Add ? e.NewItems : e.OldItems;
            int index = e.Action == NotifyCollectionChangedAction.Add ? e.NewStartingIndex : e.OldStartingIndex;

            // A single change captures one wrapper for the event: a removed item is read from the
            // cache before it is cut out, and an added item is wrapped at its new index.
            if (changed.Count == 1)
            {
                if (e.Action == NotifyCollectionChangedAction.Remove)
                    dw = this[index];
                else if (e.Action == NotifyCollectionChangedAction.Add)
                    dw = new DataWrapper<T>(e.NewStartingIndex, (T)e.NewItems[0]);
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                // A provider implementing IItemsProviderManyElements reports scattered positions
                // in Indexes, matched to the changed items by position; otherwise the items form
                // one run from index, so removing 3 items at 10 reads 10, 11 and 12.
                var p = sender as IItemsProviderManyElements;
                data = new List<DataWrapper<T>>(changed.Count);
                for (int k = 0; k < changed.Count; ++k)
                {
                    int i = p != null ? p.Indexes[k] : index + k;
                    // Reading through the indexer may load pages; this happens before the pages
                    // are edited, so the removed items are still readable.
                    data.Add(this[i]);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // Added items are wrapped with the same index rule as removals: the provider's
                // Indexes if it supplies them, otherwise consecutive indexes from the start index.
                var s = sender as IItemsProviderManyElements;
                data = new List<DataWrapper<T>>(changed.Count);
                for (int k = 0; k < changed.Count; ++k)
                {
                    int i = s != null ? s.Indexes[k] : e.NewStartingIndex + k;
                    data.Add(new DataWrapper<T>(i, (T)e.NewItems[k]));
                }
            }

            // Cache edits run only after the wrappers above are captured.
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                if (changed.Count == 1)
                {
                    RemoveFromPages(index, changed.Count);
                }
                else
                {
                    var t = sender as IItemsProviderManyElements;
                    if (t != null)
                    {
                        // Scattered removals are applied one at a time, each at its reported
                        // index.
                        for (int k = 0; k < changed.Count; ++k)
                            RemoveFromPages(t.Indexes[k], 1);
                    }
                    else
                    {
                        RemoveFromPages(index, changed.Count);
                    }
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Add && index < Count - 1)
            {
                // Insertions reach the cache only below the last position; with Count now 50, an
                // add at index 49 fails the check above and leaves the cached pages unchanged.
                if (changed.Count == 1)
                {
                    InsertIntoPages(index, changed, changed.Count);
                }
                else
                {
                    var manyElements = sender as IItemsProviderManyElements;
                    if (manyElements != null)
                    {
                        // Each scattered item is inserted alone at its reported index, wrapped in
                        // a one-item list.
                        for (int k = 0; k < changed.Count; ++k)
                            InsertIntoPages(manyElements.Indexes[k], new List<object> { changed[k] }, 1);
                    }
                    else
                    {
                        InsertIntoPages(index, changed, changed.Count);
                    }
                }
            }

            // Multi-item changes are announced as Reset, so listeners re-read the list; a single
            // change re-raises the provider's action with the captured wrapper and index.
            if (data != null)
                _CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            else
                _CollectionChanged(this, new NotifyCollectionChangedEventArgs(e.Action, dw, index));
        }

        /// <summary>
        /// Removes items from a cached page and pulls the following items
        /// up from the next cached page.
        /// </summary>
        private void RemoveFromPages(int index, int count)
        {
            // With PageSize 100, removing 2 items at index 250 edits page 2 from offset 50;
            // nothing happens when that page is not cached.
            int pageIndex = index / PageSize;
            int pageOffset = index % PageSize;
            if (!_Pages.ContainsKey(pageIndex))
                return;

            // Each RemoveAt at the same offset shifts the rest down, so count calls remove a run
            // of count items.
            for (int f = 0; f < count; ++f)
            {
                _Pages[pageIndex].Items.RemoveAt(pageOffset);
            }

            // The first count items of the next cached page are appended, refilling the page to
            // its former length, but only as many as that page holds.
            if (_Pages.ContainsKey(pageIndex + 1))
            {
                for (int i = 0; i < count; ++i)
                {
                    if (_Pages[pageIndex + 1].Items.Count > i)
                        _Pages[pageIndex].Items.Add(_Pages[pageIndex + 1].Items[i]);
                }
            }

            // Every later page is unloaded, since its contents are now shifted by count and it is
            // fetched again when read.
            RemovePagesAfter(pageIndex);

            // Items from the removal point on move down by count. In the example, 252..299 become
            // 250..297, and the pulled-up 300 and 301 become 298 and 299.
            for (int l = pageOffset; l < _Pages[pageIndex].Items.Count; ++l)
            {
                _Pages[pageIndex].Items[l].Index -= count;
            }
        }

        /// <summary>
        /// Inserts items into a cached page, trims the page to the page size
        /// and renumbers the items behind the insertion point.
        /// </summary>
        private void InsertIntoPages(int index, System.Collections.IList items, int count)
        {
            // With PageSize 100, inserting one item at index 130 goes to page 1, offset 30;
            // nothing happens when that page is not cached.
            int pageIndex = index / PageSize;
            int pageOffset = index % PageSize;
            if (!_Pages.ContainsKey(pageIndex))
                return;

            for (int i = 0; i < count; ++i)
            {
                // The new wrapper gets a page-relative index here, which the renumbering loop
                // below replaces; an item that is not a T is stored as null data.
                DataWrapper<T> n = new DataWrapper<T>(pageOffset + i, items[i] as T);
                _Pages[pageIndex].Items.Insert(pageOffset + i, n);
            }

            // Items pushed past PageSize are dropped from the end, so the page never exceeds
            // PageSize items.
            while (_Pages[pageIndex].Items.Count > PageSize)
            {
                _Pages[pageIndex].Items.RemoveAt(_Pages[pageIndex].Items.Count - 1);
            }

            // Later pages are unloaded because their items are now shifted by the insertion.
            RemovePagesAfter(pageIndex);

            // Renumbers from the insertion point: in the example, offset 30 gets 130 and each
            // following item one more.
            int l = 0;
            for (int i = pageOffset; i < _Pages[pageIndex].Items.Count; ++i)
            {
                _Pages[pageIndex].Items[i].Index = index + l;
                l++;
            }
        }

        #endregion events

        #region Public Properties //////////////////////////////////////////////////////

        /// <summary>
        /// The ItemsProvider is responsible for all actual data retrieval/storage.
        /// All ItemsProviders are derived from IItemsProvider so that the collection
        /// can actually be implemented against an auto-generated webservice client,
        /// a local XML file, or any other data-source.
        /// </summary>
        public IItemsProvider<T> ItemsProvider => _ItemsProvider;

        /// <summary>
        /// This is the page length used by the collection.  Once the size
        /// has been changed however, it will have no affect because the 
        /// cache that stores data will not be refreshed.  This property
        /// is read-only to avoid this confusion.
        /// </summary>
        public int PageSize => _PageSize;

        /// <summary>
        /// In order to prevent excessive data in the cache, old containers are
        /// purged.
        /// </summary>
        public long PageTimeout => _PageTimeout;

        /// <summary>
        /// The Count property is virtualized as per the requirements of IList.  Specifically,
        /// once the Count is accessed, the ItemsProvider is used to 
        /// populate the count.  Overrides of LoadCount() may be necessary to get an accurate 
        /// count if resetting is enabled.
        /// </summary>
        public int Count
        {
            get
            {
                // The -1 marker is replaced before loading, so a read of Count made while
                // LoadCount runs returns 0 instead of loading again.
                if (_Count == -1)
                {
                    _Count = 0; // Make sure LoadCount only runs once.
                    LoadCount(); // LoadCount should set _Count to a correct value after retrieval.
                }

                return _Count;
            }
            // Each assignment raises PropertyChanged for Count, even when the value is unchanged;
            // LoadPage and RefreshDataSource assign it after every fetch.
            protected set
            {
                _Count = value;
                FirePropertyChanged(nameof(Count));
            }
        }
        #endregion Public Properties

        #region IList<DataWrapper<T>> Members // Partially Implemented

        /// <summary>
        /// Values that are not wrappers are ignored; the returned position is Count - 1 as read
        /// after forwarding to the provider.
        /// </summary>
        int IList.Add(object value)
        {
            if (value is DataWrapper<T>)
                Add((DataWrapper<T>)value);

            return Count - 1;
        }

        bool IList.Contains(object value)
        {
            if (value is DataWrapper<T>)
                return Contains((DataWrapper<T>)value);

            return false;
        }

        public DataWrapper<T> this[int index]
        {
            get
            {
                // With PageSize 100, index 257 is page 2, offset 57.
                int pageIndex = index / PageSize;
                int pageOffset = index % PageSize;

                // request primary page
                RequestPage(pageIndex, pageOffset);

                // An offset past the middle prefetches the next page if the count allows one, and
                // an offset before the middle prefetches the previous page; offset exactly
                // PageSize / 2 prefetches neither. For 257, 57 > 50, so page 3 loads when 2 <
                // Count / 100.
                if (pageOffset > PageSize / 2 && pageIndex < Count / PageSize)
                    RequestPage(pageIndex + 1);
                if (pageOffset < PageSize / 2 && pageIndex > 0)
                    RequestPage(pageIndex - 1);

                // remove stale pages
                CleanUpPages();

                // An offset the loaded page does not reach returns null, as does a negative index,
                // whose remainder keeps its sign in C#.
                if (pageOffset >= _Pages[pageIndex].Items.Count || pageOffset < 0)
                    return null;
                else
                {
                    if (_Pages[pageIndex].Items != null && _Pages[pageIndex].Items.Count > 0)
                        return _Pages[pageIndex].Items[pageOffset];

                    return null;

                }
            }
            set { throw new NotSupportedException(); }
        }

        object IList.this[int index]
        {
            get { return this[index]; }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Walks indexes up to Count, reading Count again on every step, so a full pass loads every
        /// page in turn while CleanUpPages may drop older ones.
        /// </summary>
        public IEnumerator<DataWrapper<T>> GetEnumerator()
        {
            for (int index_ = 0; index_ < Count; index_++)
            {
                yield return this[index_];
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// Add changes neither the cache nor Count itself; those follow only from the provider's
        /// events.
        /// </summary>
        public void Add(DataWrapper<T> item)
        {
            if (item == null || item.Data == null)
                throw new ArgumentException("item");

            _ItemsProvider.AddElement(item.Data);
        }


        /// <summary>
        /// Searches only cached pages, so an item on a page that is not loaded is reported as
        /// absent.
        /// </summary>
        public bool Contains(DataWrapper<T> item)
        {
            foreach (var page in _Pages.Values)
            {
                if (page.Items.Contains(item))
                    return true;
            }

            return false;
        }

        public void Clear()
        {
        }

        int IList.IndexOf(object value)
        {
            if (value is DataWrapper<T>)
                return IndexOf((DataWrapper<T>)value);

            return -1;
        }

        /// <summary>
        /// Returns page key * PageSize plus the offset of the first cached match, so offset 7 of
        /// page 3 with PageSize 100 gives 307; items on pages not loaded give -1.
        /// </summary>
        public int IndexOf(DataWrapper<T> item)
        {
            foreach (var page in _Pages)
            {
                var index = page.Value.Items.IndexOf(item);
                if (index != -1)
                    return PageSize * page.Key + index;
            }

            return -1;
        }

        /// <summary>
        /// index may equal Count, which allows an insert at the end; only the wrapper's data is
        /// passed on, not its Index.
        /// </summary>
        public void Insert(int index, DataWrapper<T> item)
        {
            if (index < 0 || index > Count)
                throw new ArgumentException("index");

            if (item == null || item.Data == null)
                throw new ArgumentException("item");

            _ItemsProvider.InsertElement(index, item.Data);

        }

        void IList.Insert(int index, object value)
        {
            if (value is DataWrapper<T>)
                Insert(index, (DataWrapper<T>)value);
        }

        /// <summary>
        /// Both lists go to the provider as given; when it reports the change, the handler above
        /// pairs them by position through Indexes.
        /// </summary>
        public void InsertMany(List<int> indexes, List<T> items)
        {
            if (indexes == null)
                throw new ArgumentException("indexes");
            if (items == null)
                throw new ArgumentException("items");

            _ItemsProvider.InsertManyElements(indexes, items);
        }

        /// <summary>
        /// Reads the wrapper through the indexer, which may load its page, then removes it by the
        /// wrapper's own Index and data; a null wrapper removes nothing.
        /// </summary>
        public void RemoveAt(int index)
        {
            if (index < 0)
                throw new ArgumentException("index");

            if (index >= 0 && index < Count)
            {
                var a = this[index];
                if (a != null)
                    _ItemsProvider.RemoveElement(a.Index, a.Data);
                return;
            }

            throw new ArgumentException("index");
        }

        void IList.Remove(object value)
        {

            if (value is DataWrapper<T>)
                Remove((DataWrapper<T>)value);
        }

        /// <summary>
        /// Returns true whatever the provider does; the wrapper's Index, not its position in a
        /// page, identifies the item to the provider.
        /// </summary>
        public bool Remove(DataWrapper<T> item)
        {
            if (item == null || item.Data == null)
                throw new ArgumentException("item");

            _ItemsProvider.RemoveElement(item.Index, item.Data);
            return true;
        }

        public void RemoveMany(List<int> indexes, List<T> items)
        {
            if (indexes == null)
                throw new ArgumentException("indexes");
            if (items == null)
                throw new ArgumentException("items");

            _ItemsProvider.RemoveManyElements(indexes, items);
        }

        public void CopyTo(DataWrapper<T>[] array, int arrayIndex)
        {
            throw new NotSupportedException();
        }

        void ICollection.CopyTo(Array array, int index)
        {
            throw new NotSupportedException();
        }

        public object SyncRoot => this;
        public bool IsSynchronized => false;
        public bool IsReadOnly => true;
        public bool IsFixedSize => false;
#endregion

#region INotifyPropertyChanged Members

        /// <summary>
        /// Compare-and-swap loop: the combined delegate is stored only if the field still holds the
        /// value read, otherwise it retries with the newer value, so concurrent subscriptions are
        /// not lost without a lock.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler a;
                PropertyChangedEventHandler c = this._PropertyChanged;
                do
                {
                    a = c;
                    PropertyChangedEventHandler d = (PropertyChangedEventHandler)Delegate.Combine(a, value);
                    c = Interlocked.CompareExchange(ref this._PropertyChanged, d, a);
                } while (a != c);
            }
            // Unsubscribing uses the same retry loop with Delegate.Remove.
            remove
            {
                PropertyChangedEventHandler a;
                PropertyChangedEventHandler c = this._PropertyChanged;
                do
                {
                    a = c;
                    PropertyChangedEventHandler d = (PropertyChangedEventHandler)Delegate.Remove(a, value);
                    c = Interlocked.CompareExchange(ref this._PropertyChanged, d, a);
                } while (a != c);

            }
        }

        /// <summary>
        /// Reads the field into a local once, so a handler removed on another thread between the
        /// check and the call does not lead to a null invocation.
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            var handler = _PropertyChanged;
            if (handler != null)
                handler(this, e);
        }

        protected void FirePropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Data Fetching /////////////////////////////////////////////////

        /// <summary>
        /// Unloads each page that is not in use and was last touched more than PageTimeout ms ago,
        /// giving its data back through UnloadPage before dropping it; page 0 is always kept.
        /// </summary>
        public void CleanUpPages()
        {
            // Keys are copied to an array, so pages can be removed from the dictionary during the
            // loop.
            int[] keys = _Pages.Keys.ToArray();
            for (int i = 0; i < keys.Length; i++)
            {
                int key = keys[i];
                if (key != 0)
                {
                    if (_Pages.TryGetValue(key, out DataPage<T> page))
                    {
                        if (page.IsInUse == false)
                        {
                            var span = DateTime.Now - _Pages[key].TouchTime;
                            if (span.TotalMilliseconds > _PageTimeout)
                            {
                                _ItemsProvider.UnloadPage(key * PageSize, page.Items.Cast<DataWrapper<T>>().Select(wrapper => wrapper.Data).ToList());
                                _Pages.Remove(key);
                                Trace.WriteLine("Removed Page: " + key.ToString());
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unloads and drops every cached page after pageIndex, whatever its use or age; a negative
        /// pageIndex throws.
        /// </summary>
        private void RemovePagesAfter(int pageIndex)
        {
            if (pageIndex < 0)
                throw new System.ArgumentException();

            int[] keys = _Pages.Keys.ToArray();
            for (int d = 0; d < keys.Length; d++)
            {
                int key = keys[d];
                if (key != 0 && key > pageIndex)
                {
                    if (_Pages.TryGetValue(key, out DataPage<T> page))
                    {
                        var items = page.Items.Cast<DataWrapper<T>>().Select(wrapper => wrapper.Data).ToList();
                        _ItemsProvider.UnloadPage(key * PageSize, items);
                        _Pages.Remove(key);
                        System.Diagnostics.Trace.WriteLine("Removed Page: " + key.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Unloads every cached page and fetches its range again from the
        /// ItemsProvider.  Useful after the data source has been changed unexpectedly.
        /// </summary>
        public void RefreshDataSource()
        {
            // Each page is fetched again from key * PageSize for the number of items it currently
            // holds, not PageSize, and Count is reset from the total each fetch reports.
            int[] keys = _Pages.Keys.ToArray();
            int i = 0;
            while (i < keys.Length)
            {
                int key = keys[i];
                if (_Pages.TryGetValue(key, out var page))
                {
                    var items = page.Items.Cast<DataWrapper<T>>().Select(wrapper => { return wrapper.Data; }).ToList();
                    _ItemsProvider.UnloadPage(key * PageSize, items);
                    var fresh = _ItemsProvider.FetchRange(key * PageSize, items.Count, out var total);
                    PopulatePage(key, fresh);
                    Count = total;
                }
                i++;
            }
        }

        /// <summary>
        /// Creates and loads a missing page of min(PageSize, Count - start) items, so with Count
        /// 250 page 2 gets 50. A cached page is only touched, which keeps it from timing out.
        /// </summary>
        protected virtual void RequestPage(int pageIndex)
        {
            if (!_Pages.ContainsKey(pageIndex))
            {
                int count = Math.Min(PageSize, Count - pageIndex * PageSize);
                var page = new DataPage<T>(pageIndex * PageSize, count);
                _Pages.Add(pageIndex, page);

                System.Diagnostics.Trace.WriteLine("Added page: " + pageIndex.ToString());
                LoadPage(pageIndex, count);
            }

            _Pages[pageIndex].TouchTime = DateTime.Now;
        }

        /// <summary>
        /// Like the one-argument overload, but it also reloads a cached page that holds no item at
        /// pageOffset.
        /// </summary>
        protected virtual void RequestPage(int pageIndex, int pageOffset)
        {
            if (!_Pages.ContainsKey(pageIndex))
            {
                int count = Math.Min(PageSize, Count - pageIndex * PageSize);
                var page = new DataPage<T>(pageIndex * PageSize, count);
                _Pages.Add(pageIndex, page);

                System.Diagnostics.Trace.WriteLine("Added page: " + pageIndex.ToString());
                LoadPage(pageIndex, count);
            }
            else if (_Pages[pageIndex].Items.Count <= pageOffset)
            {
                int count = Math.Min(PageSize, Count - pageIndex * PageSize);
                // we aren't ready.  This will request it again
                var page = new DataPage<T>(pageIndex * PageSize, count, _Pages[pageIndex].Items);
                _Pages[pageIndex] = page;

                System.Diagnostics.Trace.WriteLine("Updated page: " + pageIndex.ToString());
                LoadPage(pageIndex, count);
            }

            // Refreshing TouchTime on every request keeps pages that are in active use from timing
            // out.
            _Pages[pageIndex].TouchTime = DateTime.Now;
        }

        /// <summary>
        /// Data for a page that is no longer cached is discarded.
        /// </summary>
        protected virtual void PopulatePage(int pageIndex, IList<T> dataItems)
        {
            System.Diagnostics.Trace.WriteLine("Page populated: " + pageIndex.ToString());
            if (_Pages.TryGetValue(pageIndex, out var page))
            {
                page.Populate(dataItems);
            }
        }

        /// <summary>
        /// Drops every cached page at once by swapping in an empty dictionary; UnloadPage is not
        /// called for them.
        /// </summary>
        protected void EmptyCache()
        {
            _Pages = new Dictionary<int, DataPage<T>>();
        }

        /// <summary>
        /// Assigns through the Count setter, so PropertyChanged for Count follows every reload.
        /// </summary>
        protected virtual void LoadCount()
        {
            Count = FetchCount();
        }

        /// <summary>
        /// If the page already holds any data, it is given back through UnloadPage before the range
        /// is fetched again; the total reported by the fetch then replaces Count.
        /// </summary>
        protected virtual void LoadPage(int pageIndex, int pageLength)
        {
            int total = 0;
            if (_Pages[pageIndex].Items.Any(dataWrapper => dataWrapper.Data != null))
            {
                _ItemsProvider.UnloadPage(pageIndex * PageSize, _Pages[pageIndex].Items.Cast<DataWrapper<T>>().Select(wrapper => { return wrapper.Data; }).ToList());
            }
            PopulatePage(pageIndex, FetchPage(pageIndex, pageLength, out total));
            Count = total;
        }
        #endregion 

        /// <summary>
        /// Fetches the items of a page from the ItemsProvider
        /// </summary>
        protected IList<T> FetchPage(int pageIndex, int pageLength, out int count)
        {
            // The start is always pageIndex * PageSize; pageLength limits only how many items are
            // requested.
            return ItemsProvider.FetchRange(pageIndex * PageSize, pageLength, out count);
        }

        /// <summary>
        /// Fetches the total number of items from the ItemsProvider
        /// </summary>
        protected int FetchCount()
        {
            // Reads the provider's own Count property each time, with no caching here.
            return ItemsProvider.Count;
        }

        /// <summary>
        /// Same lock-free compare-and-swap pattern as PropertyChanged, comparing against the value
        /// last read.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged
        {
            add
            {
                NotifyCollectionChangedEventHandler a;
                NotifyCollectionChangedEventHandler c = _CollectionChanged;
                do
                {
                    a = c;
                    var d = (NotifyCollectionChangedEventHandler)Delegate.Combine(a, value);
                    c = Interlocked.CompareExchange(ref _CollectionChanged, d, c);
                } while (a != c);
            }
            remove
            {
                NotifyCollectionChangedEventHandler a;
                NotifyCollectionChangedEventHandler c = _CollectionChanged;
                do
                {
                    a = c;
                    var d = (NotifyCollectionChangedEventHandler)Delegate.Remove(a, value);
                    c = Interlocked.CompareExchange(ref _CollectionChanged, d, c);
                } while (a != c);
            }
        }

        /// <summary>
        /// Calls fApply on the data of every item in cached pages marked in use; its returned bool
        /// is ignored, and data may be null.
        /// </summary>
        public void ApplyToInUseMembers(Func<T, bool> fApply)
        {
            foreach (var page in _Pages.Values)
            {
                if (page.IsInUse)
                {
                    foreach (var item in page.Items)
                    {
                        fApply(item.Data);
                    }
                }
            }
        }

        /// <summary>
        /// Same as above, but for every cached page whether in use or not; items on pages not
        /// loaded are not visited.
        /// </summary>
        public void ApplyToAllMembers(Func<T, bool> fApply)
        {
            foreach (var page in _Pages.Values)
            {
                foreach (var item in page.Items)
                {
                    fApply(item.Data);
                }
            }
        }
    }
}
