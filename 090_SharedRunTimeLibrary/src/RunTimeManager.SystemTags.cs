#if NETCOREAPP
#else
#endif
using ConfigSuite.ProjectSettings;
using Kernel;
using Kernel.Helpers;
using Kernel.ProjectInfo;
using Kernel.Tag;
using RuleBasedSystemEngine;
using System;
using kernelClient = Kernel.AppClient;

namespace SharedRunTimeLibrary
{
    public partial class RunTimeManager
    {
        #region Runtime Information

        private void SetSystemTags(bool timerTagsTime, bool projectSaved = false, bool appStartup = false, bool msAppStartup = false)
        {
            var now = DateTime.Now;
            ITag systemTag;

            if (!timerTagsTime)
            {
                systemTag = TagManager.GetSystemTag("ExecutingProject");
                if (systemTag != null)
                    systemTag.Value.Value = ProjectInfo.Info.ProjectName;

                if (!projectSaved && !appStartup)
                {
                    systemTag = TagManager.GetSystemTag("ActiveMachine");
                    if (systemTag != null)
                    {
                        systemTag.Value.Value = $"{NetworkHelper.GetRedundancyLocalIp()}/{Environment.MachineName}";
                        if (ProjectSettingsHandler.CurrentProjectSetting.IsAppRedundant)
                        {
                            Client.SynchronizeTagValue((string)systemTag.Name.Value, 0, systemTag.Value.Value.ToString(), DateTime.Now);
                        }
                    }

                    systemTag = TagManager.GetSystemTag("MachineName");
                    if (systemTag != null)
                    {
                        systemTag.Value.Value = $"{Environment.MachineName}";
                        if (ProjectSettingsHandler.CurrentProjectSetting.IsAppRedundant)
                        {
                            Client.SynchronizeTagValue((string)systemTag.Name.Value, 0, systemTag.Value.Value.ToString(), DateTime.Now);
                        }
                    }

                    systemTag = TagManager.GetSystemTag("MachineIP");
                    if (systemTag != null)
                    {
                        systemTag.Value.Value = $"{NetworkHelper.GetRedundancyLocalIp()}";
                        if (ProjectSettingsHandler.CurrentProjectSetting.IsAppRedundant)
                        {
                            Client.SynchronizeTagValue((string)systemTag.Name.Value, 0, systemTag.Value.Value.ToString(), DateTime.Now);
                        }
                    }

                    systemTag = TagManager.GetSystemTag("ActivatedTime");
                    if (systemTag != null)
                        systemTag.Value.Value = now.ToString(ProjectSettingsHandler.DateTimeFormatWithSeparator);
                }

                systemTag = TagManager.GetSystemTag("RuntimeActivatedTime");
                if (systemTag != null)
                    systemTag.Value.Value = now.ToString(ProjectSettingsHandler.DateTimeFormatWithSeparator);

                if (projectSaved)
                {
                    systemTag = TagManager.GetSystemTag("RedundancyActivated");
                    if (systemTag.Value.ValueBool)
                        systemTag.Value.Value = true;
                }

                if (projectSaved || appStartup)
                {
                    systemTag = TagManager.GetSystemTag("RedundancyActivatedTime");
                    if (systemTag != null)
                        systemTag.Value.Value = now.ToString(ProjectSettingsHandler.DateTimeFormatWithSeparator);
                }

                if (msAppStartup)
                {
                    systemTag = TagManager.GetSystemTag("RedundancyActivated");
                    if (systemTag.Value.ValueBool)
                    {
                        systemTag = TagManager.GetSystemTag("RedundancyActivatedTime");
                        if (systemTag != null)
                            systemTag.Value.Value = now.ToString(ProjectSettingsHandler.DateTimeFormatWithSeparator);
                    }
                }

                if (ProjectSettingsHandler.CurrentProjectSetting.IsAppRedundant)
                {
                    systemTag = TagManager.GetSystemTag("RedundancyServer1IP");
                    if (systemTag != null)
                        systemTag.Value.Value = ProjectSettingsHandler.CurrentProjectSetting.Server1;

                    systemTag = TagManager.GetSystemTag("RedundancyServer2IP");
                    if (systemTag != null)
                        systemTag.Value.Value = ProjectSettingsHandler.CurrentProjectSetting.Server2;
                }

                UpdateRedundancyStatus();

                if (!string.IsNullOrEmpty(ProjectSettingsHandler.PHISuiteVersion))
                {
                    systemTag = TagManager.GetSystemTag("QUAMELINValroVoVersion");
                    if (systemTag != null)
                        systemTag.Value.Value = ProjectSettingsHandler.PHISuiteVersion;
                }
            }

            #region Time Related System

            systemTag = TagManager.GetSystemTag("Hour24");
            if (systemTag != null)
                systemTag.Value.Value = now.Hour.ToString().PadLeft(2, '0');

            systemTag = TagManager.GetSystemTag("Hour");
            if (systemTag != null)
            {
                systemTag.Value.Value = (now.Hour > 12 ? (now.Hour - 12) : now.Hour == 0 ? 12 : now.Hour).ToString().PadLeft(2, '0');
            }

            systemTag = TagManager.GetSystemTag("Minute");
            if (systemTag != null)
                systemTag.Value.Value = now.ToString("mm");

            systemTag = TagManager.GetSystemTag("Second");
            if (systemTag != null)
                systemTag.Value.Value = now.ToString("ss");

            systemTag = TagManager.GetSystemTag("Time");
            if (systemTag != null)
                systemTag.Value.Value = now.ToString(ProjectSettingsHandler.TimeFormat);

            systemTag = TagManager.GetSystemTag("Day");
            if (systemTag != null)
                systemTag.Value.Value = now.ToString("dd");

            systemTag = TagManager.GetSystemTag("DateTime");
            if (systemTag != null)
                systemTag.Value.Value = now.ToString(ProjectSettingsHandler.DateTimeFormatWithSeparator);

            systemTag = TagManager.GetSystemTag("Month");
            if (systemTag != null)
                systemTag.Value.Value = now.ToString("MM");

            systemTag = TagManager.GetSystemTag("Year");
            if (systemTag != null)
                systemTag.Value.Value = now.ToString(ProjectSettingsHandler.YearFormat);

            systemTag = TagManager.GetSystemTag("Date");
            if (systemTag != null)
                systemTag.Value.Value = DateTime.Today.ToString(ProjectSettingsHandler.DateFormatWithSeparator);

            systemTag = TagManager.GetSystemTag("DayOfWeek");
            if (systemTag != null)
                systemTag.Value.Value = now.DayOfWeek;

            #endregion Time Related System

            systemTag = TagManager.GetSystemTag("RuntimeActiveTime");
            if (systemTag != null)
            {
                if (timerTagsTime)
                    ActiveRuntimeTime++;

                if (appStartup)
                    systemTag.Value.Value = 0;
                else
                    systemTag.Value.Value = ActiveRuntimeTime;
            }
        }

        private void UpdateRedundancyStatus()
        {
            int server1Status = 0;
            int server2Status = 0;
            int currentActive = 0;

            if (ProjectSettingsHandler.CurrentProjectSetting.IsAppRedundant)
            {
                if (localIps.Contains(ProjectSettingsHandler.CurrentProjectSetting.Server1))
                {
                    server1Status = (int)RedundancyHelper.ServerStatus;
                    server2Status = (int)RedundancyHelper.OtherServerStatus;
                    currentActive = 1;
                }
                else if (localIps.Contains(ProjectSettingsHandler.CurrentProjectSetting.Server2))
                {
                    server2Status = (int)RedundancyHelper.ServerStatus;
                    server1Status = (int)RedundancyHelper.OtherServerStatus;
                    currentActive = 2;
                }
            }

            UpdateRedundancySystemTag("RedundancyServer1Status", server1Status);
            UpdateRedundancySystemTag("RedundancyServer2Status", server2Status);
            UpdateRedundancySystemTag("RedundancyCurrentActive", currentActive);
        }

        private static void UpdateRedundancySystemTag(object tagName, int value)
        {
            ITag systemTag;

            systemTag = TagManager.GetSystemTag((string)tagName);
            if (systemTag != null)
                systemTag.Value.Value = value;
        }
        #endregion Runtime Information
    }
}
