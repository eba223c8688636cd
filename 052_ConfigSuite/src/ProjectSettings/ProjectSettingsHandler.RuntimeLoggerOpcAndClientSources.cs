/*
 * Exposes the runtime logger's per-source switches, its configured tag, driver and Rbs selections,
 * and the save-events-to-disk flag as static properties over CurrentProjectSetting. Every getter
 * falls back to a default when no project setting is loaded. Every setter writes and saves only
 * when the new value differs from the stored one. Turning on any single boolean source, or the OPC
 * enable switch, also sets RuntimeLoggerSourceAll to false, so choosing one source ends "log all
 * sources" mode. The collection properties and SaveEventsToDisk never touch
 * RuntimeLoggerSourceAll.
 */
namespace ConfigSuite.ProjectSettings
{
    public abstract partial class ProjectSettingsHandler
    {
        /// <summary>
        /// The OPC read source flag. The rest of the boolean source properties follow the same
        /// getter and setter pattern.
        /// </summary>
        public static bool RuntimeLoggerSourceOPCRead   {
            get {
                // With no project setting loaded, the getter returns false rather than touching a
                // null object, so UI bindings can read it before a project opens.
                if (CurrentProjectSetting != null) {
                    return CurrentProjectSetting.GetRuntimeLoggerSourceOPCRead();
                }

                return false;
            }

            set {
                // Writes and saves only on a real change. For example, if the stored flag is
                // false, setting false does nothing, while setting true stores true, clears
                // RuntimeLoggerSourceAll and then saves.
                if (value != CurrentProjectSetting.GetRuntimeLoggerSourceOPCRead()) {
                    CurrentProjectSetting.SetRuntimeLoggerSourceOPCRead(value);
                    // Only enabling clears RuntimeLoggerSourceAll. Disabling a source leaves that
                    // flag as it is, so switching every single source off does not turn "all" back
                    // on here.
                    if (value) {
                        RuntimeLoggerSourceAll = false;
                    }

                    // Runs after both the flag and RuntimeLoggerSourceAll have been updated, so
                    // the save includes both changes.
                    saveProjectSettings();
                }
            }
        }

        /// <summary>
        /// The OPC write source flag, with the same fallback, change check and "all" reset as the
        /// read flag.
        /// </summary>
        public static bool RuntimeLoggerSourceOPCWrite   {
            get {
                if (CurrentProjectSetting != null) {
                    return CurrentProjectSetting.GetRuntimeLoggerSourceOPCWrite();
                }

                return false;
            }

            set {
                if (value != CurrentProjectSetting.GetRuntimeLoggerSourceOPCWrite()) {
                    CurrentProjectSetting.SetRuntimeLoggerSourceOPCWrite(value);
                    if (value) {
                        RuntimeLoggerSourceAll = false;
                    }

                    saveProjectSettings();
                }
            }
        }

        /// <summary>
        /// Although named as an enable switch, turning it on also clears RuntimeLoggerSourceAll,
        /// just as the per-source flags do.
        /// </summary>
        public static bool RuntimeLoggerEnableOPC       {
            get {
                if (CurrentProjectSetting != null) {
                    return CurrentProjectSetting.GetRuntimeLoggerEnableOPC();
                }

                return false;
            }

            set {
                if (value != CurrentProjectSetting.GetRuntimeLoggerEnableOPC()) {
                    CurrentProjectSetting.SetRuntimeLoggerEnableOPC(value);
                    if (value) {
                        RuntimeLoggerSourceAll = false;
                    }

                    saveProjectSettings();
                }
            }
        }

        /// <summary>
        /// Trigger source flag. Enabling it turns off the log-all-sources mode.
        /// </summary>
        public static bool RuntimeLoggerSourceTrigger   {
            get {
                if (CurrentProjectSetting != null) {
                    return CurrentProjectSetting.GetRuntimeLoggerSourceTrigger();
                }

                return false;
            }

            set {
                if (value != CurrentProjectSetting.GetRuntimeLoggerSourceTrigger()) {
                    CurrentProjectSetting.SetRuntimeLoggerSourceTrigger(value);
                    if (value) {
                        RuntimeLoggerSourceAll = false;
                    }

                    saveProjectSettings();
                }
            }
        }

        /// <summary>
        /// Viewer source flag, with the same change check and save.
        /// </summary>
        public static bool RuntimeLoggerSourceViewer    {
            get {
                if (CurrentProjectSetting != null) {
                    return CurrentProjectSetting.GetRuntimeLoggerSourceViewer();
                }

                return false;
            }

            set {
                if (value != CurrentProjectSetting.GetRuntimeLoggerSourceViewer()) {
                    CurrentProjectSetting.SetRuntimeLoggerSourceViewer(value);
                    if (value) {
                        RuntimeLoggerSourceAll = false;
                    }

                    saveProjectSettings();
                }
            }
        }

        /// <summary>
        /// Web source flag, with the same rules as the other sources.
        /// </summary>
        public static bool RuntimeLoggerSourceWeb       {
            get {
                if (CurrentProjectSetting != null) {
                    return CurrentProjectSetting.GetRuntimeLoggerSourceWeb();
                }

                return false;
            }

            set {
                if (value != CurrentProjectSetting.GetRuntimeLoggerSourceWeb()) {
                    CurrentProjectSetting.SetRuntimeLoggerSourceWeb(value);
                    if (value) {
                        RuntimeLoggerSourceAll = false;
                    }

                    saveProjectSettings();
                }
            }
        }

        /// <summary>
        /// OPC UA client source flag, following the shared source pattern.
        /// </summary>
        public static bool RuntimeLoggerSourceOpcUaClient       {
            get {
                if (CurrentProjectSetting != null) {
                    return CurrentProjectSetting.GetRuntimeLoggerSourceOpcUaClient();
                }

                return false;
            }

            set {
                if (value != CurrentProjectSetting.GetRuntimeLoggerSourceOpcUaClient()) {
                    CurrentProjectSetting.SetRuntimeLoggerSourceOpcUaClient(value);
                    if (value) {
                        RuntimeLoggerSourceAll = false;
                    }

                    saveProjectSettings();
                }
            }
        }

        /// <summary>
        /// OPC UA server source flag, following the shared source pattern.
        /// </summary>
        public static bool RuntimeLoggerSourceOpcUaServer       {
            get {
                if (CurrentProjectSetting != null) {
                    return CurrentProjectSetting.GetRuntimeLoggerSourceOpcUaServer();
                }

                return false;
            }

            set {
                if (value != CurrentProjectSetting.GetRuntimeLoggerSourceOpcUaServer()) {
                    CurrentProjectSetting.SetRuntimeLoggerSourceOpcUaServer(value);
                    if (value) {
                        RuntimeLoggerSourceAll = false;
                    }

                    saveProjectSettings();
                }
            }
        }

        /// <summary>
        /// User message source flag, following the shared source pattern.
        /// </summary>
        public static bool RuntimeLoggerSourceUserMessage       {
            get {
                if (CurrentProjectSetting != null) {
                    return CurrentProjectSetting.GetRuntimeLoggerSourceUserMessage();
                }

                return false;
            }

            set {
                if (value != CurrentProjectSetting.GetRuntimeLoggerSourceUserMessage()) {
                    CurrentProjectSetting.SetRuntimeLoggerSourceUserMessage(value);
                    if (value) {
                        RuntimeLoggerSourceAll = false;
                    }

                    saveProjectSettings();
                }
            }
        }

        /// <summary>
        /// Audit source flag, following the shared source pattern.
        /// </summary>
        public static bool RuntimeLoggerSourceAudit     {
            get {
                if (CurrentProjectSetting != null) {
                    return CurrentProjectSetting.GetRuntimeLoggerSourceAudit();
                }

                return false;
            }

            set {
                if (value != CurrentProjectSetting.GetRuntimeLoggerSourceAudit()) {
                    CurrentProjectSetting.SetRuntimeLoggerSourceAudit(value);
                    if (value) {
                        RuntimeLoggerSourceAll = false;
                    }

                    saveProjectSettings();
                }
            }
        }

        /// <summary>
        /// Tags source flag. It only switches tag logging on or off; the tag names themselves come
        /// from RuntimeLoggerSourceTagsConfigured.
        /// </summary>
        public static bool RuntimeLoggerSourceTags      {
            get {
                if (CurrentProjectSetting != null) {
                    return CurrentProjectSetting.GetRuntimeLoggerSourceTags();
                }

                return false;
            }

            set {
                if (value != CurrentProjectSetting.GetRuntimeLoggerSourceTags()) {
                    CurrentProjectSetting.SetRuntimeLoggerSourceTags(value);
                    if (value) {
                        RuntimeLoggerSourceAll = false;
                    }

                    saveProjectSettings();
                }
            }
        }

        /// <summary>
        /// The tag names chosen for logging. Assigning a list does not change
        /// RuntimeLoggerSourceAll.
        /// </summary>
        public static System.Collections.Generic.List<string> RuntimeLoggerSourceTagsConfigured        {
            get {
                if (CurrentProjectSetting != null) {
                    return CurrentProjectSetting.GetRuntimeLoggerSourceTagsConfigured();
                }

                // Returns a new empty list on each call when no project is loaded. Items added to
                // it are stored nowhere.
                return new System.Collections.Generic.List<string>();
            }

            set {
                // For lists, != compares references, not contents. Assigning a newly built list
                // with the same items still stores and saves, while assigning the same instance
                // the getter returned skips the save.
                if (value != CurrentProjectSetting.GetRuntimeLoggerSourceTagsConfigured()) {
                    CurrentProjectSetting.SetRuntimeLoggerSourceTagsConfigured(value);
                    saveProjectSettings();
                }
            }
        }

        /// <summary>
        /// Maps a string key to a list of strings for the driver sources, compared by reference in
        /// the setter as the tag list is.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> RuntimeLoggerSourceDriversConfigured        {
            get {
                if (CurrentProjectSetting != null) {
                    return CurrentProjectSetting.GetRuntimeLoggerSourceDriversConfigured();
                }

                // Unlike the tag list, this getter falls back to null, so callers must check for
                // null before reading entries.
                return null;
            }

            set {
                if (value != CurrentProjectSetting.GetRuntimeLoggerSourceDriversConfigured()) {
                    CurrentProjectSetting.SetRuntimeLoggerSourceDriversConfigured(value);
                    saveProjectSettings();
                }
            }
        }

        /// <summary>
        /// Has the same shape and rules as RuntimeLoggerSourceDriversConfigured, including the null
        /// fallback and the reference-based change check.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> RuntimeLoggerSourceRbsConfigured        {
            get {
                if (CurrentProjectSetting != null) {
                    return CurrentProjectSetting.GetRuntimeLoggerSourceRbsConfigured();
                }

                return null;
            }

            set {
                if (value != CurrentProjectSetting.GetRuntimeLoggerSourceRbsConfigured()) {
                    CurrentProjectSetting.SetRuntimeLoggerSourceRbsConfigured(value);
                    saveProjectSettings();
                }
            }
        }

        /// <summary>
        /// Controls whether events are written to disk. This is not a logger source, so turning it
        /// on leaves RuntimeLoggerSourceAll untouched.
        /// </summary>
        public static bool SaveEventsToDisk     {
            get {
                if (CurrentProjectSetting != null) {
                    return CurrentProjectSetting.GetSaveEventsToDisk();
                }

                return false;
            }

            set {
                // Saves only when the flag actually changes, so repeated writes of the same value
                // cause no extra saves.
                if (value != CurrentProjectSetting.GetSaveEventsToDisk()) {
                    CurrentProjectSetting.SetSaveEventsToDisk(value);
                    saveProjectSettings();
                }
            }
        }
    }
}
