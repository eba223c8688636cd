/*
 * Handles a timer tick that polls the partner server's status and acts on the answer. If the
 * partner is Running or StandBy, pending project-request and project-send flags are served. If its
 * status is Canceled, this instance flags redundancy as activated and may register itself as
 * master and push tags, settings and history, alarm, event and recipe files. If the partner stays
 * NotAvailable while this instance is on StandBy, the redundancy server takes over as Running. If
 * both servers report Running, the one on the non-default address steps down.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using Kernel.AppClient;
using GrpcService;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Internationalization;
using Kernel;
using Kernel.Helpers;
using Kernel.Messages;
using Alarms = AlarmsEngine;
using Kernel.Tag;
using EventsEngine;
using WebAppServerApi;
using System.Timers;
using System.Reflection.Emit;

namespace SharedRunTimeLibrary
{
    public partial class RunTimeManager
    {
        /// <summary>
        /// Shares the static RedundancyHelper state with the rest of the runtime, so status values
        /// set here steer later ticks. For example, setting ServerStatus to Running stops the
        /// StandBy takeover branch from matching again.
        /// </summary>
        private void VerifyRedundancyIsOnline(object sender, System.Timers.ElapsedEventArgs e)
        {
            // A non-blocking try, so a tick that fires while an earlier pass is still running is
            // dropped rather than queued. A pass can be long, because of the status call with its
            // 10-second timeout and the 500 ms sleeps.
            if (Monitor.TryEnter(lockVerifyRedundant))
            {
                try
                {
                    ITag tag;
                    // Captured once, so every activation timestamp written in this pass carries
                    // the same value.
                    DateTime dateTimeNow = DateTime.Now;

                    // The timeout is passed as a double number of milliseconds, here 10000.
                    RedundancyHelper.OtherServerStatus = Client.ServerStatus(TimeSpan.FromSeconds(10).TotalMilliseconds);

                    if (RedundancyHelper.OtherServerStatus == RedundancyHelper.StatusOfServer.Running ||
                        RedundancyHelper.OtherServerStatus == RedundancyHelper.StatusOfServer.StandBy)
                    {
                        // Each flag is cleared before its call runs. If the call throws, the work
                        // is not retried unless something sets the flag again.
                        if (RedundancyHelper.RequestRedundancyProject)
                        {
                            RedundancyHelper.RequestRedundancyProject = false;
                            Client.RequestRedundancyProject();
                        }

                        if (RedundancyHelper.NeedToSendRedundancyProject)
                        {
                            RedundancyHelper.NeedToSendRedundancyProject = false;
                            ProjectHelper.SendRedundancyProject();
                        }
                    }

                    // The activation tags are written for every Canceled status, before the master
                    // decision below. Missing system tags are skipped.
                    if (RedundancyHelper.OtherServerStatus == RedundancyHelper.StatusOfServer.Canceled)
                    {
                        tag = TagManager.GetSystemTag("RedundancyActivated");
                        if (tag != null)
                        {
                            tag.Value.Value = true;
                        }

                        tag = TagManager.GetSystemTag("RedundancyActivatedTime");
                        if (tag != null)
                        {
                            tag.Value.Value = dateTimeNow;
                        }

                        // The master setup below runs only on an instance not flagged as the
                        // redundancy server.
                        if (!RedundancyHelper.IsRedundancyServer)
                        {
                            var masterInfo = Client.HasMasterConfigured();

                            // Guid.Empty from the partner means no master project is registered
                            // yet.
                            if (masterInfo.Key.CompareTo(Guid.Empty) != 0) //If there is a Master configured
                            {
                                // A different project is registered as master. Here this instance
                                // only records the Suite.exe path under the install directory.
                                if (masterInfo.Key.CompareTo(projectInfo.ProjectID) != 0)
                                {
                                    RedundancyHelper.IsRedundancyServer = false;
                                    m_sSuitePath = Paths.AppendInstallPath("Suite.exe");
                                }
                                else
                                {
                                    // The registered master is this project, so it re-announces
                                    // its endpoint and pushes its tags, settings and history files
                                    // to the partner. The port is parsed from a string; a
                                    // non-numeric value throws and ends the pass.
                                    Client.SetMasterServer(projectInfo, NetworkHelper.GetRedundancyLocalIp(), int.Parse(RedundancyHelper.RedundancyPort));

                                    tag = TagManager.GetSystemTag("RedundancyActivated");
                                    if (tag != null)
                                    {
                                        tag.Value.Value = true;
                                    }

                                    tag = TagManager.GetSystemTag("RedundancyActivatedTime");
                                    if (tag != null)
                                    {
                                        tag.Value.Value = dateTimeNow;
                                    }

                                    // Tag values and project settings go first. The partner's file
                                    // info is then fetched and used to sync only the file kinds
                                    // that exist locally. The final true argument is passed the
                                    // same way on both master paths.
                                    SendTagValues();
                                    Client.SendProjectSettings();

                                    var filesInfo = Client.GetProprietaryFilesInfo();

                                    if (ContainsHistoryFiles(projectInfo))
                                    {
                                        SyncronizeHistoryFiles(projectInfo, filesInfo.Histories, true);
                                    }

                                    if (ContainsAlarmsHistoryFiles())
                                    {
                                        SyncronizeAlarmHistoryFiles(projectInfo, filesInfo.Alarms, true);
                                    }

                                    if (ContainsEventsHistoryFiles())
                                    {
                                        SyncronizeEventsHistoryFiles(projectInfo, filesInfo.Events, true);
                                    }

                                    List<string> recipeFiles = RecipeEditor.Utils.RecipeUtil.GetRecipesFilesToSync();
                                    SyncronizeRecipeFiles(projectInfo, recipeFiles, true);
                                }
                            }
                            else
                            {
                                // With no master registered, the IP of the default main server is
                                // taken from project settings. "Server 1" maps to Server1 and
                                // "Server 2" maps to Server2. Any other value, such as "None",
                                // leaves the IP empty.
                                string mainServerIp = "";

                                if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.CurrentProjectSetting.DefaultMainServer == "Server 1")
                                {
                                    mainServerIp = ConfigSuite.ProjectSettings.ProjectSettingsHandler.CurrentProjectSetting.Server1;
                                }
                                else if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.CurrentProjectSetting.DefaultMainServer == "Server 2")
                                {
                                    mainServerIp = ConfigSuite.ProjectSettings.ProjectSettingsHandler.CurrentProjectSetting.Server2;
                                }

                                if (mainServerIp == "" || localIps.Contains(mainServerIp))
                                {
                                    string masterIp = localIps.Contains(mainServerIp) ? mainServerIp : NetworkHelper.GetRedundancyLocalIp();

                                    // Unlike the registered-master path, this path first sets the
                                    // project name and sends the project, then registers the
                                    // endpoint.
                                    Client.SetProjectName(Paths.ProjectFile);
                                    ProjectHelper.SendRedundancyProject();

                                    // The port string is parsed here too. A non-numeric value
                                    // throws into the catch below, and nothing after it runs in
                                    // this pass.
                                    Client.SetMasterServer(projectInfo, masterIp, int.Parse(RedundancyHelper.RedundancyPort));

                                    SendTagValues();
                                    Client.SendProjectSettings();

                                    var filesInfo = Client.GetProprietaryFilesInfo();

                                    if (ContainsHistoryFiles(projectInfo))
                                    {
                                        SyncronizeHistoryFiles(projectInfo, filesInfo.Histories, true);
                                    }

                                    if (ContainsAlarmsHistoryFiles())
                                    {
                                        SyncronizeAlarmHistoryFiles(projectInfo, filesInfo.Alarms, true);
                                    }

                                    if (ContainsEventsHistoryFiles())
                                    {
                                        SyncronizeEventsHistoryFiles(projectInfo, filesInfo.Events, true);
                                    }

                                    List<string> recipeFiles = RecipeEditor.Utils.RecipeUtil.GetRecipesFilesToSync();
                                    SyncronizeRecipeFiles(projectInfo, recipeFiles, true);
                                }
                            }
                        }
                    }
                    else if (RedundancyHelper.OtherServerStatus == RedundancyHelper.StatusOfServer.NotAvailable &&
                             RedundancyHelper.ServerStatus == RedundancyHelper.StatusOfServer.StandBy)
                    {
                        // Two more polls, each 500 ms after the last, confirm the outage. The
                        // partner counts as offline only when all three consecutive polls return
                        // NotAvailable, so one missed reply cannot trigger a takeover.
                        Thread.Sleep(500);
                        RedundancyHelper.OtherServerStatus = Client.ServerStatus(TimeSpan.FromSeconds(10).TotalMilliseconds);

                        if (RedundancyHelper.OtherServerStatus == RedundancyHelper.StatusOfServer.NotAvailable)
                        {
                            Thread.Sleep(500);
                            RedundancyHelper.OtherServerStatus = Client.ServerStatus(TimeSpan.FromSeconds(10).TotalMilliseconds);

                            if (RedundancyHelper.OtherServerStatus == RedundancyHelper.StatusOfServer.NotAvailable)
                            {
                                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, RuntimeSource.RedundancyLORVOTIX, StringTable.Redundancy_ServerOffline);

                                tag = TagManager.GetSystemTag("RedundancyActivated");
                                if (tag != null)
                                {
                                    tag.Value.Value = false;
                                }

                                tag = TagManager.GetSystemTag("RedundancyActivatedTime");
                                if (tag != null)
                                {
                                    // A DateTime of zero ticks, the minimum value, marks that no
                                    // activation time is set.
                                    tag.Value.Value = new DateTime(0L);
                                }

                                // Only the redundancy server takes over. The flag is cleared
                                // first, so the takeover does not run a second time on a later
                                // tick.
                                if (RedundancyHelper.IsRedundancyServer)
                                {
                                    RedundancyHelper.IsRedundancyServer = false;
                                    ActivateRedundancyRuntime();

                                    tag = TagManager.GetSystemTag("ActiveMachine");
                                    string localIp = NetworkHelper.GetRedundancyLocalIp();
                                    if (tag != null)
                                    {
                                        tag.Value.Value = string.Format("{0}/{1}", localIp, System.Environment.MachineName);
                                    }

                                    tag = TagManager.GetSystemTag("MachineName");
                                    if (tag != null)
                                    {
                                        tag.Value.Value = string.Format("{0}", System.Environment.MachineName);
                                    }

                                    tag = TagManager.GetSystemTag("MachineIP");
                                    if (tag != null)
                                    {
                                        tag.Value.Value = string.Format("{0}", localIp);
                                    }

                                    tag = TagManager.GetSystemTag("ActivatedTime");
                                    if (tag != null)
                                    {
                                        tag.Value.Value = DateTime.Now;
                                    }

                                    // The old system-tag timer is disposed before it is replaced,
                                    // so two timers never drive timerTagsTime at once.
                                    if (m_timerSystemTags != null)
                                    {
                                        m_timerSystemTags.Dispose();
                                    }

                                    // The first callback runs after 500 ms, then every 1000 ms.
                                    m_timerSystemTags = new System.Threading.Timer(timerTagsTime, null, 500, 1000);

                                    // Setting Running here means a later NotAvailable poll no
                                    // longer matches the StandBy branch above.
                                    RedundancyHelper.ServerStatus = RedundancyHelper.StatusOfServer.Running;
                                    RedundancyHelper.SetRedundancyServerStatusAndLog(RedundancyHelper.StatusOfRedundancy.Active);
                                    RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info, RuntimeSource.RedundancyLORVOTIX, "Runtime activated with success.");
                                }
                            }
                        }
                    }
                    else if (RedundancyHelper.OtherServerStatus == RedundancyHelper.StatusOfServer.Running &&
                             RedundancyHelper.ServerStatus == RedundancyHelper.StatusOfServer.Running)
                    {
                        // Both servers are Running, and one must step down. The instance whose
                        // local addresses include the non-default server's IP deactivates. "None"
                        // behaves like "Server 1", so the Server2 machine yields. The local
                        // address list is read again here instead of using localIps.
                        if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.CurrentProjectSetting.DefaultMainServer == "Server 1")
                        {
                            if (NetworkHelper.GetLocalIpAddresses().Contains(ConfigSuite.ProjectSettings.ProjectSettingsHandler.CurrentProjectSetting.Server2))
                            {
                                DeactivateRedundancyRuntime();
                            }
                        }
                        else if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.CurrentProjectSetting.DefaultMainServer == "None")
                        {
                            if (NetworkHelper.GetLocalIpAddresses().Contains(ConfigSuite.ProjectSettings.ProjectSettingsHandler.CurrentProjectSetting.Server2))
                            {
                                DeactivateRedundancyRuntime();
                            }
                        }
                        else if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.CurrentProjectSetting.DefaultMainServer == "Server 2")
                        {
                            if (NetworkHelper.GetLocalIpAddresses().Contains(ConfigSuite.ProjectSettings.ProjectSettingsHandler.CurrentProjectSetting.Server1))
                            {
                                DeactivateRedundancyRuntime();
                            }
                        }
                    }

                    // Runs at the end of every pass that reaches it, whichever branch was taken,
                    // and is skipped only when an earlier step throws.
                    UpdateRedundancyStatus();
                }
                catch (Exception ex)
                {
                    // Any failure, such as a bad port string or a failed remote call, is logged as
                    // a warning with only its message. The next tick tries again from the start.
                    RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, RuntimeSource.RedundancyLORVOTIX, "Redundancy check failed: " + ex.Message);
                }
                finally
                {
                    // Reached only after a successful TryEnter, so the lock is always released by
                    // the thread that took it.
                    Monitor.Exit(lockVerifyRedundant);
                }
            }
        }
    }
}
