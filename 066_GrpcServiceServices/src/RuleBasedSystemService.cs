/*
 * Exposes rule-based-system operations over gRPC by handing each request straight to a static
 * SVRuleBasedSystem method. Each handler reads a flowchart or rule-set name, plus an assertion
 * list or filter where the call needs one, runs the call synchronously and wraps its result in the
 * reply. That result is an integer status or, for GetAssertions, a list of strings. No state is
 * kept between calls, and every reply goes back as an already completed Task.
 */
using Grpc.Core;
using GrpcProto.Protos;
using ZentaDex.Libs;

namespace GrpcService.Services;

public class RuleBasedSystemService : RuleBasedSystem.RuleBasedSystemBase
{
    private readonly ILogger<RuleBasedSystemService> _logger;

    public RuleBasedSystemService(ILogger<RuleBasedSystemService> logger)
    {
        _logger = logger;
    }

    public override Task<RunFlowchartReply> RunFlowchart(RunFlowchartRequest request, ServerCallContext context)
    {
            // The integer is copied into the reply unchanged; what its values mean is decided by
            // SVRuleBasedSystem, not here.
            int result = SVRuleBasedSystem.RunFlowchart(request.FlowchartName);
            return Task.FromResult(new RunFlowchartReply
            {
                Result = result
            });        
    }

    public override Task<RunAllFlowchartsReply> RunAllFlowcharts(RunAllFlowchartsRequest request, ServerCallContext context)
    {
            int result = SVRuleBasedSystem.RunAllFlowcharts(request.RuleSetName);
            return Task.FromResult(new RunAllFlowchartsReply
            {
                Result = result
            });        
    }

    public override Task<StopFlowchartReply> StopFlowchart(StopFlowchartRequest request, ServerCallContext context)
    {
            int result = SVRuleBasedSystem.StopFlowchart(request.FlowchartName);
            return Task.FromResult(new StopFlowchartReply
            {
                Result = result
            });        
    }

    public override Task<StopAllFlowchartsReply> StopAllFlowcharts(StopAllFlowchartsRequest request, ServerCallContext context)
    {
            int result = SVRuleBasedSystem.StopAllFlowcharts(request.RuleSetName);
            return Task.FromResult(new StopAllFlowchartsReply
            {
                Result = result
            });        
    }

    public override Task<ResetAssertionsReply> ResetAssertions(ResetAssertionsRequest request, ServerCallContext context)
    {
            // The RPC name and the library name differ: ResetAssertions maps onto
            // ResetAssertionList for the given rule set.
            int result = SVRuleBasedSystem.ResetAssertionList(request.RuleSetName);
            return Task.FromResult(new ResetAssertionsReply
            {
                Result = result
            });        
    }

    public override Task<InsertAssertionsReply> InsertAssertions(InsertAssertionsRequest request, ServerCallContext context)
    {
            // Assertions is a protobuf repeated field, so ToList copies its strings into the List
            // handed to the library call.
            int result = SVRuleBasedSystem.InsertNewAssertions(request.RuleSetName, request.Assertions.ToList());
            return Task.FromResult(new InsertAssertionsReply
            {
                Result = result
            });        
    }

    public override Task<DeleteAssertionsReply> DeleteAssertions(DeleteAssertionsRequest request, ServerCallContext context)
    {
            int result = SVRuleBasedSystem.DeleteAssertions(request.RuleSetName, request.Assertions.ToList());
            return Task.FromResult(new DeleteAssertionsReply
            {
                Result = result
            });        
    }

    public override Task<DeleteAssertionsContainingReply> DeleteAssertionsContaining(DeleteAssertionsContainingRequest request, ServerCallContext context)
    {
            // Unlike DeleteAssertions, this passes a single filter string instead of a list of
            // exact assertions.
            int result = SVRuleBasedSystem.DeleteAssertionsContaining(request.RuleSetName, request.Filter);
            return Task.FromResult(new DeleteAssertionsContainingReply
            {
                Result = result
            });        
    }

    public override Task<GetAssertionsReply> GetAssertions(GetAssertionsRequest request, ServerCallContext context)
    {
            List<string> list = SVRuleBasedSystem.GetAssertions(request.RuleSetName);
            // A null list from the library becomes an empty one, because adding a null sequence to
            // a protobuf repeated field throws; the caller then gets an empty result instead of a
            // failed call.
            if (list == null)
            {
                list = new List<string>();
            }

            // The collection-initializer form appends every string in list to the reply's
            // read-only repeated Result field.
            return Task.FromResult(new GetAssertionsReply
            {
                Result = { list }
            });        
    }
}
