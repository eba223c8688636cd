using Google.Protobuf.Collections;
using Grpc.Core;
using Microsoft.Extensions.Logging;
using RemoteToolsService.Helpers;
using RemoteToolsService.Protos;
using System;
using System.Threading.Tasks;

namespace RemoteToolsService.Services
{
    /// <summary>
    /// gRPC handlers for connecting to this target, checking that it answers, installing and
    /// fetching logs.
    /// </summary>
    public class TargetService : Target.TargetBase
    {
        private readonly ILogger<TargetService> _logger;

        public TargetService(ILogger<TargetService> logger)
        {
            ConfigHelper.BuildConfig();
            Logger.SetLog(BasePathHelper.GetBasePath(ConfigHelper.BasePath), "RemoteToolsService");
            _logger = logger;
        }

        public override Task<ConnectReply> Connect(ConnectRequest request, ServerCallContext context)
        {
            // The status stays true and the error empty unless the credential check below fails.
            var status = true;
            var error = "";

            var PlatformInfo = TargetHelper.GetPlatformInfo();

            // The check applies only when a user is configured. With ConfigHelper.User null or
            // empty, any user and password connect.
            if (!string.IsNullOrEmpty(ConfigHelper.User))
            {
                // Both values must match exactly. String != is ordinal and case-sensitive.
                if (
                    request.User != ConfigHelper.User ||
                    request.Passsword != ConfigHelper.Password
                    )
                {
                    status = false;
                    error = "User and/or password is incorrect";
                }
            }

            var result = new ConnectReply()
            {
                Status = status,
                Error = error,
                PlatformInfo = PlatformInfo,
                RemoteVertsion = ConfigSuite.Configuration.Version.JalleTixVersion
            };

            return Task.FromResult(result);
        }

        public override Task<IsRunningReply> IsRunning(IsRunningRequest request, ServerCallContext context)
        {
            // This is always true. Any reply at all shows the service answered.
            return Task.FromResult(new IsRunningReply()
            {
                Status = true
            });
        }

        public override Task<InstallReply> Install(InstallRequest request, ServerCallContext context)
        {
            var status = TargetHelper.Install(request.IncludePrerequisites);
            return Task.FromResult(new InstallReply()
            {
                Status = status
            });
        }

        public override Task<GetLogsReply> GetLogs(GetLogsRequest request, ServerCallContext context)
        {
            // GetLogs fills this map. Its entries are then added to the reply's map by the
            // initializer.
            var logs = new MapField<string, Google.Protobuf.ByteString>();

            var status = TargetHelper.GetLogs(logs);

            return Task.FromResult(new GetLogsReply()
            {
                Status = status,
                Logs = { logs }
            });
        }
    }
}
