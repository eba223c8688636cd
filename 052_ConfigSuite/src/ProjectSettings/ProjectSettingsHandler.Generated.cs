/*
 * Exposes each runtime logger source flag of the current project setting as a static boolean
 * property. Reads return false when no project setting is loaded. Every setter compares the new
 * value with the stored one and returns early when they match, so repeating an assignment causes
 * no write and no save. A changed value is written through the matching Set method. Turning a
 * source on also sets RuntimeLoggerSourceAll to false, so picking one source ends the all-sources
 * choice, and saveProjectSettings runs after that.
 */
namespace ConfigSuite.ProjectSettings
{
    public abstract partial class ProjectSettingsHandler
    {
        /// <summary>
        /// Every property below follows the same steps: get with a null fallback, compare, store,
        /// clear the all-sources flag on true, then save. A change to those steps has to be
        /// repeated in each property to keep them consistent.
        /// </summary>
        public static bool RuntimeLoggerSourceOPCHDA
        {
            get
            {
                // With no project setting loaded, the getter reports false instead of
                // dereferencing null, so it can be read at any time.
                if (CurrentProjectSetting == null)
                {
                    return false;
                }
                return CurrentProjectSetting.GetRuntimeLoggerSourceOPCHDA();
            }

            // Unlike the getter, the setter dereferences CurrentProjectSetting without a null
            // check, so a project setting must be loaded before assigning.
            set
            {
                // Example: assigning true while the stored value is already true returns here, so
                // RuntimeLoggerSourceAll keeps its value and nothing is saved.
                if (value == CurrentProjectSetting.GetRuntimeLoggerSourceOPCHDA())
                {
                    return;
                }
                CurrentProjectSetting.SetRuntimeLoggerSourceOPCHDA(value);
                // Only the true case clears RuntimeLoggerSourceAll. Assigning false stores the
                // flag and saves, leaving RuntimeLoggerSourceAll unchanged even if no specific
                // source remains on.
                if (value)
                {
                    RuntimeLoggerSourceAll = false;
                }
                // The save is the last step. It runs after the source flag is stored and any
                // assignment to RuntimeLoggerSourceAll has returned.
                saveProjectSettings();
            }
        }
        /// <summary>
        /// Report source flag. It uses the same compare, store, clear-all and save steps as the
        /// property above.
        /// </summary>
        public static bool RuntimeLoggerSourceReport
        {
            get
            {
                if (CurrentProjectSetting == null)
                {
                    return false;
                }
                return CurrentProjectSetting.GetRuntimeLoggerSourceReport();
            }

            set
            {
                if (value == CurrentProjectSetting.GetRuntimeLoggerSourceReport())
                {
                    return;
                }
                CurrentProjectSetting.SetRuntimeLoggerSourceReport(value);
                // Example: with RuntimeLoggerSourceAll on and Report off, assigning true stores
                // Report as true, then sets RuntimeLoggerSourceAll to false, then calls
                // saveProjectSettings.
                if (value)
                {
                    RuntimeLoggerSourceAll = false;
                }
                saveProjectSettings();
            }
        }
        /// <summary>
        /// Rule-based system source flag. It has the same early return for an unchanged value.
        /// </summary>
        public static bool RuntimeLoggerSourceRuleBasedSystem
        {
            get
            {
                if (CurrentProjectSetting == null)
                {
                    return false;
                }
                return CurrentProjectSetting.GetRuntimeLoggerSourceRuleBasedSystem();
            }

            set
            {
                if (value == CurrentProjectSetting.GetRuntimeLoggerSourceRuleBasedSystem())
                {
                    return;
                }
                CurrentProjectSetting.SetRuntimeLoggerSourceRuleBasedSystem(value);
                if (value)
                {
                    RuntimeLoggerSourceAll = false;
                }
                saveProjectSettings();
            }
        }
        /// <summary>
        /// The advanced rule-based flag is stored apart from RuntimeLoggerSourceRuleBasedSystem.
        /// Setting one here never changes the other, and turning either on clears
        /// RuntimeLoggerSourceAll.
        /// </summary>
        public static bool RuntimeLoggerSourceRuleBasedSystemAdvanced
        {
            get
            {
                if (CurrentProjectSetting == null)
                {
                    return false;
                }
                return CurrentProjectSetting.GetRuntimeLoggerSourceRuleBasedSystemAdvanced();
            }

            set
            {
                if (value == CurrentProjectSetting.GetRuntimeLoggerSourceRuleBasedSystemAdvanced())
                {
                    return;
                }
                CurrentProjectSetting.SetRuntimeLoggerSourceRuleBasedSystemAdvanced(value);
                if (value)
                {
                    RuntimeLoggerSourceAll = false;
                }
                saveProjectSettings();
            }
        }
        /// <summary>
        /// History source flag. While no project setting is loaded, the getter returns false, the
        /// same as a stored false, so a reader cannot tell the two cases apart through this
        /// property.
        /// </summary>
        public static bool RuntimeLoggerSourceHistory
        {
            get
            {
                if (CurrentProjectSetting == null)
                {
                    return false;
                }
                return CurrentProjectSetting.GetRuntimeLoggerSourceHistory();
            }

            set
            {
                if (value == CurrentProjectSetting.GetRuntimeLoggerSourceHistory())
                {
                    return;
                }
                CurrentProjectSetting.SetRuntimeLoggerSourceHistory(value);
                // Assigning false to a source that is already false returns early above and never
                // reaches this branch or the save.
                if (value)
                {
                    RuntimeLoggerSourceAll = false;
                }
                saveProjectSettings();
            }
        }
        /// <summary>
        /// Recipe source flag, handled with the same steps as the others.
        /// </summary>
        public static bool RuntimeLoggerSourceRecipe
        {
            get
            {
                if (CurrentProjectSetting == null)
                {
                    return false;
                }
                return CurrentProjectSetting.GetRuntimeLoggerSourceRecipe();
            }

            set
            {
                if (value == CurrentProjectSetting.GetRuntimeLoggerSourceRecipe())
                {
                    return;
                }
                CurrentProjectSetting.SetRuntimeLoggerSourceRecipe(value);
                if (value)
                {
                    RuntimeLoggerSourceAll = false;
                }
                saveProjectSettings();
            }
        }
        /// <summary>
        /// PI source flag. The read and write variants below are separate flags, and this setter
        /// changes neither of them.
        /// </summary>
        public static bool RuntimeLoggerSourcePI
        {
            get
            {
                if (CurrentProjectSetting == null)
                {
                    return false;
                }
                return CurrentProjectSetting.GetRuntimeLoggerSourcePI();
            }

            set
            {
                if (value == CurrentProjectSetting.GetRuntimeLoggerSourcePI())
                {
                    return;
                }
                CurrentProjectSetting.SetRuntimeLoggerSourcePI(value);
                if (value)
                {
                    RuntimeLoggerSourceAll = false;
                }
                saveProjectSettings();
            }
        }
        /// <summary>
        /// PI read flag. Turning it on does not turn on RuntimeLoggerSourcePI; it only clears
        /// RuntimeLoggerSourceAll.
        /// </summary>
        public static bool RuntimeLoggerSourcePIRead
        {
            get
            {
                if (CurrentProjectSetting == null)
                {
                    return false;
                }
                return CurrentProjectSetting.GetRuntimeLoggerSourcePIRead();
            }

            set
            {
                if (value == CurrentProjectSetting.GetRuntimeLoggerSourcePIRead())
                {
                    return;
                }
                CurrentProjectSetting.SetRuntimeLoggerSourcePIRead(value);
                if (value)
                {
                    RuntimeLoggerSourceAll = false;
                }
                saveProjectSettings();
            }
        }
        /// <summary>
        /// PI write flag, with the same null fallback on read and the same precondition on write.
        /// </summary>
        public static bool RuntimeLoggerSourcePIWrite
        {
            get
            {
                if (CurrentProjectSetting == null)
                {
                    return false;
                }
                return CurrentProjectSetting.GetRuntimeLoggerSourcePIWrite();
            }

            set
            {
                if (value == CurrentProjectSetting.GetRuntimeLoggerSourcePIWrite())
                {
                    return;
                }
                CurrentProjectSetting.SetRuntimeLoggerSourcePIWrite(value);
                if (value)
                {
                    RuntimeLoggerSourceAll = false;
                }
                // Saving happens on every real change, so setting several sources one after
                // another saves once per changed flag.
                saveProjectSettings();
            }
        }
        /// <summary>
        /// Driver source flag. Its read, write and protocol analyzer variants below are stored and
        /// changed independently of it.
        /// </summary>
        public static bool RuntimeLoggerSourceDriver
        {
            get
            {
                if (CurrentProjectSetting == null)
                {
                    return false;
                }
                return CurrentProjectSetting.GetRuntimeLoggerSourceDriver();
            }

            set
            {
                if (value == CurrentProjectSetting.GetRuntimeLoggerSourceDriver())
                {
                    return;
                }
                CurrentProjectSetting.SetRuntimeLoggerSourceDriver(value);
                if (value)
                {
                    RuntimeLoggerSourceAll = false;
                }
                saveProjectSettings();
            }
        }
        /// <summary>
        /// Driver read flag. Enabling it clears RuntimeLoggerSourceAll but leaves
        /// RuntimeLoggerSourceDriver as stored.
        /// </summary>
        public static bool RuntimeLoggerSourceDriverRead
        {
            get
            {
                if (CurrentProjectSetting == null)
                {
                    return false;
                }
                return CurrentProjectSetting.GetRuntimeLoggerSourceDriverRead();
            }

            set
            {
                if (value == CurrentProjectSetting.GetRuntimeLoggerSourceDriverRead())
                {
                    return;
                }
                CurrentProjectSetting.SetRuntimeLoggerSourceDriverRead(value);
                if (value)
                {
                    RuntimeLoggerSourceAll = false;
                }
                saveProjectSettings();
            }
        }
        /// <summary>
        /// Driver write flag, following the same compare, store, clear-all and save steps.
        /// </summary>
        public static bool RuntimeLoggerSourceDriverWrite
        {
            get
            {
                if (CurrentProjectSetting == null)
                {
                    return false;
                }
                return CurrentProjectSetting.GetRuntimeLoggerSourceDriverWrite();
            }

            set
            {
                if (value == CurrentProjectSetting.GetRuntimeLoggerSourceDriverWrite())
                {
                    return;
                }
                CurrentProjectSetting.SetRuntimeLoggerSourceDriverWrite(value);
                if (value)
                {
                    RuntimeLoggerSourceAll = false;
                }
                saveProjectSettings();
            }
        }
        /// <summary>
        /// Driver protocol analyzer flag, the last source exposed here. Like the others, reading it
        /// without a loaded project setting yields false.
        /// </summary>
        public static bool RuntimeLoggerSourceDriverProtocolAnalyzer
        {
            get
            {
                if (CurrentProjectSetting == null)
                {
                    return false;
                }
                return CurrentProjectSetting.GetRuntimeLoggerSourceDriverProtocolAnalyzer();
            }

            set
            {
                if (value == CurrentProjectSetting.GetRuntimeLoggerSourceDriverProtocolAnalyzer())
                {
                    return;
                }
                CurrentProjectSetting.SetRuntimeLoggerSourceDriverProtocolAnalyzer(value);
                // As in every setter here, only turning the flag on affects
                // RuntimeLoggerSourceAll.
                if (value)
                {
                    RuntimeLoggerSourceAll = false;
                }
                saveProjectSettings();
            }
        }
    }
}
