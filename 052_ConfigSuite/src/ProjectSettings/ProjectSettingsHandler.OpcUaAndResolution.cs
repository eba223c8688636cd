/*
 * Exposes the loaded project's settings as static properties over CurrentProjectSetting: mod
 * resolution flags, OPC UA server options, a colour list, web folder, splash screen, tooltips and
 * scaling. Each getter returns a fixed fallback when no project is loaded, and some also fall back
 * when the stored value is null or out of range. Each setter does nothing without a loaded
 * project; otherwise it writes through and calls saveProjectSettings, so a change is persisted
 * immediately. All setters except IntRGBList first compare with the stored value and skip both the
 * write and the save when nothing changes.
 */
using Microsoft.Extensions.Configuration;
using System.Dynamic;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace ConfigSuite.ProjectSettings
{
    public abstract partial class ProjectSettingsHandler
    {
        /// <summary>
        /// Reads as true when no project is loaded, so the default resolution applies until a
        /// project says otherwise.
        /// </summary>
        public static bool IsDefaultModResolution
        {
            get
            {
                if (CurrentProjectSetting == null) { return true; }
                return CurrentProjectSetting.getIsDefaultModResolution();
            }
            set
            {
                // The else branch returns early, so the trailing saveProjectSettings call runs
                // only after an actual change.
                if (CurrentProjectSetting is not null && value != CurrentProjectSetting.getIsDefaultModResolution())
                {
                    CurrentProjectSetting.setIsDefaultModResolution(value);
                }
                else { return; }
                saveProjectSettings();
            }
        }

        /// <summary>
        /// Stored separately from IsDefaultModResolution; setting one here leaves the other
        /// untouched.
        /// </summary>
        public static bool IsCustomModResolution
        {
            get
            {
                if (CurrentProjectSetting == null) { return false; }
                return CurrentProjectSetting.getIsCustomRes();
            }

            set
            {
                if (CurrentProjectSetting is not null && CurrentProjectSetting.getIsCustomRes() != value)
                {
                    CurrentProjectSetting.setIsCustomRes(value);
                }
                else { return; }
                saveProjectSettings();
            }
        }

        /// <summary>
        /// Defaults to false with no project loaded; the save sits inside the guard, so an
        /// unchanged value causes no disk write.
        /// </summary>
        public static bool UseOPCUA
        {
            get
            {
                if (CurrentProjectSetting == null) { return false; }
                return CurrentProjectSetting.getUseOPCUA();
            }

            set
            {
                if (CurrentProjectSetting is not null && CurrentProjectSetting.getUseOPCUA() != value)
                {
                    CurrentProjectSetting.setUseOPCUA(value);
                    saveProjectSettings();
                }
            }
        }

        /// <summary>
        /// The stored value is nullable, and a missing value reads as true, the same as no project
        /// at all.
        /// </summary>
        public static bool OpcUaAnonymous
        {
            get
            {
                if (CurrentProjectSetting == null || CurrentProjectSetting.getOpcUaAnonymous() == null) { return true; }
                return CurrentProjectSetting.getOpcUaAnonymous()!.Value;
            }

            set
            {
                // The comparison is against the raw nullable value, so when nothing is stored any
                // assignment differs from null and gets written and saved, e.g. assigning true
                // turns a missing entry into an explicit true.
                if (CurrentProjectSetting is not null && value != CurrentProjectSetting.getOpcUaAnonymous())
                {
                    CurrentProjectSetting.setOpcUaAnonymous(value);
                    saveProjectSettings();
                }
            }
        }

        public static bool OpcUaUsernamePassword
        {
            get
            {
                if (CurrentProjectSetting == null) { return false; }
                return CurrentProjectSetting.getOpcUaUsernamePassword();
            }

            set
            {
                if (CurrentProjectSetting is not null && value != CurrentProjectSetting.getOpcUaUsernamePassword())
                {
                    CurrentProjectSetting.setOpcUaUsernamePassword(value);
                    saveProjectSettings();
                }
            }
        }

        /// <summary>
        /// Falls back to Configuration.ValroVoPorts.OpcUaServerPort when no project is loaded or
        /// the stored port is zero or negative, e.g. a stored 0 or -1 reads as that configured
        /// port.
        /// </summary>
        public static int OpcUaServerPort
        {
            get
            {
                if (CurrentProjectSetting == null || CurrentProjectSetting.getOpcUaServerPort() <= 0) { return Configuration.ValroVoPorts.OpcUaServerPort; }
                return CurrentProjectSetting.getOpcUaServerPort();
            }

            set
            {
                // The setter compares with the raw stored port rather than the fallback and stores
                // any value, including 0 or negatives, which the getter then masks with the
                // configured port.
                if (CurrentProjectSetting is not null && value != CurrentProjectSetting.getOpcUaServerPort())
                {
                    CurrentProjectSetting.setOpcUaServerPort(value);
                    saveProjectSettings();
                }
            }
        }

        public static string OpcUaSecurityModes
        {
            get
            {
                // A missing modes string reads as "None".
                if (CurrentProjectSetting == null || CurrentProjectSetting.getOpcUaSecurityModes() == null)
                {
                    return "None";
                }
                else
                {
                    return CurrentProjectSetting.getOpcUaSecurityModes();
                }
            }

            set
            {
                // Because the comparison uses the raw stored value, assigning "None" when nothing
                // is stored still writes it and saves, even though the getter already returned
                // "None".
                if (CurrentProjectSetting is not null && value != CurrentProjectSetting.getOpcUaSecurityModes())
                {
                    CurrentProjectSetting.setOpcUaSecurityModes(value);
                    saveProjectSettings();
                }
                else { return; }
            }
        }
        public static string OpcUaSecurityPolicies
        {
            get
            {
                // A missing policies string reads as an empty string.
                if (CurrentProjectSetting == null || CurrentProjectSetting.getOpcUaSecurityPolicies() == null)
                {
                    return "";
                }
                else
                {
                    return CurrentProjectSetting.getOpcUaSecurityPolicies();
                }
            }

            set
            {
                if (CurrentProjectSetting is not null && value != CurrentProjectSetting.getOpcUaSecurityPolicies())
                {
                    CurrentProjectSetting.setOpcUaSecurityPolicies(value);
                    saveProjectSettings();
                }
                else { return; }
            }
        }

        public static bool AutomaticOPCServerInit
        {
            get
            {
                // The getter ignores the stored value and returns false in every case, while the
                // setter below still compares with and updates the stored value.
                return false;
            }
            set
            {
                if (CurrentProjectSetting is not null && value != CurrentProjectSetting.getAutomaticOPCServerInit())
                {
                    CurrentProjectSetting.setAutomaticOPCServerInit(value);
                    saveProjectSettings();
                }
                else { return; }
            }

        }

        /// <summary>
        /// Always returns at least 16 entries so callers can index 0 to 15 without a bounds check.
        /// </summary>
        public static List<int> IntRGBList
        {
            get
            {
                List<int> rgbs;
                // With no project loaded, or no stored list, a fresh list is built, so edits to it
                // are not kept anywhere.
                if (CurrentProjectSetting == null) { rgbs = new(); } else { rgbs = CurrentProjectSetting.getIntRGBList() ?? new(); }
                // Pads with 16777215 up to 16 entries, e.g. a stored list of 3 values gets 13
                // appended; a list already holding 16 or more is returned without trimming.
                while (rgbs.Count < 16)
                {
                    rgbs.Add(16777215);
                }
                return rgbs;
            }
            set
            {
                // Every assignment is stored and saved. When a list is stored, the getter
                // returns that same instance, so edits made to it in place cannot be detected
                // by comparison.
                if (CurrentProjectSetting != null)
                {
                    // A null assignment is stored as given; the getter then reads it as an empty
                    // list padded to 16 entries.
                    CurrentProjectSetting.setIntRGBList(value);
                    saveProjectSettings();
                }
            }
        }

        public static string DefaultWebFolder
        {
            get
            {
                // Reads as an empty string with no project loaded.
                if (CurrentProjectSetting == null) { return ""; }
                return CurrentProjectSetting.getDefaultWebFolder();
            }
            set
            {
                // Uses a single early-return guard instead of an if/else, with the same effect: no
                // project or an unchanged value means no write and no save.
                if (CurrentProjectSetting == null || value == CurrentProjectSetting.getDefaultWebFolder()) { return; }
                CurrentProjectSetting.setDefaultWebFolder(value);
                saveProjectSettings();
            }
        }

        public static string RuntimeSplashImage
        {
            get
            {
                // Reads as an empty string with no project loaded.
                if (CurrentProjectSetting == null) { return ""; }
                return CurrentProjectSetting.getRuntimeSplashImage();
            }
            set
            {
                if (CurrentProjectSetting == null || value == CurrentProjectSetting.getRuntimeSplashImage()) { return; }
                CurrentProjectSetting.setRuntimeSplashImage(value);
                saveProjectSettings();
            }
        }

        public static string RuntimeSplashColor
        {
            get
            {
                // Reads as an empty string with no project loaded; the setter below follows the
                // same early-return pattern as the web folder.
                if (CurrentProjectSetting == null) { return ""; }
                return CurrentProjectSetting.getRuntimeSplashColor();
            }
            set
            {

                if (CurrentProjectSetting == null || value == CurrentProjectSetting.getRuntimeSplashColor()) { return; }
                CurrentProjectSetting.setRuntimeSplashColor(value);
                saveProjectSettings();
            }
        }

        public static bool ShowTooltip
        {
            get
            {
                // Unlike the other settings, this one is read and written through a property on
                // the settings object rather than get/set methods.
                if (CurrentProjectSetting == null) { return false; }
                return CurrentProjectSetting.ShowTooltip;
            }
            set
            {
                if (CurrentProjectSetting is not null && value != CurrentProjectSetting.ShowTooltip)
                {
                    CurrentProjectSetting.ShowTooltip = value;
                    saveProjectSettings();
                }
                else { return; }
            }
        }
        public static bool UsingScalingModifier
        {
            get
            {
                // Defaults to false with no project loaded; the setter saves only when the flag
                // actually changes.
                if (CurrentProjectSetting == null) { return false; }
                return CurrentProjectSetting.getUsingScalingModifier();
            }
            set
            {
                if (CurrentProjectSetting is not null && value != CurrentProjectSetting.getUsingScalingModifier())
                {
                    CurrentProjectSetting.setUsingScalingModifier(value);
                    saveProjectSettings();
                }
                else { return; }
            }
        }
    }
}
