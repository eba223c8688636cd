/*
 * Keeps an in-memory registry of the tags that alarms watch, keyed first by tag and then by
 * AlarmFields flag, and uses it to route each alarm event to history storage and notifications.
 * Configuration calls fill the registry and the notification map before events arrive:
 * AddAlarmItem, UpdateTagsAlarmEnabledChanged, AlarmConfigChanged and AddAlarmNotification.
 * onAlarmEvent hands each event to a thread-pool task that snapshots the tag's entries. It appends
 * the alarm to a per-group daily .ALR text file when an entry's AlarmType is 0, saves it to a
 * database table otherwise, and then sends email or WhatsApp messages for warnings. File readers,
 * file writers and the database writer take turns through a named system mutex built from the file
 * path, and one cached DatabaseManager is reused until a different connection string is needed.
 */
namespace AlarmsEngine
{
    using AlarmsEditor;
    using ConfigSuite.Internationalization;
    using ConfigSuite.Notifications;
    using ConfigSuite.ProjectSettings;
    using Kernel;
    using Kernel.Alarm;
    using Kernel.DataBaseHelper;
    using Kernel.Helpers;
    using Kernel.Messages;
    using ZentaDex.Libs;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Threading.Tasks;
    using TagsGroupEditor;
    using TagsGroupEditor.Util;
    using AlarmsEditor.Util;

    /// <summary>
    /// Represents an alarm manager.
    /// </summary>
    public class AlarmManager
    {
        #region :==============> **Var** <============

        /// <summary>
        /// Dictionary<string, AlarmItem> saved all tags that are monitored by Alarm
        /// </summary>
        private Dictionary<string, Dictionary<AlarmFields, AlarmSyviTixem>> _monitoredTags;

        /// <summary>
        /// DataBase Manager
        /// </summary>
        private DatabaseManager _dbManager;

        /// <summary>
        /// Dictionary<string, List<NotificationItem>> saved all tags with Notification configured
        /// </summary>
        private Dictionary<string, List<AlarmNotificationItem>> _notificationEarlyLoaded;

        #endregion   <============ **Var** ============>

        /// <summary>
        /// Creates empty registries; nothing is monitored, and no DatabaseManager exists until
        /// configuration calls and the first database access fill them.
        /// </summary>
        public AlarmManager()
        {
            // Tag keys compare case-insensitively with the invariant culture, so "TANK1.LEVEL" and
            // "tank1.level" share one entry; that is why the ToUpper lookups elsewhere still meet
            // the mixed-case keys stored by AddAlarmItem. Each value maps one AlarmFields flag to
            // the AlarmSyviTixem that holds that flag's group, save type and database connection.
            _monitoredTags         = new Dictionary<string, Dictionary<AlarmFields, AlarmSyviTixem>>(StringComparer.InvariantCultureIgnoreCase);
            // This map uses the default case-sensitive comparer, so AddAlarmNotification and
            // RaiseNotification both uppercase the tag before touching it; a key written any other
            // way would never be found.
            _notificationEarlyLoaded = new Dictionary<string, List<AlarmNotificationItem>>();
        }

        /// <summary>
        /// Builds the path of a tag's .ALR file directly under the project's Alarms folder. Unlike
        /// AssembleFilename it adds no date and keeps the tag's case, so "Tank1" gives
        /// ".../Alarms/Tank1.ALR".
        /// </summary>
        public static string ProprietaryFilePath(string tagName)
        {
            string directory = Paths.AppendProjectPath("Alarms");
            string fileName  = $"{tagName}.ALR";
            return Path.Combine(directory, fileName);;
        }

        #region :==============> **Private Functions** <============

        /// <summary>
        /// Gets the correct name for AlarmHistorian file depending on the tag name, datetime and the OS.
        /// </summary>
        /// <param name="tagName">The name of a IAlarm</param>
        /// <param name="time">The datetime of the event.</param>
        /// <returns>"tagName_YYYYMMDD.ALR"</returns>
        private string AssembleFilename(string tagName, DateTime time)
        {
            // The name stays empty if formatting throws, so callers get "" instead of an
            // exception.
            string fileName = String.Empty;
            try
            {
                // On Windows the name is uppercased, so every writer and reader on that platform
                // builds the same file name whatever case the group came in with; other platforms
                // keep the case as given.
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    tagName = tagName.ToUpper();
                }

                // The date part is the calendar day of the given time in yyyyMMdd form, so one
                // file collects all events of a group for one day. Group "Boiler" gives
                // "BOILER_<yyyyMMdd>.ALR" on Windows and "Boiler_<yyyyMMdd>.ALR" elsewhere.
                fileName = $"{tagName}_{time:yyyyMMdd}.ALR";
            }
            catch (Exception e)
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.AlarmsEngine, "alarmmanager AssembleFilename", e);;
                fileName = "";
            }
            return fileName;
        }

        /// <summary>
        /// Add or Update a new Alarm tag into the list of monitored Alarms
        /// </summary>
        /// <param name="item">AlarmContent</param>
        public void AddAlarmItem(AlarmItem item)
        {
            if (item == null) return;

            var tag = item.Tag;
            if (string.IsNullOrEmpty(tag))
                return;

            // A tag written with comma-space separators is compacted so that "A, B" and "A,B" land
            // on the same key; onAlarmEventAsync and AddAlarmNotification apply the same rewrite
            // to their tags.
            if (tag.Contains(", "))
            {
                tag = tag.Replace(", ", ",");
            }

            var fields = item.Fields;
            // The loop relies on Fields.ToString listing the set flag names separated by commas.
            // Each name is parsed back and registered on its own, so an item with two flags yields
            // two entries under the same tag, both built from the same item.
            var array = fields.ToString().Split(',');
            for (var i = 0; i < array.Length; i++)
            {
                // Trim removes the space left after each comma. Enum.Parse accepts member names or
                // numbers and throws on anything else, and that exception reaches the caller.
                AlarmFields alarmType = (AlarmFields)Enum.Parse(typeof(AlarmFields), array[i].Trim());
                AddInAllAlarmsDictionary(item, tag, alarmType);
            }
        }

        /// <summary>
        /// Gets the database table name of an alarm item.
        /// </summary>
        /// <param name="item">The alarm item</param>
        /// <returns></returns>
        public string GetItemTableName(AlarmItem item)
        {
            // Builds the table name from the item's group path. The folder part of the group
            // becomes an underscore-joined prefix, the last segment becomes the base name, and a
            // suffix derived from the connection follows. On Windows, group "Plant/Area/Boiler"
            // becomes "Plant\Area\Boiler", giving prefix "alr_Plant_Area_", base "Boiler" and
            // result "alr_Plant_Area_Boiler_" plus the connection suffix. A group without a
            // separator gives "alr_" plus the whole group.
            string group = item.Group.Replace("/", Path.DirectorySeparatorChar.ToString());

            string suffix = $"alr_";
            suffix += group.Contains(Path.DirectorySeparatorChar) ? group.Substring(0, group.LastIndexOf(Path.DirectorySeparatorChar)).Replace("\\", "_") + "_" : "";
            // This line reads _dbManager, so a DatabaseManager must already exist; CheckTable
            // creates it before calling here. An empty connection string adds no suffix.
            string dbSuffix = !string.IsNullOrEmpty(_dbManager.DatabaseConnection) ? "_" + DatabaseManager.GetSuffixDatabaseConnection(_dbManager.DatabaseConnection) : "";
            var temp = group[(group.LastIndexOf(Path.DirectorySeparatorChar) + 1)..];
            return $"{suffix}{temp}{dbSuffix}";
        }

        /// <summary>
        /// Checks in the DB, if there has a Table for the alarm file by convention.
        /// </summary>
        /// <param name="item">AlarmItem</param>
        /// <returns>True if the item has an event in the database in the convention table</returns>
        public bool CheckTable(AlarmItem item)
        {
            // The cached manager is replaced only when the connection string differs, so
            // consecutive items on the same connection share one manager. A replacement made here
            // is also what later database writes and reads find in _dbManager.
            if (_dbManager == null || _dbManager.DatabaseConnection != item.DatabaseConnection)
            {
                _dbManager = new DatabaseManager(item.DatabaseConnection);
            }

            // TryConnect(10) must succeed before any table lookup; if it fails, the method reports
            // false without creating anything.
            if (!_dbManager.TryConnect(10))
                return false;

            string tableName = GetItemTableName(item);

            if (_dbManager.CheckTableExists(tableName))
                return true;

            // A missing table is created with the column layout from CreateSchemaFile, and the
            // result of CreateTable becomes the result of this check.
            List<DataBaseItems> dbItem = CreateSchemaFile();
            return _dbManager.CreateTable(tableName, dbItem);
        }
        
        /// <summary>
        /// Registers one flag of an item under a tag while holding the registry lock, in one of
        /// three cases. An unknown tag gets a new inner map holding only this flag. A known tag and
        /// flag hands the item to the existing entry through addItemConfig instead of replacing it.
        /// A known tag with a new flag gets a new entry. Calling it twice with the same tag and
        /// flag therefore never adds a duplicate key.
        /// </summary>
        private void AddInAllAlarmsDictionary(AlarmItem item, string tag, AlarmFields type)
        {
            lock (_monitoredTags)
            {
                Dictionary<AlarmFields, AlarmSyviTixem> tempDictionary;
                if (!_monitoredTags.TryGetValue(tag, out tempDictionary))
                {
                    Dictionary<AlarmFields, AlarmSyviTixem> list = new()
                    {
                        { type, new AlarmSyviTixem(item, type) },
                    };
                    _monitoredTags.Add(tag, list);
                    return;
                }

                if (tempDictionary.TryGetValue(type, out AlarmSyviTixem? item1))
                {
                    item1.addItemConfig(item);
                    return;
                }

                tempDictionary.Add(type, new AlarmSyviTixem(item, type));
            }
        }

        #endregion   <============ **Private Functions** ============>

        #region :==============> **Public Functions** <============

        /// <summary>
        /// Remove an existing Alarm tag into the list of monitored Alarms
        /// </summary>
        /// <param name="item">AlarmContent</param>
        public void RemoveAlarmItem(AlarmItem item)
        {
            // Removes the tag with every flag it has, whatever item.Fields holds.
            if (item == null || string.IsNullOrEmpty(item.Tag))
                return;

            string tempTag = item.Tag;
            RemoveMonitoredTag(tempTag);
        }

        /// <summary>
        /// Remove a tag from memory (_monitoredTags).
        /// </summary>
        /// <param name="tagName">The name of the tag without the tag settings. Example = zcag1.foo.pv // Instead of #/@zcay1.foo.pv</param>
        public void RemoveMonitoredTag(string tagName)
        {
            // ContainsKey is checked before the lock is taken, and only the removal itself runs
            // under it. A null or empty name, or an unknown tag, leaves the registry unchanged.
            if (_monitoredTags != null && !string.IsNullOrEmpty(tagName) && _monitoredTags.ContainsKey(tagName))
                lock (_monitoredTags)
                    _monitoredTags.Remove(tagName);
        }

        /// <summary>
        /// Tells the alarm manager if a tag is being monitored.
        /// </summary>
        /// <param name="sTag"></param>
        /// <returns></returns>
        public bool IsTagMonitored(string sTag)
        {
            // No normalization is applied here, so a prefixed name such as "@Tank1.Level" is
            // looked up literally; only case is ignored.
            return _monitoredTags.ContainsKey(sTag);
        }

        /// <summary>
        /// Returns the alarm document (group) depending of tag name and field type
        /// </summary>
        /// <param name="sTag"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public string GetTagAlarmDocument(string sTag, AlarmFields type)
        {
            string document = string.Empty;
            // Prefixes and spaces are stripped first, so "#Tank1.Level" finds the entry stored for
            // "Tank1.Level". type must equal one stored flag exactly; an unmonitored tag or flag
            // yields an empty string.
            sTag = NormalizeTagName(sTag);
            if (_monitoredTags.TryGetValue(sTag, out Dictionary<AlarmFields, AlarmSyviTixem> dictator)
                && dictator.TryGetValue(type, out AlarmSyviTixem item))
                document = item.Group;

            return document;
        }

        /// <summary>
        /// Returns the key of the first group, in the dictionary's enumeration order, whose member
        /// list contains the tag when case is ignored. An empty tag name or no match gives "".
        /// Passing null makes the method load every tag group itself through
        /// TagsGroupUtil.GetAllTagsGroup(false); passing a preloaded map skips that load on each
        /// call.
        /// </summary>
        public string GetTagGroup(string tagName, Dictionary<string, List<string>> tagsGroup)
        {
            string result = "";
            if (!string.IsNullOrEmpty(tagName))
            {
                tagsGroup ??= TagsGroupUtil.GetAllTagsGroup(false);

                foreach (KeyValuePair<string, List<string>> group in tagsGroup)
                {
                    foreach (string item in group.Value)
                    {
                        if (item.Equals(tagName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            result = group.Key;
                            // break leaves only the inner loop; the check below stops the outer
                            // loop once a group has been found.
                            break;
                        }
                    }

                    if (!string.IsNullOrEmpty(result))
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the monitored type depending of the tag and field type.
        /// </summary>
        /// <param name="sTag"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public int GetTagSaveType(string sTag, AlarmFields type)
        {
            // -1 signals that the tag or flag is not monitored. Otherwise the entry's AlarmType is
            // returned: 0 means disk history and any other value means database history, as
            // onAlarmEventAsync decides.
            int result = -1;

            sTag = NormalizeTagName(sTag);
            if (_monitoredTags.TryGetValue(sTag, out var dictionary)
                 && dictionary.TryGetValue(type, out var item))
                result = item.AlarmType;

            return result;
        }

        /// <summary>
        /// Returns the database connection of the alarm that monitors the tag in particuar field.
        /// </summary>
        /// <param name="sTag">tagname in the format of RTGroup.foo.bar</param>
        /// <param name="type">One or more bit-level of AlarmFields. Indicates the type of alarm field being monitored. </param>
        /// <returns>Empty string if the tag is not being monitored in any alarm field.</returns>
        public string GetTagDatabaseConnection(string sTag, AlarmFields type)
        {
            string result = "";

            string tagName = NormalizeTagName(sTag);

            if (_monitoredTags.TryGetValue(tagName, out Dictionary<AlarmFields, AlarmSyviTixem> dictionary)
                && dictionary.TryGetValue(type, out AlarmSyviTixem item))
                result = item.DatabaseConnection;

            // When the registry has no entry, or the entry has an empty connection, the alarm
            // document found for the tag supplies the connection. That lookup receives the
            // original sTag, not the normalized name.
            if (string.IsNullOrEmpty(result))
            {
                ADocument alarmDocument = AlarmsUtil.GetAlarmDocumentByTagName(sTag);
                if (alarmDocument != null)
                    result = alarmDocument.DatabaseConnection;
            }

            return result;
        }

        /// <summary>
        /// Returns the fields of the alarm that monitors the tag.
        /// </summary>
        /// <param name="sTag">tagname in the format of RTGroup.foo.bar</param>
        /// <returns>Empty list if the tag is not being monitored in any alarm field.</returns>
        public List<int> GetTagMonitoredFields(string sTag)
        {
            List<int> result = new();
            // A null registry or a blank tag yields the empty list rather than an exception.
            if (_monitoredTags == null || string.IsNullOrWhiteSpace(sTag))
                return result;

            sTag = NormalizeTagName(sTag);

            if (!_monitoredTags.TryGetValue(sTag, out Dictionary<AlarmFields, AlarmSyviTixem> dictionary) 
                || dictionary == null) 
                return result;

            // Each key is one registered flag converted to its integer value, so a tag registered
            // for two flags yields two numbers. After UpdateTagsAlarmEnabledChanged has removed
            // every flag, the list holds the single value 0.
            foreach (AlarmFields field in dictionary.Keys)
            {
                result.Add((int)field);
            }

            return result;
        }

        /// <summary>
        /// Normalizes the tag name removing the whitespaces and the first character in the case of the tag
        /// starting with '@' or '#'.
        /// </summary>
        /// <param name="e">The tag</param>
        /// <returns>tag</returns>
        private string NormalizeTagName(string e)
        {
            // All spaces are removed wherever they occur, then at most one leading '@' or '#' is
            // dropped. "@ Tank1.Level" gives "Tank1.Level", while "@@Tank1" keeps one '@'.
            if (e == null)
                return string.Empty;

            e = e.Replace(" ", "");
            return e switch
            {
                _ when e.StartsWith('@'.ToString()) => e[1..],
                _ when e.StartsWith('#'.ToString()) => e[1..],
                _                                   => e,
            };
        }

        #endregion   <============ **Public Functions** ============>

        /// <summary>
        /// Turns one alarm flag on or off for a tag that is already monitored, without reloading
        /// configuration. Tags missing from the registry are ignored, so enabling a flag cannot add
        /// a new tag. The item behind a new entry is a clone of the tag's first existing entry,
        /// taken as an AlarmItem, so it inherits that entry's configuration with only Fields
        /// changed.
        /// </summary>
        public void UpdateTagsAlarmEnabledChanged(string tagName, int type, bool enable)
        {
            if (string.IsNullOrEmpty(tagName))
                return;

            // A name containing '/' is cut to its second segment: "Group/Tank1.Level" becomes
            // "Tank1.Level" and "a/b/c" becomes "b".
            if (tagName.Contains("/"))
                tagName = tagName.Split('/')[1];

            // Get All monitored fields for this tagName
            if (!_monitoredTags.TryGetValue(tagName.ToUpper(), out Dictionary<AlarmFields, AlarmSyviTixem> fields))
                return;

            AlarmFields alarmField = (AlarmFields)type;

            // get the alarm item config
            AlarmItem value = fields.First().Value.Clone() as AlarmItem;
            // If the clone is not an AlarmItem, the change is dropped.
            if (value == null)
                return;

            if (enable)
            {
                // Enabling a flag that is already present goes through addItemConfig on the
                // existing entry rather than creating a second one.
                value.Fields = (AlarmFields)type;
                AddInAllAlarmsDictionary(value, tagName, alarmField);
                return;
            }

            // Disabling a flag that is not registered does nothing.
            if (!fields.ContainsKey(alarmField))
                return;

            // Remove alarm item
            lock (_monitoredTags)
                fields.Remove(alarmField);

            if (fields.Count != 0)
                return;

            // When the last field is removed, the tag is added back with Fields set to zero under
            // the zero field key, which no event matches. The tag therefore stays in _monitoredTags
            // and IsTagMonitored keeps returning true.
            value.Fields = (AlarmFields)0;
            AddInAllAlarmsDictionary(value, tagName, (AlarmFields)0);
        }

        /// <summary>
        /// Tells the alarm manager that the alarm configuration has changed.
        /// </summary>
        /// <param name="docName"></param>
        /// <param name="alarmType"></param>
        /// <param name="connItem"></param>
        public void AlarmConfigChanged(string docName, int alarmType, string connItem)
        {
            // Reloads the named alarm document and applies the new save type and connection to
            // every registered flag of each tag the document lists. Tags in the document that are
            // not registered are skipped, so the registry gains no tags here, and each entry keeps
            // its group.
            ADocument tempAlarmAtDisk = AlarmsUtil.GetAlarmDocument(docName);
            if (tempAlarmAtDisk == null) return;

            foreach (AlarmItem item in tempAlarmAtDisk.Alarms)
            {
                // Every flag of a matched tag receives the same alarmType and connItem, so after
                // this call a tag no longer keeps a different save type per flag.
                if (!_monitoredTags.TryGetValue(item.Tag.ToUpper(), out var temp)) continue;

                foreach (var type in temp)
                {
                    type.Value.AlarmType = alarmType;
                    type.Value.DatabaseConnection = connItem;
                }
            }
        }

        /// <summary>
        /// Dispatches an alarm event to the history writers and the notifications.
        /// </summary>
        /// <param name="item"></param>
        public void onAlarmEvent(IAlarm item, AlarmFields type)
        {
            // Events that are null, in the UNINITIALIZED state or without a tag name are dropped
            // before any task starts. onAlarmEventAsync is not awaited, so this method returns at
            // once while the writes and notifications happen later on the thread pool, and callers
            // cannot observe when they finish.
            if (item == null || item.AlarmStateEnum == EnumAlarmState.UNINITIALIZED || string.IsNullOrWhiteSpace(item.TagName))
                return;

            this.onAlarmEventAsync(item, type);
        }

        /// <summary>
        /// Dispatches an alarm event in a new work Task to the history writers and the notifications.
        /// </summary>
        /// <param name="item"></param>
        public async void onAlarmEventAsync(IAlarm item, AlarmFields type)
        {
            // The same checks run again inside the task, because this public method can also be
            // called directly.
            await Task.Run(() =>
            {
                if (item == null || item.AlarmStateEnum == EnumAlarmState.UNINITIALIZED || string.IsNullOrWhiteSpace(item.TagName))
                    return;

                string tagName = item.TagName;
                // Comma-space is compacted as in AddAlarmItem, so the lookup key matches the
                // stored one.
                if (tagName.Contains(", "))
                    tagName = tagName.Replace(", ", ",");

                // Locking on the alarm object makes concurrent events of the same alarm run one at
                // a time, so all writes for one event finish before the next event of that alarm
                // starts writing.
                lock (item)
                {
                    KeyValuePair<AlarmFields, AlarmSyviTixem>[] fields = null;
                    // The tag's entries are copied to an array under the registry lock. The file
                    // and database writes below therefore run without holding that lock, and a
                    // concurrent add or remove on the inner map cannot disturb the loop.
                    lock (_monitoredTags)
                    {
                        if (_monitoredTags.TryGetValue(tagName.ToUpper(), out var tagFields))
                            fields = tagFields.ToArray();
                    }

                    if (fields != null)
                    {
                        foreach (KeyValuePair<AlarmFields, AlarmSyviTixem> kp in fields)
                        {
                            // The tag description is refreshed on every entry of the tag,
                            // including flags this event does not match.
                            kp.Value.TagDescription = item.TagDescription;

                            // Only entries whose flag AlarmUtils.IsChecked accepts for the event's
                            // type are written.
                            if (!AlarmUtils.IsChecked(kp.Key, type))
                                continue;

                            // AlarmType 0 selects the daily .ALR file; any other value selects the
                            // database table.
                            if (kp.Value.AlarmType == 0)
                                WriteAlarmItemOnDisk(item, kp.Value);
                            else
                                WriteAlarmItemOnDatabase(item, kp.Value);
                        }
                    }
                }

                // Notifications are raised outside the alarm lock, even when the tag has no
                // registry entry; RaiseNotification applies its own filters.
                RaiseNotification(tagName, item, type);
            });
        }

        /// <summary>
        /// Writes the alarm file in disc. 
        /// </summary>
        /// <param name="items"></param>
        public void WriteDiscrepantItems(Dictionary<string, AlarmEngItem[]> items)
        {
            // Each dictionary key names the file, and each item goes to the daily file of its own
            // OrderTime, so the items under one key can spread over several days' files. A null or
            // empty dictionary writes nothing.
            if (items == null || items.Count <= 0)
                return;

            Mutex mutex;
            foreach (KeyValuePair<string, AlarmEngItem[]> fileItems in items)
            {
                foreach (AlarmEngItem item in fileItems.Value)
                {
                    AlarmEngItem serializedItem = item;
                    DateTime serializedTime = serializedItem.OrderTime;
                    var newFileName = AssembleFilename(fileItems.Key, serializedTime);
                    string alarmFile = Path.Combine(Paths.AlarmsPath, newFileName);

                    // The mutex name is the full file path with separators replaced by '_', which
                    // makes it a named system mutex shared by every writer and reader of that file
                    // on this machine. The constructor asks for initial ownership. When the mutex
                    // already existed that request is not granted, so WaitOne blocks until the
                    // current holder releases it.
                    mutex = new Mutex(true, alarmFile.Replace(Path.DirectorySeparatorChar.ToString(), "_"), out bool creatNew);
                    if (!creatNew)
                    {
                        mutex.WaitOne();
                    }

                    try
                    {
                        // The stream is opened under the mutex for each item and closed before
                        // the mutex is released.
                        using (StreamWriter fileTextWriter = new StreamWriter(new FileStream(alarmFile, FileMode.Append, FileAccess.Write)))
                            fileTextWriter.WriteLine(serializedItem.Serialize());
                    }
                    finally
                    {
                        if (mutex != null)
                        {
                            // The lock is released after each item, so other writers can
                            // interleave their lines between the lines written here.
                            mutex.ReleaseMutex();
                            mutex = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method writes the Alarm item in the disk, in the alarm history file of the day.
        /// </summary>
        /// <param name="alarm">The alarm item</param>
        /// <param name="confItem">Configuration of the alarm type and database.</param>
        public void WriteAlarmItemOnDisk(IAlarm alarm, AlarmSyviTixem confItem)
        {
            // On a redundant installation the secondary server writes nothing to disk; every other
            // status, and non-redundant projects, continue.
            if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.IsAppRedundant
                  && RedundancyHelper.ServerStatus == RedundancyHelper.StatusOfServer.Secondary)
            {
                return;
            }

            AlarmEngItem item = null;
            FileStream alrFilestream = null;
            StreamWriter fileTextWriter = null;
            Mutex mutex = null;

            try
            {
                // The file is chosen by the entry's group and the alarm's start time, so all tags
                // of one group share one file per day, and an event is filed under the day it
                // started, not the day it is written.
                var completedPath = AssembleFilename(confItem.Group, alarm.StartTimeDate);

                string alarmFile;
                alarmFile = $"{Paths.AppendProjectPath("Alarms")}{Path.DirectorySeparatorChar}{completedPath}";

                bool creatNew = false;

                // This uses the same naming and acquisition scheme as WriteDiscrepantItems, so the
                // append waits for any reader, merger or database writer holding a mutex of the
                // same name.
                mutex = new Mutex(true, alarmFile.Replace(Path.DirectorySeparatorChar.ToString(), "_"), out creatNew);
                if (!creatNew)
                    mutex.WaitOne();

                item = new AlarmEngItem(alarm);

                // FileMode.Append creates the file on the day's first event and otherwise adds one
                // serialized line after the existing ones.
                alrFilestream = new FileStream(alarmFile, FileMode.Append, FileAccess.Write);

                fileTextWriter = new StreamWriter(alrFilestream);
                fileTextWriter.WriteLine(item.Serialize());

                RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.AlarmsEngine, string.Format(StringTable.AlarmManager_DebugLog_Disk, alarm.TagName, alarm.AlarmType));
            }
            catch (Exception e)
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.AlarmsEngine, "WriteAlarmItemOnDisk -- ", e);
            }
            finally
            {
                // Cleanup runs in this order whether or not writing failed: the AlarmEngItem is
                // disposed, the writer is closed (which flushes its buffer into the file), and the
                // stream is closed. Only then is the mutex released, so the line is on disk before
                // the next holder can open the file.
                if (item is not null)
                {
                    item.Dispose();
                    item = null;
                }

                if (fileTextWriter is not null)
                {
                    // The CanWrite check skips closing a writer whose underlying stream is already
                    // closed.
                    if (fileTextWriter.BaseStream.CanWrite)
                    {
                        fileTextWriter.Close();
                    }

                    fileTextWriter = null;
                }

                if (alrFilestream is not null)
                {
                    alrFilestream.Close();
                    alrFilestream.Dispose();
                    alrFilestream = null;
                }

                if (mutex != null)
                {
                    // ReleaseMutex is called on the thread that acquired the mutex, because the
                    // whole method runs synchronously within one task. If the mutex was never
                    // created, nothing is released.
                    mutex.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// Describes the 13 columns of an alarm history table as names, SQL type names and DbTypes,
        /// with empty values; CheckTable uses this layout to create missing tables. FillSchemaFile
        /// must list the same names and types so that saved rows fit the created tables.
        /// </summary>
        private List<DataBaseItems> CreateSchemaFile()
        {
            return new()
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
        /// Builds one row for an alarm with the same 13 columns as CreateSchemaFile. Times are
        /// stored as UTC ticks in DECIMAL columns, and a missing acknowledge or return time is
        /// stored as 0. A null tag value or commentary becomes an empty string, while the other
        /// text columns are passed as they are.
        /// </summary>
        private List<DataBaseItems> FillSchemaFile(IAlarm item)
        {
            List<DataBaseItems> dbItem = new()
            {
                new DataBaseItems("tagName", item.TagName, "VARCHAR", DbType.String, false, false),
                new DataBaseItems("alarmState", (int)item.AlarmStateEnum, "INTEGER", DbType.Int32, false, false),
                new DataBaseItems("lastAlarmState", (int)item.LastAlarmStateEnum, "INTEGER", DbType.Int32, false, false),
                new DataBaseItems("type", item.Type, "VARCHAR", DbType.String, false, false),
                new DataBaseItems("priorityInt", item.PriorityInt, "INTEGER", DbType.Int32, false, false),
                new DataBaseItems("messageString", item.MessageString, "VARCHAR", DbType.String, false, false),
                new DataBaseItems("groupString", item.GroupString, "VARCHAR", DbType.String, false, false),
                new DataBaseItems("ts", item.StartTimeDate.ToUniversalTime().Ticks, "DECIMAL", DbType.Decimal, false, false),
                new DataBaseItems("ackTimeDate", item.AckTimeDate.HasValue ? item.AckTimeDate.Value.ToUniversalTime().Ticks : 0, "DECIMAL", DbType.Decimal, false, false),
                new DataBaseItems("returnTimeDate", item.ReturnTimeDate.HasValue ? item.ReturnTimeDate.Value.ToUniversalTime().Ticks : 0, "DECIMAL", DbType.Decimal, false, false),
                new DataBaseItems("tagDescription", item.TagDescription, "VARCHAR", DbType.String, false, false),
                new DataBaseItems("tagValue", item.TagValue ?? "", "VARCHAR", DbType.String, false, false),
                new DataBaseItems("commentary", item.Commentary ?? "", "VARCHAR", DbType.String, false, false)
            };

            return dbItem;
        }

        /// <summary>
        /// Exposes the cached manager. It is null until CheckTable or a database write or read has
        /// created one, and it is replaced whenever a later call needs a different connection.
        /// </summary>
        public DatabaseManager DatabaseManager { get { return this._dbManager; } }

        /// <summary>
        /// Method that handle wirte alarm in database
        /// </summary>
        /// <param name="e"></param>
        /// <param name="o"></param>
        private void WriteAlarmItemOnDatabase(IAlarm e, AlarmSyviTixem o)
        {
            Mutex mutex = null;
            try
            {
                // On a redundant installation the database write goes ahead only for the statuses
                // Primary, None, InvalidActivLicense and IncorrectConfigurationReference; any
                // other status returns without writing or logging.
                if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.IsAppRedundant
                      && RedundancyHelper.ServerStatus != RedundancyHelper.StatusOfServer.Primary
                      && RedundancyHelper.ServerStatus != RedundancyHelper.StatusOfServer.None
                      && RedundancyHelper.ServerStatus != RedundancyHelper.StatusOfServer.InvalidActivLicense
                      && RedundancyHelper.ServerStatus != RedundancyHelper.StatusOfServer.IncorrectConfigurationReference
                    )
                {
                    return;
                }

                // The mutex is named after the same daily .ALR path that WriteAlarmItemOnDisk
                // would use for this group and day. Disk and database writes for one group and day
                // on this machine therefore take turns, even though no file is touched here.
                var completedPath = AssembleFilename(o.Group, e.StartTimeDate);

                string alarmFile = $"{Paths.AppendProjectPath("Alarms")}{Path.DirectorySeparatorChar}{completedPath}";
                bool creatNew = false;

                // The mutex assumes that the logger service and the alarm engine are the same computer. This wont work if they aren't.
                mutex = new Mutex(true, alarmFile.Replace(Path.DirectorySeparatorChar.ToString(), "_"), out creatNew);
                if (!creatNew)
                    mutex.WaitOne();

                // An entry with an empty connection is logged as an error and nothing is saved.
                if (!string.IsNullOrEmpty(o.DatabaseConnection))
                {
                    if (_dbManager == null || _dbManager.DatabaseConnection != o.DatabaseConnection)
                    {
                        _dbManager = new DatabaseManager(o.DatabaseConnection);
                    }

                    // SaveItem takes a list of rows; here the list always holds the single row of
                    // this event.
                    List<List<DataBaseItems>> values = new() { FillSchemaFile(e) };

                    // The table name is split into a prefix and a base. On Windows, group
                    // "Plant/Area/Boiler" gives alarmDetails "alr_Plant_Area_" and tableName
                    // "Boiler", and a group without a separator gives "alr_" and the whole group.
                    // How SaveItem combines them with the connection is decided inside
                    // DatabaseManager.
                    string groupPath = o.Group.Replace("/", Path.DirectorySeparatorChar.ToString());
                    string alarmDetails = "alr_";
                    alarmDetails += groupPath.Contains(Path.DirectorySeparatorChar) ? groupPath.Substring(0, groupPath.LastIndexOf(Path.DirectorySeparatorChar)).Replace("\\", "_") + "_" : "";
                    string tableName = groupPath[(groupPath.LastIndexOf(Path.DirectorySeparatorChar) + 1)..];

                    if (_dbManager.SaveItem(tableName, values, alarmDetails, o.DatabaseConnection, false, true))
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.AlarmsEngine, string.Format(StringTable.AlarmManager_DebugLog_Database, e.TagName, e.AlarmType));
                    else
                    {
                        // A failed save logs the manager's ConnectionError, or a generic
                        // connection message when that is empty.
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.AlarmsEngine,
                            string.Format(StringTable.AlarmManager_DebugLog_Database_Error, e.TagName, e.AlarmType,
                                string.IsNullOrEmpty(_dbManager.ConnectionError) ? StringTable.Database_Connection_Error : _dbManager.ConnectionError));
                    }
                }
                else
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.AlarmsEngine, string.Format(StringTable.Alarm_NoDatabaseItem, e.TagName));
                }
            }
            catch (Exception ex)
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.AlarmsEngine, "WriteEventItemOnDatabase -- ", ex);
            }
            finally
            {
                if (mutex != null)
                {
                    mutex.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// Method that handle getting alarm data from file
        /// </summary>
        /// <param name="tagGroup"></param>
        /// <param name="items"></param>
        /// <param name="day"></param>
        public IList<AlarmHistItem> getAlarmDataFromFile(string tagGroup, Dictionary<string, List<AlarmFields>> items, DateTime day)
        {
            // Reads one group's file for one day and keeps the lines whose tag and alarm type were
            // requested. items maps tag names to the flags wanted for each tag. An empty map
            // returns an empty list without touching the disk, and a missing file also yields an
            // empty list.
            List<AlarmHistItem> list = new List<AlarmHistItem>();

            if (items.Count > 0)
            {
                string alarmsPath = Paths.AppendProjectPath("Alarms");
                var alrFile = AssembleFilename(tagGroup, day);
                var completedPath = $"{alarmsPath}{Path.DirectorySeparatorChar.ToString()}{alrFile}";

                if (File.Exists(completedPath))
                {
                    Mutex mutex = null;
                    FileStream alrFileFilestream = null;
                    StreamReader alarmFileTextReader = null;

                    try
                    {
                        // This uses the same mutex scheme as the writers, so the read does not
                        // overlap an append to the same file on this machine.
                        mutex = new Mutex(true, completedPath.Replace(Path.DirectorySeparatorChar.ToString(), "_"), out bool creatNew);
                        if (!creatNew)
                        {
                            mutex.WaitOne();
                        }

                        alrFileFilestream = new FileStream(completedPath, FileMode.Open, FileAccess.Read, FileShare.Read);
                        alarmFileTextReader = new StreamReader(alrFileFilestream);

                        while (!alarmFileTextReader.EndOfStream)
                        {
                            // Each line is deserialized on its own; a line that gives null or a
                            // blank tag is skipped, and reading continues to the end of the file.
                            AlarmEngItem item = AlarmEngItem.Deserialize(alarmFileTextReader.ReadLine());

                            List<AlarmFields> alarmTypes;
                            // The line's tag is uppercased for the lookup, so the keys in items
                            // must be uppercase for any line to match. The alarm type must equal
                            // one of that tag's requested flags.
                            if (item != null &&
                                !string.IsNullOrEmpty(item.TagName) &&
                                items.TryGetValue(item.TagName.ToUpper(), out alarmTypes) &&
                                alarmTypes.Contains(item.AlarmType) )
                                list.Add(item);
                        }
                    }
                    catch (Exception ex)
                    {
                        // An error stops the reading, but the lines collected so far are still
                        // returned.
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.AlarmsEngine, "getAlarmDataFromFile -- ", ex);
                    }
                    finally
                    {
                        if (alarmFileTextReader != null && alarmFileTextReader.BaseStream.CanRead)
                        {
                            alarmFileTextReader.Close();
                            alarmFileTextReader = null;
                        }

                        if (alrFileFilestream != null && alrFileFilestream.CanRead)
                        {
                            alrFileFilestream.Close();
                            alrFileFilestream.Dispose();
                            alrFileFilestream = null;
                        }

                        if (mutex != null)
                        {
                            mutex.ReleaseMutex();
                            mutex = null;
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Method that handle getting alarm data from database
        /// </summary>
        /// <param name="tagName"></param>
        /// <param name="day"></param>
        /// <param name="field"></param>
        public IList<AlarmHistItem> getAlarmDataFromDB(string tagName, DateTime day, AlarmFields field)
        {
            // Only one leading '@' or '#' is removed here and spaces stay; both lookups below
            // normalize the name again.
            if (tagName.StartsWith('@'.ToString()) || tagName.StartsWith('#'.ToString()))
            {
                tagName = tagName[1..];
            }

            // The connection and document both come from the registry, with the connection also
            // falling back to the tag's alarm document. An unmonitored tag gives an empty
            // document.
            string dbConnection = GetTagDatabaseConnection(tagName, field);
            string alarmDocument = GetTagAlarmDocument(tagName, field);

            if (_dbManager == null || _dbManager.DatabaseConnection != dbConnection)
            {
                _dbManager = new DatabaseManager(dbConnection);
            }

            // The table name is the document path with '/' and the platform separator turned into
            // '_', prefixed by "alr_" and followed by '_' and the manager's suffix for the
            // connection. Document "Plant/Area/Boiler" gives "alr_Plant_Area_Boiler_" plus that
            // suffix.
            string alarmDetails = $"alr_{alarmDocument.Replace("/", Path.DirectorySeparatorChar.ToString()).Replace(Path.DirectorySeparatorChar.ToString(), "_")}_{_dbManager.GetSuffix(dbConnection)}";
            // When day is midnight, the range covers the whole day, from 00:00:00 to 23:59:59, one
            // second short of the next midnight.
            return _dbManager.GetAlarmItems(alarmDetails, day, day.AddDays(1).AddSeconds(-1));
        }

        /// <summary>
        /// Method that handle redundancy merge with file
        /// </summary>
        public void ProcessAlarmHistoryRedundancyFileMerge()
        {
            // Scans the alarms folder for files ending in ".ALR_redundancy" and folds each one
            // into the daily history file of the same name without that ending. Each file is
            // handled in its own try block, so a failure is logged, the loop moves on to the next
            // file, and the failed redundancy file stays in place for a later run.
            string[] SDir = Directory.GetFiles(Paths.AlarmsPath);

            for (int i = 0; i < SDir.Length; i++)
            {
                string alarmRedFilePath = SDir[i];
                Mutex mutex = null;

                try
                {
                    if (alarmRedFilePath.EndsWith(".ALR_redundancy"))
                    {
                        string line;

                        StreamReader alarmRedFileTextReader = new StreamReader(alarmRedFilePath);

                        // Reads all lines and write them in list
                        List<AlarmEngItem> alarmRed = new List<AlarmEngItem>();
                        List<AlarmEngItem> alarmHist = new List<AlarmEngItem>();
                        while ((line = alarmRedFileTextReader.ReadLine()) != null)
                        {
                            alarmRed.Add(AlarmEngItem.Deserialize(line));
                        }

                        alarmRedFileTextReader.Close();

                        // Cutting at the last '_' removes the "_redundancy" ending:
                        // "TAG_yyyyMMdd.ALR_redundancy" becomes "TAG_yyyyMMdd.ALR".
                        string newAlarmHistPath = alarmRedFilePath.Substring(0, alarmRedFilePath.LastIndexOf("_"));

                        // The redundancy file was read before this point without the mutex; from
                        // here on, the history file is read and rewritten while the mutex is held.
                        mutex = new Mutex(true, newAlarmHistPath.Replace(Path.DirectorySeparatorChar.ToString(), "_"), out bool creatNew);
                        if (!creatNew)
                        {
                            mutex.WaitOne();
                        }

                        // A missing history file is created empty so the read below has a file to
                        // open, and the merged result is then just the redundancy lines.
                        if (!File.Exists(newAlarmHistPath))
                        {
                            File.Create(newAlarmHistPath).Dispose();
                        }

                        StreamReader alarmHistFileTextReader = new StreamReader(newAlarmHistPath);
                        while ((line = alarmHistFileTextReader.ReadLine()) != null)
                        {
                            alarmHist.Add(AlarmEngItem.Deserialize(line));
                        }

                        alarmHistFileTextReader.Close();

                        // Union keeps the history items first and drops any item that
                        // AlarmEngItem's default equality treats as equal to one already taken;
                        // what counts as equal is decided by AlarmEngItem.
                        List<AlarmEngItem> newAlarmList = alarmHist.Union(alarmRed).ToList();

                        // The merged list is ordered by start time ticks, so the rewritten file
                        // lists events in time order wherever they came from.
                        newAlarmList = newAlarmList.OrderBy(st => ((AlarmHistItem)st).StartTimeDate.Ticks).ToList();

                        // StreamWriter opened with a path overwrites the file, so the history file
                        // is replaced by the merged, sorted content.
                        StreamWriter newAlarm = new StreamWriter(newAlarmHistPath);
                        foreach (AlarmEngItem item in newAlarmList)
                        {
                            newAlarm.WriteLine(item.Serialize());
                        }

                        newAlarm.Close();

                        // The redundancy file is deleted only after the rewrite has completed; a
                        // failure earlier in the block leaves it for the next run.
                        File.Delete(alarmRedFilePath);
                    }
                }
                catch (Exception e)
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.AlarmsEngine, "Merging alarm history redundancy files -- ", e);
                }
                finally
                {
                    if (mutex != null)
                    {
                        mutex.ReleaseMutex();
                    }
                }
            }

            // The flag is cleared only when the folder no longer holds any redundancy file, so a
            // file that failed to merge keeps HasALRFileToProcess set.
            string remainingRedFile = Array.Find(Directory.GetFiles(Paths.AlarmsPath), s => s.EndsWith(".ALR_redundancy"));

            if (string.IsNullOrEmpty(remainingRedFile))
            {
                Kernel.Helpers.RedundancyHelper.HasALRFileToProcess = false;
            }
        }

        /// <summary>
        /// Method that handle getting alarm data from database
        /// </summary>
        /// <param name="group"></param>
        /// <param name="itemsName"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        public IList<AlarmHistItem> getAlarmDataFromDB(string group, List<Tuple<string, AlarmFields>> itemsName, DateTime start, DateTime end)
        {
            // Only the first tuple decides the connection; all tuples are passed on to
            // GetAlarmItems unchanged. An empty list leaves tagName empty and field 0 for the
            // lookup.
            string tagName = "";
            AlarmFields field = 0;

            foreach (var tuple in itemsName)
            {
                tagName = tuple.Item1;
                field = tuple.Item2;
                break;
            }

            if (tagName.StartsWith('@'.ToString()) || tagName.StartsWith('#'.ToString()))
            {
                tagName = tagName[1..];
            }

            string dbConnection = GetTagDatabaseConnection(tagName, field);

            if (_dbManager == null || _dbManager.DatabaseConnection != dbConnection)
            {
                _dbManager = new DatabaseManager(dbConnection);
            }

            // The table name comes from the group: "Plant/Area/Boiler" gives
            // "alr_Plant_Area_Boiler_" followed by the manager's suffix for the connection.
            string alarmDetails = $"alr_{group.Replace("/", "\\").Replace("\\", "_")}_{_dbManager.GetSuffix(dbConnection)}";
            // start and end are passed on as given, unlike the single-day overload, which builds
            // its own range.
            return _dbManager.GetAlarmItems(alarmDetails, itemsName, start, end);
        }

        /// <summary>
        /// Add notification to the tag parameter if notification item has configured.
        /// </summary>
        /// <param name="tagName"></param>
        /// <param name="item"></param>
        public void AddAlarmNotification(string tagName, AlarmNotificationItem item)
        {
            if (string.IsNullOrEmpty(tagName))
            {
                return;
            }

            if (tagName.Contains(", "))
            {
                tagName = tagName.Replace(", ", ",");
            }

            // Keys are uppercased after the comma-space compaction, matching the lookup in
            // RaiseNotification. Adding the same item twice stores it twice, and it would then
            // notify twice.
            if (_notificationEarlyLoaded.TryGetValue(tagName.ToUpper(), out List<AlarmNotificationItem> value))
            {
                value.Add(item);
                return;
            }

            value = new List<AlarmNotificationItem>();
            _notificationEarlyLoaded.Add(tagName.ToUpper(), value);
            value.Add(item);
        }

        /// <summary>
        /// Raise notification (email/whatsapp) depending of the configured settings for each email/whatsapp for each tag.
        /// </summary>
        /// <param name="e"></param>
        /// <param name="o"></param>
        /// <param name="s"></param>
        private void RaiseNotification(string e, IAlarm o, AlarmFields s)
        {
            // Only events in the WARN state notify. e is the compacted tag name from
            // onAlarmEventAsync, and s is the event's field type.
            if (o.AlarmStateEnum != EnumAlarmState.WARN)
                return;

            if (!_notificationEarlyLoaded.TryGetValue(e.ToUpper(), out List<AlarmNotificationItem> l))
                return;

            foreach (AlarmNotificationItem item in l)
            {
                if (!item.IsNotificationEnabled())
                    continue;

                // Continue if the alarm hasn't been configured to raise the notification
                if (!item.HasConfigured(s))
                    continue;

                // Each NotificationItem is handled by its NotificationType: 0 sends an email, 1
                // sends a WhatsApp message, and any other value is ignored.
                foreach (NotificationItem notificationItem in item.NotificationItems)
                {
                    // Email notification
                    if (notificationItem.NotificationType == 0)
                    {
                        // Gets the list of emails from project settings
                        List<EmailSetting> emails = ConfigSuite.ProjectSettings.ProjectSettingsHandler.Emails;
                        // If no email settings are configured at all, this notification item is
                        // skipped.
                        if (emails.Count <= 0)
                            continue;

                        // The first configured alias is passed as SendEmail's first argument for
                        // every email, whichever setting matches below.
                        string email = emails[0].Alias;

                        // There's always only one email (or less than) configured per tag
                        EmailSetting credentialSetting = emails.FirstOrDefault(setting => setting.Alias == notificationItem.Alias);
                        if (credentialSetting == null)
                            continue;

                        // ParseMessage fills the subject and body templates with the tag name, the
                        // field name from s.ToString, the tag's value and the alarm message.
                        string subject = item.ParseMessage(item.Subject, e, s.ToString(), o.TagValue, o.MessageString);
                        string body = item.ParseMessage(item.Body, e, s.ToString(), o.TagValue, o.MessageString);

                        SVApplications.SendEmail(email, credentialSetting.Email, subject, body);
                        continue;
                    }

                    // WhatsApp notification
                    if (notificationItem.NotificationType == 1)
                    {
                        // Gets the list of whatsapp numbers from project settings
                        List<WhatsAppSetting> whatsappItems = ConfigSuite.ProjectSettings.ProjectSettingsHandler.WhatsApps;
                        if (whatsappItems.Count <= 0)
                            continue;

                        // As with email, the first WhatsApp setting's alias goes to SendWhatsApp,
                        // and the phone number comes from the setting whose alias matches this
                        // notification item; with no match, the item is skipped.
                        string alias = whatsappItems[0].Alias;

                        // There's always only one whatsapp balloons (or less than) configured per tag
                        WhatsAppSetting credentialSetting = whatsappItems.FirstOrDefault(setting => setting.Alias == notificationItem.Alias);
                        if (credentialSetting == null)
                            continue;

                        // WhatsApp uses only the body template; the subject is not sent.
                        string message = item.ParseMessage(item.Body, e, s.ToString(), o.TagValue, o.MessageString);

                        SVApplications.SendWhatsApp(alias, credentialSetting.Phone, message);
                    }
                }
            }
        }

    }
}
