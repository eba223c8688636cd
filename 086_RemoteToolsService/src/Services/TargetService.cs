/*
 * Handles the connection handshake and machine-level requests, and keeps the per-address login
 * record the other services check. Connect compares the request's credentials with the configured
 * user and password and, on a match, records the user under the caller's address in a static
 * dictionary shared by all instances. CheckConnected, called at the start of Install, GetLogs and
 * every ProjectService and RedundancyService handler, looks that address up. IsRunning needs no
 * login and always answers true, so a client can probe the service before connecting.
 */
using Google.Protobuf.Collections;
using Grpc.Core;
using Microsoft.Extensions.Logging;
using RemoteToolsService.Helpers;
using RemoteToolsService.Protos;
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace RemoteToolsService.Services
{
    public class TargetService : Target.TargetBase
    {
        private readonly ILogger<TargetService> _logger;

        // The user each address (the peer without its port) last passed Connect as.
        private static readonly ConcurrentDictionary<string, string> ConnectedUsers = new ConcurrentDictionary<string, string>();

        public TargetService(ILogger<TargetService> logger)
        {
            ConfigHelper.BuildConfig();
            Logger.SetLog(BasePathHelper.GetBasePath(ConfigHelper.BasePath), "RemoteToolsService");
            _logger = logger;
        }

        public override Task<ConnectReply> Connect(ConnectRequest request, ServerCallContext context)
        {
            var status = true;
            var error = "";

            // Collected before the credential check, so a failed login still receives platform
            // info along with the version.
            var PlatformInfo = TargetHelper.GetPlatformInfo();

            // With no user configured the check is skipped: status stays true and nothing is
            // recorded, matching CheckConnected letting every call through in that case.
            if (!string.IsNullOrEmpty(ConfigHelper.User))
            {
                if (
                    request.User != ConfigHelper.User ||
                    request.Passsword != ConfigHelper.Password
                    )
                {
                    status = false;
                    error = "User and/or password is incorrect";
                }
                else
                    ConnectedUsers[context.Peer.Substring(0, context.Peer.LastIndexOf(':'))] = request.User;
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
            return Task.FromResult(new IsRunningReply()
            {
                Status = true
            });
        }

        public override Task<InstallReply> Install(InstallRequest request, ServerCallContext context)
        {
            CheckConnected(context);
            var status = TargetHelper.Install(request.IncludePrerequisites);
            return Task.FromResult(new InstallReply()
            {
                Status = status
            });
        }

        public override Task<GetLogsReply> GetLogs(GetLogsRequest request, ServerCallContext context)
        {
            CheckConnected(context);
            // TargetHelper.GetLogs fills this map in place and returns only a status; the filled
            // map is then merged into the reply's Logs field.
            var logs = new MapField<string, Google.Protobuf.ByteString>();

            var status = TargetHelper.GetLogs(logs);

            return Task.FromResult(new GetLogsReply()
            {
                Status = status,
                Logs = { logs }
            });
        }

        /// <summary>
        /// With a User configured, refuses the call unless its address has passed Connect as that user.
        /// </summary>
        public static void CheckConnected(ServerCallContext context)
        {
            // Throws Unauthenticated both when the address never connected and when its stored
            // user differs from the current ConfigHelper.User.
            if (!string.IsNullOrEmpty(ConfigHelper.User) &&
                (!ConnectedUsers.TryGetValue(context.Peer.Substring(0, context.Peer.LastIndexOf(':')), out var user) || user != ConfigHelper.User))
                throw new RpcException(new Status(StatusCode.Unauthenticated, "Connect with the user and password first"));
        }
    }
}
