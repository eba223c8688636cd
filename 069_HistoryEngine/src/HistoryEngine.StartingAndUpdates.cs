/*
 * Starts the history engine and copies stored history values into tags. Starting logs, calls
 * RegisterHandlersAndLoad, sets the watched file pattern, runs the base start, subscribes the
 * history-change handlers, starts one frequency timer per pending document and starts the timed
 * tag remover, in that order. InitializeCollections creates the shared collections, including
 * pendingDocuments and historyManager, which the timer and lookup methods read.
 * CollectHistoryItems gathers a tag's file and unsaved items, orders them, and writes them into a
 * single tag or into a vector through ApplyHistoryItem.
 */
#region Using Directives

using StringTable = ConfigSuite.Internationalization.StringTable;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;
using System;
using System.Collections.Generic;
using System.Linq;

using Kernel.Engine;
using Kernel.History;
using Kernel.Messages;
using Kernel.Tag;

using HistoryEditor;
using HistoryEditor.Utils;

using static Kernel.Helpers.RuntimeLogger;

#endregion

namespace HistoryEngine
{
	public partial class HistoryEngine : AbstractEngine
	{
        #region Public Methods
        #region Interface IEngine
        #region Methods
        /// <summary>
        /// This method starts the engine.
        /// </summary>
        protected override void Starting()
		{
            Log(MessageSeverity.Info, RuntimeSource.Engine, string.Format(StringTable.StartingEngine, "History"));

            RegisterHandlersAndLoad();

            // Monitors the history files for changes
            m_sWatchedExtension = "*.hist";

			// The "*.hist" pattern is assigned before the base start is called, so it is already
			// set when the base start runs.
			base.Starting();

            // Initialize Event registrations
            ToggleHistoryEvents(true);

            // Initializes the Frequency timer
            StartFrequencyTimer();

            timedTagRemover.Start();

            Log(MessageSeverity.Info, RuntimeSource.Engine, string.Format(StringTable.StartedEngine, "History"));
        }

        /// <summary>
        /// This method starts the frequency timer.
        /// </summary>
        public void StartFrequencyTimer()
        {
            // pendingDocuments is null until InitializeCollections has run; in that case no timers
            // are created.
            if (pendingDocuments != null)
            {
                foreach (HistoryDocument doc in pendingDocuments)
                {
                    // One timer is requested per pending document, with this engine passed along.
                    historyManager.timerCreateByTagFrequency(doc, this);
                }
            }
        }
        #endregion

        #region Initialization
        /// <summary>
        /// This method initializes global variables.
        /// </summary>
        private void InitializeCollections()
        {
            // Each call replaces all six collections with empty ones, so anything held before is
            // dropped.
            pendingDocuments = new List<HistoryDocument>();
            propertyEvents = new Dictionary<ITagProperty, ITagEvent>();
            historyManager = new HistoryManager();
            documentTagEvents = new Dictionary<HistoryDocument, ITagEvent>();
            tagDates = new Dictionary<string, List<DateTime>>();
            historyItemsByTag = new Dictionary<string, List<HistoryEngItem>>();
        }
        #endregion
        #endregion

        #region User-Defined Methods
        #region History-Registers/Unregister
        /// <summary>
        /// True subscribes seven handlers and false unsubscribes the same seven, so a stop must
        /// pass false to undo the subscriptions made in Starting.
        /// </summary>
        private void ToggleHistoryEvents(bool bRegister)
        {
            if (bRegister)
            {
                HistoryUtil.RegisterUpdateHistoryRuntimeEvent(HandleHistoryRuntimeUpdate);
                HistoryUtil.RegisterUpdateTagsHistoryEvent(ApplyItemsToDocument);
                HistoryUtil.RegisterUpdateTagsDeadbandEvent(UpdateDeadbands);
                HistoryUtil.RegisterUpdateHistTypeEvent(SetHistoryType);
                HistoryUtil.RegisterUpdateHistSettingsEvent(SetHistorySettings);
                HistoryUtil.RegisterUpdateSaveModeEvent(InitializeHistory);
                HistoryUtil.RegisterUpdateTableTypeEvent(PrepareDocument);
            }
            else
            {
                HistoryUtil.UnregisterUpdateHistoryRuntimeEvent(HandleHistoryRuntimeUpdate);
                HistoryUtil.UnregisterUpdateTagsHistoryEvent(ApplyItemsToDocument);
                HistoryUtil.UnregisterUpdateTagsDeadbandEvent(UpdateDeadbands);
                HistoryUtil.UnregisterUpdateHistTypeEvent(SetHistoryType);
                HistoryUtil.UnregisterUpdateHistSettingsEvent(SetHistorySettings);
                HistoryUtil.UnregisterUpdateSaveModeEvent(InitializeHistory);
                HistoryUtil.UnregisterUpdateTableTypeEvent(PrepareDocument);
            }
        }
        #endregion

        #region UpdateMethods
        private void HandleHistoryRuntimeUpdate(string str)
		{
            // The string is used to look up a document; when none is found, nothing happens.
            HistoryDocument doc = HistoryUtil.GetHistoryDocument(str);

            if (doc is null == false)
            {
                // The document is reloaded before its save expression is loaded.
                LoadDocument(doc, true);
                doc.LoadSaveExpression(this);
            }
        }
        #endregion

        #region History Values
        /// <summary>
        /// This method collects the history items of a tag over a range of days and writes them to the target.
        /// </summary>
        private void CollectHistoryItems(DateTime startDate, int days, string tagName, long maxItems, ITypeString target)
        {
            List<HistoryEngItem> items = new List<HistoryEngItem>();

            // The bound is inclusive: days = 2 reads startDate, startDate+1 and startDate+2, so
            // three days; a negative value reads no days.
            for (int day = 0; day <= days; day++)
            {
                DateTime date = startDate.AddDays(day);
                items.AddRange(historyManager.GetHistoryDataFromFile(tagName, date));
            }

            // Items not yet written to file are added after the file items, so the sort below
            // decides their position.
            items.AddRange(historyManager.GetUnsavedHistories(tagName));

            // Sorting descending by TimeFormatted puts the greatest value at index 0.
            items = items.OrderByDescending(item => item.TimeFormatted).ToList();

            // Any exception ends the writing and is discarded; elements already written keep their
            // new values.
            try
            {
                if (target is ITag)
                {
                    if (items.Count > 0)
                    {
                        // A single tag receives only the first item; with no items it is left
                        // unchanged.
                        ApplyHistoryItem(target as ITag, items[0]);
                    }
                }
                else if (target is Vector1Dim)
                {
                    int index = 0;
                    Vector1Dim vector = target as Vector1Dim;
                    vector.Reset();

                    // Fills the existing elements of the vector
                    while (vector.MoveNext() && index < items.Count && index < maxItems)
                    {
                        ITag element = vector.Current as ITag;
                        if (element != null)
                        {
                            ApplyHistoryItem(element, items[index]);
                        }
                        index++;
                    }

                    // Adds new elements for the remaining items
                    if (target is DynamicVector)
                    {
                        DynamicVector dynamicVector = target as DynamicVector;
                        while (index < items.Count && index < maxItems)
                        {
                            // If Add does not return an ITag, the item at this index is skipped
                            // but still counted.
                            ITag added = dynamicVector.Add(false, true) as ITag;
                            if (added != null)
                            {
                                ApplyHistoryItem(added, items[index]);
                            }
                            index++;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// This method writes value, quality and timestamp of a history item to a tag.
        /// </summary>
        private void ApplyHistoryItem(ITag tag, HistoryEngItem item)
        {
            // A null tag or item leaves the tag untouched.
            if (tag == null || item == null)
            {
                return;
            }

            tag.Value.ValueScript = item.Value;
            tag.Quality.ValueScript = item.Quality;
            tag.Timestamp.ValueScript = item.TimeFormatted;
        }

        /// <summary>
        /// This method returns the part of a path after the last '/'.
        /// </summary>
        private static string GetLastPathSegment(object value)
        {
            // The cast throws if value is not a string; a null value passes the cast and then
            // fails at Contains.
            string path = (string)value;

            if (path.Contains('/'))
            {
                // "a/b/c" gives "c"; "a/b/" gives an empty string, because Split keeps the
                // trailing empty segment.
                return path.Split('/', StringSplitOptions.None).Last();
            }

            // Without a '/', the whole string is returned unchanged.
            return path;
        }
        #endregion
        #endregion
        #endregion
    }
}
