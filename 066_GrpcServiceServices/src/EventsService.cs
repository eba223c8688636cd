/*
 * Exposes event and trigger editing over gRPC by passing each request's fields unchanged to the
 * matching static EventsUtil method and wrapping the result in the reply. The handlers keep no
 * state and do no validation or exception handling of their own, so an exception from EventsUtil
 * leaves the handler and reaches the gRPC framework as a failed call, not as a false result.
 */
using Grpc.Core;
using GrpcProto.Protos;
using EventsEditor.Utils;
using System.Threading.Tasks;

namespace GrpcService.Services
{
    public class EventsService : Events.EventsBase
    {
        #region Saves operations
        public override Task<SaveEventReply> SaveEvent(SaveEventRequest request, ServerCallContext context)
        {
            // Success mirrors EventsUtil's return value; the six request fields are passed by
            // position, so their order must match the parameters of SaveEvent.
            bool success = EventsUtil.SaveEvent(request.Name, request.Alias, request.Type, request.ActionType, request.ActionValue, request.Parameter);
            return Task.FromResult(new SaveEventReply
            {
                Success = success
            });
        }
        public override Task<RemoveEventReply> RemoveEvent(RemoveEventRequest request, ServerCallContext context)
        {
            // An event is identified by its name and alias pair, the same pair that SaveEvent
            // receives.
            bool success = EventsUtil.RemoveEvent(request.Name, request.Alias);
            return Task.FromResult(new RemoveEventReply
            {
                Success = success
            });
        }
        #endregion

        #region Trigger operations
        public override Task<GetTriggerHeaderReply> GetTriggerHeader(GetTriggerHeaderRequest request, ServerCallContext context)
        {
            // Repeated protobuf fields are read-only properties, so the collection initializer
            // calls Add on TriggerHeader with the returned value; a null result would make Add
            // throw.
            var headerInfo = EventsUtil.GetTriggerHeader(request.Name);
            return Task.FromResult(new GetTriggerHeaderReply
            {
                TriggerHeader = { headerInfo }
            });
        }
        public override Task<GetTriggerInfoReply> GetTriggerInfo(GetTriggerInfoRequest request, ServerCallContext context)
        {
            // Same initializer pattern as GetTriggerHeader, filling TriggerInfo from the name and
            // alias lookup.
            var triggerInfo = EventsUtil.GetTriggerInfo(request.Name, request.Alias);
            return Task.FromResult(new GetTriggerInfoReply
            {
                TriggerInfo = { triggerInfo }
            });
        }
        public override Task<GetTriggerStatusReply> GetTriggerStatus(GetTriggerStatusRequest request, ServerCallContext context)
        {
            // Success holds whatever boolean EventsUtil.GetTriggerStatus returns for this name and
            // alias pair.
            bool success = EventsUtil.GetTriggerStatus(request.Name, request.Alias);
            return Task.FromResult(new GetTriggerStatusReply
            {
                Success = success
            });
        }

        public override Task<CreateTriggerReply> CreateTrigger(CreateTriggerRequest request, ServerCallContext context)
        {
            // Only the request name is passed to create the trigger.
            bool success = EventsUtil.CreateTrigger(request.Name);
            return Task.FromResult(new CreateTriggerReply
            {
                Success = success
            });
        }
        #endregion
    }
}
