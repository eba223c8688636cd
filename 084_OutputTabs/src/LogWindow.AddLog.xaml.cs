/*
 * Turns raw log calls into display-ready LogDataSet rows for the log grid and decides which rows
 * pass the current level filter. AddLog maps the severity enum to a localized label and an icon
 * path, and maps the reference's runtime source to a fixed source name. It then formats the
 * timestamp and enqueues the row on incomingLogs, and when enabled it also appends the entry to
 * the runtime log file. ShouldDisplayLog checks a row's localized severity label against the
 * window's LogLevel. IsPaused reads and writes the pause flag held on LogHelper, so the pause
 * state lives there rather than on this window.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using ConfigSuite;
using ConfigSuite.Log;
using Kernel.Helpers;
using Kernel.Messages;
using Microsoft.Win32;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System;
using System.Collections.Concurrent;
using System.Timers;
using WPFHelpers.Controls;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace OutputTabs;

public partial class LogWindow : DataGridFix, INotifyPropertyChanged
{
    #region Methods

    /// <summary>
    ///     Determines whether [is same or higher level] [the specified event arg].
    /// </summary>
    /// <param name="e">The event arg.</param>
    /// <returns>
    ///     <c>true</c> if [is same or higher level] [the specified event arg]; otherwise, <c>false</c>.
    /// </returns>
    bool ShouldDisplayLog(LogDataSet e)
    {
        var ret = false;
        var curLogLevel = LogLevel;

        // Each level admits itself and every more severe level. Matching uses the localized
        // Severity string rather than ESeverity, so a row built with an unknown severity (empty
        // label) passes only through the default branch. For example, with LogLevel Warning an
        // Info row fails and an Error row passes.
        switch (curLogLevel)
        {
            case MessageSeverity.Debug:
                ret = e.Severity == StringTable.LogLevel_Error || e.Severity == StringTable.LogLevel_CriticalError ||
                      e.Severity == StringTable.LogLevel_Warning || e.Severity == StringTable.LogLevel_Info || e.Severity == StringTable.LogLevel_Debug;
                break;
            case MessageSeverity.Info:
                ret = e.Severity == StringTable.LogLevel_Error || e.Severity == StringTable.LogLevel_CriticalError ||
                      e.Severity == StringTable.LogLevel_Warning || e.Severity == StringTable.LogLevel_Info;
                break;
            case MessageSeverity.Warning:
                ret = e.Severity == StringTable.LogLevel_Error || e.Severity == StringTable.LogLevel_CriticalError ||
                      e.Severity == StringTable.LogLevel_Warning;
                break;
            case MessageSeverity.Error:
                ret = e.Severity == StringTable.LogLevel_Error || e.Severity == StringTable.LogLevel_CriticalError;
                break;
            case MessageSeverity.CriticalError:
                ret = e.Severity == StringTable.LogLevel_CriticalError;
                break;
            default:
                // Any LogLevel value outside the five named levels shows every row.
                ret = true;
                break;
        }

        return ret;
    }

    /// <summary>
    ///     Adds a log entry to the incoming queue and to the runtime log file (if enabled).
    /// </summary>
    /// <param name="description">The description.</param>
    /// <param name="eSeverity">The severity.</param>
    /// <param name="reference">The source.</param>
    /// <param name="date">The date.</param>
    public void AddLog(string description, LogLevel.MessageSeverity eSeverity, EditorReference reference, DateTime date)
    {
        // Description is stored unchanged; the severity, icon, source and timestamp fields are
        // filled in below.
        var dataSet = new LogDataSet();
        dataSet.Description = description;

        string sev;
        string s;
        string icon;
        RuntimeSource source;

        #region Message Severity

        // An unrecognized severity gets an empty label and no icon, while ESeverity still keeps
        // the raw enum value.
        switch (eSeverity)
        {
            case MessageSeverity.Debug:
                sev = StringTable.LogLevel_Debug;
                icon = "icons/bug_error.png";
                break;
            case MessageSeverity.Info:
                sev = StringTable.LogLevel_Info;
                icon = "icons/info.png";
                break;
            case MessageSeverity.Warning:
                sev = StringTable.LogLevel_Warning;
                icon = "icons/warning.png";
                break;
            case MessageSeverity.Error:
                sev = StringTable.LogLevel_Error;
                icon = "icons/error.png";
                break;
            case MessageSeverity.CriticalError:
                sev = StringTable.LogLevel_CriticalError;
                icon = "icons/critical_error.png";
                break;
            default:
                sev = "";
                icon = "";
                break;
        }

        dataSet.ESeverity = eSeverity;
        dataSet.Severity = sev;
        dataSet.Icon = icon;

        #endregion

        #region Runtime Source

        // A null reference, or any reference that is not a RuntimeReference, fails this pattern
        // match and is treated as coming from the System source.
        if (reference is RuntimeReference runtimeReference)
        {
            source = runtimeReference.Source;
        }
        else
        {
            source = RuntimeSource.System;
        }

        // Translate the source into a fixed, non-localized display name; for example,
        // RuntimeSource.OPCRead becomes "OPC DA Read". Sources without a case, System among them,
        // fall to "System".
        switch (source)
        {
            case RuntimeSource.Service:
                s = "Service";
                break;
            case RuntimeSource.Driver:
                s = "Driver";
                break;
            case RuntimeSource.OPCUA_Client:
                s = "OPC UA Client";
                break;
            case RuntimeSource.PI:
                s = "PI";
                break;
            case RuntimeSource.VXL:
                s = "VXL";
                break;
            case RuntimeSource.RuleBasedSystemBasic:
                s = "Rule Based System";
                break;
            case RuntimeSource.RuleBasedSystemAdvanced:
                s = "Rule Based Advanced System";
                break;
            case RuntimeSource.PIRead:
                s = "PIRead";
                break;
            case RuntimeSource.PIWrite:
                s = "PIWrite";
                break;
            case RuntimeSource.Tunneling:
                s = "Tunneling";
                break;
            case RuntimeSource.Audit:
                s = "Audit";
                break;
            case RuntimeSource.Security:
                s = "Security";
                break;
            case RuntimeSource.UserMessage:
                s = "User Message";
                break;
            case RuntimeSource.Graphics:
                s = "Graphics";
                break;
            case RuntimeSource.OPCWrite:
                s = "OPC DA Write";
                break;
            case RuntimeSource.OPCRead:
                s = "OPC DA Read";
                break;
            case RuntimeSource.Viewer:
                s = "Viewer";
                break;
            case RuntimeSource.Alarm:
                s = "Alarms";
                break;
            case RuntimeSource.Database:
                s = "Database";
                break;
            case RuntimeSource.DriverRead:
                s = "DriverRead";
                break;
            case RuntimeSource.DriverWrite:
                s = "DriverWrite";
                break;
            case RuntimeSource.Trigger:
                s = "Trigger";
                break;
            case RuntimeSource.Web:
                s = "Web";
                break;
            case RuntimeSource.Recipe:
                s = "Recipe";
                break;
            case RuntimeSource.OPCHDA:
                s = "OPC HDA Client";
                break;
            case RuntimeSource.OPC:
                s = "OPC Client";
                break;
            case RuntimeSource.DriverProtocolAnalyzer:
                s = "DriverProtocolAnalyzer";
                break;
            case RuntimeSource.FunctionLibrary:
                s = "FunctionLibrary";
                break;
            case RuntimeSource.Reports:
                s = "Report";
                break;
            case RuntimeSource.RedundancyLORVOTIX:
                s = "Redundancy";
                break;
            case RuntimeSource.OPCUA_Server:
                s = "OPC UA Server";
                break;
            case RuntimeSource.History:
                s = "History";
                break;
            case RuntimeSource.Tags:
                s = "Tags";
                break;
            default:
                s = "System";
                break;
        }

        dataSet.Source = s;

        #endregion

        // The timestamp is stored as text built from the project date format, a space, and the
        // millisecond time format, rendered with the window's culture. Rows therefore show it
        // exactly as formatted here.
        dataSet.TimeStamp = date.ToString(ProjectSettingsHandler.DateFormat + " " + ProjectSettingsHandler.TimeFormatWithMillisecond, culture);

        // The row is queued whatever the current level filter or pause flag; AddLog itself applies
        // neither.
        incomingLogs.Enqueue(dataSet);

        // Writing to the file needs both a non-empty log file path and the project's
        // SaveRuntimeLogFiles setting. The file write receives the RuntimeSource enum value rather
        // than the display name held in s.
        if (!string.IsNullOrEmpty(logFilePath) && ProjectSettingsHandler.SaveRuntimeLogFiles)
        {
            RuntimeLogger.AddLogToRunTimeLogFile(description, eSeverity, source, date, logFilePath);
        }
    }

    /// <summary>
    /// Exposes the pause flag stored in LogHelper.PauseLog instead of keeping a field on this
    /// window, and notifies listeners when it flips.
    /// </summary>
    public bool IsPaused
    {
        get => LogHelper.PauseLog;

        set
        {
            // Only an actual change notifies anyone. Assigning the current value again raises
            // neither pauseChangedHandler nor the IsPaused change notification.
            if (LogHelper.PauseLog != value)
            {
                LogHelper.PauseLog = value;
                // The handler runs after the new value is stored and before SetChanged, so it
                // already sees the updated flag.
                if (pauseChangedHandler != null)
                {
                    pauseChangedHandler();
                }

                SetChanged("IsPaused");
            }
        }
    }

    #endregion
}
