using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;

using Kernel;
using ConfigSuite.Internationalization;
using Kernel.DataBaseHelper;
using ConfigSuite.ProjectSettings;
using Kernel.Alarm;
using Kernel.Messages;
using Kernel.Helpers;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace AlarmsEngine
{
    public class EventsManager
    {
        #region Constants
        public const string EVENT_FILE_EXTENSION = "EV";
        #endregion

        #region Fields
        private bool _saveToFile;
        private int? _daysToKeep;
        private bool _neverDeleteHistory;
        private DatabaseManager _databaseManager;
        #endregion

        #region Constructor
        public EventsManager()
        {

        }
        #endregion

        #region Properties


        /// <summary>
        /// true if save alarms to file -- false otherwise
        /// </summary>
        public bool SaveToFile
        {
            get { return _saveToFile; }
            set
            {
                _saveToFile = value;
            }
        }

        /// <summary>
        /// how many days to keep events orderd on file
        /// </summary>
        public int? DaysToKeep
        {
            get { return _daysToKeep; }
            set { _daysToKeep = value; }
        }

        /// <summary>
        /// if true, no events are deleted from the history fiel
        /// </summary>
        public bool NeverDeleteHistory
        {
            get { return _neverDeleteHistory; }
            set
            {
                _neverDeleteHistory = value;
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// get the date encoded in an event file name (..._yyyyMMdd.EV)
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        private DateTime? GetDateTimeFromFile(string filename)
        {
            // get file name
            int lastIndex = filename.LastIndexOf('_');
            if (lastIndex < 0)
                return null;
            // The date is taken after the last '_' and before the last '.', e.g. "ev_20240315.EV"
            // gives 15 March 2024. A name with an '_' but fewer than eight digits after it throws
            // here.
            string fn = filename.Substring(lastIndex + 1);
            lastIndex = fn.LastIndexOf('.');
            if (lastIndex < 0)
                return null;
            fn = fn.Substring(0, lastIndex);
            string year, month, day;

            year = fn.Substring(0, 4);
            month = fn.Substring(4, 2);
            day = fn.Substring(6, 2);
            // Month or day out of range makes the DateTime constructor throw rather than return
            // null.
            return new DateTime(int.Parse(year), int.Parse(month), int.Parse(day));
        }

        /// <summary>
        /// Create the filename of the file
        /// </summary>
        public static string AssembleFilename()
        {
            return Path.Combine(Paths.AppendProjectPath("Alarms"), $"ev.{EVENT_FILE_EXTENSION}");
        }

        /// <summary>
        /// Create the filename of the file
        /// </summary>
        private string AssembleFilename(DateTime date)
        {
            string ret;
            try
            {
                /// p-ver1.2.0-007: ogni giorno creo un file.
                /// il file lo indovino dalla data dell'evento.
                /// E' piu' semplice scriverlo.
                ret = $"ev_{date:yyyyMMdd}.{EVENT_FILE_EXTENSION}";
                return ret;
            }
            catch (Exception e)
            {
                RuntimeLogger.Log(MessageSeverity.error, RuntimeSource.alarms, "EventsManager AssembleFilename", e);
                return "";
            }
        }

        #endregion

        #region Public Methods

        #region OnEvent

        /// <summary>
        /// write the event on database if required
        /// </summary>
        /// <param name="item"></param>
        public void OnEvent(EventItem item)
        {
            // With saving switched off in project settings the event is dropped whatever SaveType
            // is.
            if (!ProjectSettingsHandler.SaveEventsToDisk)
                return;

            // Only the file data source goes to disk; every other SaveType is sent to the
            // database.
            if (ProjectSettingsHandler.SaveType == DataSource.file)
            {
                WriteEventItemOnDisk(item);
                return;
            }

            // database -- for now, just direct write. Later, maybe use buffer/queue and insert in
            // 1 shot, on request from a different thread
            WriteEventOnDatabase(item);
        }
        #endregion

        #region Write On Disk

        /// <summary>
        /// Write a list of items into the daily event files, opening the file
        /// for each item under that file's mutex.
        /// It is expected that the caller ensures the control the file through its 
        /// control mutex
        /// </summary>
        /// <param name="items"></param>
        public void WriteDiscrepantItems(List<EventEngItem> items)
        {
            if (items == null || items.Count <= 0)
                return;
            Mutex mutex;
            foreach (EventEngItem item in items)
            {
                DateTime dt = item.OrderTime;
                string newFileName = AssembleFilename(dt);
                string fullFileName = System.IO.Path.Combine(Paths.AlarmsPath, newFileName);
                // A new named mutex is taken for every item; the file is opened under it and
                // closed before it is released.
                mutex = new Mutex(true, fullFileName.Replace(System.IO.Path.DirectorySeparatorChar, '_'), out bool createdNew);
                if (!createdNew)
                    mutex.WaitOne();
                try
                {
                    // Append mode creates the daily file if it is missing and never truncates what
                    // is already there.
                    using (StreamWriter streamWriter = new StreamWriter(new FileStream(fullFileName, FileMode.Append, FileAccess.Write)))
                        streamWriter.WriteLine(item.Serialize());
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
        }


        public void WriteEventItemOnDisk(EventItem item)
        {
            FileStream fs = null;
            StreamWriter sw = null;
            Mutex appFileWriteMutex = null;
            EventEngItem engItem = null;
            string fullFilename;
            Mutex mutex;
            // A secondary server of a redundant pair writes nothing to disk; the primary owns the
            // daily file.
            if (ProjectSettingsHandler.IsAppRedundant && RedundancyHelper.ServerStatus == RedundancyHelper.StatusOfServer.secondary)
                return;
            try
            {
                string filename = AssembleFilename(item.EventTime);
                fullFilename = Paths.AppendProjectPath("Alarms") + System.IO.Path.DirectorySeparatorChar + filename;

                // here I need a mutex, system wide, since at this time I have it local only
                mutex = new Mutex(true, fullFilename.Replace(System.IO.Path.DirectorySeparatorChar, '_'), out bool createdNew);
                if(!createdNew)
                    mutex.WaitOne();
                appFileWriteMutex = mutex;

                engItem = new EventEngItem(item);
                // FILE IS A UNIQUE FILE
                fs = new FileStream(fullFilename, FileMode.Append, FileAccess.Write);
                sw = new StreamWriter(fs);
                sw.WriteLine(engItem.Serialize());
                RuntimeLogger.Log(MessageSeverity.debug, RuntimeSource.alarms, string.Format(StringTable.EventsManager_DebugLog_Disk, item.MessageString, item.GroupString, item.EventTime));
            }
            catch (Exception e)
            {
                RuntimeLogger.Log(MessageSeverity.error, RuntimeSource.alarms, "WriteHistoryItemOnDisk -- ", e);
            }
            finally
            {
                if (engItem != null)
                {
                    engItem.Dispose();
                    engItem = null;
                }
                if (sw != null)
                {
                    // The writer is closed only while its stream is still writable; the stream
                    // itself is closed just below in any case.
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
                    // release
                    fs = null;
                }
                if (appFileWriteMutex != null)
                {
                    appFileWriteMutex.ReleaseMutex();
                    appFileWriteMutex = null;
                }
            }
        }

        #endregion
        /// <summary>
        /// Name of the database table relative to the current project
        /// e.g. ev_TestDatabaseFashoZ
        /// If project database is empty, just the table name is returned 
        /// </summary>
        public string TableName
        {
            get
            {
                // For an empty connection the name is just "ev", otherwise "ev_" plus the suffix
                // taken from the connection string. This throws if LoadDatabaseManager has not run
                // first.
                return "ev" + (string.IsNullOrEmpty(_databaseManager.DatabaseConnection) ? "" : "_" + DatabaseManager.GetSuffixDatabaseConnection(_databaseManager.DatabaseConnection));
            }
        }

        /// <summary>
        /// Create a new DatabaseManager object with the current project setting db connection string
        /// if it is different from the previously assigned
        /// </summary>
        public void LoadDatabaseManager()
        {
            // The manager is rebuilt only when the connection string has changed, so repeated
            // calls keep the same instance.
            if (_databaseManager == null ||
                _databaseManager.DatabaseConnection != ProjectSettingsHandler.DatabaseConnection)
                _databaseManager = new DatabaseManager(ProjectSettingsHandler.DatabaseConnection);
        }

        /// <summary>
        /// Create event table on db if does not exists.
        /// if returns false, an error occured.
        /// echo error is prepared in the _databaseManager
        /// via RuntimeLogger
        /// </summary>
        /// <returns></returns>
        public bool CheckTable()
        {
            bool retVal;

            // try to connect
            if (!_databaseManager.TryConnect(10))
            {
                return false;
            }
            if (!_databaseManager.CheckTableExists(TableName))
            {
                // An empty EventItem serves only as a template for the column names and types of
                // the new table.
                List<DataBaseItems> tableDesc = GetEventItemColumnListTable(new EventItem());
                // table does not exists
                retVal = _databaseManager.CreateTable(TableName, tableDesc);
            }
            else
            {
                retVal = true;
            }

            return retVal;
        }

        #region WriteOnDatabase

        /// <summary>
        /// return the list of table fields of an event item, with their values
        /// </summary>
        /// <param name="alarmItem"></param>
        /// <returns></returns>
        private List<DataBaseItems> GetEventItemColumnListTable(EventItem alarmItem)
        {
            List<DataBaseItems> retVal = new List<DataBaseItems>()
            {
                new DataBaseItems("Message", alarmItem.MessageString, "VARCHAR", DbType.String, false, false),
                new DataBaseItems("Priority", alarmItem.PriorityInt, "INTEGER", DbType.Int32, false, false),
            };

            // A null group is stored as an empty string so the column always gets a value.
            retVal.Add(new DataBaseItems("Gp", alarmItem.GroupString ?? "", "VARCHAR", DbType.String, false, false));

            // The timestamp is stored as UTC ticks in a decimal column; the cast throws if
            // EventTime is null.
            retVal.Add(new DataBaseItems("ts", ((DateTime)alarmItem.EventTime).ToUniversalTime().Ticks, "DECIMAL", DbType.Decimal, false, false));
            return retVal;
        }

        /// <summary>
        /// database manager used for the events table
        /// </summary>
        public DatabaseManager DatabaseManager
        {
            get { return _databaseManager; }
        }

        /// <summary>
        /// Write event item on database
        /// </summary>
        /// <param name="item">event item to save</param>
        private void WriteEventOnDatabase(EventItem item)
        {
            Mutex appFileWriteMutex = null;
            bool isAlreadyCreated;
            List<List<DataBaseItems>> itemList;

            // In a redundant setup only a server in a state other than not-redundant, secondary or
            // stopped writes to the database, so one event is stored once rather than once per
            // server.
            if (ProjectSettingsHandler.IsAppRedundant &&
                (RedundancyHelper.ServerStatus == RedundancyHelper.StatusOfServer.notRedundant ||
                 RedundancyHelper.ServerStatus == RedundancyHelper.StatusOfServer.secondary ||
                 RedundancyHelper.ServerStatus == RedundancyHelper.StatusOfServer.stopped))
                return;

            try
            {
                string filename = AssembleFilename(item.EventTime);
                string fullFilename = Paths.AppendProjectPath("Alarms") + System.IO.Path.DirectorySeparatorChar + filename;

                // here I need a mutex, system wide, since at this time I have it local only
                appFileWriteMutex = new Mutex(true, fullFilename.Replace(System.IO.Path.DirectorySeparatorChar, '_'), out isAlreadyCreated);
                if(!isAlreadyCreated)
                    appFileWriteMutex.WaitOne();

                if (!string.IsNullOrEmpty(ProjectSettingsHandler.DatabaseConnection))
                {
                    if (_databaseManager == null || _databaseManager.DatabaseConnection != ProjectSettingsHandler.DatabaseConnection)
                        _databaseManager = new DatabaseManager(ProjectSettingsHandler.DatabaseConnection);

                    // add elem to the buffer, then send over to database
                    itemList = new List<List<DataBaseItems>>() { GetEventItemColumnListTable(item) };
                    // The event goes in as a one-row batch under the "ev" base name; a failure is
                    // logged with the manager's own connection error, or a generic text when that
                    // is empty.
                    if (!_databaseManager.SaveItem("", itemList, "ev", ProjectSettingsHandler.DatabaseConnection, false, true))
                        RuntimeLogger.Log(MessageSeverity.error, RuntimeSource.alarms, string.Format(StringTable.EventsManager_DebugLog_Database_Error, item.MessageString, item.GroupString, item.EventTime, string.IsNullOrEmpty(_databaseManager.ConnectionError) ? StringTable.Database_Connection_Error : _databaseManager.ConnectionError));
                    else
                        RuntimeLogger.Log(MessageSeverity.debug, RuntimeSource.alarms, string.Format(StringTable.EventsManager_DebugLog_Database, item.MessageString, item.GroupString, item.EventTime ));
                }
                else
                    RuntimeLogger.Log(MessageSeverity.error, RuntimeSource.alarms, string.Format(StringTable.Event_NoDatabaseItem, item.MessageString));
            }
            catch (Exception e)
            {
                RuntimeLogger.Log(MessageSeverity.error, RuntimeSource.alarms, "WriteEventItemOnDatabase -- ", e);
            }
            finally
            {
                if (appFileWriteMutex != null)
                    appFileWriteMutex.ReleaseMutex();
                appFileWriteMutex = null;
            }
        }
        #endregion



        /// <summary>
        /// return the date of the first row in the ev table
        /// </summary>
        /// <returns></returns>
        public DateTime GetOldestEvent()
        {
            DateTime dbTime, fileTime;
            DateTime? fileTimeFromFile;
            string[] dates;

            // default is now, that means no older event
            fileTime = DateTime.Now;

            // 1st event is from db or file
            if (ProjectSettingsHandler.SaveType != DataSource.file)
            {
                if (_databaseManager == null || _databaseManager.DatabaseConnection != ProjectSettingsHandler.DatabaseConnection)
                    _databaseManager = new DatabaseManager(ProjectSettingsHandler.DatabaseConnection);
                // The database date is cut to midnight; a default date from the manager means an
                // empty table, and "now" is returned instead.
                dbTime = _databaseManager.GetFirstEventDate(TableName).Date;
                if (dbTime != default(DateTime))
                    return dbTime;
                return fileTime;
            }

            // from file
            dates = Directory.GetFiles(Paths.AppendProjectPath("Alarms"), "*." + EVENT_FILE_EXTENSION);
            for (int i = 0; i < dates.Length; i++)
            {
                string s = dates[i];
                fileTimeFromFile = GetDateTimeFromFile(s);
                if (fileTimeFromFile != null)
                {
                    dbTime = (DateTime)fileTimeFromFile;
                    if (dbTime.CompareTo(fileTime) < 0)
                        fileTime = dbTime;
                }
            }

            return fileTime;
        }

        /// <summary>
        /// read data from the associated file
        /// return from - to tiem
        /// </summary>
        /// <param name="day"></param>
        /// <returns></returns>
        public IList<EventItem> getEventDataFromFile(DateTime day)
        {
            EventEngItem itemFromFile;
            List<EventItem> retVal = new List<EventItem>();

            // from file
            string path = Paths.AppendProjectPath("Alarms");
            string filename = AssembleFilename(day);

            string fullFilename = path + Path.DirectorySeparatorChar + filename;

            if (File.Exists(fullFilename))
            {
                Mutex mutex = null;
                FileStream fs = null;
                StreamReader sr = null;
                try
                {
                    // Reads take the same per-day mutex as writes, so a day is never read while a
                    // line is half written.
                    mutex = new Mutex(true, fullFilename.Replace(Path.DirectorySeparatorChar, '_'), out bool createdNew);
                    if (!createdNew)
                        mutex.WaitOne();
                    fs = new FileStream(fullFilename, FileMode.Open, FileAccess.Read, FileShare.Read);
                    sr = new StreamReader(fs);

                    while (!sr.EndOfStream)
                    {
                        // Lines that do not deserialize are skipped, so one bad line does not lose
                        // the rest of the day.
                        itemFromFile = EventEngItem.Deserialize(sr.ReadLine());
                        if (itemFromFile != null)
                            retVal.Add(itemFromFile);
                    }
                }
                catch (Exception e)
                {
                    RuntimeLogger.Log(MessageSeverity.error, RuntimeSource.alarms, "getAlarmDataFromFile -- ", e);
                }
                finally
                {
                    if (sr != null && sr.BaseStream.CanRead)
                    {
                        sr.Close();
                        sr = null;
                    }
                    if (fs != null && fs.CanRead)
                    {
                        fs.Close();
                        fs.Dispose();
                        fs = null;
                    }
                    // The mutex is released here on every path, including when opening the file
                    // threw.
                    mutex.ReleaseMutex();
                    mutex = null;
                }
            }

            return retVal;
        }


        /// <summary>
        /// meargr redundant file 
        /// </summary>
        public void ProcessEventHistoryRedundancyFileMerge()
        {
            string path = Paths.AlarmsPath;
            string[] filenames = Directory.GetFiles(path);
            foreach (string filename in filenames)
            {
                Mutex mutex = null;
                try
                {
                    // handle multithread
                    if (filename.EndsWith(".EV_redundancy"))
                    {
                        StreamReader sr;
                        List<EventEngItem> orderedItems = new List<EventEngItem>();
                        string s;
                        string current;
                        bool newServerStatusProcessed;

                        sr = new StreamReader(filename);
                        List<EventEngItem> items = new List<EventEngItem>();
                        while ((s = sr.ReadLine()) != null)
                        {
                            orderedItems.Add(EventEngItem.Deserialize(s));
                        }
                        sr.Close();

                        // The target file is the redundancy file name cut at its last underscore,
                        // so "ev_20240101.EV_redundancy" maps to "ev_20240101.EV". The mutex is
                        // keyed on that path, the same one the writers use.
                        current = filename.Substring(0, filename.LastIndexOf("_"));
                        // Mutex names cannot hold the directory separator, so every separator
                        // becomes '_' to give all processes the same system-wide name for one
                        // file.
                        mutex = new Mutex(true, current.Replace(System.IO.Path.DirectorySeparatorChar, '_'), out newServerStatusProcessed);
                        if (!newServerStatusProcessed)
                            mutex.WaitOne();

                        if (File.Exists(current))
                        {
                            sr = new StreamReader(current);
                            while ((s = sr.ReadLine()) != null)
                            {
                                items.Add(EventEngItem.Deserialize(s));
                            }
                            sr.Close();
                        }
                        else
                        {
                            File.Create(current).Dispose();
                        }

                        // Union drops duplicates only if EventEngItem defines equality; otherwise
                        // the same event seen by both servers is written twice.
                        var unionOrdered = items.Union(orderedItems).ToList();
                        // Nulls come from lines that fail to deserialize and are dropped here;
                        // sorting by OrderTime ticks puts both servers' events in one time order.
                        unionOrdered = unionOrdered.Where(st => st != null).OrderBy(st => ((DateTime)st.OrderTime).Ticks).ToList();

                        // now fill the file again
                        StreamWriter sw = new StreamWriter(current);
                        foreach (var item in unionOrdered)
                        {
                            if (item != null)
                                sw.WriteLine(item.Serialize());
                        }
                        sw.Close();
                        // The redundancy file is deleted only after the merged file is written, so
                        // a failure part way leaves it to be merged again on a later pass.
                        File.Delete(filename);
                    }
                }
                catch (Exception e)
                {
                    RuntimeLogger.Log(MessageSeverity.error, RuntimeSource.alarms, "Merging alarm history redundancy files -- ", e);
                }
                finally
                {
                    if (mutex != null)
                    {
                        mutex.ReleaseMutex();
                    }
                }
            }

            // The flag is cleared only when no redundancy file is left; any file whose merge threw
            // keeps it set so the merge runs again.
            string remainingFilename = Array.Find(Directory.GetFiles(Paths.AlarmsPath), s => s.EndsWith(".EV_redundancy"));
            if (remainingFilename == null || remainingFilename.Equals(""))
            {
                // no more file to process
                RedundancyHelper.HasEVFileToProcess = false;
            }
        }

        /// <summary>
        /// read data from the associated Database
        /// return from - to tiem
        /// </summary>
        /// <param name="day"></param>
        /// <returns></returns>
        public IList<EventItem> getEventDataFromDB(DateTime day)
        {
            if (_databaseManager == null || _databaseManager.DatabaseConnection != ProjectSettingsHandler.DatabaseConnection)
                _databaseManager = new DatabaseManager(ProjectSettingsHandler.DatabaseConnection);

            // The range covers the whole day up to 23:59:59 of the given date, both ends passed to
            // GetEventItems.
            return _databaseManager.GetEventItems(TableName, day, day.AddDays(1).AddSeconds(-1));
        }
        #endregion

    }
}
