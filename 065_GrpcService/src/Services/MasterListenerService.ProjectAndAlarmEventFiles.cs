/*
 * Serves the redundancy side of the master gRPC listener. It reports the newest timestamp found in
 * alarm, event and history files. It receives alarm, event and recipe files from the peer and
 * writes them to disk. It also answers or records project, path, logger and license settings. Most
 * calls only read or write static state in RedundancyHelper, Paths and the project settings, so
 * one call's effect shows up in later calls. SetProjectsPath has to come before SetProjectName,
 * because the project file path is built from the stored projects path when SetProjectName runs.
 */
using Grpc.Core;
using Kernel;
using Kernel.Alarm;
using Kernel.Helpers;
using Kernel.History;
using Kernel.ProjectInfo;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using GrpcProto.Protos;
using Google.Protobuf;

namespace GrpcService.Services
{
    public partial class MasterListenerService : MasterListener.MasterListenerBase
    {
        /// <summary>
        /// Builds a map from file-name prefix to the newest timestamp (in ticks) across every
        /// matching file under the chosen project folder, searching subfolders too. An unknown type
        /// or a missing folder gives an empty map.
        /// </summary>
        public static Dictionary<string, long> GetPrioritaryInfo(PrioritaryTypesEnum type)
        {
            Dictionary<string, long> result = new Dictionary<string, long>();
            string folderName;
            string extension;
            switch (type)
            {
                // Alarms and events share the Alarms folder and differ only by extension.
                case PrioritaryTypesEnum.Alarms:
                    folderName = "Alarms";
                    extension = ".ALR";
                    break;
                case PrioritaryTypesEnum.Events:
                    folderName = "Alarms";
                    extension = ".EV";
                    break;
                case PrioritaryTypesEnum.History:
                    folderName = "History";
                    extension = ".HF";
                    break;
                default:
                    return result;
            }
            string folderPath = Paths.AppendProjectPath(folderName);
            if (Directory.Exists(folderPath))
            {
                DirectoryInfo directory = new DirectoryInfo(folderPath);
                // All matching files are loaded up front, and each one is then opened read-only
                // with FileShare.Read.
                List<FileInfo> files = directory.GetFiles("*" + extension, SearchOption.AllDirectories).ToList();
                foreach (FileInfo file in files)
                {
                    string key = file.Name;
                    // Files are grouped by the text before the first underscore, so "Line1_A.HF"
                    // and "Line1_B.HF" both feed the key "Line1" and keep the larger of their
                    // timestamps. A name without an underscore is used whole, extension included.
                    if (key.Contains("_"))
                    {
                        string[] parts = key.Split("_");
                        key = parts[0];
                    }

                    using (FileStream stream = new FileStream(file.FullName, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        switch (type)
                        {
                            case PrioritaryTypesEnum.Alarms:
                                using (StreamReader streamReader = new StreamReader(stream))
                                {
                                    // Each line is one serialized alarm. Lines that fail to
                                    // deserialize or have no tag name are skipped, so a file with
                                    // only such lines adds no key.
                                    while (!streamReader.EndOfStream)
                                    {
                                        string sEvent = streamReader.ReadLine();
                                        AlarmEngItem eventItem = AlarmEngItem.Deserialize(sEvent);
                                        if (eventItem != null && !String.IsNullOrEmpty(eventItem.TagName))
                                        {
                                                // Keeps the maximum: if the stored value is 500 and
                                                // this alarm has 700 ticks, the entry becomes 700,
                                                // while a later 600 leaves it at 700.
                                                if (result.ContainsKey(key))
                                                {
                                                    if (result[key] < eventItem.OrderTime.Ticks)
                                                    result[key] = eventItem.OrderTime.Ticks;
                                                }
                                                else
                                                {
                                                    result.Add(key, eventItem.OrderTime.Ticks);
                                                }
                                        }
                                    }
                                }
                                break;
                            case PrioritaryTypesEnum.Events:
                                using (StreamReader streamReader = new StreamReader(stream))
                                {
                                    while (!streamReader.EndOfStream)
                                    {
                                        string sEvent = streamReader.ReadLine();
                                        // Events, unlike alarms, are only checked for null, not
                                        // for a tag name.
                                        EventEngItem eventItem = EventEngItem.Deserialize(sEvent);
                                        if (eventItem != null)
                                        {
                                            if (result.ContainsKey(key))
                                            {
                                                if (result[key] < eventItem.OrderTime.Ticks)
                                                    result[key] = eventItem.OrderTime.Ticks;
                                            }
                                            else
                                            {
                                                result.Add(key, eventItem.OrderTime.Ticks);
                                            }
                                        }
                                    }
                                }
                                break;
                            case PrioritaryTypesEnum.History:
                                // History files hold length-prefixed (Base128) protobuf records,
                                // read with field number 0 passed to DeserializeItems.
                                List<HistoryEngItem> historyConstItems = ProtoBuf.Serializer.DeserializeItems<HistoryEngItem>(stream,
                                  ProtoBuf.PrefixStyle.Base128, 0).ToList();
                                if (historyConstItems != null && historyConstItems.Count > 0)
                                {
                                    // Only the last record is read, so this takes the file's
                                    // newest entry to be its final one. Timestamp is used as a
                                    // tick count, directly, without conversion.
                                    long lastTicks = historyConstItems[(historyConstItems.Count) - 1].Timestamp;
                                    if (result.ContainsKey(key))
                                    {
                                        if (result[key] < lastTicks)
                                            result[key] = lastTicks;
                                    }
                                    else
                                    {
                                        result.Add(key, lastTicks);
                                    }
                                }
                                break;
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Appends a received .ALR chunk to "&lt;FileName&gt;_redundancy" in the alarms folder,
        /// creating the project and alarms folders first if needed. The reply is true only when the
        /// write finishes. Any exception, or any other extension, gives false.
        /// </summary>
        public override Task<UploadAlarmHistoryFileReply> UploadAlarmHistoryFile(UploadAlarmHistoryFileRequest request, ServerCallContext context)
        {
            bool hasUploaded = false;
            try
            {
                string projectPath = Paths.ProjectPath;
                if (!Directory.Exists(projectPath))
                {
                    Directory.CreateDirectory(projectPath);
                }
                string alarmsPath = Paths.AlarmsPath;
                if (!Directory.Exists(alarmsPath))
                {
                    Directory.CreateDirectory(alarmsPath);
                }
                string filePath = "";
                // The extension is compared after ToUpper, so ".alr" is accepted too. The file
                // name is taken from the request as given.
                if (Path.GetExtension(request.FileName).ToUpper().Equals(".ALR"))
                {
                    filePath = Path.Combine(alarmsPath, request.FileName + "_redundancy");

                    // FileName may contain subfolders, so the target's own directory is created as
                    // well.
                    if (!Directory.Exists(Path.GetDirectoryName(filePath)))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                    }
                    byte[] fileContent = request.FileContent.ToByteArray();
                    // Append mode creates the file when it is missing and otherwise adds to its
                    // end, so repeated calls build one file from successive chunks.
                    FileStream fileStream = new FileStream(filePath, FileMode.Append);
                    fileStream.Write(fileContent, 0, fileContent.Length);

                    fileStream.Close();
                    fileStream.Dispose();
                    fileStream = null;
                    hasUploaded = true;
                }
                else
                {
                    hasUploaded = false;
                }
            }
            catch (Exception exception)
            {
                hasUploaded = false;
            }
            // Signals through the shared RedundancyHelper flag that an ALR file is waiting to be
            // processed.
            RedundancyHelper.HasALRFileToProcess = true;
            return Task.FromResult(new UploadAlarmHistoryFileReply
            {
                HasUploaded = hasUploaded
            });
        }

        public async override Task DownloadAlarmFilesStream(DownloadAlarmFilesRequest request, IServerStreamWriter<DownloadAlarmFilesReply> responseStream, ServerCallContext context)
        {
            // The work runs on a pool thread and only checks that the Alarms folder exists.
            // Nothing is written to the response stream.
            await Task.Run(() =>
            {
                string alarmsPath = Paths.AppendProjectPath("Alarms");
                if (!Directory.Exists(alarmsPath))
                    return;
            });
        }

        /// <summary>
        /// Same flow as UploadAlarmHistoryFile, but for .EV files. Both kinds land in the same
        /// alarms folder with the "_redundancy" suffix.
        /// </summary>
        public override Task<UploadEventHistoryFileReply> UploadEventHistoryFile(UploadEventHistoryFileRequest request, ServerCallContext context)
        {
            bool hasUploaded = false;
            try
            {
                string projectPath = Paths.ProjectPath;
                if (!Directory.Exists(projectPath))
                {
                    Directory.CreateDirectory(projectPath);
                }
                string alarmsPath = Paths.AlarmsPath;
                if (!Directory.Exists(alarmsPath))
                {
                    Directory.CreateDirectory(alarmsPath);
                }
                string filePath = "";
                if (Path.GetExtension(request.FileName).ToUpper().Equals(".EV"))
                {
                    filePath = Path.Combine(alarmsPath, request.FileName + "_redundancy"); 

                    if (!Directory.Exists(Path.GetDirectoryName(filePath)))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                    }
                    byte[] fileContent = request.FileContent.ToByteArray();
                    FileStream fileStream = new FileStream(filePath, FileMode.Append);
                    fileStream.Write(fileContent, 0, fileContent.Length);

                    fileStream.Close();
                    fileStream.Dispose();
                    fileStream = null;
                    hasUploaded = true;
                }
                else
                {
                    hasUploaded = false;
                }
            }
            catch (Exception exception)
            {
                hasUploaded = false;
            }
            // Raises the event-file counterpart of the ALR flag in RedundancyHelper.
            RedundancyHelper.HasEVFileToProcess = true;
            return Task.FromResult(new UploadEventHistoryFileReply
            {
                HasUploaded = hasUploaded
            });
        }

        /// <summary>
        /// Mirrors DownloadAlarmFilesStream: it checks for the Alarms folder and writes nothing to
        /// the stream.
        /// </summary>
        public async override Task DownloadEventFilesStream(DownloadEventFilesRequest request, IServerStreamWriter<DownloadEventFilesReply> responseStream, ServerCallContext context)
        {
            await Task.Run(() =>
            {
                string alarmsPath = Paths.AppendProjectPath("Alarms");
                if (!Directory.Exists(alarmsPath))
                    return;
            });
        }

        /// <summary>
        /// Reports the running project's name and, only when the current settings mark the app as
        /// redundant, the two server addresses, the port and the peer's status.
        /// </summary>
        public override Task<GetRunningProjectInfoReply> GetRunningProjectInfo(GetRunningProjectInfoRequest request, ServerCallContext context)
        {
            {
                string projectName = "";
                // With no master info yet, the name stays an empty string instead of failing.
                if (RedundancyHelper.MasterInfo != null)
                {
                    projectName = RedundancyHelper.MasterInfo.ProjInfo.ProjectName;
                }
                // A missing current project setting counts as not redundant, so the redundancy
                // fields stay at their protobuf defaults.
                bool isAppRedundant = ConfigSuite.ProjectSettings.ProjectSettingsHandler.CurrentProjectSetting != null && ConfigSuite.ProjectSettings.ProjectSettingsHandler.CurrentProjectSetting.IsAppRedundant;
                GetRunningProjectInfoReply reply = new GetRunningProjectInfoReply
                {
                    IsAppRedundant = isAppRedundant,
                    ProjectName = projectName,
                };
                if (isAppRedundant)
                {
                    reply.ServerIP1 = ConfigSuite.ProjectSettings.ProjectSettingsHandler.Server1;
                    reply.ServerIP2 = ConfigSuite.ProjectSettings.ProjectSettingsHandler.Server2;
                    // Port is nullable here, and .Value throws when it holds no value, so a
                    // redundant setup needs a configured port.
                    reply.Port = ConfigSuite.ProjectSettings.ProjectSettingsHandler.Port.Value;
                    // The peer status is converted to an int to fit the reply's integer field.
                    reply.OtherServerStatus = Convert.ToInt32(RedundancyHelper.OtherServerStatus);
                }
                return Task.FromResult(reply);
            }
        }

        /// <summary>
        /// Returns just the name part of GetRunningProjectInfo, with the same empty-string
        /// fallback.
        /// </summary>
        public override Task<GetRunningProjectNameReply> GetRunningProjectName(GetRunningProjectNameRequest request, ServerCallContext context)
        {
            string projectName = "";
            if (RedundancyHelper.MasterInfo != null)
            {
                projectName = RedundancyHelper.MasterInfo.ProjInfo.ProjectName;
            }
            return Task.FromResult(new GetRunningProjectNameReply
            {
                ProjectName = projectName
            });
        }

        public override Task<SetProjectNameReply> SetProjectName(SetProjectNameRequest request, ServerCallContext context)
        {
            ApplyProjectName(request.ProjectName);
            return Task.FromResult(new SetProjectNameReply { });
        }

        /// <summary>
        /// Stores the name and points Paths.Project at "&lt;projects
        /// path&gt;/&lt;name&gt;/&lt;name&gt;.prj". For example, "Plant" resolves to
        /// ".../Plant/Plant.prj" under RedundancyProjectsPath as it is at call time.
        /// </summary>
        private void ApplyProjectName(string lastProjectName)
        {
            RedundancyHelper.RedundancyLastProject = lastProjectName;
            Paths.Project = Path.Combine(RedundancyHelper.RedundancyProjectsPath,
                    lastProjectName + Path.DirectorySeparatorChar + lastProjectName + ".prj");
        }

        /// <summary>
        /// Returns the name last stored by SetProjectName, or whatever RedundancyHelper holds if it
        /// was never called.
        /// </summary>
        public override Task<GetLastProjectReply> GetLastProject(GetLastProjectRequest request, ServerCallContext context)
        {
            return Task.FromResult(new GetLastProjectReply
            {
                ProjectName = RedundancyHelper.RedundancyLastProject
            });
        }

        /// <summary>
        /// Only stores the path. It affects later SetProjectName calls and leaves an already-set
        /// Paths.Project unchanged.
        /// </summary>
        public override Task<SetProjectsPathReply> SetProjectsPath(SetProjectsPathRequest request, ServerCallContext context)
        {
            RedundancyHelper.RedundancyProjectsPath = request.ProjectsPath;
            return Task.FromResult(new SetProjectsPathReply { });
        }

        public override Task<SaveProjectReply> SaveProject(SaveProjectRequest request, ServerCallContext context)
        {
            // Passes the raw project bytes to the byte-array SaveProject overload of this class
            // and replies with an empty message.
            SaveProject(request.ProjectBytes.ToByteArray());
            return Task.FromResult(new SaveProjectReply { });
        }

        public override Task<DownloadRedudancyProjectReply> DownloadRedudancyProject(DownloadRedudancyProjectRequest request, ServerCallContext context)
        {
            // Only raises a request flag and returns at once. Acting on the flag happens outside
            // this call.
            RedundancyHelper.RequestRedundancyProject = true;
            return Task.FromResult(new DownloadRedudancyProjectReply { });
        }

        public override Task<RequestRedundancyProjectReply> RequestRedundancyProject(RequestRedundancyProjectRequest request, ServerCallContext context)
        {
            // Likewise only raises a flag, asking for the project to be sent to the redundant
            // side.
            RedundancyHelper.NeedToSendRedundancyProject = true;
            return Task.FromResult(new RequestRedundancyProjectReply { });
        }

        private string GetLocalIpAddress()
        {
            string localIp = "";
            if (localIp == "")
            {
                string hostName = Dns.GetHostName();
                IPAddress[] addresses = null;
                if ((addresses = Dns.GetHostEntry(hostName).AddressList).Length != 0)
                {
                    return addresses[addresses.Length - 1].ToString();
                }
            }
            return "127.0.0.1";
        }

        /// <summary>
        /// Stores the logger path given by the peer in the shared Paths state.
        /// </summary>
        public override Task<SetLoggerPathReply> SetLoggerPath(SetLoggerPathRequest request, ServerCallContext context)
        {
            Paths.RedundancyLoggerPath = request.LoggerPath;
            return Task.FromResult(new SetLoggerPathReply { });
        }

        /// <summary>
        /// Writes a recipe file sent by the peer and replies whether it was written. Any exception
        /// gives false.
        /// </summary>
        public override Task<UploadRecipeFileReply> UploadRecipeFile(UploadRecipeFileRequest request, ServerCallContext context)
        {
            bool hasUploaded = false;
            try
            {
                string filePath;
                if (request.IsRelativePath)
                {
                    // A relative path is resolved against the project folder.
                    filePath = Path.Combine(Paths.ProjectPath, request.FilePath);
                }
                else
                {
                    filePath = request.FilePath;
                }
                // Normalizing first means ".." segments are resolved before the location check.
                filePath = Path.GetFullPath(filePath);
                // A recipe stored outside the project comes with its absolute path; outside the
                // project only a recipe data file (.rpf or .xml) is written.
                string extension = Path.GetExtension(filePath);
                bool isRecipeData = extension.Equals(".rpf", StringComparison.OrdinalIgnoreCase) || extension.Equals(".xml", StringComparison.OrdinalIgnoreCase);
                // Rejects a relative path that resolves outside the project, and any absolute path
                // outside it that is not .rpf or .xml. For example, "../x.rpf" sent as relative is
                // refused, while an absolute ".../Recipes/x.rpf" outside the project is accepted.
                if (!IsPathUnder(filePath, Paths.ProjectPath) && (request.IsRelativePath || !isRecipeData))
                {
                    return Task.FromResult(new UploadRecipeFileReply { HasUploaded = false });
                }
                string directoryPath = Path.GetDirectoryName(filePath);
                if (!Directory.Exists(directoryPath))
                {
                    Directory.CreateDirectory(directoryPath);
                }
                if (Directory.Exists(directoryPath))
                {
                    // Any existing file is removed and a new one written with the full content,
                    // replacing it rather than appending as the alarm and event uploads do.
                    if (File.Exists(filePath))
                    {
                        File.Delete(filePath);
                    }
                    byte[] fileContent = request.FileContent.ToByteArray();
                    using (FileStream fileStream = new FileStream(filePath, FileMode.Create))
                    {
                        fileStream.Write(fileContent, 0, fileContent.Length);
                    }
                    hasUploaded = true;
                }
                else
                {
                    hasUploaded = false;
                }
            }
            catch
            {
                hasUploaded = false;
            }
            return Task.FromResult(new UploadRecipeFileReply
            {
                HasUploaded = hasUploaded
            });
        }

        public async override Task DownloadRecipeFilesStream(DownloadRecipeFilesRequest request, IServerStreamWriter<DownloadRecipeFilesReply> responseStream, ServerCallContext context)
        {
            await Task.Run(() =>
            {
                // Builds the recipe folder path under the project and only checks that it exists.
                // Nothing is sent on the stream.
                string recipePath = Path.Combine(Paths.ProjectPath, Paths.RECIPEFOLDER + Path.DirectorySeparatorChar);
                if (!Directory.Exists(recipePath))
                    return;
            });
        }

        public override Task<GetRedundancyLicenseInfoReply> GetRedundancyLicenseInfo(GetRedundancyLicenseInfoRequest request, ServerCallContext context)
        {
            // Copies the current license figures into the reply, with the viewer count reported as
            // NumberOfClients.
            GetRedundancyLicenseInfoReply reply = new GetRedundancyLicenseInfoReply
            {
                LicenseType = LicenseInfo.LicenseType,
                LicenseVersion = LicenseInfo.LicenseVersion,
                NumberOfTags = LicenseInfo.NumberOfTags,
                NumberOfClients = LicenseInfo.NumberOfViewers
            };
            return Task.FromResult(reply);
        }
    }
}
