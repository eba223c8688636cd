/*
 * Keeps a DataGrid-based log view bound to a queue of log entries and connects it to runtime
 * messages and project settings. Listeners for logger setting changes share one static delegate,
 * which the event accessors replace without locks, and the register helper keeps one subscription
 * per handler method. The constructor binds the grid to the queue, wires editing, key and load
 * handlers, and picks the culture for dates. RegisterStaticEvents and UnregisterStaticEvents
 * attach and detach the same two static handlers, so they belong in pairs. Setting LogLevel stores
 * it in project settings, raises a change notice and then calls the runtime update listeners.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Xml.Linq;
using ConfigSuite.ProjectSettings;
using WPFHelpers.Controls;
using WPFHelpers.Utils;
using Kernel.Messages;

namespace OutputTabs
{
public partial class LogWindow : WPFHelpers.Controls.DataGridFix, INotifyPropertyChanged
    {
        #region Events
        /// <summary>
        /// Told when the runtime logger settings changed, so the runtime gets the new ones.
        /// </summary>
        public delegate void UpdateRuntimeLoggerDelegate();

        /// <summary>
        /// Both accessors build a new delegate from a snapshot and publish it with
        /// compare-and-exchange, so two threads subscribing at once cannot overwrite each other's
        /// change.
        /// </summary>
        public static event UpdateRuntimeLoggerDelegate UpdateRuntimeLoggerEvent
        {
            add
            {
                UpdateRuntimeLoggerDelegate current = pendingRuntimeUpdate;
                UpdateRuntimeLoggerDelegate previous;
                do
                {
                    previous = current;
                    UpdateRuntimeLoggerDelegate combined = (UpdateRuntimeLoggerDelegate)Delegate.Combine(previous, value);
                    // CompareExchange returns the value it found; if that differs from the
                    // snapshot the new delegate was built from, another thread got there first and
                    // the loop rebuilds from the newer value.
                    current = Interlocked.CompareExchange(ref pendingRuntimeUpdate, combined, previous);
                }
                while (current != previous);
            }
            remove
            {
                UpdateRuntimeLoggerDelegate current = pendingRuntimeUpdate;
                UpdateRuntimeLoggerDelegate previous;
                do
                {
                    previous = current;
                    UpdateRuntimeLoggerDelegate reduced = (UpdateRuntimeLoggerDelegate)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange(ref pendingRuntimeUpdate, reduced, previous);
                }
                while (current != previous);
            }
        }
        /// <summary>
        /// Removing before adding makes a second registration of the same method replace the first,
        /// so each method runs once per logger change however often it registers.
        /// </summary>
        public static void RegisterUpdateRuntimeLoggerEvent(UpdateRuntimeLoggerDelegate handler)
        {
            if (pendingRuntimeUpdate != null)
                UnregisterUpdateRuntimeLoggerEvent(handler);
            UpdateRuntimeLoggerEvent += handler;
        }
        /// <summary>
        /// Listeners match on Method alone, not Target, so the same method bound to any instance is
        /// removed. The loop walks an invocation list copied before any removal, so removing inside
        /// the loop does not disturb it.
        /// </summary>
        public static void UnregisterUpdateRuntimeLoggerEvent(UpdateRuntimeLoggerDelegate handler)
        {
            if (pendingRuntimeUpdate == null)
                return;
            Delegate[] listeners = pendingRuntimeUpdate.GetInvocationList();
            for (int i = 0; i < listeners.Length; i++)
            {
                UpdateRuntimeLoggerDelegate listener = (UpdateRuntimeLoggerDelegate)listeners[i];
                if (listener.Method == handler.Method)
                {
                    UpdateRuntimeLoggerEvent -= listener;
                }
            }
        }
        #endregion

        /// <summary>
        /// The grid displays this queue, while incomingLogs is a separate queue that only
        /// HasItemsToShow reads here.
        /// </summary>
        private ObservableConcurrentQueue<LogDataSet> logQueue;

        private ConcurrentQueue<LogDataSet> incomingLogs;

        public string RemoteIp
        {
            get
            {
                return logFilePath;
            }
            set
            {
                logFilePath = value;
            }
        }
        private string logFilePath;

        public LogWindow()
        {
            logQueue = new ObservableConcurrentQueue<LogDataSet>();
            incomingLogs = new ConcurrentQueue<LogDataSet>();
            InitializeComponent();
            ItemsSource = logQueue;
            CollectionViewSource.GetDefaultView(logQueue);
            BorderBrush = Brushes.Transparent;
            GridLinesVisibility = DataGridGridLinesVisibility.None;
            BeginningEdit += OnBeginningEdit;
            Grid.PreviewKeyDown += HandleDeleteKey;
            txtDaysToKeepDumpFiles.Loaded += TextBoxLoad;
            txtNumberOfRuntimeLogFilesToKeep.Loaded += TextBoxLoad;
            chkSaveDumpFiles.Loaded += CheckBoxLoad;
            chkSaveRuntimeLogFiles.Loaded += CheckBoxLoad;
            // A "tt" in the project's date-time format is the .NET AM/PM designator, so en-US is
            // chosen to render it. For example "MM/dd/yyyy hh:mm:ss tt" gives en-US, while
            // "dd.MM.yyyy HH:mm:ss" keeps the thread culture. Without a project loaded the format
            // is never inspected.
            if (ProjectSettingsHandler.CurrentProjectSetting != null && ProjectSettingsHandler.DateTimeFormatWithSeparator.IndexOf("tt", 0, ProjectSettingsHandler.DateTimeFormatWithSeparator.Length) != -1)
            {
                culture = CultureInfo.CreateSpecificCulture("en-US");
            }
            else
            {
                culture = Thread.CurrentThread.CurrentCulture;
            }
        }
        /// <summary>
        /// Method for updating project
        /// </summary>
        public void ProjectChanged()
        {
            // Every source property and IsPaused is passed to SetChanged in turn, as LogLevel's
            // setter does for its own name.
            SetChanged("SourceAll");
            SetChanged("SourceTags");
            SetChanged("SourceVXL");
            SetChanged("SourceDatabase");
            SetChanged("SourceOPC");
            SetChanged("SourceOpcUaClient");
            SetChanged("SourceOpcUaServer");
            SetChanged("SourceGraphics");
            SetChanged("SourceSecurity");
            SetChanged("SourceTunneling");
            SetChanged("SourceAlarm");
            SetChanged("SourceSystem");
            SetChanged("SourceService");
            SetChanged("SourceOPCHDA");
            SetChanged("SourceReport");
            SetChanged("SourceHistory");
            SetChanged("SourceRecipe");
            SetChanged("SourcePI");
            SetChanged("SourcePIRead");
            SetChanged("SourcePIWrite");
            SetChanged("SourceRuleBasedSystem");
            SetChanged("SourceRuleBasedSystemAdvanced");
            SetChanged("SourceRuleBasedSystemAll");
            SetChanged("SourceDriver");
            SetChanged("SourceDriverRead");
            SetChanged("SourceDriverWrite");
            SetChanged("SourceDriverAll");
            SetChanged("SourceDriverProtocolAnalyzer");
            SetChanged("SourceOPCRead");
            SetChanged("SourceOPCWrite");
            SetChanged("SourceTrigger");
            SetChanged("SourceUserMessage");
            SetChanged("SourceAudit");
            SetChanged("SourceViewer");
            SetChanged("SourceWeb");
            SetChanged("IsPaused");
        }

        public bool HasItemsToShow()
        {
            // Count on a ConcurrentQueue is a snapshot, so another thread may add or take entries
            // right after this returns.
            return incomingLogs.Count > 0;
        }

        /// <summary>
        /// Both registrations are static and hold this instance's methods, so the instance stays
        /// reachable until UnregisterStaticEvents is called on it. Unregistering releases them in
        /// reverse order.
        /// </summary>
        public void RegisterStaticEvents()
        {
            ProjectSettingsHandler.RegisterProjectSettingsStarted(LoadSettings);
            MessageData.RegisterOnRuntimeMessage(OnMessageReceived);
        }

        public void UnregisterStaticEvents()
        {
            MessageData.UnregisterOnRuntimeMessage(OnMessageReceived);
            ProjectSettingsHandler.UnregisterProjectSettingsStarted(LoadSettings);

        }

        /// <summary>
        /// One field for all instances: every LogWindow subscribes to and fires the same listener
        /// list.
        /// </summary>
        private static UpdateRuntimeLoggerDelegate pendingRuntimeUpdate;
        private CultureInfo culture;
        private static OutputWindow.PauseChanged pauseChangedHandler;
        private bool isInitialized;
        private PropertyChangedEventHandler propertyChanged;
        private static LogWindow instance;

        public ConfigSuite.ProjectSettings.LogLevel.MessageSeverity LogLevel
        {
            get
            {
                return ProjectSettingsHandler.LogLevel;
            }
            set
            {
                ProjectSettingsHandler.LogLevel = value;
                SetChanged("LogLevel");
                // Copying to a local means a concurrent unsubscribe between the null check and the
                // call cannot leave a null to invoke.
                UpdateRuntimeLoggerDelegate delegatee = pendingRuntimeUpdate;
                if (delegatee != null)
                {
                    delegatee();
                }
            }
        }
    }

}
