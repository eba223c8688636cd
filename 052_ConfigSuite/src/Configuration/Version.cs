/*
 * Compares version strings of the running suite, a previously recorded ("old") version, and
 * project or file versions, after turning prerelease tags into plain four-part numbers.
 * treatBetaVersion maps "-beta", "-fr" and "-RC" strings onto numeric versions and cuts off any
 * other hyphen suffix, and the comparison methods then parse the result with System.Version.
 * CompareVersion reads the shared static PhiSuiteOldVersion, which GetPhiSuiteOldVersion pads to
 * four parts and strips of a "b", "v" or "t" prefix. UpgradeVersionProjectSettings uses that
 * comparison to decide whether to rewrite the project's web port and log the change.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace ConfigSuite.Configuration
{
    public class Version
    {
        public static readonly string PhiSuiteVersion = "4.1.5.0";
        public static string JalleTixVersion => PhiSuiteVersion;

        public static string PhiSuiteOldVersion = "";

        public static bool MigrationConfirmed = false;

        public static bool VersionError = false;

        public static bool MigratingProject = false;

        /// <summary>
        /// Negative when the old version is earlier than sAssemblyVersion, zero when equal,
        /// positive when later; an unparseable argument makes the System.Version constructor throw.
        /// </summary>
        public static int CompareVersion(string sAssemblyVersion)
        {
            if (string.IsNullOrEmpty(PhiSuiteOldVersion))
            {
                PhiSuiteOldVersion = "0.0.0.0";
            }
            System.Version assemblyVersion = new System.Version(sAssemblyVersion);
            return new System.Version(treatBetaVersion(GetPhiSuiteOldVersion())).CompareTo(assemblyVersion);
        }

        public static int CompareProjectVersion(string sProjectVersion)
        {
            if (string.IsNullOrEmpty(PhiSuiteVersion))
            {
                return -1;
            }
            System.Version projectVersion = new System.Version(sProjectVersion);
            return new System.Version(treatBetaVersion(PhiSuiteVersion)).CompareTo(projectVersion);
        }

        public static string GetPhiSuiteOldVersion()
        {
            while (PhiSuiteOldVersion.Split('.').Length < 4)
            {
                PhiSuiteOldVersion += ".0";
            }
            if (PhiSuiteOldVersion.StartsWith("b"))
            {
                return PhiSuiteOldVersion.Substring(1);
            }
            if (PhiSuiteOldVersion.StartsWith("v"))
            {
                return PhiSuiteOldVersion.Substring(1);
            }
            // Only a "t" prefix reaches the shifting below; any other string is returned as
            // padded.
            if (!PhiSuiteOldVersion.StartsWith("t"))
            {
                return PhiSuiteOldVersion;
            }
            System.Version testVersion = new System.Version(PhiSuiteOldVersion.Substring(1));
            // Revision is -1 when the parsed string has fewer than four components.
            int revision = (testVersion.Revision >= 0) ? testVersion.Revision : 0;
            if (testVersion.Major > 0)
            {
                return FormatVersion(testVersion.Major - 1, testVersion.Minor + 100, testVersion.Build, revision);
            }
            if (testVersion.Minor > 0)
            {
                return FormatVersion(testVersion.Major, testVersion.Minor - 1, testVersion.Minor + 100, revision);
            }
            if (testVersion.Build > 0)
            {
                return FormatVersion(testVersion.Major, testVersion.Minor, testVersion.Build - 1, testVersion.Revision + 100);
            }
            // With major, minor and build all zero the string is returned unchanged, "t" prefix
            // included.
            return PhiSuiteOldVersion;
        }

        private static string FormatVersion(int major, int minor, int build, int revision)
        {
            return major.ToString() + "." + minor.ToString() + "." + build.ToString() + "." + revision.ToString();
        }

        public bool CanImportFile(string fileVersion)
        {
            string currentVersion = treatBetaVersion(PhiSuiteVersion);
            fileVersion = treatBetaVersion(fileVersion);
            System.Version version = new System.Version(fileVersion);
            System.Version current = new System.Version(currentVersion);
            if (version.Major > current.Major)
            {
                return false;
            }
            return true;
        }

        public static string treatBetaVersion(string version)
        {
            if (version.Contains("-beta"))
            {
                if (version.StartsWith("4.0.1-beta"))
                {
                    version = string.Concat("4.0.0", version.Substring(version.LastIndexOf(".")));
                }
                else if (version.StartsWith("4.0.1.1-beta"))
                {
                    version = "4.0.1.0";
                }
                else if (version.StartsWith("4.0.1.2-beta"))
                {
                    version = "4.0.1.1";
                }
                else if (version.StartsWith("4.0.2-beta"))
                {
                    version = "4.0.1.4";
                }
                else if (version.StartsWith("4.0.2.3-beta"))
                {
                    version = "4.0.2.2";
                }
                else if (version.StartsWith("4.0.4.0-beta.4") || version.StartsWith("4.0.4.0-beta.5") || version.StartsWith("4.0.4.0-beta.6"))
                {
                    version = "4.0.4.0";
                }
                else if (version.StartsWith("4.0.4.0-beta."))
                {
                    int num;
                    if (!int.TryParse(version.Substring(version.LastIndexOf(".") + 1), out num))
                    {
                        num = 0;
                    }
                    string text = "4.0.2.";
                    int num2 = num + 100;
                    version = text + num2.ToString();
                }
                else if (version.StartsWith("4.0.4.0-beta"))
                {
                    version = "4.0.4.0";
                }
                else if (version.StartsWith("4.1.0.0-beta"))
                {
                    if (version == "4.1.0.0-beta.3")
                    {
                        version = "4.1.0.0";
                    }
                    else
                    {
                        version = "4.0.4.1";
                    }
                }
                else if (version.StartsWith("4.1.2.0-beta."))
                {
                    version = "4.1.1.100";
                }
                else if (version.StartsWith("4.1.3.0-beta"))
                {
                    if (version.Equals("4.1.3.0-beta.0"))
                    {
                        version = "4.1.2.50";
                    }
                    else
                    {
                        version = "4.1.3.0";
                    }
                }
                else if (version.StartsWith("4.1.4.0-beta"))
                {
                    if (version.Equals("4.1.4.0-beta.0"))
                    {
                        version = "4.1.3.0";
                    }
                }
                else if (version.StartsWith("4.1.4.1-beta"))
                {
                    if (version.Equals("4.1.4.1-beta.0"))
                    {
                        version = "4.1.4.0";
                    }
                }
            }
            else if (version.Contains("-fr"))
            {
                if (version.StartsWith("4.0.2.5-fr"))
                {
                    version = "4.0.2.5";
                }
            }
            else if (version.Contains("4.0.4.0-RC"))
            {
                version = "4.0.4.0";
            }

            if (version.Contains("-"))
            {
                version = version.Substring(0, version.IndexOf("-"));
            }
            return version;
        }

        public static bool CheckVersionProjectSettings()
        {
            // True when the recorded old version predates the executing assembly's file version.
            return CompareVersion(FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion) < 0;
        }

        public static void  UpgradeVersionProjectSettings(List<string> logs)
        {
            if (CompareVersion("4.0.2.100") < 0 && ProjectSettingsHandler.CurrentProjectSetting != null && ProjectSettingsHandler.WebPort == 80)
            {
                ProjectSettingsHandler.WebPort = ValroVoPorts.WebPort;
                string item = string.Format(StringTable.Migrate_WebPort, ValroVoPorts.WebPort);
                logs.Add(item);
            }
        }

        /// <summary>
        /// True only when the project version is strictly newer than the suite; empty input or any
        /// parse exception gives false.
        /// </summary>
        public static bool Checklargerversion(string projectVersion)
        {
            try
            {
                if (string.IsNullOrEmpty(projectVersion))
                {
                    return false;
                }
                projectVersion = treatBetaVersion(projectVersion);
                string currentVersion = treatBetaVersion(PhiSuiteVersion);
                System.Version version = new System.Version(projectVersion);
                System.Version current = new System.Version(currentVersion);
                if (version.CompareTo(current) <= 0)
                {
                    return false;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
