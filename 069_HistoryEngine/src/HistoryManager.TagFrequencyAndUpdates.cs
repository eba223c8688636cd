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
            // A single item with an empty tag counts as an empty document.
            if (doc.Items.Count == 1 && string.IsNullOrEmpty(doc.Items[0].Tag))
            {
                return;
            }

            if (doc.DefaultItem == null)
                return;
            bool isEnable = false;
            // A missing or unparsable Enable value counts as enabled.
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
            if (doc.DefaultItem.TimeFrequency.StartsWith("@"))
                return;
            double interval;
            // The value is read in seconds with the current culture.
            if (!double.TryParse(doc.DefaultItem.TimeFrequency, out interval))
                return;
            // Zero or a negative interval would make the loop above never advance, so such
            // documents are rejected.
            if (interval <= 0)
                return;

            temp = hvcJW8HTBUB;
            lock (temp)
            {
                // The document and its next time are appended under the same lock.
                hvcJW8HTBUB.Add(doc);
                fw1JWpOfefj += doc.Items.Count;
                DateTime nextTime;
                nextTime = DateTime.Now;

                // Aligns the first run to a whole-second boundary. For example, at 10:00:00.250
                // with interval 5, it adds 4750 ms, giving 10:00:05.000.
                nextTime = nextTime.AddMilliseconds(interval * 1000 - nextTime.Millisecond);

                // A sub-second interval can land in the past. For example, interval 0.2 at .750
                // gives .200, so step forward by whole intervals until the time is not behind now.
                while (nextTime < DateTime.Now)
                {
                    nextTime += TimeSpan.FromSeconds(interval);
                }

                hvZJWO9yD6X.Add(nextTime);
            }
            #endregion

            StartTimerThread(engine);
        }


        public void StartTimerThread(IEngine engine)
        {
            EngineContext context = new EngineContext();
            context.Manager = this;
            context.Engine = engine;

            // Only one timer thread is ever created; later documents reuse the running one.
            if (OqLJWvm1Sy0 == null)
            {
                OqLJWvm1Sy0 = new Thread(context.RunSyncLoop);
                aMgJWJHfVlN = new CancellationTokenSource();
                JLeJWWLX8WJ = aMgJWJHfVlN.Token;
                OqLJWvm1Sy0.Priority = ThreadPriority.Highest;
                OqLJWvm1Sy0.Name = "History Manager Timer";
                OqLJWvm1Sy0.Start();
            }
        }

        /// <summary>
        /// Cancels the token and drops the thread reference without waiting for the thread to exit,
        /// so a later StartTimerThread can create a new thread.
        /// </summary>
        public void StopTagFrequencyTimer()
        {

            if (OqLJWvm1Sy0 != null)
            {
                if( aMgJWJHfVlN != null)
                {
                        aMgJWJHfVlN.Cancel();
                        aMgJWJHfVlN.Dispose();
                       aMgJWJHfVlN = null;
                }

                OqLJWvm1Sy0 = null;
            }
        }



        #region Tag Frequency logic

        void ProcessHistorySaveQueue()
        {
            while (Se9JW0RqpJX.TryDequeue(out var item))
            {
                TrySaveHistoryItem(item, true);
            }
            rKwJWf12r7f--;
        }

        void ProcessDatabaseSaveQueue()
        {
            while (jc4JWAvPQyw.TryDequeue( out var item))
            {
                var (doc, items)  = item;
                SaveItemsToDatabase(doc, items);
            }
            fNJJWCxikoP--;
        }

        #endregion



        /// <summary>
        /// Keys are upper-cased, so lookups ignore case, and a null name throws.
        /// </summary>
        public bool IsTagMonitored(string sTag)
        {
            return FNgJv797KOC.ContainsKey(sTag.ToUpper());
        }

        public void UpdateTagsDeadband(Dictionary<string, double> dic)
        {
            foreach (KeyValuePair<string, double> item in dic)
            {
                if (FNgJv797KOC.ContainsKey(item.Key.ToUpper()))
                {
                    FNgJv797KOC[item.Key.ToUpper()].TagChangeDeadBand = item.Value;
                }
            }
        }

        /// <summary>
        /// The connection is only replaced for the non-property type.
        /// </summary>
        public void UpdateHistoryType(List<string> tags, bool isProperty, string connectionItem)
        {
            foreach (string name in tags)
            {
                if (FNgJv797KOC.ContainsKey(name.ToUpper()))
                {
                    if (isProperty)
                    {
                        FNgJv797KOC[name.ToUpper()].HistoryType = 0;
                    }
                    else
                    {
                        FNgJv797KOC[name.ToUpper()].HistoryType = 1;
                        FNgJv797KOC[name.ToUpper()].DatabaseConnection = connectionItem;
                    }
                }
            }
        }

        /// <summary>
        /// When neverDelete is true, the existing DaysToKeep is left unchanged.
        /// </summary>
        public void UpdateHistorySettings(List<string> tags, bool neverDelete, int daysToKeep)
        {

            foreach (string name in tags)
            {
                if (FNgJv797KOC.ContainsKey(name.ToUpper()))
                {
                    if (neverDelete)
                    {
                        FNgJv797KOC[name.ToUpper()].NeverDeleteHistory = true;
                    }
                    else
                    {
                        FNgJv797KOC[name.ToUpper()].NeverDeleteHistory = false;
                        FNgJv797KOC[name.ToUpper()].DaysToKeep = daysToKeep;
                    }
                }
            }
        }



        public void OnTagEvent(string sTagName, HistoryEngItem item, bool tryConnect)
        {

            HistoryItem historyItem;
            // The time is taken before any lookup, so entries carry the time the event arrived.
            DateTime tst = DateTime.Now;

            if (!FNgJv797KOC.TryGetValue(sTagName.ToUpper(), out historyItem))
                return;


            if (!historyItem.IsOnTagChanged)
                return;


            object t = TagManager.GetRuntimeTagFromTagName(sTagName);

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



            // This handles tags that are neither a named ITag nor a vector.
            WriteHistoryItemOnDisk(historyItem, item, sTagName.ToUpper());

            return;
        }


    }
}
