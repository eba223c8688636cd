/*
 * Keeps the redundancy settings and status of this server in one place and logs changes to them.
 * Folder paths, partner addresses and the port are read from and written to the appSettings of the
 * Kernel.dll configuration file, and each read opens that file again. The live status, the
 * partner's status and the project-exchange flags are only held in static fields for the whole
 * process. SetRemoteIPBasedOnRedundancy asks the helper service for the redundancy info and picks
 * which partner address to use. SetRedundancyServerStatusAndLog records each status change in the
 * runtime log and in a text file before it stores the new status.
 */
namespace Kernel.Helpers
{
    using ConfigSuite;
    using ConfigSuite.Internationalization;
    using ConfigSuite.ProjectSettings;
    using ConfigSuite.RuntimeConfiguration;
    using Kernel;
    using Kernel.Clients;
    using Kernel.Messages;
    using Kernel.ProjectInfo;
    using System;
    using System.Configuration;
    using System.IO;
    using System.Management;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

    /// <summary>
    /// Every member is static, so the class is used without an instance.
    /// </summary>
    public abstract class RedundancyHelper
    {
        private static bool loadedRedundancyServer;
        private static MasterInfo masterInfo;
        /// <summary>
        /// The three file flags start as true, so there is work to process until a caller clears
        /// them.
        /// </summary>
        private static bool HasHFFile = true;
        private static bool HasALRFile = true;
        private static bool HasEVFile = true;
        /// <summary>
        /// This field is public, as is redundancyStatus below, so code can change it without going
        /// through ServerStatus or RedundancyStatus.
        /// </summary>
        public static StatusOfServer serverStatus = StatusOfServer.NotAvailable;
        public static StatusOfRedundancy redundancyStatus = StatusOfRedundancy.Stopped;
        private static StatusOfServer otherServerStatus;
        private static bool requestRedundancyProject;
        private static bool needToSendRedundancyProject;
        private static readonly object writeLocker = new object();

        /// <summary>
        /// Starts the redundancy server again: hands it the folders and lets it load the last
        /// project it received.
        /// </summary>
        public static void Run(Kernel.AppClient.MasterListenerClientHelper client)
        {
            // Both values come from the getters, so they are either the configured folders or the
            // defaults under the install path.
            client.SetProjectsPath(RedundancyProjectsPath);
            client.SetLoggerPath(RedundancyLoggerPath);
            client.LoadProject();
        }

        public static string RedundancyLoggerPath
        {
            get
            {
                // A configured folder that no longer exists is ignored. With the setting empty or
                // pointing at a missing folder, the result is InstallPath combined with
                // "RedundancyLogger".
                string redundancyLoggerPath = ReadSetting("RedundancyLoggerPath");
                if (!string.IsNullOrEmpty(redundancyLoggerPath) && Directory.Exists(redundancyLoggerPath))
                {
                    return redundancyLoggerPath;
                }
                return Path.Combine(Paths.InstallPath, "RedundancyLogger");
            }
            set
            {
                WriteSetting("RedundancyLoggerPath", value);
            }
        }

        public static string RedundancyIP1
        {
            get
            {
                // Returns "" when the key is absent, because ReadSetting starts from an empty
                // string.
                return ReadSetting("RedundancyIP1");
            }
            set
            {
                WriteSetting("RedundancyIP1", value);
            }
        }

        public static string RedundancyIP2
        {
            get
            {
                return ReadSetting("RedundancyIP2");
            }
            set
            {
                WriteSetting("RedundancyIP2", value);
            }
        }

        public static string RedundancyPort
        {
            get
            {
                string redundancyPort = ReadSetting("RedundancyPort");
                // An empty or missing setting falls back to the gRPC server port, so the getter
                // never returns "".
                if (string.IsNullOrEmpty(redundancyPort))
                {
                    return ConfigSuite.Configuration.ValroVoPorts.GrpcServerPort.ToString();
                }
                return redundancyPort;
            }
            set
            {
                WriteSetting("RedundancyPort", value);
            }
        }

        public static bool HasHFFileToProcess
        {
            get
            {
                return HasHFFile;
            }
            set
            {
                HasHFFile = value;
            }
        }

        public static bool HasALRFileToProcess
        {
            get
            {
                return HasALRFile;
            }
            set
            {
                HasALRFile = value;
            }
        }

        public static bool HasEVFileToProcess
        {
            get
            {
                return HasEVFile;
            }
            set
            {
                HasEVFile = value;
            }
        }

        public static string RedundancyProjectsPath
        {
            get
            {
                string redundancyProjectsPath = ReadSetting("RedundancyProjectsPath");
                if (!string.IsNullOrEmpty(redundancyProjectsPath) && Directory.Exists(redundancyProjectsPath))
                {
                    return redundancyProjectsPath;
                }
                // Same fallback as RedundancyLoggerPath, with "RedundancyProjects" as the default
                // folder name.
                return Path.Combine(Paths.InstallPath, "RedundancyProjects");
            }
            set
            {
                WriteSetting("RedundancyProjectsPath", value);
            }
        }

        public static string RedundancyLastProject
        {
            get
            {
                return ReadSetting("RedundancyLastProject");
            }
            set
            {
                WriteSetting("RedundancyLastProject", value);
            }
        }

        public static bool IsRedundancyServer
        {
            get
            {
                return loadedRedundancyServer;
            }
            set
            {
                loadedRedundancyServer = value;
            }
        }

        public static MasterInfo MasterInfo
        {
            get
            {
                return masterInfo;
            }
            set
            {
                masterInfo = value;
            }
        }

        public static StatusOfServer OtherServerStatus
        {
            get
            {
                return otherServerStatus;
            }
            set
            {
                otherServerStatus = value;
            }
        }

        public static bool RequestRedundancyProject
        {
            get
            {
                return requestRedundancyProject;
            }
            set
            {
                requestRedundancyProject = value;
            }
        }

        public static bool NeedToSendRedundancyProject
        {
            get
            {
                return needToSendRedundancyProject;
            }
            set
            {
                needToSendRedundancyProject = value;
            }
        }

        public static StatusOfServer ServerStatus
        {
            get
            {
                return serverStatus;
            }
            set
            {
                // The check only skips assigning a value that is already there. No other work
                // depends on it.
                if (serverStatus != value)
                {
                    serverStatus = value;
                }
            }
        }

        public static StatusOfRedundancy RedundancyStatus
        {
            get
            {
                return redundancyStatus;
            }
            set
            {
                if (redundancyStatus != value)
                {
                    redundancyStatus = value;
                }
            }
        }

        /// <summary>
        /// Loads Kernel.dll from the install path and opens its exe configuration, the .config file
        /// next to it. An absent key gives "". Exceptions from loading or opening are not caught
        /// here, unlike in WriteSetting.
        /// </summary>
        private static string ReadSetting(string key)
        {
            string value = "";
            Assembly assembly = Assembly.LoadFrom(Paths.AppendInstallPath("Kernel.dll"));
            if (assembly != null)
            {
                string location = assembly.Location;
                if (File.Exists(location))
                {
                    System.Configuration.Configuration configuration = ConfigurationManager.OpenExeConfiguration(location);
                    if (configuration.AppSettings.Settings[key] != null)
                    {
                        value = configuration.AppSettings.Settings[key].Value;
                    }
                }
            }
            return value;
        }

        public static string GetRedundancyInfo()
        {
            // The service client is closed after every call, so each call opens a new exchange.
            string redundancyInfo = HelpersServiceClients.GetRedundancyInfo();
            HelpersServiceClients.Close();
            return redundancyInfo;
        }

        private static bool IsRedundancyEnabled(string[] parts)
        {
            // Split always returns at least one element, so parts[0] exists even for input without
            // commas.
            return parts[0].Equals("true", StringComparison.CurrentCultureIgnoreCase);
        }

        public static (string, string) SetRemoteIPBasedOnRedundancy()
        {
            string remoteIP = Program.RemoteIP;
            string alternateIP = Program.RemoteIP;
            string redundancyInfo = GetRedundancyInfo();
            if (!string.IsNullOrEmpty(redundancyInfo))
            {
                // The info is comma separated: enabled flag, first address, second address,
                // status, and a fifth field. The code reads fields 1 to 4 directly, so it expects
                // at least five fields once the checks pass.
                string[] strArray = redundancyInfo.Split(new char[] { ',' });
                if (IsRedundancyEnabled(strArray) && HasRedundancyAddress(strArray))
                {
                    string firstAddress = strArray[1];
                    string secondAddress = strArray[2];
                    string status = strArray[3];
                    string fifthField = strArray[4];
                    // Example: "true,A,B,Running,x" gives remote A and alternate B. Any other
                    // status, such as "true,A,B,Stopped,x", swaps them to remote B and alternate
                    // A.
                    remoteIP = status.Equals("Running", StringComparison.CurrentCultureIgnoreCase) ? firstAddress : secondAddress;
                    alternateIP = !status.Equals("Running", StringComparison.CurrentCultureIgnoreCase) ? firstAddress : secondAddress;
                    // Program.RemoteIP is only updated in this branch. Otherwise both returned
                    // values stay at its current value.
                    Program.RemoteIP = remoteIP;
                }
            }
            return new ValueTuple<string, string>(remoteIP, alternateIP);
        }

        private static bool HasRedundancyAddress(string[] parts)
        {
            bool result = false;
            // True if field 1 or field 2 exists and is not empty. The Length check stops short
            // arrays from being indexed past their end.
            for (int i = 1; i < 3; i++)
            {
                if (parts.Length > i && !string.IsNullOrEmpty(parts[i]))
                {
                    result = true;
                }
            }
            return result;
        }

        private static void WriteSetting(string key, string value)
        {
            try
            {
                Assembly assembly = Assembly.LoadFrom(Paths.AppendInstallPath("Kernel.dll"));
                if (assembly != null)
                {
                    string location = assembly.Location;
                    if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                    {
                        // On Linux, write permission on the .config file is granted to all users
                        // first, so the save below can write it.
                        LinuxHelper.GrantAllUsersWriteFilePermission(location + ".config");
                    }
                    System.Configuration.Configuration configuration = ConfigurationManager.OpenExeConfiguration(location);
                    if (configuration.AppSettings.Settings[key] == null)
                    {
                        // A missing key is added with an empty value first, so the assignment
                        // below always finds an entry.
                        configuration.AppSettings.Settings.Add(key, "");
                    }
                    configuration.AppSettings.Settings[key].Value = value;
                    // Modified mode writes only the changed settings. RefreshSection makes later
                    // ConfigurationManager.AppSettings reads in this process see the new value.
                    configuration.Save(ConfigurationSaveMode.Modified);
                    ConfigurationManager.RefreshSection("appSettings");
                }
            }
            catch (Exception exception)
            {
                // Failures are logged and not rethrown, so a setter that fails leaves the old
                // value without telling the caller.
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.RedundancyLORVOTIX, exception);
            }
        }

        /// <summary>
        /// Compares against the enum names, such as "StandBy". Any other string, including one that
        /// differs only in case, gives null.
        /// </summary>
        public static string Localize(string status)
        {
            if (status == StatusOfRedundancy.Stopped.ToString())
            {
                return StringTable.RedundancyServer_StoppedStatus;
            }
            if (status == StatusOfRedundancy.Waiting.ToString())
            {
                return StringTable.RedundancyServer_WaitingStatus;
            }
            if (status == StatusOfRedundancy.StandBy.ToString())
            {
                return StringTable.RedundancyServer_StandByStatus;
            }
            if (status == StatusOfRedundancy.Active.ToString())
            {
                return StringTable.RedundancyServer_ActiveStatus;
            }
            return null;
        }

        public static string Localize(StatusOfServer status)
        {
            switch (status)
            {
                case StatusOfServer.Waiting:
                    return StringTable.RedundancyServer_WaitingStatus;

                case StatusOfServer.Switching:
                case StatusOfServer.Starting:
                case StatusOfServer.VersionConflit:
                // Switching, Starting, VersionConflit, NotConfigured, Canceled and any value
                // outside the enum all give the version-conflict text.
                default:
                    return StringTable.RedundancyServer_VersionConflit;

                case StatusOfServer.StandBy:
                    return StringTable.RedundancyServer_StandByStatus;

                case StatusOfServer.Running:
                    return StringTable.RedundancyServer_ActiveStatus;

                case StatusOfServer.NotAvailable:
                    return StringTable.RedundancyServer_StoppedStatus;
            }
        }

        public static void SetRedundancyServerStatusAndLog(StatusOfRedundancy newStatus)
        {
            try
            {
                // The event text is built before RedundancyStatus changes, so it reads from the
                // old status to newStatus.
                string eventString = GetEventString(newStatus);
                // The runtime log gets the entry only on the redundancy server. The redundancy log
                // file gets it in every case.
                if (IsRedundancyServer)
                {
                    RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.RedundancyLORVOTIX, eventString);
                }
                WriteToRedundancyLogFile(eventString);
            }
            catch (Exception exception)
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.RedundancyLORVOTIX, exception);
            }
            // Set after the try/catch, so the status changes even if logging fails.
            RedundancyStatus = newStatus;
        }

        private static string GetEventString(StatusOfRedundancy c)
        {
            // Both arguments pass through Localize(string). Their names always match the enum, so
            // neither is null.
            return string.Format(StringTable.RedundancyServer_StatusChange, Localize(RedundancyStatus.ToString()), Localize(c.ToString()));
        }

        /// <summary>
        /// Ecriture dans le fichier de log de redondance
        /// </summary>
        public static void  WriteToRedundancyLogFile(string message)
        {
            try
            {
                RedundancyLoggerItem item = new RedundancyLoggerItem(message);
                if (string.IsNullOrEmpty(RedundancyLoggerPath))
                {
                    return;
                }
                // The lock serializes writers in this process, so lines from concurrent status
                // changes are not interleaved in the file.
                lock (writeLocker)
                {
                    // The getter falls back to the default folder when the configured one is
                    // missing, so only the default folder can be created here.
                    if (!Directory.Exists(RedundancyLoggerPath))
                    {
                        Directory.CreateDirectory(RedundancyLoggerPath);
                    }
                    // Append mode creates RedundancyLogger.txt if it is absent and adds each item
                    // as one serialized line.
                    using (FileStream stream = new FileStream(Paths.FormPath(RedundancyLoggerPath, "RedundancyLogger.txt"), FileMode.Append, FileAccess.Write))
                    {
                        using (StreamWriter writer = new StreamWriter(stream))
                        {
                            writer.WriteLine(item.Serialize());
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.RedundancyLORVOTIX, exception);
            }
        }

        /// <summary>
        /// Localize(string) maps each of these four names to its status text.
        /// </summary>
        public enum StatusOfRedundancy
        {
            Stopped = 0,
            Waiting = 1,
            StandBy = 2,
            Active = 3
        }

        /// <summary>
        /// Localize(StatusOfServer) gives its own text only to Waiting, StandBy, Running and
        /// NotAvailable.
        /// </summary>
        public enum StatusOfServer
        {
            NotConfigured = 0,
            VersionConflit = 1,
            NotAvailable = 2,
            Starting = 3,
            Waiting = 4,
            Switching = 5,
            StandBy = 6,
            Running = 7,
            // A partner that reports its master role cancelled (RunTimeManager's redundancy check
            // then claims the master role); an unreachable partner is NotAvailable.
            Canceled = 8
        }
    }
}
