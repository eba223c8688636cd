/*
 * Brings the watcher into a usable state. InitializeWatcher can reconnect the tag manager over
 * TCP, retrying until a probe tag resolves, then either enables the tree after an engineering
 * login or resets the controls. GetMyIPadress switches to the standby address and reports whether
 * a runtime connection followed; CheckStandBy wraps it and clears the checking flag.
 */
using Kernel.Tag;
using Kernel.Security;
using Kernel.Helpers;
using System;
using System.Windows;
using ConfigSuite.ProjectSettings;
using Editors.Controls;
using System.Windows.Controls;
using Kernel.Messages;

namespace DataTreeViewer
{
	public partial class DataWatcher
	{
		#region Handling Control Events

		private void InitializeWatcher(bool isTCP)
		{
			// isSynced blocks re-entry while initialization runs; the finally block clears it, so
			// a later call can run again.
			if (isSynced)
				return;

			isFaulted = true;
			hasStarted = true;
			isInitializing = true;
			isSynced = true;

			try
			{
				tree.IsEnabled = false;

				if (isTCP)
				{
					ITagProperty tag = null;

					Kernel.Tag.ViewerTagManager.StopRemote(true);
					PermissionHandler.IsInitializingTagManager = true;

					// Each pass waits 250 ms, closes connections and re-initializes; exceptions
					// are logged and the loop repeats until the probe tag is returned.
					while (tag == null)
					{
						try
						{
							System.Threading.Thread.Sleep(250);
							CloseConnections();
							Kernel.Tag.ViewerTagManager.Init(TagEventType.Asynchronous);
							tag = Kernel.Tag.ViewerTagManager.GetTagProperty("second;0", false);
						}
						catch (Exception ex)
						{
							RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.DataWatcher, "Cannot initialize Data Watcher -- ", ex);
						}
					}

					PermissionHandler.IsInitializingTagManager = false;
				}

				if (ShowEngineeringLogin())
				{
					UpdateShowSystemTagsState(hasRuntimeConnection);
					IsEnabled = true;
					ReloadTagRows();
				}
				else
				{
					ResetControlStates();
					IsEnabled = false;
				}

				tree.IsEnabled = true;
				bLoadAllTags.IsEnabled = true;
				UpdateConnection(true, hasRuntimeConnection);
				cbShowHideSystemTags.IsEnabled = true;
			}
			catch (Exception ex)
			{
				RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.DataWatcher, "Cannot initialize Data Watcher -- ", ex);
			}
			finally
			{
				isInitializing = false;
				isSynced = false;
			}
		}

		private bool CheckStandBy()
		{
			bool result = GetMyIPadress();
			isChecking = false;
			return result;
		}

		private bool GetMyIPadress()
		{
			if (string.IsNullOrEmpty(StandByIP))
				return false;

			IP = StandByIP;

			// Clearing StandByIP makes the switch one-shot: a second call returns false unless a
			// new address is set.
			StandByIP = string.Empty;

			System.Threading.Thread.Sleep(500);
			MonitorConnection(null);

			if (!hasRuntimeConnection)
				return false;

			isChecking = false;

			return true;
		}

		private bool ShowEngineeringLogin()
		{
			bool? result;

			if (!ProjectSettingsHandler.HasEngineeringAccess)
				return true;

			// An existing login dialog counts as success, so the dialog is shown at most once per
			// instance.
			if (engineeringLogin != null)
				return true;

			engineeringLogin = new EngineeringLogin();

			result = engineeringLogin.ShowDialog();

			// A dialog closed with null or false denies access.
			if (result == null)
				return false;

			if ((bool)result)
				return true;
			else
				return false;
		}

		private void CollectGarbage(object o) 
		{
			if (!ProjectSettingsHandler.IsUnitTest)
				GC.WaitForPendingFinalizers();
			GC.Collect();
		}
		#endregion
	}
}
