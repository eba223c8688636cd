/*
 * Downloads event items for a set of event files over a gRPC server stream and raises
 * OnProcessEventItemRedundancyEvent once per received reply batch. Any exception while opening or
 * reading the stream sets _client to null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Kernel.AppClient
{
    using Grpc.Core;
    using Kernel.Helpers;
    using GrpcProto.Protos;

    public partial class MasterListenerClientHelper
    {
        /// <summary>
        /// Being async void, callers cannot await completion; every dictionary entry is copied into
        /// the request's file-name map.
        /// </summary>
        public async void DownloadEventFiles(Dictionary<string, long> dic)
        {
            try
            {
                using (var call = this.Client.DownloadEventFilesStream(new DownloadEventFilesRequest
                {
                    EventFilesNames = {
                        dic
                    }
                }))
                {
                    try
                    {
                        await foreach (var reply in call.ResponseStream.ReadAllAsync())
                        {
                            // Batches are converted and raised in arrival order.
                            var events = ProtobufConverter.ConvertToListEventItems(reply.Items.ToList());
                            OnProcessEventItemRedundancyEvent?.Invoke(events);
                        }
                    }
                    catch
                    {
                        // A mid-stream failure leaves earlier batches already delivered.
                        this._client = null;
                    }
                }
            }
            catch
            {
                this._client = null;
            }
        }

    }
}
