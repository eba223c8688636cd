/*
 * Refreshes the runtime's system tags from the clock, project settings and machine details, and
 * sends selected values to peers through Client.SynchronizeTagValue. SetSystemTags reads one `now`
 * for every clock tag, so all date and time parts describe the same instant. The projectSaved and
 * appStartup flags add one-off values: activation times, project name, machine identity and
 * redundancy server addresses. The timerTagsTime flag adds the running-time counter and the
 * date/time sync. UpdateRedundancyStatus is reached from the startup path and maps the local and
 * peer server states onto the numbered redundancy tags.
 */
using System;
using System.Linq;
using Kernel.Helpers;
using Kernel.Tag;

namespace SharedRunTimeLibrary
{
    public partial class RunTimeManager
    {
        /// <summary>
        /// Every tag is looked up by its enum name, and each write is skipped when GetSystemTag
        /// returns null. A missing tag therefore never stops the later tags from being set.
        /// </summary>
        void SetSystemTags(bool timerTagsTime, bool projectSaved, bool appStartup, bool msAppStartup)
        {
            // The Date tag below uses DateTime.Today instead of this value, so it is read from the
            // clock a second time.
            var now = DateTime.Now;
            var t = TagManager.GetSystemTag(SystemTags.Date.ToString());
            if (t != null) t.Value.Value = DateTime.Today.ToString(ConfigSuite.ProjectSettings.ProjectSettingsHandler.DateFormatWithSeparator);
            // Date is sent to peers on every call, while the other clock tags are sent only when
            // timerTagsTime is set.
            if (t != null) Client.SynchronizeTagValue(t.Name.Value, 0, t.Value.Value.ToString(), DateTime.Now);           

            if(projectSaved || appStartup)
            {
                t = TagManager.GetSystemTag(SystemTags.RuntimeActivatedTime.ToString());
                if (t != null) t.Value.Value = now.ToString(ConfigSuite.ProjectSettings.ProjectSettingsHandler.DateTimeFormatWithSeparator);
                if(projectSaved)
                {
                    t = TagManager.GetSystemTag(SystemTags.RuntimeActiveTime.ToString());
                    // The running-time tag starts at -1 in Offline mode and at 0 otherwise. On the
                    // next timer call, the timer branch overwrites it with the ActiveRuntimeTime
                    // counter.
                    if (t != null) t.Value.Value = (ConfigSuite.ProjectSettings.ProjectSettingsHandler.Runtime == RuntimeMode.Offline ? -1 : 0);
                    // A project save with redundancy on only raises the RedundancyActivated flag.
                    // Without redundancy it stamps ActivatedTime instead, so only one of the two
                    // tags changes per save.
                    if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.RedundancyEnabled)
                    {
                        t = TagManager.GetSystemTag(SystemTags.RedundancyActivated.ToString());
                        if (t != null) t.Value.Value = true;
                    }
                    else
                    {
                        t = TagManager.GetSystemTag(SystemTags.ActivatedTime.ToString());
                        if (t != null) t.Value.Value = now.ToString(ConfigSuite.ProjectSettings.ProjectSettingsHandler.DateTimeFormatWithSeparator);
                    }
                }
                if(appStartup)
                {
                    t = TagManager.GetSystemTag(SystemTags.ExecutingProject.ToString());
                    if (t != null) t.Value.Value = Kernel.ProjectInfo.ProjectInfo.Info.ProjectName;
                    t = TagManager.GetSystemTag(SystemTags.MachineName.ToString());
                    if (t != null) t.Value.Value = string.Format("{0}", Environment.MachineName);
                    t = TagManager.GetSystemTag(SystemTags.MachineIP.ToString());
                    if (t != null) 
                    {
                        // With redundancy on, the value also carries the machine name, for example
                        // "<ip>/<machinename>". Otherwise it holds just the address returned by
                        // GetRedundancyLocalIp.
                        if(ConfigSuite.ProjectSettings.ProjectSettingsHandler.RedundancyEnabled)
                            t.Value.Value = string.Format("{0}/{1}", NetworkHelper.GetRedundancyLocalIp(), Environment.MachineName);
                        else
                            t.Value.Value = string.Format("{0}", NetworkHelper.GetRedundancyLocalIp());

                        // The IP is pushed only when the current project setting is marked
                        // redundant, because the peer needs this value.
                        if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.CurrentProjectSetting.IsAppRedundant)
                            Client.SynchronizeTagValue(t.Name.Value, 0, t.Value.Value.ToString(), DateTime.Now);
                    }

                    // Both the version tag and the redundancy server and status tags depend on
                    // this version string being non-empty.
                    if (!string.IsNullOrEmpty(ConfigSuite.ProjectSettings.ProjectSettingsHandler.PHISuiteVersion))
                    {
                        t = TagManager.GetSystemTag(SystemTags.QUAMELINValroVoVersion.ToString());
                        if (t != null) t.Value.Value = ConfigSuite.ProjectSettings.ProjectSettingsHandler.PHISuiteVersion;

                        if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.RedundancyEnabled)
                        {
                            t = TagManager.GetSystemTag(SystemTags.RedundancyServer1IP.ToString());
                            if (t != null) t.Value.Value = ConfigSuite.ProjectSettings.ProjectSettingsHandler.CurrentProjectSetting.Server1;
                            t = TagManager.GetSystemTag(SystemTags.RedundancyServer2IP.ToString());
                            if (t != null) t.Value.Value = ConfigSuite.ProjectSettings.ProjectSettingsHandler.CurrentProjectSetting.Server2;
                            UpdateRedundancyStatus();
                        }
                    }
                }                
            }

            // Written only when redundancy is activated, so it keeps the activation time.
            t = TagManager.GetSystemTag(SystemTags.RedundancyActivatedTime.ToString());
            if (t != null && projectSaved && ConfigSuite.ProjectSettings.ProjectSettingsHandler.RedundancyEnabled) t.Value.Value = now.ToString(ConfigSuite.ProjectSettings.ProjectSettingsHandler.DateTimeFormatWithSeparator);

            t = TagManager.GetSystemTag(SystemTags.DateTime.ToString());
            if (t != null) t.Value.Value = now.ToString(ConfigSuite.ProjectSettings.ProjectSettingsHandler.DateTimeFormatWithSeparator);
            t = TagManager.GetSystemTag(SystemTags.Time.ToString());
            if (t != null) t.Value.Value = now.ToString(ConfigSuite.ProjectSettings.ProjectSettingsHandler.TimeFormat);
            t = TagManager.GetSystemTag(SystemTags.Day.ToString());
            if (t != null) t.Value.Value = now.ToString("dd");
            t = TagManager.GetSystemTag(SystemTags.Month.ToString());
            if (t != null) t.Value.Value = now.ToString("MM");
            t = TagManager.GetSystemTag(SystemTags.Year.ToString());
            if (t != null) t.Value.Value = now.ToString(ConfigSuite.ProjectSettings.ProjectSettingsHandler.YearFormat);
            t = TagManager.GetSystemTag(SystemTags.Hour.ToString());
            // Hour holds the 24-hour value padded to two digits; 7 becomes "07" and 15 stays "15".
            if (t != null) t.Value.Value = now.Hour.ToString().PadLeft(2, '0');
            t = TagManager.GetSystemTag(SystemTags.Hour24.ToString());
            if (t != null) 
            {
                // This value is on a 12-hour clock: 0 maps to 12, 13 maps to 1, and 12 stays 12.
                // The next line replaces the number with its padded string, so 1 is stored as
                // "01".
                t.Value.Value = now.Hour > 12 ? now.Hour - 12 : now.Hour == 0 ? 12 : now.Hour;
                t.Value.Value = t.Value.Value.ToString().PadLeft(2, '0');
            }
            t = TagManager.GetSystemTag(SystemTags.Minute.ToString());
            if (t != null) t.Value.Value = now.ToString("mm");
            t = TagManager.GetSystemTag(SystemTags.Second.ToString());
            if (t != null) t.Value.Value = now.ToString("ss");
            t = TagManager.GetSystemTag(SystemTags.DayOfWeek.ToString());
            if (t != null) t.Value.Value = now.DayOfWeek;

            if (timerTagsTime)
            {
                // The counter rises by one per timer call, so its unit is the timer interval.
                ActiveRuntimeTime++;
                t = TagManager.GetSystemTag(SystemTags.RuntimeActiveTime.ToString());
                if (t != null) t.Value.Value = ActiveRuntimeTime;

                // This list holds the date and time parts plus the two activation-time tags.
                // RuntimeActiveTime and the startup identity tags are not in it.
                foreach (var tt in new[] {
                    SystemTags.Date,  SystemTags.RuntimeActivatedTime, SystemTags.RedundancyActivatedTime,
                    SystemTags.DateTime, SystemTags.Time, SystemTags.Day, SystemTags.Month, SystemTags.Year, 
                    SystemTags.Hour, SystemTags.Hour24, SystemTags.Minute, SystemTags.Second, SystemTags.DayOfWeek
                    }.ToList())
                {
                    t = TagManager.GetSystemTag(tt.ToString());
                    if (t != null) Client.SynchronizeTagValue(t.Name.Value, 0, t.Value.Value.ToString(), DateTime.Now);
                }
            }
        }

        /// <summary>
        /// Server1Status and Server2Status are filled by server position, not by local or peer
        /// role. If the local IPs contain Server1, ServerStatus goes to Server1. If they contain
        /// Server2, ServerStatus goes to Server2 and OtherServerStatus goes to Server1.
        /// RedundancyCurrentActive records which of the two matched, as 1 or 2.
        /// </summary>
        void UpdateRedundancyStatus()
        {
            // All three stay 0 when the project is not redundant or when neither server address is
            // local. That 0 is written to the tags as the unknown state.
            int localStatus = 0, peerStatus = 0, currentActive = 0;
            if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.CurrentProjectSetting.IsAppRedundant)
            {
                // Server1 is checked first. If both addresses were local, the position is reported
                // as 1.
                if (localIps.Contains(ConfigSuite.ProjectSettings.ProjectSettingsHandler.CurrentProjectSetting.Server1))
                {
                    localStatus = (int)RedundancyHelper.ServerStatus;
                    peerStatus = (int)RedundancyHelper.OtherServerStatus;
                    currentActive = 1;
                }
                else if (localIps.Contains(ConfigSuite.ProjectSettings.ProjectSettingsHandler.CurrentProjectSetting.Server2))
                {
                    localStatus = (int)RedundancyHelper.OtherServerStatus;
                    peerStatus = (int)RedundancyHelper.ServerStatus;
                    currentActive = 2;
                }
            }
            UpdateRedundancySystemTag("RedundancyServer1Status", localStatus);
            UpdateRedundancySystemTag("RedundancyServer2Status", peerStatus);
            UpdateRedundancySystemTag("RedundancyCurrentActive", currentActive);
        }

    }
}
