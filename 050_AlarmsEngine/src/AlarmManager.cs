/*
 * Keeps a case-insensitive map from tag name to per-field alarm configs, filled by AddAlarmItem
 * and UpdateTagsAlarmEnabledChanged and emptied by RemoveMonitoredTag. Alarm events pass from
 * onAlarmEvent to a background task, which snapshots the tag's configs under the map's lock. Each
 * matching config is written either as one line of a daily .ALR file or as a row in a database
 * table. Email or WhatsApp notifications go out afterwards. The file writers, the file reader and
 * the redundancy merge all guard a daily file with a named mutex derived from its path. The
 * database paths share one DatabaseManager, which is replaced whenever a different connection
 * string is asked for.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel.Alarm;
using Kernel.DataBaseHelper;
using Kernel.Helpers;
using Kernel.Messages;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using TagsGroupEditor;
using TagsGroupEditor.Util;
using AlarmsEditor;
using ConfigSuite.Notifications;
using ZentaDex.Libs;
using AlarmsEditor.Util;

namespace AlarmsEngine
{
    public class AlarmManager
    {
        /// <summary>
        /// The outer key is a tag name and the inner key is a single AlarmFields value, so a tag
        /// holds at most one config object per field. A second config for the same tag and field is
        /// folded into the existing one through addItemConfig.
        /// </summary>
        private Dictionary<string, Dictionary<AlarmFields, AlarmSyviTixem>> receivingMatrixAlarm;
        /// <summary>
        /// Null until CheckTable, WriteEventItemOnDatabase or a getAlarmDataFromDB overload runs.
        /// Each of them swaps in a new manager when the stored one's connection string differs from
        /// the one it needs.
        /// </summary>
        private DatabaseManager dbAlarmManager;
        /// <summary>
        /// Uses the default ordinal comparer, so AddAlarmNotification and SendNotification both
        /// upper-case the tag name to reach the same key.
        /// </summary>
        private Dictionary<string, List<AlarmNotificationItem>> dictionaryNofitication;

        public AlarmManager()
        {
            // The case-insensitive comparer lets lookups that call ToUpper() and lookups that
            // don't both reach the same entry.
            receivingMatrixAlarm = new Dictionary<string, Dictionary<AlarmFields, AlarmSyviTixem>>(StringComparer.InvariantCultureIgnoreCase);
            dictionaryNofitication = new Dictionary<string, List<AlarmNotificationItem>>();
        }

        /// <summary>
        /// Gives &lt;project&gt;/Alarms/&lt;tagName&gt;.ALR, with no date and no upper-casing,
        /// unlike the daily names built by AssembleFilename.
        /// </summary>
        public static string ProprietaryFilePath(string tagName)
        {
            var path = Paths.AppendProjectPath("Alarms");
            var fileName = $"{tagName}.ALR";
            return Path.Combine(path, fileName);
        }

        /// <summary>
        /// Builds "&lt;name&gt;_&lt;yyyyMMdd&gt;.ALR" from the date part of the given time, so the
        /// time of day has no effect on the name. On a failure it logs and returns an empty name.
        /// </summary>
        private string AssembleFilename(string tagName, DateTime today)
        {
            string fileName;
            try
            {
                // Only Windows upper-cases, so a group "boiler" becomes "BOILER_yyyyMMdd.ALR"
                // there. On other platforms the casing is kept, and a writer and a reader must
                // pass the same casing to reach one file.
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    tagName = tagName.ToUpper();
                }
                fileName = $"{tagName}_{today:yyyyMMdd}.ALR";
            }
            catch (Exception e)
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, "alarmmanager AssembleFilename", e);
                fileName = "";
            }
            return fileName;
        }


        /// <summary>
        /// Registers one map entry per flag set in item.Fields. A null item or an empty tag is
        /// ignored.
        /// </summary>
        public void AddAlarmItem(AlarmItem item)
        {
            if (item == null)
                return;

            string itemTagName = item.Tag;
            if (string.IsNullOrEmpty(itemTagName))
                return;

            // Tags are stored with ", " collapsed to ",", the same normalisation that
            // onAlarmEventAsync and AddAlarmNotification apply before their lookups.
            if (itemTagName.Contains(", ")) itemTagName = itemTagName.Replace(", ", ",");

            
            AlarmFields alarmFields = item.Fields;

            // A combined flags value prints as names joined by ", ". Splitting on ',' and trimming
            // yields each flag name, so Fields set to two flags X and Y gives two entries, X and
            // Y. A value with no name prints as digits, which Enum.Parse also accepts.
            String[] alarmFieldsList = alarmFields.ToString().Split(',');
            foreach (string alarmFieldsString in alarmFieldsList)
            {
                AlarmFields field = (AlarmFields)Enum.Parse(typeof(AlarmFields), alarmFieldsString.Trim());
                MonitoringItemAlarm(item, itemTagName, field);
            }
        }
        /// <summary>
        /// Creates the name of the DataBase's table
        /// </summary>
        public string GetItemTableName(AlarmItem item)
        {
            // Example: group "Plant/Area/Tank" gives header "Plant_Area_" and last segment "Tank",
            // so the result is "alr_Plant_Area_Tank_<suffix>". A group with no separator gives
            // "alr_Tank_<suffix>". dbAlarmManager must already be set, as CheckTable does just
            // before calling this.
            string itemGroup = item.Group.Replace("/", Path.DirectorySeparatorChar.ToString());
            
            var aux = "alr_";
            var header = itemGroup.Contains(Path.DirectorySeparatorChar)
                ? $"{itemGroup.Substring(0, itemGroup.LastIndexOf(Path.DirectorySeparatorChar)).Replace(Path.DirectorySeparatorChar, '_')}_"
                : "";
            // The underscore and connection suffix are left off when the shared manager has an
            // empty connection string.
            var auxSuffix =
                string.IsNullOrEmpty(dbAlarmManager.DatabaseConnection)
                    ? ""
                    : $"_{DatabaseManager.GetSuffixDatabaseConnection(dbAlarmManager.DatabaseConnection)}";
            string suffixDatabaseConnection = auxSuffix;

            // This reads itemGroup, so '/' separators are already turned into the platform
            // separator here.
            var nameConverted = itemGroup.Substring(itemGroup.LastIndexOf(Path.DirectorySeparatorChar) + 1);

            return aux + header + nameConverted + suffixDatabaseConnection;
        }

        /// <summary>
        /// Returns false for a null item, an empty connection or a failed connect. Otherwise it
        /// returns true if the table exists, or the result of creating it with the column layout
        /// from EventDataBaseItemsModelList.
        /// </summary>
        public bool CheckTable(AlarmItem item)
        {
            if (item == null)
                return false;

            if (string.IsNullOrEmpty(item.DatabaseConnection))
                return false;

            // The shared field is read once into a local, so the checks below all use one manager
            // even if another thread replaces the field.
            var manager = dbAlarmManager;
            if (manager == null || manager.DatabaseConnection != item.DatabaseConnection)
                dbAlarmManager = manager = new DatabaseManager(item.DatabaseConnection);

            if (!manager.TryConnect(10))
                return false;

            // GetItemTableName reads the shared field, which the lines above have just pointed at
            // this item's connection.
            string name = GetItemTableName(item);

            if (manager.CheckTableExists(name))
                return true;

            var dataBaseItems = EventDataBaseItemsModelList();
            return manager.CreateTable(name, dataBaseItems);
        }


        /// <summary>
        /// Three cases, all under the map's lock. A new tag gets a fresh inner dictionary holding
        /// this field. A known tag without this field gets the field added. A known tag and field
        /// gets the item merged into the existing config.
        /// </summary>
        private void MonitoringItemAlarm(AlarmItem e, string tagName, AlarmFields type)
        {
            Dictionary<AlarmFields, AlarmSyviTixem> dic;
            AlarmSyviTixem alarm;

            lock (receivingMatrixAlarm)
            {
                if (!receivingMatrixAlarm.TryGetValue(tagName, out dic))
                {
                    dic = new Dictionary<AlarmFields, AlarmSyviTixem>() { [type] = new AlarmSyviTixem(e, type) };
                    receivingMatrixAlarm.Add(tagName, dic);
                }
                else if (!dic.TryGetValue(type, out alarm))
                    dic.Add(type, new AlarmSyviTixem(e, type));
                else alarm.addItemConfig(e);
            }
        }

        /// <summary>
        /// Removes every field registered for the item's tag, not just the item's own fields.
        /// </summary>
        public void RemoveAlarmItem(AlarmItem item)
        {
            if (item == null)
                return;
            var itemTagName = item.Tag;

            if (string.IsNullOrEmpty(itemTagName))
                return;

            RemoveMonitoredTag(itemTagName);
        }

        /// <summary>
        /// Does nothing for an empty tag or one that isn't in the map.
        /// </summary>
        public void RemoveMonitoredTag(string tagName)
        {
            if (receivingMatrixAlarm == null || string.IsNullOrEmpty(tagName))
                return;
            if (receivingMatrixAlarm.ContainsKey(tagName))
                lock (receivingMatrixAlarm)
                    receivingMatrixAlarm.Remove(tagName);
        }

        /// <summary>
        /// The comparer makes the match case-insensitive. Unlike the getters below, the name is not
        /// passed through ConvertPropertyPath.
        /// </summary>
        public bool IsTagMonitored(string sTag)
        {
            return receivingMatrixAlarm.ContainsKey(sTag);
        }

        /// <summary>
        /// Returns the config's Group for the tag and field, or "" when either is unknown.
        /// getAlarmDataFromDB builds its table name from this value.
        /// </summary>
        public string GetTagAlarmDocument(string sTag, AlarmFields type)
        {
            string itemGroup = "";
            AlarmSyviTixem item;

            if (receivingMatrixAlarm.TryGetValue(ConvertPropertyPath(sTag), out Dictionary<AlarmFields, AlarmSyviTixem> dic))
            {
                if (dic.TryGetValue(type, out item)) itemGroup = item.Group;
            }
            else return "";
            return itemGroup;
        }

        /// <summary>
        /// Scans every group in order and returns the key of the first group whose list contains
        /// the tag, compared case-insensitively. It returns "" when nothing matches or the tag is
        /// empty. A null map is replaced by the full set from TagsGroupUtil.
        /// </summary>
        public string GetTagGroup(string tagName, Dictionary<string, List<string>> tagsGroup)
        {
            string group = "";

            if (!string.IsNullOrEmpty(tagName))
            {
                if (tagsGroup == null)
                    tagsGroup = TagsGroupUtil.GetAllTagsGroup(false);
                foreach (var item in tagsGroup)
                {
                    foreach (var element in item.Value)
                    {
                        if (element.Equals(tagName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            group = item.Key;
                            // This break only leaves the inner loop; the check after it ends the
                            // outer one once a group is found.
                            break;
                        }
                    }
                    if (!string.IsNullOrEmpty(group))
                        break;
                }
            }

            return group;
        }
        
        /// <summary>
        /// Returns -1 when the tag or field isn't monitored. Otherwise it returns the config's
        /// AlarmType, where 0 sends events to disk and any other value sends them to the database
        /// in onAlarmEventAsync.
        /// </summary>
        public int GetTagSaveType(string sTag, AlarmFields type)
        {
            int alarmType = -1;
            if (receivingMatrixAlarm.TryGetValue(ConvertPropertyPath(sTag), out Dictionary<AlarmFields, AlarmSyviTixem> dic))
            {
                if (dic.TryGetValue(type, out AlarmSyviTixem item))
                    alarmType = item.AlarmType;
            }
            return alarmType;
        }

        /// <summary>
        /// The connection comes from the tag's config when one exists with a non-empty connection.
        /// Otherwise it falls back to the alarm document found by the raw, unconverted tag name,
        /// and to "" when there is none.
        /// </summary>
        public string GetTagDatabaseConnection(string sTag, AlarmFields type)
        {
            string itemDatabaseConnection = "";
            string tag = ConvertPropertyPath(sTag);
            if (receivingMatrixAlarm.TryGetValue(tag, out Dictionary<AlarmFields, AlarmSyviTixem> dic) && dic.TryGetValue(type, out AlarmSyviTixem item))
                itemDatabaseConnection = item.DatabaseConnection; //Use this info on FullAlarms
            if (string.IsNullOrEmpty(itemDatabaseConnection))
            {
                var alarmDocument = AlarmsUtil.GetAlarmDocumentByTagName(sTag);
                if (alarmDocument != null)
                    itemDatabaseConnection = alarmDocument.DatabaseConnection; //Simple alarms use this info
            }

            return itemDatabaseConnection;
        }

        /// <summary>
        /// Returns the integer value of each field key registered for the tag. The list is empty
        /// for a blank tag or an unknown one.
        /// </summary>
        public List<int> GetTagMonitoredFields(string sTag)
        {
            List<int> result = new List<int>();
            if (receivingMatrixAlarm == null || string.IsNullOrWhiteSpace(sTag))
                return result;
            string tag = ConvertPropertyPath(sTag);
            if (receivingMatrixAlarm.TryGetValue(tag, out Dictionary<AlarmFields, AlarmSyviTixem> dic) && dic != null)
            {
                foreach (var item in dic.Keys)
                    result.Add((int)item);
            }
            return result;
        }

        /// <summary>
        /// Removes every space and then one leading '#' or '@'. For example, "#Tank 1" becomes
        /// "Tank1", and null becomes "".
        /// </summary>
        private string ConvertPropertyPath(string e)
        {
            if (e == null)
                return string.Empty;

            if (e.Contains(" "))
                e = e.Replace(" ", "");

            //trim tags that has # as escape char
            if (e.StartsWith('#'.ToString()) || e.StartsWith('@'.ToString()))
                e = e.Substring(1);

            return e;
        }

        /// <summary>
        /// A name containing '/' is reduced to its second segment, so "Group/Tag" becomes "Tag".
        /// The int type is cast straight to AlarmFields. The tag's first config, in dictionary
        /// order, is cloned as the template for any new entry.
        /// </summary>
        public void UpdateTagsAlarmEnabledChanged(string tagName, int type, bool enable)
        {
            if (!string.IsNullOrEmpty(tagName))
            {
                if (tagName.Contains("/"))
                    tagName = tagName.Split('/')[1];
                if (receivingMatrixAlarm.TryGetValue(tagName.ToUpper(), out Dictionary<AlarmFields, AlarmSyviTixem> dic))
                {
                    var alarmField = (AlarmFields)type;
                    var alarm = dic.First();
                    // If Clone doesn't produce an AlarmItem, the method returns and leaves the map
                    // as it was.
                    var alarmItem = alarm.Value.Clone() as AlarmItem;
                    if (alarmItem == null)
                        return;

                    if (!enable)
                    {
                        if (dic.ContainsKey(alarmField))
                        {
                            // Only the removal itself runs under the map's lock.
                            lock (receivingMatrixAlarm)
                                dic.Remove(alarmField);

                            // When the last field is removed, an entry with Fields = 0 is added
                            // back under the zero field, which no event matches, so the tag stays
                            // monitored.
                            if (dic.Count == 0)
                            {
                                alarmItem.Fields = 0;
                                MonitoringItemAlarm(alarmItem, tagName, 0);
                            }
                        }

                        return;
                    }

                    // Enabling registers the clone under the new field. If that field already has
                    // a config, MonitoringItemAlarm merges the clone into it instead of adding a
                    // second one.
                    alarmItem.Fields = alarmField;

                    MonitoringItemAlarm(alarmItem, tagName, alarmField);
                }
            }
        }


        /// <summary>
        /// For every alarm in the named document whose tag is monitored, every field config of that
        /// tag gets the new connection and save type. A missing document changes nothing.
        /// </summary>
        public void AlarmConfigChanged(string docName, int alarmType, string connItem)
        {
            var document = AlarmsUtil.GetAlarmDocument(docName);
            if (document == null)
                return;
            foreach (var alarm in document.Alarms)
            {
                if (!this.receivingMatrixAlarm.TryGetValue(alarm.Tag.ToUpper(), out var dict))
                    continue;

                foreach (var i in dict)
                {
                    i.Value.DatabaseConnection = connItem;
                    i.Value.AlarmType = alarmType;
                }
            }
        }
        
        /// <summary>
        /// Events in the ActiveAck state, and events with no tag, are neither stored nor notified.
        /// The work is handed to onAlarmEventAsync, which returns to this caller without waiting
        /// for the writes.
        /// </summary>
        public void onAlarmEvent(IAlarm item, AlarmFields type)
        {
            if (item == null)
                return;

            if (item.AlarmStateEnum == EnumAlarmState.ActiveAck)
                return;

            if (string.IsNullOrWhiteSpace(item.TagName))
                return;

            onAlarmEventAsync(item, type);
        }

        /// <summary>
        /// The same filters are checked again inside the task, because this method is public and
        /// can be reached without going through onAlarmEvent.
        /// </summary>
        public async void onAlarmEventAsync(IAlarm item, AlarmFields type)
        {
            await Task.Run(() =>
            {
                if (item == null || item.AlarmStateEnum == EnumAlarmState.ActiveAck || string.IsNullOrWhiteSpace(item.TagName))
                    return;

                string tagName = item.TagName;
                if (tagName.Contains(", ")) tagName = tagName.Replace(", ", ",");

                // Locking on the alarm serialises concurrent events for the same alarm object
                // only. The tag's configs are copied under the map's lock, which every change of
                // the map takes too.
                lock (item)
                {
                    // The snapshot is only a copy of the pairs. Each value is still the shared
                    // config object, so changes made through it, such as TagDescription, stick in
                    // the map.
                    KeyValuePair<AlarmFields, AlarmSyviTixem>[] dic = null;
                    lock (receivingMatrixAlarm)
                    {
                        if (receivingMatrixAlarm.TryGetValue(tagName.ToUpper(), out Dictionary<AlarmFields, AlarmSyviTixem> fields))
                            dic = fields.ToArray();
                    }

                    if (dic != null)
                    {
                        foreach (var entry in dic)
                        {
                            // The description is copied onto every config of the tag, including
                            // fields that the check below then skips.
                            entry.Value.TagDescription = item.TagDescription;
                            if (!AlarmUtils.IsChecked(entry.Key, type))
                                continue;

                            // Save type 0 appends a line to the group's daily file. Any other
                            // value inserts a row through the database path.
                            if (entry.Value.AlarmType == 0)
                                WriteAlarmItemOnDisk(item, entry.Value);
                            else
                                WriteEventItemOnDatabase(item, entry.Value);
                        }
                    }
                }

                // Runs after the writes and outside the alarm lock. It depends only on the
                // notification list, so a tag with no stored config can still notify.
                SendNotification(tagName, item, type);
            });
        }


        /// <summary>
        /// Appends each item to the daily file named from its own OrderTime, under the dictionary
        /// key as group.
        /// </summary>
        public void WriteDiscrepantItems(Dictionary<string, AlarmEngItem[]> items)
        {
            // A null or empty dictionary writes nothing. Each item opens and closes its file on
            // its own, under that file's mutex.
            if (items != null && items.Count > 0)
            {
                Mutex mutex;

                foreach (KeyValuePair<string, AlarmEngItem[]> entry in items)
                {
                    foreach (AlarmEngItem item in entry.Value)
                    {
                        DateTime today = item.OrderTime;
                        string fileName = AssembleFilename(entry.Key, today);
                        var fileDir = Path.Combine(Paths.AlarmsPath, fileName);

                        bool createdNew;
                        // Replacing separators turns the path into a usable system-wide mutex
                        // name, and every reader and writer of that file derives the same name.
                        // When createdNew is true, the constructor already grants ownership.
                        // Otherwise ownership isn't granted and WaitOne acquires it.
                        mutex = new Mutex(true, fileDir.Replace(Path.DirectorySeparatorChar.ToString(), "_"), out createdNew);
                        if (!createdNew)
                            mutex.WaitOne();
                        try
                        {
                            // The file is opened under the mutex for each item and closed before
                            // the mutex is released.
                            using (StreamWriter sw = new StreamWriter(new FileStream(fileDir, FileMode.Append, FileAccess.Write)))
                                sw.WriteLine(item.Serialize());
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
            }
        }

        /// <summary>
        /// Each call appends one serialized event to the daily file of its config's group, for the
        /// day the alarm started rather than the day it is written. Errors are logged and not
        /// rethrown.
        /// </summary>
        public void WriteAlarmItemOnDisk(IAlarm alarm, AlarmSyviTixem confItem)
        {
            // A redundant standby server skips the write, and nothing is queued in its place.
            if (ProjectSettingsHandler.IsAppRedundant && RedundancyHelper.ServerStatus == RedundancyHelper.StatusOfServer.StandBy) //Secondary servers does not store alarm events
            {
                return;
            }

            AlarmEngItem item = null;
            FileStream fileStream = null;
            Mutex mutex = null;
            StreamWriter sw = null; ;

            try
            {
                string fileName = AssembleFilename(confItem.Group, alarm.StartTimeDate);
                string fileDir = $"{Paths.AppendProjectPath("Alarms")}{Path.DirectorySeparatorChar}{fileName}";

                bool createdNew;
                mutex = new Mutex(true, fileDir.Replace(Path.DirectorySeparatorChar.ToString(), "_"), out createdNew);
                if (!createdNew)
                    mutex.WaitOne();
                // AlarmEngItem is built after the mutex is held and disposed in the finally block
                // whether the write succeeds or not.
                item = new AlarmEngItem(alarm);

                fileStream = new FileStream(fileDir, FileMode.Append, FileAccess.Write);
                sw = new StreamWriter(fileStream);
                sw.WriteLine(item.Serialize());
                RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, Kernel.Messages.RuntimeSource.System, 
                    string.Format(StringTable.AlarmManager_DebugLog_Disk, alarm.TagName, alarm.AlarmType));
            }
            catch (Exception e)
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, "WriteAlarmItemOnDisk -- ", e);
            }
            finally
            {
                if (item != null)
                    item.Dispose();

                // Closing the writer flushes the buffered line and also closes the file stream
                // beneath it. The fileStream close below then covers the case where the writer was
                // never created.
                if (sw != null && sw.BaseStream.CanWrite)
                {
                    sw.Close();
                    sw = null;
                }

                if (fileStream != null)
                {
                    fileStream.Close();
                    fileStream.Dispose();
                    fileStream = null;
                }

                // The mutex is released last, after the file is closed, so the next holder sees
                // the complete line.
                if (mutex != null)
                {
                    mutex.ReleaseMutex();
                    mutex = null;
                }
            }
        }

        /// <summary>
        /// The empty-valued column layout used by CheckTable to create a table, with 13 columns.
        /// Its names and order must match the row built in EventDataBaseItems.
        /// </summary>
        private List<DataBaseItems> EventDataBaseItemsModelList()
        {
            return new List<DataBaseItems>()
            {
                new DataBaseItems("tagName", "", "VARCHAR", DbType.String, false, false),
                new DataBaseItems("alarmState", "", "INTEGER", DbType.Int32, false, false),
                new DataBaseItems("lastAlarmState", "", "INTEGER", DbType.Int32, false, false),
                new DataBaseItems("type", "", "VARCHAR", DbType.String, false, false),
                new DataBaseItems("priorityInt", "", "INTEGER", DbType.Int32, false, false),
                new DataBaseItems("messageString", "", "VARCHAR", DbType.String, false, false),
                new DataBaseItems("groupString", "", "VARCHAR", DbType.String, false, false),
                new DataBaseItems("ts", "", "DECIMAL", DbType.Decimal, false, false),
                new DataBaseItems("ackTimeDate", "", "DECIMAL", DbType.Decimal, false, false),
                new DataBaseItems("returnTimeDate", "", "DECIMAL", DbType.Decimal, false, false),
                new DataBaseItems("tagDescription", "", "VARCHAR", DbType.String, false, false),
                new DataBaseItems("tagValue", "", "VARCHAR", DbType.String, false, false),
                new DataBaseItems("commentary", "", "VARCHAR", DbType.String, false, false)
            };
        }

        /// <summary>
        /// Builds one row per event in the same column order as the layout above. Null TagValue and
        /// Commentary are stored as "".
        /// </summary>
        private List<DataBaseItems> EventDataBaseItems(IAlarm e)
        {
            var dataBaseItems = new List<DataBaseItems>()
            {
                new DataBaseItems("tagName", e.TagName, "VARCHAR", DbType.String, false, false),
                new DataBaseItems("alarmState", (int)e.AlarmStateEnum, "INTEGER", DbType.Int32, false, false),
                new DataBaseItems("lastAlarmState", (int) e.LastAlarmStateEnum, "INTEGER", DbType.Int32, false, false),
                new DataBaseItems("type", e.Type, "VARCHAR", DbType.String, false, false),
                new DataBaseItems("priorityInt", e.PriorityInt, "INTEGER", DbType.Int32, false, false),
                new DataBaseItems("messageString", e.MessageString, "VARCHAR", DbType.String, false, false),
                new DataBaseItems("groupString", e.GroupString, "VARCHAR", DbType.String, false, false)
            };

            // Times are stored as UTC ticks in DECIMAL columns. A missing acknowledge or return
            // time is stored as 0.
            dataBaseItems.Add(new DataBaseItems($"ts", e.StartTimeDate.ToUniversalTime().Ticks, "DECIMAL", DbType.Decimal, false, false));
            dataBaseItems.Add(new DataBaseItems($"ackTimeDate", e.AckTimeDate.HasValue ? e.AckTimeDate.Value.ToUniversalTime().Ticks : 0, "DECIMAL", DbType.Decimal, false, false));
            dataBaseItems.Add(new DataBaseItems($"returnTimeDate", e.ReturnTimeDate.HasValue ? e.ReturnTimeDate.Value.ToUniversalTime().Ticks : 0, "DECIMAL", DbType.Decimal, false, false));
            dataBaseItems.Add(new DataBaseItems("tagDescription", e.TagDescription, "VARCHAR", DbType.String, false, false));
            dataBaseItems.Add(new DataBaseItems("tagValue", e.TagValue ?? "", "VARCHAR", DbType.String, false, false));
            dataBaseItems.Add(new DataBaseItems("commentary", e.Commentary ?? "", "VARCHAR", DbType.String, false, false));

            return dataBaseItems;
        }

        /// <summary>
        /// Exposes whichever manager the last database call left in place, or null before any such
        /// call.
        /// </summary>
        public DatabaseManager DatabaseManager { get => dbAlarmManager; }

        /// <summary>
        /// Skips the insert on a redundant server that is unavailable, standby or switching, which
        /// is stricter than the disk writer's standby-only check. Errors are logged and not
        /// rethrown.
        /// </summary>
        private void WriteEventItemOnDatabase(IAlarm e, AlarmSyviTixem o)
        {
            if (ProjectSettingsHandler.IsAppRedundant)
                if (RedundancyHelper.ServerStatus == RedundancyHelper.StatusOfServer.NotAvailable
                    || RedundancyHelper.ServerStatus == RedundancyHelper.StatusOfServer.StandBy
                    || RedundancyHelper.ServerStatus == RedundancyHelper.StatusOfServer.Switching)
                    return;

            Mutex mutex = null;
            try
            {
                bool result = false;
                string fileName = AssembleFilename(o.Group, e.StartTimeDate);
                string line = $"{Paths.AppendProjectPath("Alarms")}{Path.DirectorySeparatorChar}{fileName}";
                // Takes the same mutex as the daily file for this group and day, so a database
                // insert and file access for that group and day never overlap.
                mutex = new Mutex(true, line.Replace(Path.DirectorySeparatorChar.ToString(), "_"), out bool createdNew);
                if (!createdNew)
                    mutex.WaitOne();

                // An empty connection is logged by tag name and nothing is saved; the finally
                // block still releases the mutex.
                if (string.IsNullOrEmpty(o.DatabaseConnection))
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, string.Format(StringTable.Alarm_NoDatabaseItem, e.TagName));
                    return;
                }

                // The shared manager is read once, so another thread replacing it cannot redirect
                // this write; it is replaced only when the connection differs.
                var manager = dbAlarmManager;
                if (manager == null || manager.DatabaseConnection != o.DatabaseConnection)
                    dbAlarmManager = manager = new DatabaseManager(o.DatabaseConnection);

                var dataBaseItems = EventDataBaseItems(e);
                List<List<DataBaseItems>> itensModelList = new List<List<DataBaseItems>>() { dataBaseItems };

                // Uses the same prefix and last segment as GetItemTableName, so "Plant/Tank"
                // passes "alr_Plant_" as the prefix and "Tank" as the name. No connection suffix
                // is appended at this point.
                string itemGroup = o.Group.Replace("/", Path.DirectorySeparatorChar.ToString());
                var aux = "alr_";
                var header = itemGroup.Contains(Path.DirectorySeparatorChar)
                ? $"{itemGroup.Substring(0, itemGroup.LastIndexOf(Path.DirectorySeparatorChar)).Replace(Path.DirectorySeparatorChar, '_')}_"
                : "";

                var nameConverted = itemGroup.Substring(itemGroup.LastIndexOf(Path.DirectorySeparatorChar) + 1);

                result = manager.SaveItem(nameConverted, itensModelList, aux + header, o.DatabaseConnection, false, true);

                // On failure the log shows the manager's own connection error, or a generic
                // database error text when that is empty.
                if (!result)
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, 
                        string.Format(StringTable.AlarmManager_DebugLog_Database_Error, e.TagName, e.AlarmType, string.IsNullOrEmpty(manager.ConnectionError) ? StringTable.Database_Connection_Error : manager.ConnectionError));
                else RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, Kernel.Messages.RuntimeSource.System, 
                    string.Format(StringTable.AlarmManager_DebugLog_Database, e.TagName, e.AlarmType));
            }
            catch (Exception ex)
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, "WriteEventItemOnDatabase -- ", ex);
            }
            finally
            {
                if (mutex != null)
                    mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Returns matching events from one group's daily file. The items dictionary maps
        /// upper-cased tag names to the fields wanted. An empty map or a missing file gives an
        /// empty list without opening anything, and read errors are logged with the items found so
        /// far returned.
        /// </summary>
        public System.Collections.Generic.IList<AlarmHistItem> getAlarmDataFromFile(string tagGroup, Dictionary<string, List<AlarmFields>> items, DateTime day,
            AlarmHistFilter alarmHistFilter)
        {
            List<AlarmHistItem> resultItens = new List<AlarmHistItem>();
            if (items.Count > 0)
            {
                var aux = Paths.AppendProjectPath("Alarms");
                var file = AssembleFilename(tagGroup, day);
                var searchFileDir = aux + Path.DirectorySeparatorChar + file;
                if (File.Exists(searchFileDir))
                {
                    Mutex mutex = null;
                    FileStream fs = null;
                    StreamReader r = null;
                    AlarmEngItem item;
                    try
                    {
                        bool createdNew;
                        // The mutex name is derived from the file path exactly as the writers
                        // derive theirs, so a read never sees a line still being appended by them.
                        mutex = new Mutex(true, searchFileDir.Replace(Path.DirectorySeparatorChar.ToString(), "_"), out createdNew);
                        if (!createdNew)
                            mutex.WaitOne();

                        fs = new FileStream(searchFileDir, FileMode.Open, FileAccess.Read, FileShare.Read);
                        r = new StreamReader(fs);

                        while (!r.EndOfStream)
                        {
                            var wholeFile = r.ReadLine();
                            item = AlarmEngItem.Deserialize(wholeFile);
                            // A line is kept only if it deserialises, has a tag present in items
                            // and has an AlarmType listed for that tag.
                            if (item != null && !string.IsNullOrEmpty(item.TagName) && items.TryGetValue(item.TagName.ToUpper(), out List<AlarmFields> listAlarmFields) && listAlarmFields.Contains(item.AlarmType))
                            {
                                // With a "Priority" filter, an item survives only if some entry
                                // parses as an int equal to its PriorityInt. For example, entries
                                // {"2", null, "x"} keep priority 2 and drop priority 3.
                                if ((alarmHistFilter != null) && (alarmHistFilter.Filters.TryGetValue("Priority", out List<object> priorities)))
                                {
                                    if (priorities.FirstOrDefault(p =>
                                    {
                                        if (p == null)
                                            return false;
                                        if (int.TryParse(p.ToString(), out int priority))
                                            return priority == item.PriorityInt;
                                        return false;
                                    }) == null)
                                        continue;
                                }

                                resultItens.Add(item);
                            }

                        }
                    }
                    catch (Exception e)
                    {
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, "getAlarmDataFromFile -- ", e);
                    }
                    finally
                    {
                        // Closing the reader also closes the file stream, so the CanRead check on
                        // fs then skips a second close.
                        if (r != null && r.BaseStream.CanRead)
                        {
                            r.Close();
                            r = null;
                        }

                        if (fs != null && fs.CanRead)
                        {
                            fs.Close();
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
            return resultItens;
        }

        /// <summary>
        /// Reads one day's rows for one tag and field. The connection and the group come from the
        /// tag's config, and the range runs from day to 1 second before day+1. With "Plant/Tank"
        /// and suffix S the table is "alr_Plant_Tank_S", and an unknown tag gives group "".
        /// </summary>
        public IList<AlarmHistItem> getAlarmDataFromDB(string tagName, DateTime day, AlarmFields field)
        {
            // Only one leading marker is stripped; spaces are kept, although the lookups below
            // also pass the name through ConvertPropertyPath.
            if (tagName.StartsWith('@') || tagName.StartsWith('#'))
                tagName = tagName.Substring(1);

            var itemDatabaseConnection = GetTagDatabaseConnection(tagName, field);
            var itemAlarmDocument = GetTagAlarmDocument(tagName, field);

            if (dbAlarmManager == null || dbAlarmManager.DatabaseConnection != itemDatabaseConnection)
                dbAlarmManager = new DatabaseManager(itemDatabaseConnection);

            string tableName = ("alr_" + itemAlarmDocument.Replace("/", Path.DirectorySeparatorChar.ToString()).Replace(Path.DirectorySeparatorChar.ToString(), "_") + "_" + dbAlarmManager.GetSuffix(itemDatabaseConnection));
            return dbAlarmManager.GetAlarmItems(tableName, day, day.AddDays(1).AddSeconds(-1));
        }

        /// <summary>
        /// Merges every "*.ALR_redundancy" file in the alarms folder into its daily file and then
        /// deletes it. A file that fails is logged and left in place for a later run.
        /// HasALRFileToProcess is cleared only when no such file remains afterwards.
        /// </summary>
        public void ProcessAlarmHistoryRedundancyFileMerge()
        {
            string[] dirs = Directory.GetFiles(Paths.AlarmsPath);

            for (int i = 0; i < dirs.Length; i++)
            {
                string s = dirs[i];
                Mutex mutex = null;
                try
                {
                    if (s.EndsWith(".ALR_redundancy"))
                    {
                        StreamReader alarmRedundancyFile = null;
                        string line;
                        List<AlarmEngItem> lineFileredundancy;
                        List<AlarmEngItem> lineFileActual;

                        // 1. Open and read livesource file
                        alarmRedundancyFile = new StreamReader(s);
                        lineFileredundancy = new List<AlarmEngItem>();
                        lineFileActual = new List<AlarmEngItem>();
                        while ((line = alarmRedundancyFile.ReadLine()) != null)
                        {
                            lineFileredundancy.Add(AlarmEngItem.Deserialize(line));
                        }
                        alarmRedundancyFile.Close();

                        // Cutting at the last '_' drops the "_redundancy" part, so
                        // "GROUP_yyyyMMdd.ALR_redundancy" targets "GROUP_yyyyMMdd.ALR".
                        String backupFileName = s.Substring(0, s.LastIndexOf("_"));

                        // The target is named the same way as every daily-file mutex, so the merge
                        // excludes writers and readers of that file while it reads and rewrites
                        // it.
                        mutex = new Mutex(true, backupFileName.Replace(Path.DirectorySeparatorChar.ToString(), "_"), out bool createdNew);
                        if (!createdNew)
                            mutex.WaitOne();

                        // 3. Open and read backup file
                        if (!File.Exists(backupFileName))
                        {
                            File.Create(backupFileName).Dispose();
                        }
                        StreamReader alarmCurrentFile = new StreamReader(backupFileName);

                        while ((line = alarmCurrentFile.ReadLine()) != null)
                        {
                            lineFileActual.Add(AlarmEngItem.Deserialize(line));
                        }
                        alarmCurrentFile.Close();

                        // 4. Merge both dataset
                        List<AlarmEngItem> mergedList =
                            lineFileActual.Union(lineFileredundancy).ToList<AlarmEngItem>();
                        mergedList = mergedList.OrderBy(st => st.StartTimeDate.Ticks).ToList();
                        // The target is rewritten in full, not appended, so it ends up holding
                        // only the merged, sorted events.
                        StreamWriter writer = new StreamWriter(backupFileName);
                        foreach (AlarmEngItem entry in mergedList)
                        {
                            writer.WriteLine(entry.Serialize());
                        }
                        writer.Close();

                        File.Delete(s);
                    }
                }
                catch (Exception e)
                {
                    RuntimeLogger.Log(
                        LogLevel.MessageSeverity.Error,
                        RuntimeSource.System,
                        "Merging alarm history redundancy files -- ",
                        e);
                }
                finally
                {
                    if (mutex != null)
                        mutex.ReleaseMutex();
                }
            }

            String remaining = Array.Find(Directory.GetFiles(Paths.AlarmsPath), delegate(string p) { return p.EndsWith(".ALR_redundancy"); });
            if (string.IsNullOrEmpty(remaining))
                RedundancyHelper.HasALRFileToProcess = false;
        }

        /// <summary>
        /// Only the first tuple picks the tag whose connection is used; an empty list leaves tag ""
        /// and field 0. The table name is built from the group argument, with both '/' and '\'
        /// turned into '_', so "Plant/Tank" with suffix S gives "alr_Plant_Tank_S".
        /// </summary>
        public IList<AlarmHistItem> getAlarmDataFromDB(string group, List<Tuple<string, AlarmFields>> itemsName, DateTime start, DateTime end, AlarmHistFilter alarmHistFilter)
        {
            string tagName = "";
            AlarmFields typeField = 0;
            foreach (var itemName in itemsName)
            {
                tagName = itemName.Item1;
                typeField = itemName.Item2;
                break;
            }

            if (tagName.StartsWith('@') || tagName.StartsWith('#'))
                tagName = tagName.Substring(1);
            var itemDatabaseConnection = GetTagDatabaseConnection(tagName, typeField);

            var manager = dbAlarmManager;
            if (manager == null || manager.DatabaseConnection != itemDatabaseConnection)
                dbAlarmManager = manager = new DatabaseManager(itemDatabaseConnection);

            string tableName = ("alr_" + group.Replace("/", "\\").Replace("\\", "_") + "_" + manager.GetSuffix(itemDatabaseConnection));
            return manager.GetAlarmItems(tableName, itemsName, start, end, alarmHistFilter);
        }
        
        /// <summary>
        /// Appends without checking for duplicates, so adding the same item twice makes
        /// SendNotification process it twice. An empty tag is ignored.
        /// </summary>
        public void AddAlarmNotification(string tagName, AlarmNotificationItem item)
        {
            if (string.IsNullOrEmpty(tagName))
                return;

            if (tagName.Contains(", ")) tagName = tagName.Replace(", ", ",");

            if (!dictionaryNofitication.TryGetValue(tagName.ToUpper(), out List<AlarmNotificationItem> list))
            {
                list = new List<AlarmNotificationItem>();
                dictionaryNofitication.Add(tagName.ToUpper(), list);
            }
            list.Add(item);
        }
        /// <summary>
        /// Acts only on ActiveUnack events. It walks each enabled notification configured for field
        /// p, and each target in it. Subject and body are filled through ParseMessage with the tag,
        /// the field name, the tag value and the alarm message.
        /// </summary>
        private void SendNotification(string e, IAlarm o, AlarmFields p)
        {
            if (o.AlarmStateEnum != EnumAlarmState.ActiveUnack)
                return;
            if (dictionaryNofitication.TryGetValue(e.ToUpper(), out List<AlarmNotificationItem> itemList))
            {
                foreach (var notificationItem in itemList)
                {
                    if (!notificationItem.IsNotificationEnabled())
                        continue;

                    if (!notificationItem.HasConfigured(p))
                        continue;

                    foreach (NotificationItem nItem in notificationItem.NotificationItems)
                    {
                        // Type 0 sends email. The sender is always the first configured email's
                        // alias, and the recipient is the setting whose alias equals the target's.
                        // No matching alias, or no email settings at all, means nothing is sent.
                        if (nItem.NotificationType == 0)
                        {
                            List<EmailSetting> emails = ProjectSettingsHandler.Emails;
                            if (emails.Count > 0)
                            {
                                string emailFromAlias = emails[0].Alias;
                                EmailSetting emailSetting = emails.FirstOrDefault(m => m.Alias == nItem.Alias);

                                if (emailSetting != null)
                                {
                                    string message = notificationItem.ParseMessage(notificationItem.Body, e, p.ToString(), o.TagValue, o.MessageString);
                                    SVApplications.SendEmail(emailFromAlias, emailSetting.Email, notificationItem.ParseMessage(notificationItem.Subject, e, p.ToString(), o.TagValue, o.MessageString), message, null);
                                }
                            }
                            continue;
                        }

                        // Type 1 sends WhatsApp with the body only, using the first configured
                        // number's alias as the sender. Any type other than 0 or 1 is passed over.
                        if (nItem.NotificationType == 1)
                        {
                            List<WhatsAppSetting> phones = ProjectSettingsHandler.WhatsApps;
                            if (phones.Count > 0)
                            {
                                string phoneFromAlias = phones[0].Alias;
                                var phone = phones.FirstOrDefault(m => m.Alias == nItem.Alias);
                                if (phone != null)
                                {
                                    string message = notificationItem.ParseMessage(notificationItem.Body, e, p.ToString(), o.TagValue, o.MessageString);
                                    SVApplications.SendWhatsApp(phoneFromAlias, phone.Phone, message);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
