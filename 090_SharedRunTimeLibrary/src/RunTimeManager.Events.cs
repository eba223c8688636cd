/*
 * Handles the runtime's redundancy events: standing by, forwarding alarm events to the peer
 * server, taking over as the only active server, and starting a periodic check of the peer.
 * OnStandBy starts the engines once the redundancy license check passes. StartRedundancyAlone
 * resets the redundancy tags, activates the runtime if this machine is the redundancy server, and
 * then unregisters itself from the master listener. RedundancyHelper's server status is the shared
 * state, and OnSetEvent reads it to decide whether to forward events.
 */
using ConfigSuite.ProjectSettings;
using GrpcService.Services;
using Kernel;
using Kernel.Alarm;
using Kernel.Clients;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.Threading;
using System.Timers;
using TagsGroupEditor.Util;
using static ConfigSuite.Internationalization.StringTable;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace SharedRunTimeLibrary
{
    /// <summary>
    /// RunTime Manager
    /// </summary>
    public partial class RunTimeManager
    {
        #region Events

        /// <summary>
        /// RunTime Stands by
        /// </summary>
        public void OnStandBy()
        {
            // The license is checked only until one stand-by succeeds; after that the flag
            // short-circuits the call. If the check fails, nothing starts and the flag stays
            // false, so the next stand-by checks again.
            if (_alreadyCheckedRedundancyLicense || CheckRedundancyLicense())
            {
                RedundancyHelper.ServerStatus = RedundancyHelper.StatusOfServer.NotAvailable;
                RedundancyHelper.SetRedundancyServerStatusAndLog(RedundancyHelper.StatusOfRedundancy.StandBy);
                foreach (var o in _engines)
                {
                    // Communication engines are skipped here, so only the other engines run
                    // threaded while standing by.
                    if (!IsCommunicationEngine(o))
                        o.Run(EngType.Threaded);
                }
                TagsGroupUtil.PopulateTagsGroupDic();
                CheckAllEnginesStartedAsync();
                _alreadyCheckedRedundancyLicense = true;
            }
        }

        /// <summary>
        /// On Alarm.SetEvent
        /// </summary>
        /// <param name="eventItem">Event Item added</param>
        private void OnSetEvent(EventItem eventItem)
        {
            // Events are forwarded only when the app is redundant and this server is Running, so a
            // standby server never forwards its events.
            if (!ProjectSettingsHandler.IsAppRedundant) return;
            if (RedundancyHelper.ServerStatus != RedundancyHelper.StatusOfServer.Running) return;
            // A new client is opened and closed for each event.
            var client = new AlarmServiceClients(GetOtherServerIP());
            client.setEvent(eventItem);
            client.Close();
        }

        /// <summary>
        /// Enable secondary as first machine to run
        /// </summary>
        public void StartRedundancyAlone()
        {
            RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.RedundancyLORVOTIX,
                Redundancy_ServerOffline);

            // Deactivated
            var tag = TagManager.GetSystemTag("RedundancyActivated");
            if (tag is not null)
            {
                tag.Value.Value = false;
            }

            tag = TagManager.GetSystemTag("RedundancyActivatedTime");
            if (tag is not null)
            {
                // A default DateTime is DateTime.MinValue, which serves here as the cleared
                // activation time.
                tag.Value.Value = new DateTime();
            }

            if (RedundancyHelper.IsRedundancyServer)
            {
                // The flag is cleared before activating, so a later call skips this whole block
                // and only updates the status below.
                RedundancyHelper.IsRedundancyServer = false;
                ActivateRedundancyRuntime();

                var myIP = NetworkHelper.GetRedundancyLocalIp();

                // Activated
                tag = TagManager.GetSystemTag("ActiveMachine");
                if (tag is not null)
                {
                    tag.Value.Value = $"{myIP}/{Environment.MachineName}";
                }

                tag = TagManager.GetSystemTag("MachineName");
                if (tag is not null)
                {
                    tag.Value.Value = $"{System.Environment.MachineName}";
                }

                tag = TagManager.GetSystemTag("MachineIP");
                if (tag is not null)
                {
                    tag.Value.Value = $"{myIP}";
                }

                tag = TagManager.GetSystemTag("ActivatedTime");
                if (tag is not null)
                {
                    tag.Value.Value = DateTime.Now;
                }

                RedundancyHelper.ServerStatus = RedundancyHelper.StatusOfServer.Running;
                RedundancyHelper.SetRedundancyServerStatusAndLog(RedundancyHelper.StatusOfRedundancy.Active);
                RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.RedundancyLORVOTIX, "Runtime activated with success.");
            }

            // Unregistering stops the master listener from calling this handler again.
            MasterListenerService.UnRegisterStartSecondaryAloneHandler(StartRedundancyAlone);
            // Running and Active are set even when the activation block above was skipped.
            RedundancyHelper.ServerStatus = RedundancyHelper.StatusOfServer.Running;
            RedundancyHelper.SetRedundancyServerStatusAndLog(RedundancyHelper.StatusOfRedundancy.Active);
        }

        /// <summary>
        /// Enable verify redundancy timer
        /// </summary>
        private void EnableVerifyRedundancyTime()
        {
            // The comparison with true treats missing settings, or a null value, as not redundant.
            if (ProjectSettingsHandler.CurrentProjectSetting?.IsAppRedundant != true)
            {
                return;
            }

            // The timer is created and its handler attached only once, so repeated calls don't
            // stack handlers. It fires every 5000 ms.
            if (m_oVerifyRedundancyTimer == null)
            {
                m_oVerifyRedundancyTimer = new System.Timers.Timer(5000);
                m_oVerifyRedundancyTimer.Elapsed += VerifyRedundancyIsOnline;
            }
            m_oVerifyRedundancyTimer.Enabled = true;
            m_oVerifyRedundancyTimer.Start();
        }

        #endregion
    }
}
