/*
 * Registers history documents for periodic saving, starts one high-priority timer thread, drains
 * queued file and database writes, updates per-tag settings in ItemsByName, and routes tag-change
 * events to a writer chosen by the runtime tag's kind. timerCreateByTagFrequency appends a
 * document and its first due time under one lock, then calls StartTimerThread, which creates a
 * thread only when none exists. All ItemsByName lookups upper-case the tag name first, so callers
 * may pass any case. StopTagFrequencyTimer cancels the token and clears the thread field, so a
 * later registration starts a new thread.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.Threading;


using Kernel;
using Kernel.Engine;
using Kernel.Tag;
using Kernel.DataBaseHelper;
using Kernel.History;
using HistoryEditor;

namespace HistoryEngine
{
    public partial class HistoryManager
    {

        public void timerCreateByTagFrequency(HistoryDocument doc, IEngine engine)
        {
            #region SetTagChangedTimer

            if (doc == null)
                return;
            // A document whose only item has an empty tag is not scheduled.
            if (doc.Items.Count == 1 && string.IsNullOrEmpty(doc.Items[0].Tag))
            {
                return;
            }

            if (doc.DefaultItem == null)
                return;
            bool isEnable = false;
            // An Enable value that fails to parse counts as enabled, so only a parseable "false"
            // in any letter case disables the document.
            if (!bool.TryParse(doc.Enable, out isEnable))
            {
                isEnable = true;
            }
            if (isEnable == false)
            {
                return;
            }
            if (doc.Items.Count == 0)
                return;

            List<HistoryDocument> temp;

            if (!doc.DefaultItem.IsTimeFrequency)
                return;
            if (string.IsNullOrEmpty(doc.DefaultItem.TimeFrequency))
                return;
            // Frequencies starting with "@" are not scheduled by this timer.
            if (doc.DefaultItem.TimeFrequency.StartsWith("@"))
                return;
            double interval;
            if (!double.TryParse(doc.DefaultItem.TimeFrequency, out interval))
                return;
            if (interval <= 0)
                return;

            temp = SavedDocuments;
            // Both lists gain one entry under the same lock, pairing the document with its first
            // due time.
            lock (temp)
            {
                SavedDocuments.Add(doc);
                flushCounter += doc.Items.Count;
                DateTime nextTime;
                nextTime = DateTime.Now;

                // Aligns the first due time to the interval measured from the current whole
                // second: with an interval of 5 at 10:00:00.300, 5000 - 300 = 4700 ms is added,
                // giving 10:00:05.000.
                nextTime = nextTime.AddMilliseconds(interval * 1000 - nextTime.Millisecond);

                // Fractional intervals can land in the past: with 0.2 at 10:00:00.300 the sum is
                // 10:00:00.200, and one step gives 10:00:00.400.
                while (nextTime < DateTime.Now)
                {
                    nextTime += TimeSpan.FromSeconds(interval);
                }

                SavedTimestamps.Add(nextTime);
            }
            #endregion

            StartTimerThread(engine);
        }


        public void StartTimerThread(IEngine engine)
        {
            EngineContext context = new EngineContext();
            context.Manager = this;
            context.Engine = engine;

            // Later calls build a context that is never used, and they keep the existing
            // cancellation token.
            if (timerThread == null)
            {
                timerThread = new Thread(context.RunSyncLoop);
                cancellationSource = new CancellationTokenSource();
                cancellationToken = cancellationSource.Token;
                timerThread.Priority = ThreadPriority.Highest;
                timerThread.Name = "History Manager Timer";
                timerThread.Start();
            }
        }

        public void StopTagFrequencyTimer()
        {

            if (timerThread != null)
            {
                if( cancellationSource != null)
                {
                        // The thread is not joined here, and once timerThread is cleared,
                        // StartTimerThread creates a new thread and token.
                        cancellationSource.Cancel();
                        cancellationSource.Dispose();
                       cancellationSource = null;
                }

                timerThread = null;
            }
        }



        #region Tag Frequency logic

        void ProcessHistorySaveQueue()
        {
            while (historyWriteQueue.TryDequeue(out var item))
            {
                TrySaveHistoryItem(item, true);
            }
            // The counter drops once per call, even when the queue was already empty.
            hfFileRetryCount--;
        }

        void ProcessDatabaseSaveQueue()
        {
            while (databaseWriteQueue.TryDequeue( out var item))
            {
                var (doc, items)  = item;
                SaveItemsToDatabase(doc, items);
            }
            // Like hfFileRetryCount, this drops once per drain whether or not any item was
            // written.
            engineRetryCount--;
        }

        #endregion



        public bool IsTagMonitored(string sTag)
        {
            // Matching is case-insensitive because ItemsByName is keyed by upper-cased names; a
            // null sTag throws.
            return ItemsByName.ContainsKey(sTag.ToUpper());
        }

        public void UpdateTagsDeadband(Dictionary<string, double> dic)
        {
            foreach (KeyValuePair<string, double> item in dic)
            {
                if (ItemsByName.ContainsKey(item.Key.ToUpper()))
                {
                    ItemsByName[item.Key.ToUpper()].TagChangeDeadBand = item.Value;
                }
            }
        }

        public void UpdateHistoryType(List<string> tags, bool isProperty, string connectionItem)
        {
            foreach (string name in tags)
            {
                if (ItemsByName.ContainsKey(name.ToUpper()))
                {
                    // Tags not in ItemsByName are skipped. A property type leaves
                    // DatabaseConnection unchanged, and only type 1 records the connection.
                    if (isProperty)
                    {
                        ItemsByName[name.ToUpper()].HistoryType = 0;
                    }
                    else
                    {
                        ItemsByName[name.ToUpper()].HistoryType = 1;
                        ItemsByName[name.ToUpper()].DatabaseConnection = connectionItem;
                    }
                }
            }
        }

        public void UpdateHistorySettings(List<string> tags, bool neverDelete, int daysToKeep)
        {

            foreach (string name in tags)
            {
                if (ItemsByName.ContainsKey(name.ToUpper()))
                {
                    // When neverDelete is true, the existing DaysToKeep is left as it was.
                    if (neverDelete)
                    {
                        ItemsByName[name.ToUpper()].NeverDeleteHistory = true;
                    }
                    else
                    {
                        ItemsByName[name.ToUpper()].NeverDeleteHistory = false;
                        ItemsByName[name.ToUpper()].DaysToKeep = daysToKeep;
                    }
                }
            }
        }



        public void OnTagEvent(string sTagName, HistoryEngItem item, bool tryConnect)
        {

            HistoryItem historyItem;
            // The timestamp is read once, before lookup, and passed to whichever writer handles
            // the event.
            DateTime tst = DateTime.Now;

            if (!ItemsByName.TryGetValue(sTagName.ToUpper(), out historyItem))
                return;


            if (!historyItem.IsOnTagChanged)
                return;


            object t = TagManager.GetRuntimeTagFromTagName(sTagName);

            // An ITag with a non-blank TagName goes to WriteHistoryEntry and a vector goes to
            // WriteVectorEntries. Any other result, including null, is written to disk with the
            // caller's item instead.
            if (t is ITag && !string.IsNullOrWhiteSpace(historyItem.TagName))
            {
                WriteHistoryEntry((t as ITag), historyItem, tst, true, tryConnect);
                return;
            }


            if (t is AbstractVector)
            {
                WriteVectorEntries((t as AbstractVector), historyItem, tst, true, tryConnect);
                return;
            }



            WriteHistoryItemOnDisk(historyItem, item, sTagName.ToUpper());

            return;
        }


    }
}
