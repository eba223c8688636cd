/*
 * Streams tag connection names from a shared static queue to a gRPC client until the call is
 * cancelled, sending one name per write. The static constructor gives every static field of the
 * partial class its starting value once, so all calls share the same state. Each name is removed
 * as it is taken, so only one of several concurrent streams receives it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Grpc.Core;
using GrpcProto.Protos;
using Kernel.Collections;
using Kernel.Tag;
using ServiceCommonTypes.Tags;

namespace GrpcService.Services
{
    public partial class TagsService : Tags.TagsBase
    {
        /// <summary>
        /// Runs once before the type is first used; the fields it sets are shared by every call to
        /// the service.
        /// </summary>
        static TagsService()
        {
            eventsRegistered = false;
            stateInfoByTag = new Dictionary<string, List<StateInfoWithTypeServer>>();
            // Starts empty, so a new stream writes nothing until names are queued.
            changedTagNames = new List<string>();
            feederStream = null;
            feederChunk = null;
            eventStream = null;
            eventBytes = null;
            pendingStreams = new Dictionary<long, MemoryStream>();
            lastStreamId = 0;
            downloadStreams = new Dictionary<long, MemoryStream>();
            lastHandle = 0;
            eventsByTagKey = new Dictionary<TagKey, IEvent>();
            countsById = new Dictionary<int, int>();
            nextEventId = 0;
            engine = new TagsEngine();
            fileStream = null;
            pendingBuffer = null;
            allTagsStream = null;
            allTagsBuffer = null;
            commStream = null;
            commBytes = null;
            dynamicTagsStream = null;
            outputStream = null;
            outputBuffer = null;
            dynamicTagsBuffer = null;
            inputStream = null;
            managersBuffer = null;
            scratchStream = null;
            observedCallbacks = new PHIObservableCollection<ITagChangedCallback>();
        }

        public override async Task CheckCommunicationChangedStream(CheckCommunicationChangedStreamRequest request,
                                                                    IServerStreamWriter<CheckCommunicationChangedStreamReply> responseStream,
                                                                    ServerCallContext context)
        {
            try
            {
                // Polls until the client cancels; the token is checked only once per pass.
                while (!context.CancellationToken.IsCancellationRequested)
                {
                    string tag_connection_name = null;
                    // Runs at most once: it breaks after taking a name or at once when the list is
                    // empty.
                    while(true)
                    {
                        // Concurrent streams share the list, so reading index 0 and removing it
                        // under one lock stops two streams from taking the same name.
                        lock (changedTagNames)
                        {
                            if (changedTagNames.Count > 0)
                            {
                                tag_connection_name = changedTagNames[0];
                                changedTagNames.Remove(tag_connection_name);
                                break;
                            }
                        }
                        break;
                    }

                    // The name stays null when the list was empty, so no reply is written on that
                    // pass.
                    if (!string.IsNullOrEmpty(tag_connection_name))
                    {
                        await responseStream.WriteAsync(new CheckCommunicationChangedStreamReply
                        {
                            TmName = tag_connection_name
                        });
                    }
                    // One name per pass with a 10 ms pause means five queued names take at least
                    // 50 ms to send.
                    Thread.Sleep(10);
                }
            }
            catch(Exception ex)
            { 
            
            }
        }
    }
}
