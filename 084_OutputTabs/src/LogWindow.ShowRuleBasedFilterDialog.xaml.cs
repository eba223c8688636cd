/*
 * Lets the user choose which rule-based-system sources the runtime logger shows, through a modal
 * dialog, and saves the choice only when it differs from the current settings. The handler seeds
 * the dialog from the settings, compares the dialog's result with them, and on any difference
 * stores the new values, raises a change notification and invokes the pending runtime update.
 */
using Kernel.Helpers;
using OutputTabs.Dialogs;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using WPFHelpers.Controls;
using static ConfigSuite.ProjectSettings.ProjectSettingsHandler;

namespace OutputTabs
{
    /// <summary>
    /// Interaction logic for LogWindow.xaml
    /// </summary>
    public partial class LogWindow : DataGridFix, INotifyPropertyChanged
    {
        private void ShowRuleBasedFilterDialog(object sender, RoutedEventArgs e)
        {
            bool update = false;
            bool configChanged = false;
            int currRuleCount = 0;

            bool rbsActive;
            bool sourceActive;
            Dictionary<string, List<string>> sourceFiles;
            // In all-sources mode the dialog opens with both switches on and no per-file map.
            if (RuntimeLoggerSourceAll)
            {
                rbsActive = true;
                sourceActive = true;
                sourceFiles = null;
            }
            else
            {
                rbsActive = RuntimeLoggerSourceRuleBasedSystem;
                sourceActive = RuntimeLoggerSourceRuleBasedSystemAdvanced;
                sourceFiles = RuntimeLoggerSourceRbsConfigured;
            }

            RbsLoggerFilterDlg dlg = new RbsLoggerFilterDlg(rbsActive, sourceActive, sourceFiles);

            // Cancelling or closing the dialog gives false or null, so the settings stay as they
            // are.
            bool? dialogResult = dlg.ShowDialog();
            if (dialogResult == true)
            {
                if (RuntimeLoggerSourceRuleBasedSystem != dlg.SourceBasic)
                {
                    update = true;
                }
                if (RuntimeLoggerSourceRuleBasedSystemAdvanced != dlg.SourceAdvanced)
                {
                    update = true;
                }

                // With no stored map, a change is assumed when the number of rules picked in the
                // dialog differs from the number of .rbs files on disk. For example, with 3 files,
                // one ending in the editor extension plus "~", the count is 2, and picking 2 rules
                // causes no update.
                if (RuntimeLoggerSourceRbsConfigured == null)
                {
                    currRuleCount = 0;

                    foreach (var item in dlg.RuntimeLoggerSourceRbsConfigured)
                    {
                        if (item.Value != null)
                            currRuleCount += item.Value.Count;
                    }

                    string[] files = Directory.GetFiles(Paths.RuleBasedSystemPath, "*.rbs", SearchOption.AllDirectories);
                    if (currRuleCount != files.Count(i => !i.ToLower().EndsWith(Paths.EDITOR_EXTENSION + "~")))
                        update = true;
                }
                else
                {
                    foreach (var item in dlg.RuntimeLoggerSourceRbsConfigured)
                    {
                        List<string> value;
                        if (!RuntimeLoggerSourceRbsConfigured.TryGetValue(item.Key, out value))
                        {
                            configChanged = true;
                            break;
                        }

                        if (item.Value == null)
                            continue;

                        // SequenceEqual also compares order, so the same rules in a different
                        // order count as a change.
                        configChanged = value == null || !item.Value.SequenceEqual(value);
                        if (configChanged)
                            break;
                    }

                    if (configChanged)
                        update = true;
                }

                if (update)
                {
                    // Any accepted change turns off all-sources mode.
                    RuntimeLoggerSourceAll = false;
                    RuntimeLoggerSourceRuleBasedSystem = dlg.SourceBasic;
                    RuntimeLoggerSourceRuleBasedSystemAdvanced = dlg.SourceAdvanced;
                    RuntimeLoggerSourceRbsConfigured = dlg.RuntimeLoggerSourceRbsConfigured;

                    SetChanged("SourceAll");

                    // If no callback is set, the settings change without a runtime refresh.
                    pendingRuntimeUpdate?.Invoke();
                }
            }
        }
    }
}
