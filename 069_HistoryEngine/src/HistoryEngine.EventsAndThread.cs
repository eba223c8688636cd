/*
 * Runs the history engine's lifetime and routes its events. ThreadFunc applies the project's date
 * and time formats to the thread culture, calls Starting, and starts a worker loop. It then blocks
 * until signalled, cancels and joins the worker, and calls Stopping. Stopping unregisters the
 * external callbacks, stops the manager's timers, undoes subscriptions and empties the shared
 * collections. OnEvent sends save-trigger, frequency-tag and other events to historyManager, which
 * Stopping sets to null, so each use of it checks for null first. ProcessTasks runs redundancy
 * file merges in the background, one at a time.
 */
using ConfigSuite;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Editors;
using GrpcService;
using GrpcService.Services;
using HistoryEditor;
using Kernel;
using Kernel.Engine;
using Kernel.History;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using WebAppServerApi.Controllers;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;


namespace HistoryEngine
{
    public partial class HistoryEngine : AbstractEngine
    {
        /// <summary>
        /// OnEvent handles this id in its own case, so events with it never reach the default
        /// branch.
        /// </summary>
        private const int SaveTriggerEventId = 3;
        private const int FrequencyTagChangedEventId = 5;

        /// <summary>
        /// Callbacks are unregistered and timers stopped before historyManager is set to null
        /// further down, so none of them can call into a manager that is already gone.
        /// </summary>
        protected override void Stopping()
        {
            RuntimeLogger.Log(MessageSeverity.Information, RuntimeSource.Server, string.Format(StringTable.StoppingEngine, "History"));

            ZentaDex.Libs.ValleTor.UnregisterOnLoadHistoryToTag(CollectHistoryItems);
            WebAppServerApi.Controllers.TagController.UnregisterOnGetTagHistoryEvent(FormatHistoryValues);
            WebAppServerApi.Controllers.TagController.UnregisterOnGetTagsHistoryEvent(GroupHistoryByTag);
            ZentaDex.Libs.ValleTor.UnregisterGetHistory(GetHistoryItemsForTag);
            ZentaDex.Libs.ValleTor.UnregisterGetHistories(GetHistoriesSnippets);

            GrpcService.Services.HistoryService.GetHistory -= HandleGetHistory;
            GrpcService.Services.HistoryService.GetFirstHistoricDateEvent -= HandleGetFirstHistoricDate;

            historyManager.StopTagFrequencyTimer();
            historyManager.StopWriteFilesTimer();
            historyManager.UnloadSaveTriggers(this);

            // propertyEvents foram feito subscribe
            foreach (var item in propertyEvents)
            {
                // Each property event is passed back to Subscribe with false flags. This mirrors
                // SubscribeTrigger(…, false) below, which is used for the document tag events.
                item.Key.Subscribe(item.Value, false, false);
            }

            foreach (var item in documentTagEvents)
            {
                SubscribeTrigger(item.Key, false);
            }

            ToggleHistoryEvents(false);
            historyManager = null;

            // After this, later code sees these fields as null. The exception is
            // timeFrequencyEvents, which is only emptied and stays a non-null collection.
            propertyEvents.Clear();
            propertyEvents = null;
            documentTagEvents.Clear();
            documentTagEvents = null;
            timeFrequencyEvents.Clear();
            tagDates.Clear();
            tagDates = null;
            historyItemsByTag.Clear();
            historyItemsByTag = null;

            // pendingDocuments can already be null here, so it is cleared only when it exists.
            if (pendingDocuments != null)
            {
                pendingDocuments.Clear();
                pendingDocuments = null;
            }

            timedTagRemover.Stop();

            base.Stopping();
            RuntimeLogger.Log(MessageSeverity.Information, RuntimeSource.Server, string.Format(StringTable.StoppedEngine, "History"));
        }

        protected override string WatchedDirectory
        {
            get
            {
                return "History";
            }
        }

        public override void OnEvent(IEvent ev)
        {
            switch (ev.Id)
            {
                case SaveTriggerEventId:
                {
                    // Write all documents that has evaluated SaveTrigger property
                    if (ev.Info is HistoryDocument iDoc)
                    {
                        // The document is written only when its save trigger evaluates to true. A
                        // false result drops the event silently.
                        if (iDoc.EvaluateSaveTrigger())
                        {
                            if (historyManager != null)
                            {
                                historyManager.WriteDocument(iDoc, this);
                            }
                        }
                    }
                    return;
                }
                case FrequencyTagChangedEventId:
                {
                    if (ev is SimpleTagEvent iTagEv)
                    {
                        // The tag value is read as its string form, and that same string is what
                        // gets copied to the items.
                        var tagValue = iTagEv.Tag.Value.ValueString;
                        var iDoc = ev.Info as HistoryDocument;
                        if (iDoc == null)
                        {
                            return;
                        }
                        // The value is only checked for being an integer, and the original string
                        // is stored. For example, "10" sets every item's TimeFrequency to "10" and
                        // rebuilds the timer, while "abc" logs an alarm and leaves the items and
                        // timer unchanged.
                        if (int.TryParse(tagValue, out _))
                        {
                            foreach (var item in iDoc.Items)
                            {
                                item.TimeFrequency = tagValue;
                            }

                            if (historyManager != null)
                            {
                                historyManager.timerCreateByTagFrequency(iDoc, this);
                            }
                        }
                        else
                        {
                            RuntimeLogger.Log(MessageSeverity.Alarm, RuntimeSource.Server, string.Format(StringTable.HistoryFrequencyInvalidTagValue, iTagEv.Tag.NameInternal, iDoc.FullNameDocument));
                            return;
                        }
                    }
                    return;
                }
                default:
                    {
                        // Handlers are tested first, so an Info object that is both an
                        // IEventHandler and a HistoryDocument goes to ProcessEvent only.
                        if (ev.Info is IEventHandler ivEventHandler)
                        {
                            // Native Events
                            ivEventHandler.ProcessEvent(ev);
                        }
                        else if (ev.Info is HistoryDocument iDoc)
                        {
                            // Every document event calls EnableChanged. Only single-table
                            // documents whose save trigger evaluates true are then loaded.
                            iDoc.EnableChanged();

                            if (iDoc.IsSingleTable)
                            {
                                if (iDoc.EvaluateSaveTrigger())
                                {
                                    if (historyManager != null)
                                    {
                                        historyManager.LoadSingleTable(iDoc);
                                    }
                                }
                            }
                        }
                        else if (ev is ITagEvent iEv)
                        {
                            if (iEv.Tag is ITag iTag)
                            {
                                if (historyManager != null)
                                {
                                    // The last segment of the tag name is used as the key, and a
                                    // new HistoryEngItem wraps the tag for the manager.
                                    historyManager.OnTagEvent(GetLastPathSegment(iTag.Name.ValueString), new HistoryEngItem(iTag), true);
                                }
                            }
                        }
                        return;
                    }
            }

        }

        public override string EngineName
        {
            get
            {
                return "History";
            }
        }

        protected override void ThreadFunc(object param)
        {
            // The worker loop gets this state object, which carries the engine and the
            // cancellation source used to stop it.
            var threadState = new ThreadState();
            threadState.Engine = this;

            var info = InternationalizationHelper.GetCulture();

            // The overrides apply only when a culture and a current project setting both exist.
            // Each format is replaced only if its setting is non-empty, so blank settings keep the
            // culture's own value.
            if (info != null)
            {
                if (ProjectSettingsHandler.CurrentProjectSetting != null)
                {
                    if (!String.IsNullOrEmpty(ProjectSettingsHandler.DateFormat))
                        info.DateTimeFormat.ShortDatePattern = ProjectSettingsHandler.DateFormat;

                    if (!String.IsNullOrEmpty(ProjectSettingsHandler.DateSeparator))
                        info.DateTimeFormat.DateSeparator = ProjectSettingsHandler.DateSeparator;

                    if (!String.IsNullOrEmpty(ProjectSettingsHandler.TimeFormat))
                        info.DateTimeFormat.LongTimePattern = ProjectSettingsHandler.TimeFormat;

                    Thread.CurrentThread.CurrentUICulture = info;
                    Thread.CurrentThread.CurrentCulture = info;
                }
            }

            // The running and starting flags are set before Starting runs, and _started is set
            // only after it returns.
            m_bIsRunning = true;

            m_bIsStarting = true;
            Starting();
            _started = true;

            threadState.CancellationSource = new CancellationTokenSource();

            workerThread = new Thread(threadState.RunLoop);
            workerThread.Start();

            // Blocks this thread until the engine is signalled to stop.
            _signal.WaitOne();

            // The worker is cancelled and joined before Stopping, so its loop has ended before
            // Stopping empties and nulls the shared collections.
            if (_thread != null)
            {
                threadState.CancellationSource.Cancel();
                workerThread.Join();
            }

            Stopping();
        }

        public override void ProcessTasks()
        {
            base.ProcessTasks();

            // Without a pending HF file, no merge is started or restarted.
            if (!RedundancyHelper.HasHFFileToProcess)
            {
                return;
            }

            if (backgroundTask != null)
            {

                // A merge is restarted only after the previous one has finished, whether it ran to
                // completion, faulted or was cancelled.
                if (backgroundTask.IsCompleted)
                {
                    backgroundTask = Task.Run(() => { RunRedundancyMerge(); });
                }

                return;
            }

            if (backgroundTask == null)
            {
                // Starts the first merge, when no task has run yet.
                backgroundTask = Task.Run(() => { RunRedundancyMerge(); });
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread through Task.Run. Each call merges the pending redundancy
        /// files into the manager's in-memory cache.
        /// </summary>
        private void RunRedundancyMerge()
        {
            // Proces .hf files and apply in memory cache
            historyManager.ProcessHistoryRedundancyFileMerge();
        }
    }
}
