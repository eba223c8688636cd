/*
 * Carries log messages between the in-process logger and gRPC clients. Register creates one static
 * queue and subscribes a handler that appends each output or runtime MessageData to it, and
 * clients poll hasMessages and drain batches with getMessages. The outputMessage calls route
 * client messages into local logging. UpdateRuntimeLogger applies new settings and flags every
 * open CheckLogInformationChangedStream id, and each of those streams watches its flag and pushes
 * the current settings to its client. Register must run before the queue-based calls so that
 * gqueue exists.
 */
using ConfigSuite.ProjectSettings;
using Grpc.Core;
using GrpcProto.Protos;
using GrpcService.HelpersGrpc;
using Kernel.Helpers;
using Kernel.Messages;
using Microsoft.Extensions.Logging;

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Logger = Kernel.Helpers.Logger;
using LogLevel = ConfigSuite.ProjectSettings.LogLevel;

namespace GrpcService.Services
{

    /// <summary>
    /// LoggerService class for processing messages from runtime to TELROLIO
    /// </summary>
    public class LoggerService : GrpcProto.Protos.Logger.LoggerBase
    {
        //Members

        private readonly ILogger<LoggerService> _logger;

        /// <summary>
        /// Static, so all service instances share it; it stays null until Register, and until then
        /// OnRuntimeOutputMessage drops incoming messages.
        /// </summary>
        private static RoundQueue<MessageData> gqueue;

        /// <summary>
        /// Maps each open stream's request id to whether a logger update is pending for it; writes
        /// lock the dictionary itself.
        /// </summary>
        private static Dictionary<string, bool> runtimeUpdateInfo = new Dictionary<string, bool>();

        public LoggerService(ILogger<LoggerService> logger)
        {
            _logger = logger;

            // Both registrations use the same handler, so output and runtime messages land in the
            // one queue.
            MessageData.RegisterOnOutputMessage(OnRuntimeOutputMessage);
            MessageData.RegisterOnRuntimeMessage(OnRuntimeOutputMessage);
        }

        public static void Register()
        {
            gqueue = new RoundQueue<MessageData>(2000);
            MessageData.RegisterOnOutputMessage(OnRuntimeOutputMessage);
            MessageData.RegisterOnRuntimeMessage(OnRuntimeOutputMessage);
        }

        public override Task<hasMessagesReply> hasMessages(hasMessagesRequest request, ServerCallContext context)
        {
            return Task.FromResult(new hasMessagesReply { HasMessages = gqueue.Count > 0 });
        }
        public override Task<getMessagesReply> getMessages(getMessagesRequest request, ServerCallContext context)
        {
            MessageDataProto[] messageDatas = new MessageDataProto[0];

            try
            {
                lock (gqueue)
                {
                    // Takes at most 100 per call: with 250 queued, the first call returns 100 and
                    // leaves 150. The lock matches the one in OnRuntimeOutputMessage, so
                    // enqueueing and dequeueing do not interleave.
                    int count = Math.Min(100, gqueue.Count);
                    messageDatas = new MessageDataProto[count];

                    for (int i = 0; i < count; i++)
                    {
                        var item = gqueue.Dequeue();
                        messageDatas[i] = ConvertProtobuf.ConvertToMessageDataProto(item);
                    }
                }
            }
            catch { }

            // If an exception is thrown before the array is replaced, the reply carries the empty
            // array.
            return Task.FromResult(new getMessagesReply { Messages = { messageDatas } });
        }

        #region Output Message

        public override Task<outputMessageReply> outputMessage(outputMessageRequest request, ServerCallContext context)
        {
            Logger.Log(LogLevel.MessageSeverity.NORMAL, request.Message);

            return Task.FromResult(new outputMessageReply { });
        }
        public override Task<outputMessage1Reply> outputMessage1(outputMessage1Request request, ServerCallContext context)
        {
            // When conversion gives null, nothing is logged, but an empty reply is still returned.
            MessageData message = ConvertProtobuf.ConvertToMessageDataProto(request.Message);

            if (message != null)
            {
                if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                {
                    // In runtime mode a missing reference, or one of another type, is replaced
                    // with a RuntimeReference of UNKNOWN source before logging at the message's
                    // own severity.
                    if (message.m_Reference == null || !(message.m_Reference is RuntimeReference))
                    {
                        message.m_Reference = new RuntimeReference { Source = RuntimeSource.UNKNOWN };
                    }

                    RuntimeLogger.Log(message.m_Severity, message);
                }
                else
                {
                    // Outside runtime mode every message is logged at NORMAL, whatever its own
                    // severity.
                    Logger.Log(LogLevel.MessageSeverity.NORMAL, message);

                }
            }

            return Task.FromResult(new outputMessage1Reply { });
        }

        #endregion


        #region Message Logger Update

        public override Task<UpdateRuntimeLoggerReply> UpdateRuntimeLogger(UpdateRuntimeLoggerRequest request, ServerCallContext context)
        {
            Logger.UpdateRuntimeLogger(request);

            // Flagging every registered id makes each open stream send the new settings on its
            // next poll.
            lock (runtimeUpdateInfo)
            {
                foreach (var key in runtimeUpdateInfo.Keys)
                {
                    runtimeUpdateInfo[key] = true;
                }
            }
            return Task.FromResult(new UpdateRuntimeLoggerReply { });
        }
        /// <summary>
        /// The argument is cast to MessageData, so any other type throws InvalidCastException.
        /// </summary>
        private static void OnRuntimeOutputMessage(object messageData)
        {
            RoundQueue<MessageData> queue;

            // Copying the static reference makes the null check and the lock use the same object.
            queue = gqueue;

            if (queue != null)
            {
                lock (queue)
                {
                    queue.RoundlyEnqueue((MessageData)messageData);
                }
            }
        }

        public override async Task CheckLogInformationChangedStream(
             CheckLogInformationChangedStreamRequest request,
             IServerStreamWriter<UpdateRuntimeLoggerRequest> responseStream,
             ServerCallContext context)
        {
            // A second stream that sends the same id shares this one dictionary entry and resets
            // its flag.
            string id = request.Id;

            try
            {
                try
                {
                    if (runtimeUpdateInfo == null)
                    {
                        runtimeUpdateInfo = new Dictionary<string, bool>();
                    }

                    Dictionary<string, bool> dic = runtimeUpdateInfo;

                    lock (dic)
                    {
                        if (dic.ContainsKey(id))
                        {
                            dic[id] = false;
                        }
                        else
                        {
                            dic.Add(id, false);
                        }
                    }

                    CancellationToken token = context.CancellationToken;

                    // Polls about every 500 ms until the call is cancelled.
                    while (!token.IsCancellationRequested)
                    {
                        if (runtimeUpdateInfo.TryGetValue(id, out var updateInfo) && updateInfo)
                        {
                            Dictionary<string, bool> changed = runtimeUpdateInfo;

                            lock (changed)
                            {
                                // The flag is cleared before the write, so an update that arrives
                                // during the write sets it again and causes another send.
                                changed[id] = false;
                            }

                            UpdateRuntimeLoggerRequest reply = Logger.CreateUpdateRuntimeLoggerRequest();
                            await responseStream.WriteAsync(reply);
                        }

                        Thread.Sleep(500);
                        token = context.CancellationToken;
                    }
                }
                catch { }
            }
            finally
            {
                // Remove id
                Dictionary<string, bool> dic = runtimeUpdateInfo;

                // The id is removed on every exit, whether by cancellation or by an exception
                // swallowed above, so later updates no longer flag this stream.
                lock (dic)
                {
                    if (dic.ContainsKey(id))
                    {
                        dic.Remove(id);
                    }
                }
            }
        }
        #endregion
    }
}
