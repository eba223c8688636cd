#region

using ConfigSuite.ProjectSettings;
using ConfigSuite.RuntimeConfiguration;
using Grpc.Core;
using GrpcProto.Protos;
using Kernel.Helpers;
using Kernel.Messages;
using System.Collections.Concurrent;

#endregion

namespace Kernel.Clients
{
    /// <summary>
    /// Static holder for one shared gRPC client and the token source of the single command stream;
    /// all members act on that shared state.
    /// </summary>
    public class ClientsServiceClient
    {
        private static GrpcProto.Protos.Clients.ClientsClient? _Client = null;
        private static CancellationTokenSource? TokenSource = null;
        public static GrpcProto.Protos.Clients.ClientsClient Client
        {
            get
            {
                // Created lazily on first use with an infinite channel timeout; each unary call
                // below sets its own 60 s deadline instead.
                _Client ??= new GrpcProto.Protos.Clients.ClientsClient(GrpcCertificateHelper.CreateNewGrpcChannel(Timeout.InfiniteTimeSpan));

                return _Client;
            }
        }

        public static void Close()
        {
            if (_Client != null)
            {
                // Dropping the reference makes the next Client access build a new channel.
                _Client = null;
            }
        }
        public static List<string>? GetConnectedViewers(bool formatted)
        {
            List<string>? list = null;
            try
            {
                var result = Client.GetConnectedViewers(new GetConnectedViewersRequest() { Formatted = formatted }, deadline: DateTime.UtcNow.AddMilliseconds(60000));

                list = result.Viewers.ToList();
            }
            catch (Exception ex)
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, $"{nameof(ClientsServiceClient)}.{nameof(GetConnectedViewers)}: {ex.Message}");
            }
            // Null means the call failed and was logged, as distinct from an empty list when no
            // viewers are connected.
            return list;
        }
        public static void DisconnectViewerByIp(string ip)
        {
            try
            {
                var result = Client.DisconnectViewerByIp(new DisconnectViewerByIpRequest() { Ip = ip }, deadline: DateTime.UtcNow.AddMilliseconds(60000));
            }
            catch (Exception ex)
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, $"{nameof(ClientsServiceClient)}.{nameof(DisconnectViewerByIp)}: {ex.Message}");
            }
        }
        public static void DisconnectViewerById(string id)
        {
            try
            {
                var result = Client.DisconnectViewerById(new DisconnectViewerByIdRequest() { Id = id }, deadline: DateTime.UtcNow.AddMilliseconds(60000));
            }
            catch (Exception ex)
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, $"{nameof(ClientsServiceClient)}.{nameof(DisconnectViewerById)}: {ex.Message}");
            }
        }
        public static async Task CheckCommandsFromRuntime()
        {
            // Replaced on every call, so CloseCheckCommandsFromRuntime only cancels the most
            // recently started stream.
            TokenSource = new CancellationTokenSource();

            using (var call = Client.CheckCommandsFromRuntimeStream(new CheckCommandsFromRuntimeStreamRequest() { Id = Program.ProcessGuid.ToString() }, cancellationToken: TokenSource!.Token))
            {
                try
                {
                    // Runs until the server ends the stream, the token is cancelled or the read
                    // fails.
                    await foreach (var item in call.ResponseStream.ReadAllAsync(TokenSource.Token))
                    {
                        if (TokenSource?.IsCancellationRequested == true)
                        {
                            TokenSource.Token.ThrowIfCancellationRequested();
                        }

                        try
                        {
                            // A failing command is swallowed so one bad item does not end the
                            // stream.
                            ClientsHelper.FireCommand((RuntimeCommandsEnum)item.Command, null);
                        }
                        catch
                        {
                        }
                    }
                }
                catch
                {
                    call?.Dispose();
                    // After cancellation or any stream error the client is dropped so the next
                    // call reconnects on a fresh channel.
                    TokenSource = null;
                    _Client = null;
                }
            }
        }

        public static void CloseCheckCommandsFromRuntime()
        {
            if (TokenSource != null)
            {
                TokenSource.Cancel();
            }
        }
    }
}
