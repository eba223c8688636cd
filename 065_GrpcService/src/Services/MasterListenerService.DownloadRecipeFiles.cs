/*
 * Streams the recipe files listed for synchronization to a gRPC client, one reply per file, each
 * carrying the whole file content. Listed paths that do not exist are skipped without notice, and
 * the rest are sent in list order.
 */
using System.IO;
using System.Threading.Tasks;
using Google.Protobuf;
using Grpc.Core;
using GrpcProto.Protos;
using RecipeEditor.Utils;
using static Kernel.Helpers.Paths;

namespace GrpcService.Services;

public partial class MasterListenerService : MasterListener.MasterListenerBase
{
    public override async Task DownloadRecipeFiles(DownloadRecipeFilesRequest request,
        IServerStreamWriter<DownloadRecipeFilesReply> responseStream, ServerCallContext context)
    {
        var filesPath = RecipeUtil.GetRecipesFilesToSync();
        foreach (var path in filesPath)
        {
            if (!File.Exists(path))
                continue;

            var absolutePath = path;

            var isRelativePath = false;

            // Paths under ProjectPath are sent without it and flagged relative. Replace removes
            // every occurrence, so with ProjectPath "C:\P" the path "C:\P\r\a.rpf" becomes
            // "\r\a.rpf". Other paths are sent unchanged with IsRelativePath false.
            if (absolutePath.StartsWith(ProjectPath))
            {
                absolutePath = path.Replace(ProjectPath, "");
                isRelativePath = true;
            }

            var bytes = File.ReadAllBytes(path);

            await responseStream.WriteAsync(new DownloadRecipeFilesReply
            {
                Path = absolutePath,
                FileContent = ByteString.CopyFrom(bytes),
                IsRelativePath = isRelativePath
            });
        }
    }
}
