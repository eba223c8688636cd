using Google.Protobuf;
using Grpc.Core;
using GrpcProto.Protos;
using static GrpcProto.Protos.Helpers;
using ZentaDex.Libs.SVApplications;
using ConfigSuite.Notifications;
using Kernel;
using Kernel.Messages;
using Kernel.Helpers;
using Kernel.Tag;
using GrpcService.HelpersGrpc;
using ConfigSuite.ProjectSettings;


namespace GrpcService.Services
{
    public class HelpersService : Helpers.HelpersBase // codegen by gRPC implements ->(this is also like .net web api controller) 
    {
        private readonly Microsoft.Extensions.Logging.ILogger<HelpersService> _logger;
        static bool loaded;

        /// <summary>
        /// Maps a client-chosen stream Id to "settings changed since last send". It is static so
        /// that every per-call service instance and the static settings callback share one map.
        /// Writes happen under a lock on the map itself.
        /// </summary>
        private static Dictionary<string, bool> streamDictonary = new Dictionary<string, bool>();
        public HelpersService(Microsoft.Extensions.Logging.ILogger<HelpersService> logger)
        {

            if (_logger == null)
            {
                _logger = logger;

                if(!loaded)
                {
                    // gRPC creates a service instance per call, so the static flag makes the
                    // settings callback register only once per process, however many instances are
                    // built.
                    ProjectSettingsHandler.RegisterProjectSettingsStarted(ProjectSettingsStartedHandlerCallBackMethod);
                    loaded = true;
                }
            }
        }


        public override Task<HasRuntimeConnectionReply> HasRuntimeConnection(HasRuntimeConnectionRequest request, ServerCallContext context)
        {
            HasRuntimeConnectionReply HasRuntimeConnectionReply = new HasRuntimeConnectionReply();
            // Always true: answering at all shows the runtime host is reachable.
            HasRuntimeConnectionReply.HasConnection = true;

            return Task.FromResult(HasRuntimeConnectionReply);
        }

        public override Task<GetInstallPathReply> GetInstallPath(GetInstallPathRequest request, ServerCallContext context)
        {
            GetInstallPathReply GetInstallPathReply = new GetInstallPathReply();
            // Starts empty, so a failure reading the path is logged as a warning and the client
            // receives an empty string rather than an error status.
            string InstallPath = string.Empty;

            try
            {
                InstallPath = Paths.InstallPath;
            }
            catch (Exception ex)
            {
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, RuntimeSource.GrpcService, ex.Message);
            }

            GetInstallPathReply.InstallPath = InstallPath;

            return Task.FromResult(GetInstallPathReply);
        }

        public override Task<GetAppPathReply> GetAppPath(GetAppPathRequest request, ServerCallContext context)
        {
            GetAppPathReply GetAppPathReply = new GetAppPathReply();
            string AppPath = string.Empty;

            try
            {
                AppPath = Paths.ProjectPath;
            }
            catch (Exception ex)
            {
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, RuntimeSource.GrpcService, ex.Message);
            }

            GetAppPathReply.AppPath = AppPath;

            return Task.FromResult(GetAppPathReply);
        }

        public override Task<GetProjectFileReply> GetProjectFile(GetProjectFileRequest request, ServerCallContext context)
        {
            GetProjectFileReply GetProjectFileReply = new GetProjectFileReply();
            var projectFile = string.Empty;

            try
            {
                projectFile = Paths.ProjectFile;
            }
            catch (Exception ex)
            {
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, RuntimeSource.GrpcService, ex.Message);
            }

            GetProjectFileReply.ProjectFile = projectFile;

            return Task.FromResult(GetProjectFileReply);
        }

        public override Task<GetProjectPathReply> GetProjectPath(GetProjectPathRequest request, ServerCallContext context)
        {
            GetProjectPathReply GetProjectPathReply = new GetProjectPathReply();
            string ProjectPath = string.Empty;

            try
            {
                ProjectPath = Paths.Project;
            }
            catch (Exception ex)
            {
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, RuntimeSource.GrpcService, ex.Message);
            }

            GetProjectPathReply.ProjectPath = ProjectPath;

            return Task.FromResult(GetProjectPathReply);
        }

        public override Task<GetStartupScreenNameReply> GetStartupScreenName(GetStartupScreenNameRequest request, ServerCallContext context)
        {
            var GetStartupScreenNameReply = new GetStartupScreenNameReply();

            // Unlike GetRedundancyInfo, this doesn't check CurrentProjectSetting for null, so
            // calling it before settings load throws inside the call.
            GetStartupScreenNameReply.StartupScreenName = ProjectSettingsHandler.CurrentProjectSetting.StartupScreen;
     
            return Task.FromResult(GetStartupScreenNameReply);
        }

        public override Task<GetRTTimeZoneInfoReply> GetRTTimeZoneInfo(GetRTTimeZoneInfoRequest request, ServerCallContext context)
        {
            var GetRTTimeZoneInfoReply = new GetRTTimeZoneInfoReply();

            // Sends the time zone Id string, not an offset. Clients resolve it themselves.
            GetRTTimeZoneInfoReply.RTTimeZoneInfo = ProjectSettingsHandler.CurrentProjectSetting.LocalTimeZone.Id;

            return Task.FromResult(GetRTTimeZoneInfoReply);
        }

        public override Task<GetRedundancyInfoReply> GetRedundancyInfo(GetRedundancyInfoRequest request, ServerCallContext context)
        {
            var GetRedundancyInfoReply = new GetRedundancyInfoReply();

            string redundancyInfo = "";

            if(ProjectSettingsHandler.CurrentProjectSetting != null && ProjectSettingsHandler.CurrentProjectSetting.IsAppRedundant && RedundancyHelper.MasterInfo != null)
            {
                redundancyInfo = "true";
               
                string localServer = ProjectSettingsHandler.CurrentProjectSetting.Server1;
                string otherServer = ProjectSettingsHandler.CurrentProjectSetting.Server2;

                string localServerStatus = GetStatus(localServer);
                string otherServerStatus = GetStatus(otherServer);

                // Reply format is "true,server1,server2,status1,status2". For example, if both
                // status lookups fail, it is "true,A,B,NotConnected,NotConnected". Without
                // redundancy, or with no master info yet, the reply is just "false". Clients split
                // on commas, so the field order matters.
                redundancyInfo += $",{localServer},{otherServer},{localServerStatus},{otherServerStatus}";
            }
            else
            {
                redundancyInfo = "false";
            }

            GetRedundancyInfoReply.RedundancyInfo = redundancyInfo; 

            return Task.FromResult(GetRedundancyInfoReply);
        }

        /// <summary>
        /// Reports this machine's own status if the address is one of its local IPs, otherwise the
        /// partner's status. The same method serves both servers, so the result doesn't depend on
        /// which of Server1 and Server2 this machine is. Any failure reads as NotConnected.
        /// </summary>
        private string GetStatus(string serverIp)
        {
            try
            {
                var ipList = NetworkHelper.GetLocalIpAddresses();
                RedundancyHelper.StatusOfServer otherServerStatus;

                if (ipList.Contains(serverIp))
                {
                    otherServerStatus = RedundancyHelper.ServerStatus;
                }
                else
                {
                    otherServerStatus = RedundancyHelper.OtherServerStatus;
                }

                return otherServerStatus.ToString();
            }
            catch 
            {
                return RedundancyHelper.StatusOfServer.NotConnected.ToString();
            }
        }

        public override Task<GetLicenseSerialNumberReply> GetLicenseSerialNumber(GetLicenseSerialNumberRequest request, ServerCallContext context)
        {
            var GetLicenseSerialNumberReply = new GetLicenseSerialNumberReply();
            // A null serial is sent as an empty string because protobuf string fields can't hold
            // null.
            string serial = (ProjectInfo.LicenseInfo.LicenseSerialNumber != null) ? ProjectInfo.LicenseInfo.LicenseSerialNumber : "";

            GetLicenseSerialNumberReply.SerialNumber = serial;

            return Task.FromResult(GetLicenseSerialNumberReply);
        }

        public override Task<GetRuntimeOperationalSystemReply> GetRuntimeOperationalSystem(GetRuntimeOperationalSystemRequest request, ServerCallContext context)
        {
            var GetRuntimeOperationalSystemReply = new GetRuntimeOperationalSystemReply();
            string soName = CrossPlataformHelper.GetRuntimeOperationalSystem();

            GetRuntimeOperationalSystemReply.SoName = soName;

            return Task.FromResult(GetRuntimeOperationalSystemReply);
        }

        public override Task<IsRuntimeWindowsReply> IsRuntimeWindows(IsRuntimeWindowsRequest request, ServerCallContext context)
        {
            var isRuntimeWindowsReply = new IsRuntimeWindowsReply();
            bool isWindows = CrossPlataformHelper.IsRuntimeWindows();

            isRuntimeWindowsReply.Ret = isWindows;

            return Task.FromResult(isRuntimeWindowsReply);
        }
        
        public override Task<IsRuntimeLinuxReply> IsRuntimeLinux(IsRuntimeLinuxRequest request, ServerCallContext context)
        {
            var isRuntimeLinuxReply = new IsRuntimeLinuxReply();
            bool isLinux = CrossPlataformHelper.IsRuntimeLinux();

            isRuntimeLinuxReply.Ret = isLinux;
        
            return Task.FromResult(isRuntimeLinuxReply);
        }

        public override Task<SaveRetentiveFileReply> SaveRetentiveFile(SaveRetentiveFileRequest request, ServerCallContext context)
        {
            // The two request flags are passed straight through. Saved is always true, since this
            // method reports no failure from TagManager.
            TagManager.SaveRetentive(request.CheckRetentive, request.CheckTimedAlarm);

            var saveRetentiveFileReply = new SaveRetentiveFileReply();
            saveRetentiveFileReply.Saved = true;

            return Task.FromResult(saveRetentiveFileReply);
        }

        /// <summary>
        /// Runs when project settings start. It sets the flag of every registered stream Id to
        /// true, so each open stream sends the file once on its next poll. The keys are copied
        /// first because assigning through the indexer while enumerating Keys would throw.
        /// </summary>
        private static void ProjectSettingsStartedHandlerCallBackMethod()
        {
            lock (streamDictonary)
            {
                foreach (var key in streamDictonary.Keys.ToList())
                {
                    streamDictonary[key] = true;
                }
            }
        }

        /// <summary>
        /// Each open stream registers its request Id with a false flag, then polls every 500 ms.
        /// When the flag turns true, the flag is reset and the settings file is sent in full. Only
        /// changes signalled after registration are delivered, so a new stream gets nothing until
        /// the next settings start.
        /// </summary>
        public override async Task CheckProjectSettingsChangedStream(CheckProjectSettingsChangedStreamRequest request, 
            IServerStreamWriter<CheckProjectSettingsChangedStreamReply> responseStream, ServerCallContext context)
        {
            var id = request.Id;
            try
            {
                if (streamDictonary == null)
                    streamDictonary = new Dictionary<string, bool>();

                lock (streamDictonary)
                {
                    // A repeated Id reuses the entry and clears its flag, so two streams with the
                    // same Id share one flag and only one of them sees each change.
                    if (!streamDictonary.ContainsKey(id))
                        streamDictonary.Add(id, false);
                    else
                        streamDictonary[id] = false;
                }


                while (true)
                {
                    var state = context.CancellationToken;

                    // Client disconnect or deadline cancels this token, which is the only way out
                    // of the loop besides an exception.
                    if(state.IsCancellationRequested)
                    {
                        break;
                    }

                    if (streamDictonary.TryGetValue(id, out bool value))
                    {
                        if (value == true)
                        {
                            lock (streamDictonary)
                            {
                                // Reset before reading the file, so a change signalled while the
                                // file is being read and written sets the flag again and is sent
                                // on a later poll.
                                streamDictonary[id] = false;
                            }

                            // If the settings file is missing, an empty byte array is sent, so
                            // clients get a zero-length File rather than no message.
                            byte[] file = new byte[0];

                            if (System.IO.File.Exists(ProjectSettingsHandler.ProjectSettingsPath))
                            {
                                file = System.IO.File.ReadAllBytes(ProjectSettingsHandler.ProjectSettingsPath);
                            }

                            var reply = new CheckProjectSettingsChangedStreamReply()
                            {
                                File = Google.Protobuf.ByteString.CopyFrom(file),
                            };

                            await responseStream.WriteAsync(reply);
                        }
                    }

                    Thread.Sleep(500);
                }
            }
            catch { }
            finally
            {
                // The entry is removed however the loop ends, through cancellation or an exception
                // from a write, so later callbacks stop flagging a closed stream.
                lock (streamDictonary)
                {
                    if (streamDictonary != null && streamDictonary.ContainsKey(id))
                        streamDictonary.Remove(id);
                }
            }
        }

        public override Task<GetEmailListReply> GetEmailList(GetEmailListRequest request, ServerCallContext context)
        {
            GetEmailListReply GetEmailListReply = new GetEmailListReply();
            var emails = LocalHelper.GetEmailList();

            GetEmailListReply.Emails.AddRange(emails);

            return Task.FromResult(GetEmailListReply);
        }

        public override Task<GetEmailSettingsReply> GetEmailSettings(GetEmailSettingsRequest request, ServerCallContext context)
        {
            GetEmailSettingsReply GetEmailSettingsReply = new GetEmailSettingsReply();
            EmailSetting? emailSettings = LocalHelper.GetEmailSettings(request.Alias);

            // An unknown alias yields an empty settings message, not an error, so clients must
            // treat empty fields as "not found".
            EmailSettingProto emailSettingProto = (emailSettings != null)? emailSettings.ConvertToEmailSettingProto() : new EmailSettingProto();

            GetEmailSettingsReply.Email = emailSettingProto;

            return Task.FromResult(GetEmailSettingsReply);
        }

        public override Task<CreateEmailReply> CreateEmail(CreateEmailRequest request, ServerCallContext context)
        {
            CreateEmailReply CreateEmailReply = new CreateEmailReply();
            // The integer from LocalHelper is returned as Error unchanged. Its meaning is defined
            // there.
            int ret = LocalHelper.CreateEmail(request.Alias, request.Properties.ConvertToDictionary());

            CreateEmailReply.Error = ret;

            return Task.FromResult(CreateEmailReply);
        }

        public override Task<DeleteEmailReply> DeleteEmail(DeleteEmailRequest request, ServerCallContext context)
        {
            DeleteEmailReply DeleteEmailReply = new DeleteEmailReply();
            // The integer from LocalHelper is returned as Error unchanged.
            int ret = LocalHelper.DeleteEmail(request.Alias);

            DeleteEmailReply.Error = ret;

            return Task.FromResult(DeleteEmailReply);
        }

        public override Task<GetWhatsAppListReply> GetWhatsAppList(GetWhatsAppListRequest request, ServerCallContext context)
        {
            GetWhatsAppListReply GetWhatsAppListReply = new GetWhatsAppListReply();
            var emails = LocalHelper.GetWhatsAppList();

            GetWhatsAppListReply.WhatsApps.AddRange(emails);

            return Task.FromResult(GetWhatsAppListReply);
        }

        public override Task<GetWhatsAppSettingsReply> GetWhatsAppSettings(GetWhatsAppSettingsRequest request, ServerCallContext context)
        {
            GetWhatsAppSettingsReply GetWhatsAppSettingsReply = new GetWhatsAppSettingsReply();
            WhatsAppSetting? emailSettings = LocalHelper.GetWhatsAppSettings(request.Alias);

            // An unknown alias yields an empty settings message, as with e-mail settings.
            WhatsAppSettingProto whatsAppSettingProto = (emailSettings != null) ? emailSettings.ConvertToWhatsAppSettingProto() : new WhatsAppSettingProto();

            GetWhatsAppSettingsReply.WhatsApp = whatsAppSettingProto;

            return Task.FromResult(GetWhatsAppSettingsReply);
        }

        public override Task<CreateWhatsAppReply> CreateWhatsApp(CreateWhatsAppRequest request, ServerCallContext context)
        {
            CreateWhatsAppReply CreateWhatsAppReply = new CreateWhatsAppReply();
            // The integer result is passed through as Error unchanged.
            int ret = LocalHelper.CreateWhatsApp(request.Alias, request.Properties.ConvertToDictionary());

            CreateWhatsAppReply.Error = ret;

            return Task.FromResult(CreateWhatsAppReply);
        }

        public override Task<DeleteWhatsAppReply> DeleteWhatsApp(DeleteWhatsAppRequest request, ServerCallContext context)
        {
            DeleteWhatsAppReply DeleteWhatsAppReply = new DeleteWhatsAppReply();
            // The integer result is passed through as Error unchanged.
            int ret = LocalHelper.DeleteWhatsApp(request.Alias);

            DeleteWhatsAppReply.Error = ret;

            return Task.FromResult(DeleteWhatsAppReply);
        }

    }
}
