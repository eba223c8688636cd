/*
 * Asks a gRPC Services endpoint to run a named service through a cached stub that is dropped after
 * every call, so each call builds a new channel.
 */
using ConfigSuite.ProjectSettings;
using Grpc.Core;
using GrpcProto;
using GrpcProto.Protos;
using Protos = GrpcProto.Protos;
using Logger = Kernel.Helpers.Logger;

namespace Kernel.AppClient;

public abstract class RunServiceClientHelper
{
    private static Protos.Services.ServicesClient? _client;

    public static Protos.Services.ServicesClient? Client
    {
        get
        {
            if (_client == null)
                _client = new Protos.Services.ServicesClient(Kernel.Helpers.GrpcCertificateHelper.CreateGrpcChannel(false));
            return _client;
        }
    }

    public static void RunServiceClient(string sServiceName)
    {
        if (Client == null) return;

        try
        {
            // The deadline is 60000 ms from now in UTC, and the reply is ignored.
            Client.RunService(new RunServiceRequest
            {
                SServiceName = sServiceName
            }, null, DateTime.UtcNow.AddMilliseconds(60000));

            Thread.Sleep(200);

            // The stub is cleared after a 200 ms pause, just as it is in the catch.
            _client = null;
        }
        catch (Exception exception)
        {
            _client = null;
            Logger.Log(LogLevel.MessageSeverity.Error, exception, "RunServiceClientHelper.RunServiceClient");
        }
    }

    /// <summary>
    /// Only drops the reference, so the next Client access builds a new stub.
    /// </summary>
    public static void Close()
    {
        _client = null;
    }
}
