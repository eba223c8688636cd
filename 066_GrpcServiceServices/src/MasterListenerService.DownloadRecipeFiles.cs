/*
 * Streams recipe files to the caller over a gRPC server stream. It asks RecipeUtil for the list of
 * files to sync, skips any that no longer exist on disk, and sends one reply per file containing
 * its full bytes. Paths under the project folder are sent relative to it with IsRelativePath set;
 * other paths are sent as absolute paths. An exception stops the loop, but replies already written
 * stay sent and the call still ends normally.
 */
using System.IO.Compression;
using Google.Protobuf;
using Grpc.Core;
using GrpcProto.Protos;
using Kernel.Helpers;
using Kernel.Messages;
using RecipeEditor.Utils;
using HistoryEditor.Utils;
using HistoryEditor;
using DatabaseEditor;
using DriverEditor;
using EventsEditor;

namespace GrpcService.Services
{
    public partial class MasterListenerService : MasterListener.MasterListenerBase
    {
        public override async Task DownloadRecipeFiles(DownloadRecipeFilesRequest request,
                                                       IServerStreamWriter<DownloadRecipeFilesReply> responseStream,
                                                       ServerCallContext context)
        {
            try
            {
                var files = RecipeUtil.GetRecipesFilesToSync();
                foreach (var absolutePath in files)
                {
                    if (!File.Exists(absolutePath))
                        continue;

                    var relative = false;

                    string? path;
                    // Example: with ProjectPath "/proj" and file "/proj/rec/a.rpf", the reply path
                    // is "/rec/a.rpf" and IsRelativePath is true.
                    if (absolutePath.StartsWith(Paths.ProjectPath))
                    {
                        path = absolutePath.Replace(Paths.ProjectPath, string.Empty);
                        relative = true;
                    }
                    else
                    {
                        path = absolutePath;
                    }

                    var fileContent = File.ReadAllBytes(absolutePath);
                    await responseStream.WriteAsync(new DownloadRecipeFilesReply
                    {
                        Path = path,
                        FileContent = ByteString.CopyFrom(fileContent),
                        IsRelativePath = relative
                    });
                }
            }
            catch (Exception ex)
            {
                //Nothing to do
            }
        }
    }
}
