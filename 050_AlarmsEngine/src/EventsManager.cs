/*
 * Stores alarm events either as lines appended to one file per calendar day under the Alarms
 * folder, or as rows in a database table, depending on project settings. OnEvent chooses the
 * target. Disk writes, day reads, the redundancy merge and database writes each take a named
 * system mutex built from the day file's full path, so processes using the same name take turns on
 * the same day's data. Database paths rebuild the DatabaseManager whenever the configured
 * connection string changes, and the table name follows that connection. Readers return the oldest
 * stored day and the events of one day or of a time range.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using ConfigSuite.ProjectSettings.LogLevel;
using Kernel;
using Kernel.Alarm;
using Kernel.DataBaseHelper;
using Kernel.Helpers;
using Kernel.Messages;

namespace AlarmsEngine
{
    public class EventsManager
    {
        #region Private Members

        private bool _saveToFile = false;
        private int? _daysToKeep;
        private bool _neverDeleteHistory;
        /// <summary>
        /// Null until LoadDatabaseManager, WriteEventItemOnDatabase, GetOldestEvent or
        /// getEventDataFromDB creates it. TableName and CheckTable read it without a null check, so
        /// one of those methods must run first.
        /// </summary>
        private DatabaseManager _databaseManager;

        #endregion

        #region Constructors
        public EventsManager()
        { }

        #endregion

        #region Public Methods and Properties

        /// <summary>
        /// Shared by the day file names and the "*.EV" scan in GetOldestEvent. The redundancy merge
        /// looks for files ending in ".EV_redundancy", which are this extension plus a suffix.
        /// </summary>
        public const string EVENT_FILE_EXTENSION = "EV";

        public bool SaveToFile
        {
            get { return _saveToFile; }
            set { _saveToFile = value; }
        }

        public int? DaysToKeep
        {
            get { return _daysToKeep; }
            set { _daysToKeep = value; }
        }

        public bool NeverDeleteHistory
        {
            get { return _neverDeleteHistory; }
            set { _neverDeleteHistory = value; }
        }

        /// <summary>
        /// Takes the text after the last underscore and before the next-to-end dot, then reads its
        /// first eight characters as yyyyMMdd. For example, "ev_yyyyMMdd.EV" yields "yyyyMMdd".
        /// Returns null only when there is no underscore or no later dot. A shorter or non-numeric
        /// remainder makes Substring or int.Parse throw, and nothing here catches that.
        /// </summary>
        private DateTime? GetDateFromFileName(string daString)
        {
            int index = daString.LastIndexOf('_');
            if (index < 0)
                return null;
            string dateString = daString.Substring(index + 1);
            index = dateString.LastIndexOf('.');
            if (index < 0)
                return null;

            dateString = dateString.Substring(0, index);
            
            var year = dateString.Substring(0, 4);
            var month = dateString.Substring(4, 2);
            var day = dateString.Substring(6, 2);
            return new DateTime(int.Parse(year), int.Parse(month), int.Parse(day));
        }

        /// <summary>
        /// Gives a fixed, undated "ev.EV" path in the Alarms folder, unlike AssembleFilenamet,
        /// which names a file per day.
        /// </summary>
        public static string AssembleFilename()
        {
            return Path.Combine(Paths.AppendProjectPath("Alarms"),
                string.Format("{0}.{1}", "ev", EVENT_FILE_EXTENSION));
        }
        
        /// <summary>
        /// Formats the date as yyyyMMdd and drops the time of day, so every event of one calendar
        /// day maps to the same "ev_yyyyMMdd.EV" file. If formatting throws, the error is logged
        /// and the result is an empty string.
        /// </summary>
        private String AssembleFilenamet(DateTime time)
        {
            string result = string.Empty;
            try
            {
                result = string.Format("ev_{0:yyyyMMdd}.{1}", time, EVENT_FILE_EXTENSION);
            }
            catch (Exception e)
            { RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Alarm, "EventsManager AssembleFilename", e); }
            return result;
        }

        /// <summary>
        /// Does nothing when saving events is switched off. A SaveType of 0 selects the day files,
        /// and any other value selects the database.
        /// </summary>
        public void OnEvent(EventItem item)
        {
            if (ProjectSettingsHandler.SaveEventsToDisk)
            {
                if (ProjectSettingsHandler.SaveType == 0)
                    WriteEventItemOnDisk(item);
                else
                    WriteEventItemOnDatabase(item);
            }
        }

        /// <summary>
        /// Each item goes to the day file of its OrderTime under Paths.AlarmsPath. A null or empty
        /// list is a no-op. There is no catch block, so an I/O exception propagates, but only after
        /// finally has closed the file and released the mutex.
        /// </summary>
        public void WriteDiscrepantItems(List<Kernel.Alarm.EventEngItem> items)
        {
            if (items != null)
            {
                if (items.Count > 0)
                {
                    Mutex mutex;
                    FileStream fs = null;
                    StreamWriter sw = null;
                    foreach (Kernel.Alarm.EventEngItem item in items)
                    {
                        DateTime realTime = item.OrderTime;
                        string fname = AssembleFilenamet(realTime);
                        string completePath = Path.Combine(Paths.AlarmsPath, fname);
                        // The file is opened for each item only while the per-day mutex is held,
                        // and it is closed again before the mutex is released.
                        if (!string.IsNullOrEmpty(fname))
                        {
                            bool createdNew;
                            // Directory separators are replaced because a backslash in a mutex
                            // name is read as a namespace prefix. Because the name is built from
                            // the full file path, every method touching this day file must build
                            // the same path to share the lock.
                            mutex = new Mutex(true, completePath.Replace(Path.DirectorySeparatorChar.ToString(), "_"), out createdNew);
                            // With initiallyOwned set to true, ownership is granted at once only
                            // when this call creates the mutex. If the mutex already existed,
                            // createdNew is false and WaitOne blocks until the current holder
                            // releases it.
                            if (!createdNew)
                            {
                                mutex.WaitOne();
                            }
                            try
                            {
                                // FileMode.Append creates a missing file and positions the stream
                                // at its end, so each serialized item becomes one new line.
                                fs = new FileStream(completePath, FileMode.Append, FileAccess.Write);
                                sw = new StreamWriter(fs);
                                sw.WriteLine(item.Serialize());
                            }
                            finally
                            {
                                if (sw != null)
                                {
                                    // Closing the writer flushes the line before the mutex is
                                    // released, so the next holder never sees half-written text.
                                    sw.Close();
                                    sw = null;
                                }
                                if (fs != null)
                                {
                                    fs.Dispose();
                                    fs = null;
                                }
                                if (mutex != null)
                                {
                                    mutex.ReleaseMutex();
                                    mutex = null;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Skips writing only when the app is redundant and the server is NotAvailable. Failures
        /// are logged and not rethrown, so the event is lost silently apart from the log entry.
        /// </summary>
        public void WriteEventItemOnDisk(EventItem item)
        {
            if (ProjectSettingsHandler.IsAppRedundant && RedundancyHelper.ServerStatus == RedundancyHelper.StatusOfServer.NotAvailable)
            {
                return;
            }
            Mutex mutex = null;
            FileStream fs = null;
            StreamWriter sw = null;
            EventEngItem eventEngItem = null;
            try
            {
                string fname = AssembleFilenamet(item.EventTime);
                // Built from AppendProjectPath("Alarms") in the same way as getEventDataFromFile
                // builds its path. That makes the mutex names match between writer and reader for
                // the same day.
                string completeFilePath = $"{Paths.AppendProjectPath("Alarms")}{Path.DirectorySeparatorChar}{fname}";
                // The event is wrapped in an EventEngItem for its line serialization. The wrapper
                // is disposed in finally even when the write fails.
                eventEngItem = new EventEngItem(item);
                bool createdNew;
                mutex = new Mutex(true, completeFilePath.Replace(Path.DirectorySeparatorChar.ToString(), "_"), out createdNew);
                if (!createdNew)
                {
                    mutex.WaitOne();
                }
                fs = new FileStream(completeFilePath, FileMode.Append, FileAccess.Write);
                sw = new StreamWriter(fs);
                sw.WriteLine(eventEngItem.Serialize());
                RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.Alarm, string.Format(StringTable.EventsManager_DebugLog_Disk, item.MessageString, item.GroupString, item.EventTime));
            }
            catch (Exception ex)
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Alarm, "WriteHistoryItemOnDisk -- ", ex);
            }
            finally
            {
                if (eventEngItem != null)
                {
                    eventEngItem.Dispose();
                    eventEngItem = null;
                }
                if (sw != null)
                {
                    // After a Close the base stream reports CanWrite as false, so an already
                    // closed writer is skipped. The FileStream below is still closed either way.
                    if (sw.BaseStream.CanWrite)
                    {
                        sw.Close();
                        sw.Dispose();
                        sw = null;
                    }
                }
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                    fs = null;
                }
                // The mutex is null only if its construction or the earlier path building threw.
                // In every other case it is released here even after a failed write.
                if (mutex != null)
                {
                    mutex.ReleaseMutex();
                    mutex = null;
                }
            }
        }

        /// <summary>
        /// Yields "ev", or "ev_" followed by a suffix that DatabaseManager derives from the
        /// connection string when one is set.
        /// </summary>
        public string TableName
        {
            get
            {
                if (!string.IsNullOrEmpty(_databaseManager.DatabaseConnection))
                {
                    return "ev" + "_" + DatabaseManager.GetSuffixDatabaseConnection(_databaseManager.DatabaseConnection);
                }
                return "ev";
            }
        }

        /// <summary>
        /// Keeps the existing manager while the configured connection string is unchanged, and
        /// replaces it when the string differs.
        /// </summary>
        public void LoadDatabaseManager()
        {
            if (_databaseManager == null || _databaseManager.DatabaseConnection != ProjectSettingsHandler.DatabaseConnection)
            {
                _databaseManager = new DatabaseManager(ProjectSettingsHandler.DatabaseConnection);
            }
        }

        /// <summary>
        /// Returns false when TryConnect fails. When the table is missing, it creates the table
        /// using the column list of a blank EventItem as the schema. It returns true when the table
        /// already exists.
        /// </summary>
        public bool CheckTable()
        {
            List<DataBaseItems> columns;
            if (_databaseManager.TryConnect(10) == false)
                return false;
            if (_databaseManager.CheckTableExists(TableName) == false)
            {
                columns = GetDBColumnsList(new EventItem());
                return _databaseManager.CreateTable(TableName, columns);
            }
            return true;
        }

        /// <summary>
        /// This one list serves both as the table schema (CheckTable) and as the row values
        /// (WriteEventItemOnDatabase). Column names, types and order must therefore stay in step
        /// between the two.
        /// </summary>
        private List<DataBaseItems> GetDBColumnsList(EventItem item)
        {
            List<DataBaseItems> result = new List<DataBaseItems>()
            {
                new DataBaseItems("Message", item.MessageString, "VARCHAR", DbType.String),
                new DataBaseItems("Priority", item.PriorityInt, "INTEGER", DbType.Int32)
            };
            // A null group is stored as an empty string so the VARCHAR column always gets a value.
            result.Add(new DataBaseItems("Gp", item.GroupString ?? "", "VARCHAR", DbType.String));
            // The time is stored as UTC ticks in a DECIMAL column, so stored values do not depend
            // on the machine's time zone.
            result.Add(new DataBaseItems("ts", item.EventTime.ToUniversalTime().Ticks, "DECIMAL", DbType.Decimal));
            return result;
        }

        public DatabaseManager DatabaseManager
        {
            get { return _databaseManager; }
        }

        private void WriteEventItemOnDatabase(EventItem item)
        {
            // Stricter than the disk path: it also skips writing while the server is Switching or
            // in StandBy.
            if (ProjectSettingsHandler.IsAppRedundant && (RedundancyHelper.ServerStatus == RedundancyHelper.StatusOfServer.Switching || RedundancyHelper.ServerStatus == RedundancyHelper.StatusOfServer.NotAvailable || RedundancyHelper.ServerStatus == RedundancyHelper.StatusOfServer.StandBy))
            {
                return;
            }
            Mutex mutex = null;

            try
            {
                string fname = AssembleFilenamet(item.EventTime);
                var completeTableName = $"{Paths.AppendProjectPath("Alarms")}{Path.DirectorySeparatorChar.ToString()}{fname}";
                bool createdNew;
                // Locks on the day file's path even though nothing is written to disk, so database
                // writes for a day are serialized with file access to the same day.
                mutex = new Mutex(true, completeTableName.Replace(Path.DirectorySeparatorChar.ToString(), "_"), out createdNew);
                if (!createdNew)
                {
                    mutex.WaitOne();
                }

                if (!string.IsNullOrEmpty(ProjectSettingsHandler.DatabaseConnection))
                {
                    if (_databaseManager == null || _databaseManager.DatabaseConnection != ProjectSettingsHandler.DatabaseConnection)
                    {
                        _databaseManager = new DatabaseManager(ProjectSettingsHandler.DatabaseConnection);
                    }

                    // One inner list is one row, so this saves exactly one row built from the
                    // event.
                    List<List<DataBaseItems>> listParams = new List<List<DataBaseItems>>()
                    {
                        GetDBColumnsList(item)
                    };

                    if (_databaseManager.SaveItem("", listParams, "ev", ProjectSettingsHandler.DatabaseConnection, false, true))
                    {
                        RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.Alarm, string.Format(StringTable.EventsManager_DebugLog_Database, item.MessageString, item.GroupString, item.EventTime));
                    }
                    else
                    {
                        // When DatabaseManager has no error text, the generic connection error
                        // string is logged instead.
                        MessageSeverity logLevel = MessageSeverity.Error;
                        RuntimeSource source = RuntimeSource.Alarm;
                        string logString = string.Format(StringTable.EventsManager_DebugLog_Database_Error,
                            item.MessageString, item.GroupString, item.EventTime, (string.IsNullOrEmpty(_databaseManager.ConnectionError) ? StringTable.Database_Connection_Error : _databaseManager.ConnectionError));
                        RuntimeLogger.Log(logLevel, source, logString);
                    }
                }
                else
                {
                    // An empty connection string is only logged, and no row is written.
                    RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Alarm, string.Format(StringTable.Event_NoDatabaseItem, item.MessageString));
                }
            }
            catch (Exception e)
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Alarm, "WriteEventItemOnDatabase -- ", e);
            }
            finally
            {
                if (mutex != null)
                {
                    mutex.ReleaseMutex();
                    mutex = null;
                }
            }
        }

        /// <summary>
        /// Starts from the current time, so with no files, no parsable names or an empty table, the
        /// result is simply now. Any date that is found is a midnight value, because file names
        /// carry no time and the database result is cut to Date.
        /// </summary>
        public DateTime GetOldestEvent()
        {
            DateTime result = DateTime.Now;
            if (ProjectSettingsHandler.SaveType == 0)
            {
                string[] files = Directory.GetFiles(Paths.AppendProjectPath("Alarms"), "*." + EVENT_FILE_EXTENSION);
                for (int i = 0; i < files.Length; i++)
                {
                    string fname = files[i];
                    DateTime? eventDate = GetDateFromFileName(fname);
                    // Files whose names give no underscore or dot return null and are ignored.
                    if (eventDate.HasValue && eventDate.Value < result)
                        result = eventDate.Value;
                }
            }
            else
            {
                if (_databaseManager == null || _databaseManager.DatabaseConnection != ProjectSettingsHandler.DatabaseConnection)
                {
                    _databaseManager = new DatabaseManager(ProjectSettingsHandler.DatabaseConnection);
                }
                var dateResult = _databaseManager.GetFirstEventDate(TableName).Date;
                // default(DateTime) is read as "no events", which keeps the current time.
                if (dateResult != default(DateTime))
                    result = dateResult;
            }
            return result;
        }

        /// <summary>
        /// Returns an empty list when the day file does not exist. The existence check happens
        /// before the mutex is taken.
        /// </summary>
        public IList<EventItem> getEventDataFromFile(DateTime day)
        {
            string filter = "Alarms";
            List<EventItem> eventItems = new List<EventItem>();
            string eventPath = Paths.AppendProjectPath(filter);
            string fileName = AssembleFilenamet(day);
            string eventFilePath = $"{eventPath}{Path.DirectorySeparatorChar.ToString()}{fileName}";
            if (File.Exists(eventFilePath))
            {
                Mutex mutex = null;
                FileStream fileStream = null;
                StreamReader streamReader = null;
                try
                {
                    bool createdNew;
                    mutex = new Mutex(true, eventFilePath.Replace(Path.DirectorySeparatorChar.ToString(), "_"), out createdNew);
                    if (!createdNew)
                    {
                        mutex.WaitOne();
                    }
                    // FileShare.Read lets other readers open the file at the same time. Writers
                    // that open it for appending are refused while it is held.
                    fileStream = new FileStream(eventFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                    streamReader = new StreamReader(fileStream);
                    while (!streamReader.EndOfStream)
                    {
                        // Lines that deserialize to null are skipped. Each EventEngItem is added
                        // as an EventItem.
                        EventEngItem item = EventEngItem.Deserialize(streamReader.ReadLine());
                        if (item != null)
                            eventItems.Add(item);
                    }
                }
                catch (Exception e)
                {
                    RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Alarm, "getAlarmDataFromFile -- ", e);
                }
                finally
                {
                    if (streamReader != null && streamReader.BaseStream.CanRead)
                    {
                        streamReader.Close();
                        streamReader = null;
                    }
                    if (fileStream != null && fileStream.CanRead)
                    {
                        fileStream.Close();
                        fileStream.Dispose();
                        fileStream = null;
                    }
                    mutex.ReleaseMutex();
                    mutex = null;
                }
            }
            return eventItems;

        }

        /// <summary>
        /// For each ".EV_redundancy" file in Paths.AlarmsPath, it merges the file's events into the
        /// matching day file and then deletes the redundancy file. The redundancy file is read
        /// before the mutex is taken. Only the day file is locked.
        /// </summary>
        public void ProcessEventHistoryRedundancyFileMerge()
        {
            string[] files = Directory.GetFiles(Paths.AlarmsPath);
            for (int i = 0; i < files.Length; i++)
            {
                string fileName = files[i];
                Mutex mutex = null;
                try
                {
                    if (fileName.EndsWith(".EV_redundancy"))
                    {
                        StreamReader sr = new StreamReader(fileName);
                        List<EventEngItem> backupItems = new List<EventEngItem>();
                        string str;
                        while ((str = sr.ReadLine()) != null)
                        {
                            backupItems.Add(EventEngItem.Deserialize(str));
                        }
                        sr.Close();

                        // Cutting at the last underscore removes the "_redundancy" suffix. For
                        // example, "ev_yyyyMMdd.EV_redundancy" becomes "ev_yyyyMMdd.EV".
                        var corFile = fileName.Substring(0, fileName.LastIndexOf("_"));
                        bool createdNew;
                        mutex = new Mutex(true, corFile.Replace(Path.DirectorySeparatorChar.ToString(), "_"), out createdNew);
                        if (!createdNew)
                        {
                            mutex.WaitOne();
                        }
                        // An empty day file is created when it is missing, so the reader below
                        // always has a file to open.
                        if (!File.Exists(corFile))
                            File.Create(corFile).Dispose();

                        sr = new StreamReader(corFile);
                        List<EventEngItem> corItems = new List<EventEngItem>();
                        string readTxt;
                        while ((readTxt = sr.ReadLine()) != null)
                        {
                            corItems.Add(EventEngItem.Deserialize(readTxt));
                        }
                        sr.Close();

                        // Union drops items that compare equal under EventEngItem's equality and
                        // keeps the first of each. Nulls from unparsable lines are then removed,
                        // and the rest are sorted by OrderTime ticks.
                        List<EventEngItem> items = corItems.Union(backupItems).ToList();
                        items = items.Where(st => st != null).OrderBy(st => st.OrderTime.Ticks).ToList();
                        // This StreamWriter constructor overwrites the day file, so the file is
                        // fully replaced by the merged, sorted list.
                        StreamWriter writer = new StreamWriter(corFile);
                        foreach (var item in items)
                        {
                            if (item != null)
                                writer.WriteLine(item.Serialize());
                        }
                        writer.Close();
                        // Deletion happens only after the rewrite finishes. If any step throws,
                        // the redundancy file stays and is merged again on the next call.
                        File.Delete(fileName);
                    }
                }
                catch (Exception e)
                {
                    RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Alarm, "Merging alarm history redundancy files -- ", e);
                }
                finally
                {
                    if (mutex != null)
                    {
                        mutex.ReleaseMutex();
                    }
                }
            }

            // Array.Find returns null when no redundancy files are left. Only then is the pending
            // flag cleared, so files that failed to merge keep it set.
            string newFile = Array.Find(Directory.GetFiles(Paths.AlarmsPath), s => s.EndsWith(".EV_redundancy"));

            if (newFile is null || newFile.Equals(""))
            {
                RedundancyHelper.HasEVFileToProcess = false;
            }
        }

        /// <summary>
        /// Refreshes the manager when the connection string has changed. It then queries TableName
        /// for events between start and end that match the filter.
        /// </summary>
        public IList<EventItem> getEventDataFromDB(DateTime start, DateTime end, AlarmHistFilter eventHistFilter)
        {
            if (_databaseManager == null || _databaseManager.DatabaseConnection != ProjectSettingsHandler.DatabaseConnection)
            {
                _databaseManager = new DatabaseManager(ProjectSettingsHandler.DatabaseConnection);
            }
            return _databaseManager.GetEventItems(TableName, start, end, eventHistFilter);
        }

        #endregion

    }
}
