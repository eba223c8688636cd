/*
 * Buffers tag history and writes it either to length-prefixed protobuf files on disk or to
 * database tables. WriteDiscrepantItems flips isInitialized to pick one of two buffers
 * (historyBuffer or alternateHistoryBuffer), hands the given items in batches to background
 * workers running OnWriteHistoryDoWork, and clears the picked buffer. SaveHistoriesInBackground,
 * run as a worker's DoWork, filters each buffered entry through its dead band and passes what
 * remains to DispatchItemSave. DispatchItemSave checks redundancy state, tag and save trigger,
 * then routes by HistoryType to WriteItemToDisk or WriteItemToDatabase, both of which serialize
 * access through named system mutexes. Completion handlers decrement activeSaveCount and
 * activeWriteCount with Interlocked, and GetUnsavedHistories reads both buffers under the same
 * locks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel.DataBaseHelper;
using Kernel.Helpers;
using Kernel.History;
using DatabaseManager = Kernel.DataBaseHelper.DatabaseManager;
using Kernel.Messages;
using Kernel.Tag;
using HistoryEditor;
using ProtoBuf;
using HistoryItem = HistoryEditor.HistoryItem;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace HistoryEngine
{
    public partial class HistoryManager
    {
        // Note: we're locking the dictionaries objects before using them, so that means, the original calles should not lock the items.
        /// <summary>
        /// Put all the discrepant history items in disk and temporary syncro between failover and redundancy the database history items.
        /// </summary>
        /// <param name="items">List of items to save.</param>
        public void WriteDiscrepantItems(Dictionary<string, Kernel.History.HistoryItem[]> items)
        {
            // While activeSaveCount is above zero the call returns at once, so neither the given
            // items nor the buffer are touched by this call.
            if (activeSaveCount > 0)
            {
                return;
            }

            try
            {
                // Flipping the flag before choosing the container makes successive calls alternate
                // between historyBuffer and alternateHistoryBuffer as the buffer to clear.
                isInitialized = !isInitialized;

                if (!Directory.Exists(dataFolderPath))
                {
                    Directory.CreateDirectory(dataFolderPath);
                }

                var myHistoryContainer = isInitialized ? historyBuffer : alternateHistoryBuffer;

                // Get locks the same dictionary objects, so readers of unsaved histories wait
                // while this call clears the chosen buffer.
                lock (myHistoryContainer)
                {
                    // this dictionary contains all the discrepant vector items to put on disk
                    Dictionary<string, List<Kernel.History.HistoryItem>> unitaryDiscrepantItems = new Dictionary<string, List<Kernel.History.HistoryItem>>();

                    foreach (var kvp in items)
                    {
                        // The keys come from a dictionary and the batch is cleared after each
                        // hand-off, so Add cannot meet a duplicate key here; each array becomes
                        // its own list.
                        unitaryDiscrepantItems.Add(kvp.Key, kvp.Value.ToList());

                        // if the quantity is greater than 1000 call the save method
                        if (unitaryDiscrepantItems.Count > 1000)
                        {
                            // A batch is handed off once it holds more than 1000 keys, so with
                            // 2500 keys workers start at 1001 and again at 1001 more, and the last
                            // 498 go to the worker after the loop.
                            discrepancyWorker = new BackgroundWorker();
                            discrepancyWorker.DoWork += OnWriteHistoryDoWork;
                            discrepancyWorker.RunWorkerCompleted += OnDiscrepancyWorkerCompleted;
                            // The worker gets a new dictionary copied from the batch, so clearing
                            // the batch on the next line does not empty the worker's argument.
                            discrepancyWorker.RunWorkerAsync(new Dictionary<string, List<Kernel.History.HistoryItem>>(unitaryDiscrepantItems));
                            unitaryDiscrepantItems.Clear();
                        }

                    }

                    // if there is any item in the dicrepant items, save them in the disk
                    if (unitaryDiscrepantItems.Count > 0)
                    {
                        // Sends whatever is left after the loop, which is every key when there are
                        // 1000 or fewer.
                        discrepancyWorker = new BackgroundWorker();
                        discrepancyWorker.DoWork += OnWriteHistoryDoWork;
                        discrepancyWorker.RunWorkerCompleted += OnDiscrepancyWorkerCompleted;
                        discrepancyWorker.RunWorkerAsync(new Dictionary<string, List<Kernel.History.HistoryItem>>(unitaryDiscrepantItems));
                        unitaryDiscrepantItems.Clear();
                    }

                    // Clearing dictionaries
                    myHistoryContainer.Clear();
                }
            }
            catch (Exception)
            {
                // Any exception, from creating the folder or starting a worker, ends the call
                // without logging; the buffer is then not cleared.
                return;
            }
        }

        /// <summary>
        /// Runs when a discrepancy worker finishes; Interlocked keeps the count consistent when
        /// several workers complete on different threads.
        /// </summary>
        private void OnDiscrepancyWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Interlocked.Decrement(ref activeSaveCount);
        }

        /// <summary>
        /// Tag "pump1" gives "PUMP1_" followed by the eight-digit year, month and day and ".HF";
        /// WriteItemToDisk recovers the tag by cutting at the last underscore, which relies on this
        /// layout.
        /// </summary>
        private string BuildHistoryFileName(string tagName, DateTime date)
        {
            return $"{tagName.ToUpper()}_{date:yyyyMMdd}" + "." + "HF";
        }

        /// <summary>
        /// Tries to connect to the database in the background
        /// </summary>
        /// <param name="databaseConnection">The database connection name</param>
        /// <param name="tries">The number of tries</param>
        public void TryConnect(string databaseConnection, int tries = 1)
        {
            // The tries argument is stored as ConnectTimeout on the connector.
            var connector = new DatabaseConnector
            {
                ConnectionName = databaseConnection,
                Manager = this,
                ConnectTimeout = tries
            };
            // Fire and forget: the method returns before any connection attempt, and the task's
            // result or exception is not observed here.
            Task.Run(connector.TryConnectDatabase);
        }

        /// <summary>
        /// Put the discrepant history items in database and temporary syncro between failover and redundancy the database history items.
        /// </summary>
        /// <param name="item">List of items to save.</param>
        /// <param name="saveOnDatabase"></param>
        private void WriteItemToDatabase(KeyValuePair<HistoryItem, Dictionary<string, List<HistoryEngItem>>> item, bool saveOnDatabase)
        {
            // Solo el principal es el que guarda
            if (ProjectSettingsHandler.IsAppRedundant)
            {
                // In a redundant setup a server that is starting or on standby writes nothing to
                // the database.
                if (RedundancyHelper.ServerStatus == RedundancyHelper.StatusOfServer.Starting ||
                    RedundancyHelper.ServerStatus == RedundancyHelper.StatusOfServer.StandBy ||
                    RedundancyHelper.ServerStatus == RedundancyHelper.StatusOfServer.StandBy)
                {
                    return;
                }
            }

            Mutex writeHistoryItemOnDatabaseMutex = null;

            var databaseATableNameR = string.Empty;
            // The mutex name is the connection name when one is set, otherwise a shared fixed
            // name, so writers to the same connection across processes take turns.
            if (item.Key != null && !string.IsNullOrEmpty(item.Key.DatabaseConnection))
            {
                databaseATableNameR = item.Key.DatabaseConnection;
            }
            else
            {
                databaseATableNameR = "MutextSaveDatabase";
            }

            try
            {
                bool createdNew;
                // The mutex is requested with initial ownership; if it already existed that
                // ownership is not granted, so WaitOne blocks until the holder releases it.
                // Directory separators are replaced because a backslash in a Windows mutex name is
                // read as a namespace prefix.
                writeHistoryItemOnDatabaseMutex = new Mutex(true, databaseATableNameR.ToUpper().Replace(Path.DirectorySeparatorChar.ToString(), "_"), out createdNew);
                if (!createdNew)
                {
                    writeHistoryItemOnDatabaseMutex.WaitOne();
                }

                // An index outside formatStrings throws here and is logged by the catch below, so
                // nothing is written for this entry.
                var historyFormat = formatStrings[item.Key.TsFormatIndex];

                foreach (var kvp in item.Value)
                {
                    // A missing connection is logged once per group of values and the group is
                    // skipped.
                    if (string.IsNullOrEmpty(item.Key.DatabaseConnection))
                    {
                        RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.History, string.Format(StringTable.History_NoDatabaseItem, item.Key.TagName));
                        continue;
                    }

                    // GetDatabaseManager returning null means the connection is not usable, so the
                    // group is skipped without logging.
                    var databaseManager = GetDatabaseManager(item.Key.DatabaseConnection);
                    if (databaseManager == null) // It the configured database is not valid, skip this item
                    {
                        continue;
                    }

                    var rows = new List<List<DataBaseItems>>();

                    // Each value becomes one row of tagValue, quality and ts, plus tsFormatted
                    // when a format type is set.
                    for (var i = 0; i < kvp.Value.Count; i++)
                    {
                        var columns = new List<DataBaseItems>();

                        var value = new DataBaseItems("tagValue", kvp.Value[i].Value, "VARCHAR", DbType.String);
                        var quality = new DataBaseItems("quality", kvp.Value[i].Quality, "INTEGER", DbType.Int32);
                        // The stored Timestamp is read as ticks and converted to UTC, so the ts
                        // column always holds UTC ticks.
                        var ticks = new DateTime(kvp.Value[i].Timestamp).ToUniversalTime().Ticks;
                        var timestamp = new DataBaseItems("ts", ticks, "DECIMAL", DbType.Decimal);

                        columns.Add(value);
                        columns.Add(quality);
                        columns.Add(timestamp);

                        if (item.Key.TsFormatTypeIndex != 0)
                        {
                            // Format type 0 adds no column, 1 formats the UTC time as is, and any
                            // other value converts it to local time before formatting with the
                            // invariant culture.
                            var hourTime = item.Key.TsFormatTypeIndex != 1 ? new DateTime(ticks).ToLocalTime() : new DateTime(ticks);
                            var formattedTime = hourTime.ToString(historyFormat, CultureInfo.InvariantCulture);
                            var formattedColumn = new DataBaseItems("tsFormatted", formattedTime, "VARCHAR", DbType.String);
                            columns.Add(formattedColumn);
                        }

                        rows.Add(columns);

                        RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.History, string.Format(StringTable.HistoryManager_DebugLog, item.Key.TagName, kvp.Value[i].Value, kvp.Value[i].Quality, kvp.Value[i].TimeFormatted));
                    }
                    var tableName = item.Key.TagName;
                    // For vector tags the table name comes from the file key of each group instead
                    // of the tag name.
                    if (TagManager.GetRuntimeTagFromTagName(tableName) is AbstractVector)
                    {
                        // For vector tags the table name comes from the group's key rather than
                        // from the tag name.
                        tableName = ExtractTagFromPath(kvp.Key);
                    }
                    // Names that fail validation are converted by TagNameToTableName rather than
                    // rejected.
                    if (!DatabaseManager.ValidateTableName(tableName))
                    {
                        tableName = DatabaseManager.TagNameToTableName(tableName);
                    }


                    // Rows go to a table whose name is given the prefix "hist_"; the returned flag
                    // picks the success or error log below.
                    var tableExists = databaseManager.SaveItem(
                        tableName,
                        rows,
                        "hist_",
                        item.Key.DatabaseConnection,
                        true,
                        saveOnDatabase
                    );

                    if (tableExists)
                    {
                        RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.History, string.Format(StringTable.HistoryManager_DebugHistorySave_Database, item.Key.TagName));
                    }
                    else
                    {
                        // The manager's own connection error is logged when it has one, otherwise
                        // a generic connection error text.
                        RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.History, string.Format(StringTable.HistoryManager_DebugHistorySave_Database_Error, item.Key.TagName, string.IsNullOrEmpty(databaseManager.ConnectionError) ? StringTable.Database_Connection_Error : databaseManager.ConnectionError));
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception stops the loop, so groups after the failing one are not written in
                // this call.
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.History, "WriteHistoryItemOnDatabase -- ", ex);
            }
            finally
            {
                // The mutex is released and disposed in every case so the next writer for the same
                // connection can proceed.
                writeHistoryItemOnDatabaseMutex.ReleaseMutex();
                writeHistoryItemOnDatabaseMutex.Dispose();
                writeHistoryItemOnDatabaseMutex = null;
            }
        }

        /// <summary>
        /// Put the history items on disk
        /// </summary>
        /// <param name="item">The history item</param>
        private void WriteItemToDisk(KeyValuePair<HistoryItem, Dictionary<string, List<HistoryEngItem>>> item)
        {
            // Unlike the database path, only StandBy stops the disk write here; a starting server
            // still reaches the file loop when called directly.
            if (ProjectSettingsHandler.IsAppRedundant)
            {
                if (RedundancyHelper.ServerStatus == RedundancyHelper.StatusOfServer.StandBy ||
                    RedundancyHelper.ServerStatus == RedundancyHelper.StatusOfServer.StandBy)
                {
                    return;
                }
            }

            Mutex fileMutex = null;
            FileStream fileStream = null;

            

            // Each group key is a file path; every file gets its own mutex and stream, and a
            // failure on one file is logged without stopping the others.
            foreach (var keyValuePair in item.Value)
            {
                try
                {
                    // Backslashes in stored paths are turned into the platform separator before
                    // opening the file.
                    var fileName = keyValuePair.Key.Replace("\\", Path.DirectorySeparatorChar.ToString());

                    bool createdNew;
                    // Same naming scheme as the database mutex, so processes writing the same file
                    // wait for each other.
                    fileMutex = new Mutex(true, fileName.Replace(Path.DirectorySeparatorChar.ToString(), "_").ToUpper(), out createdNew);
                    if (!createdNew)
                    {
                        fileMutex.WaitOne();
                    }

                    // Append mode creates the file if it does not exist and adds new records after
                    // existing ones.
                    fileStream = new FileStream(fileName, FileMode.Append, FileAccess.Write);
                    // Only '/' is used to split, then the text after the last underscore is
                    // dropped, so "PUMP1_" plus a date and ".HF" yields "PUMP1".
                    var tagName = fileName.Split('/', StringSplitOptions.None).Last();
                    tagName = tagName.Substring(0, tagName.LastIndexOf('_'));

                    foreach (var historyItem in keyValuePair.Value)
                    {
                        // cloning the history item to fix the time
                        var historyEngItem = new HistoryEngItem
                        {
                            Quality = historyItem.Quality,
                            Value = historyItem.Value
                        };

                        // A new item carries the UTC time so the buffered item keeps its original
                        // timestamp.
                        var dateTime = new DateTime(historyItem.Timestamp).ToUniversalTime();
                        historyEngItem.TimeFormatted = dateTime;
                        historyEngItem.Timestamp = dateTime.Ticks;

                        // Records are written with a Base128 length prefix so each one can be read
                        // back in turn from an appended file.
                        Serializer.SerializeWithLengthPrefix(fileStream, historyEngItem, PrefixStyle.Base128);
                        RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.History, string.Format(StringTable.HistoryManager_DebugLog, tagName, historyItem.Value, historyItem.Quality, historyItem.TimeFormatted));
                    }
                    RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.History, string.Format(StringTable.HistoryManager_DebugHistorySave_Disk, tagName));
                }
                catch (Exception ex)
                {
                    RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.History, "WriteHistoryItemOnDisk -- ", ex);
                }
                finally
                {
                    // The stream is closed before the mutex is released so the next writer sees
                    // all appended bytes.
                    if (fileStream != null && fileStream.CanWrite)
                    {
                        fileStream.Close();
                        fileStream.Dispose();
                        fileStream = null;
                    }
                    // Releasing per file lets other processes write that file as soon as this one
                    // is done.
                    fileMutex.ReleaseMutex();
                    fileMutex.Dispose();
                    fileMutex = null;
                }
            }
        }

        /// <summary>
        /// Saves the history item in the selected storage type
        /// </summary>
        /// <param name="item">the history item to save</param>
        /// <param name="saveOnDatabase"></param>
        private void DispatchItemSave(KeyValuePair<HistoryItem, Dictionary<string, List<HistoryEngItem>>> item, bool saveOnDatabase = true)
        {
            // With redundancy if the historical server is inactive then do not put anything on disk
            if (ProjectSettingsHandler.IsAppRedundant)
            {
                // Checked before any validation so a starting or standby server returns before
                // touching disk or database.
                if (RedundancyHelper.ServerStatus == RedundancyHelper.StatusOfServer.Starting ||
                    RedundancyHelper.ServerStatus == RedundancyHelper.StatusOfServer.StandBy ||
                    RedundancyHelper.ServerStatus == RedundancyHelper.StatusOfServer.StandBy)
                {
                    return;
                }
            }

            // Verify history item is valid to save
            if (string.IsNullOrEmpty(item.Key.Tag?.ToString().Trim()) || item.Key.EvaluateSaveTrigger() == false)
            {
                // Entries with a blank tag or whose save trigger does not fire are dropped without
                // logging.
                return;
            }

            // Only the Disk origin goes to files; every other HistoryType value goes to the
            // database.
            if (item.Key.HistoryType == HistoryEngItem.HistoryOrigin.Disk.ToInt())
            {
                WriteItemToDisk(item);
            }
            else
            {
                WriteItemToDatabase(item, saveOnDatabase);
            }
        }

        /// <summary>
        /// Get the list of unsaved histories
        /// </summary>
        /// <param name="tagName">the tagName</param>
        /// <returns>Returns a list of unsented history values</returns>
        public List<HistoryEngItem> GetUnsavedHistories(string tagName)
        {
            // Values from historyBuffer come first, followed by those from alternateHistoryBuffer.
            var result = new List<HistoryEngItem>();

            result.AddRange(Get(historyBuffer, tagName));
            result.AddRange(Get(alternateHistoryBuffer, tagName));

            return result;
        }

        /// <summary>
        /// Get the buffered values of a tag from a history container
        /// </summary>
        /// <param name="container">the history container</param>
        /// <param name="tagName">the tagName</param>
        /// <returns>Returns the first list of buffered values of the tag</returns>
        private List<HistoryEngItem> Get(Dictionary<HistoryItem, Dictionary<string, List<HistoryEngItem>>> container, string tagName)
        {
            // The container is locked while it is searched; the tag match ignores case by
            // upper-casing both names.
            lock (container)
            if (container.Count > 0)
            {
                foreach (var kvp in container)
                {
                    if (kvp.Key.TagName.ToUpper().Equals(tagName.ToUpper()))
                    {
                        foreach (var values in kvp.Value)
                        {
                            // Only the first group of the first matching entry is returned, as a
                            // copy, so callers cannot change the buffer.
                            return new List<HistoryEngItem>(values.Value);
                        }
                    }
                }
            }

            // A tag that is not found, or an empty container, gives an empty list rather than
            // null.
            return new List<HistoryEngItem>();
        }

        /// <summary>
        /// the thread work of Save the history item on disk or database.
        /// </summary>
        private void SaveHistoriesInBackground(object sender, DoWorkEventArgs e)
        {
            // Paired with OnSaveWorkerCompleted, which decrements the count when the worker ends.
            Interlocked.Increment(ref activeWriteCount);

            // The worker argument must be the buffer-shaped dictionary; any other type throws and
            // ends the work.
            foreach (var kvp in (Dictionary<HistoryItem, Dictionary<string, List<HistoryEngItem>>>)e.Argument)
            {
                // Each entry has its own try, so an exception on one entry is swallowed and the
                // next entry is still processed.
                try
                {
                    var dictionary = new Dictionary<string, List<HistoryEngItem>>();
                    var hasValues = false;

                    foreach (var kvp2 in kvp.Value)
                    {
                        var list = new List<HistoryEngItem>();

                        foreach (var item in kvp2.Value)
                        {
                            // Values that do not pass the entry's dead band check are left out of
                            // the save.
                            if (!item.WriteItemDeadBand(kvp.Key))
                            {
                                continue;
                            }

                            list.Add(item);
                            hasValues = true;
                        }

                        // Groups with no surviving values are left out so no empty file or table
                        // write is made for them.
                        if (list.Count <= 0)
                        {
                            continue;
                        }

                        // A copy is stored before the working list is cleared, so the stored group
                        // keeps its values.
                        dictionary.Add(kvp2.Key, new List<HistoryEngItem>(list));
                        list.Clear();
                    }

                    // The entry is dispatched only when at least one group kept a value, with
                    // database saving left at its default of true.
                    if (hasValues)
                    {
                        var filteredEntry = new KeyValuePair<HistoryItem, Dictionary<string, List<HistoryEngItem>>>(kvp.Key, dictionary);
                        DispatchItemSave(filteredEntry);
                    }
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// This method evaluates when the BackgroundWorker it's completed we update the working number.
        /// </summary>
        private void OnSaveWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Balances the increment at the start of SaveHistoriesInBackground once the worker has
            // finished.
            Interlocked.Decrement(ref activeWriteCount);
        }
    }
}
