/*
 * Implements a gRPC logging service whose per-call instances share static state. Register creates
 * a 2000-entry message queue and hooks both MessageData output callbacks into it. Clients poll
 * hasMessages and getMessages to drain that queue. outputMessage and outputMessage1 push client
 * messages into the local loggers. UpdateRuntimeLogger applies new logger settings and flags every
 * open stream, and each CheckLogInformationChangedStream call polls its flag and pushes the
 * current settings. Register must run before hasMessages or getMessages touch the queue.
 */
using ConfigSuite;
using GrpcProto.Protos;
using GrpcService.HelpersGrpc;
using Grpc.Core;
using Kernel.Helpers;
using Kernel.Messages;
using System;
using System.Threading;
using System.Threading.Tasks;
using ConfigSuite.ProjectSettings.LogLevel;
using static Kernel.Messages.MessageData;
using Microsoft.Extensions.Logging;
using Logger = Kernel.Helpers.Logger;

namespace GrpcService.Services
{
    public class LoggerService : GrpcProto.Protos.Logger.LoggerBase
    {
        private readonly ILogger<LoggerService> _logger;

        /// <summary>
        /// Holds the messages waiting for clients to fetch. It is created only by Register, and all
        /// enqueue and dequeue work locks on this instance.
        /// </summary>
        static RoundQueue<MessageData> s_ClientMessages;
        /// <summary>
        /// Maps each streaming client id to a flag that is true when logger settings changed after
        /// that stream last sent them. This instance is also the lock for s_WatcherOwners.
        /// </summary>
        static System.Collections.Generic.Dictionary<string, bool> Watcher = new ();
        /// <summary>
        /// Maps each streaming client id to the stream that currently owns its Watcher entry.
        /// Guarded by the Watcher lock.
        /// </summary>
        static System.Collections.Generic.Dictionary<string, object> s_WatcherOwners = new ();
        
        public LoggerService(ILogger<LoggerService> logger)
        {
            _logger = logger;
        }

        public static void Register()
        {
            s_ClientMessages = new RoundQueue<MessageData>(2000);

            // Output and runtime messages feed the same queue, so clients receive both in arrival
            // order.
            MessageData.RegisterOnOutputMessage((f) => OutputMessageStatic(f));
            MessageData.RegisterOnRuntimeMessage((f) => OutputMessageStatic(f));
        }

        public override Task<hasMessagesReply> hasMessages(hasMessagesRequest request, ServerCallContext context)
        {
            // Reads the count without taking the queue lock.
            return Task.FromResult(new hasMessagesReply { HasMessages = s_ClientMessages.Count > 0 });
        }
        public override Task<getMessagesReply> getMessages(getMessagesRequest request, ServerCallContext context)
        {
            MessageDataProto[] protoMsgs = new MessageDataProto[0];
            try
            {
                lock (s_ClientMessages)
                {
                    // Each call returns at most 100 messages. For example, 250 queued messages
                    // come back over three calls as 100, 100 and 50.
                    int count = Math.Min(100, s_ClientMessages.Count);
                    protoMsgs = new MessageDataProto[count];
                    for (int i = 0; i < count; i++)
                    {
                        MessageData msg = s_ClientMessages.Dequeue();
                        // Convert MessageData into protobuffer format
                        protoMsgs[i] = ConvertProtobuf.ConvertToMessageDataProto(msg);
                    }
                }
            }
            catch { }

            return Task.FromResult(new getMessagesReply
            {
                Messages = { protoMsgs }
            });
        }

        public override Task<outputMessageReply> outputMessage(outputMessageRequest request, ServerCallContext context)
        {
            // Plain-text messages are always logged at Info severity.
            Logger.Log(MessageSeverity.Info, request.Message);
            return Task.FromResult(new outputMessageReply());
        }

        public override Task<outputMessage1Reply> outputMessage1(outputMessage1Request request, ServerCallContext context)
        {
            // Convert protobuffer format into MessageData
            MessageData msg = ConvertProtobuf.ConvertToMessageDataProto(request.Message);

            // If the conversion gives null, nothing is logged and an empty reply is returned.
            if (msg == null)
                return Task.FromResult(new outputMessage1Reply());

            // Check runtime mode
            if (RuntimeConfiguration.Program.IsRuntime)
            {
                // Enforce server-specific metadata
                if (msg.m_Reference == null || msg.m_Reference is not RuntimeReference)
                {
                    // Any missing or non-runtime reference is replaced with a System-sourced one,
                    // so RuntimeLogger only receives RuntimeReference data.
                    msg.m_Reference = new RuntimeReference
                    {
                        Source = RuntimeSource.System
                    };
                }

                // Runtime mode keeps the client's own severity, while the other branch logs at
                // Info.
                RuntimeLogger.Log(msg.m_Severity, msg);
            }
            else
            {
                Logger.Log(MessageSeverity.Info, msg);
            }

            return Task.FromResult(new outputMessage1Reply());
        }

        public override Task<UpdateRuntimeLoggerReply> UpdateRuntimeLogger(UpdateRuntimeLoggerRequest request, ServerCallContext context)
        {
            // Settings are applied before the flags are raised. A stream that sees its flag
            // therefore builds its update from the new settings.
            Logger.UpdateRuntimeLogger(request);
            lock (Watcher)
            {
                foreach (string id in Watcher.Keys)
                {
                    Watcher[id] = true;
                }
            }

            return Task.FromResult(new UpdateRuntimeLoggerReply { });
        }

        private static void OutputMessageStatic(object objMsg)
        {
            // Messages that arrive before Register has run are dropped.
            if (s_ClientMessages == null)
                return;

            lock (s_ClientMessages)
            {
                s_ClientMessages.RoundlyEnqueue((MessageData)objMsg);
            }
        }

        #region Server Streaming

        public override async Task CheckLogInformationChangedStream(CheckLogInformationChangedStreamRequest request, IServerStreamWriter<UpdateRuntimeLoggerRequest> responseStream, ServerCallContext context)
        {
            var id = request.Id;
            // This per-call token tells this stream apart from a later stream that reuses the same
            // id.
            var owner = new object();
            try
            {
                if (Watcher == null)
                    Watcher = new ();
                lock (Watcher)
                {
                    // The newest stream for an id takes ownership, and its flag starts false, so
                    // it only sends after a later settings update.
                    s_WatcherOwners[id] = owner;
                    if (!Watcher.ContainsKey(id))
                    {
                        Watcher.Add(id, false);
                    }
                    else
                    {
                        Watcher[id] = false;
                    }
                }
                // Polls every 500 ms until the client cancels the call. Cancellation or a failed
                // write ends the loop, and the exception is swallowed.
                while (!context.CancellationToken.IsCancellationRequested)
                {
                    // Reads the flag under the lock, then clears it under the lock before
                    // writing. An update that lands between the read and the clear is merged into
                    // this send.
                    bool haschanged = false;
                    lock (Watcher)
                    {
                        Watcher.TryGetValue(id, out haschanged);
                    }
                    if (haschanged)
                    {
                        lock (Watcher)
                        {
                            Watcher[id] = false;
                        }
                        var request2 = Logger.CreateUpdateRuntimeLoggerRequest();
                        await responseStream.WriteAsync(request2);
                    }
                    Thread.Sleep(500);
                }
            }
            catch
            {
                
            }
            finally
            {
                // Removes the id when the stream ends for any reason, unless a later stream
                // reusing the same id now owns the entry.
                lock (Watcher)
                {
                    // For example, stream A opens with id "x", then stream B opens with "x" and
                    // replaces the owner. When A ends, B's entry is kept, and it is removed only
                    // when B ends.
                    if (s_WatcherOwners.TryGetValue(id, out object current) && current == owner)
                    {
                        Watcher.Remove(id);
                        s_WatcherOwners.Remove(id);
                    }
                }
            }
        }
        #endregion
    }
}
