using System.IO.Compression;
using ConfigSuite.Config;
using Google.Protobuf;
using Grpc.Core;
using GrpcProto.Protos;
using Kernel.Drivers;
using Kernel.Helpers;
using Kernel.Messages;
using ModuleList.Utils;
using RecipeEditor.Utils;
using HistoryEditor.Utils;
using HistoryEditor;
using DatabaseEditor;
using SVFunctionLibrary.Diagnostic;
using SVFunctionLibrary.Utils;
using PngOcxEditor;
using DriverEditor;
using Kernel.Structs;
using Kernel.Enums;
using GrpcService.Services.Utils;
using AdminLibrary.Utils;
using EventsEditor;
using DomainCIP.ResourcesCreator;
using Dratetix.SVSuite.Engineering.Domain.Base.CommonTypes;
using SV.Drivers.CSharp.DeclarationAttributes;
using DriverLibrary.DomainEngineering.LogicDriverEngineering;
using DriverLibrary.GenericEngineering;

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
