/*
 * Exposes the runtime logger's source filter switches as bindable properties on the log window,
 * each reading and writing a ProjectSettingsHandler setting rather than keeping its own state.
 * Every setter follows the same order: store the setting, raise a change for "SourceAll" when the
 * switch is turned on, raise a change for its own name, then invoke pendingRuntimeUpdate if one is
 * set. Two tri-state group properties summarise the rule-based-system and driver sources. They
 * compare the per-item configuration dictionaries against the .rbs and .drv files found on disk,
 * returning true for all, false for none and null for a partial selection.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using ConfigSuite.ProjectSettings;
using Kernel;
using Kernel.Helpers;
using Editors;

namespace OutputTabs
{
    /// <summary>
    /// Interaction logic for LogWindow.xaml
    /// </summary>
    public partial class LogWindow : WPFHelpers.Controls.DataGridFix, INotifyPropertyChanged
    {
        /// <summary>
        /// Plain on/off switch backed directly by the project setting. Turning it on also notifies
        /// "SourceAll", so bindings to that property re-read it. Turning it off notifies only the
        /// switch's own name.
        /// </summary>
        public bool SourceRuleBasedSystem
        {
            get
            {
                return ProjectSettingsHandler.RuntimeLoggerSourceRuleBasedSystem;
            }
            set
            {
                ProjectSettingsHandler.RuntimeLoggerSourceRuleBasedSystem = value;
                if (ProjectSettingsHandler.RuntimeLoggerSourceRuleBasedSystem == true)
                {
                    SetChanged("SourceAll");
                }
                SetChanged("SourceSourceRuleBasedSystem");
                // pendingRuntimeUpdate is optional; when it is null the setting is stored but
                // nothing further is triggered.
                if (pendingRuntimeUpdate != null)
                {
                    pendingRuntimeUpdate();
                }
            }
        }
        /// <summary>
        /// Same pattern as SourceRuleBasedSystem, backed by the advanced rule-based-system setting.
        /// </summary>
        public bool SourceRuleBasedSystemAdvanced
        {
            get
            {
                return ProjectSettingsHandler.RuntimeLoggerSourceRuleBasedSystemAdvanced;
            }
            set
            {
                ProjectSettingsHandler.RuntimeLoggerSourceRuleBasedSystemAdvanced = value;
                if (ProjectSettingsHandler.RuntimeLoggerSourceRuleBasedSystemAdvanced == true)
                {
                    SetChanged("SourceAll");
                }
                SetChanged("SourceSourceRuleBasedSystemAdvanced");
                if (pendingRuntimeUpdate != null)
                {
                    pendingRuntimeUpdate();
                }
            }
        }

        /// <summary>
        /// Tri-state summary of the rule-based-system sources. It reads the file system on each
        /// get, so every binding refresh rescans the rule directory.
        /// </summary>
        public bool? SourceRuleBasedSystemAll
        {
            get
            {
                // While the global "all sources" setting is on, this group always reports false
                // regardless of its own flags.
                if (ProjectSettingsHandler.RuntimeLoggerSourceAll == true) { return false; }
                bool rbs = ProjectSettingsHandler.RuntimeLoggerSourceRuleBasedSystem;
                bool rbsAdvanced = ProjectSettingsHandler.RuntimeLoggerSourceRuleBasedSystemAdvanced;
                // rbsRbs ends up true only when the dictionary exists and every entry is null or
                // empty. A null dictionary does not count as "nothing configured" here.
                bool rbsRbs = true;
                if (ProjectSettingsHandler.RuntimeLoggerSourceRbsConfigured == null) { rbsRbs = false; }
                else
                {
                    foreach (KeyValuePair<string, List<string>> entry in ProjectSettingsHandler.RuntimeLoggerSourceRbsConfigured)
                    {
                        if (entry.Value != null && entry.Value.Count > 0)
                        {
                            rbsRbs = false;
                            break;
                        }
                    }
                }
                // Both flags off and no item configured: the group is fully unselected.
                if (rbs == false && rbsAdvanced == false && rbsRbs == true)
                {
                    return false;
                }

                // A null dictionary means the whole group is selected; the setter stores null when
                // everything is switched on.
                if (ProjectSettingsHandler.RuntimeLoggerSourceRbsConfigured == null) { return true; }
                // Each non-empty list adds its item count plus one for the entry itself. For
                // example, {"a": ["x", "y"]} gives 2 + 1 = 3, and an empty list adds 0.
                int rbsConfigured = 0;
                foreach (KeyValuePair<string, List<string>> entry in ProjectSettingsHandler.RuntimeLoggerSourceRbsConfigured)
                {
                    if (entry.Value != null)
                    {
                        rbsConfigured = rbsConfigured + entry.Value.Count;
                        if (entry.Value.Count > 0)
                        {
                            rbsConfigured++;
                        }
                    }
                }
                // SearchOption.AllDirectories includes .rbs files in every subfolder of the
                // rule-based-system path.
                string[] rbsAvailabe = Directory.GetFiles(Paths.RuleBasedSystemPath, "*.rbs", SearchOption.AllDirectories);
                if (rbsAvailabe != null)
                {
                    // Files whose lower-cased path ends with the editor extension followed by "~"
                    // are left out of the available count.
                    int count = rbsAvailabe.Count(i => ((i.ToLower().EndsWith(Paths.EDITOR_EXTENSION + "~") == false) == true));
                    // Worked case: three counted files, a configured total of 3 and both flags on
                    // gives true. Any mismatch in count or flags falls through to null.
                    if (rbsConfigured == count && rbs == true && rbsAdvanced == true)
                    {
                        return true;
                    }
                }
                // null is the indeterminate state: some, but not all, of the group is selected.
                return null;
            }
            set
            {
                // go decides whether the whole group is switched on or off.
                bool go;
                if (value.HasValue)
                {
                    go = (bool)value;
                }
                else
                {
                    // A null value flips from the current state. Current null gives off, current
                    // true gives off, and current false gives on. Reading the getter here rescans
                    // the directory.
                    go = ((SourceRuleBasedSystemAll == null) ? false : !(bool)SourceRuleBasedSystemAll == true);
                }

                // Both flags always get the same value, so after any set the group is either fully
                // on or fully off.
                ProjectSettingsHandler.RuntimeLoggerSourceRuleBasedSystem = go;
                ProjectSettingsHandler.RuntimeLoggerSourceRuleBasedSystemAdvanced = go;

                // On: a null dictionary makes the getter report true. Off: an empty dictionary,
                // together with both flags off, makes the getter report false.
                if (go == true)
                {
                    ProjectSettingsHandler.RuntimeLoggerSourceRbsConfigured = null;
                }
                else
                {
                    ProjectSettingsHandler.RuntimeLoggerSourceRbsConfigured = new Dictionary<string, List<string>>();
                }
                // Only the SourceAll and SourceRuleBasedSystemAll notifications are raised here,
                // not the notifications for the two individual flag properties.
                if (ProjectSettingsHandler.RuntimeLoggerSourceRuleBasedSystem == true)
                {
                    SetChanged("SourceAll");
                }
                SetChanged("SourceRuleBasedSystemAll");
                if (pendingRuntimeUpdate != null)
                {
                    pendingRuntimeUpdate();
                }
            }
        }
        /// <summary>
        /// History source switch; follows the shared setter order of store, SourceAll on enable,
        /// own name, then pending update.
        /// </summary>
        public bool SourceHistory
        {
            get
            {
                return ProjectSettingsHandler.RuntimeLoggerSourceHistory;
            }
            set
            {
                ProjectSettingsHandler.RuntimeLoggerSourceHistory = value;
                if (ProjectSettingsHandler.RuntimeLoggerSourceHistory == true)
                {
                    SetChanged("SourceAll");
                }
                SetChanged("SourceHistory");
                if (pendingRuntimeUpdate != null)
                {
                    pendingRuntimeUpdate();
                }
            }
        }
        /// <summary>
        /// Recipe source switch with the same store-then-notify order.
        /// </summary>
        public bool SourceRecipe
        {
            get
            {
                return ProjectSettingsHandler.RuntimeLoggerSourceRecipe;
            }
            set
            {
                ProjectSettingsHandler.RuntimeLoggerSourceRecipe = value;
                if (ProjectSettingsHandler.RuntimeLoggerSourceRecipe == true)
                {
                    SetChanged("SourceAll");
                }
                SetChanged("SourceRecipe");
                if (pendingRuntimeUpdate != null)
                {
                    pendingRuntimeUpdate();
                }
            }
        }
        /// <summary>
        /// PI source switch with the same store-then-notify order.
        /// </summary>
        public bool SourcePI
        {
            get
            {
                return ProjectSettingsHandler.RuntimeLoggerSourcePI;
            }
            set
            {
                ProjectSettingsHandler.RuntimeLoggerSourcePI = value;
                if (ProjectSettingsHandler.RuntimeLoggerSourcePI == true)
                {
                    SetChanged("SourceAll");
                }
                SetChanged("SourcePI");
                if (pendingRuntimeUpdate != null)
                {
                    pendingRuntimeUpdate();
                }
            }
        }
        /// <summary>
        /// PI read source switch with the same store-then-notify order.
        /// </summary>
        public bool SourcePIRead
        {
            get
            {
                return ProjectSettingsHandler.RuntimeLoggerSourcePIRead;
            }
            set
            {
                ProjectSettingsHandler.RuntimeLoggerSourcePIRead = value;
                if (ProjectSettingsHandler.RuntimeLoggerSourcePIRead == true)
                {
                    SetChanged("SourceAll");
                }
                SetChanged("SourcePIRead");
                if (pendingRuntimeUpdate != null)
                {
                    pendingRuntimeUpdate();
                }
            }
        }
        /// <summary>
        /// PI write source switch with the same store-then-notify order.
        /// </summary>
        public bool SourcePIWrite
        {
            get
            {
                return ProjectSettingsHandler.RuntimeLoggerSourcePIWrite;
            }
            set
            {
                ProjectSettingsHandler.RuntimeLoggerSourcePIWrite = value;
                if (ProjectSettingsHandler.RuntimeLoggerSourcePIWrite == true)
                {
                    SetChanged("SourceAll");
                }
                SetChanged("SourcePIWrite");
                if (pendingRuntimeUpdate != null)
                {
                    pendingRuntimeUpdate();
                }
            }
        }

        /// <summary>
        /// Tri-state summary of the driver sources, built like the rule-based-system one but from
        /// three flags and the .drv files. The protocol analyzer flag is not part of it.
        /// </summary>
        public bool? SourceDriverAll
        {
            get
            {
                if (ProjectSettingsHandler.RuntimeLoggerSourceAll == true) { return false; }
                bool driver = ProjectSettingsHandler.RuntimeLoggerSourceDriver;
                bool driverRead = ProjectSettingsHandler.RuntimeLoggerSourceDriverRead;
                bool driverWrite = ProjectSettingsHandler.RuntimeLoggerSourceDriverWrite;
                // driverbGrp is true only for a non-null dictionary in which no entry holds items;
                // a null dictionary sets it false.
                bool driverbGrp = true;
                if (ProjectSettingsHandler.RuntimeLoggerSourceDriversConfigured != null)
                {
                    foreach (KeyValuePair<string, List<string>> entry in ProjectSettingsHandler.RuntimeLoggerSourceDriversConfigured)
                    {
                        if (entry.Value != null && entry.Value.Count > 0)
                        {
                            driverbGrp = false;
                            break;
                        }
                    }
                }
                else
                {
                    driverbGrp = false;
                }
                // All three flags off and nothing configured per driver: the group reads as
                // unselected.
                if (driver == false && driverRead == false && driverWrite == false && driverbGrp == true)
                {
                    return false;
                }

                // As with the rule-based-system group, a null dictionary stands for everything
                // selected.
                if (ProjectSettingsHandler.RuntimeLoggerSourceDriversConfigured == null) { return true; }
                int driverGrpConfigured = 0;
                foreach (KeyValuePair<string, List<string>> entry in ProjectSettingsHandler.RuntimeLoggerSourceDriversConfigured)
                {
                    if (entry.Value != null)
                    {
                        // Unlike the rule-based-system count, only list items are summed, with no
                        // extra count per entry. For example, {"g1": ["a", "b"], "g2": ["c"]}
                        // gives 3.
                        driverGrpConfigured = driverGrpConfigured + entry.Value.Count;
                    }
                }
                // Every .drv file under the driver path, including subfolders, counts as
                // available; no extension-based exclusion is applied.
                string[] driverGrpAvailabe = Directory.GetFiles(Paths.DriverPath, "*.drv", SearchOption.AllDirectories);
                // Returns true only if the item total equals the file count and all three flags
                // are on. For example, 3 configured items, 3 files and all flags true gives true;
                // otherwise the result is null.
                if (driverGrpConfigured == driverGrpAvailabe.Length && driver == true && driverRead == true && driverWrite == true)
                {
                    return true;
                }
                return null;
            }
            set
            {
                bool go;
                if (value.HasValue)
                {
                    go = (bool)value;
                }
                else
                {
                    // A null value toggles from the current summary exactly as in
                    // SourceRuleBasedSystemAll, re-reading the driver directory.
                    go = ((SourceDriverAll == null) ? false : !(bool)SourceDriverAll == true);
                }

                // The general, read and write flags are set together; SourceDriverProtocolAnalyzer
                // keeps its value.
                ProjectSettingsHandler.RuntimeLoggerSourceDriver = go;
                ProjectSettingsHandler.RuntimeLoggerSourceDriverRead = go;
                ProjectSettingsHandler.RuntimeLoggerSourceDriverWrite = go;

                // Null dictionary for all drivers on, an empty one for none, matching the getter's
                // true and false cases.
                if (go == true)
                {
                    ProjectSettingsHandler.RuntimeLoggerSourceDriversConfigured = null;
                }
                else
                {
                    ProjectSettingsHandler.RuntimeLoggerSourceDriversConfigured = new Dictionary<string, List<string>>();
                }
                if (ProjectSettingsHandler.RuntimeLoggerSourceDriver == true)
                {
                    SetChanged("SourceAll");
                }
                SetChanged("SourceDriverAll");
                if (pendingRuntimeUpdate != null)
                {
                    pendingRuntimeUpdate();
                }
            }
        }
        /// <summary>
        /// Individual driver switch, also one of the three flags that SourceDriverAll summarises.
        /// </summary>
        public bool SourceDriver
        {
            get
            {
                return ProjectSettingsHandler.RuntimeLoggerSourceDriver;
            }
            set
            {
                ProjectSettingsHandler.RuntimeLoggerSourceDriver = value;
                if (ProjectSettingsHandler.RuntimeLoggerSourceDriver == true)
                {
                    SetChanged("SourceAll");
                }
                SetChanged("SourceDriver");
                if (pendingRuntimeUpdate != null)
                {
                    pendingRuntimeUpdate();
                }
            }
        }
        /// <summary>
        /// Driver read switch, one of the three flags that SourceDriverAll checks.
        /// </summary>
        public bool SourceDriverRead
        {
            get
            {
                return ProjectSettingsHandler.RuntimeLoggerSourceDriverRead;
            }
            set
            {
                ProjectSettingsHandler.RuntimeLoggerSourceDriverRead = value;
                if (ProjectSettingsHandler.RuntimeLoggerSourceDriverRead == true)
                {
                    SetChanged("SourceAll");
                }
                SetChanged("SourceDriverRead");
                if (pendingRuntimeUpdate != null)
                {
                    pendingRuntimeUpdate();
                }
            }
        }
        /// <summary>
        /// Driver write switch, the third flag checked by SourceDriverAll.
        /// </summary>
        public bool SourceDriverWrite
        {
            get
            {
                return ProjectSettingsHandler.RuntimeLoggerSourceDriverWrite;
            }
            set
            {
                ProjectSettingsHandler.RuntimeLoggerSourceDriverWrite = value;
                if (ProjectSettingsHandler.RuntimeLoggerSourceDriverWrite == true)
                {
                    SetChanged("SourceAll");
                }
                SetChanged("SourceDriverWrite");
                if (pendingRuntimeUpdate != null)
                {
                    pendingRuntimeUpdate();
                }
            }
        }
        /// <summary>
        /// Protocol analyzer switch; it uses the same notify order but is independent of the driver
        /// group summary.
        /// </summary>
        public bool SourceDriverProtocolAnalyzer
        {
            get
            {
                return ProjectSettingsHandler.RuntimeLoggerSourceDriverProtocolAnalyzer;
            }
            set
            {
                ProjectSettingsHandler.RuntimeLoggerSourceDriverProtocolAnalyzer = value;
                if (ProjectSettingsHandler.RuntimeLoggerSourceDriverProtocolAnalyzer == true)
                {
                    SetChanged("SourceAll");
                }
                SetChanged("SourceDriverProtocolAnalyzer");
                if (pendingRuntimeUpdate != null)
                {
                    pendingRuntimeUpdate();
                }
            }
        }
    }
}
