/*
 * Runs the alarms engine, which connects configured alarm documents to runtime tags and serves
 * alarm and event history. At start, InitUpdateAlarmsDB registers every alarm item with
 * AlarmManager and schedules history cleanup through TimedTagRemover. It then walks the tag tree
 * and, through UpdateAEToken and AddEvent, subscribes a Register event to the state property of
 * each enabled alarm. Tag callbacks (MonitorAlarmChanged, MonitorEnableChanged) and AlarmsUtil
 * callbacks keep that wiring current while running, and OnEvent passes alarm state changes to
 * AlarmManager. History queries are split by save type between database reads and per-day file
 * reads. The cahceDoc document cache is shared by startup, callbacks and history queries.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using System.IO;
using System.Linq;
using Kernel.Helpers;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using AlarmsEditor;
using AlarmsEditor.Util;
using Editors;
using TagsGroupEditor;
using TagsGroupEditor.Util;
using Kernel.Tag;
using Kernel.Alarm;
using Kernel.Engine;
using Kernel.Messages;
using System.Collections.Concurrent;
using static Kernel.Tag.TagManager;
using WebAppServerApi.Controllers;

namespace AlarmsEngine
{
    /// <summary>
    /// Engine that owns one AlarmManager, one EventsManager and one TimedTagRemover. All of them
    /// are created in the constructor and shared by every method below.
    /// </summary>
    public class AEngine : AbstractEngine
    {
        #region properties
        private AlarmManager m_AlarmManager;
        public AlarmManager AlarmManager { get { return m_AlarmManager; } }
        private EventsManager m_EventsManager;
        public EventsManager EventsManager { get { return m_EventsManager; } }
        private TimedTagRemover m_tagRemover;
        /// <summary>
        /// Maps each subscribed alarm state property to the event that AddEvent subscribed on it.
        /// AddEvent uses it to avoid subscribing the same property twice, and Stopping uses it to
        /// unsubscribe every entry.
        /// </summary>
        private Dictionary<ITagProperty, ITagEvent> m_dicTagEvents;
        private DateTime? m_EventsOldestDay = null;
        /// <summary>
        /// Folder watched by the base engine; Starting sets the file pattern to "*.alm".
        /// </summary>
        protected override String WatchedDirectory { get { return "Alarms"; } }
        /// <summary>
        /// Cache of alarm documents keyed by document name, so that repeated lookups within one
        /// pass load a document only once. It is cleared at the start and end of InitUpdateAlarmsDB
        /// and of each history query, and it is set to null by Stopping; each user recreates it
        /// when it is null.
        /// </summary>
        private ConcurrentDictionary<string, ADocument> cahceDoc = null;
        /// <summary>
        /// The single background task that runs redundancy file merges. ProcessTasks reads it to
        /// keep two merges from running at the same time.
        /// </summary>
        private Task judgeTask = null;
        #endregion

        /// <summary>
        /// Startup pass. It registers every alarm item of every alarm document, schedules cleanup
        /// of alarm and event history, links tag groups to notifications, disposes the loaded
        /// documents, and then subscribes alarm events on every runtime tag. Starting calls it
        /// before the tag remover starts, so the cleanup items added here are in place when the
        /// remover runs.
        /// </summary>
        private void InitUpdateAlarmsDB()
        {
            IList<IDocument> listDocuments = new AlarmsEditor.AEditor().LoadAllDocuments();
            using (IEnumerator<IDocument> documents = listDocuments.GetEnumerator())
                while (documents.MoveNext())
                {
                    ADocument alarmDocument = documents.Current as ADocument;
                    if (null == alarmDocument)
                        continue;

                    foreach (AlarmItem alarmItem in alarmDocument.Alarms)
                    {
                        if (alarmItem == null)
                            continue;

                        // Registers the item with AlarmManager (activate = true), after copying
                        // group, save type and connection from its document onto it.
                        LoadConfig(alarmDocument, alarmItem, true);

                        // Items of the Instance alarm type are registered but get no history
                        // cleanup.
                        if (alarmItem.AlarmType != (int)Kernel.SCTypes.AlarmType.Instance)
                        {
                            ChkAlarmDBSpace(alarmItem);
                        }
                    }
                }

            // Event history storage is prepared only when events are saved to disk. A table check
            // happens only for the Once save type, which uses a database; other save types go
            // straight to file cleanup scheduling.
            if (ProjectSettingsHandler.SaveEventsToDisk)
            {
                if (ProjectSettingsHandler.SaveType == (int)Kernel.SCTypes.AlarmSaveType.Once)
                {
                    m_EventsManager.LoadDatabaseManager();
                    m_EventsManager.CheckTable();
                }
                ChkEventDBSpace();
            }

            // Notification links are added after all alarm items are registered and before the
            // documents are disposed.
            LinkGroupsToTagsAlarms();

            // The editor-loaded documents are disposed here. Alarm documents needed later are
            // loaded again through AlarmsUtil into cahceDoc.
            foreach (IDocument document in listDocuments)
            {
                ((IDisposable)document).Dispose();
            }
            listDocuments.Clear();

            // Takes a snapshot of the tag map so the loop below works on a fixed list.
            List<object> tags = TagManager.TagsMap.Values.ToList();
            // Loaded once and passed down through every UpdateAEToken call, so group lookup data
            // is not read again for each tag.
            Dictionary<string, List<string>> tagsMsgId = TagsGroupUtil.GetAllTagsGroup(false);
            if (cahceDoc != null)
                cahceDoc.Clear();
            else
                cahceDoc = new ConcurrentDictionary<string, ADocument>();

            foreach (object tag in tags)
            {
                bool created;
                // Opening a named Mutex with initiallyOwned = true gives ownership only when this
                // call creates it. If another holder already created it, created is false and
                // WaitOne blocks until ownership is acquired. Either way the thread owns the mutex
                // before UpdateAEToken touches the vector, and it releases it afterwards.
                if (tag is DynamicVector)
                {
                    (tag as DynamicVector).mutex = new Mutex(true, (tag as DynamicVector).AtomicName, out created);
                    if (!created)
                        created = (tag as DynamicVector).mutex.WaitOne();
                }
                UpdateAEToken(tag, tagsMsgId);
                if (tag is DynamicVector)
                {
                    (tag as DynamicVector).mutex.ReleaseMutex();
                }
            }
            // Documents cached during this pass by UpdateDicTagEvent are dropped once every tag is
            // processed.
            cahceDoc.Clear();
            tags.Clear();
        }

        /// <summary>
        /// Re-registers one alarm item with AlarmManager. The item is always removed first. When
        /// activate is false, it stays removed, which is how an item with no monitored fields is
        /// turned off. When activate is true, group, save type and connection are refreshed from
        /// the document before the item is added back, so a changed document replaces the old
        /// registration instead of duplicating it.
        /// </summary>
        public void LoadConfig(ADocument doc, AlarmItem item, bool activate)
        {
            if (doc == null)
                return;

            if (item == null)
                return;

            m_AlarmManager.RemoveAlarmItem(item);

            if (!activate)
                return;

            // The group is the document's full name relative to the editor folder and extension.
            item.Group = Kernel.Helpers.Paths.GetDocumentFullNameFromPath(doc.Path, doc.Editor.Path, doc.Editor.Extention);
            item.AlarmType = doc.AlarmType;
            item.DatabaseConnection = doc.DatabaseConnection;

            m_AlarmManager.AddAlarmItem(item);

            // A table check runs only for the Once save type.
            if (item.AlarmType == (int)Kernel.SCTypes.AlarmSaveType.Once)
            {
                m_AlarmManager.CheckTable(item);
            }
        }

        /// <summary>
        /// Schedules or cancels age-based cleanup of event history. A null DaysToKeepEvents counts
        /// as 1 day. A value of 0 returns before anything is added or removed, so an earlier
        /// schedule stays as it was. Database tables are used for the Once save type and
        /// proprietary files otherwise; NeverDeleteEventsHistory turns scheduling into removal of
        /// the cleanup item.
        /// </summary>
        private void ChkEventDBSpace()
        {
            int iDaysToKeep;
            int? daysToKeep = ProjectSettingsHandler.DaysToKeepEvents;
            if (daysToKeep.HasValue == false)
                iDaysToKeep = 1;
            else
                iDaysToKeep = (int)daysToKeep;

            if (iDaysToKeep == 0)
                return;

            if (ProjectSettingsHandler.SaveType == (int)Kernel.SCTypes.AlarmSaveType.Once)
            {
                if (ProjectSettingsHandler.NeverDeleteEventsHistory == false)
                    m_tagRemover.AddDatabaseItem(m_EventsManager.TableName, iDaysToKeep, m_EventsManager.DatabaseManager);
                else
                    m_tagRemover.RemoveDatabaseItem(m_EventsManager.TableName);
            }
            else
            {
                if (ProjectSettingsHandler.NeverDeleteEventsHistory == false)
                    m_tagRemover.AddProprietaryFile(EventsManager.AssembleFilename(), iDaysToKeep);
                else
                    m_tagRemover.RemoveProprietaryFile(EventsManager.AssembleFilename());
            }
        }

        /// <summary>
        /// Same scheduling as ChkEventDBSpace, but for one alarm item's history. Items without a
        /// tag are skipped. Unlike events, Days = 0 is raised to 1 here: Days 0 keeps 1 day, and
        /// Days 7 keeps 7 days.
        /// </summary>
        void ChkAlarmDBSpace(AlarmItem alarmItem)
        {
            if (alarmItem == null)
                return;

            int iDays;
            if (string.IsNullOrWhiteSpace(alarmItem.Tag))
                return;

            int nums = alarmItem.Days;
            iDays = nums == 0 ? 1 : nums;

            if (alarmItem.AlarmType == (int)Kernel.SCTypes.AlarmSaveType.Once)
            {
                string dbTableName = m_AlarmManager.GetItemTableName(alarmItem);

                if (alarmItem.NeverDeleteHistory == false)
                    m_tagRemover.AddDatabaseItem(dbTableName, iDays, m_AlarmManager.DatabaseManager);
                else
                    m_tagRemover.RemoveDatabaseItem(dbTableName);
            }
            else
            {
                // File save types key cleanup by the proprietary file path derived from the tag
                // name.
                string fileName = AlarmManager.ProprietaryFilePath(alarmItem.Tag);

                if (alarmItem.NeverDeleteHistory == false)
                    m_tagRemover.AddProprietaryFile(fileName, iDays);
                else
                    m_tagRemover.RemoveProprietaryFile(fileName);
            }

        }

        /// <summary>
        /// Loads every tag group document and registers its notifications against its tags.
        /// Documents that are not TagsGroupDocument are skipped.
        /// </summary>
        private void LinkGroupsToTagsAlarms()
        {
            foreach (IDocument document in new TagsGroupEditor.TGroupEditor().LoadAllDocuments())
            {
                TagsGroupDocument tagsGroup = document as TagsGroupDocument;
                if (tagsGroup == null)
                    continue;

                LinkTagToGroup(tagsGroup);
            }
        }

        /// <summary>
        /// Every non-empty tag name in the group receives every notification item of the group. For
        /// example, 3 tags and 2 items give 6 AddAlarmNotification calls.
        /// </summary>
        private void LinkTagToGroup(TagsGroupDocument tagsGroup)
        {
            if (tagsGroup == null)
                return;

            foreach (TagsGroupItem tag in tagsGroup.Tags)
            {
                string key = tag.TagName;
                if (string.IsNullOrEmpty(key))
                    continue;

                foreach (AlarmNotificationItem item in tagsGroup.AlarmNotification.AlarmNotificationItems)
                {
                    m_AlarmManager.AddAlarmNotification(key, item);
                }
            }
        }

        /// <summary>
        /// Walks one vector of tags under its named mutex (same acquire rule as in
        /// InitUpdateAlarmsDB). It gives each alarm of a nested numeric or boolean element the
        /// owning property's id, then recurses through UpdateAEToken.
        /// </summary>
        private void UpdateTagsVector(AbstractVector tagItems, Dictionary<string, List<string>> tagsMsgId)
        {
            bool created;
            if (tagItems is DynamicVector)
            {
                (tagItems as DynamicVector).mutex = new Mutex(true, tagItems.AtomicName, out created);
                if (!created)
                    created = (tagItems as DynamicVector).mutex.WaitOne();
            }
            // Reset rewinds the enumerator so a vector walked before is enumerated from its first
            // element.
            tagItems.Reset();
            while (tagItems.MoveNext())
            {
                var item = tagItems.Current;
                if (item is ITagNumeric)
                {
                    var tagProperty = (item as ITagNumeric)?.GetParent();
                    // Only elements whose parent property itself has a parent get a parent tag id.
                    if (tagProperty != null && tagProperty.GetParent() != null)
                    {
                        // The id is the last path segment with any index suffix cut off. For
                        // example, "Area/Pump1[3]" gives "Pump1[3]", which gives "Pump1".
                        string sId = tagProperty.Name.Split('/')[tagProperty.Name.Split('/').Length - 1];
                        sId = sId.Split('[')[0];
                        (item as ITagNumeric)?.LimitAlarmHi.SetParentTag(sId);
                        (item as ITagNumeric)?.LimitAlarmHiHi.SetParentTag(sId);
                        (item as ITagNumeric)?.LimitAlarmLo.SetParentTag(sId);
                        (item as ITagNumeric)?.LimitAlarmLoLo.SetParentTag(sId);
                        (item as ITagNumeric).DeviationAlarm.SetParentTag(sId);
                        (item as ITagNumeric).FreezeAlarm.SetParentTag(sId);
                        (item as ITagNumeric).WatchDogAlarm.SetParentTag(sId);
                        (item as ITagNumeric).EnumerationAlarm.SetParentTag(sId);
                    }
                }
                else if (item is ITagBool)
                {
                    var tagProperty = (item as ITagBool).GetParent();
                    if (tagProperty != null && tagProperty.GetParent() != null)
                    {
                        string sId = tagProperty.Name.Split('/')[tagProperty.Name.Split('/').Length - 1];
                        sId = sId.Split('[')[0];
                        (item as ITagBool)?.BooleanAlarm.SetParentTag(sId);
                        (item as ITagBool)?.BooleanAlarmFalse.SetParentTag(sId);
                    }
                }
                // Called for every element, whether or not it is numeric or boolean, so nested
                // groups and vectors are also walked.
                UpdateAEToken(item, tagsMsgId);
            }
            if (tagItems is DynamicVector)
            {
                (tagItems as DynamicVector).mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Walks the tags of one tag group. Numeric and boolean alarms get the group's last name
        /// segment as their parent id, and each child is then recursed into. Unlike the vector
        /// case, no "[...]" suffix is removed from this id. Each numeric alarm is set only when it
        /// is present.
        /// </summary>
        private void UpdateTagsGrou(TagManager tagManager, Dictionary<string, List<string>> tagsMsgId)
        {
            foreach (var item in tagManager.Tags)
            {
                if (item is ITagNumeric)
                {
                    string sId = tagManager.Name.Split('/')[tagManager.Name.Split('/').Length - 1];
                    if ((item as ITagNumeric)?.LimitAlarmHi != null)
                    {
                        (item as ITagNumeric)?.LimitAlarmHi.SetParentTag(sId);
                    }
                    if ((item as ITagNumeric)?.LimitAlarmHiHi != null)
                    {
                        (item as ITagNumeric)?.LimitAlarmHiHi.SetParentTag(sId);
                    }
                    if ((item as ITagNumeric)?.LimitAlarmLo != null)
                    {
                        (item as ITagNumeric)?.LimitAlarmLo.SetParentTag(sId);
                    }
                    if ((item as ITagNumeric)?.LimitAlarmLoLo != null)
                    {
                        (item as ITagNumeric)?.LimitAlarmLoLo.SetParentTag(sId);
                    }
                    if ((item as ITagNumeric)?.DeviationAlarm != null)
                    {
                        (item as ITagNumeric)?.DeviationAlarm.SetParentTag(sId);
                    }
                    if ((item as ITagNumeric)?.FreezeAlarm != null)
                    {
                        (item as ITagNumeric)?.FreezeAlarm.SetParentTag(sId);
                    }
                    if ((item as ITagNumeric)?.WatchDogAlarm != null)
                    {
                        (item as ITagNumeric)?.WatchDogAlarm.SetParentTag(sId);
                    }
                    if ((item as ITagNumeric)?.EnumerationAlarm != null)
                    {
                        (item as ITagNumeric)?.EnumerationAlarm.SetParentTag(sId);
                    }
                }
                else if (item is ITagBool)
                {
                    string sId = tagManager.Name.Split('/')[tagManager.Name.Split('/').Length - 1];
                    (item as ITagBool)?.BooleanAlarm.SetParentTag(sId);
                    (item as ITagBool)?.BooleanAlarmFalse.SetParentTag(sId);
                }
                UpdateAEToken(item, tagsMsgId);
            }
        }

        /// <summary>
        /// Dispatches on the runtime object's kind. A single tag gets its alarm events, a group
        /// walks its tags, and a vector walks its elements. The first match wins, and any other
        /// object is ignored.
        /// </summary>
        private void UpdateAEToken(object item, Dictionary<string, List<string>> tagsMsgId)
        {
            if (item is ITag)
            {
                UpdateTags(item as ITag, tagsMsgId);
                return;
            }
            if (item is TagManager)
            {
                UpdateTagsGrou(item as TagManager, tagsMsgId);
                return;
            }
            if (item is AbstractVector)
            {
                UpdateTagsVector(item as AbstractVector, tagsMsgId);
                return;
            }
        }

        /// <summary>
        /// Subscribes one Register event on an alarm's state property. If the property already has
        /// a stored event that it is still subscribed to, nothing is done, which prevents duplicate
        /// subscriptions on repeated walks. Otherwise a new event carrying the tag, the alarm and
        /// the AlarmFields id is subscribed and stored, replacing any stale entry. With top set,
        /// the alarm type is also recorded in the root group's alarm document.
        /// </summary>
        private void AddEvent(ITag entity, ITagProperty tagProperty, IAlarm alarm, int id, Dictionary<string, List<string>> tagsMsgId, bool top)
        {
            var create = true;
            if (m_dicTagEvents.ContainsKey(tagProperty))
            {
                if (tagProperty.IsSubscribed(m_dicTagEvents[tagProperty]))
                    return;

                create = false;
            }
            // Group text is resolved before the event is built, so OnEvent later passes
            // AlarmManager an alarm that already carries its group.
            alarm.GroupString = m_AlarmManager.GetTagGroup(alarm.TagName, tagsMsgId);
            var tagEvent = CreateEvent(EngEventType.Register, Kernel.Tag.TagEventType.Value) as Kernel.Tag.ITagEvent;
            tagEvent.Tag = entity;
            tagEvent.Info = alarm;
            // The id is an AlarmFields value cast to int. OnEvent converts it back to AlarmFields.
            tagEvent.Id = id;

            tagProperty.Subscribe(tagEvent, true, false);
            if (create)
            {
                m_dicTagEvents.Add(tagProperty, tagEvent);
            }
            else
            {
                m_dicTagEvents[tagProperty] = tagEvent;
            }
            if (top)
            {
                // Climbs to the root tag manager; its name plus ".alm" names the alarm document
                // that holds this tag.
                TagManager tagManager = entity?.GetParent();
                while (tagManager != null && tagManager.GetParent() != null)
                {
                    tagManager = tagManager.GetParent();
                }

                if (tagManager != null)
                {
                    Dictionary<string, List<int>> dicTags = new Dictionary<string, List<int>>();
                    // The document key is the tag's last path segment. For example,
                    // "Plant/Line/Tank1" gives "Tank1".
                    string sId = entity.Name.ValueString.Split('/').Last();
                    List<int> alarmIds = m_AlarmManager.GetTagMonitoredFields(sId);
                    // AlarmNone works as a placeholder for "no fields". It is dropped as soon as a
                    // real field is added.
                    if (alarmIds.Contains((int)alarm.AlarmType) == false)
                    {
                        alarmIds.Add((int)alarm.AlarmType);
                        if (alarmIds.Contains((int)AlarmFields.AlarmNone))
                            alarmIds.Remove((int)AlarmFields.AlarmNone);
                    }
                    dicTags.Add(sId, alarmIds);

                    // add = false, so UpdateDicTagEvent only merges fields into the document and
                    // re-registers the item; it does not start an active-alarm check from here.
                    UpdateDicTagEvent(tagManager.Name + ".alm", false, dicTags, true, false);
                }
            }

        }

        /// <summary>
        /// Forwards a tag's alarm enable change straight to AlarmManager.
        /// </summary>
        private void MonitorEnableChanged(string tagName, int AlarmeType, bool enable)
        {
            m_AlarmManager.UpdateTagsAlarmEnabledChanged(tagName, AlarmeType, enable);
        }
        /// <summary>
        /// Tag callback for an alarm field being added to or removed from a tag. It updates the
        /// monitored field list in the root document and re-registers the item. When the field was
        /// added, it also subscribes and checks the new alarm. Tags without a root tag manager are
        /// ignored.
        /// </summary>
        private void MonitorAlarmChanged(Kernel.Tag.ITag entity, AlarmFields item, bool add)
        {
            if (entity == null)
                return;

            TagManager tagManager = entity.GetParent();
            while (tagManager != null && tagManager.GetParent() != null)
            {
                tagManager = tagManager.GetParent();
            }

            if (tagManager == null)
                return;

            Dictionary<string, List<string>> tagsMsgId = TagsGroupUtil.GetAllTagsGroup(false);
            Dictionary<string, List<int>> dicTags = new Dictionary<string, List<int>>();
            // Keeps the text after the last '/'. With no '/', LastIndexOf gives -1, so Remove(0,
            // 0) keeps the whole name.
            string sId = entity.Name.ValueString.Remove(0, entity.Name.ValueString.LastIndexOf('/') + 1);
            List<int> alarmIds = m_AlarmManager.GetTagMonitoredFields(sId);
            if (add)
            {
                if (alarmIds.Contains((int)item) == false)
                {
                    alarmIds.Add((int)item);
                    if (alarmIds.Contains((int)AlarmFields.AlarmNone))
                        alarmIds.Remove((int)AlarmFields.AlarmNone);
                }
            }
            else if (alarmIds.Contains((int)item))
            {
                alarmIds.Remove((int)item);
                // Removing the last field leaves AlarmNone rather than an empty list. For example,
                // removing Hi from [Hi] gives [AlarmNone].
                if (alarmIds.Count == 0)
                    alarmIds.Add((int)AlarmFields.AlarmNone);
            }
            dicTags.Add(sId, alarmIds);

            // updateFields = true, so the ids are merged into the item as AlarmFields flags. add
            // is passed through, so active alarms are re-checked only for additions.
            UpdateDicTagEvent(tagManager.Name + ".alm", add, dicTags, true, false);

            // On removal nothing is unsubscribed here. Only additions subscribe the new alarm.
            if (add)
            {
                ITagNumeric numericItem = entity as ITagNumeric;
                if (numericItem != null)
                {
                    UpdateDicTagEvent(numericItem, item, tagsMsgId);
                    return;
                }
                ITagBool booleanItem = entity as ITagBool;
                if (booleanItem != null)
                {
                    UpdateBooleanAlarm(booleanItem, item, tagsMsgId);
                }
            }
        }
        /// <summary>
        /// Subscribes and checks every enabled alarm of one tag. Each UpdateDicTagEvent or
        /// UpdateBooleanAlarm call handles only the field passed to it, so numeric tags need the
        /// eight calls and boolean tags the two.
        /// </summary>
        private void UpdateTags(Kernel.Tag.ITag entity, Dictionary<string, List<string>> tagsMsgId)
        {
            ITagNumeric numericItem = null;
            ITagBool booleanItem = null;

            numericItem = entity as ITagNumeric;
            booleanItem = entity as ITagBool;

            if (numericItem != null)
            {
                UpdateDicTagEvent(numericItem, AlarmFields.AlarmLoLo, tagsMsgId);
                UpdateDicTagEvent(numericItem, AlarmFields.AlarmLo, tagsMsgId);
                UpdateDicTagEvent(numericItem, AlarmFields.AlarmHi, tagsMsgId);
                UpdateDicTagEvent(numericItem, AlarmFields.AlarmHiHi, tagsMsgId);
                UpdateDicTagEvent(numericItem, AlarmFields.AlarmDeviation, tagsMsgId);
                UpdateDicTagEvent(numericItem, AlarmFields.AlarmFreeze, tagsMsgId);
                UpdateDicTagEvent(numericItem, AlarmFields.AlarmWatchDog, tagsMsgId);
                UpdateDicTagEvent(numericItem, AlarmFields.AlarmState, tagsMsgId);
                // Runs after all alarm kinds are subscribed and checked.
                numericItem.UpdateAlarmActive();
            }
            if (booleanItem != null)
            {
                UpdateBooleanAlarm(booleanItem, AlarmFields.AlarmBoolenaTrue, tagsMsgId);
                UpdateBooleanAlarm(booleanItem, AlarmFields.AlarmBooleanFalse, tagsMsgId);
                booleanItem.UpdateAlarmActive();
            }
        }

        /// <summary>
        /// For the requested boolean field, when it is enabled: initialises the alarm's properties
        /// if the tag has not done so, subscribes its state through AddEvent, and evaluates it with
        /// Check.
        /// </summary>
        private void UpdateBooleanAlarm(Kernel.Tag.ITagBool entity, AlarmFields item, Dictionary<string, List<string>> tagsMsgId)
        {
            if (item == Kernel.Alarm.AlarmFields.AlarmBoolenaTrue && entity.IsBooleanAlarmTrueEnabled)
            {
                if (entity.IsPropertiesInitialized == false)
                {
                    entity.BooleanAlarm.initProperties(entity);
                }
                AddEvent(entity, entity.BooleanAlarm.AlarmState, entity.BooleanAlarm, (int)Kernel.Alarm.AlarmFields.AlarmBoolenaTrue, tagsMsgId, true);

                entity.BooleanAlarm.Check();
            }
            if (item == Kernel.Alarm.AlarmFields.AlarmBooleanFalse && entity.IsBooleanAlarmFalseEnabled)
            {
                if (entity.IsPropertiesInitialized == false)
                {
                    entity.BooleanAlarmFalse.initProperties(entity);
                }
                AddEvent(entity, entity.BooleanAlarmFalse.AlarmState, entity.BooleanAlarmFalse, (int)Kernel.Alarm.AlarmFields.AlarmBooleanFalse, tagsMsgId, true);

                entity.BooleanAlarmFalse.Check();
            }
        }

        /// <summary>
        /// Numeric counterpart of UpdateBooleanAlarm. At most one branch matches the given field.
        /// In each branch, AddEvent runs before Check, so the subscription on AlarmState is in
        /// place when Check evaluates the alarm.
        /// </summary>
        private void UpdateDicTagEvent(Kernel.Tag.ITagNumeric entity, AlarmFields item, Dictionary<string, List<string>> tagsMsgId)
        {
            if (item == Kernel.Alarm.AlarmFields.AlarmDeviation && entity.IsDeviationAlarmEnabled)
            {
                if (entity.IsPropertiesInitialized == false)
                {
                    entity.DeviationAlarm.initProperties(entity);
                }
                AddEvent(entity, entity.DeviationAlarm.AlarmState, entity.DeviationAlarm, (int)Kernel.Alarm.AlarmFields.AlarmDeviation, tagsMsgId, true);
                entity.DeviationAlarm.Check();
            }
            if (item == Kernel.Alarm.AlarmFields.AlarmFreeze && entity.IsFreezeAlarmEnabled)
            {
                if (entity.IsPropertiesInitialized == false)
                {
                    entity.FreezeAlarm.initProperties(entity);
                }
                AddEvent(entity, entity.FreezeAlarm.AlarmState, entity.FreezeAlarm, (int)Kernel.Alarm.AlarmFields.AlarmFreeze, tagsMsgId, true);
                entity.FreezeAlarm.Check();
            }
            if (item == Kernel.Alarm.AlarmFields.AlarmHi && entity.IsLimitAlarmHiEnabled)
            {
                if (entity.IsPropertiesInitialized == false)
                {
                    entity.LimitAlarmHi.initProperties(entity);
                }
                AddEvent(entity, entity.LimitAlarmHi.AlarmState, entity.LimitAlarmHi, (int)Kernel.Alarm.AlarmFields.AlarmHi, tagsMsgId, true);
                entity.LimitAlarmHi.Check();
            }
            if (item == Kernel.Alarm.AlarmFields.AlarmHiHi && entity.IsLimitAlarmHiHiEnabled)
            {
                if (entity.IsPropertiesInitialized == false)
                {
                    entity.LimitAlarmHiHi.initProperties(entity);
                }
                AddEvent(entity, entity.LimitAlarmHiHi.AlarmState, entity.LimitAlarmHiHi, (int)Kernel.Alarm.AlarmFields.AlarmHiHi, tagsMsgId, true);
                entity.LimitAlarmHiHi.Check();
            }
            if (item == Kernel.Alarm.AlarmFields.AlarmLo && entity.IsLimitAlarmLoEnabled)
            {
                if (entity.IsPropertiesInitialized == false)
                {
                    entity.LimitAlarmLo.initProperties(entity);
                }
                AddEvent(entity, entity.LimitAlarmLo.AlarmState, entity.LimitAlarmLo, (int)Kernel.Alarm.AlarmFields.AlarmLo, tagsMsgId, true);
                entity.LimitAlarmLo.Check();
            }
            if (item == Kernel.Alarm.AlarmFields.AlarmLoLo && entity.IsLimitAlarmLoLoEnabled)
            {
                if (entity.IsPropertiesInitialized == false)
                {
                    entity.LimitAlarmLoLo.initProperties(entity);
                }
                AddEvent(entity, entity.LimitAlarmLoLo.AlarmState, entity.LimitAlarmLoLo, (int)Kernel.Alarm.AlarmFields.AlarmLoLo, tagsMsgId, true);
                entity.LimitAlarmLoLo.Check();
            }
            if (item == Kernel.Alarm.AlarmFields.AlarmWatchDog && entity.IsWatchDogAlarmEnabled)
            {
                if (entity.IsPropertiesInitialized == false)
                {
                    entity.WatchDogAlarm.initProperties(entity);
                }
                AddEvent(entity, entity.WatchDogAlarm.AlarmState, entity.WatchDogAlarm, (int)Kernel.Alarm.AlarmFields.AlarmWatchDog, tagsMsgId, true);
                entity.WatchDogAlarm.Check();
            }
            if (item == Kernel.Alarm.AlarmFields.AlarmState && entity.IsEnumerationAlarmEnabled)
            {
                if (entity.IsPropertiesInitialized == false)
                {
                    entity.EnumerationAlarm.initProperties(entity);
                }
                AddEvent(entity, entity.EnumerationAlarm.AlarmState, entity.EnumerationAlarm, (int)Kernel.Alarm.AlarmFields.AlarmState, tagsMsgId, true);
                entity.EnumerationAlarm.Check();
            }
        }

        /// <summary>
        /// Creates the managers, then registers history and event callbacks with the gRPC alarm
        /// service and the web tag controller. Starting registers the two TagController callbacks
        /// again, and Stopping unregisters only those two.
        /// </summary>
        public AEngine()
        {
            m_AlarmManager = new AlarmManager();
            m_EventsManager = new EventsManager();
            m_tagRemover = new Kernel.Engine.TimedTagRemover();
            m_dicTagEvents = new Dictionary<ITagProperty, ITagEvent>();
            GrpcService.Services.AlarmsService.RegisterOnGetAlarmHistoryItems(getAlarmHistoryItems);
            WebAppServerApi.Controllers.TagController.RegisterOnGetAlarmHistoryEventItems(getAlarmHistoryItems);

            GrpcService.Services.AlarmsService.RegisterOnSetEvent(AEngine_OnEvent);

            GrpcService.Services.AlarmsService.RegisterOnGetEvents(GetEvents);
            m_EventsOldestDay = DateTime.Now;
            TagController.RegisterOnGetEvents(GetEvents);
            GrpcService.Services.AlarmsService.RegisterOnGetOldestEvent(GetEventOldestEventDay);
            WebAppServerApi.Controllers.TagController.RegisterOnGetOldestEvent(GetEventOldestEventDay);
        }

        /// <summary>
        /// AlarmsUtil callback. It passes updateFields = false, so the ids in tagsMonitor are type
        /// codes, and it uses backup as the removeMonitored flag.
        /// </summary>
        private void AlarmsUtil_UpdateTagsAlarmEvent(string path, bool add, Dictionary<string, List<int>> tagsMonitor, bool backup)
        {
            UpdateDicTagEvent(path, add, tagsMonitor, false, backup);
        }

        /// <summary>
        /// Applies a monitored field list to the items of one alarm document. The document comes
        /// from cahceDoc, or is loaded and cached on a miss; a missing document ends the call. Each
        /// item whose tag matches a key, ignoring case, is re-registered through LoadConfig. With
        /// updateFields, the ids are also merged as flags. With add, active alarms are re-checked.
        /// With removeMonitored and not add, every key is dropped from AlarmManager's monitored
        /// tags.
        /// </summary>
        private void UpdateDicTagEvent(string alarmDocName, bool add, Dictionary<string, List<int>> tagsMonitor, bool updateFields, bool removeMonitored)
        {
            if (cahceDoc == null)
                cahceDoc = new ConcurrentDictionary<string, ADocument>();

            ADocument alarmDocument = null;
            if (!cahceDoc.TryGetValue(alarmDocName, out alarmDocument))
            {
                alarmDocument = AlarmsUtil.GetAlarmDocument(alarmDocName);
                if (alarmDocument != null)
                    cahceDoc.TryAdd(alarmDocName, alarmDocument);
            }

            if (alarmDocument == null)
                return;

            Dictionary<string, List<string>> tagsMsgId = TagsGroupUtil.GetAllTagsGroup(false);
            foreach (AlarmItem alarmItem in alarmDocument.Alarms)
            {
                // Keys are matched case-insensitively by upper-casing both sides. For example, key
                // "tank1" matches item tag "TANK1".
                string tagKey = tagsMonitor.Keys.FirstOrDefault(t => t.ToUpper() == alarmItem.Tag.ToUpper());
                if (tagKey == null)
                    continue;

                List<int> fields;
                // TryGetValue runs before updateFields is tested, so fields is filled even when
                // updateFields is false and can still drive LoadConfig below.
                if (tagsMonitor.TryGetValue(tagKey, out fields) && updateFields)
                {
                    foreach (int field in fields)
                    {
                        alarmItem.Fields |= (AlarmFields)field;
                    }
                }
                // An empty list deactivates the item: LoadConfig removes it without adding it
                // back.
                if (fields != null)
                {
                    LoadConfig(alarmDocument, alarmItem, fields.Count > 0);
                }
                if (add)
                {
                    // The ids are fields only when updateFields is set. Otherwise they are the
                    // type codes mapped in CheckActiveAlarms.
                    CheckActiveAlarms(alarmItem.Tag, tagsMonitor[tagKey], tagsMsgId, updateFields);
                }
            }

            if (removeMonitored && !add && tagsMonitor != null && tagsMonitor.Keys != null)
            {
                foreach (string tagName in tagsMonitor.Keys)
                {
                    m_AlarmManager.RemoveMonitoredTag(tagName);
                }
            }
        }

        /// <summary>
        /// Re-reports alarms that are already active on a runtime tag, for the requested ids. Empty
        /// names, unknown or dummy runtime tags, and non-ITag results are skipped.
        /// </summary>
        private void CheckActiveAlarms(string tagName, List<int> alarmIds, Dictionary<string, List<string>> tagsMsgId, bool idsAreFields)
        {
            if (string.IsNullOrEmpty(tagName))
                return;

            ITypeString runtimeTag = TagManager.GetRuntimeTagFromTagName(tagName);
            if (runtimeTag == null || TagManager.IsDummyTag(runtimeTag))
                return;

            ITag tag = runtimeTag as ITag;
            if (tag == null)
                return;

            ITagNumeric numericItem = tag as ITagNumeric;
            // AlarmsUtil's calls send type codes: 0-7 for LoLo, Lo, Hi, HiHi, Deviation, Freeze,
            // WatchDog, State and 0-1 for boolean True and False. They are turned into AlarmFields
            // values here.
            if (!idsAreFields)
            {
                AlarmFields[] codes = numericItem != null
                    ? new[] { AlarmFields.AlarmLoLo, AlarmFields.AlarmLo, AlarmFields.AlarmHi, AlarmFields.AlarmHiHi, AlarmFields.AlarmDeviation, AlarmFields.AlarmFreeze, AlarmFields.AlarmWatchDog, AlarmFields.AlarmState }
                    : new[] { AlarmFields.AlarmBoolenaTrue, AlarmFields.AlarmBooleanFalse };
                // Codes outside the table are dropped. For example, a numeric tag with codes [2,
                // 9] gives [AlarmHi]; 9 is past the eight entries.
                alarmIds = alarmIds.Where(id => id >= 0 && id < codes.Length).Select(id => (int)codes[id]).ToList();
            }
            if (numericItem != null)
            {
                // The ids checked here are AlarmFields values, for numeric and boolean tags
                // alike.
                if (alarmIds.Contains((int)AlarmFields.AlarmLoLo) && numericItem.IsLimitAlarmLoLoEnabled)
                    CheckActiveAlarm(numericItem.LimitAlarmLoLo, AlarmFields.AlarmLoLo, tagsMsgId);
                if (alarmIds.Contains((int)AlarmFields.AlarmLo) && numericItem.IsLimitAlarmLoEnabled)
                    CheckActiveAlarm(numericItem.LimitAlarmLo, AlarmFields.AlarmLo, tagsMsgId);
                if (alarmIds.Contains((int)AlarmFields.AlarmHi) && numericItem.IsLimitAlarmHiEnabled)
                    CheckActiveAlarm(numericItem.LimitAlarmHi, AlarmFields.AlarmHi, tagsMsgId);
                if (alarmIds.Contains((int)AlarmFields.AlarmHiHi) && numericItem.IsLimitAlarmHiHiEnabled)
                    CheckActiveAlarm(numericItem.LimitAlarmHiHi, AlarmFields.AlarmHiHi, tagsMsgId);
                if (alarmIds.Contains((int)AlarmFields.AlarmDeviation) && numericItem.IsDeviationAlarmEnabled)
                    CheckActiveAlarm(numericItem.DeviationAlarm, AlarmFields.AlarmDeviation, tagsMsgId);
                if (alarmIds.Contains((int)AlarmFields.AlarmFreeze) && numericItem.IsFreezeAlarmEnabled)
                    CheckActiveAlarm(numericItem.FreezeAlarm, AlarmFields.AlarmFreeze, tagsMsgId);
                if (alarmIds.Contains((int)AlarmFields.AlarmWatchDog) && numericItem.IsWatchDogAlarmEnabled)
                    CheckActiveAlarm(numericItem.WatchDogAlarm, AlarmFields.AlarmWatchDog, tagsMsgId);
                if (alarmIds.Contains((int)AlarmFields.AlarmState) && numericItem.IsEnumerationAlarmEnabled)
                    CheckActiveAlarm(numericItem.EnumerationAlarm, AlarmFields.AlarmState, tagsMsgId);
            }
            else
            {
                ITagBool booleanItem = tag as ITagBool;
                if (booleanItem != null)
                {
                    if (alarmIds.Contains((int)AlarmFields.AlarmBoolenaTrue) && booleanItem.IsBooleanAlarmTrueEnabled)
                        CheckActiveAlarm(booleanItem.BooleanAlarm, AlarmFields.AlarmBoolenaTrue, tagsMsgId);
                    if (alarmIds.Contains((int)AlarmFields.AlarmBooleanFalse) && booleanItem.IsBooleanAlarmFalseEnabled)
                        CheckActiveAlarm(booleanItem.BooleanAlarmFalse, AlarmFields.AlarmBooleanFalse, tagsMsgId);
                }
            }
        }

        /// <summary>
        /// Refreshes the alarm's group text, and reports the alarm only when its state value is
        /// above 0. A state of 0 sends nothing.
        /// </summary>
        private void CheckActiveAlarm(IAlarm alarm, AlarmFields field, Dictionary<string, List<string>> tagsMsgId)
        {
            alarm.GroupString = m_AlarmManager.GetTagGroup(alarm.TagName, tagsMsgId);
            if (alarm.AlarmState.ValueInt > 0)
            {
                m_AlarmManager.onAlarmEvent(alarm, field);
            }
        }

        #region override
        /// <summary>
        /// AlarmsUtil callback for a changed document save type or connection. It is ignored when
        /// no AlarmManager exists.
        /// </summary>
        private void AlarmsUtil_UpdateAlarmConfigEvent(string tagAlarmDocName, int alarmType, string docConnection)
        {
            if (m_AlarmManager == null)
                return;
            m_AlarmManager.AlarmConfigChanged(tagAlarmDocName, alarmType, docConnection);
        }

        /// <summary>
        /// Copies event retention settings into EventsManager before InitUpdateAlarmsDB uses them.
        /// The tag remover starts only after that pass has queued its cleanup items. Runtime
        /// callbacks are registered after base.Starting, so configuration changes arrive only once
        /// the engine is wired.
        /// </summary>
        protected override void Starting()
        {
            m_EventsManager.DaysToKeep = ProjectSettingsHandler.DaysToKeepEvents;

            m_EventsManager.NeverDeleteHistory = ProjectSettingsHandler.NeverDeleteEventsHistory;

            m_EventsManager.SaveToFile = ProjectSettingsHandler.SaveEventsToDisk;

            Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info, Kernel.Messages.RuntimeSource.Engine, string.Format(StringTable.StartingEngine, StringTable.AEditor_Name));

            InitUpdateAlarmsDB();

            // Set before base.Starting runs.
            m_sWatchedExtension = "*.alm";

            m_tagRemover.Start();

            base.Starting();

            AlarmsUtil.RegisterUpdateTagsAlarmEvent(AlarmsUtil_UpdateTagsAlarmEvent);

            WebAppServerApi.Controllers.TagController.RegisterOnGetOldestEvent(GetEventOldestEventDay);
            TagController.RegisterOnGetEvents(GetEvents);

            AlarmsUtil.RegisterUpdateAlarmConfigEvent(AlarmsUtil_UpdateAlarmConfigEvent);

            Kernel.Tag.TagManager.RegisterUpdateTagsAlarmEvent(MonitorAlarmChanged);

            Kernel.Tag.TagManager.RegisterUpdateTagsAlarmEnabled(MonitorEnableChanged);

            Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info, Kernel.Messages.RuntimeSource.Engine, string.Format(StringTable.StartedEngine, StringTable.AEditor_Name));

        }
        /// <summary>
        /// Restarts cleanup scheduling, then lets the base engine reload.
        /// </summary>
        protected override void Reloading()
        {
            Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info, Kernel.Messages.RuntimeSource.Engine, string.Format(StringTable.ReloadingEngine, StringTable.AEditor_Name));

            m_tagRemover.Restart();

            base.Reloading();

            Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info, Kernel.Messages.RuntimeSource.Engine, string.Format(StringTable.ReloadedEngine, StringTable.AEditor_Name));
        }

        /// <summary>
        /// Undoes Starting. It unsubscribes every stored alarm event, drops the document cache and
        /// unregisters the runtime callbacks. The tag remover is stopped before base.Stopping runs.
        /// </summary>
        protected override void Stopping()
        {
            Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info, Kernel.Messages.RuntimeSource.Engine, string.Format(StringTable.StoppingEngine, StringTable.AEditor_Name));

            foreach (KeyValuePair<Kernel.Tag.ITagProperty, Kernel.Tag.ITagEvent> entry in m_dicTagEvents)
            {
                entry.Key.Subscribe(entry.Value, false, false);
            }
            if (cahceDoc != null)
            {
                cahceDoc.Clear();
                cahceDoc = null;
            }
            WebAppServerApi.Controllers.TagController.UnregisterOnGetOldestEvent(GetEventOldestEventDay);
            WebAppServerApi.Controllers.TagController.UnregisterOnGetEvents(GetEvents);

            AlarmsUtil.UnregisterUpdateTagsAlarmEvent(AlarmsUtil_UpdateTagsAlarmEvent);

            AlarmsUtil.UnregisterUpdateAlarmConfigEvent(AlarmsUtil_UpdateAlarmConfigEvent);

            Kernel.Tag.TagManager.UnregisterUpdateTagsAlarmEvent(MonitorAlarmChanged);

            Kernel.Tag.TagManager.UnregisterUpdateTagsAlarmEnabled(MonitorEnableChanged);

            m_tagRemover.Stop();

            base.Stopping();

            Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info, Kernel.Messages.RuntimeSource.Engine, string.Format(StringTable.StoppedEngine, StringTable.AEditor_Name));
        }

        public override void ProcessTasks()
        {
            // Base tasks run first. The redundancy merges below run off the calling thread.
            base.ProcessTasks();
            if (RedundancyHelper.HasALRFileToProcess)
            {
                // This one task is shared by both merges. A new merge starts only when no task has
                // run yet or the last one has finished, whether completed, faulted or cancelled,
                // and when both flags are set in one pass the event
                // merge sees the alarm task just started and waits for a later call.
                if (judgeTask == null || judgeTask.IsCompleted)
                    judgeTask = Task.Run(new Action(MergeAlarmFile));
            }
            if (RedundancyHelper.HasEVFileToProcess)
            {
                if (judgeTask == null || judgeTask.IsCompleted)
                    judgeTask = Task.Run(new Action(MergeEventFile));
            }
        }

        /// <summary>
        /// Handles a subscribed alarm state change. Only alarms that implement IAlarmEnabled, are
        /// enabled and have a non-blank tag name are passed on. Any other Info object is ignored.
        /// </summary>
        public override void OnEvent(IEvent ev)
        {
            var itemAlarm = ev.Info as Kernel.Alarm.IAlarm;
            if (itemAlarm == null)
                return;

            if (itemAlarm is Kernel.Alarm.IAlarmEnabled)
            {
                if (((Kernel.Alarm.IAlarmEnabled)itemAlarm).IsEnabled.ValueBool)
                {
                    if (!string.IsNullOrEmpty(itemAlarm.TagName.Trim()))
                    {
                        // ev.Id holds the AlarmFields value that AddEvent stored, and it is turned
                        // back into the enum here.
                        m_AlarmManager.onAlarmEvent(itemAlarm, (Kernel.Alarm.AlarmFields)Enum.ToObject(typeof(Kernel.Alarm.AlarmFields), ev.Id));
                    }
                }
            }

        }


        #endregion
        /// <summary>
        /// gRPC callback that records an event item; null items are ignored.
        /// </summary>
        private void AEngine_OnEvent(Kernel.Alarm.EventItem eventItem)
        {
            if (eventItem == null)
                return;

            m_EventsManager.OnEvent(eventItem);
        }

        /// <summary>
        /// Returns events with EventTime in [start, end], both ends included, newest OrderTime
        /// first. The Permanent save type reads per-day files, and any other type reads the
        /// database. A start that is not before end yields an empty array.
        /// </summary>
        public Kernel.Alarm.EventItem[] GetEvents(DateTime start, DateTime end)
        {
            List<Kernel.Alarm.EventItem> events = new List<Kernel.Alarm.EventItem>();
            try
            {
                if (ProjectSettingsHandler.SaveType == (int)Kernel.SCTypes.AlarmSaveType.Permanent)
                    getEventDataFromFile(start, end, events);
                else
                    getEventDataFromeDB(start, end, events);

                return events.Where(eventItem => eventItem.EventTime >= start && eventItem.EventTime <= end)
                    .OrderByDescending(eventItem => eventItem.OrderTime)
                    .ToArray();
            }
            finally
            {
                // The array is already built by the return expression when this runs, so clearing
                // the list does not affect the result.
                events.Clear();
                events = null;
            }
        }

        /// <summary>
        /// Answers an alarm history query for (tag, field) pairs. Each pair is grouped by storage,
        /// database or file, and by alarm document, so that each document is read once. The results
        /// of both kinds are collected in one list. Tags starting with '#' are skipped, and pairs
        /// whose save type cannot be resolved are left out.
        /// </summary>
        public Kernel.Alarm.AlarmHistItem[] getAlarmHistoryItems(List<Tuple<string, Kernel.Alarm.AlarmFields>> itemsName, DateTime start, DateTime end)
        {
            List<Kernel.Alarm.AlarmHistItem> list = new List<Kernel.Alarm.AlarmHistItem>();

            // Database requests grouped by document name: each document lists its (tag, field)
            // pairs.
            Dictionary<string, List<Tuple<string, Kernel.Alarm.AlarmFields>>> dbCache = new Dictionary<string, List<Tuple<string, Kernel.Alarm.AlarmFields>>>();
            try
            {
                if (cahceDoc == null)
                    cahceDoc = new ConcurrentDictionary<string, AlarmsEditor.ADocument>();
                else
                    cahceDoc.Clear();
                // File requests grouped by document name, then by upper-cased tag name, with the
                // list of fields for each tag. For example, ("Tank1", Hi) and ("tank1", Lo) in
                // document D give D → {"TANK1": [Hi, Lo]}.
                Dictionary<string, Dictionary<string, List<Kernel.Alarm.AlarmFields>>> proprietaryCache = new Dictionary<string, Dictionary<string, List<Kernel.Alarm.AlarmFields>>>();

                foreach (Tuple<string, Kernel.Alarm.AlarmFields> item in itemsName)
                {
                    if (item.Item1.StartsWith('#'))
                        continue;

                    // AlarmManager gives the document and save type registered for this tag and
                    // field.
                    string documentName = m_AlarmManager.GetTagAlarmDocument(item.Item1, item.Item2);
                    int iSaveType = m_AlarmManager.GetTagSaveType(item.Item1, item.Item2);
                    AlarmsEditor.ADocument alarmDocument = null;
                    // A tag the alarm manager does not know takes its save type and document
                    // from its alarm document, and is then cached like the others.
                    if (iSaveType != (int)Kernel.SCTypes.AlarmSaveType.Once && iSaveType != (int)Kernel.SCTypes.AlarmSaveType.Permanent)
                    {
                        string alarmDocumentName = AlarmsEditor.Util.AlarmsUtil.GetAlarmDocumentNameByTagName(item.Item1);
                        if (alarmDocumentName != null)
                        {
                            if (!cahceDoc.TryGetValue(alarmDocumentName, out alarmDocument))
                            {
                                alarmDocument = AlarmsUtil.GetAlarmDocument(alarmDocumentName);
                                if (alarmDocument != null)
                                    cahceDoc.TryAdd(alarmDocumentName, alarmDocument);
                            }
                            if (alarmDocument != null)
                            {
                                iSaveType = alarmDocument.AlarmType;
                                documentName = alarmDocument.Name;
                            }

                        }
                    }
                    if (iSaveType == (int)Kernel.SCTypes.AlarmSaveType.Once)
                    {
                        // documentName already holds the name of a document resolved above, so
                        // the key is always documentName.
                        string alarmDocName = alarmDocument == null ? documentName : alarmDocument.Name;
                        if (!dbCache.ContainsKey(alarmDocName))
                        {
                            dbCache.Add(alarmDocName, new List<Tuple<string, Kernel.Alarm.AlarmFields>>());
                        }
                        dbCache[alarmDocName].Add(new Tuple<string, Kernel.Alarm.AlarmFields>(item.Item1, item.Item2));
                    }
                    else if (iSaveType == (int)Kernel.SCTypes.AlarmSaveType.Permanent)
                    {
                        //缓存文档实体
                        Dictionary<string, List<Kernel.Alarm.AlarmFields>> docsCache;
                        if (!proprietaryCache.TryGetValue(documentName, out docsCache))
                        {
                            docsCache = new Dictionary<string, List<Kernel.Alarm.AlarmFields>>();
                            proprietaryCache.Add(documentName, docsCache);
                        }
                        //缓存实体中监控类型
                        List<Kernel.Alarm.AlarmFields> itemsCache;
                        if (!docsCache.TryGetValue(item.Item1.ToUpper(), out itemsCache))
                        {
                            itemsCache = new List<Kernel.Alarm.AlarmFields>();
                            docsCache.Add(item.Item1.ToUpper(), itemsCache);
                        }
                        itemsCache.Add(item.Item2);

                    }

                }
                // Documents cached for this query are dropped before the reads start.
                if (cahceDoc != null)
                {
                    cahceDoc.Clear();
                }


                // One database read per document.
                foreach (KeyValuePair<string, List<Tuple<string, Kernel.Alarm.AlarmFields>>> kv in dbCache)
                {
                    getAlarmDataFromDB(kv.Key, kv.Value
                         , start, end, list);

                }
                // One file read per document, which in turn reads one block per day.
                foreach (KeyValuePair<string, Dictionary<string, List<Kernel.Alarm.AlarmFields>>> kv in proprietaryCache)
                {
                    getAlarmDataFromFile(kv.Key, kv.Value
                     , start, end, list);
                }



                // ToArray runs before the finally block clears the list, so the returned array
                // keeps every item.
                return list.ToArray();
            }
            finally
            {
                list.Clear();
            }
        }
        /// <summary>
        /// Reads one document's proprietary history for each day block from start to end. It keeps
        /// items with OrderTime in [start, end), so end is excluded. Items outside that range are
        /// disposed, and their slots in the manager's returned list are set to null. Returns the
        /// same alarms list it was given.
        /// </summary>
        public List<Kernel.Alarm.AlarmHistItem> getAlarmDataFromFile(string alarmDoc, Dictionary<string, List<Kernel.Alarm.AlarmFields>> dicItems,
            DateTime start, DateTime end, List<Kernel.Alarm.AlarmHistItem> alarms)
        {
            // The start >= end check also keeps GetAlarmBlockDay from returning null into the
            // foreach.
            if (start >= end)
                return alarms;

            foreach (DateTime d in GetAlarmBlockDay(start, end))
            {
                var alarmItem = m_AlarmManager.getAlarmDataFromFile(alarmDoc, dicItems, d);
                for (int i = 0; i < alarmItem.Count; i++)
                {
                    if (alarmItem[i].OrderTime >= start && alarmItem[i].OrderTime < end)
                    {
                        alarms.Add(alarmItem[i]);
                    }
                    else
                    {
                        //释放
                        alarmItem[i].Dispose();
                        alarmItem[i] = null;
                    }
                }
            }
            return alarms;
        }
        /// <summary>
        /// Appends AlarmManager's database rows for one document. An empty range or an empty
        /// document name leaves the list unchanged.
        /// </summary>
        private List<Kernel.Alarm.AlarmHistItem> getAlarmDataFromDB(string alarmDocName, List<Tuple<string, Kernel.Alarm.AlarmFields>> items, DateTime start, DateTime end, List<Kernel.Alarm.AlarmHistItem> alarms)
        {
            if (start >= end)
                return alarms;

            if (string.IsNullOrEmpty(alarmDocName))
                return alarms;

            alarms.AddRange(m_AlarmManager.getAlarmDataFromDB(alarmDocName, items, start, end));
            return alarms;
        }
        /// <summary>
        /// Returns one DateTime per calendar day from start's date to end's date inclusive, each
        /// keeping start's time of day. For example, 10:30 on day 1 to 08:00 on day 3 gives day 1,
        /// 2 and 3 at 10:30. It returns null when start &gt;= end; every caller checks that case
        /// first.
        /// </summary>
        private List<DateTime> GetAlarmBlockDay(DateTime start, DateTime end)
        {
            if (start >= end)
                return null;
            List<DateTime> list = new List<DateTime>();
            for (DateTime i = start; i.Date <= end.Date; i = i.AddDays(1))
            {
                list.Add(new DateTime(i.Ticks));
            }
            return list;
        }
        /// <summary>
        /// Served to the gRPC service and the web controller as the oldest stored event day.
        /// </summary>
        private DateTime GetEventOldestEventDay()
        {
            return m_EventsManager.GetOldestEvent();
        }
        /// <summary>
        /// Adds every event from each day's file, unfiltered; GetEvents filters the range.
        /// </summary>
        private void getEventDataFromFile(DateTime start, DateTime end, List<Kernel.Alarm.EventItem> events)
        {
            if (start >= end)
                return;


            foreach (DateTime d in GetAlarmBlockDay(start, end))
            {
                events.AddRange(m_EventsManager.getEventDataFromFile(d));
            }
            return;
        }
        /// <summary>
        /// Database counterpart of getEventDataFromFile, read one day at a time.
        /// </summary>
        private void getEventDataFromeDB(DateTime start, DateTime end, List<Kernel.Alarm.EventItem> events)
        {
            if (start >= end)
                return;


            foreach (DateTime d in GetAlarmBlockDay(start, end))
            {
                events.AddRange(m_EventsManager.getEventDataFromDB(d));
            }
            return;
        }

        public override String EngineName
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
        /// Runs on judgeTask when the redundancy helper reports an alarm file to merge.
        /// </summary>
        private void MergeAlarmFile()
        {
            m_AlarmManager.ProcessAlarmHistoryRedundancyFileMerge();

        }
        /// <summary>
        /// Runs on judgeTask when the redundancy helper reports an event file to merge.
        /// </summary>
        private void MergeEventFile()
        {

            m_EventsManager.ProcessEventHistoryRedundancyFileMerge();
        }

 
    }
}
