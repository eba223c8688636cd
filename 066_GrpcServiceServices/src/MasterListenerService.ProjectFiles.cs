/*
 * Serves the project-file side of a redundancy gRPC listener. It reports the newest record time
 * found in local alarm, event and history redundancy files. It also appends uploaded alarm and
 * event files, receives a zipped project in length-prefixed chunks and unpacks it, and reports the
 * running project's name and redundancy settings. Most handlers only read or set static state on
 * RedundancyHelper, Paths and the project settings handler, so their effect shows up in later
 * reads of those values. Project upload depends on call order: data chunks fill the _ms buffer,
 * and a chunk whose length header is zero triggers writing, extraction and reload.
 */
using Grpc.Core;
using GrpcProto.Protos;
using Kernel.Alarm;
using Kernel.Helpers;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace GrpcService.Services
{
    public partial class MasterListenerService : MasterListener.MasterListenerBase
    {
        /// <summary>
        /// Method that return the name of the files that are used by the project with their last order time,
        /// Alarm file : Timestamp LAST ALARM
        /// Event file : Timestamp LAST EVENT
        /// History file : Timestamp LAST RECORD
        /// </summary>
        /// <param name="type">Type of files to look for (Alarm / event / history)</param>
        /// <returns>Dictionary(string, long) with the file name and the order time in ticks</returns>
        public static Dictionary<string, long> GetPrioritaryInfo(PrioritaryTypesEnum type)
        {
            // Keyed by the file name with any partition suffix removed; the value is the largest
            // time seen across all partitions of that name. An unknown type or a missing directory
            // returns this dictionary empty.
            Dictionary<string, long> dic = new Dictionary<string, long>();
            string directory2Scan;
            string redundancyFileExtension;
            // Alarm and event files share the Alarms folder and differ only by extension, so the
            // extension alone decides which records are parsed.
            switch (type)
            {
                case PrioritaryTypesEnum.Alarm:
                    directory2Scan = "Alarms";
                    redundancyFileExtension = "ALR";
                    break;
                case PrioritaryTypesEnum.Event:
                    directory2Scan = "Alarms";
                    redundancyFileExtension = "EV";
                    break;

                case PrioritaryTypesEnum.History:
                    directory2Scan = "History";
                    redundancyFileExtension = "HF";
                    break;
                default:
                    return dic;
            }

            // The folder is resolved under the current project path, so the result changes after
            // Paths.Project is reassigned.
            string path = Paths.AppendProjectPath(directory2Scan);

            if (Directory.Exists(path))
            {
                DirectoryInfo di = new DirectoryInfo(path);

                // Subfolders are searched too, so files nested at any depth under the folder are
                // included.
                List<FileInfo> files = di.GetFiles("*." + redundancyFileExtension, SearchOption.AllDirectories).ToList();

                foreach (FileInfo file in files)
                {
                    string fileName = file.Name;

                    #region check if this is a partitioned file, if is the case take out main file name

                    // Only the text before the first underscore is kept, so "Main_2.ALR" and
                    // "Main_3.ALR" both count under "Main". A name with no underscore keeps its
                    // extension, so "Main.ALR" is its own key.
                    if (fileName.Contains("_"))
                    {
                        fileName = fileName.Split("_")[0];
                    }

                    #endregion

                    // Nothing in this method catches exceptions, so a file that cannot be opened
                    // or parsed ends the scan and the exception reaches the caller.
                    using var stream = new FileStream(file.FullName, FileMode.Open, FileAccess.Read, FileShare.Read);

                    // The time is always kept as the maximum seen so far. A file with no usable
                    // record adds no key, so an empty or all-invalid file is absent from the
                    // result rather than mapped to zero.
                    switch (type)
                    {
                        case PrioritaryTypesEnum.Alarm:
                            {
                                using StreamReader reader = new StreamReader(stream);

                                while (!reader.EndOfStream)
                                {
                                    string serializedData = reader.ReadLine();

                                    // Each line holds one serialized alarm. Lines that fail to
                                    // deserialize, or alarms without a tag name, are skipped.
                                    AlarmEngItem? buffer = AlarmEngItem.Deserialize(serializedData);

                                    // Example: a key already holding 100 ticks and a record at 250
                                    // ticks becomes 250; a later record at 180 leaves it at 250.
                                    if (buffer != null && !string.IsNullOrEmpty(buffer.TagName))
                                    {
                                        if (dic.ContainsKey(fileName))
                                        {
                                            if (dic[fileName] < buffer.OrderTime.Ticks)
                                            {
                                                dic[fileName] = buffer.OrderTime.Ticks;
                                            }
                                        }
                                        else
                                        {
                                            dic.Add(fileName, buffer.OrderTime.Ticks);
                                        }
                                    }
                                }
                            }

                            break;
                        case PrioritaryTypesEnum.Event:
                            {
                                using StreamReader reader = new StreamReader(stream);
                                while (!reader.EndOfStream)
                                {
                                    string serializedData = reader.ReadLine();
                                    // Unlike alarms, any event that deserializes is counted, with
                                    // no tag-name check.
                                    EventEngItem? buffer = EventEngItem.Deserialize(serializedData);

                                    if (buffer != null)
                                    {
                                        if (dic.ContainsKey(fileName))
                                        {
                                            if (dic[fileName] < buffer.OrderTime.Ticks)
                                            {
                                                dic[fileName] = buffer.OrderTime.Ticks;
                                            }
                                        }
                                        else
                                        {
                                            dic.Add(fileName, buffer.OrderTime.Ticks);
                                        }
                                    }
                                }
                            }

                            break;
                        case PrioritaryTypesEnum.History:
                            // History files hold Base128 length-prefixed protobuf records, read
                            // here with field number 0. The whole file is loaded into memory
                            // before its last element is examined.
                            var vals = ProtoBuf.Serializer.DeserializeItems<Kernel.History.HistoryEngItem>(stream, ProtoBuf.PrefixStyle.Base128, 0).ToList();

                            if (vals != null && vals.Count > 0)
                            {
                                // Only the final record's Timestamp is used, not a maximum over
                                // the file, so this relies on records being appended in time
                                // order.
                                long lastTimestamp = vals[vals.Count - 1].Timestamp;

                                if (dic.ContainsKey(fileName))
                                {
                                    if (dic[fileName] < lastTimestamp)
                                    {
                                        dic[fileName] = lastTimestamp;
                                    }
                                }
                                else
                                {
                                    dic.Add(fileName, lastTimestamp);
                                }
                            }

                            break;
                    }
                }
            }

            return dic;
        }

        public override Task<UploadAlarmHistoryFileReply> UploadAlarmHistoryFile(UploadAlarmHistoryFileRequest request, ServerCallContext context)
        {
            // Reported back as HasUploaded. It becomes true only after the bytes are written.
            bool hasData = false;
            try
            {
                #region Check for project path

                string projectPath = Paths.ProjectPath;

                if (!Directory.Exists(projectPath))
                {
                    Directory.CreateDirectory(projectPath);
                }

                #endregion

                #region Check for alarms path

                string alarmsPath = Paths.AlarmsPath;

                if (!Directory.Exists(alarmsPath))
                {
                    Directory.CreateDirectory(alarmsPath);
                }

                #endregion

                string fileName = "";

                // The extension check is case-insensitive, so ".alr" is accepted. Because of
                // short-circuiting, fileName is resolved only for alarm files. A null path,
                // meaning the name escapes the alarms folder, skips the write.
                if (Path.GetExtension(request.FileName).ToUpper().Equals(".ALR")
                    && (fileName = GetRedundancyFilePath(alarmsPath, request.FileName)) != null)
                {

                    #region Check if directory exits

                    // The request name may include subfolders, such as "Sub/A.ALR", which lands at
                    // Alarms/Sub/A.ALR_redundancy. The parent folder is created first so the
                    // FileStream can open it.
                    if (!Directory.Exists(Path.GetDirectoryName(fileName)))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(fileName));
                    }

                    #endregion

                    byte[] data = request.FileContent.ToByteArray();

                    // Append mode means repeated uploads of the same name add to the end of the
                    // existing redundancy file instead of replacing it.
                    FileStream file = new(fileName, FileMode.Append);

                    file.Write(data, 0, data.Length);

                    file.Close();
                    file.Dispose();
                    file = null;

                    hasData = true;
                }
                else
                {
                    hasData = false;
                }
            }
            catch (Exception)
            {
                hasData = false;
            }

            // The flag is raised whether or not the upload succeeded, including after an exception
            // or a rejected name.
            RedundancyHelper.HasALRFileToProcess = true;

            return Task.FromResult(new UploadAlarmHistoryFileReply() { HasUploaded = hasData });
        }

        public override Task<UploadEventHistoryFileReply> UploadEventHistoryFile(UploadEventHistoryFileRequest request, ServerCallContext context)
        {
            bool hasData = false;
            try
            {
                #region Check for project path

                string projectPath = Paths.ProjectPath;

                if (!Directory.Exists(projectPath))
                {
                    Directory.CreateDirectory(projectPath);
                }

                #endregion

                #region Check for alarms path

                string alarmsPath = Paths.AlarmsPath;

                if (!Directory.Exists(alarmsPath))
                {
                    Directory.CreateDirectory(alarmsPath);
                }

                #endregion

                string fileName = "";

                // Same flow as the alarm upload, but only ".EV" names are accepted, and they are
                // also stored under the alarms folder.
                if (Path.GetExtension(request.FileName).ToUpper().Equals(".EV")
                    && (fileName = GetRedundancyFilePath(alarmsPath, request.FileName)) != null)
                {

                    #region Check if directory exits

                    if (!Directory.Exists(Path.GetDirectoryName(fileName)))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(fileName));
                    }

                    #endregion

                    byte[] data = request.FileContent.ToByteArray();

                    // Appends, so successive uploads build up one event redundancy file per name.
                    FileStream file = new(fileName, FileMode.Append);

                    file.Write(data, 0, data.Length);

                    file.Close();
                    file.Dispose();
                    file = null;

                    hasData = true;
                }
                else
                {
                    hasData = false;
                }
            }
            catch (Exception)
            {
                hasData = false;
            }

            // Raised on every call, even when nothing was written.
            RedundancyHelper.HasEVFileToProcess = true;

            return Task.FromResult(new UploadEventHistoryFileReply() { HasUploaded = hasData });
        }

        public override Task<GetRunningProjectInfoReply> GetRunningProjectInfo(GetRunningProjectInfoRequest request, ServerCallContext context)
        {
            string projName = "";

            // Without master information the reply carries an empty project name rather than
            // failing.
            if (RedundancyHelper.MasterInfo != null)
            {
                projName = RedundancyHelper.MasterInfo.ProjInfo.ProjectName;
            }

            bool isAppRedundant = false;

            if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.CurrentProjectSetting != null)
            {
                isAppRedundant = ConfigSuite.ProjectSettings.ProjectSettingsHandler.CurrentProjectSetting.IsAppRedundant;
            }

            GetRunningProjectInfoReply reply = new GetRunningProjectInfoReply()
            {
                IsAppRedundant = isAppRedundant,
                ProjectName = projName
            };

            // Server addresses, port and peer status are filled only for redundant projects.
            // Otherwise those reply fields stay at their protobuf defaults.
            if (isAppRedundant)
            {
                reply.ServerIP1 = ConfigSuite.ProjectSettings.ProjectSettingsHandler.Server1;
                reply.ServerIP2 = ConfigSuite.ProjectSettings.ProjectSettingsHandler.Server2;
                reply.Port = (uint)ConfigSuite.ProjectSettings.ProjectSettingsHandler.Port;
                reply.OtherServerStatus = (int)RedundancyHelper.OtherServerStatus;
            }

            return Task.FromResult(reply);
        }

        public override Task<GetRunningProjectNameReply> GetRunningProjectName(GetRunningProjectNameRequest request, ServerCallContext context)
        {
            string projName = "";

            if (RedundancyHelper.MasterInfo != null)
            {
                projName = RedundancyHelper.MasterInfo.ProjInfo.ProjectName;
            }

            return Task.FromResult(new GetRunningProjectNameReply() { ProjectName = projName });
        }

        public override Task<SetProjectNameReply> SetProjectName(SetProjectNameRequest request, ServerCallContext context)
        {
            // The reply is empty; the effect is the updated last-project value and project path.
            SetProjectName(request.ProjectName);

            return Task.FromResult(new SetProjectNameReply());
        }

        /// <param name="projectName">Project name</param>
        private void SetProjectName(string projectName)
        {
            // Also stored as the last project, which is what GetLastProject returns afterwards.
            RedundancyHelper.RedundancyLastProject = projectName;
            // Builds projectsPath/name/name.prj. For example, a projects path of "/p" and the name
            // "Plant" give "/p/Plant/Plant.prj". This depends on SetProjectsPath having been
            // called first; otherwise the current projects path is used.
            Paths.Project = Path.Combine(RedundancyHelper.RedundancyProjectsPath,
                    projectName +
                    Path.DirectorySeparatorChar.ToString() +
                    projectName + ".prj");  
        }

        public override Task<GetLastProjectReply> GetLastProject(GetLastProjectRequest request, ServerCallContext context)
        {
            return Task.FromResult(new GetLastProjectReply()
            {
                ProjectName = RedundancyHelper.RedundancyLastProject,
            });
        }

        public override Task<SetProjectsPathReply> SetProjectsPath(SetProjectsPathRequest request, ServerCallContext context)
        {
            // Stored as given, with no existence check. It only affects later SetProjectName
            // calls.
            RedundancyHelper.RedundancyProjectsPath = request.ProjectsPath;

            return Task.FromResult(new SetProjectsPathReply());
        }

        private string GetLocalIPAddress()
        {
            // Returns the last entry of the host's address list, whatever its address family, and
            // falls back to the loopback text when the list is empty.
            string hostName = Dns.GetHostName();
            IPHostEntry host = Dns.GetHostEntry(hostName);
            IPAddress[] ips = host.AddressList;
            if (ips.Length > 0)
            {
                return ips[ips.Length - 1].ToString();
            }

            return "127.0.0.1";
        }

        private static string GetRedundancyFilePath(string baseFolder, string name)
        {
            // Both paths are normalised, and the base is given a trailing separator. Without that
            // separator, a sibling such as "Alarms2" would pass the prefix test for "Alarms".
            string basePath = Path.GetFullPath(baseFolder);
            if (!basePath.EndsWith(Path.DirectorySeparatorChar))
                basePath += Path.DirectorySeparatorChar;

            // Leading separators are trimmed so Combine cannot treat the name as rooted and
            // discard the base. The "_redundancy" suffix keeps uploads apart from the live files.
            string fullPath = Path.GetFullPath(Path.Combine(basePath,
                name.TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + "_redundancy"));

            // Example: "../x.ALR" resolves outside the base and yields null, while "A.ALR" yields
            // <base>/A.ALR_redundancy. The comparison is ordinal and case-sensitive.
            return fullPath.StartsWith(basePath, StringComparison.Ordinal) ? fullPath : null;
        }

        private void SaveProject(byte[] chunk)
        {
            try
            {
                // _ms persists across calls and collects every data chunk until the closing chunk
                // arrives. It is reset to null after each completed or failed extraction.
                if (_ms == null)
                    _ms = new();

                // The first two bytes are a big-endian payload length, since the shift binds
                // tighter than the OR. For example, 0x01 and 0x2C give 300, so bytes 2 to 301 are
                // buffered. Lengths therefore range from 0 to 65535. A chunk shorter than its
                // header or declared length throws and is logged by the outer catch.
                int projectSize = 0;
                projectSize = projectSize | chunk[0] << 8;
                projectSize = projectSize | chunk[1];
                // A non-zero length is a data chunk and returns at once. A zero length marks the
                // end of the transfer.
                if (projectSize > 0)
                {
                    _ms.Write(chunk, 2, projectSize);
                    return;
                }

                // Rewound so the whole buffer is available to be written out.
                _ms.Position = 0;

                #region Check directories
                string projectPath = Paths.ProjectPath;

                // A trailing separator is removed before the zip path is built from it.
                if (projectPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    projectPath = Paths.ProjectPath.Substring(0, Paths.ProjectPath.Length - Path.DirectorySeparatorChar.ToString().Length);
                }

                string projPath = projectPath;

                string zipFileName = Path.Combine(projPath, "svRedProject.zip");

                FileStream fs = null;

                try
                {
                    if (!Directory.Exists(projPath))
                    {
                        Directory.CreateDirectory(projPath);
                    }

                    // Any earlier zip is removed so the new archive is written from scratch.
                    if (File.Exists(zipFileName))
                    {
                        File.Delete(zipFileName);
                    }

                    fs = new FileStream(zipFileName, FileMode.Create, FileAccess.ReadWrite);

                    _ms.WriteTo(fs);

                    fs.Close();

                    // Extraction overwrites existing files in the project folder, so the received
                    // project replaces matching local files.
                    ZipFile.ExtractToDirectory(zipFileName, projPath, true);
                }
                catch (Exception ex)
                {
                    RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.CriticalError, new Kernel.Messages.MessageData(string.Format(ConfigSuite.Internationalization.StringTable.RedundancyServer_ErrorExtractProject, Paths.ProjectPath, ex.Message), ex.Source));
                    // On extraction failure the project is not reloaded and no saved notification
                    // is raised. The finally block still discards the buffer, so the next transfer
                    // starts empty.
                    return;
                }
                finally
                {
                    // Runs on both success and failure: the temporary zip never outlives the call,
                    // and clearing _ms makes the next data chunk start a new buffer.
                    if (File.Exists(zipFileName))
                        File.Delete(zipFileName);

                    _ms.Close();
                    _ms.Dispose();
                    _ms = null;
                }
                #endregion

                #region Read project file
                // The project information just extracted is loaded and made the global instance
                // before settings are initialised from Paths.Project.
                string projectInfoFile = Paths.ProjectPath + Path.DirectorySeparatorChar.ToString() + "ProjectInfo" + Path.DirectorySeparatorChar.ToString() + "ProjectInfo.proj";

                Kernel.ProjectInfo.ProjectInfo tmpProject = new();

                tmpProject.Open(projectInfoFile);

                Kernel.ProjectInfo.ProjectInfo.Info = tmpProject;

                string message = ConfigSuite.Internationalization.StringTable.Error_HashDoesntMatch_DlgMsg;

                // A false result only prints the hash-mismatch message in red to the console. The
                // method still continues and raises the saved notification.
                if (!ConfigSuite.ProjectSettings.ProjectSettingsHandler.initProjectSettings(Paths.Project))
                {
                    Console.ForegroundColor = ConsoleColor.DarkRed;
                    Console.WriteLine(message);
                    Console.ResetColor();
                }

                #endregion

                // Reached only after a successful extraction and reload.
                InvokeOnProjectSaved();
            }
            catch (Exception ex)
            {
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.CriticalError, new Kernel.Messages.MessageData(string.Format(ConfigSuite.Internationalization.StringTable.RedundancyServer_ErrorSaveProject, Paths.ProjectPath, ex.Message), ex.Source));
            }
        }

        public override Task<SaveProjectReply> SaveProject(SaveProjectRequest request, ServerCallContext context)
        {
            // The chunk protocol is handled by the private overload, whose errors are logged
            // rather than returned. The reply is empty either way.
            SaveProject(request.ProjectBytes.ToByteArray());
            return Task.FromResult(new SaveProjectReply());
        }

        public override Task<DownloadRedudancyProjectReply> DownloadRedudancyProject(DownloadRedudancyProjectRequest request, ServerCallContext context)
        {
            // Only raises the flag and replies with an empty message; no project data moves in
            // this call.
            RedundancyHelper.RequestRedundancyProject = true;
            return Task.FromResult(new DownloadRedudancyProjectReply());
        }

        public override Task<RequestRedundancyProjectReply> RequestRedundancyProject(RequestRedundancyProjectRequest request, ServerCallContext context)
        {
            // Sets a separate flag from DownloadRedudancyProject; this call likewise transfers
            // nothing itself.
            RedundancyHelper.NeedToSendRedundancyProject = true;
            return Task.FromResult(new RequestRedundancyProjectReply());
        }

        public override Task<SetLoggerPathReply> SetLoggerPath(SetLoggerPathRequest request, ServerCallContext context)
        {
            // The logger path is stored as given, without checks.
            Paths.RedundancyLoggerPath = request.LoggerPath;

            return Task.FromResult(new SetLoggerPathReply());
        }
    }
}
