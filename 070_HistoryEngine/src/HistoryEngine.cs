/*
 * Records and serves history for runtime tags. ProcessTagTree walks a tag tree and subscribes or
 * unsubscribes value and quality events. Each event is kept in propertyEventMap, and on first
 * subscription HistoryManager gets a current sample. Queries arrive through HistoryService events
 * hooked in the constructor and are routed by each tag's HistoryType. Type 0 reads per-day files
 * plus the unsaved cache; other types read the database through HistoryManager. getHistoryData
 * reads per-day files while holding a machine-wide named mutex.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using ConfigSuite.ProjectSettings;
using Kernel.Engine;
using Kernel.History;
using Kernel.Helpers;
using Kernel.Tag;
using ZentaDex.Libs;
using HistoryEditor;
using GrpcService.Services;
using Timer = System.Timers.Timer;
using HistoryItem = Kernel.History.HistoryItem;

namespace HistoryEngine
{
    public partial class HistoryEngine : AbstractEngine
    {
        #region Private Properties
        /// <summary>
        /// Each subscribed value or quality property mapped to the event object subscribed on it;
        /// ProcessTagProperty uses it to skip a repeat subscription, replace an event that is no
        /// longer subscribed, or find the event to unsubscribe.
        /// </summary>
        private Dictionary<ITagProperty, ITagEvent> propertyEventMap;

        /// <summary>
        /// Created once in the constructor; every file, unsaved-cache and database read in this
        /// class goes through it.
        /// </summary>
        private HistoryManager historyManager;

        private Dictionary<HistoryDocument, ITagEvent> documentEvents;

        private Dictionary<string, List<DateTime>> fileTimestamps;

        private Dictionary<string, List<HistoryEngItem>> cachedHistoryItems;

        private List<HistoryDocument> pendingDocuments;

        private TimedTagRemover m_remover;

        private bool handlersRegistered;

        // Storage path for history data.
        private string historyFilePath;

        protected List<Timer> lstTimer;

        private Dictionary<string, List<HistoryTagValues>> tagValueCache;

        private Task backgroundTask;

        private Thread worker;

        private static HistoryEngine instance;
        #endregion

        #region Public Methods
        public HistoryManager Manager
        {
            get { return historyManager; }
        }
        /// <summary>
        /// Returns the live dictionary, not a copy, so callers see and can change the engine's own
        /// instance.
        /// </summary>
        public Dictionary<string, List<HistoryEngItem>> TagsHistory
        {
            get { return cachedHistoryItems; }
        }

        // re-entrant mutex
        public const string MUTEX_KEY_READWRITE_FILE = "MUTEX_KEYFILE";

        #endregion

        #region Constructor
        /// <summary>
        /// The HistoryService events are static, so after subscribing they hold references to this
        /// instance and keep it reachable while the handlers stay attached.
        /// </summary>
        public HistoryEngine()
        {
            propertyEventMap = new Dictionary<ITagProperty, ITagEvent>();
            historyManager = new HistoryManager();
            documentEvents = new Dictionary<HistoryDocument, ITagEvent>();
            fileTimestamps = new Dictionary<string, List<DateTime>>();
            cachedHistoryItems = new Dictionary<string, List<HistoryEngItem>>();
            m_remover = new TimedTagRemover();

            string parentPath = Paths.HistoryPath;
            this.historyFilePath = Path.Combine(parentPath, "History");

            lstTimer = new List<Timer>();
            tagValueCache = new Dictionary<string, List<HistoryTagValues>>();

            //Subscribe services for HistoryService
            HistoryService.GetHistory += OnGetHistory;
            HistoryService.GetFirstHistoricDateEvent += OnGetFirstHistoricDate;
            HistoryService.GetTagsHistory += OnGetTagsHistory;
        }
        #endregion

        #region Private Methods
        #region Subscribe For History Grpc Service 

        private HistoryItem[] ReadHistory(string tagName, DateTime start, DateTime end, long interval)
        {
            return ReadTagHistory(tagName, start, end, interval);
        }

        /// <summary>
        /// Handler for HistoryService.GetHistory; it gives null for an empty tag name or a tag with
        /// no configured history item.
        /// </summary>
        private HistoryItem[] OnGetHistory(string tagName, DateTime start, DateTime end, long interval)
        {
            return ReadTagHistory(tagName, start, end, interval);
        }

        /// <summary>
        /// Handler for HistoryService.GetTagsHistory.
        /// </summary>
        private HistoryItem[] OnGetTagsHistory(List<string> tagNames, DateTime start, DateTime end, long interval)
        {
            return ReadTagsHistory(tagNames, start, end, interval);
        }

        #endregion

        /// <summary>
        /// Returns null when the name is empty or Manager has no item for it; otherwise an array,
        /// which may be empty.
        /// </summary>
        private HistoryItem[] ReadTagHistory(string tagName, DateTime start, DateTime end, long interval)
        {
            List<HistoryItem> coll;
            if (!string.IsNullOrEmpty(tagName))
            {
                HistoryEditor.HistoryItem item = Manager.GetHistoryItem(tagName);
                if (null != item)
                {
                    // Type 0 is read from per-day files plus unsaved entries and honours interval;
                    // any other type goes to the database, where interval is not passed.
                    if (item.HistoryType == 0)
                    {
                        coll = this.GetHistoryFromOwnerFile(tagName, start, end, interval);
                    }
                    else
                    {
                        coll = this.GetHistoryFromDatabase(tagName, item, start, end);
                    }
                    return coll.ToArray();
                }
                return null;
            }
            return null;
        }

        /// <summary>
        /// Null for a null or empty list, and also if Manager is null while looping, which drops
        /// anything already collected. Names repeated in any letter case are read once.
        /// </summary>
        private HistoryItem[] ReadTagsHistory(List<string> tagNames, DateTime start, DateTime end, long interval)
        {
            if (tagNames == null || tagNames.Count == 0)
            {
                return null;
            }

            var collections = new List<HistoryItem>();
            var mergedTagsList = new List<string>();

            foreach (string tagName in tagNames)
            {
                // A tag is skipped once it is in mergedTagsList, including tags already filled by
                // an earlier single-table document read. With ["A","B"], both in one document,
                // reading A queries the database once, adds items for A and B, and marks B, so the
                // B pass does nothing.
                if (!mergedTagsList.Contains(tagName, StringComparer.OrdinalIgnoreCase))
                {
                    if (Manager == null)
                    {
                        return null;
                    }

                    HistoryEditor.HistoryItem item = Manager.GetHistoryItem(tagName);
                    if (item != null)
                    {
                        if (item.HistoryType == 0)
                        {
                            collections.AddRange(GetHistoryFromOwnerFile(tagName, start, end, interval));
                            mergedTagsList.Add(tagName);
                        }
                        else
                        {
                            // When the tag belongs to a single-table document, one database query
                            // serves every requested tag in that document; without one, the tag is
                            // read on its own below.
                            HistoryDocument doc = Manager.GetSingleTableDocument(tagName);
                            if (doc != null)
                            {
                                // The full requested list is passed so one query can return rows
                                // for several tags; they are split out per tag below.
                                var itemCollections = GetHistoryFromDatabase(tagName, tagNames, item, start, end);
                                foreach (HistoryEditor.HistoryItem subItem in doc.Items)
                                {
                                    if (!string.IsNullOrEmpty(subItem.TagName))
                                    {
                                        ITypeString tag = TagManager.GetRuntimeTagFromTagName(subItem.TagName);
                                        ITag tag2 = tag as ITag;
                                        if (tag2 != null)
                                        {
                                            // Only the second '/'-separated segment is compared:
                                            // "Ns/Pump" gives "Pump", and "a/b/c" gives "b".
                                            string tagName2 = !tag2.Name.ValueString.Contains('/') ? tag2.Name.ValueString : tag2.Name.ValueString.Split('/')[1];
                                            if (tagNames.Contains(tagName2, StringComparer.OrdinalIgnoreCase))
                                            {
                                                // Rows are matched to this tag ignoring case, the
                                                // same way the requested names are matched.
                                                var targetItems = itemCollections.Where(c => string.Equals(c.TagName, tagName2, StringComparison.OrdinalIgnoreCase)).ToList();
                                                if (targetItems != null)
                                                {
                                                    collections.AddRange(targetItems);
                                                }
                                            }
                                            // Marked even when not requested, so it only affects a
                                            // later entry with the same name.
                                            mergedTagsList.Add(tagName2);
                                        }
                                        else
                                        {
                                            // A vector entry is expanded, and each element tag is
                                            // matched and marked exactly as a plain tag above.
                                            AbstractVector vector = tag as AbstractVector;
                                            if (vector != null)
                                            {
                                                foreach (AbstractTypeString v in vector.GetTags())
                                                {
                                                    ITag vTag = v as ITag;
                                                    if (vTag != null)
                                                    {
                                                        string tagName2 = !vTag.Name.ValueString.Contains('/') ? vTag.Name.ValueString : vTag.Name.ValueString.Split('/')[1];
                                                        if (tagNames.Contains(tagName2, StringComparer.OrdinalIgnoreCase))
                                                        {
                                                            var targetItems = itemCollections.Where(c => string.Equals(c.TagName, tagName2, StringComparison.OrdinalIgnoreCase)).ToList();
                                                            if (targetItems != null)
                                                            {
                                                                collections.AddRange(targetItems);
                                                            }
                                                        }
                                                        mergedTagsList.Add(tagName2);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                collections.AddRange(GetHistoryFromDatabase(tagName, item, start, end));
                            }
                            // Marked after processing, so a repeated request is skipped even when
                            // the document did not list this tag.
                            mergedTagsList.Add(tagName);
                        }
                    }
                }
            }

            // Items follow the order tags were first handled, and within a tag the order their
            // source returned.
            return collections.ToArray();
        }

        /// <summary>
        /// Get History Data From File
        /// </summary>
        /// <param name="tagName"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="interval"></param>
        /// <returns></returns>
        public List<HistoryItem> GetHistoryFromOwnerFile(string tagName, DateTime start, DateTime end, long interval)
        {
            // Get History From current Cache
            List<HistoryEngItem> cache = new List<HistoryEngItem>();
            // Unsaved entries are added only when end is less than two minutes before now, or
            // later. With end = now − 1 min they are included; with end = now − 5 min they are
            // not.
            if (end.AddMinutes(2) > DateTime.Now)
            {
                // Get History From Cache.
                cache.AddRange(historyManager.GetUnsavedHistories(tagName));
            }

            // Get History From File.
            if (end > DateTime.Now)
            {
                // Clamping end also limits the day loop and the final filter to the present.
                end = DateTime.Now;
            }

            // Start is raised to the date returned by ValleTor.getFirstHistoricDate, so days
            // before it are not opened.
            DateTime minStamp = ValleTor.getFirstHistoricDate(tagName);
            if (start < minStamp)
            {
                start = minStamp;
            }

            // Days step from start's time of day, so the extra day makes sure end's own day is
            // visited. Start 10:00 day 1, end 09:00 day 3 gives endDay 08:59:59.9999999 day 4, so
            // days 1–3 are read. With start at 08:00, day 4 is read too, and the filter drops its
            // rows.
            DateTime endDay = end.AddDays(1).AddTicks(-1); // Get to next day, and remove one tick.

            for (var day = start; day <= endDay; day = day.AddDays(1))
            {
                // Query the history file of each day for values
                cache.AddRange(historyManager.GetHistoryDataFromFile(tagName, day));
            }

            // Cache and file entries are merged, kept within the inclusive tick range and sorted
            // ascending; duplicates between the two sources are not removed.
            IEnumerable<HistoryEngItem> items = from item in cache.Cast<HistoryEngItem>()
                                                where start.Ticks <= item.Timestamp && item.Timestamp <= end.Ticks
                                                orderby item.Timestamp ascending
                                                select item;

            // Interval is applied only here, during conversion, after filtering and sorting.
            return historyManager.ConvertItems(tagName, items.ToList(), interval);
        }

        /// <summary>
        /// Single-tag form: null is passed for the tag list, so only this tag is asked of the
        /// database connection.
        /// </summary>
        public List<HistoryItem> GetHistoryFromDatabase(string tagName, HistoryEditor.HistoryItem item, DateTime start, DateTime end)
        {
            return Manager.GetHistoryItemFromDatabase(tagName, null, item.DatabaseConnection, start, end);
        }

        /// <summary>
        /// Multi-tag form used by ReadTagsHistory, passing every requested name with the same
        /// connection.
        /// </summary>
        public List<HistoryItem> GetHistoryFromDatabase(string tagName, List<string> allTags, HistoryEditor.HistoryItem item, DateTime start, DateTime end)
        {
            return Manager.GetHistoryItemFromDatabase(tagName, allTags, item.DatabaseConnection, start, end);
        }

        //Subscribe for First Historic Date for Trending
        private DateTime OnGetFirstHistoricDate(string tagName)
        {
            return Manager.GetFirstHistoricDate(tagName);
        }

        private IEnumerable<DateTime> EnumerateDays(DateTime fromDate, DateTime toDate)
        {
            // Calendar days between the two dates plus one, each keeping the time of day of fromDate.
            // From 10:00 day 1 to 09:00 day 3 spans 2 calendar days, so days 1, 2 and 3 are
            // listed.
            return Enumerable.Range(0, toDate.Date.Subtract(fromDate.Date).Days + 1)
                             .Select(d => fromDate.AddDays(d));
        }

        /// <summary>
        /// This methods gets all the historic data corresponding to a list of tags within a time interval
        /// </summary>
        /// <param name="tagNames">List of tags for which data have to be queried</param>
        /// <param name="start">Start date and time</param>
        /// <param name="end">End date and time</param>
        /// <returns>Returns a list of tag names and their associated historic data within the given time interval</returns>
        public Dictionary<string, IEnumerable<HistoryEngItem>> getHistoryData(List<string> tagNames, DateTime start, DateTime end)
        {
            // Returns an empty dictionary when start is after end. A tag gets a key only if some
            // file data exists for the visited days, even if none of it falls in range. A repeated
            // tag name makes Add throw, and the finally block still releases the mutex.
            Dictionary<string, IEnumerable<HistoryEngItem>> dict = new Dictionary<string, IEnumerable<HistoryEngItem>>();
            if (start > end)
                return dict;

            // Lazy sequence, enumerated again for each tag.
            IEnumerable<DateTime> enumDates = this.EnumerateDays(start, end);

            bool createdNewMutex;
            // A named mutex is created with initial ownership; if it already existed, ownership
            // was not granted and the call blocks until it is acquired. Each call uses its own
            // Mutex object, released and disposed below.
            Mutex fileMutex = new Mutex(true, MUTEX_KEY_READWRITE_FILE, out createdNewMutex);
            if (!createdNewMutex)
            {
                fileMutex.WaitOne();
            }
            try
            {

            foreach (string tag in tagNames)
            {
                List<HistoryEngItem> lstHistoryEngItemForDates = new List<HistoryEngItem>();
                foreach (var day in enumDates)
                {
                    IList<HistoryEngItem> result = new List<HistoryEngItem>();

                    //query the file name for the specified day and put the value into result
                    result = historyManager.GetHistoryDataFromFile(tag, day);

                    if (result.Count > 0)
                    {
                        foreach (var data in result)
                            lstHistoryEngItemForDates.Add(data);
                    }
                }
                if (lstHistoryEngItemForDates.Count > 0)
                {
                    // The Where is lazy: it runs when the caller enumerates, after the mutex is
                    // released, using the start and end captured here.
                    IEnumerable<HistoryEngItem> items = lstHistoryEngItemForDates.Where(item => start.Ticks <= item.Timestamp && item.Timestamp <= end.Ticks);
                    dict.Add(tag, items);
                }
            }
            }
            finally
            {
                // Release must come before Dispose; the mutex is owned here either through initial
                // ownership or through WaitOne.
                fileMutex.ReleaseMutex();
                fileMutex.Dispose();
            }
            return dict;
        }

        /// <summary>
        /// Converts given Fromdate and To date to a list of the days between from and to.
        /// </summary>
        /// <param name="from">from date as DateTime</param>
        /// <param name="to">to date as DateTime</param>
        /// <returns> list of dates </returns>
        private List<DateTime> BuildDateList(DateTime from, DateTime to)
        {
            // Null, not an empty list, when from is not before to.
            if (from >= to) return null;


            List<DateTime> dateTimes = new List<DateTime>();

            // Unlike EnumerateDays, days stop strictly before to: from 10:00 day 1 to 09:00 day 3
            // gives days 1 and 2 only.
            for (DateTime time_ = from; time_ < to; time_ = time_.AddDays(1d))
            {
                // Building from ticks alone gives DateTimeKind.Unspecified whatever the Kind of
                // from.
                dateTimes.Add(new DateTime(time_.Ticks));
            }

            return dateTimes;

        }

        /// <summary>
        /// Subscribe for tag events. If succeeded to subscribe an event for tag, add this tag event in propertyEventMap.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="subscribled"></param>
        private void ProcessTagTree(ITypeString item, bool subscribled)
        {

            // Vectors are walked recursively; Reset is needed so enumeration starts from the first
            // element rather than where an earlier walk stopped.
            if (item is AbstractVector)
            {
                AbstractVector v = (AbstractVector)item;
                v.Reset();

                while (v.MoveNext())
                {
                    ProcessTagTree(v.Current, subscribled);
                }

                return;
            }

            // A leaf tag has its properties handled with index 0.
            if (item is ITag)
            {
                ProcessTagProperties((ITag)item, 0, subscribled);

                return;
            }

            // For a TagManager root, each Tags entry is cast to ITypeString. Entries that are not
            // become null, match no branch and are ignored.
            TagManager t = item as TagManager;
            if (t != null)
            {
                IList<object> value = t.Tags;
                for (int i = 0; i < value.Count; ++i)
                {
                    ProcessTagTree(value[i] as ITypeString, subscribled);
                }
            }
        }

        /// <summary>
        /// Subscribe value and quality events for tags.
        /// </summary>
        /// <param name="item">Item to subscribe events</param>
        /// <param name="index">Id given to the created events.</param>
        /// <param name="subscribled">Subscribe or Unsubscribe</param>
        private void ProcessTagProperties(ITag item, int index, bool subscribled)
        {
            // Runs index + 2 times: the first pass handles Value and every later pass handles
            // Quality. With index 0, as ProcessTagTree passes, that is one pass each; extra
            // Quality passes return early once it is subscribed.
            for (int i = 0; i < index + 2; ++i)
            {
                if (i == 0)
                {
                    ProcessTagProperty(item.Value, item, index, subscribled);
                }
                else
                {
                    ProcessTagProperty(item.Quality, item, index, subscribled);
                }
            }
        }

        /// <summary>
        /// Subscribe or Unsubscribe tag event.
        /// </summary>
        /// <param name="tagItem"></param>
        /// <param name="tag"></param>
        /// <param name="index"></param>
        /// <param name="subscribled"></param>
        private void ProcessTagProperty(ITagProperty tagItem, ITag tag, int index, bool subscribled)
        {
            if (subscribled)
            {
                bool isNewEvent = true;
                // If an event is mapped and still subscribed there is nothing to do; if mapped but
                // no longer subscribed, a fresh event replaces it below without sending a new
                // sample.
                if (propertyEventMap.ContainsKey(tagItem))
                {
                    if (tagItem.IsSubscribed(propertyEventMap[tagItem]))
                        return;

                    isNewEvent = false;
                }

                // The event records the owning tag, the index as its Id, and the property itself
                // as Info.
                ITagEvent evt2 = CreateEvent(EngEventType.Simple, TagEventType.Asynchronous) as ITagEvent;
                evt2.Tag = tag;
                evt2.Id = index;
                evt2.Info = tagItem;

                tagItem.Subscribe(evt2, true, false);

                if (!isNewEvent)
                {
                    propertyEventMap[tagItem] = evt2;
                    return;
                }

                propertyEventMap.Add(tagItem, evt2);

                // Only a newly mapped property whose Index is 0 sends an initial sample.
                if (tagItem.Index != 0)
                    return;

                // A redundant application on a standby server sends no initial sample, though the
                // event stays subscribed.
                if (ProjectSettingsHandler.IsAppRedundant)
                {
                    if (RedundancyHelper.ServerStatus == RedundancyHelper.StatusOfServer.StandBy
                        || RedundancyHelper.ServerStatus == RedundancyHelper.StatusOfServer.StandBy)
                        return;
                }

                string historyPath = GetLastPathSegment(tag.Name.ValueString);
                // A current snapshot of the tag is passed to HistoryManager under the name's last
                // path segment.
                historyManager.OnTagEvent(historyPath, new HistoryEngItem(tag), false);
            }
            else if (!subscribled && propertyEventMap.ContainsKey(tagItem))
            {
                // Unsubscribing needs the exact event object stored at subscription, so the map
                // entry is used before it is removed; unmapped properties are ignored.
                tagItem.Subscribe(propertyEventMap[tagItem], false, false);
                propertyEventMap.Remove(tagItem);
            }
        }
        #endregion
    }
}
