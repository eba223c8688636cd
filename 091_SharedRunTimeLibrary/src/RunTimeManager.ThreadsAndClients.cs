using System;
using Kernel.Helpers;
using Messages = Kernel.Messages;
using Kernel.AppClient;
using Kernel.ProjectInfo;
using Kernel.Tag;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel.Security;
using System.Collections.Generic;
using FunctionLibrary;
using ConfigSuite;

namespace SharedRunTimeLibrary
{
    public partial class RunTimeManager
    {
        private void GetTagValues()
        {
            Dictionary<String, Dictionary<String, String>> tagsAndProperties = null;
#if RUN_GUI
            Dictionary<string, Dictionary<string, string>>.Enumerator en = default;
#else
            Dictionary<string, Dictionary<string, string>>.Enumerator en = new();
#endif
            KeyValuePair<String, Dictionary<String, String>> current;
            ITag tagInDB;
#if RUN_GUI
            KeyValuePair<string, string> itemInDict = default;
            Dictionary<string, string>.Enumerator aDict = default;
#else
            KeyValuePair<string, string> itemInDict = new();
            Dictionary<string, string>.Enumerator aDict = new();
#endif

            ITagProperty itemInDB;
            tagsAndProperties = Client.SendTagValues();
            if (tagsAndProperties != null)
            {
                using (en = tagsAndProperties.GetEnumerator())
                {
                    while (en.MoveNext())
                    {
                        current = en.Current;
                        if (current.Key != null)
                        {
                            tagInDB = TagManager.GetITag("@" + current.Key.Substring((current.Key.LastIndexOf('/') + 1)));
                            if (tagInDB != null)
                            {
                                if (current.Value != null)
                                {
                                    using (aDict = current.Value.GetEnumerator())
                                    {
                                        while (aDict.MoveNext())
                                        {
                                            itemInDict = aDict.Current;
                                            itemInDB = tagInDB.GetProperty(tagInDB.GetPropertyIndex(itemInDict.Key));
                                            if (itemInDB != null)
                                            {
                                                itemInDB.Value = itemInDict.Value;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                    }
                }
            }
        }

        private void SwitchOver(Kernel.ProjectInfo.ProjectInfo proj, bool sameProject)
        {
            ITag lastSwitchOverTime = null;
            ITag redundancyActivated = null;
            ITag activeMachine = null;
            ITag machineName = null;
            ITag machineIp = null;
            DateTime switchOverTime;
            
            dtActivateRedundancyTime = Client.StopRedundancyServer(!sameProject);
            GetTagValues();
            string machineLocalIP = NetworkHelper.GetRedundancyLocalIp();
            Client.SetMasterServer(proj, string.IsNullOrEmpty(ProjectSettingsHandler.CurrentProjectSetting.Server1) ? machineLocalIP : ProjectSettingsHandler.CurrentProjectSetting.Server1, int.Parse(RedundancyHelper.RedundancyPort));
            switchOverTime = DateTime.Now;

            redundancyActivated = TagManager.GetSystemTag("RedundancyActivated");
            if (redundancyActivated != null)
            {
                redundancyActivated.Value.Value = true;
            }

            lastSwitchOverTime = TagManager.GetSystemTag("RedundancyActivatedTime");
            if (lastSwitchOverTime != null)
            {
                lastSwitchOverTime.Value.Value = switchOverTime;
            }

            activeMachine = TagManager.GetSystemTag("ActiveMachine");
            if (activeMachine != null)
            {
                activeMachine.Value.Value = string.Format("{0}/{1}", machineLocalIP, Environment.MachineName);
            }
            machineName = TagManager.GetSystemTag("MachineName");
            if (machineName != null)
            {
                machineName.Value.Value = string.Format("{0}", Environment.MachineName);
            }
            machineIp = TagManager.GetSystemTag("MachineIP");
            if (machineIp != null)
            {
                machineIp.Value.Value = string.Format("{0}", machineLocalIP);
            }

            RedundancyHelper.IsRedundancyServer = false;
        }
        private bool TagPicker_CanCreateNewTag()
        {
            return false;
        }

        private string LogicalHelper_UserFunctionCallEvent(string code)
        {
            return FunctionLibraryManager.ParseUserFunctionCall(code);
        }

        void checkOnMutex(object param)
        {
            if (_runningSignal.WaitOne(100))
            {
                _runningSignal.ReleaseMutex();
            }
            else
            {
                if (ProjectSettingsHandler.CurrentProjectSetting == null || PermissionHandler.CanShutdownApp())
                {
                    Application_Exit();
                }
            }
        }

        private void VerifyClientsAlive(object param)
        {
            LicenseInfo.tryRemoveViewerConnected();
        }

        private void CheckClientsConnected(object param)
        {
            List<string> ips = LicenseInfo.GetConnectedViewers(false);
            string debugTxt;
            if (ips.Count == 0)
            {
                debugTxt = Internationalization.StringTable.CheckClientsConnected_Debug0;
            }
            else if (ips.Count == 1)
            {
                debugTxt = Internationalization.StringTable.CheckClientsConnected_Debug1;
            }
            else
            {
                debugTxt = string.Format(Internationalization.StringTable.CheckClientsConnected_Debug2, ips.Count);
            }

            foreach (string ip in ips)
            {
                debugTxt = debugTxt + "\n" + ip;
            }

            RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Debug, Kernel.Messages.RuntimeSource.GoldenSchemaValidator, debugTxt);
        }

        private void timerTagsTime(object param)
        {
            SetSystemTags(true, false, false, false);
        }
    }
}
