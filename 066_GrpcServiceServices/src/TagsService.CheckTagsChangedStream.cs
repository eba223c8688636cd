/*
 * Polls one client's queue of tag state changes in dicCurrentValuesOfSubscriptions, which is
 * shared with the rest of TagsService, and writes each non-empty batch to the gRPC response
 * stream. Each pass copies the batch while holding the dictionary's lock and writes it after
 * releasing the lock. ClearSubscriptions runs for the client id whenever the loop ends.
 */
using ConfigSuite.ProjectSettings.LogLevel;
using Grpc.Core;
using GrpcProto.Protos;
using GrpcService.HelpersGrpc;
using Kernel.Helpers;
using Kernel.Messages;
using ServiceCommonTypes.Tags;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace GrpcService.Services
{
    /// <summary>
    ///  Сервис, обрабатывающий запросы к модулю тегов
    /// </summary>
    public partial class TagsService : global::GrpcProto.Protos.Tags.TagsBase
    {

        /// <summary>
        /// Streams one client's tag changes until the call is cancelled or a write fails. The
        /// client's queue in dicCurrentValuesOfSubscriptions is keyed by request.Id and created on the first
        /// pass if absent.
        /// </summary>
        public override async Task CheckTagsChangedStream(CheckTagsChangedStreamRequest request, IServerStreamWriter<CheckTagsChangedStreamReply> responseStream, ServerCallContext context)
        {
            string uId;
            List<StateInfoWithTypeServer> forSend;

            try
            {
                uId = request.Id;

                while (true)
                {
                    // Cancellation is checked once per pass, so a cancelled call exits after at
                    // most the current write and the short pause.
                    var cancellationToken = context.CancellationToken;

                    if (cancellationToken.IsCancellationRequested)
                        break;

                    // Reset on every pass so that a batch already sent is not resent when the lock
                    // is missed or the queue is empty.
                    forSend = null;

                    // TryEnter does not wait: if another thread holds the dictionary, this pass
                    // sends nothing and the loop tries again after the pause.
                    if (Monitor.TryEnter(dicCurrentValuesOfSubscriptions))
                    {
                        try
                        {
                            if (dicCurrentValuesOfSubscriptions.ContainsKey(uId))
                            {
                                var changesInfo = dicCurrentValuesOfSubscriptions[uId];
                                if (changesInfo.Count > 0)
                                {
                                    // Copy and clear under the same lock, so changes added after
                                    // this point fall into the next batch and are not sent twice.
                                    forSend = new List<StateInfoWithTypeServer>(changesInfo);
                                    changesInfo.Clear();
                                }
                            }
                            else
                            {
                                // The first pass for a new id only registers an empty queue;
                                // nothing is sent until a later pass finds entries in it.
                                dicCurrentValuesOfSubscriptions.Add(uId, new List<StateInfoWithTypeServer>());
                            }
                        }
                        finally
                        {
                            Monitor.Exit(dicCurrentValuesOfSubscriptions);
                        }
                    }

                    if (forSend != null)
                    {
                        var reply = new CheckTagsChangedStreamReply();
                        reply.Info.AddRange(ConvertProtobuf.ConvertToListStateInfoWithTypeServerProto(forSend));
                        // The write is awaited after the lock is released, so the dictionary is
                        // not held while waiting on the network.
                        await responseStream.WriteAsync(reply);

                        // Items are disposed only after the reply has been built from them and
                        // written.
                        foreach (var stateInfoWithTypeServer in forSend)
                        {
                            stateInfoWithTypeServer.Dispose();
                        }
                        forSend.Clear();
                    }

                    // Pauses the thread for about a millisecond between passes, which limits how
                    // fast the loop spins when nothing is queued.
                    Thread.Sleep(1);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a failed write, is logged here and ends the stream
                // instead of reaching gRPC.
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, $"CheckTagsChangedStream exception: {ex.Message}.\n{ex.StackTrace}");
            }
            finally
            {
                // Runs on every exit, whether from cancellation or from an error.
                ClearSubscriptions(request.Id);
            }

        }

    }
}
