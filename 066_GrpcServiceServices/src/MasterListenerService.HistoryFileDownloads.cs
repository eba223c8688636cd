/*
 * Serves two streaming gRPC calls that fetch history items for a set of names over a time window
 * and answer with a single message. Each call gets per-name item sequences from
 * InvokeOnGetDiscrepantHistory, copies them into a dictionary of arrays, converts that with
 * ConvertToMapHistoryProto and writes one reply to the stream. The two calls differ only in how
 * the window is chosen.
 */
using System.Linq;
using static GrpcService.HelpersGrpc.ConvertProtobuf;

namespace GrpcService.Services
{
    using Grpc.Core;
    using GrpcProto.Protos;
    using Kernel.History;
    using System;
    using System.Collections.Generic;
    using System.IO.Compression;
    using System.Threading.Tasks;

    /// <summary>
    /// Class MasterListenerService.
    /// Implements the <see cref="GrpcProto.Protos.MasterListener.MasterListenerBase" />
    /// </summary>
    /// <seealso cref="GrpcProto.Protos.MasterListener.MasterListenerBase" />
    public partial class MasterListenerService : GrpcProto.Protos.MasterListener.MasterListenerBase
    {
        #region Public methods

        /// <summary>
        /// Downloads the history files.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="responseStream">The response stream.</param>
        /// <returns>Task.</returns>
        public override async Task DownloadHistoryFiles(DownloadHistoryFilesRequest request, IServerStreamWriter<DownloadHistoryFilesReply> responseStream, ServerCallContext context)
        {
            List<string> names = new();
            DateTime? startDate = null;
            // The request map's keys are the names and its values are tick counts; the window
            // starts at the smallest tick count, so values 100 and 50 give a start at tick 50.
            foreach (var file in request.HistoryFilesNames)
            {
                names.Add(file.Key);
                DateTime date = new(file.Value);
                if (!startDate.HasValue || startDate.Value > date)
                {
                    startDate = date;
                }
            }

            // An empty request map leaves startDate null, so .Value throws
            // InvalidOperationException; the window ends at the current time.
            var items = InvokeOnGetDiscrepantHistory(names, startDate.Value.ToLocalTime(), DateTime.Now.ToLocalTime());

            Dictionary<string, HistoryItem[]> temp = new();
            foreach (var h in items)
            {
                // Dictionary.Add throws if the same key comes back twice.
                temp.Add(h.Key, h.Value.ToArray());
            }

            var t = ConvertToMapHistoryProto(temp);
            // All items go out in this one write; nothing is split across several replies.
            await responseStream.WriteAsync(new DownloadHistoryFilesReply { Items = { t } });
        }

        /// <summary>
        /// Downloads the parcial history files.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="responseStream">The response stream.</param>
        /// <returns>Task.</returns>
        public async Task DownloadParcialHistoryFiles(DownloadParcialHistoryFilesRequest request, IServerStreamWriter<DownloadParcialHistoryFilesReply> responseStream)
        {
            // Here the window comes straight from the request's start and end timestamps, each
            // converted to local time.
            var h = InvokeOnGetDiscrepantHistory(request.TagNames.ToList(), request.StartDate.ToDateTime().ToLocalTime(), request.EndDate.ToDateTime().ToLocalTime());
            Dictionary<string, HistoryItem[]> temp = new();
            foreach (var h2 in h)
            {
                temp.Add(h2.Key, h2.Value.ToArray());
            }

            var t = ConvertToMapHistoryProto(temp);
            await responseStream.WriteAsync(new DownloadParcialHistoryFilesReply { Items = { t } });
        }

        #endregion
    }
}
