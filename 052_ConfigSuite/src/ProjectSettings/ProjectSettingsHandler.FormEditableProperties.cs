using System.Collections.Generic;

namespace ConfigSuite.ProjectSettings
{
    /// <summary>
    /// Contains an abstract class for project settings
    /// </summary>
    public abstract partial class ProjectSettingsHandler
    {
        #region Form Editable Properties

        /// <summary>Gets or sets the background image.
        /// </summary>
        /// <value>The background image.</value>
        public static string Background
        {
            get
            {
                // The empty string is returned only when no project is open. An open project may
                // still hold null here.
                return CurrentProjectSetting != null ? CurrentProjectSetting.Background : "";
            }
            set
            {
                // This setter reads CurrentProjectSetting without a null check, so it needs an
                // open project, unlike the getter. The same holds for every setter in this class.
                if(value == CurrentProjectSetting.Background)
                    return;

                CurrentProjectSetting.Background = value;
                // The save runs only after the field is assigned, so the written settings contain
                // the new value.
                saveProjectSettings();
            }
        }

        /// <summary>Gets or sets the height of the resolution.
        /// </summary>
        /// <value>The height of the resolution.</value>
        public static double ResolutionHeight
        {
            get
            {
                // These fallbacks, 1024 by 768 with the width below, apply only while no project
                // is open. They are never written into a project.
                return CurrentProjectSetting != null ? CurrentProjectSetting.ResolutionHeight : 768;
            }
            set
            {
                // Exact double equality is used: 768 and 768.0000001 count as different and cause
                // a save.
                if(value == CurrentProjectSetting.ResolutionHeight)
                    return;

                CurrentProjectSetting.ResolutionHeight = value;
                saveProjectSettings();
            }
        }

        /// <summary>Gets or sets the width of the resolution.
        /// </summary>
        /// <value>The width of the resolution.</value>
        public static double ResolutionWidth
        {
            get
            {
                return CurrentProjectSetting != null ? CurrentProjectSetting.ResolutionWidth : 1024;
            }
            set
            {
                if(value == CurrentProjectSetting.ResolutionWidth)
                    return;

                CurrentProjectSetting.ResolutionWidth = value;
                saveProjectSettings();
            }
        }

        /// <summary>Gets or sets the type of save.
        /// </summary>
        /// <value>The type of save.</value>
        public static int SaveType
        {
            get
            {
                // 0 is the fallback save type used when no project is open.
                return CurrentProjectSetting != null ? CurrentProjectSetting.SaveType : 0;
            }
            set
            {
                if(value == CurrentProjectSetting.SaveType)
                    return;

                CurrentProjectSetting.SaveType = value;
                saveProjectSettings();
            }
        }

        /// <summary>Gets or sets the database connection.
        /// </summary>
        /// <value>The database connection.</value>
        public static string DatabaseConnection
        {
            get
            {
                // Unlike the other string settings, this one falls back to null rather than ""
                // when no project is open.
                return CurrentProjectSetting != null ? CurrentProjectSetting.DatabaseConnection : null;
            }
            set
            {
                // String != compares by value. Null and "" count as different, so replacing one
                // with the other writes the settings again.
                if(value != CurrentProjectSetting.DatabaseConnection)
                {
                    CurrentProjectSetting.DatabaseConnection = value;
                    saveProjectSettings();
                }
            }
        }

        /// <summary>Gets or sets a value indicating whether [show grid].
        /// </summary>
        /// <value><c>true</c> if [show grid]; otherwise, <c>false</c>.</value>
        public static bool ShowGrid
        {
            get
            {
                // The grid is reported as shown when no project is open.
                return CurrentProjectSetting != null ? CurrentProjectSetting.ShowGrid : true;
            }
            set
            {
                if(value != CurrentProjectSetting.ShowGrid)
                {
                    CurrentProjectSetting.ShowGrid = value;
                    saveProjectSettings();
                }
            }
        }

        /// <summary>Gets or sets the days to keep events.
        /// </summary>
        /// <value>The days to keep events.</value>
        public static int? DaysToKeepEvents
        {
            get
            {
                // With no project open this returns 0, not null, so callers cannot tell "no
                // project" apart from a stored value of 0.
                return CurrentProjectSetting != null ? CurrentProjectSetting.DaysToKeepEvents : 0;
            }
            set
            {
                int? oldValue = CurrentProjectSetting.DaysToKeepEvents;
                // Lifted nullable comparison: null and 0 count as different, so changing between
                // them still saves.
                if(value != oldValue)
                {
                    CurrentProjectSetting.DaysToKeepEvents = value;
                    saveProjectSettings();
                }
            }
        }

        /// <summary>Gets or sets a value indicating whether to Never [Delete Events History].
        /// </summary>
        /// <value><c>true</c> if Never [Delete Events History]; otherwise, <c>false</c>.</value>
        public static bool NeverDeleteEventsHistory
        {
            get
            {
                // When no project is open this reads false, so callers see event history as
                // deletable.
                return CurrentProjectSetting != null ? CurrentProjectSetting.NeverDeleteEventsHistory : false;
            }
            set
            {
                if(value != CurrentProjectSetting.NeverDeleteEventsHistory)
                {
                    CurrentProjectSetting.NeverDeleteEventsHistory = value;
                    saveProjectSettings();
                }
            }
        }

        /// <summary>Gets or sets the imported net controls.
        /// </summary>
        /// <value>The imported net controls.</value>
        public static List<string> ImportedNetControls
        {
            // With a project open this returns the stored list itself, so edits made through it
            // change the settings without saving them. Without a project it returns a new empty
            // list each time, and edits to that list are lost.
            get { return CurrentProjectSetting != null ? CurrentProjectSetting.ImportedNetControls : new List<string>(); }
            set
            {
                // The comparison is by reference, so a list changed in place and assigned back as
                // the same instance is not saved. Only assigning a different list instance
                // triggers a save.
                if(value != CurrentProjectSetting.ImportedNetControls)
                {
                    CurrentProjectSetting.ImportedNetControls = value;
                    saveProjectSettings();
                }
            }
        }

        /// <summary>Gets or sets the event fall through objects.
        /// </summary>
        /// <value>The event fall through objects.</value>
        public static bool EventFallThroughObjects
        {
            get
            {
                // This defaults to true when no project is open, like ShowGrid.
                return CurrentProjectSetting != null ? CurrentProjectSetting.EventFallThroughObjects : true;
            }
            set
            {
                if(value != CurrentProjectSetting.EventFallThroughObjects)
                {
                    CurrentProjectSetting.EventFallThroughObjects = value;
                    saveProjectSettings();
                }
            }
        }

        /// <summary>Gets or sets type of HTML save.
        /// </summary>
        /// <value>The type of HTML save.</value>
        public static bool SaveHTMLWithDocument
        {
            get
            {
                return CurrentProjectSetting != null ? CurrentProjectSetting.SaveHTMLWithDocument : false;
            }
            set
            {
                if(value != CurrentProjectSetting.SaveHTMLWithDocument)
                {
                    CurrentProjectSetting.SaveHTMLWithDocument = value;
                    saveProjectSettings();
                }
            }
        }

        /// <summary>Kiosk mode flag</summary>
        public static bool KioskMode
        {
            get
            {
                return CurrentProjectSetting != null ? CurrentProjectSetting.KioskMode : false;
            }
            set
            {
                if(value != CurrentProjectSetting.KioskMode)
                {
                    CurrentProjectSetting.KioskMode = value;
                    saveProjectSettings();
                }
            }
        }

        /// <summary>Gets or sets the kiosk language.
        /// </summary>
        /// <value>The kiosk language.</value>
        public static string KioskLanguage
        {
            get
            {
                // The empty string stands for no language when no project is open.
                return CurrentProjectSetting != null ? CurrentProjectSetting.KioskLanguage : "";
            }
            set
            {
                if(value != CurrentProjectSetting.KioskLanguage)
                {
                    CurrentProjectSetting.KioskLanguage = value;
                    saveProjectSettings();
                }
            }
        }

        /// <summary>Gets or sets the suite version.
        /// </summary>
        /// <value>The suite version.</value>
        public static string PHISuiteVersion => JalleTixVersion;

        public static string JalleTixVersion
        {
            get
            {
                return CurrentProjectSetting != null ? CurrentProjectSetting.JalleTixVersion : "";
            }
            set
            {
                if(value != CurrentProjectSetting.JalleTixVersion)
                {
                    CurrentProjectSetting.JalleTixVersion = value;
                    saveProjectSettings();
                }
            }
        }

        /// <summary>
        /// Gets or sets the redundancy filepath.
        /// </summary>
        /// <value>
        /// The redundancy filepath.
        /// </value>
        public static string RedundancyProjectPath
        {
            get
            {
                return CurrentProjectSetting != null ? CurrentProjectSetting.RedundancyProjectPath : "";
            }
            set
            {
                if(value != CurrentProjectSetting.RedundancyProjectPath)
                {
                    CurrentProjectSetting.RedundancyProjectPath = value;
                    saveProjectSettings();
                }
            }
        }

        /// <summary>
        /// Gets or sets the redundancy logger filepath.
        /// </summary>
        /// <value>
        /// The redundancy logger filepath.
        /// </value>
        public static string RedundancyLoggerPath
        {
            get
            {
                return CurrentProjectSetting != null ? CurrentProjectSetting.RedundancyLoggerPath : "";
            }
            set
            {
                // The early return skips the save when nothing changed, so assigning the same path
                // again does not write the settings.
                if(value == CurrentProjectSetting.RedundancyLoggerPath)
                    return;

                CurrentProjectSetting.RedundancyLoggerPath = value;
                saveProjectSettings();
            }
        }

        /// <summary>Gets or sets the script references.
        /// </summary>
        /// <value>The script references.</value>
        public static Dictionary<string, string> ScriptReferences
        {
            get
            {
                // With no project open, a new empty dictionary is returned on every call, and
                // anything added to it is dropped.
                return CurrentProjectSetting != null ? CurrentProjectSetting.ScriptReferences : new Dictionary<string, string>();
            }
            set
            {
                // The comparison is by reference, as with ImportedNetControls: assigning back the
                // same dictionary after editing its entries does not save.
                if(value != CurrentProjectSetting.ScriptReferences)
                {
                    CurrentProjectSetting.ScriptReferences = value;
                    saveProjectSettings();
                }
            }
        }
        /// <summary>Gets or sets a value indicating whether this instance is HTTPS.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is HTTPS; otherwise, <c>false</c>.
        /// </value>
        public static bool IsHttps
        {
            get
            {
                return CurrentProjectSetting != null ? CurrentProjectSetting.IsHttps : false;
            }
            set
            {
                // Setting the same flag again returns before saving, so repeated assignments cost
                // no write.
                if(value == CurrentProjectSetting.IsHttps)
                    return;

                CurrentProjectSetting.IsHttps = value;
                saveProjectSettings();
            }
        }

        #endregion
    }
}
