/*
 * Routes the RunService gRPC call to in-process subscribers: code elsewhere attaches to the static
 * RunServiceEvent, and each request invokes every attached handler with the requested service
 * name. Because the delegate is static, subscriptions are shared by all ServicesService instances
 * the host creates.
 */
using Grpc.Core;
using GrpcProto.Protos;

namespace GrpcService.Services;

public class ServicesService : GrpcProto.Protos.Services.ServicesBase
{
    public delegate void ExecuteServiceHandler(string ServiceName);

    /// <summary>
    /// Backing multicast delegate for RunServiceEvent; null means nobody has subscribed.
    /// </summary>
    private static ExecuteServiceHandler? ExecuteService;

    public static event ExecuteServiceHandler RunServiceEvent
    {
        add
        {
            // Lock-free add: combine with the current delegate and swap only if the field is
            // unchanged. If another thread changed it first, the loop retries with the newer
            // value, so no subscription is lost.
            ExecuteServiceHandler executeServiceHandler = ExecuteService;
            ExecuteServiceHandler executeServiceHandler2;
            do
            {
                executeServiceHandler2 = executeServiceHandler;
                executeServiceHandler = Interlocked.CompareExchange(ref ExecuteService, (ExecuteServiceHandler?)Delegate.Combine(executeServiceHandler2, value), executeServiceHandler2);
            }
            while ((object)executeServiceHandler != executeServiceHandler2);
        }
        remove
        {
            // The same compare-and-swap loop using Delegate.Remove; removing a handler that is not
            // attached leaves the list as it was.
            ExecuteServiceHandler executeServiceHandler = ExecuteService;
            ExecuteServiceHandler executeServiceHandler2;
            do
            {
                executeServiceHandler2 = executeServiceHandler;
                executeServiceHandler = Interlocked.CompareExchange(ref ExecuteService, (ExecuteServiceHandler?)Delegate.Remove(executeServiceHandler2, value), executeServiceHandler2);
            }
            while ((object)executeServiceHandler != executeServiceHandler2);
        }
    }

    public override Task<RunServiceReply> RunService(RunServiceRequest request, ServerCallContext context)
    {
            string sServiceName = request.SServiceName;
            // With no subscribers or an empty name nothing runs, yet the reply is the same empty
            // message either way.
            if (ExecuteService != null && !string.IsNullOrEmpty(sServiceName))
            {
                // Handlers run synchronously on the request thread, so an exception from one ends
                // the call with an error.
                ExecuteService(sServiceName);
            }

            return Task.FromResult(new RunServiceReply());        
    }
}
