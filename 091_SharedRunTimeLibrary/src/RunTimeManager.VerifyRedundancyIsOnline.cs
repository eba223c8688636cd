/*
 * Runs on each timer tick to decide whether this node's redundancy runtime should start, restart
 * or stop. It weighs the peer's status, the configured default main server, and whether this
 * machine holds the Server1 or Server2 address from the project settings. Statuses are updated
 * first, and the code then branches on whether the peer is Online and, if it is not, on
 * DefaultMainServer being "Server 1", "Server 2", "None" or anything else. Decisions go through
 * the shared RedundancyHelper flags, the RedundancyActivated, RedundancyActivatedTime and
 * ActiveMachine system tags, and DeactivateRedundancyRuntime/ActivateRedundancyRuntime; wherever
 * both of those are called, deactivation comes first. A monitor lock keeps ticks from overlapping,
 * and exceptions are logged instead of rethrown.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using ConfigSuite.ProjectSettings.LogLevel;
using Kernel;
using Kernel.Helpers;
using Kernel.History;
using Kernel.ProjectInfo;
using Kernel.Tag;
using Kernel.Utils;
using RecipeEditor.Utils;
using System;
using Kernel.Messages;
using TagsGroupEditor;

namespace SharedRunTimeLibrary
{
    public partial class RunTimeManager
    {
        #region Methods

        /// <summary>
        /// Elapsed handler of a System.Timers.Timer, which raises ticks on pool threads, so a slow
        /// tick can overlap the next one. Neither sender nor e is read.
        /// </summary>
        private void VerifyRedundancyIsOnline(Object sender, System.Timers.ElapsedEventArgs e)
        {
            // TryEnter with no timeout returns false at once if another tick holds
            // lockVerifyRedundant, and that tick is skipped, not queued. The return sits outside
            // the try, so the finally never calls Exit on a lock this thread does not own, which
            // would throw SynchronizationLockException.
            if (!System.Threading.Monitor.TryEnter(lockVerifyRedundant))
                return;
            try
            {
                // Reused for each system-tag lookup by name. Every write below is guarded by a
                // null check because the lookup can return null.
                ITag t;
                // Called before any RedundancyHelper status is read, so every branch below decides
                // on the values set by this call and not on those from the previous tick.
                UpdateRedundancyStatus();

                // The peer is Online, so this node either restarts as the non-redundant runtime or
                // drops its redundancy role.
                if (RedundancyHelper.OtherServerStatus == RedundancyHelper.StatusOfServer.Online)
                {
                    // Server 1 is the configured main server while this machine owns the Server2
                    // address. Nothing happens here unless this node's own ServerStatus is also
                    // Online.
                    if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.CurrentProjectSetting.DefaultMainServer == "Server 1" && localIps.Contains(ConfigSuite.ProjectSettings.ProjectSettingsHandler.CurrentProjectSetting.Server2))
                    {
                        if (RedundancyHelper.ServerStatus == RedundancyHelper.StatusOfServer.Online)
                        {
                            // Restarts as a non-redundant node in this order: stop, clear
                            // IsRedundancyServer, mark Online, log success, set Offering, start
                            // again.
                            DeactivateRedundancyRuntime();

                            RedundancyHelper.IsRedundancyServer = false;
                            RedundancyHelper.ServerStatus = RedundancyHelper.StatusOfServer.Online;
                            RuntimeLogger.Log(MessageSeverity.Information, RuntimeSource.RedundancyEngine, StringTable.Runtime_ActivatedWithSuccess);
                            // The Offering status is set and logged between the stop and the
                            // restart, so the log shows it before the runtime comes back.
                            RedundancyHelper.SetRedundancyServerStatusAndLog(RedundancyHelper.StatusOfRedundancy.Offering);
                            ActivateRedundancyRuntime();

                        }
                    }
                    else if (RedundancyHelper.OtherServerStatus == RedundancyHelper.StatusOfServer.Online)
                    {

                        // This node is not yet Online, so it clears the activation tags, restarts
                        // the runtime and only then marks ServerStatus Online. On the next tick
                        // the check sends control to the else-if below instead of restarting
                        // again.
                        if (RedundancyHelper.ServerStatus != RedundancyHelper.StatusOfServer.Online)
                        {
                            RedundancyHelper.IsRedundancyServer = false;
                            // The enum member's name is used as the tag name for the lookup.
                            t = TagManager.GetSystemTag(eValueSystemTag.RedundancyActivated.ToString());
                            if (t != null)
                                t.Value.Value = false;
                            t = TagManager.GetSystemTag(eValueSystemTag.RedundancyActivatedTime.ToString());

                            if (t != null)
                                t.Value.Value = new DateTime();
                            DeactivateRedundancyRuntime();

                            ActivateRedundancyRuntime();

                            RedundancyHelper.ServerStatus = RedundancyHelper.StatusOfServer.Online;

                            RuntimeLogger.Log(MessageSeverity.Information, RuntimeSource.RedundancyEngine, StringTable.Runtime_ActivatedWithSuccess);
                        }
                        else if (RedundancyHelper.IsRedundancyServer)
                        {
                            RedundancyHelper.IsRedundancyServer = false;
                            DeactivateRedundancyRuntime();
                        }
                    }
                }
                else
                {
                    // The peer is not Online, so the role depends on the configured main server
                    // and on which configured address this machine holds.
                    if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.CurrentProjectSetting.DefaultMainServer == "Server 1")
                    {
                        // localIps is a field filled outside this method; the Server1 setting is
                        // compared against it as a string.
                        if (localIps.Contains(ConfigSuite.ProjectSettings.ProjectSettingsHandler.CurrentProjectSetting.Server1))
                        {
                            if (RedundancyHelper.OtherServerStatus != RedundancyHelper.StatusOfServer.Online)
                            {
                                // RedundancyActivated is written true on every tick that reaches
                                // this block, even when the runtime is already active.
                                t = TagManager.GetSystemTag(eValueSystemTag.RedundancyActivated.ToString());
                                if (t != null)
                                    t.Value.Value = true;
                                // The IsRedundancyServer guard makes activation a one-time
                                // transition. Later ticks skip this block until something clears
                                // the flag.
                                if (!RedundancyHelper.IsRedundancyServer)
                                {
                                    RedundancyHelper.IsRedundancyServer = true;
                                    ActivateRedundancyRuntime();

                                    // RequestRedundancyProject is cleared before the pending-send
                                    // check. A queued project is sent once, and its flag is
                                    // cleared before the send, so later ticks do not send it
                                    // again.
                                    RedundancyHelper.RequestRedundancyProject = false;
                                    if (RedundancyHelper.NeedToSendRedundancyProject)
                                    {
                                        RedundancyHelper.NeedToSendRedundancyProject = false;
                                        ProjectHelper.SendRedundancyProject();
                                    }
                                    if (RedundancyHelper.RequestRedundancyProject)
                                        RedundancyHelper.RequestRedundancyProject = false;
                                    // Runs once per activation transition, whatever the flags
                                    // above held.
                                    Client.RequestRedundancyProject();
                                }
                            }
                            else if (RedundancyHelper.OtherServerStatus == RedundancyHelper.StatusOfServer.InitRedundancy)
                            {

                                // Same pattern as the Online-peer case: restart, then set
                                // ServerStatus Online last so that the next tick only reaches the
                                // step-down branch.
                                if (RedundancyHelper.ServerStatus != RedundancyHelper.StatusOfServer.Online)
                                {
                                    RedundancyHelper.IsRedundancyServer = false;
                                    DeactivateRedundancyRuntime();

                                    ActivateRedundancyRuntime();


                                    RedundancyHelper.ServerStatus = RedundancyHelper.StatusOfServer.Online;

                                    RuntimeLogger.Log(MessageSeverity.Information, RuntimeSource.RedundancyEngine, StringTable.Runtime_ActivatedWithSuccess);
                                }
                                else if (RedundancyHelper.IsRedundancyServer)
                                {
                                    RedundancyHelper.IsRedundancyServer = false;
                                    DeactivateRedundancyRuntime();
                                    // After stepping down, the status goes back to Offering, which
                                    // the Online-peer step-down at the top does not do.
                                    RedundancyHelper.SetRedundancyServerStatusAndLog(RedundancyHelper.StatusOfRedundancy.Offering);
                            }

                            }
                            else if (RedundancyHelper.OtherServerStatus == RedundancyHelper.StatusOfServer.Online)
                            {
                                // Only clears the role flag. The runtime is not stopped here.
                                RedundancyHelper.IsRedundancyServer = false;

                            }
                            else if (RedundancyHelper.OtherServerStatus == RedundancyHelper.StatusOfServer.EthernetFailure)
                            {
                                RedundancyHelper.IsRedundancyServer = true;
                                t = TagManager.GetSystemTag(eValueSystemTag.ActiveMachine.ToString());
                                string localIp = NetworkHelper.GetRedundancyLocalIp();

                                if (t != null)
                                    t.Value.Value = string.Format("{0}/{1}", localIp, Environment.MachineName);

                                t = TagManager.GetSystemTag(eValueSystemTag.RedundancyActivated.ToString());
                                if (t != null)
                                    t.Value.Value = true;
                                t = TagManager.GetSystemTag(eValueSystemTag.RedundancyActivatedTime.ToString());
                                if (t != null)
                                    t.Value.Value = DateTime.Now;
                                // The tag timer is created only if none exists, with its first
                                // callback after 500 ms and then every 1000 ms. An existing timer
                                // is kept, whereas the Server 2 and None branches dispose it and
                                // create a new one.
                                if (m_timerSystemTags == null)
                                {
                                    m_timerSystemTags = new System.Threading.Timer(timerTagsTime, null, 500, 1000);
                                }
                            }
                        }
                        else
                        {
                            // This machine does not hold the Server1 address, so it runs as a
                            // non-redundant node. Activation here has no guard and repeats on
                            // every tick that reaches this line.
                            RedundancyHelper.IsRedundancyServer = false;
                            ActivateRedundancyRuntime();
                        }

                    }
                    else if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.CurrentProjectSetting.DefaultMainServer == "Server 2")
                    {
                        // Local addresses are queried through NetworkHelper at this point instead
                        // of being read from the localIps field.
                        if (NetworkHelper.GetLocalIpAddresses().Contains(ConfigSuite.ProjectSettings.ProjectSettingsHandler.CurrentProjectSetting.Server2))
                        {

                            if (RedundancyHelper.OtherServerStatus != RedundancyHelper.StatusOfServer.Online)
                            {
                                t = TagManager.GetSystemTag(eValueSystemTag.RedundancyActivated.ToString());
                                if (t != null)
                                    t.Value.Value = true;
                                if (!RedundancyHelper.IsRedundancyServer)
                                {
                                    RedundancyHelper.IsRedundancyServer = true;
                                    ActivateRedundancyRuntime();
                                    // After activation, the Server 2 path reloads the project into
                                    // the runtime service when one exists. The Server 1 path
                                    // exchanges the redundancy project instead.
                                    if (RuntimeAccess.RunTimeService != null)
                                        RuntimeAccess.RunTimeService.SetProject();
                                }
                            }
                            else if (RedundancyHelper.OtherServerStatus == RedundancyHelper.StatusOfServer.InitRedundancy)
                            {
                                if (RedundancyHelper.ServerStatus == RedundancyHelper.StatusOfServer.Online)
                                {
                                    // Unlike the Server 1 case, this acts when ServerStatus is
                                    // already Online. It logs the switch-over and restarts the
                                    // runtime, leaving ServerStatus and IsRedundancyServer
                                    // unchanged.
                                    RuntimeLogger.Log(MessageSeverity.Information, RuntimeSource.RedundancyEngine, StringTable.Redundancy_SwitchingOverServer2);
                                    DeactivateRedundancyRuntime();

                                    ActivateRedundancyRuntime();

                                }
                                else if (RedundancyHelper.IsRedundancyServer)
                                {
                                    // Steps down and returns to Offering, the same as the Server 1
                                    // case.
                                    RedundancyHelper.IsRedundancyServer = false;
                                    DeactivateRedundancyRuntime();
                                    RedundancyHelper.SetRedundancyServerStatusAndLog(RedundancyHelper.StatusOfRedundancy.Offering);
                                }
                            }
                            else if (RedundancyHelper.OtherServerStatus == RedundancyHelper.StatusOfServer.Online)
                            {
                                // Only clears the role flag; the runtime keeps its current state.
                                RedundancyHelper.IsRedundancyServer = false;

                            }
                            else if (RedundancyHelper.OtherServerStatus == RedundancyHelper.StatusOfServer.EthernetFailure)
                            {
                                // Same takeover as the Server 1 case: publish the active machine,
                                // set the activation flag and time, and start the tag timer.
                                RedundancyHelper.IsRedundancyServer = true;
                                t = TagManager.GetSystemTag(eValueSystemTag.ActiveMachine.ToString());
                                string localIp = NetworkHelper.GetRedundancyLocalIp();

                                if (t != null)
                                    t.Value.Value = string.Format("{0}/{1}", localIp, Environment.MachineName);

                                t = TagManager.GetSystemTag(eValueSystemTag.RedundancyActivated.ToString());
                                if (t != null)
                                    t.Value.Value = true;
                                t = TagManager.GetSystemTag(eValueSystemTag.RedundancyActivatedTime.ToString());
                                if (t != null)
                                    t.Value.Value = DateTime.Now;
                                // The old timer is disposed before it is replaced, so only one tag
                                // timer keeps invoking timerTagsTime.
                                if (m_timerSystemTags != null)
                                {
                                    m_timerSystemTags.Dispose();
                                }
                                m_timerSystemTags = new System.Threading.Timer(timerTagsTime, null, 500, 1000);
                            }
                        }
                        else
                        {
                            // This machine does not hold the Server2 address, so it activates as a
                            // non-redundant node on every such tick, without a guard, as in the
                            // Server 1 branch.
                            RedundancyHelper.IsRedundancyServer = false;
                            ActivateRedundancyRuntime();
                        }
                    }
                    else if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.CurrentProjectSetting.DefaultMainServer == "None")
                    {
                        // With no preferred main server, the configured address held by this
                        // machine decides. Server1 is checked first, so a machine that holds both
                        // addresses takes this branch.
                        if (localIps.Contains(ConfigSuite.ProjectSettings.ProjectSettingsHandler.CurrentProjectSetting.Server1))
                        {
                            // Mirrors the Server 1 activation, but without the project exchange or
                            // SetProject call.
                            if (RedundancyHelper.OtherServerStatus != RedundancyHelper.StatusOfServer.Online)
                            {
                                t = TagManager.GetSystemTag(eValueSystemTag.RedundancyActivated.ToString());
                                if (t != null)
                                    t.Value.Value = true;
                                if (!RedundancyHelper.IsRedundancyServer)
                                {
                                    RedundancyHelper.IsRedundancyServer = true;
                                    ActivateRedundancyRuntime();
                                }
                            }
                            else if (RedundancyHelper.OtherServerStatus == RedundancyHelper.StatusOfServer.InitRedundancy)
                            {
                                // Restart pattern as in the Server 1 case, with Online set last.
                                if (RedundancyHelper.ServerStatus != RedundancyHelper.StatusOfServer.Online)
                                {
                                    RedundancyHelper.IsRedundancyServer = false;
                                    DeactivateRedundancyRuntime();
          
                                    ActivateRedundancyRuntime();
     
                                    RedundancyHelper.ServerStatus = RedundancyHelper.StatusOfServer.Online;

                                    RuntimeLogger.Log(MessageSeverity.Information, RuntimeSource.RedundancyEngine, StringTable.Runtime_ActivatedWithSuccess);
                                }
                                else if (RedundancyHelper.IsRedundancyServer)
                                {

                                    // Steps down and sets Offering, as in the branches above.
                                    RedundancyHelper.IsRedundancyServer = false;
                                    DeactivateRedundancyRuntime();
                                    RedundancyHelper.SetRedundancyServerStatusAndLog(RedundancyHelper.StatusOfRedundancy.Offering);
                                }
                            }
                            else if (RedundancyHelper.OtherServerStatus == RedundancyHelper.StatusOfServer.Online)
                            {
                                // Only clears the role flag.
                                RedundancyHelper.IsRedundancyServer = false;

                            }
                            else if (RedundancyHelper.OtherServerStatus == RedundancyHelper.StatusOfServer.EthernetFailure)
                            {
                                // Takeover on the Server1 address, the same as the other
                                // EthernetFailure blocks.
                                RedundancyHelper.IsRedundancyServer = true;
                                t = TagManager.GetSystemTag(eValueSystemTag.ActiveMachine.ToString());
                                string localIp = NetworkHelper.GetRedundancyLocalIp();

                                if (t != null)
                                    t.Value.Value = string.Format("{0}/{1}", localIp, Environment.MachineName);

                                t = TagManager.GetSystemTag(eValueSystemTag.RedundancyActivated.ToString());
                                if (t != null)
                                    t.Value.Value = true;
                                t = TagManager.GetSystemTag(eValueSystemTag.RedundancyActivatedTime.ToString());
                                if (t != null)
                                    t.Value.Value = DateTime.Now;
                                if (m_timerSystemTags != null)
                                {
                                    m_timerSystemTags.Dispose();
                                }
                                // The timer is recreated with a 500 ms delay and a 1000 ms period
                                // after any previous one is disposed.
                                m_timerSystemTags = new System.Threading.Timer(timerTagsTime, null, 500, 1000);
                            }
                        }
                        else if (localIps.Contains(ConfigSuite.ProjectSettings.ProjectSettingsHandler.CurrentProjectSetting.Server2))
                        {

                            // Mirrors the Server1-address branch for a machine that holds only the
                            // Server2 address.
                            if (RedundancyHelper.OtherServerStatus != RedundancyHelper.StatusOfServer.Online)
                            {
                                t = TagManager.GetSystemTag(eValueSystemTag.RedundancyActivated.ToString());
                                if (t != null)
                                    t.Value.Value = true;
                                if (!RedundancyHelper.IsRedundancyServer)
                                {
                                    RedundancyHelper.IsRedundancyServer = true;
                                    ActivateRedundancyRuntime();
                                }
                            }
                            else if (RedundancyHelper.OtherServerStatus == RedundancyHelper.StatusOfServer.InitRedundancy)
                            {
                                // Follows the Server 2 pattern: when already Online, it logs the
                                // switch-over and restarts without changing any status.
                                if (RedundancyHelper.ServerStatus == RedundancyHelper.StatusOfServer.Online)
                                {
                                    RuntimeLogger.Log(MessageSeverity.Information, RuntimeSource.RedundancyEngine, StringTable.Redundancy_SwitchingOverServer2);
                                    DeactivateRedundancyRuntime();
              
                                    ActivateRedundancyRuntime();
                                  
                                }
                                else if (RedundancyHelper.IsRedundancyServer)
                                {
                                    // Steps down and returns to Offering.
                                    RedundancyHelper.IsRedundancyServer = false;
                                    DeactivateRedundancyRuntime();
                                    RedundancyHelper.SetRedundancyServerStatusAndLog(RedundancyHelper.StatusOfRedundancy.Offering);
                                }
                            }
                            else if (RedundancyHelper.OtherServerStatus == RedundancyHelper.StatusOfServer.Online)
                            {
                                // Only clears the role flag.
                                RedundancyHelper.IsRedundancyServer = false;

                            }
                            else if (RedundancyHelper.OtherServerStatus == RedundancyHelper.StatusOfServer.EthernetFailure)
                            {
                                // Takeover on the Server2 address, the same as the other
                                // EthernetFailure blocks.
                                RedundancyHelper.IsRedundancyServer = true;
                                t = TagManager.GetSystemTag(eValueSystemTag.ActiveMachine.ToString());
                                string localIp = NetworkHelper.GetRedundancyLocalIp();

                                if (t != null)
                                    t.Value.Value = string.Format("{0}/{1}", localIp, Environment.MachineName);

                                t = TagManager.GetSystemTag(eValueSystemTag.RedundancyActivated.ToString());
                                if (t != null)
                                    t.Value.Value = true;
                                t = TagManager.GetSystemTag(eValueSystemTag.RedundancyActivatedTime.ToString());
                                if (t != null)
                                    t.Value.Value = DateTime.Now;
                                if (m_timerSystemTags != null)
                                {
                                    m_timerSystemTags.Dispose();
                                }
                                // The tag timer is replaced, so only the new one keeps firing.
                                m_timerSystemTags = new System.Threading.Timer(timerTagsTime, null, 500, 1000);
                            }
                        }
                        else
                        {
                            // This machine holds neither configured address. Only the flag is
                            // cleared; the runtime is neither started nor stopped.
                            RedundancyHelper.IsRedundancyServer = false;
                        }
                    }
                    else
                    {

                        // Any other DefaultMainServer value restarts the runtime as a
                        // non-redundant node on every tick that reaches this line.
                        RedundancyHelper.IsRedundancyServer = false;
                        DeactivateRedundancyRuntime();

                        ActivateRedundancyRuntime();
                    }
                }
            }
            catch (Exception ex)
            {
                // The full exception text, with type, message and stack, is logged as an Error and
                // not rethrown, so the next tick runs normally.
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.RedundancyEngine, ex.ToString());
            }
            finally
            {
                // Reached only after a successful TryEnter, so a tick that took the lock always
                // releases it, even when a branch throws.
                System.Threading.Monitor.Exit(lockVerifyRedundant);
            }
        }

        #endregion

    }
}
