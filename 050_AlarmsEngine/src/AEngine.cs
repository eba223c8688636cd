/*
 * Runs the alarm engine. On start it loads alarm configuration documents into the alarm manager,
 * sets up history retention for alarms and events, and walks the whole runtime tag tree. On each
 * enabled alarm state it subscribes an asynchronous event, which OnEvent later turns into alarm
 * manager calls. Configuration changes from AlarmsUtil and TagManager callbacks go through
 * UpdateAlarmConfig, which re-registers the affected alarm items and can re-raise active alarms.
 * m_lAlarmDocumentsModified is a path-keyed document cache: the load and alarm history paths clear
 * it, while UpdateAlarmConfig only fills it, so documents opened during a load are reused by the
 * updates that load triggers. History queries read daily files or a database depending on the
 * configured save type, and redundancy merges run on a background task started from ProcessTasks.
 */
using AlarmsEditor.Util;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using GrpcService.Services;
using Kernel.Alarm;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using WebAppServerApi.Controllers;
using TagsGroupEditor.Util;

namespace AlarmsEngine
{
    using AlarmsEditor;
    using Editors;

    /// <summary>
    /// The lifecycle hooks inherited from AbstractEngine (Starting, Reloading, Stopping) drive this
    /// class. Configuration-change callbacks are registered in Starting and removed in Stopping.
    /// The history query callbacks are registered in the constructor.
    /// </summary>
    public class AEngine : AbstractEngine
    {
        #region Private Fields
        private AlarmManager m_pAlarmManager;
        private EventsManager m_pEventsManager;
        /// <summary>
        /// Schedules removal of old history files and tables. Entries are added or removed per
        /// alarm item and for the event log, and the remover is started in Starting after
        /// LoadAlarmDocuments has registered them.
        /// </summary>
        private TimedTagRemover m_tHistoryRemover;
        /// <summary>
        /// Maps each subscribed alarm state property to the event attached to it.
        /// subscribeAlarmEvent uses it to skip states that are still subscribed, and Stopping uses
        /// it to detach every event.
        /// </summary>
        private Dictionary<ITagProperty, ITagEvent> m_aTagToAlarmEventMap;
        private DateTime? m_dtLastLoad;
        /// <summary>
        /// Alarm documents keyed by path, reused within one load, update or history pass so the
        /// same document is not read from disk twice in that pass.
        /// </summary>
        private ConcurrentDictionary<string, ADocument> m_lAlarmDocumentsModified;
        /// <summary>
        /// The single background task slot that ProcessTasks shares between the alarm and event
        /// redundancy merges.
        /// </summary>
        private Task m_HistoryMoveTask;
        #endregion

        #region Properties
        public AlarmManager AlarmManager { get { return m_pAlarmManager; } }
        public EventsManager EventsManager { get { return m_pEventsManager; } }
        #endregion


        #region Private methods
        /// <summary>
        /// Builds the runtime alarm state in a fixed order: register every alarm item of every
        /// alarm document, set up event storage and retention, load notifications, dispose the
        /// documents, then subscribe alarms on every runtime tag. Subscription comes last, after
        /// the items are registered with the alarm manager that subscribeAlarmEvent queries for
        /// groups and monitored fields.
        /// </summary>
        private void LoadAlarmDocuments()
        {
            IList<Editors.IDocument> fileNames = new AEditor().LoadAllDocuments();

            foreach (IDocument curDoc in fileNames)
            {
                AlarmsEditor.ADocument doc = curDoc as AlarmsEditor.ADocument;

                foreach (AlarmItem item in doc.Alarms)
                {
                    if (item == null) continue;

                    // Registers the item and copies group, save type and connection from its
                    // document, so the AlarmType tested next is the document's.
                    LoadConfig(doc, item, true);

                    // Items of save type 2 get no retention entry. Type 1 (database) and any other
                    // type (proprietary file) go through FinalizeAlarmItem.
                    if (item.AlarmType != 2)
                    {
                        FinalizeAlarmItem(item);
                    }
                }
            }

            // Event retention is set up only when events are saved to disk. For save type 1 the
            // database manager is loaded and its table checked first, because
            // ClearOldFilesAndDBRecords hands that manager to the history remover.
            if (ProjectSettingsHandler.SaveEventsToDisk)
            {
                if (ProjectSettingsHandler.SaveType == 1)
                {
                    m_pEventsManager.LoadDatabaseManager();
                    m_pEventsManager.CheckTable();
                }
                ClearOldFilesAndDBRecords();
            }

            LoadAlarmNotifications();

            foreach (IDocument curDoc in fileNames)
            {
                // The editor documents are disposed once their items have been registered and
                // their retention set.
                curDoc.Dispose();
            }
            fileNames.Clear();

            // Snapshot of the top-level entries of the tag map; nested tags are reached through
            // the prepareTags recursion.
            List<object> tags = TagManager.TagsMap.Values.ToList<object>();
            // Computed once and passed down, so every subscription in this pass resolves groups
            // from the same map.
            Dictionary<string, List<string>> groupsJoined = TagsGroupUtil.GetAllTagsGroup(false);

            // The cache is emptied before tag preparation, so the UpdateAlarmConfig calls made by
            // subscribeAlarmEvent load each alarm document path at most once in this pass. It is
            // emptied again afterwards.
            if (m_lAlarmDocumentsModified == null)
            {
                m_lAlarmDocumentsModified = new ConcurrentDictionary<string, ADocument>();
            }
            else
            {
                m_lAlarmDocumentsModified.Clear();
            }

            foreach (object oTag in tags)
            {
                bool mutexCreated = false;

                // A dynamic vector is guarded by a named mutex built from its AtomicName. The
                // constructor asks for initial ownership; if a mutex of that name already existed,
                // the thread waits on it instead. The mutex is released once the vector has been
                // prepared.
                if (oTag is DynamicVector)
                {
                    ((DynamicVector)oTag).mutex = new Mutex(true, ((DynamicVector)oTag).AtomicName, out mutexCreated);

                    if (!mutexCreated)
                    {
                        mutexCreated = ((DynamicVector)oTag).mutex.WaitOne();
                    }
                }

                prepareTags(oTag, groupsJoined);

                if (oTag is DynamicVector)
                {
                    ((DynamicVector)oTag).mutex.ReleaseMutex();
                }
            }

            m_lAlarmDocumentsModified.Clear();
            tags.Clear();
        }
        /// <summary>
        /// With a null document or item nothing happens. Otherwise the item is first removed from
        /// the alarm manager; with activate false that removal is all that happens. With activate
        /// true, the item is added back after it takes its group, save type and connection from the
        /// document.
        /// </summary>
        public void LoadConfig(ADocument doc, AlarmItem item, bool activate)
        {
            if (doc == null || item == null) return;

            m_pAlarmManager.RemoveAlarmItem(item);

            if (!activate)
            {
                return;
            }

            // The group is the document's full name worked out from its path, the editor folder
            // and the editor's extension; it overwrites whatever the item held.
            item.Group = Paths.GetDocumentFullNameFromPath(doc.Path, doc.Editor.Path, doc.Editor.Extention);
            item.AlarmType = doc.AlarmType;
            item.DatabaseConnection = doc.DatabaseConnection;

            m_pAlarmManager.AddAlarmItem(item);

            // Save type 1 items are database-backed, so CheckTable runs on each activation of such
            // an item.
            if (item.AlarmType == 1)
            {
                m_pAlarmManager.CheckTable(item);
            }
        }

        /// <summary>
        /// Loads every tag group document and registers its alarm notifications; documents that are
        /// not TagsGroupDocument are skipped.
        /// </summary>
        private void LoadAlarmNotifications()
        {
            foreach (IDocument curDoc in new TagsGroupEditor.TGroupEditor().LoadAllDocuments())
            {
                TagsGroupEditor.TagsGroupDocument doc = curDoc as TagsGroupEditor.TagsGroupDocument;
                if (doc != null)
                {
                    GetAlarmNotification(doc);
                }
            }
        }

        /// <summary>
        /// Registers every notification item of the document against every tag with a non-empty
        /// name. For example, 3 named tags and 2 notification items give 6 AddAlarmNotification
        /// calls.
        /// </summary>
        private void GetAlarmNotification(TagsGroupEditor.TagsGroupDocument doc)
        {
            if (doc == null) return;
            foreach (TagsGroupEditor.TagsGroupItem tag in doc.Tags)
            {
                string tagName = tag.TagName;
                if (!String.IsNullOrEmpty(tagName))
                {
                    foreach (TagsGroupEditor.AlarmNotificationItem alarm in doc.AlarmNotification.AlarmNotificationItems)
                    {
                        m_pAlarmManager.AddAlarmNotification(tagName, alarm);
                    }
                }
            }
        }

        /// <summary>
        /// Registers or removes retention for the event log. Days to keep falls back to 1 when
        /// unset or 0, so null gives 1, 0 gives 1 and 30 stays 30. Save type 1 uses the events
        /// table and its database manager; any other type uses the proprietary event file name.
        /// NeverDeleteEventsHistory removes the entry instead of adding one.
        /// </summary>
        private void ClearOldFilesAndDBRecords()
        {
            int? daysToKeep = ProjectSettingsHandler.DaysToKeepEvents;
            int iDaysToKeep = daysToKeep.GetValueOrDefault(1);
            if (iDaysToKeep == 0)
            {
                iDaysToKeep = 1;
            }

            if (ProjectSettingsHandler.SaveType == 1)
            {
                if (ProjectSettingsHandler.NeverDeleteEventsHistory)
                {
                    m_tHistoryRemover.RemoveDatabaseItem(m_pEventsManager.TableName);
                }
                else
                {
                    m_tHistoryRemover.AddDatabaseItem(m_pEventsManager.TableName, iDaysToKeep, m_pEventsManager.DatabaseManager, null);
                }
            }
            else
            {
                if (ProjectSettingsHandler.NeverDeleteEventsHistory)
                {
                    m_tHistoryRemover.RemoveProprietaryFile(EventsManager.AssembleFilename());
                }
                else
                {
                    m_tHistoryRemover.AddProprietaryFile(EventsManager.AssembleFilename(), iDaysToKeep);
                }
            }
        }
        /// <summary>
        /// Registers or removes history retention for one alarm item. Items without a tag are
        /// skipped, and database items (type 1) are also skipped when they have no connection
        /// string. Days 0 becomes 1 day; other values pass through unchanged.
        /// </summary>
        private void FinalizeAlarmItem(AlarmItem item)
        {
            if (item == null) return;
            if (string.IsNullOrWhiteSpace(item.Tag)) return;

            int iDaysToKeep = item.Days;
            if (item.Days == 0)
            {
                iDaysToKeep = 1;
            }

            if (item.AlarmType == 1)
            {
                if (string.IsNullOrEmpty(item.DatabaseConnection)) return;

                string tableName = m_pAlarmManager.GetItemTableName(item);
                if (item.NeverDeleteHistory)
                {
                    m_tHistoryRemover.RemoveDatabaseItem(tableName);
                }
                else
                {
                    m_tHistoryRemover.AddDatabaseItem(tableName, iDaysToKeep, m_pAlarmManager.DatabaseManager, null);
                }
            }
            else
            {
                // Any save type other than 1 keeps history in a proprietary file whose path is
                // derived from the tag.
                var sFilename = AlarmManager.ProprietaryFilePath(item.Tag);
                if (item.NeverDeleteHistory)
                {
                    m_tHistoryRemover.RemoveProprietaryFile(sFilename);
                }
                else
                {
                    m_tHistoryRemover.AddProprietaryFile(sFilename, iDaysToKeep);
                }
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// TagManager callback for a change to an alarm's enabled flag; it is forwarded to the
        /// alarm manager as is.
        /// </summary>
        void handleUpdateTagsAlarmEnabled(string tagName, int alarmId, bool enabled)
        {
            m_pAlarmManager.UpdateTagsAlarmEnabledChanged(tagName, alarmId, enabled);
        }

        /// <summary>
        /// AlarmsUtil callback. notifyConfig is passed as false, so the ids in alarms are treated
        /// as AlarmsUtil type codes and are converted in UpdateAlarmsStatus.
        /// </summary>
        void onTagsAlarm(string path, bool setDelete, Dictionary<string, List<int>> alarms, bool removeMonitoredTags)
        {
            UpdateAlarmConfig(path, setDelete, alarms, false, removeMonitoredTags);
        }

        /// <summary>
        /// Handles a tag adding or removing one alarm field at runtime. It finds the root
        /// TagManager and records the change in the tag's monitored list. That list is written into
        /// the root's .alm document through UpdateAlarmConfig, and on an add the new alarm is
        /// subscribed. A null tag, or one with no parent manager, is ignored.
        /// </summary>
        void onChangeTagsAlarm(ITag namedTag, AlarmFields alarmToAdd, bool nAddRemove)
        {
            TagManager parent = null;
            string tagGroup;
            string tagName;
            List<int> alarmsMonitored;

            if (namedTag == null) return;

            parent = namedTag.GetParent();

            // Climbs to the topmost manager; its name selects the alarm document, so a root named
            // "Plant" gives "Plant.alm".
            while (parent != null && parent.GetParent() != null)
            {
                parent = parent.GetParent();
            }

            if (parent == null) return;

            Dictionary<string, List<string>> groupsJoined = TagsGroupUtil.GetAllTagsGroup(false);

            Dictionary<string, List<int>> alarms = new Dictionary<string, List<int>>();

            tagGroup = parent.Name;
            // Keeps the text after the last '/', so "Plant/Line1/Temp" becomes "Temp". A name
            // without '/' is kept whole, because LastIndexOf returns -1 and nothing is removed.
            tagName = namedTag.Name.ValueString.Remove(0, namedTag.Name.ValueString.LastIndexOf('/') + 1);
            alarmsMonitored = m_pAlarmManager.GetTagMonitoredFields(tagName);

            // The monitored list uses 0 as the placeholder for no field. Adding Hi to [0] gives
            // [Hi], and removing Hi from [Hi] gives [0], so a removal here never leaves the list
            // empty.
            if (nAddRemove)
            {
                if (!alarmsMonitored.Contains((int)alarmToAdd))
                {
                    alarmsMonitored.Add((int)alarmToAdd);
                    if (alarmsMonitored.Contains(0))
                    {
                        alarmsMonitored.Remove(0);
                    }
                }
            }
            else
            {
                if (alarmsMonitored.Contains((int)alarmToAdd))
                {
                    alarmsMonitored.Remove((int)alarmToAdd);
                    if (alarmsMonitored.Count == 0) alarmsMonitored.Add(0);
                }
            }

            alarms.Add(tagName, alarmsMonitored);

            // setDelete takes nAddRemove, so on an add UpdateAlarmConfig also re-raises the tag's
            // active alarms. notifyConfig true marks the ids as AlarmFields values, which are ORed
            // into the item's Fields.
            UpdateAlarmConfig(tagGroup + ".alm", nAddRemove, alarms, true, false);

            // Only additions subscribe here; a removal leaves any existing entry in
            // m_aTagToAlarmEventMap untouched.
            if (nAddRemove)
            {
                // A numeric tag is handled and the method returns, so the boolean branch is
                // reached only for tags that are not numeric.
                ITagNumeric namedTagNumeric = namedTag as ITagNumeric;
                if (namedTagNumeric != null)
                {
                    handleNumericAlarmTag(namedTagNumeric, alarmToAdd, groupsJoined);
                    return;
                }

                ITagBool namedTagBoolean = namedTag as ITagBool;
                if (namedTagBoolean != null)
                {
                    handleBooleanAlarmTag(namedTagBoolean, alarmToAdd, groupsJoined);
                }
            }
        }

        /// <summary>
        /// Offers every alarm kind to the handlers; each handler call acts only if that kind is
        /// enabled on the tag. UpdateAlarmActive runs after all kinds have been handled. A tag that
        /// is both numeric and boolean goes through both blocks.
        /// </summary>
        private void prepareTag(ITag oTag, Dictionary<string, List<string>> groupsJoined)
        {
            ITagNumeric tagNumeric = oTag as ITagNumeric;
            ITagBool tagBool = oTag as ITagBool;

            if (tagNumeric != null)
            {
                handleNumericAlarmTag(tagNumeric, AlarmFields.LoLo, groupsJoined);
                handleNumericAlarmTag(tagNumeric, AlarmFields.Lo, groupsJoined);
                handleNumericAlarmTag(tagNumeric, AlarmFields.Hi, groupsJoined);
                handleNumericAlarmTag(tagNumeric, AlarmFields.HiHi, groupsJoined);
                handleNumericAlarmTag(tagNumeric, AlarmFields.Deviation, groupsJoined);
                handleNumericAlarmTag(tagNumeric, AlarmFields.Freeze, groupsJoined);
                handleNumericAlarmTag(tagNumeric, AlarmFields.WatchDog, groupsJoined);
                handleNumericAlarmTag(tagNumeric, AlarmFields.Enumeration, groupsJoined);
                tagNumeric.UpdateAlarmActive();
            }

            if (tagBool != null)
            {
                handleBooleanAlarmTag(tagBool, AlarmFields.True, groupsJoined);
                handleBooleanAlarmTag(tagBool, AlarmFields.False, groupsJoined);
                tagBool.UpdateAlarmActive();
            }
        }


        /// <summary>
        /// Each block acts only when AlarmToAdd is its field and that alarm is enabled on the tag.
        /// The block initialises the alarm's properties against the tag if the tag reports them
        /// uninitialised. It then subscribes the alarm state with the AlarmFields value as event
        /// id, and finally calls Check on the alarm.
        /// </summary>
        void handleNumericAlarmTag(ITagNumeric namedTagNumeric, AlarmFields AlarmToAdd, Dictionary<string, List<string>> groupsJoined)
        {
            if (AlarmToAdd == AlarmFields.Deviation && namedTagNumeric.IsDeviationAlarmEnabled)
            {
                if (!namedTagNumeric.IsPropertiesInitialized)
                {
                    namedTagNumeric.DeviationAlarm.initProperties(namedTagNumeric);
                }

                // The id passed here becomes ev.Id, which OnEvent converts back to AlarmFields.
                subscribeAlarmEvent(namedTagNumeric, namedTagNumeric.DeviationAlarm.AlarmState, namedTagNumeric.DeviationAlarm, (int)AlarmFields.Deviation, groupsJoined, true);
                namedTagNumeric.DeviationAlarm.Check();
            }

            if (AlarmToAdd == AlarmFields.Freeze && namedTagNumeric.IsFreezeAlarmEnabled)
            {
                if (!namedTagNumeric.IsPropertiesInitialized)
                {
                    namedTagNumeric.FreezeAlarm.initProperties(namedTagNumeric);
                }

                subscribeAlarmEvent(namedTagNumeric, namedTagNumeric.FreezeAlarm.AlarmState, namedTagNumeric.FreezeAlarm, (int)AlarmFields.Freeze, groupsJoined, true);
                namedTagNumeric.FreezeAlarm.Check();
            }

            if (AlarmToAdd == AlarmFields.Hi && namedTagNumeric.IsLimitAlarmHiEnabled)
            {
                if (!namedTagNumeric.IsPropertiesInitialized)
                {
                    namedTagNumeric.LimitAlarmHi.initProperties(namedTagNumeric);
                }

                subscribeAlarmEvent(namedTagNumeric, namedTagNumeric.LimitAlarmHi.AlarmState, namedTagNumeric.LimitAlarmHi, (int)AlarmFields.Hi, groupsJoined, true);
                namedTagNumeric.LimitAlarmHi.Check();
            }

            if (AlarmToAdd == AlarmFields.HiHi && namedTagNumeric.IsLimitAlarmHiHiEnabled)
            {
                if (!namedTagNumeric.IsPropertiesInitialized)
                {
                    namedTagNumeric.LimitAlarmHiHi.initProperties(namedTagNumeric);
                }

                subscribeAlarmEvent(namedTagNumeric, namedTagNumeric.LimitAlarmHiHi.AlarmState, namedTagNumeric.LimitAlarmHiHi, (int)AlarmFields.HiHi, groupsJoined, true);
                namedTagNumeric.LimitAlarmHiHi.Check();
            }

            if (AlarmToAdd == AlarmFields.Lo && namedTagNumeric.IsLimitAlarmLoEnabled)
            {
                if (!namedTagNumeric.IsPropertiesInitialized)
                {
                    namedTagNumeric.LimitAlarmLo.initProperties(namedTagNumeric);
                }

                subscribeAlarmEvent(namedTagNumeric, namedTagNumeric.LimitAlarmLo.AlarmState, namedTagNumeric.LimitAlarmLo, (int)AlarmFields.Lo, groupsJoined, true);
                namedTagNumeric.LimitAlarmLo.Check();
            }

            if (AlarmToAdd == AlarmFields.LoLo && namedTagNumeric.IsLimitAlarmLoLoEnabled)
            {
                if (!namedTagNumeric.IsPropertiesInitialized)
                {
                    namedTagNumeric.LimitAlarmLoLo.initProperties(namedTagNumeric);
                }

                subscribeAlarmEvent(namedTagNumeric, namedTagNumeric.LimitAlarmLoLo.AlarmState, namedTagNumeric.LimitAlarmLoLo, (int)AlarmFields.LoLo, groupsJoined, true);
                namedTagNumeric.LimitAlarmLoLo.Check();
            }

            if (AlarmToAdd == AlarmFields.WatchDog && namedTagNumeric.IsWatchDogAlarmEnabled)
            {
                if (!namedTagNumeric.IsPropertiesInitialized)
                {
                    namedTagNumeric.WatchDogAlarm.initProperties(namedTagNumeric);
                }

                subscribeAlarmEvent(namedTagNumeric, namedTagNumeric.WatchDogAlarm.AlarmState, namedTagNumeric.WatchDogAlarm, (int)AlarmFields.WatchDog, groupsJoined, true);
                namedTagNumeric.WatchDogAlarm.Check();
            }

            if (AlarmToAdd == AlarmFields.Enumeration && namedTagNumeric.IsEnumerationAlarmEnabled)
            {
                if (!namedTagNumeric.IsPropertiesInitialized)
                {
                    namedTagNumeric.EnumerationAlarm.initProperties(namedTagNumeric);
                }

                subscribeAlarmEvent(namedTagNumeric, namedTagNumeric.EnumerationAlarm.AlarmState, namedTagNumeric.EnumerationAlarm, (int)AlarmFields.Enumeration, groupsJoined, true);
                namedTagNumeric.EnumerationAlarm.Check();
            }
        }

        /// <summary>
        /// Same pattern as handleNumericAlarmTag for a boolean tag. The True and False alarms are
        /// separate objects, BooleanAlarm and BooleanAlarmFalse, each with its own state and
        /// subscription.
        /// </summary>
        void handleBooleanAlarmTag(ITagBool namedTagBoolean, AlarmFields AlarmToAdd, Dictionary<string, List<string>> groupsJoined)
        {
            if (AlarmToAdd == AlarmFields.True && namedTagBoolean.IsBooleanAlarmTrueEnabled)
            {
                if (!namedTagBoolean.IsPropertiesInitialized)
                {
                    namedTagBoolean.BooleanAlarm.initProperties(namedTagBoolean);
                }

                subscribeAlarmEvent(namedTagBoolean, namedTagBoolean.BooleanAlarm.AlarmState, namedTagBoolean.BooleanAlarm, (int)AlarmFields.True, groupsJoined, true);
                namedTagBoolean.BooleanAlarm.Check();
            }

            if (AlarmToAdd == AlarmFields.False && namedTagBoolean.IsBooleanAlarmFalseEnabled)
            {
                if (!namedTagBoolean.IsPropertiesInitialized)
                {
                    namedTagBoolean.BooleanAlarmFalse.initProperties(namedTagBoolean);
                }

                subscribeAlarmEvent(namedTagBoolean, namedTagBoolean.BooleanAlarmFalse.AlarmState, namedTagBoolean.BooleanAlarmFalse, (int)AlarmFields.False, groupsJoined, true);
                namedTagBoolean.BooleanAlarmFalse.Check();
            }
        }

        /// <summary>
        /// Walks a vector's elements with Reset and MoveNext. Each element's alarms are tagged with
        /// its parent manager's short name, and each element is recursed into through prepareTags.
        /// A DynamicVector holds its named mutex for the whole walk, acquired the same way as in
        /// LoadAlarmDocuments.
        /// </summary>
        private void prepareDynamicVector(AbstractVector oTag, Dictionary<string, List<string>> groupsJoined)
        {
            bool mutexCreated;

            if (oTag is DynamicVector)
            {
                ((DynamicVector)oTag).mutex = new Mutex(true, ((DynamicVector)oTag).AtomicName, out mutexCreated);

                if (!mutexCreated)
                {
                    mutexCreated = ((DynamicVector)oTag).mutex.WaitOne();
                }
            }

            oTag.Reset();

            while (oTag.MoveNext())
            {
                object currentVar = oTag.Current;

                if (currentVar is ITagNumeric)
                {
                    TagManager tagManager = ((ITagNumeric)currentVar).GetParent();
                    // Only elements whose manager is itself nested get a parent tag name. The name
                    // is the last '/' segment, so "Plant/Pumps/P1" gives "P1".
                    if (tagManager != null && tagManager.GetParent() != null)
                    {
                        string name = tagManager.Name.Split('/')[tagManager.Name.Split('/').Length - 1];
                        ((AbstractAlarm)((ITagNumeric)currentVar).LimitAlarmHi).SetParentTag(name);
                        ((AbstractAlarm)((ITagNumeric)currentVar).LimitAlarmHiHi).SetParentTag(name);
                        ((AbstractAlarm)((ITagNumeric)currentVar).LimitAlarmLo).SetParentTag(name);
                        ((AbstractAlarm)((ITagNumeric)currentVar).LimitAlarmLoLo).SetParentTag(name);
                        ((AbstractAlarm)((ITagNumeric)currentVar).DeviationAlarm).SetParentTag(name);
                        ((AbstractAlarm)((ITagNumeric)currentVar).FreezeAlarm).SetParentTag(name);
                        ((AbstractAlarm)((ITagNumeric)currentVar).WatchDogAlarm).SetParentTag(name);
                        ((AbstractAlarm)((ITagNumeric)currentVar).EnumerationAlarm).SetParentTag(name);
                    }

                }
                else if (currentVar is ITagBool)
                {
                    TagManager tagManager = ((ITagBool)currentVar).GetParent();
                    if (tagManager != null && tagManager.GetParent() != null)
                    {
                        string name = tagManager.Name.Split('/')[tagManager.Name.Split('/').Length - 1];
                        ((AbstractAlarm)((ITagBool)currentVar).BooleanAlarm).SetParentTag(name);
                        ((AbstractAlarm)((ITagBool)currentVar).BooleanAlarmFalse).SetParentTag(name);
                    }
                }

                // The recursion covers nested vectors, managers and plain tags alike.
                prepareTags(currentVar,groupsJoined);

            }

            if (oTag is DynamicVector)
            {
                ((DynamicVector)oTag).mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// For each child, the manager's last path segment is set as parent tag on every non-null
        /// alarm of a numeric child and on both alarms of a boolean child. The child is then
        /// prepared recursively. Unlike prepareDynamicVector, there is no check that the manager is
        /// nested.
        /// </summary>
        private void prepareTagManager(TagManager oTag, Dictionary<string, List<string>> groupsJoined)
        {
            foreach (object currentVar in oTag.Tags)
            {
                if (currentVar is ITagNumeric)
                {
                    string name = oTag.Name.Split('/')[oTag.Name.Split('/').Length - 1];

                    if (((ITagNumeric)currentVar).LimitAlarmHi != null)
                    {
                        ((AbstractAlarm)((ITagNumeric)currentVar).LimitAlarmHi).SetParentTag(name);
                    }

                    if (((ITagNumeric)currentVar).LimitAlarmHiHi != null)
                    {
                        ((AbstractAlarm)((ITagNumeric)currentVar).LimitAlarmHiHi).SetParentTag(name);
                    }

                    if (((ITagNumeric)currentVar).LimitAlarmLo != null)
                    {
                        ((AbstractAlarm)((ITagNumeric)currentVar).LimitAlarmLo).SetParentTag(name);
                    }

                    if (((ITagNumeric)currentVar).LimitAlarmLoLo != null)
                    {
                        ((AbstractAlarm)((ITagNumeric)currentVar).LimitAlarmLoLo).SetParentTag(name);
                    }

                    if (((ITagNumeric)currentVar).DeviationAlarm != null)
                    {
                        ((AbstractAlarm)((ITagNumeric)currentVar).DeviationAlarm).SetParentTag(name);
                    }

                    if (((ITagNumeric)currentVar).FreezeAlarm != null)
                    {
                        ((AbstractAlarm)((ITagNumeric)currentVar).FreezeAlarm).SetParentTag(name);
                    }

                    if (((ITagNumeric)currentVar).WatchDogAlarm != null)
                    {
                        ((AbstractAlarm)((ITagNumeric)currentVar).WatchDogAlarm).SetParentTag(name);
                    }

                    if (((ITagNumeric)currentVar).EnumerationAlarm != null)
                    {
                        ((AbstractAlarm)((ITagNumeric)currentVar).EnumerationAlarm).SetParentTag(name);
                    }

                }
                else if (currentVar is ITagBool)
                {
                    string name = oTag.Name.Split('/')[oTag.Name.Split('/').Length - 1];
                    ((AbstractAlarm)((ITagBool)currentVar).BooleanAlarm).SetParentTag(name);
                    ((AbstractAlarm)((ITagBool)currentVar).BooleanAlarmFalse).SetParentTag(name);
                }

                prepareTags(currentVar,groupsJoined);
            }
        }

        /// <summary>
        /// Dispatches on runtime type. ITag is tested first, so an object that is both a tag and a
        /// container is prepared as a tag; objects matching none of the three types are ignored.
        /// </summary>
        void prepareTags(object oTag, Dictionary<string, List<string>> groupsJoined)
        {
            if (oTag is ITag)
            {
                prepareTag((ITag)oTag, groupsJoined);
            }
            else if (oTag is TagManager)
            {
                prepareTagManager((TagManager)oTag, groupsJoined);
            }
            else if (oTag is AbstractVector)
            {
                prepareDynamicVector((AbstractVector)oTag, groupsJoined);
            }
        }

        /// <summary>
        /// Subscribes one asynchronous event on an alarm state. If the state is already mapped and
        /// its event is still subscribed, the method returns early, with no config update. If the
        /// mapped event is no longer subscribed, a fresh event is attached and replaces the map
        /// entry.
        /// </summary>
        private void subscribeAlarmEvent(ITag tag, ITagProperty alarmState, IAlarm alarm, int alarmId, Dictionary<string, List<string>> groupsJoined, bool updateConfig)
        {
            bool isNewEvent = true;

            if (m_aTagToAlarmEventMap.ContainsKey(alarmState))
            {
                if (alarmState.IsSubscribed(m_aTagToAlarmEventMap[alarmState]))
                {
                    return;
                }
                isNewEvent = false;
            }

            // The group string is refreshed before the event is built, so the alarm carried as
            // Info holds the current group.
            alarm.GroupString = m_pAlarmManager.GetTagGroup(alarm.TagName, groupsJoined);

            // The event carries the tag, the alarm as Info and the AlarmFields id; OnEvent reads
            // Info and Id back when the state changes.
            ITagEvent tagEvent = (ITagEvent)CreateEvent(EngEventType.Simple, TagEventType.Asynchronous);
            tagEvent.Tag = tag;
            tagEvent.Info = alarm;
            tagEvent.Id = alarmId;
            alarmState.Subscribe(tagEvent, true, false);

            if (isNewEvent)
            {
                m_aTagToAlarmEventMap.Add(alarmState, tagEvent);
            }
            else
            {
                m_aTagToAlarmEventMap[alarmState] = tagEvent;
            }

            // With updateConfig, the alarm's own AlarmType is added to the tag's monitored list,
            // dropping the 0 placeholder. The list is written into the root manager's .alm
            // document with notifyConfig true. setDelete is false, so no active alarms are
            // re-raised from here.
            if (updateConfig)
            {
                TagManager parent = tag != null ? tag.GetParent() : null;

                while (parent != null && parent.GetParent() != null)
                {
                    parent = parent.GetParent();
                }

                if (parent != null)
                {
                    Dictionary<string, List<int>> alarms = new Dictionary<string, List<int>>();
                    string tagName = tag.Name.ValueString.Split('/').Last();
                    List<int> alarmsMonitored = m_pAlarmManager.GetTagMonitoredFields(tagName);

                    if (!alarmsMonitored.Contains((int)alarm.AlarmType))
                    {
                        alarmsMonitored.Add((int)alarm.AlarmType);
                        if (alarmsMonitored.Contains(0))
                        {
                            alarmsMonitored.Remove(0);
                        }
                    }

                    alarms.Add(tagName, alarmsMonitored);

                    UpdateAlarmConfig(parent.Name + ".alm", false, alarms, true, false);
                }
            }
        }

        #endregion

        /// <summary>
        /// Creates the alarm, events and history managers and the subscription map. It registers
        /// the history and event query callbacks with AlarmsService and TagController, plus the
        /// event setter with AlarmsService. m_dtLastLoad is null on a new instance, so it is set to
        /// the construction time.
        /// </summary>
        public AEngine()
        {
            m_pAlarmManager = new AlarmManager();
            m_pEventsManager = new EventsManager();
            m_tHistoryRemover = new TimedTagRemover();
            m_aTagToAlarmEventMap = new Dictionary<ITagProperty, ITagEvent>();


            AlarmsService.RegisterOnGetAlarmHistoryItems(getAlarmHistoryItems);
            AlarmsService.RegisterOnGetOldestEvent(GetOldestEvent);
            AlarmsService.RegisterOnGetEvents(GetEvents);
            AlarmsService.RegisterOnSetEvent(OnSetEvent);

            TagController.RegisterOnGetAlarmHistoryEventItems(getAlarmHistoryItems);
            TagController.RegisterOnGetOldestEvent(GetOldestEvent);
            TagController.RegisterOnGetEvents(GetEvents);

            if (!m_dtLastLoad.HasValue)
            {
                m_dtLastLoad = DateTime.Now;
            }
        }

        #region AlarmsService bridges
        /// <summary>
        /// AlarmsUtil callback for configuration changes, forwarded to the alarm manager; it does
        /// nothing while the manager is missing.
        /// </summary>
        void opAlarmConfig(string path, int action, string tagName)
        {
            if (m_pAlarmManager == null)
            {
                return;
            }
            m_pAlarmManager.AlarmConfigChanged(path, action, tagName);

        }
        /// <summary>
        /// Applies monitored-field changes to the alarm items of one .alm document. The document
        /// comes from the cache, or is loaded and cached under its path; if it cannot be loaded,
        /// nothing happens. Items whose tag matches a key of alarms are re-registered through
        /// LoadConfig, and an empty id list only deactivates the item.
        /// </summary>
        void UpdateAlarmConfig(string path, bool setDelete, Dictionary<string, List<int>> alarms, bool notifyConfig, bool removeMonitoredTags)
        {
            if (m_lAlarmDocumentsModified == null)
            {
                m_lAlarmDocumentsModified = new ConcurrentDictionary<string, ADocument>();
            }

            ADocument doc = null;
            if (!m_lAlarmDocumentsModified.TryGetValue(path, out doc))
            {
                doc = AlarmsUtil.GetAlarmDocument(path);
                if (doc != null)
                {
                    m_lAlarmDocumentsModified.TryAdd(path, doc);
                }


            }

            if (doc != null)
            {
                // Groups are read once per call and shared by every status update in the loop.
                Dictionary<string, List<string>> groupsJoined = TagsGroupUtil.GetAllTagsGroup(false);

                foreach (AlarmItem item in doc.Alarms)
                {

                    // Keys are compared upper-cased, so a key "temp" matches an item tag "TEMP";
                    // the first matching key wins.
                    var tagName = alarms.Keys.FirstOrDefault(t => t.ToUpper() == item.Tag.ToUpper());
                    if (tagName != null)
                    {
                        List<int> alarmsMonitored;

                        // TryGetValue runs before notifyConfig is tested, so alarmsMonitored is
                        // set even when notifyConfig is false. With notifyConfig, each id is ORed
                        // into Fields: [Hi, HiHi] adds both flags, and a 0 placeholder changes
                        // nothing.
                        if (alarms.TryGetValue(tagName, out alarmsMonitored) && notifyConfig)
                        {
                            foreach (int alarm in alarmsMonitored)
                            {
                                item.Fields |= (AlarmFields)alarm;
                            }
                        }

                        if (alarmsMonitored != null)
                        {
                            LoadConfig(doc, item, (alarmsMonitored.Count > 0));
                        }

                        // Status is re-evaluated only on the set path, so already active alarms
                        // raise their events again. Config notifications carry AlarmFields values,
                        // AlarmsUtil's calls its type codes.
                        if (setDelete)
                        {
                            UpdateAlarmsStatus(item.Tag, alarms[tagName], groupsJoined, notifyConfig);
                        }

                    }
                }

                // Monitored tags are dropped only on the non-set path when the caller asks for it.
                // Every key is dropped, whether or not an item in this document matched it.
                if (removeMonitoredTags && !setDelete && alarms != null && alarms.Keys != null)
                {
                    foreach (string key in alarms.Keys)
                    {
                        m_pAlarmManager.RemoveMonitoredTag(key);
                    }

                }

            }
        }
        /// <summary>
        /// Re-raises the currently active alarms of one runtime tag for the listed ids. Empty
        /// names, missing tags, dummy tags and objects that are not ITag are skipped.
        /// </summary>
        void UpdateAlarmsStatus(string tagName, List<int> alarmIds, Dictionary<string, List<string>> groupsJoined, bool idsAreFields)
        {
            if (!string.IsNullOrEmpty(tagName))
            {
                ITypeString oTag = TagManager.GetRuntimeTagFromTagName(tagName);
                if (oTag != null && !TagManager.IsDummyTag(oTag))
                {
                    ITag tag = oTag as ITag;

                    if (tag != null)
                    {
                        // AlarmsUtil's UpdateTags and SetSaveHist send type codes: 0-7 for LoLo, Lo,
                        // Hi, HiHi, Deviation, Freeze, WatchDog, Enumeration and 0-1 for a boolean's
                        // True and False. They are turned into AlarmFields values here.
                        if (!idsAreFields)
                        {
                            AlarmFields[] codes = tag is ITagNumeric
                                ? new[] { AlarmFields.LoLo, AlarmFields.Lo, AlarmFields.Hi, AlarmFields.HiHi, AlarmFields.Deviation, AlarmFields.Freeze, AlarmFields.WatchDog, AlarmFields.Enumeration }
                                : new[] { AlarmFields.True, AlarmFields.False };
                            // Each code indexes the array. For a numeric tag, code 2 becomes
                            // AlarmFields.Hi; for a boolean tag, code 1 becomes AlarmFields.False.
                            // Codes outside the array, such as 9 or -1, are dropped.
                            alarmIds = alarmIds.Where(id => id >= 0 && id < codes.Length).Select(id => (int)codes[id]).ToList();
                        }

                        if (tag is ITagNumeric)
                        {
                            // The ids here are AlarmFields flag values; 0 is the placeholder
                            // for no specific field.
                            if (alarmIds.Contains((int)AlarmFields.LoLo) && ((ITagNumeric)tag).IsLimitAlarmLoLoEnabled)
                            {
                                UpdateTagAlarmStatus(((ITagNumeric)tag).LimitAlarmLoLo, AlarmFields.LoLo, groupsJoined);
                            }

                            if (alarmIds.Contains((int)AlarmFields.Lo) && ((ITagNumeric)tag).IsLimitAlarmLoEnabled)
                            {
                                UpdateTagAlarmStatus(((ITagNumeric)tag).LimitAlarmLo, AlarmFields.Lo, groupsJoined);
                            }

                            if (alarmIds.Contains((int)AlarmFields.Hi) && ((ITagNumeric)tag).IsLimitAlarmHiEnabled)
                            {
                                UpdateTagAlarmStatus(((ITagNumeric)tag).LimitAlarmHi, AlarmFields.Hi, groupsJoined);
                            }

                            if (alarmIds.Contains((int)AlarmFields.HiHi) && ((ITagNumeric)tag).IsLimitAlarmHiHiEnabled)
                            {
                                UpdateTagAlarmStatus(((ITagNumeric)tag).LimitAlarmHiHi, AlarmFields.HiHi, groupsJoined);
                            }

                            if (alarmIds.Contains((int)AlarmFields.Deviation) && ((ITagNumeric)tag).IsDeviationAlarmEnabled)
                            {
                                UpdateTagAlarmStatus(((ITagNumeric)tag).DeviationAlarm, AlarmFields.Deviation, groupsJoined);
                            }

                            if (alarmIds.Contains((int)AlarmFields.Freeze) && ((ITagNumeric)tag).IsFreezeAlarmEnabled)
                            {
                                UpdateTagAlarmStatus(((ITagNumeric)tag).FreezeAlarm, AlarmFields.Freeze, groupsJoined);
                            }

                            if (alarmIds.Contains((int)AlarmFields.WatchDog) && ((ITagNumeric)tag).IsWatchDogAlarmEnabled)
                            {
                                UpdateTagAlarmStatus(((ITagNumeric)tag).WatchDogAlarm, AlarmFields.WatchDog, groupsJoined);
                            }

                            if (alarmIds.Contains((int)AlarmFields.Enumeration) && ((ITagNumeric)tag).IsEnumerationAlarmEnabled)
                            {
                                UpdateTagAlarmStatus(((ITagNumeric)tag).EnumerationAlarm, AlarmFields.Enumeration, groupsJoined);
                            }
                        }
                        else if (tag is ITagBool)
                        {
                            if (alarmIds.Contains((int)AlarmFields.True) && ((ITagBool)tag).IsBooleanAlarmTrueEnabled)
                            {
                                UpdateTagAlarmStatus(((ITagBool)tag).BooleanAlarm, AlarmFields.True, groupsJoined);
                            }

                            if (alarmIds.Contains((int)AlarmFields.False) && ((ITagBool)tag).IsBooleanAlarmFalseEnabled)
                            {
                                UpdateTagAlarmStatus(((ITagBool)tag).BooleanAlarmFalse, AlarmFields.False, groupsJoined);
                            }
                        }
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// Refreshes the alarm's group, then reports the alarm to the alarm manager only when its
        /// state value is above 0; an alarm whose state is 0 or below raises nothing.
        /// </summary>
        void UpdateTagAlarmStatus(IAlarm monitoredAlarm, AlarmFields alarmType, Dictionary<string, List<string>> groupsJoined)
        {
            monitoredAlarm.GroupString = m_pAlarmManager.GetTagGroup(monitoredAlarm.TagName, groupsJoined);
            if (monitoredAlarm.AlarmState.ValueInt > 0)
            {
                m_pAlarmManager.onAlarmEvent((IAlarm)((IAlarm)monitoredAlarm), alarmType);
            }

        }

        /// <summary>
        /// AlarmsService callback; null events are ignored and others go to the events manager.
        /// </summary>
        void OnSetEvent(EventItem ev)
        {
            if (ev != null)
            {
                m_pEventsManager.OnEvent(ev);
            }
        }


        #region CLI commands
        /// <summary>
        /// Returns events between start and end, newest first by OrderTime. Save type 0 reads one
        /// daily file per day in the range; any other type queries the database. When a filter
        /// names a sort property, the database rows are returned as queried, with no range filter
        /// or re-sort.
        /// </summary>
        public EventItem[] GetEvents(DateTime start, DateTime end, AlarmHistFilter eventHistFilter = null)
        {
            EventItem[] result = null;
            List<EventItem> AlarmEventList = new List<EventItem>();

            try
            {
                if (ProjectSettingsHandler.SaveType == 0)
                {
                    getEventsFromFiles(start, end, AlarmEventList);
                }
                else
                {
                    getEventsFromDatabase(start, end, AlarmEventList, eventHistFilter);

                    if (eventHistFilter != null && !String.IsNullOrEmpty(eventHistFilter.SortProperty))
                    {
                        result = AlarmEventList.ToArray();
                        return result;
                    }
                }

                // Both bounds are inclusive on EventTime, so for 08:00 to 09:00 an event at
                // exactly 09:00 is kept. This filter trims whatever the daily file reads return
                // outside the range.
                result = AlarmEventList.Where(oItem => oItem.EventTime >= start && oItem.EventTime <= end)
                    .OrderByDescending(oItem => oItem.OrderTime).ToArray();
            }
            finally
            {
                // The array is built before the finally block runs, so clearing the list does not
                // touch the result.
                AlarmEventList.Clear();
                AlarmEventList = null;
            }

            return result;
        }
        #endregion
        /// <summary>
        /// Alarm documents are watched in the "Alarms" directory; Starting sets the file pattern to
        /// "*.alm".
        /// </summary>
        protected override string WatchedDirectory { get { return "Alarms"; } }
        /// <summary>
        /// Order matters here. Event settings are copied into the events manager first, then
        /// LoadAlarmDocuments registers the retention entries before the history remover starts.
        /// The change callbacks are registered only after base.Starting, so the AlarmsUtil and
        /// TagManager handlers are not attached during the initial load.
        /// </summary>
        protected override void Starting()
        {
            m_pEventsManager.DaysToKeep = ProjectSettingsHandler.DaysToKeepEvents;
            m_pEventsManager.NeverDeleteHistory = ProjectSettingsHandler.NeverDeleteEventsHistory;
            m_pEventsManager.SaveToFile = ProjectSettingsHandler.SaveEventsToDisk;

            RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.System, string.Format(StringTable.StartingEngine, StringTable.AEditor_Name));
            LoadAlarmDocuments();

            m_sWatchedExtension = "*.alm";
            m_tHistoryRemover.Start();

            base.Starting();

            AlarmsUtil.RegisterUpdateTagsAlarmEvent(onTagsAlarm);
            AlarmsUtil.RegisterUpdateAlarmConfigEvent(opAlarmConfig);
            TagManager.RegisterUpdateTagsAlarmEvent(onChangeTagsAlarm);
            TagManager.RegisterUpdateTagsAlarmEnabled(handleUpdateTagsAlarmEnabled);
            TagController.RegisterOnGetOldestEvent(GetOldestEvent);
            TagController.RegisterOnGetEvents(GetEvents);

            RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.System, string.Format(StringTable.StartedEngine, StringTable.AEditor_Name));
        }
        /// <summary>
        /// The history remover is restarted before the base engine reloads.
        /// </summary>
        protected override void Reloading()
        {
            RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.System, string.Format(StringTable.ReloadingEngine, StringTable.AEditor_Name));

            m_tHistoryRemover.Restart();
            base.Reloading();

            RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.System, string.Format(StringTable.ReloadedEngine, StringTable.AEditor_Name));
        }
        /// <summary>
        /// Detaches every subscribed alarm event, drops the document cache, removes the callbacks
        /// registered in Starting and stops the history remover, all before the base engine stops.
        /// </summary>
        protected override void Stopping()
        {
            RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.System, string.Format(StringTable.StoppingEngine, StringTable.AEditor_Name));

            foreach (KeyValuePair<ITagProperty, ITagEvent> alarmEvent in m_aTagToAlarmEventMap)
            {
                // The same Subscribe call used for attaching, with its first flag false.
                alarmEvent.Key.Subscribe(alarmEvent.Value, false, false);
            }

            if (m_lAlarmDocumentsModified != null)
            {
                m_lAlarmDocumentsModified.Clear();
                m_lAlarmDocumentsModified = null;
            }

            TagController.UnregisterOnGetOldestEvent(GetOldestEvent);
            TagController.UnregisterOnGetEvents(GetEvents);

            AlarmsUtil.UnregisterUpdateTagsAlarmEvent(onTagsAlarm);
            AlarmsUtil.UnregisterUpdateAlarmConfigEvent(opAlarmConfig);
            TagManager.UnregisterUpdateTagsAlarmEvent(onChangeTagsAlarm);
            TagManager.UnregisterUpdateTagsAlarmEnabled(handleUpdateTagsAlarmEnabled);

            m_tHistoryRemover.Stop();

            base.Stopping();
            RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.System, string.Format(StringTable.StoppedEngine, StringTable.AEditor_Name));
        }

        /// <summary>
        /// Runs base processing, then starts a background merge when alarm or event redundancy
        /// files are pending.
        /// </summary>
        public override void ProcessTasks()
        {
            base.ProcessTasks();

            if (RedundancyHelper.HasALRFileToProcess)
            {
                // Both merges share one task slot, so a new merge starts only when no task has run
                // yet or the previous one has finished, whether completed, faulted or canceled.
                if (m_HistoryMoveTask == null || m_HistoryMoveTask.IsCompleted)
                {
                    m_HistoryMoveTask = Task.Run(processAlarmHistoryFileMerging);
                }
            }

            // This check follows the alarm one. If an alarm merge was just started, its task is
            // not complete, so the event merge waits for a later call.
            if (RedundancyHelper.HasEVFileToProcess)
            {
                if (m_HistoryMoveTask == null || m_HistoryMoveTask.IsCompleted)
                {
                    m_HistoryMoveTask = Task.Run(processEventHistoryFileMerging);
                }
            }
        }

        #region Default Events
        /// <summary>
        /// Turns a subscribed alarm state event into an alarm manager call. An event reaches the
        /// manager only when its Info implements IAlarmEnabled, the alarm is enabled and the tag
        /// name is not blank. ev.Id, set in subscribeAlarmEvent, becomes the AlarmFields value.
        /// </summary>
        public override void OnEvent(IEvent ev)
        {

            IAlarm item = ev.Info as IAlarm;

            if (item == null)
                return;

            if (item is IAlarmEnabled)
            {
                if (!((IAlarmEnabled)item).IsEnabled.ValueBool)
                    return;

                if (!string.IsNullOrEmpty(item.TagName.Trim()))
                {
                    m_pAlarmManager.onAlarmEvent(item, (AlarmFields)Enum.ToObject(typeof(AlarmFields), ev.Id));
                }
            }
        }
        /// <summary>
        /// Collects alarm history for the requested tag and field pairs. Pairs are grouped by alarm
        /// document into file queries (save type 0) and database queries (save type 1), and other
        /// types are resolved through the tag's document. Tag names starting with '#' are skipped.
        /// Database results are added before file results.
        /// </summary>
        public AlarmHistItem[] getAlarmHistoryItems(
            List<Tuple<string, Kernel.Alarm.AlarmFields>> itemsName,
            DateTime start,
            DateTime end,
            AlarmHistFilter alarmHistFilter)
        {
            List<AlarmHistItem> alarms = new List<AlarmHistItem>();
            Dictionary<string, List<Tuple<string, Kernel.Alarm.AlarmFields>>> tsdbItems = new Dictionary<string, List<Tuple<string, Kernel.Alarm.AlarmFields>>>();

            try
            {
                // The cache serves as a per-call lookup for the default branch and is emptied
                // again once grouping is done.
                if (m_lAlarmDocumentsModified == null)
                {
                    m_lAlarmDocumentsModified = new ConcurrentDictionary<string, ADocument>();
                }
                else
                {
                    m_lAlarmDocumentsModified.Clear();
                }

                Dictionary<string, Dictionary<string, List<AlarmFields>>> alarmDocItems = new Dictionary<string, Dictionary<string, List<AlarmFields>>>();

                foreach (Tuple<string, Kernel.Alarm.AlarmFields> tagName in itemsName)
                {
                    if (tagName.Item1.StartsWith('#')) continue;
                    string alarmDoc = m_pAlarmManager.GetTagAlarmDocument(tagName.Item1, tagName.Item2);
                    int alarmType = m_pAlarmManager.GetTagSaveType(tagName.Item1, tagName.Item2);
                    ADocument alarm = null;
                    switch (alarmType)
                    {
                        case 0:
                            if (!alarmDocItems.TryGetValue(alarmDoc, out Dictionary<string, List<AlarmFields>> documentTags))
                            {
                                documentTags = new Dictionary<string, List<AlarmFields>>();
                                alarmDocItems.Add(alarmDoc, documentTags);
                            }

                            // Tag keys are upper-cased, so requests for "Temp" with Hi and "TEMP"
                            // with Lo share one entry holding [Hi, Lo].
                            if (!documentTags.TryGetValue(tagName.Item1.ToUpper(), out List<AlarmFields> alarmTags))
                            {
                                alarmTags = new List<AlarmFields>();
                                documentTags.Add(tagName.Item1.ToUpper(), alarmTags);
                            }
                            alarmTags.Add(tagName.Item2);

                            break;
                        case 1: //Database
                            // Here alarm is set only when the default branch resolved the
                            // document; otherwise the key is the document name returned by
                            // GetTagAlarmDocument.
                            string documentName = alarm == null ? alarmDoc : alarm.Name;

                            if (!tsdbItems.TryGetValue(documentName, out List<Tuple<string, Kernel.Alarm.AlarmFields>> documentTagsTsdb))
                            {
                                documentTagsTsdb = new List<Tuple<string, Kernel.Alarm.AlarmFields>>();
                                tsdbItems.Add(documentName, documentTagsTsdb);
                            }

                            documentTagsTsdb.Add(new Tuple<string, Kernel.Alarm.AlarmFields>(tagName.Item1, tagName.Item2));
                            break;
                        // A tag whose save type is neither 0 nor 1 is resolved through its alarm
                        // document, and the resolved type and name select the query set it is
                        // added to.
                        default:
                            string alarmDocument = AlarmsUtil.GetAlarmDocumentNameByTagName(tagName.Item1);
                            if (alarmDocument != null)
                            {
                                if (!m_lAlarmDocumentsModified.TryGetValue(alarmDocument, out alarm))
                                {
                                    alarm = AlarmsUtil.GetAlarmDocument(alarmDocument);
                                    if (alarm != null)
                                    {
                                        m_lAlarmDocumentsModified.TryAdd(alarmDocument, alarm);
                                    }
                                }

                                if (alarm != null)
                                {
                                    alarmType = alarm.AlarmType;
                                    alarmDoc = alarm.Name;
                                    // goto sends the resolved tag to the matching case; a document
                                    // of any other type adds nothing for that tag.
                                    if (alarmType == 0) goto case 0;
                                    if (alarmType == 1) goto case 1;
                                }
                            }
                            break;
                    }
                }

                if (m_lAlarmDocumentsModified != null)
                {
                    m_lAlarmDocumentsModified.Clear();
                }

                // When more than one database document is queried with the same filter, its Limit
                // is set to -1 before any query runs.
                if (tsdbItems.Count > 1 && alarmHistFilter != null)
                {
                    alarmHistFilter.Limit = -1;
                }

                foreach (var alarmDocument in tsdbItems)
                {
                    getAlarmDataFromDB(alarmDocument.Key, alarmDocument.Value, start, end, alarms, alarmHistFilter);
                }

                foreach (var alarmDocument in alarmDocItems)
                {
                    getAlarmDataFromFile(alarmDocument.Key, alarmDocument.Value, start, end, alarms, alarmHistFilter);
                }

                return alarms.ToArray();
            }
            finally
            {
                // The array is created before the finally block clears the list, so the returned
                // copy is unaffected.
                alarms.Clear();
            }
        }
        /// <summary>
        /// Reads one daily file per date in the range and keeps entries with OrderTime in [start,
        /// end). Entries outside the range are disposed and nulled in the list the manager
        /// returned. Kept entries are appended to alarms, which is also the return value. The early
        /// return also matters because getDateRange returns null when start is not before end.
        /// </summary>
        public List<AlarmHistItem> getAlarmDataFromFile(string alarmDoc,
            Dictionary<string, List<Kernel.Alarm.AlarmFields>> dicItems,
            DateTime start,
            DateTime end,
            List<AlarmHistItem> alarms,
            AlarmHistFilter alarmHistFilter = null)
        {
            if (start >= end)
            {
                return alarms;
            }

            List<DateTime> fileDays = getDateRange(start, end);
            foreach (DateTime fileDate in fileDays)
            {
                IList<AlarmHistItem> eventsFromFile = m_pAlarmManager.getAlarmDataFromFile(alarmDoc, dicItems, fileDate, alarmHistFilter);
                for (int i = 0; i < eventsFromFile.Count; i++)
                {
                    // For 08:00 to 09:00, an entry at 08:00 is kept and one at exactly 09:00 is
                    // disposed.
                    if (eventsFromFile[i].OrderTime >= start
                        && eventsFromFile[i].OrderTime < end)
                    {
                        alarms.Add(eventsFromFile[i]);
                    }
                    else
                    {
                        eventsFromFile[i].Dispose();
                        eventsFromFile[i] = null;
                    }
                }
            }

            return alarms;
        }
        /// <summary>
        /// Appends database history for one document; an empty range or a null or empty document
        /// name adds nothing. The group expansion below changes alarmHistFilter in place, and its
        /// TagsGroup keeps the expanded lists after the call.
        /// </summary>
        private List<AlarmHistItem> getAlarmDataFromDB(string alarmDoc,
            List<Tuple<string, Kernel.Alarm.AlarmFields>> names,
            DateTime start,
            DateTime end,
            List<AlarmHistItem> alarms,
            AlarmHistFilter alarmHistFilter)
        {
            if (start >= end)
            {
                return alarms;
            }

            if (string.IsNullOrEmpty(alarmDoc))
            {
                return alarms;
            }

            List<object> groups;
            bool tagsGroupCleared = false;

            // The group filter is expanded into tag lists for the database query. The map is
            // cleared once before the first group, so every non-null group remains.
            if (alarmHistFilter != null && alarmHistFilter.Filters != null && alarmHistFilter.Filters.TryGetValue("Group", out groups))
            {
                foreach (object group in groups)
                {
                    if (group != null)
                    {
                        if (alarmHistFilter.TagsGroup == null)
                        {
                            alarmHistFilter.TagsGroup = new Dictionary<string, List<string>>();
                        }
                        else if (!tagsGroupCleared)
                        {
                            //can't confirm group changed, so we need to clear filter once per query
                            alarmHistFilter.TagsGroup.Clear();
                        }
                        tagsGroupCleared = true;
                        // A group listed twice is looked up and added only once.
                        if (!alarmHistFilter.TagsGroup.ContainsKey(group.ToString()))
                        {
                            List<string> tagsFromGroup = TagsGroupUtil.GetTagsFromGroup(group.ToString(), false);
                            alarmHistFilter.TagsGroup.Add(group.ToString(), tagsFromGroup);
                        }
                    }
                }
            }

            alarms.AddRange(m_pAlarmManager.getAlarmDataFromDB(alarmDoc, names, start, end, alarmHistFilter));

            return alarms;
        }
        /// <summary>
        /// Returns one timestamp per calendar day the range touches, each keeping start's time of
        /// day. A start on day 1 at 10:00 and an end on day 3 at 08:00 give day 1, day 2 and day 3,
        /// each at 10:00. Returns null when start is not before end.
        /// </summary>
        private List<DateTime> getDateRange(DateTime start, DateTime end)
        {
            if (start >= end)
            {
                return null;
            }

            List<DateTime> dates = new List<DateTime>();

            for (DateTime dt = start; dt.Date <= end.Date; dt = dt.AddDays(1))
            {
                dates.Add(new DateTime(dt.Ticks));
            }

            return dates;
        }
        /// <summary>
        /// Registered as a callback with AlarmsService and TagController, and answered by the
        /// events manager.
        /// </summary>
        private DateTime GetOldestEvent()
        {
            return m_pEventsManager.GetOldestEvent();
        }
        /// <summary>
        /// One file read per day from getDateRange; trimming to the exact range is left to
        /// GetEvents.
        /// </summary>
        private void getEventsFromFiles(DateTime start, DateTime end, List<EventItem> eventItems)
        {
            if (start >= end)
            {
                return;
            }

            List<DateTime> fileDays = getDateRange(start, end);

            foreach (DateTime fileDate in fileDays)
            {
                eventItems.AddRange(m_pEventsManager.getEventDataFromFile(fileDate));
            }
        }
        /// <summary>
        /// The filter is passed unchanged to the events manager; an empty or reversed range adds
        /// nothing.
        /// </summary>
        private void getEventsFromDatabase(DateTime start, DateTime end, List<EventItem> eventItems, AlarmHistFilter eventHistFilter)
        {
            if (start >= end)
            {
                return;
            }

            eventItems.AddRange(m_pEventsManager.getEventDataFromDB(start, end, eventHistFilter));
        }


        public override string EngineName
        {
            get
            {
                return "Alarms";
            }
        }
        public override bool IsSyncUpdate
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Runs on the shared background task started from ProcessTasks when alarm redundancy files
        /// are pending.
        /// </summary>
        private void processAlarmHistoryFileMerging()
        {
            m_pAlarmManager.ProcessAlarmHistoryRedundancyFileMerge();

        }
        /// <summary>
        /// Runs on the same shared task slot as the alarm merge, when event redundancy files are
        /// pending.
        /// </summary>
        private void processEventHistoryFileMerging()
        {
            m_pEventsManager.ProcessEventHistoryRedundancyFileMerge();
        }
        #endregion
    }
}
