/*
 * Keeps an alarm document's list of alarm items and its storage kind: AlarmType 0 keeps alarm
 * history in daily ".ALR" files and 1 keeps it in a database table. When the kind changes between
 * saves, it moves or clears the stored history. Save compares AlarmType with AlarmTypeSaved,
 * stores in m_OldAlarmsExist what ExistsOldFile finds in the previously saved storage, lets
 * DoMigrate act on that result, and only then brings AlarmTypeSaved in line.
 * MigrateFromOldDatabase writes a given list of backup alarms that match this document's tags into
 * day files or a database table. The rest serves the editor: tag search and replace, tag
 * validation, FillView handler bookkeeping and disposal.
 */
using ConfigSuite.Configuration;
using Kernel.Helpers;
using Kernel.Alarm;
using ConfigSuite.Internationalization;
using ConfigSuite.RuntimeConfiguration;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using Kernel.DataBaseHelper;
using Kernel.Messages;
using System.Runtime.Serialization;
using Editors;
using Kernel.Tag;
using Kernel.Logic;

namespace AlarmsEditor
{
    /// <summary>
    /// Class to control the document lifetime
    /// </summary>
    [DataContract(Name = "ADocument", Namespace = "AlarmsEditor")]
    public partial class ADocument : AbstractDocument
    {
        /// <summary>
        /// Acts only when Save has found a storage kind change. If m_OldAlarmsExist is true, the
        /// storage that does not match the new AlarmType is discarded without copying: the table is
        /// dropped for 0 and the day files are deleted for 1. If it is false, history is copied
        /// into the new storage and the other storage is then removed.
        /// </summary>
        private void DoMigrate()
        {
            bool? existsOldFile;
            MessageData messageData;

            // Null when AlarmType equals AlarmTypeSaved, and also when m_OldAlarmsExist was never
            // set; either way nothing is done.
            existsOldFile = CheckOldAlarmsBool();

            if (!existsOldFile.HasValue)
            {
                return;
            }

            if (existsOldFile.Value)
            {
                if (AlarmType == 0)
                {
                    DropTableFromDatabase();
                }
                else if (AlarmType == 1)
                {
                    ClearOldFiles();
                }
                return;
            }

            // AlarmType 2 passes the setter's range check but has no migration branch, so it stops
            // here.
            if (AlarmType != 0 && AlarmType != 1)
            {
                return;
            }

            // Copying needs a connection for either direction, so without one the change is only
            // logged at Info level under the document Name and nothing is moved.
            if (string.IsNullOrEmpty(DatabaseConnection))
            {
                messageData = new MessageData(StringTable.History_Migrate_NoConnection, Name);
                Kernel.Helpers.Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info, messageData);
                return;
            }

            if (AlarmType == 0)
            {
                MigrateOldFiles();
                DropTableFromDatabase();
            }
            else
            {
                MigrateFilesToDatabase();
                ClearOldFiles();
            }
        }

        /// <summary>
        /// Copies rows from the per-document table into day files, one day at a time, from the
        /// first stored alarm date up to now. The table name is "alr_" plus FullNameDocument with
        /// backslashes turned into underscores, "_", and the connection suffix. For example,
        /// "Area\Alm1" gives "alr_Area_Alm1_" followed by the suffix. DropTableFromDatabase and
        /// ExistsOldFile build the same name, so the three must stay in step.
        /// </summary>
        private void MigrateOldFiles()
        {
            DatabaseManager database;
            StreamWriter writer = null;
            FileStream fileStream = null;
            Mutex fileAcessMutex = null;
            database = new DatabaseManager(DatabaseConnection);
            string oldTableName = "alr_" + FullNameDocument.Replace("\\", "_") + "_" + database.GetSuffix(DatabaseConnection);
            DateTime firstDateWithOldValues = database.GetFirstAlarmDate(oldTableName);
            DateTime currentDate = firstDateWithOldValues.Date;
            // A default date means GetFirstAlarmDate gave no start, so no file is written and only
            // the database is closed.
            if (currentDate != default(DateTime))
            {
                string directory = Paths.AppendProjectPath("Alarms");
                while (currentDate < DateTime.Now)
                {
                    //Get alarms from database                 
                    List<AlarmEngItem> allAlarms = database.GetAlarmEngItem(oldTableName, currentDate, (currentDate.AddDays(1).AddSeconds(-1)), false);
                    // Days without alarms create no file.
                    if (allAlarms.Count == 0)
                    {
                        currentDate = currentDate.AddDays(1);
                        continue;
                    }

                    // The name is the upper-cased document name, "_", the day as yyyyMMdd, and the
                    // "ALR" extension. This is the same pattern that ClearOldFiles and
                    // MigrateFromOldDatabase use.
                    string fileName = string.Format("{0}_{1:yyyyMMdd}.{2}", FullNameDocument.ToUpper(), currentDate, "ALR");
                    string filePath = Paths.FormPath(directory, fileName);

                    try
                    {
                        bool createdNew;
                        // A named system mutex, built from the upper-cased path with separators
                        // replaced by "_", serialises writers to the same day file across
                        // processes. When the mutex already existed, the initial ownership request
                        // is not granted, so WaitOne is needed before writing.
                        fileAcessMutex = new Mutex(true, (filePath.ToUpper().Replace(Path.DirectorySeparatorChar.ToString(), "_")), out createdNew);
                        if (!createdNew) fileAcessMutex.WaitOne();
                        // Append mode keeps lines already in the day file and adds the migrated
                        // alarms after them.
                        fileStream = new FileStream(filePath, FileMode.Append, FileAccess.Write);
                        writer = new StreamWriter(fileStream);
                        foreach (AlarmEngItem alarm in allAlarms)
                        {
                            writer.WriteLine(alarm.Serialize());
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure on one day is logged and the loop still advances to the next
                        // day.
                        RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.History, "Alarms creating file -- ", ex);
                    }
                    finally
                    {
                        if ((fileStream != null) && fileStream.CanRead)
                        {
                            fileStream.Close();
                            fileStream.Dispose();
                            fileStream = null;
                        }

                        // Releases the named mutex so other writers of that day file can proceed.
                        if (fileAcessMutex != null)
                        {
                            fileAcessMutex.ReleaseMutex();
                            fileAcessMutex = null;
                        }

                        if (writer != null) writer.Close();
                    }

                    currentDate = currentDate.AddDays(1);
                }
            }
            // The database is closed once, after every day has been processed.
            database.Close();
        }

        /// <summary>
        /// Migrates alarms from backup table (created when history editor resave and migrate product data) to document history data source
        /// </summary>
        /// <param name="allAlarms">All alarms in desktop database (alr_backup)</param>
        public void MigrateFromOldDatabase(List<AlarmHistItem> allAlarms)
        {
            try
            {
                List<AlarmHistItem> backupInDateRangeAlarms = new List<AlarmHistItem>();
                foreach (AlarmItem alarm in Alarms)
                {
                    // Matching is by tag name, case-insensitive. An alarm in allAlarms whose tag
                    // belongs to no item of this document is not migrated.
                    List<AlarmHistItem> tempBackupAlarms = allAlarms.FindAll(a => a.TagName.ToUpper() == alarm.Tag.ToUpper());
                    if(tempBackupAlarms != null)
                    {
                        backupInDateRangeAlarms.AddRange(tempBackupAlarms);
                    }
                }

                // Nothing is written when no backup alarm matches this document.
                if(backupInDateRangeAlarms.Count == 0)
                {
                    return;
                }

                //Order by time
                backupInDateRangeAlarms = backupInDateRangeAlarms.OrderBy(a => a.StartTimeDate).ToList();

                DateTime currentFileDateTime;
                //Save file
                if (AlarmType == 0)
                {                    
                    StreamWriter writer = null;
                    FileStream fileStream = null;
                    Mutex fileAcessMutex = null;

                    // The first alarm's day is the first file day. Because of the check above, the
                    // list is never empty at this point.
                    currentFileDateTime = (backupInDateRangeAlarms.Count > 0 ? backupInDateRangeAlarms[0].StartTimeDate.Date : default(DateTime));
                    if (currentFileDateTime != default(DateTime))
                    {
                        string directory = Paths.AppendProjectPath("Alarms");
                        int lastReadItemIndex = 0;
                        while (currentFileDateTime < DateTime.Now)
                        {
                            //Get only alarms from current day (with day 00:00:00)
                            List<AlarmEngItem> dayAlarms = new List<AlarmEngItem>();
                            // endTime is 23:59:59 of the current day. An item starting at or after
                            // it belongs to a later day.
                            DateTime nextDayDateTime = currentFileDateTime.Date.AddDays(1);
                            DateTime endTime = nextDayDateTime.AddSeconds(-1);

                            //Start reading the array in the last used item index
                            for (int i = lastReadItemIndex; i < backupInDateRangeAlarms.Count; i++)
                            {
                                AlarmHistItem item = backupInDateRangeAlarms[i];
                                lastReadItemIndex = i;
                                if (item.StartTimeDate >= endTime)
                                {
                                    break;
                                }
                                else
                                {
                                    dayAlarms.Add(new AlarmEngItem(item));
                                }
                            }

                            //If it read the last item, update counter to avoid infinite loop
                            if (lastReadItemIndex == backupInDateRangeAlarms.Count - 1 && backupInDateRangeAlarms[lastReadItemIndex].StartTimeDate < endTime)
                            {
                                lastReadItemIndex++;
                            }

                            // Empty days are skipped. The loop still runs one day at a time until
                            // it reaches the current time.
                            if (dayAlarms.Count == 0)
                            {
                                currentFileDateTime = currentFileDateTime.AddDays(1);
                                continue;
                            }
                            string fileName = string.Format("{0}_{1:yyyyMMdd}.{2}", FullNameDocument.ToUpper(), currentFileDateTime, "ALR");
                            string filePath = Paths.FormPath(directory, fileName);
                            
                            try
                            {
                                bool createdNew;
                                // This uses the same per-file named mutex scheme as
                                // MigrateOldFiles, so both paths exclude each other on the same
                                // day file.
                                fileAcessMutex = new Mutex(true, (filePath.ToUpper().Replace(Path.DirectorySeparatorChar.ToString(), "_")), out createdNew);
                                if (!createdNew) fileAcessMutex.WaitOne();
                                fileStream = new FileStream(filePath, FileMode.Append, FileAccess.Write);
                                writer = new StreamWriter(fileStream);
                                            
                                foreach (AlarmEngItem alarm in dayAlarms)
                                {
                                    writer.WriteLine(alarm.Serialize());
                                }
                                    
                                
                            }
                            catch (Exception ex)
                            {
                                // Logged only; the loop moves on to the next day.
                                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.History, "Alarms creating file -- ", ex);
                            }
                            finally
                            {
                                if ((fileStream != null) && fileStream.CanRead)
                                {
                                    fileStream.Close();
                                    fileStream.Dispose();
                                    fileStream = null;
                                }

                                if (fileAcessMutex != null)
                                {
                                    fileAcessMutex.ReleaseMutex();
                                    fileAcessMutex = null;
                                }

                                if (writer != null) writer.Close();
                            }

                            currentFileDateTime = currentFileDateTime.AddDays(1);
                        }

                    }
                }
                else
                {
                    // Any AlarmType other than 0 takes this branch, so the alarms are inserted
                    // into a table through DatabaseConnection.
                    DatabaseManager database = new DatabaseManager(DatabaseConnection);
                    List<List<DataBaseItems>> alarmsToInsert = new List<List<DataBaseItems>>();
                    for (int i = 0; i < backupInDateRangeAlarms.Count; i++)
                    {
                        // Each row is a list of 13 column values, built in the same order in which
                        // they are added below.
                        List<DataBaseItems> insertItems = new List<DataBaseItems>();
                        DataBaseItems tagName = new DataBaseItems("tagName", backupInDateRangeAlarms[i].TagName, "VARCHAR", DbType.String, false, false);
                        DataBaseItems alarmState = new DataBaseItems("alarmState", (int)backupInDateRangeAlarms[i].AlarmStateEnum, "INTEGER", DbType.Int32, false, false);
                        DataBaseItems lastAlarmState = new DataBaseItems("lastAlarmState", (int)backupInDateRangeAlarms[i].LastAlarmStateEnum, "INTEGER", DbType.Int32, false, false);
                        DataBaseItems type = new DataBaseItems("type", backupInDateRangeAlarms[i].Type, "VARCHAR", DbType.String, false, false);
                        DataBaseItems priorityInt = new DataBaseItems("priorityInt", backupInDateRangeAlarms[i].PriorityInt, "INTEGER", DbType.Int32, false, false);
                        DataBaseItems messageString = new DataBaseItems("messageString", backupInDateRangeAlarms[i].MessageString, "VARCHAR", DbType.String, false, false);
                        DataBaseItems groupString = new DataBaseItems("groupString", backupInDateRangeAlarms[i].GroupString, "VARCHAR", DbType.String, false, false);
                        // Times are stored as UTC ticks in DECIMAL columns. A missing acknowledge
                        // or return time is stored as 0.
                        DataBaseItems startTimeDate = new DataBaseItems("ts", backupInDateRangeAlarms[i].StartTimeDate.ToUniversalTime().Ticks, "DECIMAL", DbType.Decimal, false, false);
                        DataBaseItems ackTimeDate = new DataBaseItems("ackTimeDate", (backupInDateRangeAlarms[i].AckTimeDate == null ? 0 : backupInDateRangeAlarms[i].AckTimeDate.Value.ToUniversalTime().Ticks), "DECIMAL", DbType.Decimal, false, false);
                        DataBaseItems returnTimeDate = new DataBaseItems("returnTimeDate", (backupInDateRangeAlarms[i].ReturnTimeDate == null ? 0 : backupInDateRangeAlarms[i].ReturnTimeDate.Value.ToUniversalTime().Ticks), "DECIMAL", DbType.Decimal, false, false);
                        DataBaseItems tagDescription = new DataBaseItems("tagDescription", backupInDateRangeAlarms[i].TagDescription, "VARCHAR", DbType.String, false, false);
                        // Null tag values and null commentaries are stored as empty strings.
                        DataBaseItems tagValue = new DataBaseItems("tagValue", (backupInDateRangeAlarms[i].TagValue == null ? "" : backupInDateRangeAlarms[i].TagValue), "VARCHAR", DbType.String, false, false);
                        DataBaseItems commentary = new DataBaseItems("commentary", (backupInDateRangeAlarms[i].Commentary == null ? "" : backupInDateRangeAlarms[i].Commentary), "VARCHAR", DbType.String, false, false);

                        insertItems.Add(tagName);
                        insertItems.Add(alarmState);
                        insertItems.Add(lastAlarmState);
                        insertItems.Add(type);
                        insertItems.Add(priorityInt);
                        insertItems.Add(messageString);
                        insertItems.Add(groupString);
                        insertItems.Add(startTimeDate);
                        insertItems.Add(ackTimeDate);
                        insertItems.Add(returnTimeDate);
                        insertItems.Add(tagDescription);
                        insertItems.Add(tagValue);
                        insertItems.Add(commentary);

                        alarmsToInsert.Add(insertItems);
                    }

                    string alrPrefix = FullNameDocument;
                    // The prefix is the folder part of FullNameDocument. "Area\Sub\Doc" gives
                    // "alr_Area_Sub_", and a name without a backslash gives just "alr_".
                    // TryRenameOldTable uses the same rule.
                    alrPrefix = alrPrefix.Contains("\\") ? alrPrefix.Substring(0, alrPrefix.LastIndexOf("\\")).Replace("\\", "_") + "_" : "";
                    string alrTable = "alr_"+ alrPrefix;

                    // The rows are saved under the document Name with the "alr_" prefix, and the
                    // database is closed afterwards.
                    database.SaveItem(Name, alarmsToInsert, alrTable, DatabaseConnection, true, true);
                    database.Close();
                }

            }
            catch
            {
                //Ignore any exception (db problems)
            }
        }

        /// <summary>
        /// Renames the old version alarm table when the database holds it.
        /// </summary>
        public void TryRenameOldTable()
        {
            // Without a connection there is no table to check, so the method returns.
            if (string.IsNullOrEmpty(DatabaseConnection))
            {
                return;
            }
            DatabaseManager db = new DatabaseManager(DatabaseConnection);
            string path = this.FullNameDocument;
            // Builds the same folder-derived prefix as MigrateFromOldDatabase. For example,
            // "Area\Doc" gives "alr_Area_".
            string prefix = path.Contains("\\") ? path.Substring(0, path.LastIndexOf("\\")).Replace("\\", "_") + "_" : "";
            string alr_ = "alr_" + prefix;
            // The table is addressed by prefix and document Name. It is renamed with "OldVersion"
            // only when HasTable reports that it exists.
            if(db.HasTable(alr_, Name))
            {
                db.RenameTable(alr_, Name, "OldVersion");
            }
        }

        /// <summary>
        /// Deletes every file in the folder that ends in ".ALR" (case-sensitive) and whose name
        /// is the document name (case-insensitive), "_" and the eight-digit day. A longer name
        /// that shares the same start does not match.
        /// </summary>
        private void ClearOldFiles()
        {
            var files = Directory.GetFiles(Folder);
            for (int i = 0; i < files.Length; i++)
            {
                string fileName = Path.GetFileName(files[i]);
                if (!fileName.EndsWith(".ALR"))
                    continue;
                // The length check allows exactly 13 characters after the name: "_" (1), yyyyMMdd
                // (8) and ".ALR" (4). For a Name of "Alm", only 16-character names such as "ALM_"
                // followed by eight digits and ".ALR" pass.
                if (!fileName.ToUpper().StartsWith(Name.ToUpper() + "_") || fileName.Length != Name.Length + 13)
                    continue;

                File.Delete(files[i]);
            }
        }

        /// <summary>
        /// Removes the per-document table named as in MigrateOldFiles. It is called without its own
        /// connection check.
        /// </summary>
        private void DropTableFromDatabase()
        {
            DatabaseManager database;
            database = new DatabaseManager(DatabaseConnection);
            string oldTableName = "alr_" + FullNameDocument.Replace("\\", "_") + "_" + database.GetSuffix(DatabaseConnection);
            database.DropTable(oldTableName);
            database.Close();
        }

        /// <summary>
        /// List of local alarm-related items
        /// </summary>
        [DataMember(Name = "AlarmItems")]
        readonly List<AlarmItem> m_Alarms = new List<AlarmItem>();

        /// <summary>
        /// List of alarm items.
        /// </summary>
        public List<AlarmItem> Alarms
        {
            get { return m_Alarms; }
        }

        /// <summary>
        /// Returns a new list holding the same AlarmItem objects, so adding to or removing from the
        /// result leaves Alarms unchanged.
        /// </summary>
        public override IList<object> getLogicalObjects()
        {
            
            List<object> lo = new List<object>();
            if (Alarms != null)
            {
                for (int i = 0; i < Alarms.Count; i++)
                {
                    AlarmItem tag = Alarms[i];
                    lo.Add(tag);
                }
            }
            return lo;
        }

        /// <summary>
        /// Gets the description of a logical object.
        /// </summary>
        /// <param name="logicalObject">The logical object to be described.</param>
        /// <returns>
        /// The description of the logical object.
        /// </returns>
        public override string getLogicalObjectDescription(object logicalObject)
        {
            // A document is described by its Name and an alarm item by its Tag. Any other object
            // falls back to ToString.
            ADocument doc = logicalObject as ADocument;
            if (doc != null)
                return doc.Name;
            else
            {
                AlarmItem alarmItem = logicalObject as AlarmItem;
                if (alarmItem != null)
                {
                    return alarmItem.Tag;
                }
                else return logicalObject.ToString();
            }
        }

        /// <summary>
        /// Views subscribe to be refilled. GetTagReferences raises the event after a replace
        /// changes tags and saves.
        /// </summary>
        public delegate void FillView(ADocument doc);
        public event FillView FillViewEvent;

        /// <summary>
        /// While the application is being validated, an earlier subscription with the same method
        /// is removed first, so the handler ends up registered once.
        /// </summary>
        public void RegisterFillViewEvent(FillView handler)
        {
            if (LogicalCompiler.ValidatingApplication && FillViewEvent != null)
                UnregisterFillViewEvent(handler);

            FillViewEvent += handler;

        }

        /// <summary>
        /// Removes every subscriber whose method equals the handler's method, whatever object it is
        /// bound to.
        /// </summary>
        public void UnregisterFillViewEvent(FillView handler)
    {
        if (FillViewEvent != null)
        {
            Delegate[] events = FillViewEvent.GetInvocationList();
            for (int i = 0; i < events.Length; i++)
            {
                Delegate del = events[i];
                if (del.Method == handler.Method)
                {
                    FillViewEvent -= (FillView)del;
                }
            }
        }
    }

        /// <summary>
        /// Compares only method names, so a different method with the same name counts as
        /// registered.
        /// </summary>
        public bool IsOnFillViewRegistered(FillView handler)
        {
            if (FillViewEvent == null) return false;

            Delegate[] events = FillViewEvent.GetInvocationList();
            for (int i = 0; i < events.Length; i++)
            {
                if (((FillView)events[i]).Method.Name == handler.Method.Name) return true;
            }
            return false;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public ADocument()
        {
            // The connection starts as an empty string, which migration and TryRenameOldTable
            // treat as having no connection.
            m_sDatabaseConnection = "";

            // With AlarmTypeSaved equal to AlarmType, CheckOldAlarmsBool returns null and no
            // migration happens until AlarmType is changed.
            _AlarmTypeSaved = _AlarmType;
        }

        List<string> m_connections;

        /// <summary>
        /// List of the database connection names.
        /// </summary>
        public List<string> ConnectionItems
        {
            get
            {
                // When no list was set, or the set list is empty, a new list of the project's
                // database connection names is built on every read and not stored.
                if (m_connections == null || m_connections.Count == 0)
                {
                    List<string> ret = new List<string>();
                    foreach (var key in ConfigSuite.ProjectSettings.ProjectSettingsHandler.DataBaseConnections.Keys)
                    {
                        ret.Add(key);
                    }
                    return ret;
                }
                return m_connections;
            }
            set
            {
                m_connections = value;
            }
        }

        /// <summary>
        /// The database connection.
        /// </summary>
        [DataMember(Name = "DatabaseConnection")]
        string m_sDatabaseConnection;

        public string DatabaseConnection
        {
            get
            {
                return m_sDatabaseConnection;
            }
            set
            {
                // SetChanging is raised only for a real change, but SetChanged is raised on every
                // assignment, including the same value and the null assigned in Dispose.
                if (m_sDatabaseConnection != value)
                {
                    SetChanging("DatabaseConnection");
                }

                m_sDatabaseConnection = value;

                SetChanged("DatabaseConnection");
            }
        }

        /// <summary>
        /// The alarm type.
        /// </summary>
        [DataMember(Name = "AlarmType")]
        int _AlarmType;

        /// <summary>
        /// Gets or sets the alarm type.
        /// </summary>
        /// <value>The alarm type.</value>
        /// <remarks>
        /// <para>File: Alarm items will be saved to file</para>
        /// <para>Database: Alarm items will be saved to Database</para>
        /// </remarks>
        public int AlarmType
        {
            get { return _AlarmType; }
            set
            {
                // Assigning the same value, or a value outside 0 to 2, is ignored silently and
                // raises no change notifications.
                if (_AlarmType == value) return;
                if (value < 0 || value > 2) return;

                SetChanging("AlarmType");

                _AlarmType = value;

                SetChanged("AlarmType");
            }
        }

        /// <summary>
        /// The storage kind as of the last save. Save compares it with AlarmType to detect a
        /// change; the constructor, Save and Dispose set it equal to AlarmType.
        /// </summary>
        private int _AlarmTypeSaved;
        public int AlarmTypeSaved { get => _AlarmTypeSaved; set => _AlarmTypeSaved = value; }

        /// <summary>
        /// Set by Save only when the storage kind has changed. Until then it stays null, and
        /// afterwards it keeps the result of the last check.
        /// </summary>
        bool? m_OldAlarmsExist;

        /// <summary>
        /// Looks for history in the storage named by AlarmTypeSaved, that is, the storage used
        /// before the pending change. An empty Name, AlarmTypeSaved 2, or database storage without
        /// a connection all give false.
        /// </summary>
        public bool ExistsOldFile()
        {
            bool existsOldFile;
            existsOldFile = false;
            if (string.IsNullOrEmpty(this.Name))
            {
                return false;
            }
            if (AlarmTypeSaved == 0)
            {
                // Any file ending in ".ALR" whose name starts with Name, ignoring case, counts.
                // The exact length test that ClearOldFiles applies is not used here.
                foreach (string fileName in Directory.GetFiles(Folder))
                {
                    string name = Path.GetFileName(fileName);
                    if (!name.EndsWith(".ALR"))
                        continue;
                    if (!name.ToUpper().StartsWith(Name.ToUpper()))
                        continue;
                    return true;
                }
            }
            else if (AlarmTypeSaved == 1 && !string.IsNullOrEmpty(this.DatabaseConnection))
            {
                DatabaseManager db = new DatabaseManager(DatabaseConnection);
                string oldTableName = "alr_" + FullNameDocument.Replace("\\", "_") + "_" + db.GetSuffix(DatabaseConnection);
                // Database history counts as present when GetMaxId on the per-document table
                // returns zero or more.
                existsOldFile = db.GetMaxId(oldTableName) >= 0;
                db.Close();
            }
            return existsOldFile;
        }

        public bool? CheckOldAlarmsBool()
        {
            // Null signals to DoMigrate that the storage kind has not changed since the last save.
            if (AlarmType == AlarmTypeSaved)
            {
                return null;
            }
            return m_OldAlarmsExist;
        }
        public override void Save()
        {
            // During project migration, only the base save runs, and AlarmTypeSaved is left
            // unchanged.
            if (Version.MigratingProject)
            {
                base.Save();
                return;
            }
            // At runtime, no history is moved. The saved kind is synced and the document saved.
            if (Program.IsRuntime)
            {
                AlarmTypeSaved = AlarmType;
                base.Save();
                return;
            }
            // This must run while AlarmTypeSaved still holds the old kind, because ExistsOldFile
            // inspects that storage and DoMigrate reads its result.
            if (AlarmTypeSaved != AlarmType)
            {
                m_OldAlarmsExist = ExistsOldFile();
            }
            DoMigrate();
            // Syncing after DoMigrate makes the next Save see no change and skip migration.
            AlarmTypeSaved = AlarmType;
            base.Save();
        }
        #region Search Methods

        /// <summary>
        /// Retrieves a list of all tag referenced throughout the document
        /// </summary>
        /// <param name="searchEntry">The search entry.</param>
        /// <param name="isCaseSensitive">if set to <c>true</c> is the search case sensitive.</param>
        /// <param name="isMatchWholeWord">if set to <c>true</c> if it match whole word.</param>
        /// <param name="replace">if set to <c>true</c> replace the find match.</param>
        /// <param name="newName">The new name of the find match.</param>
        /// <returns>A list of all tag referenced</returns>
        public override List<MessageData> GetTagReferences(string searchEntry, bool isCaseSensitive, bool isMatchWholeWord, bool replace, string newName)
        {
            #region List Declaration

            // References are collected across all alarm items. Changes are saved once, after the
            // loop.
            List<MessageData> tagReferences = new List<MessageData>();
            bool saveDocument = false;
            int iAmountSearches;

            #endregion

            #region Variable Search and Replace

            for (int i = 0; i < Alarms.Count; i++)
            {
                AlarmItem alarmItem = Alarms[i];

                // The count before the search shows whether SearchTags added a match for this
                // item.
                iAmountSearches = tagReferences.Count;
                #region Find & Replace

                #region Tag

                if (alarmItem.Tag != null)
                {
                    // SearchTags appends a reference to tagReferences when the item's Tag matches
                    // searchEntry under the case and whole-word options.
                    SearchTags(searchEntry, 
                        alarmItem.Tag, 
                        tagReferences, 
                        alarmItem.GetEditorReference(Name),
                        isCaseSensitive,
                        isMatchWholeWord);
                }

                #endregion
                
                #endregion
                //Check count of reference after this item
                if(tagReferences.Count > iAmountSearches)
                {
                    // On a match, replace sets the whole Tag to newName, not just the matched
                    // part. The newest reference is then given this alarm's Id, which assumes the
                    // item added it last.
                    if (replace)
                    {
                        saveDocument = true;
                        alarmItem.Tag = newName;
                    }

                    ((AlarmEditorReference)tagReferences[tagReferences.Count - 1].m_Reference).m_sAlarmId = alarmItem.Id;
                }
            }

            #endregion

            #region Save Document

            // Saving here runs the full Save path, including the storage change check, and then
            // asks registered views to refill.
            if (saveDocument)
            {
                Save();
                if(FillViewEvent!=null)
                    FillViewEvent(this);
            }

            #endregion

            return tagReferences;
        }
        #endregion

        #region Validation

        /// <summary>
        /// Validates the document.
        /// </summary>
        /// <param name="errors">List of errors</param>
        /// <param name="detailedValition"></param>
        /// <returns>True if valid.</returns>
        public override bool Validate(ref List<MessageData> errors, bool detailedValition)
        {
            // Base validation runs first. Its errors stay in the list, and its result can only be
            // turned to false by alarm checks.
            bool isValid = base.Validate(ref errors, detailedValition);

            #region Logical Items

            //Validate all alarm items
            TagEnumerator tagEnum = null;
            KeyValuePair<EnumTagStringErrors, string> tagstringhelper;
            for (int i = 0; i < Alarms.Count; i++)
            {
                AlarmItem _alarmItem = Alarms[i];

                // Items with an empty Tag are not checked.
                if (!string.IsNullOrEmpty(_alarmItem.Tag))
                {

                    // Every "@" is removed and a single one is put in front, so "@@Motor" and
                    // "Motor" both become "@Motor".
                    tagEnum = new GeneralTagEnumerator("@" + _alarmItem.Tag.Replace("@", ""), null);
                    while (tagEnum.MoveNext())
                    {
                        var tag = tagEnum.Current;
                        if (tag == null) continue;
                        // Each enumerated tag whose error code is not NoError adds one message
                        // naming the item by its 1-based position and the "Tag" field, and marks
                        // the document invalid.
                        tagstringhelper = tag.ErrorCode;
                        if (tagstringhelper.Key != EnumTagStringErrors.NoError)
                        {
                            errors.Add(new MessageData(string.Format(StringTable.GeneralValidation_Error, string.Format("{0} - {1}", tagstringhelper.Key, tagstringhelper.Value), string.Format("Item {0}", (Alarms.IndexOf(_alarmItem) + 1)), "Tag"), FullNameDocument, new AlarmEditorReference(_alarmItem.Id)));
                            isValid = false;
                        }
                    }
                    if (tagEnum is IDisposable) tagEnum.Dispose();
                }
            }

            #endregion
            return isValid;
        }
        #endregion
        #region Editor Methods
        
        
        
        /// <summary>
        /// Gets the editor reference.
        /// </summary>
        /// <returns>The editor reference</returns>
        public override EditorReference GetEditorReference()
        {
            // The reference points to the whole document by FullNameDocument, not to a single
            // alarm.
            return new AlarmEditorReference(FullNameDocument);
        }

        /// <summary>
        /// Marks the document as having a file and saves it through the normal Save path, including
        /// its migration checks.
        /// </summary>
        public void CreateHistoryDocument()
        {
            HasFile = true;
            Save();
        }

        protected override void Dispose(bool disposing)
        {
            // The guard makes repeated Dispose calls do nothing after the first.
            if (m_Disposed) return;

            if (disposing)
            {
                // Setting DatabaseConnection to null goes through its setter, which raises change
                // notifications.
                if (ConnectionItems != null) ConnectionItems = null;
                if (DatabaseConnection != null) DatabaseConnection = null;

                // Each item is disposed and its slot cleared before the list is emptied.
                for (int i = 0; i < Alarms.Count; i++)
                {
                    if (Alarms[i] != null) Alarms[i].Dispose();
                    Alarms[i] = null;
                }

                Alarms.Clear();
            }

            // The base class is disposed after the alarm items and before the flag is set.
            base.Dispose(disposing);

            m_Disposed = true;

            // Syncing the saved kind leaves no pending storage change after disposal.
            AlarmTypeSaved = AlarmType;
        }

        /// <summary>
        /// Set once Dispose has run, so later calls return at once.
        /// </summary>
        bool m_Disposed;
        #endregion
    }
}
