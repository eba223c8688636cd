/*
 * Wraps a gRPC logging service in static calls that share one lazily created client. Each unary
 * call gets a deadline 60 seconds after the current UTC time, and a failure there drops the client
 * so the next access to Client builds a new channel. getMessages returns null on failure, while
 * the send methods swallow errors. CheckLoggerInfoChanged keeps a server stream open and applies
 * each pushed logger update locally until CloseCheckLoggerInfoChanged cancels it.
 */
using Grpc.Core;
using GrpcProto.Protos;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;

namespace Kernel.AppClient
{
    /// <summary>
    /// 功能：提供日志访问服务的客户端功能
    /// </summary>
    public abstract class LoggerServiceClientHelper
    {
        private static GrpcProto.Protos.Logger.LoggerClient _Client;
        public static GrpcProto.Protos.Logger.LoggerClient Client
        {
            get
            {
                // Built on first use, and again after any catch below sets _Client to null.
                if (_Client == null)
                    _Client = new GrpcProto.Protos.Logger.LoggerClient(GrpcCertificateHelper.CreateGrpcChannel(false));
                return _Client; 
            }
        }

        /// <summary>
        /// Added to DateTime.UtcNow on each call, so a call started at time t must finish by t + 60
        /// s or it throws and the client is reset.
        /// </summary>
        private static int TimeoutMs = 60000;

        public static MessageData[] getMessages()
        {
            try
            {
                getMessagesRequest request = new getMessagesRequest();

                DateTime dt = DateTime.UtcNow;
                // The reply's proto messages are converted into a MessageData array before
                // returning.
                return Client.getMessages(request, null, dt.AddMilliseconds(TimeoutMs)).Messages.ToArray().ConvertToMessageDatasProto();
            }
            catch (Exception ex)
            {
                // Clearing the field makes the next Client access open a fresh channel; the caller
                // gets null.
                _Client = null;
            }
            return null;
        }

        public static void outputMessage(string message)
        {
            try
            {
                outputMessageRequest request = new outputMessageRequest();
                request.Message = message;

                DateTime dt = DateTime.UtcNow;
                Client.outputMessage(request, null, dt.AddMilliseconds(TimeoutMs));
            }
            catch (Exception ex)
            {
                _Client = null;
            }
        }

        public static void outputMessage(MessageData message)
        {
            try
            {
                outputMessage1Request request = new outputMessage1Request();
                request.Message = message.ConvertToMessageDataProto();

                DateTime dt = DateTime.UtcNow;
                Client.outputMessage1(request, null, dt.AddMilliseconds(TimeoutMs));
            }
            catch (Exception ex)
            {
                _Client = null;
            }
        }

        public static void UpdateRuntimeLogger()
        {
            try
            {
                UpdateRuntimeLoggerRequest request = Kernel.Helpers.Logger.CreateUpdateRuntimeLoggerRequest();
                DateTime dt = DateTime.UtcNow;
                Client.UpdateRuntimeLogger(request, null, dt.AddMilliseconds(TimeoutMs));
            }
            catch
            {
                _Client = null;
            }
        }

        /// <summary>
        /// Shared with CloseCheckLoggerInfoChanged and replaced on every start, so Close cancels
        /// only the most recent stream.
        /// </summary>
        private static CancellationTokenSource cancellationTokenSource;
        /// <summary>
        /// async void, so callers cannot await it; it runs until the stream ends, fails or is
        /// cancelled, and catches its own exceptions.
        /// </summary>
        public static async void CheckLoggerInfoChanged()
        {
            try
            {
                cancellationTokenSource = new CancellationTokenSource();
                using AsyncServerStreamingCall<UpdateRuntimeLoggerRequest> call = Client.CheckLogInformationChangedStream(new CheckLogInformationChangedStreamRequest()
                {
                    Id = ViewerTagManager.Id.ToString()
                }, cancellationToken: cancellationTokenSource.Token);

                try
                {
                    await foreach (UpdateRuntimeLoggerRequest item in call.ResponseStream.ReadAllAsync())
                    {
                        // Stops work on an item that arrives after cancellation was requested; the
                        // throw lands in the catch below.
                        cancellationTokenSource?.Token.ThrowIfCancellationRequested();
                        Kernel.Helpers.Logger.UpdateRuntimeLogger(item);
                    }
                }
                catch
                {
                    // A deliberate cancel also ends up here, so stopping the stream clears the
                    // token source and resets the client too.
                    call?.Dispose();
                    cancellationTokenSource = null;
                    _Client = null;
                }

            }
            catch
            {
            }

        }

        public static void CloseCheckLoggerInfoChanged()
        {
            // Has no effect if no stream was started or the last one already ended with an error,
            // since the field is then null.
            cancellationTokenSource?.Cancel();
        }
    }
}
