using Grpc.Net.Client;
using GrpcProto;
using GrpcProto.Protos;
using System;
using System.Collections.Generic;
using Google.Protobuf.Collections;
using Kernel.Helpers;
using Grpc.Core;
using Metadata = Grpc.Core.Metadata;

namespace Kernel.AppClient
{
    public partial class MasterListenerClientHelper
    {
        /// <summary>
        /// Runs as async void, so the caller cannot await it or observe its errors. Every failure
        /// is caught below and only clears the client instance.
        /// </summary>
        public async void SuscribeToPartialHistFileDownloadStream(List<string> tagNames, DateTime startDate, DateTime endDate)
        {
            try
            {
                //sets the new client instance
                if (!SetNewInstance())
                {
                    throw new Exception("No client available in the current selected config.");
                }

                // Both bounds are converted to universal time before building the Timestamps,
                // because Timestamp.FromDateTime rejects a DateTime whose Kind is not Utc.
                using var downloadStream = Client.DownloadParcialHistoryFilesStream(new DownloadParcialHistoryFilesRequest() { TagList = { tagNames }, StartTime = Google.Protobuf.WellKnownTypes.Timestamp.FromDateTime(startDate.ToUniversalTime()), EndTime = Google.Protobuf.WellKnownTypes.Timestamp.FromDateTime(endDate.ToUniversalTime()) });
                while (await downloadStream.ResponseStream.MoveNext())
                {
                    //after the last item has been sent, we finalize the streaming suscription
                    var historyItems = Kernel.Helpers.ProtobufConverter.ConvertToDicHistoryItems(downloadStream.ResponseStream.Current.Items);
                    // A null conversion result ends the subscription, even if the server still has
                    // messages queued.
                    if (historyItems == null)
                    {
                        break;
                    }

                    //now send items to subscribed listeners
                    try
                    {
                        // Copying the event to a local first keeps an unsubscribe between the null
                        // check and the call from causing a null invocation.
                        OnProcessHistItemRedundancyHandler handler = onProcessHistItemRedundancy;
                        if (handler != null)
                        {
                            // Listener exceptions are swallowed here, so a failing subscriber
                            // neither stops the stream nor clears the client.
                            handler(historyItems);
                        }
                    }
                    catch (Exception)
                    {

                    }
                }

            }
            catch
            {
                //if client is unable to send, it must not crash.
                //we assign null to the instance, so other modules can detect that instance
                //is no attached, and should do a new connection
                _client = null;
            }
        }

        /// <summary>
        /// Unlike the partial download, this never calls SetNewInstance, so it relies on Client
        /// already being set. If Client is null or the call fails, the catch clears the instance.
        /// </summary>
        public async void DownloadHistoryFiles(Dictionary<string, long> dic)
        {
            try
            {
                using var downloadStream = Client.DownloadHistoryFilesStream(new DownloadHistoryFilesRequest() { HistoryFilesNames = { dic } });
                while (await downloadStream.ResponseStream.MoveNext())
                {
                    //after the last item has been sent, we finalize the streaming suscription
                    var historyItems = Kernel.Helpers.ProtobufConverter.ConvertToDicHistoryItems(downloadStream.ResponseStream.Current.Items);
                    if (historyItems == null)
                    {
                        break;
                    }

                    //now send items to subscribed listeners
                    OnProcessHistItemRedundancyHandler handler = onProcessHistItemRedundancy;
                    if (handler != null)
                    {
                        // With no guard here, a listener exception leaves the loop and clears the
                        // client instance.
                        handler(historyItems);
                    }
                }

            }
            catch
            {
                //if client is unable to send, it must not crash.
                //we assign null to the instance, so other modules can detect that instance
                //is no attached, and should do a new connection
                _client = null;
            }
        }

    }
}
