/*
 * Exposes project settings as static properties that read from CurrentProjectSetting, the shared
 * loaded settings object, and return fixed fallbacks while it is null. Most setters ignore null or
 * unchanged values and call saveProjectSettings after a real change, so each change is persisted
 * immediately. The UserLogin setter updates the value in memory but does not save it. Two getters
 * derive values rather than passing them through: one builds a timestamp format with milliseconds,
 * and one turns the stored trend multiplier text into a number.
 */
using Microsoft.Extensions.Configuration;
using System.Configuration;
using ConfigSuite.ProjectSettings.LogLevel;

namespace ConfigSuite.ProjectSettings {
    /// <summary>
    /// The ProjectSettingsHandler class lists the internal properties to interact with the project settings.
    /// </summary>
    public abstract partial class ProjectSettingsHandler {

        #region Public Static Properties

        /// <summary>
        /// Date Time Format based on Region Settings and Project Setting Defaults, using Hyphens as Date Separators
        /// </summary>
        public static string DateTimeHistoricsFormatWithSeparator {

            // Builds the historics format from the date format with separators, a space, and the
            // project time pattern with milliseconds added after the seconds.
            get {

                // Falls back to a 12-hour pattern when no project setting is loaded.
                string timePattern;

                if(CurrentProjectSetting == null) {
                    timePattern = "hh:mm:ss";
                }
                else {
                    timePattern = CurrentProjectSetting.TimeFormat;
                }

                // With "hh:mm:ss", "ss" is found at index 6, so ".fff" is inserted at index 8,
                // giving "hh:mm:ss.fff".
                string datetimeHistoricsPattern = timePattern;


                // The test is "> 0", so a pattern that starts with "ss" gets no milliseconds. A
                // pattern without "ss" is used unchanged.
                if(datetimeHistoricsPattern.IndexOf("ss") > 0) {
                    datetimeHistoricsPattern = datetimeHistoricsPattern.Insert(datetimeHistoricsPattern.IndexOf("ss") + 2, ".fff");
                }

                // Only the time part is changed; DateFormatWithSeparator is prefixed as it is.
                return DateFormatWithSeparator + " " + datetimeHistoricsPattern;
            }
        }

        /// <summary>
        /// StartupScreen Project Setting
        /// </summary>
        public static string StartupScreen {
            // Returns an empty string when no project setting is loaded.
            get {
                if(CurrentProjectSetting != null) {
                    return CurrentProjectSetting.StartupScreen;
                }

                return "";
            }
            set {
                // The setter reads CurrentProjectSetting directly, so a project setting must
                // already be loaded. Null or unchanged values skip the save.
                if (value != null && value != CurrentProjectSetting.StartupScreen) {
                    CurrentProjectSetting.StartupScreen = value;
                    saveProjectSettings();
                }
            }
        }

        /// <summary>
        /// InitialUser Project Setting
        /// </summary>
        public static string InitialUser {
            get {
                if (CurrentProjectSetting != null) {
                    return CurrentProjectSetting.InitialUser;
                }

                // "Guest" is the fallback user when no project setting is loaded.
                return "Guest";
            }
            set {
                if (value != null && value != CurrentProjectSetting.InitialUser) {
                    CurrentProjectSetting.InitialUser = value;
                    saveProjectSettings();
                }
            }
        }

        /// <summary>
        /// TrendPointsMultipliers Project Setting
        /// </summary>
        public static string TrendPointsMultipliers {
            get {
                if (CurrentProjectSetting != null) {
                    return CurrentProjectSetting.TrendPointsMultipliers;
                }

                // The fallback matches the value that TrendPointsMultipliersDouble falls back to.
                return "1";
            }
            set {
                if (value != null && value != CurrentProjectSetting.TrendPointsMultipliers) {

                    CurrentProjectSetting.TrendPointsMultipliers = value;
                    saveProjectSettings();
                }
            }
        }

        /// <summary>
        /// Trend Points Multipliers Project Setting returned as a double value to facilitate data math functions.
        /// </summary>
        public static double TrendPointsMultipliersDouble {
            // Maps a fixed set of strings to numbers instead of parsing the text, and accepts
            // either a comma or a dot as the decimal separator. Any other text, null, or a missing
            // project setting gives 1. For example, "0,25" gives 0.25, while "7" and "20" both
            // give 1.
            get {
                if (CurrentProjectSetting != null) {
                    string cameraMultiplersStringValue = CurrentProjectSetting.TrendPointsMultipliers;

                    if (cameraMultiplersStringValue != null) {

                        // Only the digits 1 to 5 are mapped. Any other single character fails the
                        // later length checks and reaches the final return of 1.
                        if (cameraMultiplersStringValue.Length == 1) {

                            char firstDigit = cameraMultiplersStringValue[0];

                            switch (firstDigit) {
                                case '1':
                                    return 1L;
                                case '2':
                                    return 2L;
                                case '3':
                                    return 3L;
                                case '4':
                                    return 4L;
                                case '5':
                                    return 5L;
                            }
                        }

                        // "10" is the only two-character value that is recognised.
                        if (cameraMultiplersStringValue.Length == 2) {
                            if (cameraMultiplersStringValue == "10") {
                                return 10L;
                            }
                        }

                        // A three-character value that matches none of the listed options returns
                        // 1 here, without reaching the final return.
                        if (cameraMultiplersStringValue.Length == 3) {

                            if (cameraMultiplersStringValue == "0,5" ||
                                cameraMultiplersStringValue == "0.5") {
                                return 0.5;
                            } else if (cameraMultiplersStringValue == "0,7" ||
                                       cameraMultiplersStringValue == "0.7") {
                                return 0.7;
                            } else if (cameraMultiplersStringValue == "0,1" ||
                                       cameraMultiplersStringValue == "0.1") {
                                return 0.1;
                            } else {
                                return 1L;
                            }
                        }

                        // "0,25" and "0.25" are the only four-character values that are
                        // recognised. Longer strings always give 1.
                        if (cameraMultiplersStringValue.Length == 4) {
                            if (cameraMultiplersStringValue == "0,25" ||
                                cameraMultiplersStringValue == "0.25") {
                                return 0.25;
                            }
                        }
                    }
                }

                // The long literal 1L is converted to the double 1.0.
                return 1L;
            }
        }

        /// <summary>
        /// UserLogin Project Setting
        /// </summary>
        public static string UserLogin {
            get {
                if (CurrentProjectSetting != null) {
                    return CurrentProjectSetting.UserLogin;
                }

                return "";
            }
            // Unlike the other setters, this one does not call saveProjectSettings, so the new
            // login is not persisted by this setter.
            set {
                if (value != null) {

                    // A null value or an unchanged value leaves the setting as it is.
                    if (value != CurrentProjectSetting.UserLogin) {
                        CurrentProjectSetting.UserLogin = value;
                    }
                }
            }
        }

        /// <summary>
        /// ShowsScreensInTrayIcon Project Setting
        /// </summary>
        public static bool ShowScreensInTrayIcon {
            get {
                if (CurrentProjectSetting != null) {
                    return CurrentProjectSetting.ShowScreensInTrayIcon;
                }

                // The tray icon lists screens by default when no project setting is loaded.
                return true;
            }
            set {
                if (value != CurrentProjectSetting.ShowScreensInTrayIcon) {
                    CurrentProjectSetting.ShowScreensInTrayIcon = value;
                    saveProjectSettings();
                }
            }
        }

        /// <summary>
        /// ShowsLanguagesInTrayIcon Project Setting
        /// </summary>
        public static bool ShowLanguagesInTrayIcon {
            get {
                if (CurrentProjectSetting != null) {
                    return CurrentProjectSetting.ShowLanguagesInTrayIcon;
                }

                return true;
            }
            set {
                if (value != CurrentProjectSetting.ShowLanguagesInTrayIcon) {
                    CurrentProjectSetting.ShowLanguagesInTrayIcon = value;
                    saveProjectSettings();
                }
            }
        }

        /// <summary>
        /// IsFullScreen Project Setting
        /// </summary>
        public static bool IsFullScreen {
            get {
                if (CurrentProjectSetting != null) {
                    return CurrentProjectSetting.IsFullScreen;
                }

                // The application runs in full screen by default when no project setting is
                // loaded.
                return true;
            }
            set {

                if (value != CurrentProjectSetting.IsFullScreen) {
                    CurrentProjectSetting.IsFullScreen = value;
                    saveProjectSettings();
                }
            }
        }

        /// <summary>
        /// LogLevel Project Setting
        /// </summary>
        public static MessageSeverity LogLevel {
            get {
                if (CurrentProjectSetting != null) {
                    return CurrentProjectSetting.LogLevel;
                }

                // Info is the fallback log level when no project setting is loaded.
                return MessageSeverity.Info;
            }
            set {
                // Saves only when the level actually changes. This setter also needs a loaded
                // project setting.
                if (value != CurrentProjectSetting.LogLevel) {
                    CurrentProjectSetting.LogLevel = value;
                    saveProjectSettings();
                }
            }
        }


        #endregion Public Static Properties

    }
}
