using ConfigSuite;
using Microsoft.Win32;

namespace ConfigSuite.ProjectSettings
{
    /// <summary>
    /// This will handle all my wrapper functionality to deal with and handle my project settings.
    /// </summary>
    public abstract partial class ProjectSettingsHandler
    {
        /// <summary>
        /// Certificate type property to let me know what cert type to check for in site bindings.
        /// </summary>
        public static int CertType { get { return CurrentProjectSetting == null ? 0 : CurrentProjectSetting.CertType; } set { if (value != CurrentProjectSetting.CertType) { CurrentProjectSetting.CertType = value; saveProjectSettings(); } } }

        /// <summary>
        /// .Pfx file path property to let me know where a cert exists that I should bind from on my current server.
        /// </summary>
        public static string PathPfx
        {
            get { return (CurrentProjectSetting == null) ? "" : CurrentProjectSetting.PathPfx; }
            set
            {
                // The setter dereferences the current setting without a null check, so assigning
                // before settings are loaded throws; the getter alone falls back to an empty
                // string.
                if (value != CurrentProjectSetting.PathPfx)
                {
                    CurrentProjectSetting.PathPfx = value;
                    // Saving only when the value differs avoids writing the settings out again
                    // when the same path is assigned twice.
                    saveProjectSettings();
                }
            }
        }

        /// <summary>
        /// The password that the .pfx is protected with.
        /// </summary>
        public static string PathPfxPassword
        {
            get
            {
                return (CurrentProjectSetting == null) ? "" : CurrentProjectSetting.PathPfxPassword;
            }
            set
            {
                // Changing the password writes the settings out straight away, so the new value is
                // stored along with everything else in the setting.
                if (value != CurrentProjectSetting.PathPfxPassword)
                {
                    CurrentProjectSetting.PathPfxPassword = value;
                    saveProjectSettings();
                }
            }
        }

        /// <summary>
        /// .Crt file path property to let me know where a crt exists that I should bind from on my current server.
        /// </summary>
        public static string PathCrt
        {
            get { return (CurrentProjectSetting == null) ? "" : CurrentProjectSetting.PathCrt; }
            set
            {
                if (value != CurrentProjectSetting.PathCrt)
                {
                    CurrentProjectSetting.PathCrt = value;
                    saveProjectSettings();
                }
            }
        }

        /// <summary>
        /// .Key file path property to let me know where a cert exists that I should bind from on my current server.
        /// </summary>
        public static string PathKey
        {
            get { return (CurrentProjectSetting == null) ? "" : CurrentProjectSetting.PathKey; }
            set
            {
                if (value != CurrentProjectSetting.PathKey)
                {
                    CurrentProjectSetting.PathKey = value;
                    saveProjectSettings();
                }
            }
        }

        /// <summary>
        /// This is the application port this server is hosting on.
        /// </summary>
        public static int WebPort
        {
            // 9003 is the port reported while nothing is loaded; no range check is made on set, so
            // any int is stored as given.
            get { return (CurrentProjectSetting == null) ? Configuration.ValroVoPorts.WebPort : CurrentProjectSetting.WebPort; }
            set {
                // Like the other unguarded setters, this throws if no setting is loaded, because
                // the comparison reads the current setting's port.
                if (value != CurrentProjectSetting.WebPort)
                {
                    CurrentProjectSetting.WebPort = value;
                    saveProjectSettings();
                }
            }
        }

        /// <summary>
        /// This will be a boolean to let me know if I should or should not save dump files.
        /// </summary>
        public static bool SaveDumpFiles { get { return (CurrentProjectSetting == null) ? true : CurrentProjectSetting.SaveDumpFiles; } set { if (value != CurrentProjectSetting.SaveDumpFiles) { CurrentProjectSetting.SaveDumpFiles = value; saveProjectSettings(); } } }

        /// <summary>
        /// This will be the number of days to retain dump files.
        /// </summary>
        public static int DaysToKeepDumpFiles { get { return CurrentProjectSetting == null ? 1 : CurrentProjectSetting.DaysToKeepDumpFiles; } set { if (value != CurrentProjectSetting.DaysToKeepDumpFiles) { CurrentProjectSetting.DaysToKeepDumpFiles = value; saveProjectSettings(); } } }

        /// <summary>
        /// This will be a boolean to let me know if I should or should not save engineering log files.
        /// </summary>
        public static bool SaveEngineeringLogFiles
        {
            // Logging defaults to on while nothing is loaded, matching SaveDumpFiles and
            // SaveRuntimeLogFiles.
            get { return CurrentProjectSetting == null ? true : CurrentProjectSetting.SaveEngineeringLogFiles; }
            set
            {
                if (value != CurrentProjectSetting.SaveEngineeringLogFiles)
                {
                    CurrentProjectSetting.SaveEngineeringLogFiles = value;
                    saveProjectSettings();
                }
            }
        }

        /// <summary>
        /// This is the number of engineering log file(s) to keep.
        /// </summary>
        public static int NumberOfEngineeringLogFilesToKeep
        {
            // A stored count of zero or below reads back as 1, so callers always get at least one
            // log file kept; the setter stores the raw value, so 0 is saved as 0 but reported as
            // 1.
            get { return ((CurrentProjectSetting == null) ? 1 : (CurrentProjectSetting.NumberOfEngineeringLogFilesToKeep > 0) ? CurrentProjectSetting.NumberOfEngineeringLogFilesToKeep : 1); }
            set
            {
                // Comparing against the raw stored value rather than the floored getter means
                // assigning 1 over a stored 0 counts as a change and triggers a save.
                if (value != CurrentProjectSetting.NumberOfEngineeringLogFilesToKeep)
                {
                    CurrentProjectSetting.NumberOfEngineeringLogFilesToKeep = value;
                    saveProjectSettings();
                }
            }
        }

        /// <summary>
        /// This will be a boolean to let me know if I should or should not save runtime log files.
        /// </summary>
        public static bool SaveRuntimeLogFiles
        {
            get { return (CurrentProjectSetting == null) ? true : CurrentProjectSetting.SaveRuntimeLogFiles; }
            set { if (value != CurrentProjectSetting.SaveRuntimeLogFiles) { CurrentProjectSetting.SaveRuntimeLogFiles = value; saveProjectSettings(); } }
        }

        /// <summary>
        /// This is the number of runtime log file(s) to keep.
        /// </summary>
        public static int NumberOfRuntimeLogFilesToKeep
        {
            // Same floor as the engineering count: a stored 0 or negative value reads as 1, while
            // the setter still saves whatever is given.
            get { return (CurrentProjectSetting == null) ? 1 : (CurrentProjectSetting.NumberOfRuntimeLogFilesToKeep > 0) ? CurrentProjectSetting.NumberOfRuntimeLogFilesToKeep : 1; }
            // As with the engineering count, the change check uses the raw stored number, not the
            // value the getter reports.
            set { if (value != CurrentProjectSetting.NumberOfRuntimeLogFilesToKeep) { CurrentProjectSetting.NumberOfRuntimeLogFilesToKeep = value; saveProjectSettings(); } }
        }

        /// <summary>
        /// This is a boolean to let me know if I should or should not use the default resolution of the application based on users.
        /// </summary>
        public static bool IsDefaultResolution
        {
            // With nothing loaded, the default mode is on and the custom mode reads false, so the
            // two defaults never both claim to be active.
            get { return (CurrentProjectSetting == null) ? true : CurrentProjectSetting.IsDefaultResolution; }
            set
            {
                // Unlike the other setters, this one checks for a loaded setting first, so setting
                // it before anything is loaded does nothing instead of throwing.
                if (CurrentProjectSetting != null && value != CurrentProjectSetting.IsDefaultResolution)
                {
                    CurrentProjectSetting.IsDefaultResolution = value;
                    saveProjectSettings();
                }
            }
        }

        /// <summary>
        /// This is a boolean to let me know if I should or should not use a custom resolution of the application based on users.
        /// </summary>
        public static bool IsCustomResolution
        {
            get { return (CurrentProjectSetting == null) ? false : CurrentProjectSetting.IsCustomResolution; }
            set
            {
                // Guarded like IsDefaultResolution; with nothing loaded the assignment is dropped
                // and the getter keeps returning false.
                if (CurrentProjectSetting != null && value != CurrentProjectSetting.IsCustomResolution)
                {
                    CurrentProjectSetting.IsCustomResolution = value;
                    saveProjectSettings();
                }
            }
        }
    }
}
