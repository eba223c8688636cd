/*
 * Exposes project-wide options as static properties that read from and write to the shared
 * CurrentProjectSetting object. Most getters fall back to a fixed default while
 * CurrentProjectSetting is null. A few also substitute that default when the stored value itself
 * is null. Each setter first compares the incoming value with the stored one and returns early
 * when they match, so saveProjectSettings runs only after a real change. Most options are read
 * through a no-argument call on the setting object and written through the one-argument form of
 * the same call; the rest use plain properties on that object.
 */
using System.Globalization;
using System.Net.Sockets;
using System.Security.Cryptography;

namespace ConfigSuite.ProjectSettings
{
    #region ProjectSettingsHandler

    public abstract partial class ProjectSettingsHandler
    {
        #region static members

        public static int Decimals
        {
            get
            {
                // The number of decimals reads as 2 until a project setting is loaded.
                if (CurrentProjectSetting == null) return 2;
                else return CurrentProjectSetting.Decimals();
            }
            set
            {
                if (value == CurrentProjectSetting.Decimals()) return;
                CurrentProjectSetting.Decimals(value);
                saveProjectSettings();
            }
        }

        public static bool UseNumericDll
        {
            get
            {
                return false;
            }
            set
            {
                if (value == CurrentProjectSetting.UseNumericDll()) return;
                CurrentProjectSetting.UseNumericDll(value);
                saveProjectSettings();
            }
        }

        public static string SecurityOff
        {
            get
            {
                // The security-off value reads as an empty string when no project setting exists.
                if (CurrentProjectSetting == null) return "";
                else return CurrentProjectSetting.SecurityOff();
            }
            set
            {
                if (value == CurrentProjectSetting.SecurityOff()) return;
                CurrentProjectSetting.SecurityOff(value);
                saveProjectSettings();
            }
        }

        public static string ExportSeparator
        {
            get
            {
                if (CurrentProjectSetting == null) return "";
                // A null or empty stored separator is replaced on first read with the current
                // culture's list separator, so this getter can write and save. For example, under
                // a culture whose list separator is ';', the stored value becomes ';' and later
                // reads return it without saving again.
                if (string.IsNullOrEmpty(CurrentProjectSetting.ExportSeparator()))
                {
                    CurrentProjectSetting.ExportSeparator(CultureInfo.CurrentCulture.TextInfo.ListSeparator);
                    saveProjectSettings(); // save settings delayed on closing parent application
                }
                return CurrentProjectSetting.ExportSeparator();
            }
            set
            {
                if (value == CurrentProjectSetting.ExportSeparator()) return;
                // The equality test runs first, so this check only matters when the stored
                // separator is not null; either way, null is never written.
                if (value == null) return;
                CurrentProjectSetting.ExportSeparator(value);
                saveProjectSettings(); // save settings delayed on closing parent application
            }
        }

        public static int? Port
        {
            get
            {
                // The default 80 applies only when no project setting is loaded; otherwise the
                // stored port is returned as-is, so the result can be null.
                if (CurrentProjectSetting == null) return 80;
                return CurrentProjectSetting.Port();
            }
            set
            {
                // Lifted nullable equality is used here, so assigning null while null is stored
                // returns early without saving.
                if (value == CurrentProjectSetting.Port()) return;
                CurrentProjectSetting.Port(value);
                saveProjectSettings(); // save settings delayed on closing parent application
            }
        }

        public static int RefreshRate
        {
            get
            {
                // A missing stored rate also reads as 100 through the null-coalescing fallback.
                if (CurrentProjectSetting == null) return 100;
                else return CurrentProjectSetting.RefreshRate() ?? 100;
            }
            set
            {
                // With no project setting loaded, the assignment is dropped and nothing is saved;
                // RefreshRateWeb, TimeoutWebViewer, RedundancyPort and DefaultMainServer guard
                // their setters the same way.
                if (CurrentProjectSetting == null) return;
                // The incoming int is compared with the stored nullable value. While nothing is
                // stored the comparison is false, so assigning 100 still writes and saves even
                // though the getter already reported 100.
                if (value == CurrentProjectSetting.RefreshRate()) return;
                CurrentProjectSetting.RefreshRate(value);
                saveProjectSettings(); // save settings delayed on closing parent application
            }

        }

        public static int RefreshRateWeb
        {
            get
            {
                // This follows the same pattern as RefreshRate with a default of 500, used when
                // either the project setting or its stored web rate is missing.
                if (CurrentProjectSetting == null) return 500;
                return CurrentProjectSetting.RefreshRateWeb() ?? 500;
            }
            set
            {
                if (CurrentProjectSetting == null) return;
                if (value == CurrentProjectSetting.RefreshRateWeb()) return;
                CurrentProjectSetting.RefreshRateWeb(value);
                saveProjectSettings(); // save settings delayed on closing parent application
            }
        }

        /// <summary>
        /// Aktuelle Einstellung für die Wartezeit.
        /// </summary>
        public static int TimeoutWebViewer
        {
            get
            {
                // Falls back to 60 both when no setting is loaded and when the stored timeout is
                // null.
                if (CurrentProjectSetting == null) return 60;
                else
                    return CurrentProjectSetting.TimeoutWebViewer() ?? 60;
            }
            set
            {
                if (CurrentProjectSetting == null) return;
                if (value == CurrentProjectSetting.TimeoutWebViewer()) return;
                CurrentProjectSetting.TimeoutWebViewer(value);
                saveProjectSettings(); // save settings delayed on closing parent application
            }
        }

        // the server

        public static int? ServiceType
        {
            get
            {
                // With no project setting the service type reads as 0; otherwise the stored value,
                // which may be null, is returned.
                if (CurrentProjectSetting == null) return 0;
                else return CurrentProjectSetting.ServiceType();
            }
            set
            {
                if (value == CurrentProjectSetting.ServiceType()) return;
                CurrentProjectSetting.ServiceType(value);
                saveProjectSettings(); // save settings delayed on closing parent application
            }
        }

        public static bool? IsLocalTagServer
        {
            get
            {
                // A project without settings is treated as using a local tag server.
                if (CurrentProjectSetting == null) return true;
                else return CurrentProjectSetting.IsLocalTagServer;
            }
            set
            {
                if (value == CurrentProjectSetting.IsLocalTagServer) return;
                CurrentProjectSetting.IsLocalTagServer = value;
                saveProjectSettings(); // save settings delayed on closing parent application
            }
        }

        /// <summary>
        /// Aktuelle Einstellung für den Redundanzbetrieb.
        /// </summary>
        public static bool IsAppRedundant
        {
            get
            {
                // Redundancy is reported as off until a project setting exists.
                if (CurrentProjectSetting == null) return false;
                return CurrentProjectSetting.IsAppRedundant;
            }
            set
            {
                if (value == CurrentProjectSetting.IsAppRedundant) return;
                CurrentProjectSetting.IsAppRedundant = value;
                saveProjectSettings(); // save settings delayed on closing parent application
            }
        }

        /// <summary>
        /// Aktuelle Einstellung für falsche IP’s in der Redundanzconfiguration.
        /// </summary>
        public static bool RedundancyWrongIps
        {
            get
            {
                if (CurrentProjectSetting == null) return false;
                // Wrong redundancy IPs are reported as absent when no project setting is loaded.
                return CurrentProjectSetting.RedundancyWrongIps;
            }
            set
            {
                if (CurrentProjectSetting.RedundancyWrongIps == value) return;
                CurrentProjectSetting.RedundancyWrongIps = value;
                saveProjectSettings();
            }
        }

        /// <summary>
        /// Aktuelle Einstellung der ersten IP-Adresse ip.des wm - servers(im Redundanzbetrieb).
        /// </summary>
        public static string Server1
        {
            get
            {
                // Both server addresses read as empty strings while no project setting is loaded;
                // otherwise the stored string is returned unchanged.
                if (CurrentProjectSetting == null) return "";
                return CurrentProjectSetting.Server1;
            }
            set
            {
                if (value == CurrentProjectSetting.Server1) return;
                CurrentProjectSetting.Server1 = value;
                saveProjectSettings();
            }
        }

        /// <summary>
        /// Aktuelle Einstellung der zweite IP-Adresse ip.des wm - servers(im Redundanzbetrieb).
        /// </summary>
        public static string Server2
        {
            get
            {
                if (CurrentProjectSetting == null) return "";
                return CurrentProjectSetting.Server2;
            }
            set
            {
                if (value == CurrentProjectSetting.Server2) return;
                CurrentProjectSetting.Server2 = value;
                saveProjectSettings();
            }
        }

        /// <summary>
        /// Aktuelle Einstellung des Kommunikations - ports(im Redundanzbetrieb).
        /// </summary>
        public static int RedundancyPort
        {
            get
            {
                // The redundancy communication port defaults to 90, independent of the Port
                // default of 80.
                if (CurrentProjectSetting == null) return 90;
                else return CurrentProjectSetting.RedundancyPort();
            }
            set
            {
                if (CurrentProjectSetting == null) return;
                if (value == CurrentProjectSetting.RedundancyPort()) return;
                CurrentProjectSetting.RedundancyPort(value);
                saveProjectSettings(); // save settings delayed on closing parent application
            }
        }

        /// <summary>
        /// Aktuelle Einstellung für den Hauptserver.
        /// </summary>
        public static string DefaultMainServer
        {
            get
            {
                // The main server name reads as an empty string until a project setting is loaded.
                if (CurrentProjectSetting == null) return "";
                else return CurrentProjectSetting.DefaultMainServer;
            }
            set
            {
                if (CurrentProjectSetting == null) return;
                if (CurrentProjectSetting.DefaultMainServer == value) return;
                CurrentProjectSetting.DefaultMainServer = value;
                saveProjectSettings();
            }
        }

        #endregion
    }
    #endregion
}
