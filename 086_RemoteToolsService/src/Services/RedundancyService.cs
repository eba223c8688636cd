/*
 * Exposes gRPC handlers that read and change the redundancy port, projects path and logger path,
 * save a redundancy log message and start redundancy remotely, each a thin wrapper around
 * RedundancyHelper. Every handler first calls TargetService.CheckConnected, so when a user is
 * configured none of them runs until the caller's address has passed TargetService.Connect as that
 * user. Each setter forwards the request's Newvalue and returns an empty reply, so confirming a
 * change means reading it back with the matching getter.
 */
using Grpc.Core;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using RemoteToolsService.Helpers;
using RemoteToolsService.Protos;
using System.Threading.Tasks;

namespace RemoteToolsService.Services
{
    public class RedundancyService : Redundancy.RedundancyBase
    {
        private readonly ILogger<RedundancyService> _logger;

        public RedundancyService(ILogger<RedundancyService> logger)
        {
            // Same setup as the other services: the configuration is built and the log target set
            // before any handler on this instance runs.
            ConfigHelper.BuildConfig();
            Logger.SetLog(BasePathHelper.GetBasePath(ConfigHelper.BasePath), "RemoteToolsService");
            _logger = logger;
        }

        public override Task<GetRedundancyPortReply> GetRedundancyPort(GetRedundancyPortRequest request, ServerCallContext context)
        {
            TargetService.CheckConnected(context);
            // The getters read no request fields; the value comes straight from RedundancyHelper.
            var Port = RedundancyHelper.GetRedundancyPort();
            return Task.FromResult(new GetRedundancyPortReply()
            {
                Port = Port
            });
        }

        public override Task<SetRedundancyPortReply> SetRedundancyPort(SetRedundancyPortRequest request, ServerCallContext context)
        {
            TargetService.CheckConnected(context);
            // Newvalue is forwarded as received; no range or format check happens in this handler.
            RedundancyHelper.SetRedundancyPort(request.Newvalue);
            return Task.FromResult(new SetRedundancyPortReply());
        }

        public override Task<GetRedundancyProjectsPathReply> GetRedundancyProjectsPath(GetRedundancyProjectsPathRequest request, ServerCallContext context)
        {
            TargetService.CheckConnected(context);
            var ProjectPath = RedundancyHelper.GetRedundancyProjectPath();
            return Task.FromResult(new GetRedundancyProjectsPathReply()
            {
                Path = ProjectPath
            });
        }

        public override Task<SetRedundancyProjectsPathReply> SetRedundancyProjectsPath(SetRedundancyProjectsPathRequest request, ServerCallContext context)
        {
            TargetService.CheckConnected(context);
            RedundancyHelper.SetRedundancyProjectPath(request.Newvalue);
            return Task.FromResult(new SetRedundancyProjectsPathReply());
        }

        public override Task<GetRedundancyLoggerPathReply> GetRedundancyLoggerPath(GetRedundancyLoggerPathRequest request, ServerCallContext context)
        {
            TargetService.CheckConnected(context);
            var loggerPath = RedundancyHelper.GetRedundancyLoggerPath();
            return Task.FromResult(new GetRedundancyLoggerPathReply()
            {
                Path = loggerPath
            });
        }

        public override Task<SetRedundancyLoggerPathReply> SetRedundancyLoggerPath(SetRedundancyLoggerPathRequest request, ServerCallContext context)
        {
            TargetService.CheckConnected(context);
            RedundancyHelper.SetRedundancyLoggerPath(request.Newvalue);
            return Task.FromResult(new SetRedundancyLoggerPathReply());
        }

        public override Task<SendRedundancyLogToBeSavedReply> SendRedundancyLogToBeSaved(SendRedundancyLogToBeSavedRequest request, ServerCallContext context)
        {
            TargetService.CheckConnected(context);
            // The client supplies the log text in Message; it is handed to RedundancyHelper and
            // nothing comes back but an empty reply.
            RedundancyHelper.SaveRedundancyLog(request.Message);
            return Task.FromResult(new SendRedundancyLogToBeSavedReply());
        }

        public override Task<RunRedundancyRemoteReply> RunRedundancyRemote(RunRedundancyRemoteRequest request, ServerCallContext context)
        {
            TargetService.CheckConnected(context);
            // No request fields are read; the helper's status is the only result the client gets
            // from starting the run.
            var status = RedundancyHelper.RunRedundancyRemote();
            return Task.FromResult(new RunRedundancyRemoteReply()
            {
                Status = status
            });
        }
    }
}
