/*
 * Serves history and recipe data over gRPC server streams. The two history calls build a tag list
 * and a time window, pass them to QueryHistory, copy each tag's results into an array, convert
 * that map with ConvertProtobuf and write a single reply. The recipe call walks the recipe names
 * from DriveHelper, reads each existing file, deserializes and converts it, and writes one reply
 * per file.
 */
using ConfigSuite;
using GrpcProto.Protos;
using Grpc.Core;
using GrpcService.HelpersGrpc;
using Kernel;
using MasterControlOfMachinery;
using OPCClassLibrary;
using Kernel.History;

namespace GrpcService.Services
{
    public partial class MasterListenerService : GrpcProto.Protos.MasterListener.MasterListenerBase
    {
        public override async Task DownloadHistoryFiles(DownloadHistoryFilesRequest request,
            IServerStreamWriter<DownloadHistoryFilesReply> responseStream, ServerCallContext context)
        {
            List<string> names = new List<string>();
            DateTime? end = null;

            // Each map key is a tag name, and each value is read as DateTime ticks.
            foreach (var name in request.HistoryFilesNames)
            {
                names.Add(name.Key);

                var dt = new DateTime(name.Value);
                // Keeps the earliest time: with ticks 500 and 300, end becomes 300, so the query
                // covers both tags.
                if (end is null || end > dt)
                    end = dt;
            }

            // The window runs from the earliest requested time up to the present.
            var items = QueryHistory(names, end!.Value.ToLocalTime(), DateTime.Now.ToLocalTime());

            var arrays = new Dictionary<string, HistoryItem[]>();
            foreach (var item in items)
                arrays.Add(item.Key, item.Value.ToArray());

            await responseStream.WriteAsync(new DownloadHistoryFilesReply()
            {
                Items = { ConvertProtobuf.ConvertToMapHistoryProto(arrays) }
            });
        }

        public override async Task DownloadParcialHistoryFiles(DownloadParcialHistoryFilesRequest request,
            IServerStreamWriter<DownloadParcialHistoryFilesReply> responseStream, ServerCallContext context)
        {
            var tagsName = request.TagNames.ToList();

            // Protobuf timestamps become UTC DateTimes and are shifted to local time, matching the
            // full-history call.
            var start = request.StartDate.ToDateTime();
            var end = request.EndDate.ToDateTime();

            var items = QueryHistory(tagsName, start.ToLocalTime(), end.ToLocalTime());

            var arrays = new Dictionary<string, HistoryItem[]>();
            foreach (var item in items)
                arrays.Add(item.Key, item.Value.ToArray());

            var proto = new DownloadParcialHistoryFilesReply();
            
            var r = ConvertProtobuf.ConvertToMapHistoryProto(arrays);
            
            proto.Items.Add(r);

            await responseStream.WriteAsync(proto);
        }

        public override async Task DownloadRecipeFiles(DownloadRecipeFilesRequest request,
            IServerStreamWriter<DownloadRecipeFilesReply> responseStream)
        {
            foreach (var tagName in DriveHelper.RecipeFilesNames)
            {
                var path = tagName.GetRecipePath();
                // Missing files are skipped, so the stream can hold fewer replies than names, or
                // none.
                if (!File.Exists(path)) continue;

                var text = await File.ReadAllTextAsync(path);
                var t = RecipeFileSerializer.DeserializationRecipeFile(text);
                var proto = ConvertProtobuf.ConvertToRecipeFileProto(t);
                
                // Each recipe file is sent as its own stream message.
                var reply = new DownloadRecipeFilesReply() { Tag = { proto } };
                
                await responseStream.WriteAsync(reply);
            }
        }
    }
}
