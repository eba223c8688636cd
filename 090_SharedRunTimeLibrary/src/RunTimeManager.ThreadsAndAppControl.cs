/*
 * Part of RunTimeManager that makes this machine the active server of a redundant pair, runs
 * background loops and timer callbacks, and routes shutdown. SwitchOver stops the redundancy
 * server and registers this machine as master. It then copies tag property values from the client
 * into local tags through GetTagValues, and writes identity and redundancy state into system tags.
 * The worker loop samples CPU and memory once a second and arms a one-shot timer to close the app
 * while memory stays above 95 percent. checkOnMutex shuts the dispatcher down once it acquires the
 * shared mutex, and dispatcher shutdown disposes the timers before the exit path runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using FunctionLibrary;
using System.Runtime.ExceptionServices;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Security.Principal;
using Kernel.Helpers;
using MigratorVersionHelper;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Configuration;
using Kernel.AppClient;
using Kernel.Tag;
using Kernel.Security;
using HistoryEngine;
using LicenseControl;
using RuleBasedSystemEngine;
using Kernel.ProjectInfo;
using LicenseInfo = Kernel.ProjectInfo.LicenseInfo;
using DriverEngine;
using VXLEngine;
using GrpcService.Services;
using GrpcService;
using SharedRunTimeLibrary;
using WebAppServerApi;


namespace SharedRunTimeLibrary
{
		public partial class RunTimeManager
		{
				#region SystemTags

				private void GetTagValues()
				{
						// Any exception stops the copy silently, and tags updated before it keep
						// their new values.
						try
						{
								Dictionary<string, Dictionary<string, string>> dict = Client.SendTagValues();
								foreach (var fe in dict)
								{
										// The key is cut to the text after its last '/' and
										// prefixed with '@'; for example "a/b/Pump1" looks up
										// "@Pump1". A key with no '/' is used whole, and keys with
										// no matching tag are skipped.
										ITag t = TagManager.GetITag(string.Concat("@", fe.Key.Substring(fe.Key.LastIndexOf('/') + 1)));
										if (t != null)
										{
												var ok = fe.Value;
												foreach (var f in ok)
												{
														t.GetProperty(t.GetPropertyIndex(f.Key)).Value = f.Value;
												}
										}
								}
						}
						catch
						{ }
				}

				void SwitchOver(ProjectInfo proj, bool sameProject)
				{
						ITag t = null;
						string localip;
						// The flag is true when switching to a different project, and the returned
						// time is later written to RedundancyActivatedTime.
						dtActivateRedundancyTime = Client.StopRedundancyServer(!sameProject);
						localip = NetworkHelper.GetRedundancyLocalIp();
						// Server1 from the current settings is the master address when it is set;
						// otherwise the local redundancy IP is used. int.Parse throws if the port
						// text is not numeric.
						Client.SetMasterServer(proj, string.IsNullOrEmpty(ProjectSettingsHandler.CurrentProjectSetting.Server1) ? localip : ProjectSettingsHandler.CurrentProjectSetting.Server1, int.Parse(RedundancyHelper.RedundancyPort));
						GetTagValues();

						t = TagManager.GetSystemTag("MachineName");
						if (t != null)
						{
								t.Value.Value = string.Format("{0}", System.Environment.MachineName);
						}
						t = TagManager.GetSystemTag("MachineIP");
						if (t != null)
						{
								t.Value.Value = string.Format("{0}", localip);
						}
						t = TagManager.GetSystemTag("ActiveMachine");
						if (t != null)
						{
								t.Value.Value = string.Format("{0}/{1}", localip, System.Environment.MachineName);
						}

						t = TagManager.GetSystemTag("RedundancyActivated");
						if (t != null)
						{
								t.Value.Value = false;
						}

						t = TagManager.GetSystemTag("RedundancyActivatedTime");
						if (t != null)
						{
								t.Value.Value = dtActivateRedundancyTime;
						}
						RedundancyHelper.IsRedundancyServer = false;
				}

				#endregion
				#region Threads

				///<summary>
				///worker
				/// </summary>
				private void worker_DoWork(object sender, DoWorkEventArgs e)
				{
						while (true)
						{
								// The loop ends only when this flag is set. Exceptions inside the
								// try are swallowed and the loop goes on.
								if (ConfigHelper.threadStateMessage)
								{
										return;
								}
								WPFHelpers.PerformanceInfo.GetCpuUsage();
								try
								{
										if (WPFHelpers.PerformanceInfo.GetMemoryOccupiedPercent() > 95)
										{
												// The timer is created once per high-memory spell,
												// so it fires timeToCloseApp after memory first
												// passed 95 percent. A later reading at or below 95
												// disposes it and cancels the pending close.
												if (Clock == null)
												{
														Clock = new Timer(new TimerCallback(ShutdownApp));
														Clock.Change(timeToCloseApp, Timeout.Infinite);
												}
										}
										else
										{
												if (Clock != null)
												{
														Clock.Dispose();
														Clock = null;

												}
										}
										Thread.Sleep(1000);
								}

								catch
								{
								}
						}
				}

				/// <summary>
				/// Ends the application
				/// </summary>
				/// <param name="state"></param>
				private void ShutdownApp(Object state)
				{
						// Runs on a timer thread, so the work is posted to the UI dispatcher
						// without waiting.
						Application.Current.Dispatcher.BeginInvoke(new Action(DisposeClock));
				}

				#endregion

				private bool TagPicker_CanCreateNewTag()
				{
						// Always refuses, so the tag picker cannot create new tags.
						return false;
				}

				private string LogicalHelper_UserFunctionCallEvent(string code)
				{
						return FunctionLibrary.FunctionLibraryManager.ParseUserFunctionCall(code);
				}

				/// <summary>
				/// Do something when dispatcher shutdown started
				/// </summary>
				private void Dispatcher_ShutdownStarted(object sender, EventArgs e)
				{
						// The timers are disposed and nulled first so their callbacks stop before
						// the exit path. The cast yields null unless e is ExitEventArgs, and the
						// overload does not use it.
						if (m_timerStop != null)
						{
								m_timerStop.Dispose();
								m_timerStop = null;
						}
						if (m_timerSystemTags != null)
						{
								m_timerSystemTags.Dispose();
								m_timerSystemTags = null;
						}
						Application_Exit(sender, e as ExitEventArgs);
				}

				void checkOnMutex(object param)
				{
						while (true)
						{
								// Once settings are loaded and shutdown is permitted, the mutex is
								// released and the watch ends without shutting the app down.
								if (ProjectSettingsHandler.CurrentProjectSetting != null)
								{
										if (PermissionHandler.CanShutdownApp())
										{
												_runningSignal.ReleaseMutex();
												return;
										}
								}
								// Otherwise it waits up to 100 ms for the mutex. Acquiring it
								// shuts the dispatcher down, then releases it again.
								if (_runningSignal.WaitOne(100))
								{
										Application.Current.Dispatcher.InvokeShutdown();
										_runningSignal.ReleaseMutex();
										return;
								}
						}
				}

				void VerifyClientsAlive(object param)
				{
						LicenseInfo.tryRemoveViewerConnected();
				}

				private void timerTagsTime(object param)
				{
						SetSystemTags(true);
				}

				#region AppControl

				public void Application_Exit(Object sender, ExitEventArgs e)
				{
						// Forwards to the parameterless overload, and sender and e are not used.
						Application_Exit();
				}

				#endregion
		}
}
