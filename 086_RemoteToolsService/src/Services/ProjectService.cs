/*
 * Exposes gRPC handlers that let a connected client browse folders on this machine, check and
 * perform project uploads, send files, start and stop a project, read and set a web target path,
 * download a project and read the gRPC port. Every handler first calls
 * TargetService.CheckConnected with the call context, so when a user is configured each one fails
 * as Unauthenticated until the caller's address has passed TargetService.Connect. All handlers but
 * GetGrpcPort then forward the request fields to ProjectHelper and wrap its result in the reply.
 * Two exchanges span several calls tied by an id from ProjectHelper: OpenFileStream then
 * SendFileChunk, and InitializeDownloadRemoteProject, DownloadRemoteProject,
 * FinalizeDownloadRemoteProject.
 */
using Google.Protobuf.Collections;
using Grpc.Core;
using Kernel.License;
using Microsoft.Extensions.Logging;
using RemoteToolsService.Helpers;
using RemoteToolsService.Protos;

namespace RemoteToolsService.Services
{
    public class ProjectService : Project.ProjectBase
    {
        private readonly ILogger<ProjectService> _logger;
        public ProjectService(ILogger<ProjectService> logger)
        {
            // Runs on each construction of the service, so the configuration is built and the log
            // target set before any handler on this instance runs.
            ConfigHelper.BuildConfig();
            Logger.SetLog(BasePathHelper.GetBasePath(ConfigHelper.BasePath), "RemoteToolsService");
            _logger = logger;
        }

        public override Task<BrowseRemotePcReply> BrowseRemotePc(BrowseRemotePcRequest request, ServerCallContext context)
        {
            TargetService.CheckConnected(context);
            // Starts empty and is passed by ref so GetNodeNames can fill it; whatever it holds
            // after the call goes back as FirstNode.
            var firstNode = "";
            var nodes = ProjectHelper.GetNodeNames(request.DirPath, request.ShowFiles, ref firstNode, "");

            // Protobuf repeated fields are read-only properties, so the collection initializer
            // adds every returned name to Nodes instead of assigning the list.
            return Task.FromResult(new BrowseRemotePcReply()
            {
                Nodes = { nodes },
                FirstNode = firstNode
            });
        }

        public override Task<CanUploadReply> CanUpload(CanUploadRequest request, ServerCallContext context)
        {
            TargetService.CheckConnected(context);
            // The upload check runs on the joined path, e.g. TargetPath "C:\Projects" and
            // ProjectName "Demo" give "C:\Projects\Demo" on Windows.
            var targetPathProject = Path.Combine(request.TargetPath, request.ProjectName);
            var status = ProjectHelper.CanUploadProject(targetPathProject);
            return Task.FromResult(new CanUploadReply()
            {
                Status = status
            });
        }

        public override Task<UploadProjectReply> UploadProject(UploadProjectRequest request, ServerCallContext context)
        {
            TargetService.CheckConnected(context);
            // Uses FolderName, not ProjectName, as the last path part; the whole project arrives
            // in one message and is copied to a byte array before being handed to ProjectHelper.
            var targetPathProject = Path.Combine(request.TargetPath, request.FolderName);
            var status = ProjectHelper.UploadProject(targetPathProject, request.ProjectBytes.ToByteArray());
            return Task.FromResult(new UploadProjectReply()
            {
                Status = status
            });
        }

        public override Task<ShortcutReply> Shortcut(ShortcutRequest request, ServerCallContext context)
        {
            TargetService.CheckConnected(context);
            var status = ProjectHelper.Shortcut(request.TargetPath, request.ProjectName);
            return Task.FromResult(new ShortcutReply()
            {
                Status = status
            });
        }

        public override Task<SendFilesReply> SendFiles(SendFilesRequest request, ServerCallContext context)
        {
            TargetService.CheckConnected(context);
            // The reply carries no status, so the client learns only whether the call returned or
            // raised an RpcException.
            ProjectHelper.SendFiles(request.TagetPath, request.Files);
            return Task.FromResult(new SendFilesReply());
        }


        public override Task<OpenFileStreamReply> OpenFileStream(OpenFileStreamRequest request, ServerCallContext context)
        {
            TargetService.CheckConnected(context);
            // The returned Id must be sent as FileStreamId with each following SendFileChunk call
            // for this file.
            var id = ProjectHelper.OpenFileStream(request.TargetPath, request.FileName, request.FileSize);
            return Task.FromResult(new OpenFileStreamReply
            {
                Id = id
            });
        }



        public override Task<SendFileChunkReply> SendFileChunk(SendFileChunkRequest request, ServerCallContext context)
        {
            TargetService.CheckConnected(context);
            // Data is matched to its open stream only by the id; this handler adds no ordering or
            // size check, and each chunk reports its own Success flag.
            var success = ProjectHelper.ReceiveFileChunk(request.FileStreamId, request.Data.ToByteArray());
            return Task.FromResult(new SendFileChunkReply { Success = success });
        }

        public override Task<PlayRemoteReply> PlayRemote(PlayRemoteRequest request, ServerCallContext context)
        {
            TargetService.CheckConnected(context);
            var status = ProjectHelper.PlayRemote(request.TargetPath, request.ProjectName);

            return Task.FromResult(new PlayRemoteReply()
            {
                Status = status
            });
        }

        public override Task<IsRunningRemoteReply> IsRunningRemote(IsRunningRemoteRequest request, ServerCallContext context)
        {
            TargetService.CheckConnected(context);
            var isRunning = ProjectHelper.IsRunningRemote();
            return Task.FromResult(new IsRunningRemoteReply { IsRunning = isRunning });
        }

        public override Task<StopRemoteReply> StopRemote(StopRemoteRequest request, ServerCallContext context)
        {
            TargetService.CheckConnected(context);
            var status = ProjectHelper.StopRemote();
            return Task.FromResult(new StopRemoteReply { Status = status });
        }

        public override Task<GetWebTargetPathReply> GetWebTargetPath(GetWebTargetPathRequest request, ServerCallContext context)
        {
            TargetService.CheckConnected(context);
            var path = ProjectHelper.GetWebTargetPath(request.TargetPath, request.ProjectName);
            return Task.FromResult(new GetWebTargetPathReply { Path = path });
        }

        public override Task<SetWebTargetPathReply> SetWebTargetPath(SetWebTargetPathRequest request, ServerCallContext context)
        {
            TargetService.CheckConnected(context);
            ProjectHelper.SetWebTargetPath(request.TargetPath, request.ProjectName, request.NewValue);
            return Task.FromResult(new SetWebTargetPathReply());
        }

        public override Task<InitializeDownloadRemoteProjectReply> InitializeDownloadRemoteProject(InitializeDownloadRemoteProjectRequest request, ServerCallContext context)
        {
            TargetService.CheckConnected(context);
            // The id returned by ZipProject is what DownloadRemoteProject and
            // FinalizeDownloadRemoteProject take to refer to this download.
            var id = ProjectHelper.ZipProject(request.TargetPath);
            return Task.FromResult(new InitializeDownloadRemoteProjectReply { Id = id });
        }

        public override Task<DownloadRemoteProjectReply> DownloadRemoteProject(DownloadRemoteProjectRequest request, ServerCallContext context)
        {
            TargetService.CheckConnected(context);
            var fileBytes = ProjectHelper.DownloadRemoteProject(request.Id);

            // Protobuf setters reject null, so a null result leaves FileBytes at its empty default
            // rather than throwing; the client then receives an empty byte string.
            var reply = fileBytes != null ?
                new DownloadRemoteProjectReply() { FileBytes = Google.Protobuf.ByteString.CopyFrom(fileBytes) } :
                new DownloadRemoteProjectReply();

            return Task.FromResult(reply);
        }

        public override Task<FinalizeDownloadRemoteProjectReply> FinalizeDownloadRemoteProject(FinalizeDownloadRemoteProjectRequest request, ServerCallContext context)
        {
            TargetService.CheckConnected(context);
            // Passes the id from InitializeDownloadRemoteProject back to ProjectHelper; the reply
            // is empty.
            ProjectHelper.FinalizeDownloadRemoteProject(request.Id);
            return Task.FromResult(new FinalizeDownloadRemoteProjectReply());
        }

        public override Task<GetRemoteFilesReply> GetRemoteFiles(GetRemoteFilesRequest request, ServerCallContext context)
        {
            TargetService.CheckConnected(context);
            // The requested names are copied to a list; the returned map is merged into the
            // read-only map field Files through the collection initializer.
            var bytesMap = ProjectHelper.GetRemoteFiles(request.Files.ToList());

            return Task.FromResult(new GetRemoteFilesReply()
            {
                Files = { bytesMap }
            });
        }

        public override Task<GetGrpcPortReply> GetGrpcPort(GetGrpcPortRequest request, ServerCallContext context)
        {
            TargetService.CheckConnected(context);
            // Answers from the loaded configuration rather than ProjectHelper, yet is still
            // refused before Connect when a user is configured.
            return Task.FromResult(new GetGrpcPortReply { Port = ConfigSuite.Configuration.ValroVoPorts.GrpcServerPort });
        }
    }
}
