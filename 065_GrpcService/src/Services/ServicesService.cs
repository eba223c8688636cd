/*
 * Runs named services by raising the static RunServiceEvent with the requested name, then returns
 * an empty reply.
 */
using Grpc.Core;
using System.Threading.Tasks;
using GrpcProto.Protos;

namespace GrpcService.Services
{
    public partial class ServicesService : GrpcProto.Protos.Services.ServicesBase
    {
        /// <summary>
        /// Static, so every service instance shares one set of subscribers. With no subscribers or
        /// an empty name, nothing is raised.
        /// </summary>
        public static event ExecuteServiceHandler RunServiceEvent;
        public override Task<RunServiceReply> RunService(RunServiceRequest request, ServerCallContext context)
        {
            var _serviceName = request.SServiceName;

            if(RunServiceEvent != null && !string.IsNullOrEmpty(_serviceName))
                RunServiceEvent(_serviceName);

            return Task.FromResult(new RunServiceReply()
            {

            });
        }
    }
}
