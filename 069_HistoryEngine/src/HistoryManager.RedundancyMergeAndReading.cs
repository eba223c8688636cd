/*
 * Merges redundancy copies of history files into their main files, and reads tag history back from
 * files or from a database. The merge and the file reader each lock a history file with a named
 * system mutex built from its upper-cased path, so they exclude each other whenever both build the
 * same path string. Each file holds protobuf records with a Base128 length prefix, and the merge
 * writes them in Time order. ConvertItems turns records into Kernel.History.HistoryItem objects,
 * thinning them by interval and normalizing values to the current culture. Database lookups use a
 * per-connection cache of DatabaseManager instances, and the last one selected becomes the shared
 * DataBaseManager.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.IO;
using System.Threading;

using ProtoBuf;
using ConfigSuite.ProjectSettings;
using Kernel.History;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Security;
using Kernel.DataBaseHelper;

namespace HistoryEngine
{
    public partial class HistoryManager
    {
        /// <summary>
        /// Folds each pending ".HF_redundancy" file into its main history file and then deletes it.
        /// A file that fails to merge is logged and left in place, so the final re-scan keeps
        /// RedundancyHelper.HasHFFileToProcess set.
        /// </summary>
        public void ProcessHistoryRedundancyFileMerge()
        {
            string HistoryFile = "";

            string[] files;

            files = Directory.GetFiles(Paths.HistoryPath);

            for (int i = 0; i < files.Length; i++)
            {
                Mutex mutex = null;
                HistoryFile = files[i];
                // Only redundancy files are merged; every other file in the folder is skipped.
                if (HistoryFile.EndsWith(".HF_redundancy"))
                {
                    try
                    {
                        FileStream fs = new FileStream(HistoryFile, FileMode.Open, FileAccess.Read, FileShare.Read);

                        // The whole redundancy file is read and closed before the main file's
                        // mutex is taken, so the lock is not held while reading incoming records.
                        List<HistoryEngItem> receivedHistoryItems = Serializer.DeserializeItems<HistoryEngItem>(fs, PrefixStyle.Base128, 0).ToList();
                        fs.Close();
                        fs.Dispose();

                        // The main file name is everything before the last underscore, e.g.
                        // "TAG.HF_redundancy" gives "TAG.HF"; underscores earlier in the path are
                        // kept.
                        string HFile = HistoryFile.Substring(0, HistoryFile.LastIndexOf("_"));

                        FileStream FS_HFile = null;

                        //get exclusive access to the file
                        bool createdNew;
                        // The mutex name is the file path with separators replaced by underscores,
                        // so every process working on the same file waits on the same named mutex.
                        // It is upper-cased as in LoadHistoryFromFile, so both share one lock.
                        mutex = new Mutex(true, HFile.Replace(Path.DirectorySeparatorChar.ToString(), "_").ToUpper(), out createdNew);

                        // If the mutex already existed, the request for initial ownership is not
                        // granted, so the code waits for the current holder to release it.
                        if (!createdNew)
                            mutex.WaitOne();

                        // A missing main file is created empty so the read-merge-write below has
                        // something to open; it deserializes to an empty list.
                        if (!File.Exists(HFile)) { File.Create(HFile).Dispose(); }

                        FS_HFile = new FileStream(HFile, FileMode.Open, FileAccess.ReadWrite, FileShare.Write);


                        // Existing records are read first, so in the Union below they win over
                        // incoming records that HistoryEngItem's equality treats as equal; sorting
                        // by Time then puts the merged set in time order.
                        List<HistoryEngItem> HFileItems = Serializer.DeserializeItems<HistoryEngItem>(FS_HFile, PrefixStyle.Base128, 0).ToList();

                        //lista que une os dois arrays, os item existentes e os novos
                        IEnumerable<HistoryEngItem> listpc1 = HFileItems.Union(receivedHistoryItems);

                        //fazer o order by
                        listpc1 = listpc1.OrderBy(log => log.Time).ToList();

                        List<HistoryEngItem> ordered = listpc1.ToList();

                        //clear the file content
                        FS_HFile.SetLength(0);
                        // Setting the length to zero also moves the stream position back to the
                        // start, so the sorted records replace the old content instead of
                        // following it.
                        FS_HFile.Flush();

                        foreach (HistoryEngItem item in ordered)
                        {
                            // Each record gets the same Base128 length prefix the readers expect,
                            // so DeserializeItems can read the file back.
                            Serializer.SerializeWithLengthPrefix(FS_HFile, item, PrefixStyle.Base128);
                        }
                        FS_HFile.Close();
                        FS_HFile.Dispose();
                        FS_HFile = null;

                        // Deletion is the last step of the try, so a redundancy file is removed
                        // only after its main file has been fully rewritten.
                        File.Delete(HistoryFile);

                    }
                    catch
                    {
                        // The exception is not rethrown; the loop continues with the next file.
                        RuntimeLogger.Log(LogLevel.MessageSeverity.ERROR, RuntimeSource.NTHISTORY, "Redundancy - Error merging received history file");
                    }

                    finally
                    {
                        // mutex is still null if the failure came before it was created, and then
                        // nothing is released.
                        if (mutex != null)
                        {
                            mutex.ReleaseMutex();
                            mutex = null;
                        }

                    }
                }

            }

            // The folder is scanned again, so files that failed or arrived during the loop keep
            // the flag set; Array.Find returns null when nothing matches.
            HistoryFile = Array.Find(Directory.GetFiles(Paths.HistoryPath), f => f.EndsWith(".HF_redundancy"));

            if (HistoryFile == null || HistoryFile == "")
            {
                RedundancyHelper.HasHFFileToProcess = false;
            }

        }

        /// <summary>
        /// Try to retrieve History Item from HistoryItem Table
        /// </summary>
        /// <param name="tagName"></param>
        /// <returns></returns>
        public HistoryEditor.HistoryItem GetHistoryItem(string tagName)
        {
            HistoryEditor.HistoryItem historyItem = null;

            if (!string.IsNullOrEmpty(tagName))
            {
                // The name is upper-cased before lookup, so case is ignored as long as ItemsByName
                // uses upper-case keys; a null or empty name, or an unknown tag, returns null.
                ItemsByName.TryGetValue(tagName.ToUpper(), out historyItem);

            }

            return historyItem;
        }

        /// <summary>
        /// Reads every record for one tag and month from its history file and converts each
        /// TimeFormatted to local time. Returns an empty list when the file is missing or
        /// deserialization fails, and logs failures only at DEBUG level.
        /// </summary>
        private List<HistoryEngItem> LoadHistoryFromFile(string tagName, DateTime Month)
        {
            List<HistoryEngItem> RetHistoryItems = new List<HistoryEngItem>();
            string HistoryFileFolder = Paths.AppendProjectPath(HistoryFilesFolder);
            string Filename = BuildDiscrepancyFileName(tagName, Month);
            string HistoryFile = HistoryFileFolder + Path.DirectorySeparatorChar + Filename;


            if (File.Exists(HistoryFile))
            {
                Mutex mutex = null;
                FileStream fs = null;

                try
                {
                    //get exclusive access to the file
                    bool createdNew;
                    // This name is upper-cased, as is the one used in
                    // ProcessHistoryRedundancyFileMerge.
                    mutex = new Mutex(true, HistoryFile.Replace(Path.DirectorySeparatorChar.ToString(), "_").ToUpper(), out createdNew);

                    if (!createdNew)
                        mutex.WaitOne();

                    // FileShare.Read lets other readers open the file while this one holds the
                    // mutex.
                    fs = new FileStream(HistoryFile, FileMode.Open, FileAccess.Read, FileShare.Read);

                    RetHistoryItems = Serializer.DeserializeItems<HistoryEngItem>(fs, PrefixStyle.Base128, 0).ToList();
                    foreach (HistoryEngItem item in RetHistoryItems)
                    {
                        // DateTime.ToLocalTime treats a value of Unspecified kind as UTC.
                        item.TimeFormatted = item.TimeFormatted.ToLocalTime();
                    }
                }
                catch (Exception ex)
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.DEBUG, RuntimeSource.NTHISTORY, "getHistoryDataFromFile -- ", ex);
                }
                finally
                {
                    if (fs != null && fs.CanRead)
                    {
                        fs.Close();
                        fs.Dispose();
                        fs = null;
                    }
                    mutex.ReleaseMutex();
                    mutex = null;
                }
            }

            return RetHistoryItems;
        }
        /// <summary>
        /// Copies raw records into Kernel.History.HistoryItem objects for tagName. A null list
        /// gives an empty result.
        /// </summary>
        public List<Kernel.History.HistoryItem> ConvertItems(string tagName, List<HistoryEngItem> items, long interval)
        {
            List<Kernel.History.HistoryItem> RetHistoryItems = new List<Kernel.History.HistoryItem>();

            if (items != null)
            {
                bool isFirst = true;
                DateTime ultima = new DateTime();
                foreach (HistoryEngItem item in items)
                {

                    DateTime timestamp = item.TimeFormatted;
                    // When interval (in milliseconds) is above zero, the first record is kept and
                    // each later one only if it is at least interval ms after the last kept
                    // record. For example, interval 1000 with times 0, 400, 1000, 1500 and 2100 ms
                    // keeps 0, 1000 and 2100. Items are assumed to be in time order.
                    if (interval > 0)
                    {
                        if (isFirst)
                        {
                            isFirst = false;
                            ultima = timestamp;
                        }
                        else
                        {
                            if ((timestamp - ultima).TotalMilliseconds < interval)
                            {
                                continue;
                            }
                            else
                            {
                                ultima = timestamp;
                            }
                        }
                    }

                    Kernel.History.HistoryItem newListItem = new Kernel.History.HistoryItem();
                    newListItem.TagName = tagName;
                    newListItem.Quality = item.Quality;
                    newListItem.Timestamp = timestamp;

                    double aux;

                    string valueStr = item.Value;
                    // The other separator is swapped for the current culture's decimal separator.
                    // With "," as separator, "3.5" becomes "3,5" and parses as 3.5. Thousands
                    // separators are swapped too: in a "." culture, "1,234.5" becomes "1.234.5",
                    // fails to parse and is stored as that string.
                    if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ".")
                    {
                        if (valueStr.Contains(","))
                        {
                            valueStr = valueStr.Replace(",", ".");
                        }
                    }
                    else if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",")
                    {
                        if (valueStr.Contains("."))
                        {
                            valueStr = valueStr.Replace(".", ",");
                        }
                    }

                    if (double.TryParse(valueStr, out aux))
                    {
                        // Parsed values are rendered again with the current culture.
                        newListItem.Value = aux.ToString();
                    }
                    else
                    {
                        newListItem.Value = valueStr;
                    }

                    RetHistoryItems.Add(newListItem);
                }
            }

            return RetHistoryItems;
        }

        //singleton db access
        public DatabaseManager DatabaseManager
        {
            // Returns the manager most recently selected by GetOrCreateDatabaseManager, which may
            // belong to another connection than the caller's item.
            get
            {
                return DataBaseManager;
            }
        }

        //method to return singleton db access or to create new singleton if it is still not created (lazy initialization)
        private DatabaseManager GetOrCreateDatabaseManager(string databaseConnection)
        {
            // Keeps one DatabaseManager per connection string and creates it on first request. It
            // also stores the result in DataBaseManager, so every call changes what the
            // DatabaseManager property returns.
            if (databaseManagers == null)
            {
                databaseManagers = new Dictionary<string, DatabaseManager>();
            }

            Dictionary<string, DatabaseManager> APITRANS_TEMPORARIO = databaseManagers;

            // Lookup and insert run under a lock so that two threads asking for the same new
            // connection cannot both add it; Dictionary.Add throws on a duplicate key.
            lock (APITRANS_TEMPORARIO)
            {
                DatabaseManager manager;
                if (!databaseManagers.TryGetValue(databaseConnection, out manager))
                {
                    manager = new DatabaseManager(databaseConnection);
                    databaseManagers.Add(databaseConnection, manager);
                }
                DataBaseManager = manager;
                return manager;
            }
        }


        /// <summary>
        /// Returns a tag's earliest stored timestamp: from the windowed library for WINDOWED items,
        /// otherwise from the tag's database table. An unknown tag yields DateTime.Now.
        /// </summary>
        public DateTime GetFirstHistoricDate(string tagName)
        {
            HistoryEditor.HistoryItem historyItem = GetHistoryItem(tagName);

            if (historyItem == null)
            {
                return DateTime.Now;
            }

            switch (historyItem.HistoryType)
            {
                case (int)HistoryEditor.HistoryItem.PersistenceType.WINDOWED:
                    {
                        return ZentaDex.Libs.ValleTor.getFirstHistoricDate(tagName);
                    }
                default:
                    {
                        var manager = DataBaseManager;
                        // The cached manager is reused only when its connection matches the
                        // item's; otherwise the per-connection cache supplies one, which also
                        // becomes the new cached manager.
                        if (manager == null || manager.DatabaseConnection != historyItem.DatabaseConnection)
                        {
                            manager = GetOrCreateDatabaseManager(historyItem.DatabaseConnection);
                        }

                        // The table name is built from the configured item's Tag, not from the
                        // tagName argument. A tag that fails validation is converted first, then
                        // wrapped as "hist_" + tag + "_" + the connection's suffix, e.g.
                        // "hist_Pump1_" followed by the GetSuffix result.
                        string TagName = historyItem.Tag;

                        if (!DatabaseManager.ValidateTableName(TagName))
                        {
                            TagName = DatabaseManager.TagNameToTableName(TagName);
                        }

                        string tableName = "hist_" + TagName + "_" + manager.GetSuffix(historyItem.DatabaseConnection);

                        return manager.GetFirstHistoricDate(tableName);
                    }
            }
        }
    }
}
