/*
 * Persists buffered tag history to a database and replays externally supplied discrepant history
 * to disk files. WriteHistoryItemOnDatabase turns each buffered sample into a row of value,
 * quality, UTC ticks and an optional formatted timestamp, and saves it through a DataBaseManager
 * kept for the current connection string. A named mutex per connection string serialises writers
 * that use the same database. WriteDiscrepantItems splits incoming per-tag history into batches
 * and hands each batch to a BackgroundWorker. Each worker groups samples by tag and day and writes
 * them through WriteHistoryItemOnDisk. pendingWriteCount, guarded by pendingWriteCountLock, counts
 * running workers so that a new discrepancy request is dropped while any is still running.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HistoryEditor;
using Kernel.DataBaseHelper;
using Kernel.Helpers;
using Kernel.Messages;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using System.ComponentModel;
using System.Data;
using System.Threading;
using Kernel.History;
using System.Threading.Tasks;
using System.Globalization;
using Kernel.Tag;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace HistoryEngine
{
    public partial class HistoryManager
    {
        #region Server

        /// <summary>
        /// Guards pendingWriteCount, which worker threads increment in OnWriteDoWork and decrement
        /// in OnWriteCompleted.
        /// </summary>
        private readonly object pendingWriteCountLock = new object();

        /// <summary>
        /// Returns at once: the connection attempt runs on the thread pool, and tries is passed on
        /// as the attempt's Timeout value.
        /// </summary>
        public void TryConnect(string databaseConnection, int tries = 1)
        {
            var attempt = new ConnectionAttempt();
            attempt.ConnectionString = databaseConnection;
            attempt.Owner = this;
            attempt.Timeout = tries;
            Task.Run(() => attempt.EnsureConnected());
        }

        /// <summary>
        /// The pair's key describes the tag and its database settings, and its value maps each
        /// group key to the samples buffered for it. Every group is saved as its own table batch
        /// through DataBaseManager.SaveItem.
        /// </summary>
        private void WriteHistoryItemOnDatabase(KeyValuePair<HistoryEditor.HistoryItem, Dictionary<string, List<HistoryEngItem>>> fileInfosToWrite, bool closingServer)
        {
            // In a redundant setup nothing is written while the server status is BackupNotSyncing,
            // MainAndBackup or MainNotSyncing.
            if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.IsAppRedundant)
            {
                if (RedundancyHelper.ServerStatus == RedundancyHelper.StatusOfServer.BackupNotSyncing
                       || RedundancyHelper.ServerStatus == RedundancyHelper.StatusOfServer.MainAndBackup || RedundancyHelper.ServerStatus == RedundancyHelper.StatusOfServer.MainNotSyncing)
                     
                    return;
            }

            Mutex m = null;
            // The mutex name comes from the connection string, so writers to the same database
            // share one lock. A fixed name is used when the key or its connection string is
            // missing.
            string datafileName = (fileInfosToWrite.Key != null && !string.IsNullOrEmpty(fileInfosToWrite.Key.DatabaseConnection)) ? fileInfosToWrite.Key.DatabaseConnection : "MutextSaveDatabase";
            try
            {
                bool coso;
                // Directory separators are replaced because they are not allowed in a named mutex.
                // The name is upper-cased so that connection strings differing only in case share
                // the lock.
                m = new System.Threading.Mutex(true, datafileName.ToUpper().Replace(Path.DirectorySeparatorChar.ToString(), "_"), out coso);
                // When the mutex already exists, the constructor does not give this thread
                // ownership, so it waits until the current holder releases it.
                if (!coso)
                {
                    m.WaitOne();
                }
                // The same format string applies to every sample of this tag and is used only when
                // a formatted timestamp column is requested.
                var dataTypeString = TimestampFormats[fileInfosToWrite.Key.TsFormatIndex];
                foreach( var item in fileInfosToWrite.Value)
                {
                    // Without a connection string each group only logs a severe message and
                    // nothing is saved.
                    if (string.IsNullOrEmpty(fileInfosToWrite.Key.DatabaseConnection))
                    {
                        RuntimeLogger.Log(MessageSeverity.Severe, RuntimeSource.History, string.Format(StringTable.History_NoDatabaseItem, fileInfosToWrite.Key.TagName));
                    }
                    else
                    {
                        // The shared manager is switched only when the connection string changes,
                        // so consecutive writes to the same database reuse it.
                        if (DataBaseManager == null || DataBaseManager.DatabaseConnection != fileInfosToWrite.Key.DatabaseConnection)
                        {
                            DataBaseManager = GetOrCreateDatabaseManager(fileInfosToWrite.Key.DatabaseConnection);
                        }

                        // Each inner list is one row: column name, value, SQL type and DbType for
                        // every column.
                        List<List<DataBaseItems>> listDataItems = new List<List<DataBaseItems>>();

                        for (var i = 0; i < item.Value.Count; i++)
                        {
                            var actualValues = new List<DataBaseItems>();
                            var value = new DataBaseItems("tagValue", item.Value[i].Value, "VARCHAR", DbType.String, false, false);
                            var quality = new DataBaseItems("quality", item.Value[i].Quality, "INTEGER", DbType.Int32, false, false);
                            

                           
                                // The sample ticks have no DateTimeKind, so ToUniversalTime treats
                                // them as local time. The ts column therefore stores UTC ticks.
                                var ticks = new DateTime(item.Value[i].Timestamp).ToUniversalTime().Ticks;
                                var ts = new DataBaseItems("ts", ticks, "DECIMAL", DbType.Decimal, false, false);

                                actualValues.Add(value);
                                actualValues.Add(quality);
                                actualValues.Add(ts);
                            

                            // FORMMATED TS
                            if (fileInfosToWrite.Key.TsFormatTypeIndex != 0)
                            {
                                // With TsFormatTypeIndex 0 no formatted column is added. With 1
                                // the UTC time is formatted as it is, and any other value formats
                                // local time.
                                if (fileInfosToWrite.Key.TsFormatTypeIndex == 1)
                                {
                                    var dateTs = new DateTime(ticks);
                                    var dateTimeString = dateTs.ToString(dataTypeString, CultureInfo.InvariantCulture);
                                    var tsFormatted = new DataBaseItems("tsFormatted", dateTimeString, "VARCHAR", DbType.String, false, false);
                                    actualValues.Add(tsFormatted);
                                }
                                else
                                {
                                    
                                    // A DateTime built from raw ticks has no kind, and ToLocalTime
                                    // treats it as UTC. This turns the stored UTC value back into
                                    // local time before formatting.
                                    var dateTs = new DateTime(ticks).ToLocalTime();
                                    var dateTimeString = dateTs.ToString(dataTypeString, CultureInfo.InvariantCulture);
                                    var tsFormatted = new DataBaseItems("tsFormatted", dateTimeString, "VARCHAR", DbType.String, false, false);
                                    actualValues.Add(tsFormatted);
                                }
                            }
                            
                            listDataItems.Add(actualValues);
                            RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.History, string.Format(StringTable.HistoryManager_DebugLog, fileInfosToWrite.Key.TagName, item.Value[i].Value, item.Value[i].Quality, item.Value[i].TimeFormatted));
                        }
                        var tagName = fileInfosToWrite.Key.TagName;
                        if (TagManager.GetRuntimeTagFromTagName(tagName) is AbstractVector)
                        {
                            // A vector tag is stored under the key of each inner group, not
                            // under the tag's own name.
                            tagName = NormalizePath(item.Key);
                        }
                        // Names that fail table-name validation are converted, so the table is
                        // named after the converted name and not the raw tag name.
                        if ((!DatabaseManager.ValidateTableName(tagName)))
                            tagName = DatabaseManager.TagNameToTableName(tagName);
                        // The "hist_" prefix is passed with the table name, and closingServer is
                        // forwarded so the manager knows a save happens during shutdown. On
                        // failure the manager's own error text is logged, or a generic connection
                        // error when it has none.
                        if (DataBaseManager.SaveItem(tagName, listDataItems, "hist_", fileInfosToWrite.Key.DatabaseConnection, true, closingServer))
                        {
                            RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.History, string.Format(StringTable.HistoryManager_DebugHistorySave_Database, fileInfosToWrite.Key.TagName));
                        }
                        else
                        {
                            RuntimeLogger.Log(MessageSeverity.Severe, RuntimeSource.History, string.Format(ConfigSuite.Internationalization.StringTable.HistoryManager_DebugHistorySave_Database_Error, fileInfosToWrite.Key.TagName, string.IsNullOrEmpty(DataBaseManager.ConnectionError) ? StringTable.Database_Connection_Error : DataBaseManager.ConnectionError));
                        }
                    }
                }
                
               
                return;
            }
            catch (Exception ex)
            {
                RuntimeLogger.Log(MessageSeverity.Severe, RuntimeSource.History, "WriteHistoryItemOnDatabase -- ", ex);
            }
            finally
            {
                // The mutex is released on every path, including when an exception was logged
                // above.
                m.ReleaseMutex();
                m = null;
            }
        }
        
        /// <summary>
        /// Combines history still waiting in PendingItemRecords with history in
        /// ProcessedItemRecords, in that order.
        /// </summary>
        public List<HistoryEngItem> GetUnsavedHistories(string tagName)
        {
            List<HistoryEngItem> ret = new List<HistoryEngItem>();
            ret.AddRange(CollectHistoriesForTag(PendingItemRecords, tagName));
            ret.AddRange(CollectHistoriesForTag(ProcessedItemRecords, tagName));
            return ret;
        }

        /// <summary>
        /// Returns a copy, so callers can use the list without holding the lock on the shared
        /// dictionary. Returns an empty list when nothing matches.
        /// </summary>
        private List<HistoryEngItem> CollectHistoriesForTag(Dictionary<HistoryEditor.HistoryItem, Dictionary<string, List<HistoryEngItem>>> histories, string tagName)
        {
            lock (histories)
            if (histories.Count > 0)
            {
                foreach (var item in histories)
                {
                    // Tag names are compared after upper-casing both sides, so the match ignores
                    // case.
                    if (item.Key.TagName.ToUpper().Equals(tagName.ToUpper()) )
                    {
                        foreach (var diainfo in item.Value)
                        {
                            // Only the samples of the first group under the first matching tag are
                            // returned. Other groups of that tag are not included.
                            return new List<HistoryEngItem>(diainfo.Value);
                        }

                    }
                }
            }
            return new List<HistoryEngItem>();
        }

        /// <summary>
        /// Called with per-tag history arrays to be replayed to disk.
        /// </summary>
        public void WriteDiscrepantItems(Dictionary<string, Kernel.History.HistoryItem[]> items)
        {
            // Any running worker makes this call a no-op, and the given items are not queued for
            // later.
            if (pendingWriteCount > 0)
                return;
            try
            {
                // Flipping the flag alternates which record set, pending or processed, this call
                // clears.
                isWorkerBusy = !isWorkerBusy;
                if (!Directory.Exists(HistoryFolder))
                {
                    Directory.CreateDirectory(HistoryFolder);
                }
                // The chosen set is locked while batches are started and then cleared, so readers
                // such as CollectHistoriesForTag see it either before or after.
                var histories = isWorkerBusy ? PendingItemRecords : ProcessedItemRecords;
                lock (histories)
                {
                    var data = new Dictionary<string, List<Kernel.History.HistoryItem>>();
                    foreach (var item in items)
                    {
                        data.Add(item.Key, item.Value.ToList());
                        // A batch is started once it holds more than 1000 tags. For 2500 tags this
                        // starts batches of 1001, 1001 and then 498 from the remainder below.
                        if (data.Count > 1000)
                        {
                            writeWorker = new BackgroundWorker();
                            writeWorker.DoWork += OnWriteDoWork;
                            writeWorker.RunWorkerCompleted += OnWriteCompleted;
                            writeWorker.RunWorkerAsync(new Dictionary<string, List<Kernel.History.HistoryItem>>(data));
                            data.Clear();
                        }
                        
                    }
                    // Starts the worker for the tags left after the last full batch.
                    if (data.Count > 0 )
                    {
                        writeWorker = new BackgroundWorker();
                        writeWorker.DoWork += OnWriteDoWork;
                        writeWorker.RunWorkerCompleted += OnWriteCompleted;
                        writeWorker.RunWorkerAsync(new Dictionary<string, List<Kernel.History.HistoryItem>>(data));
                        data.Clear();
                    }

                    // After handing off the batches, the selected in-memory record set is emptied.
                    histories.Clear();


                }

            }
            catch (Exception)
            {
            }
           
        }

        /// <summary>
        /// Runs once per finished worker and balances the increment made in OnWriteDoWork.
        /// </summary>
        private void OnWriteCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            lock (pendingWriteCountLock)
            {
                pendingWriteCount -= 1;
            }
            
        }

        /// <summary>
        /// Gives one key per tag and calendar day, for example "PUMP1_" followed by the yyyyMMdd
        /// date and ".HF".
        /// </summary>
        private string BuildDiscrepancyFileName(string tagName, DateTime lTimestamp)
        {
            return string.Format("{0}_{1:yyyyMMdd}.{2}", tagName.ToUpper(), lTimestamp, "HF");
        }

        /// <summary>
        /// Worker body. It receives a batch dictionary copied by WriteDiscrepantItems, so later
        /// clearing of the caller's dictionary does not affect it.
        /// </summary>
        private void OnWriteDoWork(object sender, DoWorkEventArgs e)
        {
            // The counter is raised only once the worker is running on its own thread.
            lock (pendingWriteCountLock)
            {
                pendingWriteCount++;
            }
            var data = e.Argument as Dictionary<string, List<Kernel.History.HistoryItem>>;
            var histories = new Dictionary<string, List<Kernel.History.HistoryItem>>();
            // Regroups samples so that each tag-and-day key holds all of that day's samples for
            // the tag.
            foreach (var item in data)
            {
                foreach (var h in item.Value)
                {
                    var fh = BuildDiscrepancyFileName(item.Key, h.Timestamp);
                    if (histories.ContainsKey(fh))
                    {
                        histories[fh].Add(h);
                    }
                    else
                    {
                        histories.Add(fh, new List<Kernel.History.HistoryItem>());
                        histories[fh].Add(h);
                    }

                }   
            }

            foreach (var item in histories)
            {
                // Cutting at the last underscore recovers the upper-cased tag name, even when the
                // tag name contains underscores. For example "A_B_" plus date and ".HF" gives
                // "A_B".
                var newTagName = item.Key.Substring(0, item.Key.LastIndexOf('_'));
                var tagItem = TagManager.GetRuntimeTagFromTagName(newTagName) as ITag;
                // Groups whose tag no longer exists at runtime are skipped.
                if (tagItem == null)
                {
                    continue;
                }
                try
                {
                    foreach (var valueOnDb in item.Value)
                    {
                        HistoryEngItem hItem = new HistoryEngItem(tagItem);
                        hItem.Timestamp = valueOnDb.Timestamp.Ticks;
                        hItem.Value = valueOnDb.Value;
                        hItem.Quality = valueOnDb.Quality;
                        HistoryEditor.HistoryItem hi = null;
                        // The configured history item may be absent, in which case null is passed
                        // on to WriteHistoryItemOnDisk.
                        ItemsByName.TryGetValue(newTagName.ToUpper(), out hi);
                        WriteHistoryItemOnDisk(hi, hItem, newTagName);
                    }
                }
                catch (Exception ex)
                {
                    // A failure stops only the remaining samples of this group; later groups are
                    // still written.
                    RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.History, newTagName + " -- ", ex);
                }
            }
         
           
                
        }
    }
}
#endregion
