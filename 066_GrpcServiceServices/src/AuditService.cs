using Google.Protobuf.Collections;
using Grpc.Core;
using GrpcProto.Protos;
using GrpcService.HelpersGrpc;
using Kernel.Helpers;

namespace GrpcService.Services;

/// <summary>
/// Define the service contract using C#.
/// </summary>
public class AuditService : Audit.AuditBase
{
    private readonly ILogger<AuditService> _logger;

    /// <summary>
    /// Initializes a new instance of the <see cref="AuditService"/> class.
    /// </summary>
    /// <param name="logger">The logger instance.</param>
    public AuditService(ILogger<AuditService> logger)
    {
        _logger = logger;
    }

    /// <inheritdoc />
    public override Task<ReadAuditReply> ReadAudit(ReadAuditRequest request, ServerCallContext context)
    {
        // The read runs synchronously, so the reply task is already completed when returned.
        var items = AuditHelper.Read(request.Columns, request.Filter);
        var outResult = ConvertProtobuf.ConvertAuditItem(items);

        // Items is a read-only repeated field, so the collection initializer adds every converted
        // entry to it rather than assigning a new list.
        return Task.FromResult(new ReadAuditReply
        {
            Items = { outResult },
        });
    }
}
