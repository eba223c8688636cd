/*
 * Exposes each runtime-logger source as a bindable boolean whose value is stored in the static
 * ProjectSettingsHandler settings, not in this window. Every setter follows the same path: it
 * writes the setting, tests the stored setting again, raises change notifications through
 * SetChanged, and finally invokes pendingRuntimeUpdate if one is assigned. SourceAll is notified
 * only when a source ends up enabled. SourceOPC also toggles isInitialized and notifies EnableOPC.
 */
using ConfigSuite.ProjectSettings;
using System.Windows.Controls;

namespace OutputTabs
{
    public partial class LogWindow : WPFHelpers.Controls.DataGridFix, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// The OPC source toggle is the only one whose setter also drives isInitialized and the
        /// EnableOPC notification, so bindings to EnableOPC follow it whether it is turned on or
        /// off.
        /// </summary>
        public bool SourceOPC
        {
            get
            {
                // The getter keeps no local copy, so each read returns whatever
                // ProjectSettingsHandler currently holds.
                return ProjectSettingsHandler.RuntimeLoggerSourceOPC;
            }
            set
            {
                ProjectSettingsHandler.RuntimeLoggerSourceOPC = value;
                // The branch tests the stored setting after the write, not the incoming value, so
                // whatever ProjectSettingsHandler holds after assignment decides which
                // notifications follow.
                if (ProjectSettingsHandler.RuntimeLoggerSourceOPC)
                {
                    // isInitialized mirrors the OPC source: it is set to true when the source is
                    // enabled here and to false when it is disabled below.
                    isInitialized = true;
                    // SourceAll is re-notified only on enabling; turning this source off notifies
                    // just EnableOPC and SourceOPC.
                    SetChanged("SourceAll");
                    SetChanged("EnableOPC");
                }
                else
                {
                    isInitialized = false;
                    SetChanged("EnableOPC");
                }
                // The property's own notification comes after the dependent ones in both branches.
                SetChanged("SourceOPC");
                // This runs after all notifications, so the callback sees the updated settings;
                // when pendingRuntimeUpdate is null, the setter ends without it.
                pendingRuntimeUpdate?.Invoke();
            }
        }
        /// <summary>
        /// Same write-then-notify pattern as SourceOPC, but without isInitialized or EnableOPC.
        /// </summary>
        public bool SourceOpcUaClient
        {
            get
            {
                return ProjectSettingsHandler.RuntimeLoggerSourceOpcUaClient;
            }
            set
            {
                ProjectSettingsHandler.RuntimeLoggerSourceOpcUaClient = value;
                if (ProjectSettingsHandler.RuntimeLoggerSourceOpcUaClient)
                {
                    // Example: setting true raises SourceAll and then SourceOpcUaClient; setting
                    // false raises only SourceOpcUaClient.
                    SetChanged("SourceAll");
                }
                SetChanged("SourceOpcUaClient");
                pendingRuntimeUpdate?.Invoke();
            }
        }
        public bool SourceOpcUaServer
        {
            get
            {
                return ProjectSettingsHandler.RuntimeLoggerSourceOpcUaServer;
            }
            set
            {
                ProjectSettingsHandler.RuntimeLoggerSourceOpcUaServer = value;
                if (ProjectSettingsHandler.RuntimeLoggerSourceOpcUaServer)
                {
                    SetChanged("SourceAll");
                }
                SetChanged("SourceOpcUaServer");
                pendingRuntimeUpdate?.Invoke();
            }
        }
        public bool SourceDatabase
        {
            get
            {
                return ProjectSettingsHandler.RuntimeLoggerSourceDatabase;
            }
            set
            {
                ProjectSettingsHandler.RuntimeLoggerSourceDatabase = value;
                if (ProjectSettingsHandler.RuntimeLoggerSourceDatabase)
                {
                    SetChanged("SourceAll");
                }
                SetChanged("SourceDatabase");
                pendingRuntimeUpdate?.Invoke();
            }
        }
        /// <summary>
        /// Reads and writes go straight to ProjectSettingsHandler, so this window holds no separate
        /// state for the source.
        /// </summary>
        public bool SourceVXL
        {
            get
            {
                return ProjectSettingsHandler.RuntimeLoggerSourceVXL;
            }
            set
            {
                ProjectSettingsHandler.RuntimeLoggerSourceVXL = value;
                if (ProjectSettingsHandler.RuntimeLoggerSourceVXL)
                {
                    SetChanged("SourceAll");
                }
                SetChanged("SourceVXL");
                pendingRuntimeUpdate?.Invoke();
            }
        }
        public bool SourceGraphics
        {
            get
            {
                return ProjectSettingsHandler.RuntimeLoggerSourceGraphics;
            }
            set
            {
                ProjectSettingsHandler.RuntimeLoggerSourceGraphics = value;
                if (ProjectSettingsHandler.RuntimeLoggerSourceGraphics)
                {
                    SetChanged("SourceAll");
                }
                SetChanged("SourceGraphics");
                pendingRuntimeUpdate?.Invoke();
            }
        }
        public bool SourceSecurity
        {
            get
            {
                return ProjectSettingsHandler.RuntimeLoggerSourceSecurity;
            }
            set
            {
                ProjectSettingsHandler.RuntimeLoggerSourceSecurity = value;
                if (ProjectSettingsHandler.RuntimeLoggerSourceSecurity)
                {
                    SetChanged("SourceAll");
                }
                SetChanged("SourceSecurity");
                pendingRuntimeUpdate?.Invoke();
            }
        }
        /// <summary>
        /// Like each remaining source, this setter raises SourceAll only when the stored setting is
        /// true after the write.
        /// </summary>
        public bool SourceTunneling
        {
            get
            {
                return ProjectSettingsHandler.RuntimeLoggerSourceTunneling;
            }
            set
            {
                ProjectSettingsHandler.RuntimeLoggerSourceTunneling = value;
                if (ProjectSettingsHandler.RuntimeLoggerSourceTunneling)
                {
                    SetChanged("SourceAll");
                }
                SetChanged("SourceTunneling");
                pendingRuntimeUpdate?.Invoke();
            }
        }
        public bool SourceAlarm
        {
            get
            {
                return ProjectSettingsHandler.RuntimeLoggerSourceAlarm;
            }
            set
            {
                ProjectSettingsHandler.RuntimeLoggerSourceAlarm = value;
                if (ProjectSettingsHandler.RuntimeLoggerSourceAlarm)
                {
                    SetChanged("SourceAll");
                }
                SetChanged("SourceAlarm");
                pendingRuntimeUpdate?.Invoke();
            }
        }
        /// <summary>
        /// The pending runtime callback is invoked on every assignment, including one that stores
        /// the value already held.
        /// </summary>
        public bool SourceSystem
        {
            get
            {
                return ProjectSettingsHandler.RuntimeLoggerSourceSystem;
            }
            set
            {
                ProjectSettingsHandler.RuntimeLoggerSourceSystem = value;
                if (ProjectSettingsHandler.RuntimeLoggerSourceSystem)
                {
                    SetChanged("SourceAll");
                }
                SetChanged("SourceSystem");
                pendingRuntimeUpdate?.Invoke();
            }
        }
        public bool SourceService
        {
            get
            {
                return ProjectSettingsHandler.RuntimeLoggerSourceService;
            }
            set
            {
                ProjectSettingsHandler.RuntimeLoggerSourceService = value;
                if (ProjectSettingsHandler.RuntimeLoggerSourceService)
                {
                    SetChanged("SourceAll");
                }
                SetChanged("SourceService");
                pendingRuntimeUpdate?.Invoke();
            }
        }
        /// <summary>
        /// This is kept apart from SourceOPC: changing it does not touch isInitialized or raise
        /// EnableOPC.
        /// </summary>
        public bool SourceOPCHDA
        {
            get
            {
                return ProjectSettingsHandler.RuntimeLoggerSourceOPCHDA;
            }
            set
            {
                ProjectSettingsHandler.RuntimeLoggerSourceOPCHDA = value;
                if (ProjectSettingsHandler.RuntimeLoggerSourceOPCHDA)
                {
                    SetChanged("SourceAll");
                }
                SetChanged("SourceOPCHDA");
                pendingRuntimeUpdate?.Invoke();
            }
        }
        public bool SourceReport
        {
            get
            {
                return ProjectSettingsHandler.RuntimeLoggerSourceReport;
            }
            set
            {
                ProjectSettingsHandler.RuntimeLoggerSourceReport = value;
                if (ProjectSettingsHandler.RuntimeLoggerSourceReport)
                {
                    SetChanged("SourceAll");
                }
                SetChanged("SourceReport");
                // The last source keeps the same order: the setting is written, the notifications
                // are raised, and then the pending runtime callback runs.
                pendingRuntimeUpdate?.Invoke();
            }
        }
    }
}
