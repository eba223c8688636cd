using ConfigurationSub.Models;
using Grpc.Core;
using GrpcClientLib;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Managers;
using Kernel.Tag;
using Microsoft.CodeAnalysis.CSharp;
using ServiceCommonTypes.Tags;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Timers;
using static Grpc.Core.Metadata;

namespace Kernel.Clients
{
    public partial class TagsClientEngine : AbstractEngine
    {
        async void CheckTagsIsOnline()
        {
            var engine = this;

            try
            {
                // A fresh token source per subscription; cancelling it ends both the tag stream
                // and the communication stream started below.
                engine._cancellationTokenSource = new CancellationTokenSource();

                using var serverStream = engine._tagsClient.CheckTagsChangedStream(new GrpcProto.Protos.CheckTagsChangedStreamRequest { Id = ViewerTagManager.Id.ToString() }, cancellationToken: engine._cancellationTokenSource.Token);

                try
                {
                    // The flag is set once the call is created, before any reply arrives, and is
                    // cleared in the finally block whenever the stream ends, faults or is
                    // cancelled.
                    engine._isTagsOnline = true;

                    // Not awaited: the communication stream runs alongside the tag stream loop.
                    engine.CheckCommunicationTagsIsOnline();

                    await foreach (var reply in serverStream.ResponseStream.ReadAllAsync())
                    {
                        List<StateInfoWithTypeServer> stateInfoWithTypeServer = ProtobufConverter.ConvertToListStateInfoWithTypeServer(reply.Info.ToList());

                        // A null conversion result is skipped, so that reply produces no
                        // callbacks.
                        if (stateInfoWithTypeServer != null)
                        {
                            foreach (var tag in stateInfoWithTypeServer)
                            {
                                engine.ProcessTagChangedCallback(tag);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (serverStream != null)
                        serverStream.Dispose();
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                engine._isTagsOnline = false;
            }
        }

        /// <summary>
        /// Runs fire-and-forget as async void, so exceptions are swallowed here rather than
        /// reaching the tag stream loop. It reuses the current cancellation token, so it must be
        /// started after that source has been created.
        /// </summary>
        async void CheckCommunicationTagsIsOnline()
        {
            var engine = this;

            try
            {
                using var serverStream = engine._tagsClient.CheckCommunicationChangedStream(new GrpcProto.Protos.CheckCommunicationChangedStreamRequest { Id = ViewerTagManager.Id.ToString() }, cancellationToken: engine._cancellationTokenSource.Token);

                await foreach (var reply in serverStream.ResponseStream.ReadAllAsync())
                {
                    // Each reply is handled in its own try block, so one bad reply does not end
                    // the communication stream.
                    try
                    {
                        List<CommunicationInfo> communicationInfo = new List<CommunicationInfo>();

                        communicationInfo = ProtobufConverter.ConvertToListCommunicationInfo(reply.Info.ToList());

                        foreach (var com in communicationInfo)
                        {
                            // Handlers receive a copy holding only Name, Id and IsOnline.
                            engine.ProcessCommunicationChangedCallback(new CommunicationInfo
                            {
                                Name = com.Name,
                                Id = com.Id,
                                IsOnline = com.IsOnline
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
    }
}
