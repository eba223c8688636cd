/*
 * Hooks the History engine into the runtime. Stopping detaches its handlers from the ValleTor,
 * TagController and HistoryService hooks, then tears down the history manager and its bookkeeping
 * collections. OnEvent routes each incoming event to the history manager by event id and payload
 * type. ProcessTasks starts a background redundancy merge when RedundancyHelper reports a file to
 * process. The historyManager field is shared by these methods and set to null during Stopping, so
 * OnEvent reaches it through null-conditional calls that are skipped once it is null.
 */
extern alias HistoryEditorLnx;
extern alias GrpcServiceLnx;
using HistoryEditorLnx::HistoryEditor;
using ConfigSuite;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Configuration;
using Kernel;
using GrpcServiceLnx::GrpcService.Services;
using Kernel.Engine;
using Kernel.History;
using Kernel.Messages;
using Kernel.Tag;
using Kernel.Helpers;
using Helpers = Kernel.Helpers;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;
using Editors;
using WebAppServerApi.Controllers;
using ZentaDex.Libs;
using ConfigSuite.Internationalization;
using System;
using System.ComponentModel.Design;
using System.Threading.Tasks;

namespace HistoryEngine
{
    public partial class HistoryEngine : AbstractEngine
    {
        protected override string WatchedDirectory => "History";

        public override string EngineName => "History";

        protected override void Stopping()
        {
            Helpers.RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.History, string.Format(StringTable.StoppingEngine, "History"));

            // stop scada history events

            ZentaDex.Libs.ValleTor.UnregisterOnLoadHistoryToTag(LoadHistoryItems);

            // stop web server api events;

            TagController.UnregisterOnGetTagHistoryEvent(FormatHistoryPoints);
            TagController.UnregisterOnGetTagsHistoryEvent(GroupHistoryByTag);

            ZentaDex.Libs.ValleTor.UnregisterGetHistory(ReadHistory);
            ZentaDex.Libs.ValleTor.UnregisterGetHistories(OnGetTagsHistory);

            // stop grpc history events

            HistoryService.GetHistory -= OnGetHistory;
            HistoryService.GetFirstHistoricDateEvent -= OnGetFirstHistoricDate;

            try
            {
                // The manager's timers are stopped and its save triggers unloaded before the
                // engine drops its reference to it.
                if (historyManager != null)
                {
                    historyManager.StopTagFrequencyTimer();
                    historyManager.StopWriteFilesTimer();
                    historyManager.UnloadSaveTriggers(this);
                    historyManager = null;
                }

                // Each stored property subscription is issued again with false flags to detach it.
                // This must happen before the map is cleared below, because the map holds the
                // pairs needed for detaching.
                if (propertyEventMap != null)
                {
                    foreach (var v in propertyEventMap)
                    {
                        v.Key.Subscribe(v.Value, false, false);
                    }
                }

                // Trigger subscriptions are removed for every document key while documentEvents is
                // still populated.
                if (documentEvents != null)
                {
                    foreach (var v in documentEvents)
                    {
                        UpdateTriggerSubscription(v.Key, false);
                    }
                }

                // Turns off the engine-wide history event registration, after the per-document
                // detaching above.
                UpdateHistoryEventRegistration(false);

                if (propertyEventMap != null)
                {
                    propertyEventMap.Clear();
                    propertyEventMap = null;
                }

                if (documentEvents != null)
                {
                    documentEvents.Clear();
                    documentEvents = null;
                }

                timeFrequencyEvents.Clear();

                if (fileTimestamps != null)
                {
                    fileTimestamps.Clear();
                    fileTimestamps = null;
                }

                if (cachedHistoryItems != null)
                {
                    cachedHistoryItems.Clear();
                    cachedHistoryItems = null;
                }

                if (pendingDocuments != null)
                {
                    pendingDocuments.Clear();
                    pendingDocuments = null;
                }

                if (m_remover != null)
                {
                    m_remover.Stop();
                    m_remover = null;
                }

                // Base shutdown runs only after the engine's own subscriptions and collections are
                // released. The stopped message is logged only if every earlier step completed
                // without throwing.
                base.Stopping();

                Helpers.RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.History, string.Format(StringTable.StoppedEngine, "History"));
            }
            catch { }
        }

        public override void OnEvent(IEvent ev)
        {
            HistoryDocument hist;

            // Id 3 carries a HistoryDocument, which is written through the manager only when its
            // save trigger evaluates true. Other payloads are ignored.
            if (ev.Id == 3)
            {
                hist = ev.Info as HistoryDocument;
                if (hist != null)
                    if (hist.EvaluateSaveTrigger())
                    {
                        historyManager?.WriteDocument(hist, this);
                    }

                return;
            }
            else if (ev.Id == 5)
            {
                // Id 5 comes from a tag whose value is a frequency. For a value of "60",
                // int.TryParse succeeds, every item gets TimeFrequency "60", and the manager
                // rebuilds its timer for the document. A value such as "abc" only logs an error
                // naming the tag and the document. The tag value is read before the payload is
                // checked.
                string frequency = ((ev as SimpleTagEvent).Tag as AbstractTag).Value.ValueString;
                hist = ev.Info as HistoryDocument;
                if (hist == null)
                    return;

                if (int.TryParse(frequency, out int tagFrequency))
                {
                    foreach (var item in hist.Items)
                    {
                        item.TimeFrequency = frequency;
                    }

                    historyManager?.timerCreateByTagFrequency(hist, this);
                }
                else
                    Helpers.RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.History, string.Format(StringTable.HistoryFrequencyInvalidTagValue, ((ev as SimpleTagEvent).Tag as AbstractTag).NameInternal, hist.FullNameDocument));

                return;
            }
            else
            {
                // Any other id is first offered to an IEventHandler payload, which handles it
                // entirely. A HistoryDocument payload instead refreshes its enable state and
                // reloads a single-table document when its save trigger holds.
                if (ev.Info is IEventHandler ih)
                {
                    ih.ProcessEvent(ev);
                    return;
                }

                hist = ev.Info as HistoryDocument;

                if (hist != null)
                {
                    hist.EnableChanged();

                    if (hist.IsSingleTable && hist.EvaluateSaveTrigger())
                        historyManager?.LoadSingleTable(hist);

                    return;
                }
            }

            // Events that reach this point had a payload that was neither of those types. Only tag
            // events carrying a tag go on, and the manager receives the last segment of the tag
            // name together with a HistoryEngItem wrapping the tag.
            var tagEvent = ev as ITagEvent;
            if (tagEvent == null || tagEvent.Tag == null)
                return;

            string tagName = GetLastPathSegment((tagEvent.Tag as ITag).Name.ValueString);
            historyManager?.OnTagEvent(tagName, new HistoryEngItem(tagEvent.Tag as ITag), true);
        }

        /// <summary>
        /// At most one redundancy merge runs at a time. A new merge starts only when none has
        /// started yet or the last one has ended.
        /// </summary>
        public override void ProcessTasks()
        {
            base.ProcessTasks();
            // No merge is started while RedundancyHelper reports no file, even if the previous
            // task has finished.
            if (RedundancyHelper.HasHFFileToProcess)
            {
                if (backgroundTask == null)
                {
                    backgroundTask = Task.Run(() => RunRedundancyMerge());
                }
                else if (backgroundTask.IsCompleted)
                {
                    backgroundTask = Task.Run(() => RunRedundancyMerge());
                }
            }
        }
    }
}
