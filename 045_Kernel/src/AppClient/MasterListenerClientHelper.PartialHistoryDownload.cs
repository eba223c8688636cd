/*
 * Downloads partial history for the given tags and date range as a server stream, converts each
 * streamed reply into a history dictionary and passes it to onProcessHistItemRedundancy. A failure
 * while starting or reading the stream clears _client, as SetNewInstance also does.
 */
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using Grpc.Net.Client;
using GrpcProto.Protos;
using Kernel.Base;
using Kernel.Helpers;
using Kernel.History;
using System;
using System.Collections.Generic;

namespace Kernel.AppClient

{
    public partial class MasterListenerClientHelper : BaseClient
    {
        protected override bool SetNewInstance()
        {
            _client = null;
            return Connected;
        }

        async void DownloadParcialHistoryFilesAsync(List<string> tagNames, DateTime startDate, DateTime endDate)
        {
            try
            {
                var request = new DownloadParcialHistoryFilesRequest();
                request.TagNames.Add(tagNames.ToArray());
                // Both dates go to UTC first because Timestamp.FromDateTime rejects DateTime
                // values whose Kind is not UTC.
                request.StartDate = Google.Protobuf.WellKnownTypes.Timestamp.FromDateTime(startDate.ToUniversalTime());
                request.EndDate = Google.Protobuf.WellKnownTypes.Timestamp.FromDateTime(endDate.ToUniversalTime());

                using (AsyncServerStreamingCall<DownloadParcialHistoryFilesReply> reply = Client.DownloadParcialHistoryFilesStream(request, null, null, default))
                {
                    try
                    {
                        await foreach (var response in reply.ResponseStream.ReadAllAsync())
                        {
                            var dicSection = ProtobufConverter.ConvertToDicHistoryItems(response.Items);
                            // Replies that convert to null are skipped, and the handler runs only
                            // if one is subscribed.
                            if (dicSection != null)
                                onProcessHistItemRedundancy?.Invoke(dicSection);
                        }
                    }
                    catch
                    {
                        // Errors are swallowed here because an async void method cannot return
                        // them to its caller.
                        _client = null;
                    }
                }
            }
            catch
            {
                _client = null;
            }
        }
    }
}
