/*
 * Switches this runtime between the active and standby roles of a redundant pair, and reads
 * history, alarm and event records over a date range for the other server.
 * ActivateRedundancyRuntime and DeactivateRedundancyRuntime mirror each other: each removes its
 * own callback from MasterListenerService and registers the other, so only one of the two is
 * hooked at a time. The three GetDiscrepant handlers are registered only in standby, and the
 * project-setting and dynamic-tag handlers only while active. The GetDiscrepant methods query the
 * history or alarm engine and copy the results into transfer types.
 */
using AlarmsEditor.Util;
using AlarmsEngine;
using ConfigSuite.ProjectSettings;
using GrpcService.Services;
using HistoryEngine;
using Kernel.Alarm;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.History;
using Kernel.ProjectInfo;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SharedRunTimeLibrary
{
    public partial class RunTimeManager
    {
        #region Redundancy
        /// <summary>
        /// Activate Redundancy Server Runtime
        /// </summary>

        private void ActivateRedundancyRuntime()
        {
            // Removing itself means a repeated activate notification is ignored until
            // DeactivateRedundancyRuntime registers it again; the discrepancy handlers are
            // withdrawn because they stay registered only in standby.
            MasterListenerService.UnregisterOnActivateRuntime(ActivateRedundancyRuntime);
            MasterListenerService.RegisterOnDeactivateRuntime(DeactivateRedundancyRuntime);
            MasterListenerService.UnregisterOnGetDiscrepantHistory(GetDiscrepantHistory);
            MasterListenerService.UnregisterOnGetDiscrepantAlarm(GetDiscrepantAlarm);
            MasterListenerService.UnregisterOnGetDiscrepantEvent(GetDiscrepantEvent);

            // These four subscriptions exist only while active, and DeactivateRedundancyRuntime
            // removes the same four, so adding one here needs its matching removal there.
            ProjectSettingsHandler.RegisterSendToRedundant(ProjectSetting_SendToRedundant);
            TagManager.RegisterAddDynamicTagToRedundantEvent(AddDynamicTagRedundant);
            TagManager.RegisterClearDynamicTagToRedundantEvent(ClearDynamicTagRedundant);
            TagManager.RegisterRemoveDynamicTagToRedundantEvent(RemoveDynamicTagRedundant);

            // While active, the master address is this machine's own; on standby it is set to the
            // other server's address.
            RedundancyHelper.MasterInfo.MasterIP = GetLocalIP();
            
            // Adopts the project info held in the master info before the role is marked Running
            // and Active.
            projectInfo = RedundancyHelper.MasterInfo.ProjInfo;
            RedundancyHelper.ServerStatus = RedundancyHelper.StatusOfServer.Running;
            RedundancyHelper.SetRedundancyServerStatusAndLog(RedundancyHelper.StatusOfRedundancy.Active);

            // Called last, after the address, project info and status have been switched to the
            // active role.
            FailoverApplicationStartup();
        }
        /// <summary>
        /// Deactivate Redundancy Server Runtime
        /// </summary>
        private void DeactivateRedundancyRuntime()
        {
            // Only communication engines are stopped; the other engines in _engines keep running
            // in standby.
            foreach (var engine in _engines)
            {
                if (IsCommunicationEngine(engine))
                {
                    engine.Stop();
                }
            }
            // Reverses every registration made in ActivateRedundancyRuntime, so a later activate
            // notification reaches this instance again.
            MasterListenerService.RegisterOnActivateRuntime(ActivateRedundancyRuntime);
            MasterListenerService.UnregisterOnDeactivateRuntime(DeactivateRedundancyRuntime);
            MasterListenerService.RegisterOnGetDiscrepantHistory(GetDiscrepantHistory);
            MasterListenerService.RegisterOnGetDiscrepantAlarm(GetDiscrepantAlarm);
            MasterListenerService.RegisterOnGetDiscrepantEvent(GetDiscrepantEvent);

            ProjectSettingsHandler.UnregisterSendToRedundant(ProjectSetting_SendToRedundant);
            TagManager.UnregisterAddDynamicTagToRedundantEvent(AddDynamicTagRedundant);
            TagManager.UnregisterClearDynamicTagToRedundantEvent(ClearDynamicTagRedundant);
            TagManager.UnregisterRemoveDynamicTagToRedundantEvent(RemoveDynamicTagRedundant);

            RedundancyHelper.MasterInfo.MasterIP = GetOtherServerIP();
            // Marks this instance as the redundancy server and its status as StandBy before the
            // system tags are written.
            RedundancyHelper.IsRedundancyServer = true;
            RedundancyHelper.ServerStatus = RedundancyHelper.StatusOfServer.StandBy;
            RedundancyHelper.SetRedundancyServerStatusAndLog(RedundancyHelper.StatusOfRedundancy.StandBy);

            // Either system tag may be absent, so each is written only if found; the time is
            // local, not UTC.
            var tag = TagManager.GetSystemTag("RedundancyActivated");
            if (tag != null)
            {
                tag.Value.Value = true;
            }
            tag = TagManager.GetSystemTag("RedundancyActivatedTime");
            if (tag != null)
                tag.Value.Value = DateTime.Now;
            // Resets the flag so the redundancy license counts as not yet checked.
            _alreadyCheckedRedundancyLicense = false;
        }

        //Used by redundancy server to get the data from the primary server
        /// <summary>
        /// From HistoryEngine on Redundancy Server
        /// Used to retrieve all of the items since a specific date and 
        /// all of the items that are written when the redundancy server was written.
        /// </summary>
        /// <param name="tagNames">Tags to get HistoryData for</param>
        /// <param name="startDate">date to get data from</param>
        /// <param name="endDate">date to get data from</param>
        /// <returns></returns>

        public Dictionary<string, List<HistoryItem>> GetDiscrepantHistory(List<string> tagNames, DateTime startDate, DateTime endDate)
        {
            // The engine returns its own item type per tag; each tag's items are copied into a new
            // HistoryItem list under the same key.
            Dictionary<string, List<HistoryItem>> nameToPoints = new Dictionary<string, List<HistoryItem>>();

            // Keys come from a dictionary and so are unique, which keeps the Add on nameToPoints
            // from throwing.
            Dictionary<string, IEnumerable<HistoryEngItem>> _nameToPoints = _historyEngine.getHistoryData(tagNames, startDate, endDate);

            foreach (var pair in _nameToPoints)
            {
                List<HistoryItem> points = new List<HistoryItem>();
                foreach (var item in pair.Value)
                {
                    var x = new HistoryItem();
                    x.Value = item.Value;
                    x.Quality = item.Quality;
                    // Timestamp takes the engine's formatted time, not a raw DateTime.
                    x.Timestamp = item.TimeFormatted;
                    points.Add(x);
                }
                nameToPoints.Add(pair.Key, points);
            }
            return nameToPoints;
        }

        /// <summary>
        /// From alarms engine
        /// Gets a list of alarm document names
        /// and the starting and end date to retrieve the alarm records from.
        /// Returns a list of all of the associated discrepant alarm history items.
        /// </summary>
        /// <param name="docNames"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>

        public Dictionary<string, List<AlarmEngItem>> GetDiscrepantAlarm(List<string> docNames, DateTime startDate, DateTime endDate)
        {
            Dictionary<string, List<AlarmEngItem>> docNameToEngItems = new Dictionary<string, List<AlarmEngItem>>();

            foreach (var docName in docNames)
            {
                // A document that is not found still gets an entry: its empty tag map is passed to
                // the alarm engine and whatever it returns is stored under the name.
                var doc = AlarmsUtil.GetAlarmDocument(docName);
                var TagToFields = new Dictionary<string, List<AlarmFields>>();

                if (doc != null)
                {
                    // get tags for config item
                    foreach (var item in doc.Alarms)
                    {
                        // Items without a tag are skipped and add nothing to the map.
                        if (item.Tag != null)
                        {
                            // Keys are upper-cased, so two items whose tags differ only in case
                            // share one entry, as do items of a tag that repeats within a
                            // document: each tag has its own list of fields.
                            if (!TagToFields.TryGetValue(item.Tag.ToUpper(), out List<AlarmFields> bitmasks))
                            {
                                bitmasks = new List<AlarmFields>();
                                TagToFields.Add(item.Tag.ToUpper(), bitmasks);
                            }
                            // Each checked flag adds one entry, always in the order LoLo, Lo, Hi,
                            // HiHi, Deviation, Freeze, WatchDog, True, False; for example, Fields
                            // with Hi and Lo set gives [Lo, Hi]. A tag that repeats can collect
                            // the same flag more than once.
                            if (AlarmUtils.IsChecked(item.Fields, AlarmFields.LoLo))
                            {
                                bitmasks.Add(AlarmFields.LoLo);
                            }
                            if (AlarmUtils.IsChecked(item.Fields, AlarmFields.Lo))
                            {
                                bitmasks.Add(AlarmFields.Lo);
                            }
                            if (AlarmUtils.IsChecked(item.Fields, AlarmFields.Hi))
                            {
                                bitmasks.Add(AlarmFields.Hi);
                            }
                            if (AlarmUtils.IsChecked(item.Fields, AlarmFields.HiHi))
                            {
                                bitmasks.Add(AlarmFields.HiHi);
                            }
                            if (AlarmUtils.IsChecked(item.Fields, AlarmFields.Deviation))
                            {
                                bitmasks.Add(AlarmFields.Deviation);
                            }
                            if (AlarmUtils.IsChecked(item.Fields, AlarmFields.Freeze))
                            {
                                bitmasks.Add(AlarmFields.Freeze);
                            }
                            if (AlarmUtils.IsChecked(item.Fields, AlarmFields.WatchDog))
                            {
                                bitmasks.Add(AlarmFields.WatchDog);
                            }
                            if (AlarmUtils.IsChecked(item.Fields, AlarmFields.True))
                            {
                                bitmasks.Add(AlarmFields.True);
                            }
                            if (AlarmUtils.IsChecked(item.Fields, AlarmFields.False))
                            {
                                bitmasks.Add(AlarmFields.False);
                            }
                        }

                    }
                }

                // The alarm engine fills alarmHistItems in place for this document, its
                // tag-to-fields map and the date range; each result is then wrapped in an
                // AlarmEngItem.
                List<AlarmHistItem> alarmHistItems = new List<AlarmHistItem>();
                _alarmEngine.getAlarmDataFromFile(docName, TagToFields, startDate, endDate, alarmHistItems);
                List<AlarmEngItem> alarmEngItems = new List<AlarmEngItem>();
                foreach (var alarmHistItem in alarmHistItems)
                {
                    AlarmEngItem alarmEngItem = new AlarmEngItem(alarmHistItem);
                    alarmEngItems.Add(alarmEngItem);
                }
                // If docNames repeats a name, the later batch is appended to the earlier list, so
                // the same records can appear twice.
                if (!docNameToEngItems.ContainsKey(docName))
                {
                    docNameToEngItems.Add(docName, alarmEngItems);
                }
                else
                {
                    docNameToEngItems[docName].AddRange(alarmEngItems);
                }
            }
            return docNameToEngItems;
        }

        /// <summary>
        /// From alarms engine
        /// With the associated start and end dates returns a list of the associated discrepant event history items 
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        public List<EventEngItem> GetDiscrepantEvent(DateTime startDate, DateTime endDate)
        {
            List<EventEngItem> nameToPoints = new List<EventEngItem>();
            // Events are not filtered by document or tag, only by the date range, and each is
            // wrapped in an EventEngItem in the order returned.
            var items = _alarmEngine.GetEvents(startDate, endDate);

            foreach (var item in items)
            {
                EventEngItem eventEngItem = new EventEngItem(item);
                nameToPoints.Add(eventEngItem);
            }
            return nameToPoints;
        }
        #endregion
    }
}
