using Grpc.Core;
using GrpcProto.Protos;
using GrpcService.HelpersGrpc;
using Kernel.Alarm;
using Kernel.Database;
using SvFunctionLibrary;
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

            foreach (var file in request.AlarmFilesNames)
            {
                fileNames.Add(file.Key);
                if (firstFileTime == null || (DateTime)firstFileTime > new DateTime(file.Value))
                {
                    firstFileTime = new DateTime(file.Value);
                }
            }

            var alarms = QueryAlarms(fileNames, ((DateTime)firstFileTime).ToLocalTime(), DateTime.Now.ToLocalTime());
            Dictionary<string, AlarmEngItem[]> answer = new Dictionary<string, AlarmEngItem[]>();
            foreach (KeyValuePair<string, List<AlarmEngItem>> s in alarms)
            {
                answer.Add(s.Key, s.Value.ToArray());

            }
            var proto = answer.ConvertToMapAlarmProto();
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

            var evant = QueryEvents(fileNames, ((DateTime)firstFileTime).ToLocalTime(),DateTime.Now.ToLocalTime());
            var proto = evant.ConvertToListEventProto();
            await responseStream.WriteAsync(new DownloadEventFilesReply
            {
                Items = { proto }
            });
        }

        public async override Task DownloadHistoryFiles(DownloadHistoryFilesRequest request, IServerStreamWriter<DownloadHistoryFilesReply> responseStream, ServerCallContext context)
        {
            try
            {
                List<string> fileNames = new List<string>();
                DateTime? firstFileTime = null;
                
                foreach (var file in request.HistoryFilesNames)
                {
                    
                    firstFileTime = firstFileTime==null?new DateTime(0): firstFileTime;
                    DateTime current = new DateTime(file.Value);
                     
                    if (firstFileTime <= current)
                    {
                        firstFileTime = new DateTime(file.Value);
                        fileNames.Add(file.Key);
                    }
                }

                ListHistory.HStorage filesTrends = ListHistory.LoadFiles(fileNames, ((DateTime)firstFileTime).ToLocalTime(), DateTime.Now.ToLocalTime(), ListHistory.HSources.Trends, new byte[0], new byte[0], false);

                var proto = filesTrends.ToProtoTrendFiles();

                if (proto.Count > 0)
                {
                    await responseStream.WriteAsync(new DownloadHistoryFilesReply
                    {
                        Items = { proto }
                    });
                }
            }
            catch (Exception e)
            {
            }
        }
    }
}
