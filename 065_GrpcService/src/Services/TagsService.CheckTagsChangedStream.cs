/*
 * Streams queued tag state changes to one gRPC client until the call is cancelled or fails. The
 * request Id is the key into the shared stateInfoByTag dictionary, whose lists are guarded by
 * locking the dictionary itself. Each pass empties the tag's list under that lock, then sends the
 * items outside it, disposes them and pauses briefly. Whatever way the loop ends, RemoveTagStates
 * is called for the tag.
 */
using GrpcProto.Protos;
using System.Collections.Generic;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using Grpc.Core;
using System;
using System.Runtime.CompilerServices;
using Kernel.Helpers;
using Kernel.Messages;
using ConfigSuite.ProjectSettings;
using System.Diagnostics;
using static GrpcProto.Protos.Tags;
using System.Buffers.Text;
using Kernel;
using ServiceCommonTypes.Tags;
using GrpcService.HelpersGrpc;

namespace GrpcService.Services
{
    public partial class TagsService : GrpcProto.Protos.Tags.TagsBase
    {
        public override async Task CheckTagsChangedStream(CheckTagsChangedStreamRequest request, IServerStreamWriter<CheckTagsChangedStreamReply> responseStream, ServerCallContext context)
        {
            string currentTagName = request.Id;
            try
            {
                try
                {
                    while (true)
                    {
                        List<StateInfoWithTypeServer> currentStateInfos = null;

                        // Cancellation is the only normal way out of the loop, so it is checked at
                        // the top of every pass.
                        if (context.CancellationToken.IsCancellationRequested == true)
                            break;

                        // TryEnter never waits: if the lock is busy, this pass sends nothing and
                        // the next pass tries again.
                        if (Monitor.TryEnter(stateInfoByTag))
                        {
                            try
                            {
                                if (stateInfoByTag.ContainsKey(currentTagName) == true)
                                {
                                    var queue = stateInfoByTag[currentTagName];
                                    if (queue.Count > 0)
                                    {
                                        // Copying and then clearing lets the write happen after
                                        // the lock is released, so the lock is never held across
                                        // an await.
                                        currentStateInfos = new List<StateInfoWithTypeServer>(queue);
                                        queue.Clear();
                                    }
                                }
                                else
                                {
                                    // The first time a tag is seen it gets an empty list, so later
                                    // passes find an entry for it.
                                    stateInfoByTag.Add(currentTagName, new List<StateInfoWithTypeServer>());
                                }
                            }
                            finally
                            {
                                Monitor.Exit(stateInfoByTag);
                            }
                        }

                        if (currentStateInfos != null)
                        {
                            CheckTagsChangedStreamReply response = new CheckTagsChangedStreamReply();
                            response.Info.Add(ConvertProtobuf.ConvertToListStateInfoWithTypeServerProto(currentStateInfos));
                            await responseStream.WriteAsync(response);

                            if (currentStateInfos != null)
                            {
                                // Items are disposed only after WriteAsync has finished with them.
                                foreach (StateInfoWithTypeServer info in currentStateInfos)
                                    info.Dispose();
                                currentStateInfos.Clear();
                            }
                        }

                        // This pause of about a millisecond keeps the polling loop from spinning.
                        Thread.Sleep(1);
                    }
                }
                catch (Exception ex)
                {
                    // Errors, including a failed write, are logged here and end the call normally
                    // instead of being rethrown.
                    RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.error, RuntimeSource.APP, $"CheckTagsChangedStream exception: {ex.Message}.\n{ex.StackTrace}");
                }
            }
            finally
            {
                // The outer finally runs on cancellation and on errors alike.
                RemoveTagStates(currentTagName);
            }
        }
    }
}
