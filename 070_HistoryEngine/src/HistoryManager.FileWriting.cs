/*
 * Queues history samples per configuration and target file in two alternating dictionaries, hands
 * them to background save workers, and serves a per-tag, per-day read cache.
 * WriteHistoryItemOnDisk adds to whichever buffer isInitialized marks as the write target. Each
 * WriteFiles call flips isInitialized, then drains the buffer writers had been filling into
 * SaveHistoriesInBackground workers in batches. A one-minute timer drives WriteFiles, and stopping
 * the timer flushes what is pending. activeWriteCount holds back a flush while saves run, and
 * GetHistoryDataFromFile reads through dayCache, dropping a tag's entries relative to the
 * RuntimeActivatedTime system tag.
 */
using System;
using System.Collections.Generic;
using Kernel;
using Kernel.Helpers;
using System.IO;
using HistoryEditor;
using System.ComponentModel;
using Kernel.History;
using HistoryItem = HistoryEditor.HistoryItem;
using System.Threading;
using Kernel.Tag;

namespace HistoryEngine
{
    public partial class HistoryManager
    {
        /// <summary>
        /// Results are stored in dayCache under the tag name and then the day's yyyyMMdd text, so
        /// only the date part of day picks the slot.
        /// </summary>
        public IList<HistoryEngItem> GetHistoryDataFromFile(string tagName, DateTime day) {
		        if (dayCache == null) {
			        dayCache = new Dictionary<string, Dictionary<string, List<HistoryEngItem>>>();
		        }
		        ITag rat = TagManager.GetSystemTag("RuntimeActivatedTime");
		        string day_S = string.Format("{0:yyyyMMdd}", day);
		        if (dayCache.ContainsKey(tagName) && rat != null) {
			        // The whole cache of the tag is dropped when day plus one day minus one tick
			        // lies after RuntimeActivatedTime. With day at midnight, this means any day
			        // not ending before activation is reloaded. Without that system tag, nothing
			        // is evicted here.
			        var DayDateTime = day.AddDays(1).AddTicks(-1);
			        if (DayDateTime > rat.Value.ValueDateTime) {
				        dayCache.Remove(tagName);
			        }
		        }
		        if (dayCache.ContainsKey(tagName)) {
			        var dayAndIstance = dayCache[tagName];
			        if (dayAndIstance.ContainsKey(day_S)) {
				        return dayAndIstance[day_S];
			        }
			        // On a miss for this day, PI items are read from history files and other types
			        // from the database, from midnight to the last tick of the day. An unknown tag
			        // gives an empty list.
			        HistoryItem item = GetHistoryItem(tagName);
			        var valuesFound = new List<HistoryEngItem>();
			        if (item != null)
			        {
				        if (item.HistoryType == Generics.HistoryType.PI)
				        {
					        valuesFound = getHistoryDataFromFile(tagName, day); 
				        }
				        else
				        {
					        valuesFound = GetHistoryEngItemFromDatabase(item, day.Date, day.Date.AddDays(1).AddTicks(-1));
				        }
			        }

			        // Empty results for days later than now are not stored, so a later call
			        // retries them. Past or current days are stored even when empty.
			        if (day <= DateTime.Now || valuesFound.Count != 0)
				        dayAndIstance.Add(day_S, valuesFound);
			        return valuesFound;
		        } else {
			        // On the first request for a tag, a new day map is created and the result is
			        // stored without the future-day check used above.
			        Dictionary<string, List<HistoryEngItem>> istance = new Dictionary<string, List<HistoryEngItem>>();
                    HistoryItem item = GetHistoryItem(tagName);
                    List<HistoryEngItem> valuesFound = new List<HistoryEngItem>();

		            if (item != null)
		            {
		                if (item.HistoryType == Generics.HistoryType.PI)
		                {
		                    valuesFound = getHistoryDataFromFile(tagName, day);
		                }
		                else
		                {
		                    valuesFound = GetHistoryEngItemFromDatabase(item, day.Date, day.Date.AddDays(1).AddTicks(-1));
		                }
		            }
			        istance.Add(day_S, valuesFound);
			        dayCache.Add(tagName, istance);
			        return valuesFound;
		        }
	        }

        /// <summary>
        /// The file itself is not touched: the sample is queued under its configuration and file
        /// path for a later WriteFiles pass. Samples whose save trigger evaluates false are
        /// dropped.
        /// </summary>
        public void WriteHistoryItemOnDisk(HistoryItem confItem, HistoryEngItem item, string TagName)
        {
            if (!confItem.EvaluateSaveTrigger())
            {
                return;
            }
            bool createdNew = false;
            // The named mutex is system-wide. Its creator owns it at once, and any other caller
            // waits in WaitOne. It is released and disposed in the finally block even when queuing
            // throws.
            Mutex localMutex = new Mutex(true, "MUTEX_KEYFILE", out createdNew);
            if (!createdNew)
            {
                localMutex.WaitOne();
            }
            // The path is built from the tag name and the sample's timestamp, read as ticks, under
            // the project's history folder.
            string fileName = BuildHistoryFileName(TagName, new DateTime(item.Timestamp));
            string filePath = Paths.AppendProjectPath(HistoryFilesFolder) + Path.DirectorySeparatorChar.ToString() + fileName;
            try
            {
                try
                {
                    Dictionary<HistoryItem, Dictionary<string, List<HistoryEngItem>>> destDictionary;
                    // While isInitialized is false, writers fill historyBuffer and WriteFiles last
                    // drained alternateHistoryBuffer. While it is true, the roles are reversed.
                    // WriteFiles locks the same dictionary before draining it.
                    if (isInitialized)
                    {
                        destDictionary = alternateHistoryBuffer;
                    }
                    else
                    {
                        destDictionary = historyBuffer;
                    }
                    lock (destDictionary)
                    {
                        if (destDictionary.ContainsKey(confItem))
                        {
                            if (destDictionary[confItem].ContainsKey(filePath))
                            {
                                destDictionary[confItem][filePath].Add(item);
                            }
                            else
                            {
                                destDictionary[confItem].Add(filePath, new List<HistoryEngItem>());
                                destDictionary[confItem][filePath].Add(item);
                            }
                        }
                        else
                        {
                            // Missing levels are created on demand, so the first sample for a
                            // configuration or file starts a new list.
                            destDictionary.Add(confItem, new Dictionary<string, List<HistoryEngItem>>());
                            destDictionary[confItem].Add(filePath, new List<HistoryEngItem>());
                            destDictionary[confItem][filePath].Add(item);
                        }
                    }
                    // TimeFormatted gets the local queuing time after the lock is left, and only
                    // when queuing did not throw.
                    item.TimeFormatted = DateTime.Now;
                }
                catch (Exception ex)
                {
                    RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.History, ex);
                }
            }
            finally
            {
                localMutex.ReleaseMutex();
                localMutex.Dispose();
            }
        }

        public void StartWriteFilesTimer()
        {

            // Replacing a running timer goes through StopWriteFilesTimer, which flushes the
            // pending buffer first.
            if (flushTimer != null)
            {
                StopWriteFilesTimer();
            }

            // The System.Threading.Timer calls WriteFiles on a pool thread, first after 60000 ms
            // and then every 60000 ms.
            flushTimer = new Timer(this.WriteFiles, null, 60000, 60000);

        }

        public void StopWriteFilesTimer() {
            if (flushTimer != null)
            {
                Dictionary<HistoryItem, Dictionary<string, List<HistoryEngItem>>> outputHist;
                if (isInitialized)
                {
                    outputHist = alternateHistoryBuffer;
                }
                else
                {
                    outputHist = historyBuffer;
                }
                // WriteFiles drains this buffer and also swaps writers to the other one. It does
                // nothing if a save is still running.
                if (outputHist.Count > 0)
                {
                    WriteFiles(null);
                }
                flushTimer.Dispose();
                flushTimer = null;
            }
            // Runs on the calling thread with historyBuffer, whether or not a timer existed: the
            // buffer is taken and emptied under the writers' lock, and the count the save raises is
            // lowered here, as no worker completes for it.
            Dictionary<HistoryItem, Dictionary<string, List<HistoryEngItem>>> pending;
            lock (historyBuffer)
            {
                pending = new Dictionary<HistoryItem, Dictionary<string, List<HistoryEngItem>>>(historyBuffer);
                historyBuffer.Clear();
            }
            SaveHistoriesInBackground(this, new DoWorkEventArgs(pending));
            Interlocked.Decrement(ref activeWriteCount);
        }

        public void WriteFiles(object sender)
        {
            // While a save worker still runs, the tick is skipped without swapping, so samples
            // keep collecting in the same buffer.
            if (activeWriteCount > 0) return;

            try
            {
                // The toggle comes before the empty check, so writers switch buffers on every tick
                // that gets past the running-save check, even when nothing is flushed.
                isInitialized = !isInitialized;

                Dictionary<HistoryItem, Dictionary<string, List<HistoryEngItem>>> outputHist;

                if (isInitialized)
                {
                    outputHist = historyBuffer;
                }
                else
                {
                    outputHist = alternateHistoryBuffer;
                }

                if (outputHist.Count <= 0) return;

                //pulisco la coda (o il dictionary) da copiare
                lock (outputHist)
                {
                    Dictionary<HistoryItem, Dictionary<string, List<HistoryEngItem>>> dictItemCopy = new Dictionary<HistoryItem, Dictionary<string, List<HistoryEngItem>>>();
                    foreach (KeyValuePair<HistoryItem, Dictionary<string, List<HistoryEngItem>>> pair in outputHist)
                    {
                        dictItemCopy.Add(pair.Key, pair.Value);
                        // The check runs after each add, so a full batch holds 1001
                        // configurations. For example, 2500 entries start workers with 1001, 1001
                        // and 498.
                        if (dictItemCopy.Count > 1000)
                        {
                            discrepancyWorker = new BackgroundWorker();
                            discrepancyWorker.DoWork += new DoWorkEventHandler(this.SaveHistoriesInBackground);
                            discrepancyWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.OnSaveWorkerCompleted);
                            // Each worker gets its own copy of the outer dictionary, so clearing
                            // dictItemCopy leaves it intact. The inner per-file dictionaries are
                            // shared rather than copied. discrepancyWorker keeps only the most
                            // recently started worker.
                            discrepancyWorker.RunWorkerAsync(new Dictionary<HistoryItem, Dictionary<string, List<HistoryEngItem>>>(dictItemCopy));
                            dictItemCopy.Clear();
                        }
                    }

                    if (dictItemCopy.Count > 0)
                    {
                        discrepancyWorker = new BackgroundWorker();
                        discrepancyWorker.DoWork += new DoWorkEventHandler(this.SaveHistoriesInBackground);
                        discrepancyWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.OnSaveWorkerCompleted);
                        discrepancyWorker.RunWorkerAsync(new Dictionary<HistoryItem, Dictionary<string, List<HistoryEngItem>>>(dictItemCopy));
                        dictItemCopy.Clear();
                    }
                    // Only the outer entries are removed. The inner dictionaries stay referenced
                    // by the workers' copies.
                    outputHist.Clear();
                }
              
            }
            catch (Exception)
            {
            }
        }

    }
}
