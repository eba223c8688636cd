/*
 * Serves audit reads over gRPC. The requested columns and filter go to AuditHelper.Read, and the
 * resulting rows are converted to protobuf items and returned.
 */
using Grpc.Core;
using GrpcProto.Protos;
using GrpcService.HelpersGrpc;
using Kernel.Helpers;
using Microsoft.Extensions.Logging;
using System.Threading.Tasks;

namespace GrpcService.Services
{
    public class AuditService : Audit.AuditBase
    {
        private readonly ILogger<AuditService> _logger;

        public AuditService(ILogger<AuditService> logger)
        {
            _logger = logger;
        }

        public override Task<ReadAuditReply> ReadAudit(ReadAuditRequest request, ServerCallContext context)
        {
            var list = AuditHelper.Read(request.Columns, request.Filter);
            var protoList = ConvertProtobuf.ConvertAuditItem(list);

            // The whole result goes back in a single reply, with no chunking.
            return Task.FromResult(new ReadAuditReply
            {
                Items = { protoList }
            });
        }
    }
}
