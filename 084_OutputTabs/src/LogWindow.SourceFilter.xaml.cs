/*
 * Per-source filtering for the log grid. When the context menu closes, the menu and its Filter
 * submenu are forced shut and the default view of logQueue is refreshed. PassesSourceFilter then
 * accepts or rejects each entry by its Source text, using one boolean flag per known source
 * combined with ShouldDisplayLog.
 */
#region Using directives

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Microsoft.Win32;
using System.Windows.Controls.Primitives;
using System.ComponentModel;
using WPFHelpers.Controls;
using WPFHelpers.Utils;

#endregion

namespace OutputTabs
{
    public partial class LogWindow : DataGridFix, INotifyPropertyChanged
    {
        /// <summary>
        /// Flags can change while the menu is open, but the view is only re-evaluated here, once,
        /// after the menu closes.
        /// </summary>
        private void OnContextMenuClosed(object sender, System.EventArgs e)
        {
            // Closing both the menu and the submenu keeps the submenu from staying open by itself
            // after its parent menu is dismissed.
            ContextMenu.IsOpen = false;
            menuItemFilter.IsSubmenuOpen = false;

            // Refresh makes the default view of logQueue rebuild itself, so entries are shown or
            // hidden according to the current flags.
            CollectionViewSource.GetDefaultView(logQueue).Refresh();
        }

        /// <summary>
        /// Returns true to keep an item. Source names are compared exactly and case-sensitively, so
        /// "report" matches none of the branches below.
        /// </summary>
        private bool PassesSourceFilter(object item)
        {
            var log = item as LogDataSet;

            // Anything that is not a LogDataSet, including null, is rejected.
            if (log == null)
                return false;

            // With SourceAll set, the per-source flags are ignored and only ShouldDisplayLog
            // decides. For example, a "Web" entry passes even if SourceWeb is false.
            if (SourceAll)
                return ShouldDisplayLog(log);

            // For a known source, both its flag and ShouldDisplayLog must be true.
            if (log.Source == "User Message")
                return SourceUserMessage && ShouldDisplayLog(log);

            if (log.Source == "Report")
                return SourceReport && ShouldDisplayLog(log);

            if (log.Source == "PI")
                return SourcePI && ShouldDisplayLog(log);

            if (log.Source == "PIRead")
                return SourcePIRead && ShouldDisplayLog(log);

            if (log.Source == "PIWrite")
                return SourcePIWrite && ShouldDisplayLog(log);

            if (log.Source == "Driver")
                return SourceDriver && ShouldDisplayLog(log);

            if (log.Source == "DriverRead")
                return SourceDriverRead && ShouldDisplayLog(log);

            if (log.Source == "Trigger")
                return SourceTrigger && ShouldDisplayLog(log);

            if (log.Source == "DriverWrite")
                return SourceDriverWrite && ShouldDisplayLog(log);

            if (log.Source == "DriverProtocolAnalyzer")
                return SourceDriverProtocolAnalyzer && ShouldDisplayLog(log);

            // Some flag names differ from their source text. Here "OPC Client" maps to SourceOPC.
            if (log.Source == "OPC Client")
                return SourceOPC && ShouldDisplayLog(log);

            if (log.Source == "OPC DA Read")
                return SourceOPCRead && ShouldDisplayLog(log);

            if (log.Source == "OPC DA Write")
                return SourceOPCWrite && ShouldDisplayLog(log);

            if (log.Source == "Rule Based System")
                return SourceRuleBasedSystem && ShouldDisplayLog(log);

            if (log.Source == "Rule Based Advanced System")
                return SourceRuleBasedSystemAdvanced && ShouldDisplayLog(log);

            if (log.Source == "Database")
                return SourceDatabase && ShouldDisplayLog(log);

            if (log.Source == "History")
                return SourceHistory && ShouldDisplayLog(log);

            if (log.Source == "Recipe")
                return SourceRecipe && ShouldDisplayLog(log);

            if (log.Source == "VXL")
                return SourceVXL && ShouldDisplayLog(log);

            if (log.Source == "System")
                return SourceSystem && ShouldDisplayLog(log);

            if (log.Source == "Alarms")
                return SourceAlarm && ShouldDisplayLog(log);

            if (log.Source == "Graphics")
                return SourceGraphics && ShouldDisplayLog(log);

            if (log.Source == "Security")
                return SourceSecurity && ShouldDisplayLog(log);

            if (log.Source == "Tunneling")
                return SourceTunneling && ShouldDisplayLog(log);

            if (log.Source == "Service")
                return SourceService && ShouldDisplayLog(log);

            if (log.Source == "OPC UA Client")
                return SourceOpcUaClient && ShouldDisplayLog(log);

            if (log.Source == "OPC UA Server")
                return SourceOpcUaServer && ShouldDisplayLog(log);

            if (log.Source == "OPC HDA Client")
                return SourceOPCHDA && ShouldDisplayLog(log);

            if (log.Source == "Audit")
                return SourceAudit && ShouldDisplayLog(log);

            if (log.Source == "Tags")
                return SourceTags && ShouldDisplayLog(log);

            if (log.Source == "Viewer")
                return SourceViewer && ShouldDisplayLog(log);

            if (log.Source == "Web")
                return SourceWeb && ShouldDisplayLog(log);

            // A source that matches no name above, including a null Source, is kept without
            // checking any flag or ShouldDisplayLog.
            return true;
        }
    }
}
