/*
 * Moves buffered history records out to storage on background workers. Each WriteFiles call
 * alternates between two shared buffers, ProcessedItemRecords and PendingItemRecords, locks the
 * chosen one, splits it into batches of up to 1001 entries, hands a copy of each batch to a new
 * BackgroundWorker and then empties the buffer. Each worker runs CollectWriteableItems, which
 * keeps only values passing their deadband and passes them to TrySaveHistoryItem, which picks a
 * database write or an append to a disk file by history type. The shared pendingWorkers counter
 * rises when a worker starts its work and falls when it completes, and WriteFiles does nothing
 * while it is above zero.
 */
using ConfigSuite;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel;
using Kernel.Helpers;
using Kernel.History;
using Kernel.Messages;
using ProtoBuf;
using HistoryEditor;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using ServerHelper = Kernel.Helpers.RedundancyHelper;

namespace HistoryEngine
{
    public partial class HistoryManager
    {
        #region "Class Methods"

        /// <summary>
        /// Writes the files.
        /// </summary>
        /// <param name="sender">The sender.</param>
        public void WriteFiles(object sender)
        {
            Dictionary<HistoryItem, Dictionary<String, List<HistoryEngItem>>> DtSend;
            bool locker = false;

            // The whole pass is skipped while any counted worker is still running, so the buffers
            // are not handed out again on top of unfinished writes.
            if (pendingWorkers > 0)
            {
                return;
            }

            try
            {
                // Flipping the flag on every call alternates the source buffer: a call that turns
                // it false drains ProcessedItemRecords, one that turns it true drains
                // PendingItemRecords.
                isWorkerBusy = !isWorkerBusy;

                if (isWorkerBusy == false)
                {
                    DtSend = ProcessedItemRecords;
                }
                else
                {
                    DtSend = PendingItemRecords;
                }

                if (DtSend.Count > 0)
                {
                    Dictionary<HistoryItem, Dictionary<String, List<HistoryEngItem>>> lockTarget = DtSend;

                    try
                    {
                        // Monitor.Enter with the ref flag sets locker only when the lock is
                        // actually taken, so the finally block exits only a lock this call holds.
                        Monitor.Enter(lockTarget, ref locker);

                        var batch = new Dictionary<HistoryItem, Dictionary<String, List<HistoryEngItem>>>();

                        foreach (var entry in DtSend)
                        {
                            batch.Add(entry.Key, entry.Value);

                            // The check runs after adding, so a batch is sent at 1001 entries;
                            // with 2500 entries the workers get 1001, then 1001, then the
                            // remaining 498 in the block below.
                            if (batch.Count > 1000)
                            {
                                writeWorker = new BackgroundWorker();
                                writeWorker.DoWork += CollectWriteableItems;
                                writeWorker.RunWorkerCompleted += OnWriteWorkerCompleted;
                                // The worker gets its own copy because batch is cleared right
                                // after and reused while the worker runs asynchronously; the copy
                                // still shares the inner dictionaries with the buffer.
                                writeWorker.RunWorkerAsync(new Dictionary<HistoryItem, Dictionary<String, List<HistoryEngItem>>>(batch));
                                batch.Clear();
                            }
                        }

                        if (batch.Count > 0)
                        {
                            writeWorker = new BackgroundWorker();
                            writeWorker.DoWork += CollectWriteableItems;
                            writeWorker.RunWorkerCompleted += OnWriteWorkerCompleted;
                            writeWorker.RunWorkerAsync(new Dictionary<HistoryItem, Dictionary<String, List<HistoryEngItem>>>(batch));
                            batch.Clear();
                        }

                        // Clearing under the lock empties the buffer once every entry has been
                        // handed to a worker, while the workers keep their copies.
                        DtSend.Clear();
                    }
                    finally
                    {
                        if (locker)
                        {
                            Monitor.Exit(lockTarget);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Saves the history item on disk or on the database, depending on its history type.
        /// </summary>
        /// <param name="dictionary">The dictionary.</param>
        private void TrySaveHistoryItem(KeyValuePair<HistoryItem, Dictionary<String, List<HistoryEngItem>>> dictionary, Boolean check = true)
        {
            // In a redundant setup a Secondary, Loading or Undefined status drops the record
            // without saving it.
            if (ProjectSettingsHandler.IsAppRedundant)
            {
                if (ServerHelper.ServerStatus == ServerHelper.StatusOfServer.Secondary ||
                    ServerHelper.ServerStatus == ServerHelper.StatusOfServer.Loading ||
                    ServerHelper.ServerStatus == ServerHelper.StatusOfServer.Undefined)
                {
                    return; //Don't write if Redundant App is in Backup mode
                }
            }

            // A record is saved only when its tag has non-blank text and the item's own save
            // trigger allows it; otherwise nothing is written.
            if (dictionary.Key.Tag != null && !string.IsNullOrEmpty(dictionary.Key.Tag.ToString().Trim()) && dictionary.Key.EvaluateSaveTrigger())
            {
                //Timed items are written straight to disk
                if (dictionary.Key.HistoryType != HistoryType.Timed)
                {
                    WriteHistoryItemOnDatabase(dictionary, check);
                }
                else
                {
                    WriteHistoryToDisk(dictionary);
                }
            }
        }

        /// <summary>
        /// Writes the item on disk.
        /// </summary>
        /// <param name="dictionary">The dictionary.</param>
        private void WriteHistoryToDisk(KeyValuePair<HistoryItem, Dictionary<String, List<HistoryEngItem>>> dictionary)
        {
            // Here only Loading and Undefined block the disk write; a Secondary status does not.
            if (ProjectSettingsHandler.IsAppRedundant)
            {
                if (ServerHelper.ServerStatus == ServerHelper.StatusOfServer.Loading ||
                    ServerHelper.ServerStatus == ServerHelper.StatusOfServer.Undefined)
                {
                    return;
                }
            }
            Mutex mtx = null;
            FileStream fs = null;

            foreach (var item in dictionary.Value)
            {
                try
                {
                    var directorySepChar = Path.DirectorySeparatorChar;
                    // Each key of the inner dictionary is a file path, and backslashes are turned
                    // into the platform separator so the path resolves on the running platform.
                    string mName = item.Key.Replace(@"\", directorySepChar.ToString());
                    bool createdNew;
                    mtx = new Mutex(true, mName.Replace(directorySepChar.ToString(), "_").ToUpper(), out createdNew); //created so a named Mutex is created to avoid unnecesary waits both on Local and Distributed fs
                    // The constructor asks for initial ownership; when the mutex already existed
                    // that ownership is not granted, so the call blocks until the holder releases
                    // it, serializing appends to the same file.
                    if (!createdNew)
                    {
                        mtx.WaitOne();
                    }

                    // Append mode adds records after the existing ones and creates the file if it
                    // is missing.
                    fs = new FileStream(mName, FileMode.Append, FileAccess.Write);
                    string nombre = mName.Split('/').Last();
                    // The log name is the last '/' segment cut before its last underscore, so
                    // 'logs/Tank1_A.bin' gives 'Tank1'; a name with no underscore makes Substring
                    // throw, which is caught below and that file is skipped.
                    nombre = nombre.Substring(0, nombre.LastIndexOf('_'));
                    foreach (HistoryEngItem i in item.Value)
                    {
                        // Only quality, value and the two time fields are copied into the object
                        // that gets serialized.
                        HistoryEngItem obj = new HistoryEngItem();
                        obj.Quality = i.Quality;
                        obj.Value = i.Value;
                        // The stored ticks become a DateTime of unspecified kind, which
                        // ToUniversalTime treats as local time; on a UTC+2 host 10:00 becomes
                        // 08:00, and both TimeFormatted and Timestamp carry that UTC value.
                        DateTime date = new DateTime(i.Timestamp).ToUniversalTime();
                        obj.TimeFormatted = date;
                        obj.Timestamp = date.Ticks;
                        // The Base128 length prefix lets repeated appends form a stream of records
                        // that can be read back one after another.
                        Serializer.SerializeWithLengthPrefix(fs, obj, PrefixStyle.Base128);
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.HistoryEngine, string.Format(StringTable.HistoryManager_DebugLog, nombre, i.Value, i.Quality, i.TimeFormatted));
                    }

                    RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.HistoryEngine, string.Format(StringTable.HistoryManager_DebugHistorySave_Disk, nombre));
                }
                catch (Exception ex)
                {
                    // A failure on one file is logged at trace level and the loop moves on to the
                    // next file.
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Trace, RuntimeSource.HistoryEngine, "WriteHistoryItemOnDisk -- ", ex);
                }
                finally
                {
                    if (fs != null)
                    {
                        if (fs.CanWrite)
                        {
                            fs.Close();
                            fs.Dispose();
                            fs = null;
                        }
                    }
                    // Releasing in finally frees the per-file mutex even after a failed write, so
                    // other writers waiting on that path are not left blocked.
                    mtx.ReleaseMutex();
                    mtx = null;
                }
            }
        }

        /// <summary>
        /// Handles the RunWorkerCompleted event of the write worker.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RunWorkerCompletedEventArgs"/> instance containing the event data.</param>
        private void OnWriteWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Balances the increment made when the worker's DoWork began; once every worker has
            // finished, WriteFiles can run again.
            Interlocked.Decrement(ref pendingWorkers);
            writeWorker.DoWork -= CollectWriteableItems;
        }

        /// <summary>
        /// Collects the items that pass their deadband and saves them.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DoWorkEventArgs"/> instance containing the event data.</param>
        private void CollectWriteableItems(object sender, DoWorkEventArgs e)
        {
            List<HistoryEngItem> writeableItems;
            bool check = false;

            // The count rises here on the worker thread, so WriteFiles skips its passes until
            // OnWriteWorkerCompleted decrements it again.
            Interlocked.Increment(ref pendingWorkers);

            var records = e.Argument as Dictionary<HistoryItem, Dictionary<String, List<HistoryEngItem>>>;

            foreach (var historyEntry in records)
            {
                writeableItems = new List<HistoryEngItem>();
                Dictionary<String, List<HistoryEngItem>> filteredItems = new Dictionary<String, List<HistoryEngItem>>();
                check = false;

                // Entries with no file lists are skipped outright.
                if (historyEntry.Value.Count <= 0) continue;

                // As in the save step, an entry whose tag is null or blank is skipped.
                if (historyEntry.Key.Tag == null || String.IsNullOrEmpty(historyEntry.Key.Tag.ToString().Trim())) continue;

                foreach (var fileEntry in historyEntry.Value)
                {
                    foreach (HistoryEngItem engItem in fileEntry.Value)
                    {
                        // Each value is kept only if it passes the deadband checked against its
                        // history item.
                        if (engItem.WriteItemDeadBand((IHistoryItem)historyEntry.Key))
                        {
                            writeableItems.Add(engItem);
                        }
                    }

                    // Every file key is added, even with an empty list, and gets a copy because
                    // writeableItems is cleared and reused for the next file.
                    filteredItems.Add(fileEntry.Key, new List<HistoryEngItem>(writeableItems));

                    if (writeableItems.Count > 0) check = true;

                    writeableItems.Clear();
                }

                // An entry whose files all filtered down to empty lists is not saved at all.
                if (check) TrySaveHistoryItem(new KeyValuePair<HistoryItem, Dictionary<String, List<HistoryEngItem>>>(historyEntry.Key, filteredItems), true);
            }
        }

        #endregion "Class Methods"
    }
}
