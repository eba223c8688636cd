/*
 * Supplies the redundancy port, projects path and logger path, reading them from a
 * RedundancyConfig.json file in the executing assembly's folder. The static constructor reads the
 * file before any member is first used, and creating an instance or calling ReadConfigFile reads
 * it again. Each read overwrites only the keys the file contains. If the folder, the file or valid
 * JSON is missing, the current values stay as they are.
 */
using System;
using System.IO;
using System.Reflection;
using Kernel.Helpers;
using Newtonsoft.Json.Linq;

namespace SharedRunTimeLibrary.Helpers
{
    public class RedundancyConfigHelper
    {
        #region Fields

        /// <summary>
        /// Stays 9002 when there is no file or no Port key.
        /// </summary>
        private static int _port = 9002;
        private static string _redundancyLoggerPath = "";
        private static string _redundancyProjectsPath = "";

        #endregion

        #region Properties

        public static int Port
        {
            get
            {
                return _port;
            }
        }

        public static string RedundancyLoggerPath
        {
            get
            {
                // An empty value from the file, such as "", also falls back to RedundancyHelper.
                if (string.IsNullOrEmpty(_redundancyLoggerPath))
                    return RedundancyHelper.RedundancyLoggerPath;
                return _redundancyLoggerPath;
            }
        }

        public static string RedundancyProjectsPath
        {
            get
            {
                if (string.IsNullOrEmpty(_redundancyProjectsPath))
                    return RedundancyHelper.RedundancyProjectsPath;
                return _redundancyProjectsPath;
            }
        }
        #endregion

        #region Ctor

        static RedundancyConfigHelper()
        {
            ReadConfigFile();
        }

        public RedundancyConfigHelper()
        {
            ReadConfigFile();
        }

        public static void ReadConfigFile()
        {
            var assembly = Assembly.GetExecutingAssembly();
            if (assembly == null)
                return;
            var dirPath = Path.GetDirectoryName(assembly.Location);
            if (string.IsNullOrEmpty(dirPath))
                return;
            var configFile = Path.Combine(dirPath, "RedundancyConfig.json");
            if (!File.Exists(configFile))
                return;
            // Any read or parse error is swallowed, and fields already assigned in this pass keep
            // their new values.
            try
            {

                JObject joConfig = JObject.Parse(File.ReadAllText(configFile));
                if (joConfig == null)
                    return;

                JToken jPort;
                // Key lookup ignores case, so "port" also matches.
                jPort = joConfig.GetValue("Port", StringComparison.CurrentCultureIgnoreCase);
                // A Port value that cannot be parsed is reset to 9002, since TryParse writes 0 on
                // failure; for example "abc" gives 9002 and 9100 gives 9100.
                if (jPort != null && !int.TryParse(jPort.ToString(), out _port))
                    _port = 9002;

                jPort = joConfig.GetValue("RedundancyProjectsPath", StringComparison.CurrentCultureIgnoreCase);
                if (jPort != null)
                    _redundancyProjectsPath = jPort.ToString();

                jPort = joConfig.GetValue("RedundancyLoggerPath", StringComparison.CurrentCultureIgnoreCase);
                if (jPort != null)
                    _redundancyLoggerPath = jPort.ToString();
            }
            catch
            {
                //ignore exception.
            }
        }

        #endregion
    }
}
