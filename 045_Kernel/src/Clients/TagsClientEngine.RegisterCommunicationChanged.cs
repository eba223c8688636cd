/*
 * Subscribes to a server stream of communication-change notices for this viewer's tag manager and,
 * for each notice, asks the callback to reload tags for the name the notice reports. Because the
 * method is async void, the caller cannot await it, so every failure is handled here: an
 * ObjectDisposedException ends it silently and other exceptions are logged.
 */
using ConfigSuite.ProjectSettings;
using Grpc.Core;
using GrpcProto.Protos;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using System;
using System.Threading;

namespace Kernel.Clients
{
    public partial class TagsClientEngine : AbstractEngine
    {
        public async void RegisterCommunicationChanged(ServiceCommonTypes.Tags.ITagChangedCallback callback)
        {
            try
            {
                // Each call makes a new source, and cancelling retrieveTagsCancellation is how the read loop
                // below is stopped.
                retrieveTagsCancellation = new CancellationTokenSource();

                Metadata? headers = null;
                // With no headers and no deadline, the call stays open until the server ends the
                // stream or the token is cancelled.
                DateTime? deadline = null;
                CancellationToken cancellationToken = retrieveTagsCancellation.Token;
                using (var streamChecker = tagsServer.CheckCommunicationChangedStream(new CheckCommunicationChangedStreamRequest { Id = Kernel.Tag.ViewerTagManager.Id.ToString() }, headers, deadline, cancellationToken))
                {
                    try
                    {
                        CheckCommunicationChangedStreamReply message;
                        var e = streamChecker.ResponseStream.ReadAllAsync().GetAsyncEnumerator();
                        try
                        {
                            // Each await waits for the next reply, and the loop ends normally when
                            // the server completes the stream.
                            while (await e.MoveNextAsync())
                            {
                                message = e.Current;
                                callback.ReloadChangedTags(message.TmName, "");
                            }
                        }

                        finally
                        {
                            if (e != null)
                            {
                                await e.DisposeAsync();
                            }
                        }
                    }

                    catch
                    {
                        // Exceptions raised while reading, including those from a cancelled call,
                        // stop here after the stream is disposed and do not reach the logger
                        // below.
                        streamChecker?.Dispose();
                    }
                }
            }

            catch (ObjectDisposedException)
            {

            }

            catch (Exception ex)
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Info, RuntimeSource.Tags, "TagsClientEngine.RegisterCommunicationChanged", ex);
            }

        }
    }
}
