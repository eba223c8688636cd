/*
 * Exposes the fields of CurrentProjectSetting as static properties on ProjectSettingsHandler, so
 * callers read and write project options without holding the settings object. With no project
 * loaded, getters return a default: 0, false, an empty string, a new empty collection or object,
 * or "1500". Most setters write the value through and then call saveProjectSettings to persist it.
 * Two auxiliary scaling values live in static backing fields rather than in the project. Changing
 * the engineering password recomputes EPHC before saving, and GenerateWebInfoJson passes only an
 * existing folder on to SaveConfigJs.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using ConfigSuite.ProjectSettings.Classes;
using ConfigSuite.Notifications;
using ConfigSuite.Security;

namespace ConfigSuite.ProjectSettings
{
    public abstract partial class ProjectSettingsHandler
    {
        /// <summary>
        /// Reads the static resolutionValue field, not the project. It returns 0 when the viewer
        /// was opened by the runtime and the stored value in every other case. The setter only
        /// updates the field and never saves.
        /// </summary>
        public static double AuxScalingModifierHeight
        {
            get
            {
                if (RuntimeConfiguration.Program.ViewerOpenedByRuntime) return 0;
                if (RuntimeConfiguration.Program.IsViewer) return resolutionValue;

                return resolutionValue;
            }
            set => resolutionValue = value;
        }

        /// <summary>
        /// Returns 0 when ViewerOpenedByRuntime is set and scalingModifierValue otherwise. The
        /// setter stores into that field without persisting anything.
        /// </summary>
        public static double AuxScalingModifierWidth
        {
            get
            {
                if (RuntimeConfiguration.Program.ViewerOpenedByRuntime) return 0;
                return RuntimeConfiguration.Program.IsViewer ? scalingModifierValue : scalingModifierValue;
            }
            set => scalingModifierValue = value;
        }

        /// <summary>
        /// Stored in the project and read as 0 when none is loaded. The setter returns early when
        /// no project is loaded or the value is unchanged, so assigning 1.5 over an existing 1.5
        /// triggers no save.
        /// </summary>
        public static double ScalingModifierHeight
        {
            get { return CurrentProjectSetting == null ? 0 : CurrentProjectSetting.ScalingModifierHeight; }
            set
            {
                if (CurrentProjectSetting == null || value == CurrentProjectSetting.ScalingModifierHeight) return;

                CurrentProjectSetting.ScalingModifierHeight = value;
                saveProjectSettings();
            }
        }

        /// <summary>
        /// Mirrors ScalingModifierHeight, with the same no-project and unchanged-value early
        /// returns before saving.
        /// </summary>
        public static double ScalingModifierWidth
        {
            get { return CurrentProjectSetting == null ? 0 : CurrentProjectSetting.ScalingModifierWidth; }
            set
            {
                if (CurrentProjectSetting == null || value == CurrentProjectSetting.ScalingModifierWidth) return;

                CurrentProjectSetting.ScalingModifierWidth = value;
                saveProjectSettings();
            }
        }

        /// <summary>
        /// Reads false when no project is loaded. The setter writes and saves only on an actual
        /// change.
        /// </summary>
        public static bool KeepAspectRatio
        {
            get { return CurrentProjectSetting != null && CurrentProjectSetting.KeepAspectRatio; }
            set
            {
                if (CurrentProjectSetting == null || value == CurrentProjectSetting.KeepAspectRatio) return;

                CurrentProjectSetting.KeepAspectRatio = value;
                saveProjectSettings();
            }
        }
        /// <summary>
        /// Reads false when no project is loaded. An unchanged value skips both the write and the
        /// save.
        /// </summary>
        public static bool AuditEnabled
        {
            get { return CurrentProjectSetting != null && CurrentProjectSetting.AuditEnabled; }
            set
            {
                if (value == CurrentProjectSetting.AuditEnabled) return;

                CurrentProjectSetting.AuditEnabled = value;
                saveProjectSettings();
            }
        }
        public static string AuditDatabase
        {
            get { return CurrentProjectSetting == null ? "" : CurrentProjectSetting.AuditDatabase; }
            set
            {
                if (value == CurrentProjectSetting.AuditDatabase) return;

                CurrentProjectSetting.AuditDatabase = value;
                saveProjectSettings();
            }
        }

        public static bool HasEngineeringAccess
        {
            get { return CurrentProjectSetting != null && CurrentProjectSetting.HasEngineeringAccess; }
            set
            {
                if (value == CurrentProjectSetting.HasEngineeringAccess) return;

                CurrentProjectSetting.HasEngineeringAccess = value;
                saveProjectSettings();
            }
        }

        /// <summary>
        /// Returns an empty string with no project loaded. On a change, the password is stored
        /// first and UpdateEPHC then recomputes EPHC from it. Only after that is the project saved,
        /// so both values are written together.
        /// </summary>
        public static string EngineeringAccessPassword
        {
            get { return CurrentProjectSetting == null ? "" : CurrentProjectSetting.EngineeringAccessPassword; }
            set
            {
                if (value == CurrentProjectSetting.EngineeringAccessPassword) return;

                CurrentProjectSetting.EngineeringAccessPassword = value;
                UpdateEPHC();

                saveProjectSettings();
            }
        }

        /// <summary>
        /// Held as a string. When no project is loaded, or the stored value is null or empty, the
        /// getter reports "1500". A project holding "" therefore still reads as "1500", while its
        /// stored field stays empty.
        /// </summary>
        public static string EngineeringNumberOfTags
        {
            get { return CurrentProjectSetting == null || string.IsNullOrEmpty(CurrentProjectSetting.EngineeringNumberOfTags) ? "1500" : CurrentProjectSetting.EngineeringNumberOfTags; }
            set
            {
                if (value == CurrentProjectSetting.EngineeringNumberOfTags) return;

                CurrentProjectSetting.EngineeringNumberOfTags = value;
                saveProjectSettings();
            }
        }

        /// <summary>
        /// Falls back to a new empty dictionary both when no project is loaded and when the
        /// project's dictionary is null. Entries added to such a fallback are lost. Changes reach
        /// disk only through the setter, which replaces the whole dictionary and saves without
        /// comparing values.
        /// </summary>
        public static Dictionary<string, List<string>> DataBaseConnections
        {
            get
            {
                return CurrentProjectSetting == null ? new Dictionary<string, List<string>>() : CurrentProjectSetting.DataBaseConnections ?? new Dictionary<string, List<string>>();
            }
            set
            {
                CurrentProjectSetting.DataBaseConnections = value;
                saveProjectSettings();
            }
        }

        /// <summary>
        /// Returns a new empty list with no project loaded and otherwise the project's own list.
        /// The setter replaces the list and saves on every assignment, even when the same list is
        /// assigned again.
        /// </summary>
        public static List<EmailSetting> Emails
        {
            get { return CurrentProjectSetting == null ? new List<EmailSetting>() : CurrentProjectSetting.Emails; }
            set
            {
                CurrentProjectSetting.Emails = value;
                saveProjectSettings();
            }
        }
        public static List<WhatsAppSetting> WhatsApps
        {
            get { return CurrentProjectSetting == null ? new List<WhatsAppSetting>() : CurrentProjectSetting.WhatsApps; }
            set
            {
                CurrentProjectSetting.WhatsApps = value;
                saveProjectSettings();
            }
        }

        /// <summary>
        /// Returns a new default SecuritySettings when no project is loaded. Assignment always
        /// replaces the project's object and saves.
        /// </summary>
        public static SecuritySettings SecuritySettings
        {
            get { return CurrentProjectSetting == null ? new SecuritySettings() : CurrentProjectSetting.SecuritySettings; }
            set
            {
                CurrentProjectSetting.SecuritySettings = value;
                saveProjectSettings();
            }
        }

        public static Dictionary<string, string> DicCacheWindows
        {
            get { return CurrentProjectSetting == null ? new Dictionary<string, string>() : CurrentProjectSetting.DicCacheWindows; }
            set
            {
                CurrentProjectSetting.DicCacheWindows = value;
                saveProjectSettings();
            }
        }


        /// <summary>
        /// Same pattern as SecuritySettings: a new default object with no project loaded, and
        /// replace-and-save on assignment.
        /// </summary>
        public static RemoteToolsSetting RemoteToolsSetting
        {
            get { return CurrentProjectSetting == null ? new RemoteToolsSetting() : CurrentProjectSetting.RemoteToolsSetting; }
            set
            {
                CurrentProjectSetting.RemoteToolsSetting = value;
                saveProjectSettings();
            }
        }

        public static List<string> AlarmEnumerationConfig
        {
            get { return CurrentProjectSetting == null ? new List<string>() : CurrentProjectSetting.AlarmEnumerationConfig; }
            set
            {
                CurrentProjectSetting.AlarmEnumerationConfig = value;
                saveProjectSettings();
            }
        }

        public static List<string> DriverStructureConfig
        {
            get { return CurrentProjectSetting == null ? new List<string>() : CurrentProjectSetting.DriverStructureConfig; }
            set
            {
                CurrentProjectSetting.DriverStructureConfig = value;
                saveProjectSettings();
            }
        }

        /// <summary>
        /// Does nothing with no project loaded. Otherwise it creates an MD5 instance, passes it
        /// with the current EngineeringAccessPassword to GetMD5, and stores the result in EPHC. It
        /// does not save, so callers such as the EngineeringAccessPassword setter save afterwards.
        /// </summary>
        public static void UpdateEPHC()
        {
            if (CurrentProjectSetting == null) return;

            var md5 = MD5.Create();
            var senha = CurrentProjectSetting.EngineeringAccessPassword;
            var hash = GetMD5(md5, senha);
            CurrentProjectSetting.EPHC = hash;
        }

        /// <summary>
        /// The setter ignores assignments when no project is loaded and never calls
        /// saveProjectSettings. The value is therefore persisted only when another setter saves the
        /// project.
        /// </summary>
        public static Dictionary<string, List<string>> SearchHelper
        {
            get => CurrentProjectSetting != null ? (CurrentProjectSetting.SearchHelper ?? new Dictionary<string, List<string>>()) : new Dictionary<string, List<string>>();
            set
            {
                if (CurrentProjectSetting != null)
                    CurrentProjectSetting.SearchHelper = value;
            }
        }

        /// <summary>
        /// Reads false with no project loaded. The setter saves only when a project exists and the
        /// value differs.
        /// </summary>
        public static bool SetTagsOnReadAsync
        {
            get { return CurrentProjectSetting != null && CurrentProjectSetting.SetTagsOnReadAsync; }
            set
            {
                if (CurrentProjectSetting == null || value == CurrentProjectSetting.SetTagsOnReadAsync) return;

                CurrentProjectSetting.SetTagsOnReadAsync = value;
                saveProjectSettings();
            }
        }

        /// <summary>
        /// Returns silently when webPath is null, empty, or names a folder that does not exist.
        /// Only an existing directory is handed to SaveConfigJs.
        /// </summary>
        public static void GenerateWebInfoJson(string webPath)
        {
            if(string.IsNullOrEmpty(webPath)) return;

            if (!System.IO.Directory.Exists(webPath)) return;

            SaveConfigJs(webPath);

        }
    }
}
