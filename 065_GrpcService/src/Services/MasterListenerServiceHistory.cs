/*
 * Serves two server-streaming gRPC calls that return the alarms or events recorded for the named
 * files. Each call reads a map of file names to tick counts, takes the earliest tick count as the
 * start of a window that ends now, sends the names and window to the matching discrepancy handler,
 * converts the result to protobuf and writes it as one reply.
 */
using Grpc.Core;
using GrpcProto.Protos;
using GrpcService.HelpersGrpc;
using Kernel.Alarm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace GrpcService.Services
{
    public partial class MasterListenerService
    {
        public override async Task DownloadAlarmFiles(DownloadAlarmFilesRequest request, IServerStreamWriter<DownloadAlarmFilesReply> responseStream, ServerCallContext context)
        {
            List<string> fileNames = new List<string>();
            DateTime? firstFileTime = null;

            // The smallest tick value becomes the window start; for values 500 and 200, the start
            // is built from 200.
            foreach (var file in request.AlarmFilesNames)
            {
                fileNames.Add(file.Key);
                if (firstFileTime == null || (DateTime)firstFileTime > new DateTime(file.Value))
                {
                    firstFileTime = new DateTime(file.Value);
                }
            }

            // An empty map leaves firstFileTime null, so this cast throws
            // InvalidOperationException. A DateTime built from ticks has unspecified kind, so
            // ToLocalTime treats it as UTC.
            var alarms = InvokeOnGetDiscrepantAlarm(fileNames, ((DateTime)firstFileTime).ToLocalTime(), DateTime.Now.ToLocalTime());
            Dictionary<string, AlarmEngItem[]> answer = new Dictionary<string, AlarmEngItem[]>();
            // Lists become arrays because the converter takes arrays keyed by file name.
            foreach (KeyValuePair<string, List<AlarmEngItem>> s in alarms)
            {
                answer.Add(s.Key, s.Value.ToArray());

            }
            var proto = ConvertProtobuf.ConvertToMapAlarmProto(answer);
            // The whole result is written in a single message.
            await responseStream.WriteAsync(new DownloadAlarmFilesReply
            {
                Items = {proto }
            });
        }

        public async override Task DownloadEventFiles(DownloadEventFilesRequest request, IServerStreamWriter<DownloadEventFilesReply> responseStream, ServerCallContext context)
        {
            List<string> fileNames = new List<string>();
            DateTime? firstFileTime = null;

            foreach (var file in request.EventFilesNames)
            {
                fileNames.Add(file.Key);
                if (firstFileTime == null || (DateTime)firstFileTime > new DateTime(file.Value))
                {
                    firstFileTime = new DateTime(file.Value);
                }
            }

            // The window is computed the same way as for alarms.
            var evant = InvokeOnGetDiscrepantEvents(fileNames, ((DateTime)firstFileTime).ToLocalTime(),DateTime.Now.ToLocalTime());
            var proto = ConvertProtobuf.ConvertToListEventProto(evant);
            await responseStream.WriteAsync(new DownloadEventFilesReply
            {
                Items = { proto }
            });
        }
    }
}
