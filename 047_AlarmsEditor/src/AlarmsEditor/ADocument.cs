/*
 * Keeps an alarm document: its alarm list, the kind of history storage (alarmType) and the
 * database connection, all serialized as data members. The storage kind is either daily .ALR text
 * files or a database table. Save compares the current kind with the kind at the last save
 * (sAlarmTypeSaved) and asks whether to keep old history when it changed. CheckFileForMemory then
 * copies history between files and table, or discards it. The editor rebuilds the list through
 * Save/SaveAs from wrapped rows, and FillViewEvent lets a view refill itself after a tag rename
 * saves the document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media.Imaging;
using Kernel.DataBaseHelper;
using WPFHelpers;
using System.IO;
using System.Threading;
using System.Data;
using ConfigSuite.ProjectSettings;
using Kernel.Tag;
using Kernel.Helpers;
using WPFHelpers.Dialogs;
using ConfigSuite.Internationalization;
using Kernel.Messages;
using Kernel.Alarm;
using Kernel.Logic;
using Editors;

using AlarmsEditor.Controls;
using WPFHelpers.DataVirtualization;
using System.Windows.Input;
using System.Windows.Threading;

namespace AlarmsEditor
{
    [DataContract(Name = "ADocument", Namespace = "AlarmsEditor")]
    public partial class ADocument : AbstractDocument
    {
        /// <summary>
        /// Storage kind of the alarm history. CheckFileForMemory treats 0 as daily .ALR files and 1
        /// as a database table, and the setter also accepts 2.
        /// </summary>
        [DataMember(Name = "AlarmType")]
        private int alarmType = 0;
        [DataMember(Name = "DatabaseConnection")]
        private string databaseConnection = "";
        /// <summary>
        /// Readonly reference, so Save, SaveAs and Dispose empty and refill this one list instead
        /// of replacing it.
        /// </summary>
        [DataMember(Name = "AlarmItems")]
        private readonly List<AlarmItem> alarmsItems;

        /// <summary>
        /// Answer to the storage-change prompt: false means copy the old history into the new
        /// storage, true means drop it. It stays null until a Yes or No answer, and Cancel leaves
        /// it as it was.
        /// </summary>
        private bool? bOldAlarmsIntegrated;
        private bool _disposed;

        /// <summary>
        /// Raised by SaveAndFillView with this document after it has saved, so a subscribed view
        /// can reload the alarms.
        /// </summary>
        public delegate void FillView(ADocument doc);
        public event FillView? FillViewEvent;

        /// <summary>
        /// Ignored while the application is only being validated. Any handler for the same method
        /// is first removed, so one method is subscribed at most once.
        /// </summary>
        public void RegisterFillViewEvent(FillView handler)
        {
            if (LogicalCompiler.ValidatingApplication) return;

            if (FillViewEvent != null)
                UnregisterFillViewEvent(handler);

            FillViewEvent += handler;
        }
        /// <summary>
        /// Matches by MethodInfo, not by target, so every subscribed delegate of the same method is
        /// removed, whichever instance it belongs to.
        /// </summary>
        public void UnregisterFillViewEvent(FillView handler)
        {
            if (FillViewEvent != null)
            {
                Delegate[] lDelegates = FillViewEvent.GetInvocationList();
                for (int i = 0; i < lDelegates.Length; i++)
                {
                    Delegate lDelegatedSettler = lDelegates[i];
                    if (lDelegatedSettler.Method == handler.Method)
                    {
                        FillViewEvent -= (FillView)lDelegatedSettler;
                    }
                }
            }
        }
        /// <summary>
        /// Compares only method names, so a different method with the same name also counts as
        /// registered.
        /// </summary>
        public bool IsOnFillViewRegistered(FillView handler)
        {
            if (FillViewEvent != null)
            {
                Delegate[] lDelegates = FillViewEvent.GetInvocationList();

                for (int i = 0; i < lDelegates.Length; i++)
                {
                    FillView lDelegatedSettler = (FillView)lDelegates[i];
                    if (lDelegatedSettler.Method.Name == handler.Method.Name)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Starts with no connection, an empty list and a saved kind equal to the current one (0),
        /// so a new document sees no storage change on its first save.
        /// </summary>
        public ADocument() : base()
        {
            databaseConnection = "";
            alarmsItems = new List<AlarmItem>();
            sAlarmTypeSaved = alarmType;

        }

        private List<string>? connectionitems;
        /// <summary>
        /// With nothing assigned, or an empty list, each get builds a new list of the connection
        /// names in the project settings and does not keep it. An assigned non-empty list is
        /// returned as it is.
        /// </summary>
        public List<string>? ConnectionItems
        {
            get
            {
                if (connectionitems == null || connectionitems.Count == 0)
                {
                    List<string> list = new List<string>();

                    foreach (string cname in ProjectSettingsHandler.DataBaseConnections.Keys)
                    {
                        list.Add(cname);
                    }

                    return list;
                }
                else
                    return connectionitems;
            }
            set
            {
                connectionitems = value;
            }
        }

        /// <summary>
        /// Change notifications are sent only when the value really differs.
        /// </summary>
        public string DatabaseConnection
        {
            get { return databaseConnection; }
            set
            {
                if (databaseConnection != value)
                {
                    SetChanging("DatabaseConnection");
                    databaseConnection = value;
                    SetChanged("DatabaseConnection");
                }
            }
        }

        /// <summary>
        /// Values outside 0 to 2 are dropped without notice and the old kind stays.
        /// </summary>
        public int AlarmType
        {
            get { return alarmType; }
            set
            {
                if (alarmType != value)
                {
                    if (value > 2) return; // so that older versions dont support new definitions
                    if (value < 0) return;
                    SetChanging("AlarmType");
                    alarmType = value;
                    SetChanged("AlarmType");
                }
            }
        }

        /// <summary>
        /// Kind of storage as of the last Save, SaveAs or Dispose. It is not a data member, so it
        /// is not written with the document, and AlarmTypeSaved lets callers set it.
        /// </summary>
        private int sAlarmTypeSaved;
        public int AlarmTypeSaved
        {
            get { return sAlarmTypeSaved; }
            set
            {
                sAlarmTypeSaved = value;
            }
        }

        /// <summary>
        /// Looks for history in the storage of the last saved kind, not the current one. Kind 0
        /// searches Folder for .ALR files starting with the document name. Kind 1 asks the database
        /// about the document's table. Any other kind, or kind 1 without a connection, gives false.
        /// </summary>
        public bool ExistsOldFile()
        {
            if (string.IsNullOrEmpty(Name))
                return false;

            bool oldfile = false;

            if (sAlarmTypeSaved == 0)
            {
                string[] FilesEntries = System.IO.Directory.GetFiles(this.Folder);
                for (int i = 0; i < FilesEntries.Length; i++)
                {
                    string tocheckname = System.IO.Path.GetFileName(FilesEntries[i]);
                    if (tocheckname.EndsWith(".ALR"))
                        if (tocheckname.ToUpper().StartsWith(Name.ToUpper()))
                        {
                            oldfile = true;
                            break;
                        }
                }
            }
            else if (sAlarmTypeSaved == 1 && !string.IsNullOrEmpty(DatabaseConnection))
            {
                DatabaseManager datamge = new DatabaseManager(DatabaseConnection);
                // The table name is "alr_", the full document path with "\" and "/" turned into "_", "_",
                // then the connection suffix. For example, "Area\Pump" gives "alr_Area_Pump_" plus
                // the suffix.
                string tableName = "alr_" + FullNameDocument.Replace("/", @"\").Replace("\\", "_") + "_" + datamge.GetSuffix(DatabaseConnection);
                // History counts as present when the manager reports a maximum id of zero or more.
                oldfile = datamge.GetMaxId(tableName) >= 0;
                datamge.Close();
            }

            return oldfile;
        }

        /// <summary>
        /// Returns null when the kind has not changed since the last save, so CheckFileForMemory
        /// then does nothing. Otherwise it returns the prompt's answer, which may still be null.
        /// </summary>
        public bool? CheckOldAlarmsBool()
        {
            if (alarmType == sAlarmTypeSaved)
                return null;

            return bOldAlarmsIntegrated;
        }

        /// <summary>
        /// Acts only after a storage change with a Yes or No answer. Example: the saved kind is 1,
        /// the current kind is 0 and the answer is Yes (false). RenameNormalToTemp then writes the
        /// table rows into daily files and DropOldTableDatabase drops the table. With No, only the
        /// table is dropped.
        /// </summary>
        private void CheckFileForMemory()
        {
            bool? isIntegrated = CheckOldAlarmsBool();

            if (!isIntegrated.HasValue)
                return;

            // Discard path: the history in the kind just left is removed and nothing is copied.
            if (isIntegrated.Value)
            {
                if (AlarmType == 0)
                    DropOldTableDatabase();
                else if (AlarmType == 1)
                    DeleteTemporaryFiles();
            }
            else
            {
                // Migration is defined only between kinds 0 and 1. The connection is required in
                // both directions because one side is always the table.
                if (AlarmType != 0 && AlarmType != 1)
                    return;

                if (string.IsNullOrEmpty(DatabaseConnection))
                {
                    MessageData message = new MessageData(StringTable.History_Migrate_NoConnection, Name);
                    Logger.Log(LogLevel.MessageSeverity.Error, message);
                    return;
                }

                if (AlarmType == 0)
                {
                    RenameNormalToTemp();
                    DropOldTableDatabase();
                }
                else
                {
                    RenameTempToNormal();
                    DeleteTemporaryFiles();
                }
            }
        }

        /// <summary>
        /// Collects the alarms whose tag matches, ignoring case, any alarm of this document, sorts
        /// them by start time and writes them to the current storage. Kind 0 appends them to daily
        /// .ALR files and any other kind inserts them as rows.
        /// </summary>
        public void MigrateFromOldDatabase(List<AlarmHistItem> allAlarms)
        {
            // Any exception ends the whole migration with nothing logged. Days or rows written
            // before it stay written.
            try
            {
                List<AlarmHistItem> alarms = new List<AlarmHistItem>();

                foreach (AlarmItem alarmitem in Alarms)
                {
                    // FindAll returns an empty list, never null, when nothing matches. Two alarm
                    // items with the same tag add the same history alarms twice.
                    List<AlarmHistItem> alarmswithTag = allAlarms.FindAll(a => a.TagName.ToUpper() == alarmitem.Tag.ToUpper());
                    if (alarmswithTag != null)
                        alarms.AddRange(alarmswithTag);
                }

                if (alarms.Count == 0) return;

                // The day loop below depends on this ascending order, because it walks the list
                // only forward.
                alarms = alarms.OrderBy(a => a.StartTimeDate).ToList();

                if (AlarmType == 0)
                {
                    //Save to file
                    StreamWriter? fileWriter = null;

                    Mutex? m_DailyLogFileMutex = null;
                    FileStream? internalWriter = null;
                    // The loop starts on the date (midnight) of the earliest alarm and steps one
                    // day at a time until now, skipping days with no alarms.
                    DateTime day = alarms.Count > 0 ? alarms[0].StartTimeDate.Date : DateTime.MinValue;

                    if (day != DateTime.MinValue)
                    {
                        string historyPath = Paths.AppendProjectPath("Alarms");

                        int alarmIndex = 0;

                        while (day < DateTime.Now)
                        {
                            List<AlarmEngItem> dailyAlarms = new List<AlarmEngItem>();

                            // Last second of the day. For a day starting at 00:00:00 this is
                            // 23:59:59 of the same day.
                            DateTime dayFinalTime = day.Date.AddDays(1).AddSeconds(-1);

                            for (int i = alarmIndex; i < alarms.Count; ++i)
                            {
                                AlarmHistItem alarm = alarms[i];
                                // Keeps the position of the first alarm not taken, so the next day
                                // resumes there instead of scanning from the start.
                                alarmIndex = i;

                                if (alarm.StartTimeDate >= dayFinalTime)
                                    break;

                                dailyAlarms.Add(new AlarmEngItem(alarm));
                            }

                            // When the last alarm was taken, the index is moved past the end.
                            // Otherwise the next day would start at that alarm again and write it
                            // once more. Example: two alarms on the first day give alarmIndex 1,
                            // which becomes 2, and later days find nothing.
                            if (alarmIndex == alarms.Count - 1 && alarms[alarmIndex].StartTimeDate < dayFinalTime)
                                ++alarmIndex; //exit

                            if (dailyAlarms.Count == 0)
                            {
                                day = day.AddDays(1);
                                continue;
                            }

                            // File name: the upper-cased full document name, "_", the day as
                            // yyyyMMdd and ".ALR". This is the pattern that DeleteTemporaryFiles
                            // and RenameTempToNormal match.
                            string fileName = String.Format("{0}_{1:yyyyMMdd}.{2}", FullNameDocument.ToUpper(), day, "ALR");
                            string historyFilePath = Paths.FormPath(historyPath, fileName);

                            try
                            {
                                bool createdNew;
                                // Named mutex per file, so other threads or processes writing the
                                // same daily file wait their turn. Directory separators are
                                // replaced because a backslash in a mutex name is read as a
                                // namespace prefix.
                                m_DailyLogFileMutex = new Mutex(true, historyFilePath.ToUpper().Replace(System.IO.Path.DirectorySeparatorChar.ToString(), "_"), out createdNew);
                                if (!createdNew) // if opened by another thread or process then wait
                                {
                                    m_DailyLogFileMutex.WaitOne();
                                }
                                // Append keeps lines already in that day's file and adds the
                                // migrated ones after them.
                                internalWriter = new FileStream(historyFilePath, FileMode.Append, FileAccess.Write);

                                fileWriter = new StreamWriter(internalWriter);
                                foreach (AlarmEngItem alarmItem in dailyAlarms)
                                    fileWriter.WriteLine(alarmItem.Serialize());

                            }
                            catch (Exception ex)
                            {
                                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Alarm, "Alarms creating file -- ", ex);
                            }
                            finally
                            {
                                if (internalWriter != null)
                                {
                                    if (internalWriter.CanRead)
                                    {
                                        internalWriter.Close();
                                        internalWriter.Dispose();
                                        internalWriter = null;
                                    }
                                }
                                if (m_DailyLogFileMutex != null)
                                {
                                    m_DailyLogFileMutex.ReleaseMutex();
                                    m_DailyLogFileMutex = null;
                                }
                                // Closing the StreamWriter flushes the buffered lines and closes
                                // its stream.
                                if (fileWriter != null)
                                    fileWriter.Close();
                            }




                            day = day.AddDays(1);

                        }
                    }
                }
                else
                {
                    DatabaseManager datamge = new DatabaseManager(DatabaseConnection);

                    List<List<DataBaseItems>> alarmsItems = new List<List<DataBaseItems>>();

                    // One row of 13 columns per alarm. The names and their order are what SaveItem
                    // receives.
                    for (int i = 0; i < alarms.Count; ++i)
                    {
                        List<DataBaseItems> dbItems = new List<DataBaseItems>();



                        DataBaseItems tagName = new DataBaseItems("tagName", alarms[i].TagName, "VARCHAR", DbType.String, false, false);
                        DataBaseItems alarmState = new DataBaseItems("alarmState", (int)alarms[i].AlarmStateEnum, "INTEGER", DbType.Int32, false, false);
                        DataBaseItems lastAlarmState = new DataBaseItems("lastAlarmState", (int)alarms[i].LastAlarmStateEnum, "INTEGER", DbType.Int32, false, false);
                        DataBaseItems typee = new DataBaseItems("type", alarms[i].Type, "VARCHAR", DbType.String, false, false);
                        DataBaseItems priority = new DataBaseItems("priorityInt", alarms[i].PriorityInt, "INTEGER", DbType.Int32, false, false);
                        DataBaseItems message = new DataBaseItems("messageString", alarms[i].MessageString, "VARCHAR", DbType.String, false, false);
                        DataBaseItems group = new DataBaseItems("groupString", alarms[i].GroupString, "VARCHAR", DbType.String, false, false);
                        // Times are stored as UTC ticks in a DECIMAL column.
                        DataBaseItems st = new DataBaseItems("ts", alarms[i].StartTimeDate.ToUniversalTime().Ticks, "DECIMAL", DbType.Decimal, false, false);
                        // A missing acknowledge or return time is stored as 0 ticks.
                        DataBaseItems ackTimeDate = new DataBaseItems("ackTimeDate", alarms[i].AckTimeDate == null ? 0 : alarms[i].AckTimeDate.Value.ToUniversalTime().Ticks, "DECIMAL", DbType.Decimal, false, false);
                        DataBaseItems returnTimeDate = new DataBaseItems("returnTimeDate", alarms[i].ReturnTimeDate == null ? 0 : alarms[i].ReturnTimeDate.Value.ToUniversalTime().Ticks, "DECIMAL", DbType.Decimal, false, false);

                        DataBaseItems tagDescription = new DataBaseItems("tagDescription", alarms[i].TagDescription, "VARCHAR", DbType.String, false, false);
                        DataBaseItems tagValue = new DataBaseItems("tagValue", alarms[i].TagValue != null ? alarms[i].TagValue : "", "VARCHAR", DbType.String, false, false);
                        DataBaseItems commentary = new DataBaseItems("commentary", alarms[i].Commentary != null ? alarms[i].Commentary : "", "VARCHAR", DbType.String, false, false);

                        dbItems.Add(tagName);
                        dbItems.Add(alarmState);
                        dbItems.Add(lastAlarmState);
                        dbItems.Add(typee);
                        dbItems.Add(priority);
                        dbItems.Add(message);
                        dbItems.Add(group);
                        dbItems.Add(st);
                        dbItems.Add(ackTimeDate);
                        dbItems.Add(returnTimeDate);
                        dbItems.Add(tagDescription);
                        dbItems.Add(tagValue);
                        dbItems.Add(commentary);

                        alarmsItems.Add(dbItems);
                    }

                    string baseHistDocName = this.FullNameDocument;
                    // Only the folder part of the document path goes into the table name:
                    // "Area\Sub\Pump" gives "alr_Area_Sub_", and a name without a backslash gives
                    // just "alr_". The document name is passed to SaveItem separately.
                    baseHistDocName = baseHistDocName.Contains("\\") ? baseHistDocName.Substring(0, baseHistDocName.LastIndexOf('\\')).Replace('\\', '_') + "_" : "";

                    string tableName = "alr_" + baseHistDocName;

                    datamge.SaveItem(this.Name, alarmsItems, tableName, DatabaseConnection);

                    datamge.Close();
                }
            }
            catch { }


        }

        /// <summary>
        /// Uses the same folder-based table name as the database branch of MigrateFromOldDatabase.
        /// When that table holds this document name, it is renamed with "OldVersion". Without a
        /// connection it does nothing.
        /// </summary>
        public void TryRenameOldTable()
        {
            if (string.IsNullOrEmpty(DatabaseConnection))
                return;

            DatabaseManager dm = new DatabaseManager(DatabaseConnection);

            string basicHisDoc = this.FullNameDocument;
            string oldTableName = "";
            
            basicHisDoc = basicHisDoc.Contains("\\") ? basicHisDoc.Substring(0, basicHisDoc.LastIndexOf('\\')).Replace('\\', '_') + "_" : "";
            oldTableName = "alr_" + basicHisDoc;

            if (!dm.HasTable(oldTableName, Name))
                return;

            dm.RenameTable(oldTableName, Name, "OldVersion");
        }

        /// <summary>
        /// Deletes every .ALR file in Folder whose name is the document name, ignoring case, "_"
        /// and the eight-digit day, so another document's files are kept.
        /// </summary>
        private void DeleteTemporaryFiles()
        {
            string[] FilesEntries = System.IO.Directory.GetFiles(Folder);
            for (int i = 0; i < FilesEntries.Length; i++)
            {
                string tocheckname = System.IO.Path.GetFileName(FilesEntries[i]);
                // 13 is the "_", the eight day digits and ".ALR". For a name of 4 letters, only
                // 17-character names are deleted.
                if (tocheckname.EndsWith(".ALR"))
                    if (tocheckname.ToUpper().StartsWith(Name.ToUpper() + "_") && tocheckname.Length == Name.Length + 13)
                    {
                        File.Delete(FilesEntries[i]);
                    }
            }
        }

        /// <summary>
        /// Copies the table history into daily .ALR files one day at a time, from the date of the
        /// first stored alarm up to today. It uses the same file naming and mutex as
        /// MigrateFromOldDatabase. The table itself is not changed here.
        /// </summary>
        private void RenameNormalToTemp()
        {
            StreamWriter? fileWriter = null;

            Mutex? m_DailyLogFileMutex = null;
            FileStream? internalWriter = null;

            DatabaseManager datamge = new DatabaseManager(DatabaseConnection);
            // Only backslashes are replaced here, while ExistsOldFile and DropOldTableDatabase
            // also turn "/" into "_".
            string tableName = "alr_" + FullNameDocument.Replace("\\", "_") + "_" + datamge.GetSuffix(DatabaseConnection);

            // When the reported first date is DateTime.MinValue, nothing is written and the
            // manager is just closed.
            DateTime day = datamge.GetFirstAlarmDate(tableName).Date;

            if (day != DateTime.MinValue)
            {
                string historyPath = Paths.AppendProjectPath("Alarms");


                while (day < DateTime.Now)
                {
                    // Reads the alarms from 00:00:00 to 23:59:59 of the day.
                    List<AlarmEngItem> dailyAlarms = datamge.GetAlarmEngItem(tableName, day.Date, day.Date.AddDays(1).AddSeconds(-1), false);

                    if (dailyAlarms.Count == 0)
                    {
                        day = day.AddDays(1);
                        continue;
                    }

                    string fileName = String.Format("{0}_{1:yyyyMMdd}.{2}", FullNameDocument.ToUpper(), day, "ALR");
                    string historyFilePath = Paths.FormPath(historyPath, fileName);

                    try
                    {
                        bool createdNew;
                        m_DailyLogFileMutex = new Mutex(true, historyFilePath.ToUpper().Replace(System.IO.Path.DirectorySeparatorChar.ToString(), "_"), out createdNew);
                        if (!createdNew) // if opened by another thread or process then wait
                        {
                            m_DailyLogFileMutex.WaitOne();
                        }
                        internalWriter = new FileStream(historyFilePath, FileMode.Append, FileAccess.Write);
                        fileWriter = new StreamWriter(internalWriter);
                        foreach (AlarmEngItem alarmItem in dailyAlarms)
                            fileWriter.WriteLine(alarmItem.Serialize());
                    }
                    catch (Exception ex)
                    {
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Alarm, "Alarms creating file -- ", ex);
                    }
                    finally
                    {
                        if (internalWriter != null)
                        {
                            if (internalWriter.CanRead)
                            {
                                internalWriter.Close();
                                internalWriter.Dispose();
                                internalWriter = null;
                            }
                        }
                        if (m_DailyLogFileMutex != null)
                        {
                            m_DailyLogFileMutex.ReleaseMutex();
                            m_DailyLogFileMutex = null;
                        }
                        if (fileWriter != null)
                            fileWriter.Close();
                    }

                    day = day.AddDays(1);

                }
            }

            datamge.Close();
        }

        /// <summary>
        /// The way back of RenameNormalToTemp: reads this document's daily .ALR files and writes
        /// their alarms into the database table through MigrateFromOldDatabase.
        /// </summary>
        private void RenameTempToNormal()
        {
            List<AlarmHistItem> alarms = new List<AlarmHistItem>();
            string historyPath = Paths.AppendProjectPath("Alarms");
            if (!Directory.Exists(historyPath))
                return;

            foreach (string file in Directory.GetFiles(historyPath, "*.ALR"))
            {
                // Keeps only files named after the full document name plus "_", eight digits and
                // ".ALR", the 13 extra characters.
                if (!System.IO.Path.GetFileName(file).ToUpper().StartsWith(FullNameDocument.ToUpper() + "_") || System.IO.Path.GetFileName(file).Length != FullNameDocument.Length + 13)
                    continue;
                foreach (string line in File.ReadAllLines(file))
                {
                    // Lines that do not deserialize (null) are skipped.
                    AlarmEngItem alarm = AlarmEngItem.Deserialize(line);
                    if (alarm != null)
                        alarms.Add(alarm);
                }
            }

            // The current kind is 1 at this point, so MigrateFromOldDatabase takes its database
            // branch and filters the alarms by this document's tags.
            MigrateFromOldDatabase(alarms);
        }

        /// <summary>
        /// Drops the table that ExistsOldFile checks, named with both "/" and "\" turned into "_".
        /// </summary>
        private void DropOldTableDatabase()
        {
            DatabaseManager datamge = new DatabaseManager(DatabaseConnection);
            string tableName = "alr_" + FullNameDocument.Replace("/", @"\").Replace("\\", "_") + "_" + datamge.GetSuffix(DatabaseConnection);

            datamge.DropTable(tableName);
            datamge.Close();
        }

        public List<AlarmItem> Alarms
        {
            get { return alarmsItems; }
        }





        /// <summary>
        /// Exposes each alarm item as a logical object, in list order, as a new list.
        /// </summary>
        public override IList<object> getLogicalObjects()
        {
            List<object> logicalObjects = new List<object>();

            if (this.Alarms != null)
                for (int index = 0; index < this.Alarms.Count; ++index)
                {
                    AlarmItem number = this.Alarms[index];
                    logicalObjects.Add(number);
                }
            return logicalObjects;
        }

        /// <summary>
        /// A document is described by its name, an alarm by its tag and anything else by ToString.
        /// </summary>
        public override string getLogicalObjectDescription(object logicalObject)
        {
            if (logicalObject is ADocument)
            {
                return ((ADocument)logicalObject).Name;
            }

            AlarmItem? alarmItem = logicalObject as AlarmItem;
            if (alarmItem != null)
                return alarmItem.Tag;
            else
                return logicalObject.ToString();
        }

        /// <summary>
        /// The same packed icon is returned for every object, whatever is passed.
        /// </summary>
        public override object getLogicalObjectIcon(object logicalObject)
        {
            return Res.LoadBmpPackedImage("\\Icons\\Alarm.ico", "AlarmsEditor");
        }

        public override Uri getLogicalObjectIconUri(object logicalObject)
        {
            return Res.GetBmpPackedImageUri("/Icons/Alarm.ico", "AlarmsEditor"); ;
        }

        /// <summary>
        /// Rebuilds the alarm list from changedItems in their order. An entry with a Wrapper
        /// supplies the edited item. Otherwise its Index picks the row from originalItems, and
        /// out-of-range indexes pick nothing. The full Save then runs.
        /// </summary>
        public void Save(VirtualizingCollection<AlarmsEditor.Controls.AlarmItemWrapper> Items, IList<object> originalItems, List<IndexAlarmWrapper> changedItems)
        {
            alarmsItems.Clear();
            object item = null;
            for (int i = 0; i < changedItems.Count; i++)
            {
                if (changedItems[i] != null)
                {
                    if (changedItems[i].Wrapper != null)
                        item = changedItems[i].Wrapper;
                    else
                        if (changedItems[i].Index >= 0 && changedItems[i].Index < originalItems.Count)
                        item = originalItems[changedItems[i].Index];
                }

                AlarmItemWrapper aIW = item as AlarmItemWrapper;
                if (aIW != null)
                    alarmsItems.Add(aIW.Item);
            }

            Save();
        }

        /// <summary>
        /// During project migration only the base save runs, with no storage checks. At runtime no
        /// prompt is shown, so only an earlier answer can move history. In the editor the prompt
        /// appears only when the kind changed and old history exists.
        /// </summary>
        public override void Save()
        {
            if (ConfigSuite.Configuration.Version.MigratingProject)
            {
                base.Save();
                return;
            }

            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                CheckFileForMemory();
            }
            else
            {
                if (sAlarmTypeSaved != alarmType && ExistsOldFile())
                    AskOldAlarmsIntegrated();

                CheckFileForMemory();
            }

            // Recording the kind after the checks makes the next save see no change, so the prompt
            // and the migration happen once per change.
            sAlarmTypeSaved = AlarmType;
            base.Save();
        }

        /// <summary>
        /// The editor's prompt, kept apart from Save so that the runtime's save path names no WPF type.
        /// </summary>
        private void AskOldAlarmsIntegrated()
        {
            MessageBoxResult result = CustomMessageBox.Show(StringTable.History_ChangeType_Question, StringTable.History_ChangeType_Title, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
            if (result == MessageBoxResult.Yes)
                bOldAlarmsIntegrated = false;
            else if (result == MessageBoxResult.No)
                bOldAlarmsIntegrated = true;
        }

        /// <summary>
        /// Same list rebuild as Save, but CheckFileForMemory runs without the prompt, acting only
        /// on an answer already given. It runs before the base SaveAs.
        /// </summary>
        public void SaveAs(VirtualizingCollection<AlarmsEditor.Controls.AlarmItemWrapper> Items, IList<object> originalItems, List<IndexAlarmWrapper> changedItems)
        {
            alarmsItems.Clear();
            object item = null;

            for (int i = 0; i < changedItems.Count; i++)
            {
                if (changedItems[i] != null)
                {
                    if (changedItems[i].Wrapper != null)
                        item = changedItems[i].Wrapper;
                    else
                        if (changedItems[i].Index >= 0 && changedItems[i].Index < originalItems.Count)
                        item = originalItems[changedItems[i].Index];
                }

                if (item is AlarmItemWrapper)
                    alarmsItems.Add(((AlarmItemWrapper)item).Item);
            }

            CheckFileForMemory();
            sAlarmTypeSaved = AlarmType;


            SaveAs();
        }

        /// <summary>
        /// Runs SearchTags on each alarm's tag. A growing message count marks a match: with replace
        /// the tag becomes newName, and the last added message gets the alarm's id. If any tag was
        /// replaced, the document is saved and the view refilled once at the end.
        /// </summary>
        public override List<MessageData> GetTagReferences(string searchEntry, bool isCaseSensitive, bool isMatchWholeWord, bool replace, string newName)
        {
            List<MessageData> messages = new List<MessageData>();
            bool found = false;
            int tagsBefore = 0;
            for (int i = 0; i < Alarms.Count; i++)
            {
                AlarmItem alarm = Alarms[i];
                tagsBefore = messages.Count;

                if (alarm.Tag != null)
                    SearchTags(searchEntry, alarm.Tag, messages, alarm.GetEditorReference(Name), isCaseSensitive, isMatchWholeWord);

                if (messages.Count > tagsBefore)
                {
                    if (replace)
                    {
                        found = true;
                        alarm.Tag = newName;
                    }
                    ((AlarmEditorReference)messages[messages.Count - 1].m_Reference).m_sAlarmId = alarm.Id;
                }
            }

            if (found)
                InvokeSaveAndFillView();
            return messages;
        }

        /// <summary>
        /// Runs SaveAndFillView on the calling thread's dispatcher and waits for it.
        /// </summary>
        private void InvokeSaveAndFillView()
        {
            Dispatcher.CurrentDispatcher.Invoke(new Action(SaveAndFillView));
        }

        /// <summary>
        /// True only when the base validation passes and no alarm tag reports an error. Each error
        /// names the alarm by its 1-based position and carries a reference to its id.
        /// </summary>
        public override bool Validate(ref List<Kernel.Messages.MessageData> errors, bool detailedValition)
        {
            bool valid = false;

            valid = base.Validate(ref errors, detailedValition);
            for (int i = 0; i < Alarms.Count; i++)
            {
                AlarmItem alarm = Alarms[i];
                if (!string.IsNullOrEmpty(alarm.Tag))
                {
                    Kernel.Tag.TagEnumerator tagsEnum = null;
                    // Any "@" is removed and one is put in front, so "Pump" and "@Pump" are both
                    // checked as "@Pump".
                    tagsEnum = new GeneralTagEnumerator("@" + alarm.Tag.Replace('@'.ToString(), ""));

                    if (tagsEnum != null)
                    {
                        while (tagsEnum.MoveNext())
                        {
                            //wrong tags
                            if (tagsEnum.Current == null)
                                continue;
                            if (tagsEnum.Current.ErrorCode.Key != EnumTagStringErrors.NoError)
                            {
                                errors.Add(new MessageData(String.Format(StringTable.GeneralValidation_Error, String.Format("{0} - {1}", tagsEnum.Current.ErrorCode.Key, tagsEnum.Current.ErrorCode.Value), String.Format("Item {0}", this.Alarms.IndexOf(alarm) + 1), "Tag"), FullNameDocument, new AlarmEditorReference(alarm.Id)));
                                valid = false;
                            }
                        }

                        tagsEnum.Dispose();
                        tagsEnum = null;
                    }
                }
            }
            return valid;
        }

        public override EditorReference GetEditorReference()
        {
            return new AlarmEditorReference(FullNameDocument);
        }

        /// <summary>
        /// Marks the document as having a file, then saves it, which includes the storage checks.
        /// </summary>
        public void CreateHistoryDocument()
        {
            base.HasFile = true;
            Save();
        }

        /// <summary>
        /// Runs once. Assigning null through DatabaseConnection sends its change notifications.
        /// Each alarm is disposed before the list is cleared. The saved kind is set to the current
        /// one at the end.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            if (disposing)
            {
                if (ConnectionItems != null)
                    ConnectionItems = null;
                if (DatabaseConnection != null)
                    DatabaseConnection = null;

                int leng = Alarms.Count;
                for (int i = 0; i < leng; ++i)
                {
                    if (Alarms[i] != null)
                        Alarms[i].Dispose();
                    Alarms[i] = null;
                }
                this.Alarms.Clear();
            }

            base.Dispose(disposing);
            _disposed = true;

            sAlarmTypeSaved = AlarmType;
        }

        /// <summary>
        /// Saves first, so handlers of FillViewEvent see the saved state.
        /// </summary>
        private void SaveAndFillView()
        {
            Save();
            if (FillViewEvent != null)
                FillViewEvent(this);
        }

        /// <summary>
        /// Drops the table named from the full document path with backslashes turned into "_" plus
        /// the connection suffix. It does nothing without a connection.
        /// </summary>
        public void DeleteFileDatabase()
        {
            if (string.IsNullOrEmpty(DatabaseConnection))
                return;

            DatabaseManager dm = new DatabaseManager(DatabaseConnection);

            string tableName = "alr_" + FullNameDocument.Replace("\\", "_") + "_" + dm.GetSuffix(DatabaseConnection);

            dm.DropTable(tableName);

            dm.Close();

        }
    }
}
