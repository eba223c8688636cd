/*
 * Switches this runtime between the activated and standby roles of a redundant pair and answers a
 * peer's queries for stored history, alarm and event data. ActivateRedundancyRuntime and
 * DeactivateRedundancyRuntime each replace their own listener registration with the other's, so
 * activation and deactivation requests alternate. Activation drops the three discrepancy query
 * handlers, hooks project-setting and dynamic-tag forwarding, and starts failover startup.
 * Deactivation reverses those registrations, stops communication engines, points the master
 * address at the other server and updates two system tags. The three query methods read engine
 * data for a time range and repack it into the result shapes the listener returns.
 */
using ConfigSuite.ProjectSettings;
using GrpcService.Services;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.History;
using Kernel.Tag;
using System;
using System.Collections.Generic;

namespace SharedRunTimeLibrary
{
    public partial class RunTimeManager
    {
        /// <summary>
        /// Removes itself from the activation event and registers the deactivation handler, so a
        /// second activate request is not handled until a deactivation has run.
        /// </summary>
        private void ActivateRedundancyRuntime() {

            //Unregister ActivateRedundancyRuntimeHandler
            MasterListenerService.UnregisterOnActivateRuntime(ActivateRedundancyRuntime);
            MasterListenerService.RegisterOnDeactivateRuntime(DeactivateRedundancyRuntime);

            // The discrepancy queries stay unregistered while this node is activated;
            // DeactivateRedundancyRuntime adds them back.
            MasterListenerService.UnregisterOnGetDiscrepantHistory(GetDiscrepantHistory);
            MasterListenerService.UnregisterOnGetDiscrepantAlarm(GetDiscrepantAlarm);
            MasterListenerService.UnregisterOnGetDiscrepantEvent(GetDiscrepantEvent);

            //Register send to redundance project setting
            ProjectSettingsHandler.RegisterSendToRedundant(ProjectSetting_SendToRedundant);

            //Register add and remove dyn tag to redundant event
            TagManager.RegisterAddDynamicTagToRedundantEvent(AddDynamicTagRedundant);
            TagManager.RegisterClearDynamicTagToRedundantEvent(ClearDynamicTagRedundant);
            TagManager.RegisterRemoveDynamicTagToRedundantEvent(RemoveDynamicTagRedundant);

            // While activated, this node records its own address as the master; deactivation
            // replaces it with the other server's address.
            RedundancyHelper.MasterInfo.MasterIP = GetLocalIP();

            projectInfo = RedundancyHelper.MasterInfo.ProjInfo;

            //Set Master Redundancy state
            RedundancyHelper.ServerStatus = RedundancyHelper.StatusOfServer.Activated;
            // Both status values are set before FailoverApplicationStartup is called.
            RedundancyHelper.SetRedundancyServerStatusAndLog(RedundancyHelper.StatusOfRedundancy.ServerActivated);
            FailoverApplicationStartup();
        }
        private void DeactivateRedundancyRuntime() {
            // Only engines for which IsCommunicationEngine returns true are stopped; every other
            // engine keeps running in the standby role.
            foreach (IEngine engine in _engines)
            {
                if (IsCommunicationEngine(engine))
                    engine.Stop();
            }

            //Register activation handler
            MasterListenerService.RegisterOnActivateRuntime(ActivateRedundancyRuntime);
            MasterListenerService.UnregisterOnDeactivateRuntime(DeactivateRedundancyRuntime);

            MasterListenerService.RegisterOnGetDiscrepantHistory(GetDiscrepantHistory);
            MasterListenerService.RegisterOnGetDiscrepantAlarm(GetDiscrepantAlarm);
            MasterListenerService.RegisterOnGetDiscrepantEvent(GetDiscrepantEvent);

            //Unregister send to redundance project setting
            ProjectSettingsHandler.UnregisterSendToRedundant(ProjectSetting_SendToRedundant);

            //Unregister add and remove dyn tag to redundant event
            TagManager.UnregisterAddDynamicTagToRedundantEvent(AddDynamicTagRedundant);
            TagManager.UnregisterClearDynamicTagToRedundantEvent(ClearDynamicTagRedundant);
            TagManager.UnregisterRemoveDynamicTagToRedundantEvent(RemoveDynamicTagRedundant);

            // In standby the master address is the other server, mirroring the local address set
            // on activation.
            RedundancyHelper.MasterInfo.MasterIP = GetOtherServerIP();

            RedundancyHelper.IsRedundancyServer = true;

            //Set Redundancy state on Server
            RedundancyHelper.ServerStatus = RedundancyHelper.StatusOfServer.NotActivated;
            RedundancyHelper.SetRedundancyServerStatusAndLog(RedundancyHelper.StatusOfRedundancy.ServerNotActivated);

            // Either system tag may be absent; a null lookup skips its update and the method
            // carries on.
            var redundancyActivatedTag = TagManager.GetSystemTag("RedundancyActivated");
            if (redundancyActivatedTag != null)
            {
                redundancyActivatedTag.Value.Value = true;
            }

            var redundancyActivatedTimeTage = TagManager.GetSystemTag("RedundancyActivatedTime");
            if (redundancyActivatedTimeTage != null)
            {
                // DateTime.Now stores local time, not UTC.
                redundancyActivatedTimeTage.Value.Value = DateTime.Now;
            }

            //Reset redundancy license check
            _alreadyCheckedRedundancyLicense = false;
        }
        /// <summary>
        /// Keys come straight from the dictionary returned by getHistoryData, so they are unique
        /// and Add cannot throw on a duplicate. Each tag's items are copied field by field, with
        /// Timestamp taken from the formatted time rather than a raw value.
        /// </summary>
        public Dictionary<string, List<HistoryItem>> GetDiscrepantHistory(List<string> tagNames, DateTime startDate, DateTime endDate)
        {
            Dictionary<string, List<HistoryItem>> tagHistList = new Dictionary<string, List<HistoryItem>>();
            Dictionary<string, IEnumerable<HistoryEngItem>> tmpList = _historyEngine.getHistoryData(tagNames, startDate, endDate);

            foreach (KeyValuePair<string, IEnumerable<HistoryEngItem>> item in tmpList)
            {
                List<HistoryItem> histItemList = new List<HistoryItem>();
                foreach (HistoryEngItem h in item.Value)
                {
                    HistoryItem hi = new HistoryItem();
                    hi.Value = h.Value;
                    hi.Quality = h.Quality;
                    hi.Timestamp = h.TimeFormatted;

                    histItemList.Add(hi);
                }
                tagHistList.Add(item.Key, histItemList);
            }
            return tagHistList;
        }
        /// <summary>
        /// Builds, for each document, a map from upper-cased tag name to the alarm fields checked
        /// on that tag, then hands the map to getAlarmDataFromFile.
        /// </summary>
        public Dictionary<string, List<Kernel.Alarm.AlarmEngItem>> GetDiscrepantAlarm(List<string> docNames, DateTime startDate, DateTime endDate)
        {
            Dictionary<string, List<Kernel.Alarm.AlarmEngItem>> docAlarmList = new Dictionary<string, List<Kernel.Alarm.AlarmEngItem>>();


            foreach (string doc in docNames)
            {
                // When the document lookup returns null, tagNames stays empty and the file read
                // below still runs with that empty map.
                var document = AlarmsEditor.Util.AlarmsUtil.GetAlarmDocument(doc);


                Dictionary<string, List<Kernel.Alarm.AlarmFields>> tagNames = new Dictionary<string, List<Kernel.Alarm.AlarmFields>>();

                if (document != null)
                {
                    foreach (var alarm in document.Alarms)
                    {
                        // Alarms without a tag are skipped, so ToUpper below never runs on null.
                        if (alarm.Tag == null) continue;

                        // Each tag in a document has its own field list; a tag that appears
                        // twice in one document shares the list created for its first alarm.
                        List<Kernel.Alarm.AlarmFields> fieldList;
                        // Keys are upper-cased, so tags "tank1" and "Tank1" land in the same list
                        // under "TANK1".
                        if (!tagNames.TryGetValue(alarm.Tag.ToUpper(), out fieldList))
                        {
                            fieldList = new List<Kernel.Alarm.AlarmFields>();
                            tagNames.Add(alarm.Tag.ToUpper(), fieldList);
                        }

                        // Fields are tested one by one in a fixed order; an alarm with CommStatus
                        // and RateOfChange checked adds [CommStatus, RateOfChange]. A second alarm
                        // on the same tag with CommStatus checked adds CommStatus to that list
                        // again.
                        if (Kernel.Alarm.AlarmUtils.IsChecked(alarm.Fields, Kernel.Alarm.AlarmFields.CommStatus))
                            fieldList.Add(Kernel.Alarm.AlarmFields.CommStatus);
                        if (Kernel.Alarm.AlarmUtils.IsChecked(alarm.Fields, Kernel.Alarm.AlarmFields.ExtCondition))
                            fieldList.Add(Kernel.Alarm.AlarmFields.ExtCondition);
                        if (Kernel.Alarm.AlarmUtils.IsChecked(alarm.Fields, Kernel.Alarm.AlarmFields.InvalidQuality))
                            fieldList.Add(Kernel.Alarm.AlarmFields.InvalidQuality);
                        if (Kernel.Alarm.AlarmUtils.IsChecked(alarm.Fields, Kernel.Alarm.AlarmFields.LimitMessage))
                            fieldList.Add(Kernel.Alarm.AlarmFields.LimitMessage);
                        if (Kernel.Alarm.AlarmUtils.IsChecked(alarm.Fields, Kernel.Alarm.AlarmFields.MinAlarmDeadBand))
                            fieldList.Add(Kernel.Alarm.AlarmFields.MinAlarmDeadBand);
                        if (Kernel.Alarm.AlarmUtils.IsChecked(alarm.Fields, Kernel.Alarm.AlarmFields.MinAlarmWarnDeadBand))
                            fieldList.Add(Kernel.Alarm.AlarmFields.MinAlarmWarnDeadBand);
                        if (Kernel.Alarm.AlarmUtils.IsChecked(alarm.Fields, Kernel.Alarm.AlarmFields.MaxAlarmDeadband))
                            fieldList.Add(Kernel.Alarm.AlarmFields.MaxAlarmDeadband);
                        if (Kernel.Alarm.AlarmUtils.IsChecked(alarm.Fields, Kernel.Alarm.AlarmFields.MaxAlarmWarnDeadband))
                            fieldList.Add(Kernel.Alarm.AlarmFields.MaxAlarmWarnDeadband);
                        if (Kernel.Alarm.AlarmUtils.IsChecked(alarm.Fields, Kernel.Alarm.AlarmFields.RateOfChange))
                            fieldList.Add(Kernel.Alarm.AlarmFields.RateOfChange);

                    }
                }

                var tmpList = new List<Kernel.Alarm.AlarmHistItem>();
                // tmpList is passed in and filled by the engine call, not returned from it.
                _alarmEngine.getAlarmDataFromFile(doc, tagNames, startDate, endDate, tmpList, null);

                var alarmEngtList = new List<Kernel.Alarm.AlarmEngItem>();
                foreach (var histItem in tmpList)
                {
                    Kernel.Alarm.AlarmEngItem engItem = new Kernel.Alarm.AlarmEngItem(histItem);
                    alarmEngtList.Add(engItem);
                }

                // A document name listed twice in docNames is processed twice, and the second
                // batch is appended to the first rather than replacing it.
                if (!docAlarmList.ContainsKey(doc))
                {
                    docAlarmList.Add(doc, alarmEngtList);
                }
                else
                {
                    docAlarmList[doc].AddRange(alarmEngtList);
                }
            }
            return docAlarmList;

        }
        public List<Kernel.Alarm.EventEngItem> GetDiscrepantEvent(DateTime startDate, DateTime endDate)
        {
            List<Kernel.Alarm.EventEngItem> eventEngtList = new List<Kernel.Alarm.EventEngItem>();

            // The events come back as one list for the whole range, with no per-document or
            // per-tag grouping.
            var tmpList = _alarmEngine.GetEvents(startDate, endDate, null);


            foreach (var event_item in tmpList)
            {
                // Every returned item is cast to IUserEvent, so an item that does not implement it
                // throws InvalidCastException and ends the whole call.
                Kernel.Alarm.EventEngItem engItem = new Kernel.Alarm.EventEngItem((Kernel.Alarm.IUserEvent)event_item);
                eventEngtList.Add(engItem);
            }
            return eventEngtList;
        }
    }
}
