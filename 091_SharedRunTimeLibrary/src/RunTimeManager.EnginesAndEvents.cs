/*
 * Coordinates the runtime's engines with the redundancy state of the server. After a project save
 * or on entering standby, every engine that is not a communication engine is run in
 * software-simulator mode. Events are forwarded to the peer server while this one is online, and
 * StartRedundancyAlone switches to stand-alone operation when the peer is offline. The methods
 * share the _engines collection, the static RedundancyHelper status, the system tags and the
 * verification timer field. ProjectSaved arms the redundancy timer before anything else.
 */
using ConfigSuite;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Editors.Controls;
using EventsLib;
using GrpcService.Services;
using HelperClasses.Licensing;
using HelperClasses.WinSockApi;
using Kernel;
using Kernel.Alarm;
using Kernel.Clients;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Security;
using Kernel.Tag;
using System;
using System.Threading;
using TagsGroupEditor.Util;
using Kernel.Messages;
using ScriptEngine.ConfigEditor;
using ScriptEngine.Internals;
using DriverEngine;
using OPCUAClientEngine;
using RecipeEngine;
using RecipeEngine.Instrumentation;
using RecipeEngine.Operation;
using RecipeEngine.Parameter;
using RecipeEngine.Step;
using RuleBasedSystemAdvancedEngineLib;
using RuleBasedSystemEngineLib;
using ScriptEngine;
using SimulationEngineLib;
using SimulationEngineLib.Blocks;
using TunnelingEngine;
using AlarmsEngine;
using EventsEngine;
using HistoryEngine;
using LicenseControl;

using AlarmsMessenger.Alarm;
using WebAppServerApi;
#pragma warning disable CS0612

namespace SharedRunTimeLibrary
{
    public partial class RunTimeManager
    {
        #region Methods
        /// <summary>
        /// Blocks the calling thread, polling every 10 ms until every engine in _engines reports
        /// Started; there is no timeout, so one engine that never starts keeps the loop running.
        /// </summary>
        private void CheckAllEnginesStarted()
        {
            bool allEnginesStarted = false;
            while (!allEnginesStarted)
            {
                // Assumes success for this pass; the first engine found not started clears the
                // flag and ends the scan early.
                allEnginesStarted = true;
                using (var iterator = _engines.GetEnumerator())
                    while (iterator.MoveNext())
                        if (!iterator.Current.Started)
                        {
                            allEnginesStarted = false;

                            break;
                        }

                // Published on every pass, so other code can read false while engines are still
                // starting; the 10 ms sleep also runs once after the final successful pass.
                AbstractEngine.AllEnginesStarted = allEnginesStarted;
                Thread.Sleep(10);
            }

            UpdateSplash(0d, "All engines have been started.");
        }
        /// <summary>
        /// Rebuilds runtime state after a save: timer first, then tags, picker feed, redundancy
        /// handlers, engine runs, web API finalization and system tags.
        /// </summary>
        public void ProjectSaved()
        {
            EnableVerifyRedundancyTime();
            // Raised only around TagManager.Init so the permission code can tell a
            // re-initialization from normal tag access.
            PermissionHandler.IsInitializingTagManager = true;
            TagManager.Init(false, true);
            PermissionHandler.IsInitializingTagManager = false;
                                
            TagPickerFeeder.Instance.AddTagsToTagsPickerFeeder(TagManager.Managers, null, null);
            GrpcService.Services.MasterListenerService.RegisterOnActivateRedundancy(LoadRedundancyHistory);
            GrpcService.Services.MasterListenerService.UnregisterOnActivateRedundancy(UnloadRedundancyHistory);

            using (var iterator = _engines.GetEnumerator())
                while (iterator.MoveNext()) {
                    IEngine engine = iterator.Current;

                    // Communication engines are skipped; only the other engines are rerun as
                    // software simulators.
                    if (!IsCommunicationEngine(engine))
                        engine.Run(EngType.EngType_Software_Simulator);
                }

            WebApiServer.FinalizeWebApiServer();
            SetSystemTags(false, true, false, false);
        }
        public void OnStandBy()
        {
            // The license is checked only until one standby succeeds; a failed check returns
            // before the flag is set, so the next call checks again.
            if (!_alreadyCheckedRedundancyLicense && !CheckRedundancyLicense())
                return;

            RedundancyHelper.ServerStatus = RedundancyHelper.StatusOfServer.Offline;
            RedundancyHelper.SetRedundancyServerStatusAndLog(RedundancyHelper.StatusOfRedundancy.In_Redundancy_Stand_by);
            using (var iterator = _engines.GetEnumerator())
                while (iterator.MoveNext())
                    if (!IsCommunicationEngine(iterator.Current))
                        iterator.Current.Run(EngType.EngType_Software_Simulator);

            TagsGroupEditor.Util.TagsGroupUtil.PopulateTagsGroupDic();
            CheckAllEnginesStartedAsync();

            _alreadyCheckedRedundancyLicense = true;
        }
        /// <summary>
        /// Forwards the event only when the project is redundant and this server is Online; each
        /// event opens its own client to the other server and closes it afterwards.
        /// </summary>
        private void OnSetEvent(EventItem eventItem)
        {
            if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.IsAppRedundant &&
                RedundancyHelper.ServerStatus == RedundancyHelper.StatusOfServer.Online)
            {
                AlarmServiceClients client = new AlarmServiceClients(GetOtherServerIP());              
                client.setEvent(eventItem);
                client.Close();
            }
        }
        /// <summary>
        /// Handles the peer going offline: clears the redundancy-activated tags and, if this
        /// machine was the redundancy server, promotes it and fills the machine tags.
        /// </summary>
        public void StartRedundancyAlone()
        {
            RuntimeLogger.Log(LogLevel.MessageSeverity.error, RuntimeSource.Kernel, StringTable.Redundancy_ServerOffline);

            Kernel.Tag.ITag tag = TagManager.GetSystemTag("RedundancyActivated");
            if (tag != null)
                tag.Value.Value = false;

            tag = TagManager.GetSystemTag("RedundancyActivatedTime");
            // MinValue stands for no activation time.
            if (tag != null)
                tag.Value.Value = DateTime.MinValue;

            if (RedundancyHelper.IsRedundancyServer)
            {
                // Cleared before ActivateRedundancyRuntime runs, so the activation sees this
                // machine as no longer the redundancy server.
                RedundancyHelper.IsRedundancyServer = false;

                ActivateRedundancyRuntime();

                string myIp = NetworkHelper.GetRedundancyLocalIp();

                tag = TagManager.GetSystemTag("ActiveMachine");
                // Written as IP, a slash, then the machine name.
                if (tag != null)
                    tag.Value.Value = string.Format("{0}/{1}", myIp, Environment.MachineName);

                tag = TagManager.GetSystemTag("MachineName");
                if (tag != null)
                    tag.Value.Value = string.Format("{0}", Environment.MachineName);

                tag = TagManager.GetSystemTag("MachineIP");
                if (tag != null)
                    tag.Value.Value = string.Format("{0}", myIp);

                tag = TagManager.GetSystemTag("ActivatedTime");
                if (tag != null)
                    tag.Value.Value = DateTime.Now;

                RedundancyHelper.ServerStatus = RedundancyHelper.StatusOfServer.Online;
                RedundancyHelper.SetRedundancyServerStatusAndLog(RedundancyHelper.StatusOfRedundancy.In_Redundancy_Stand_Alone);

                RuntimeLogger.Log(LogLevel.MessageSeverity.warning, RuntimeSource.Kernel, "Runtime activated with success.");
            }

            // The handler unregisters itself, so one registration triggers stand-alone mode once.
            GrpcService.Services.MasterListenerService.UnRegisterStartSecondaryAloneHandler(StartRedundancyAlone);

            // Set in both branches; when the machine was the redundancy server, this repeats the
            // status already logged above.
            RedundancyHelper.ServerStatus = RedundancyHelper.StatusOfServer.Online;
            RedundancyHelper.SetRedundancyServerStatusAndLog(RedundancyHelper.StatusOfRedundancy.In_Redundancy_Stand_Alone);
#pragma warning restore CS0612
        }
        /// <summary>
        /// Runs only when a project setting exists and it is redundant; otherwise the timer is
        /// neither created nor started.
        /// </summary>
        private void EnableVerifyRedundancyTime()
        {
            if (ProjectSettingsHandler.CurrentProjectSetting != null && ProjectSettingsHandler.CurrentProjectSetting.IsAppRedundant)
            {
                // The timer and its Elapsed subscription are created once, so repeated saves do
                // not attach VerifyRedundancyIsOnline again; it fires every 5000 ms.
                if (m_oVerifyRedundancyTimer == null)
                {
                    m_oVerifyRedundancyTimer = new System.Timers.Timer(5000);
                    m_oVerifyRedundancyTimer.Elapsed += VerifyRedundancyIsOnline;
                }

                m_oVerifyRedundancyTimer.Enabled = true;

                m_oVerifyRedundancyTimer.Start();
            }
        }
        #endregion Methods
    }
}
