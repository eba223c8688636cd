/*
 * Keeps a server-streaming gRPC subscription to tag changes open and passes each changed tag to
 * the engine's change handler, marking the engine online while the stream is read. It stores a
 * fresh cancellation source on the engine, opens the stream with the viewer's id, reads replies
 * until the stream ends or throws, and clears the online flag on every exit.
 */
using Grpc.Core;
using Kernel.Engine;
using Kernel.Helpers;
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
                // Each call replaces the shared source, so cancelling that field cancels this
                // stream's call.
                engine.updateCancellation = new CancellationTokenSource();

                using var serverStream = engine.tagsServer.CheckTagsChangedStream(new GrpcProto.Protos.CheckTagsChangedStreamRequest { Id = ViewerTagManager.Id.ToString() }, cancellationToken: engine.updateCancellation.Token);

                try
                {
                    // Set only after the stream call returns, before any reply arrives.
                    engine._isTagsOnline = true;

                    engine.CheckCommunicationTagsIsOnline();

                    await foreach (var reply in serverStream.ResponseStream.ReadAllAsync())
                    {
                        List<StateInfoWithTypeServer> stateInfoWithTypeServer = ProtobufConverter.ConvertToListStateInfoWithTypeServer(reply.Info.ToList());

                        // A null conversion result skips the whole reply.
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
                // Runs after a normal end, a cancellation or an error.
                engine._isTagsOnline = false;
            }
        }

    }
}
