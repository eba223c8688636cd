/*
 * Exposes alarm-history lookups and alarm create, delete and tag changes as gRPC handlers. Each
 * handler unpacks its request fields and makes one synchronous call into AlarmsUtil. It then wraps
 * the outcome in a reply message through Task.FromResult. UpdateTagsAlarms first converts its
 * repeated tag messages through ConvertProtobuf. The handlers keep no state of their own and need
 * no particular call order among themselves.
 */
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using GrpcProto.Protos;

namespace GrpcService.Services
{
    public partial class AlarmsService : GrpcProto.Protos.Alarms.AlarmsBase
    {
        // The alarm-history and alarm create/delete rpcs; the rest of the service is in 066's AlarmsService.cs.
        public override System.Threading.Tasks.Task<GrpcProto.Protos.GetAlarmHistoryTagsListAlarmReply> GetAlarmHistoryTagsListAlarm(GrpcProto.Protos.GetAlarmHistoryTagsListAlarmRequest request, Grpc.Core.ServerCallContext context)
        {
            // The util call runs to completion on the handling thread before the reply is built,
            // so Task.FromResult only wraps an already finished result and a slow lookup holds the
            // call the whole time.
            System.Collections.Generic.List<string> alarmHistoryTagsList = AlarmsEditor.Util.AlarmsUtil.GetAlarmHistoryTagsList(request.AlarmName);
            // The collection initializer appends every string from the list into the reply's
            // repeated field, and protobuf repeated fields reject null, so a null list or a null
            // entry would throw here rather than reach the client.
            return System.Threading.Tasks.Task.FromResult<GrpcProto.Protos.GetAlarmHistoryTagsListAlarmReply>(new GrpcProto.Protos.GetAlarmHistoryTagsListAlarmReply()
            {
                TagsAlarm = { alarmHistoryTagsList }
            });
        }

        public override System.Threading.Tasks.Task<GrpcProto.Protos.GetAlarmHistoryHeaderAlarmReply> GetAlarmHistoryHeaderAlarm(GrpcProto.Protos.GetAlarmHistoryHeaderAlarmRequest request, Grpc.Core.ServerCallContext context)
        {
            // Same pattern as the tag list: the header strings are copied in list order into
            // HeadersAlarm, and an empty list yields a reply with no headers.
            System.Collections.Generic.List<string> alarmHistoryHeader = AlarmsEditor.Util.AlarmsUtil.GetAlarmHistoryHeader(request.AlarmName);
            return System.Threading.Tasks.Task.FromResult<GrpcProto.Protos.GetAlarmHistoryHeaderAlarmReply>(new GrpcProto.Protos.GetAlarmHistoryHeaderAlarmReply()
            {
                HeadersAlarm = { alarmHistoryHeader }
            });
        }

        public override System.Threading.Tasks.Task<GrpcProto.Protos.GetAlarmHistoryTagPropertiesReply> GetAlarmHistoryTagProperties(GrpcProto.Protos.GetAlarmHistoryTagPropertiesRequest request, Grpc.Core.ServerCallContext context)
        {
            // Both the alarm name and the tag name are passed through unchecked, so the util
            // decides what an unknown pair returns.
            System.Collections.Generic.List<string> alarmHistoryTagProperties = AlarmsEditor.Util.AlarmsUtil.GetAlarmHistoryTagProperties(request.AlarmName, request.TagName);
            return System.Threading.Tasks.Task.FromResult<GrpcProto.Protos.GetAlarmHistoryTagPropertiesReply>(new GrpcProto.Protos.GetAlarmHistoryTagPropertiesReply()
            {
                TagsAlarmProperties = { alarmHistoryTagProperties }
            });
        }

        public override System.Threading.Tasks.Task<GrpcProto.Protos.SetAlarmHistoryHeaderReply> SetAlarmHistoryHeader(GrpcProto.Protos.SetAlarmHistoryHeaderRequest request, Grpc.Core.ServerCallContext context)
        {
            // The util returns nothing, so the empty reply only tells the caller that no exception
            // was raised.
            AlarmsEditor.Util.AlarmsUtil.SetAlarmHistoryHeader(request.AlarmName, request.ConnectionItem);
            return System.Threading.Tasks.Task.FromResult<GrpcProto.Protos.SetAlarmHistoryHeaderReply>(new GrpcProto.Protos.SetAlarmHistoryHeaderReply());
        }

        public override System.Threading.Tasks.Task<GrpcProto.Protos.CreateAlarmReply> CreateAlarm(GrpcProto.Protos.CreateAlarmRequest request, Grpc.Core.ServerCallContext context)
        {
            // The util's bool is passed through unchanged, so a refused creation reaches the
            // client as HasCreated false with an OK status, while an exception would instead fail
            // the call.
            bool hasCreated = AlarmsEditor.Util.AlarmsUtil.Create(request.AlarmName, request.ConnectionItem);
            return System.Threading.Tasks.Task.FromResult<GrpcProto.Protos.CreateAlarmReply>(new GrpcProto.Protos.CreateAlarmReply()
            {
                HasCreated = hasCreated
            });
        }

        public override System.Threading.Tasks.Task<GrpcProto.Protos.DeleteAlarmReply> DeleteAlarm(GrpcProto.Protos.DeleteAlarmRequest request, Grpc.Core.ServerCallContext context)
        {
            // As with CreateAlarm, the outcome is carried only by HasDeleted.
            bool hasDeleted = AlarmsEditor.Util.AlarmsUtil.Delete(request.AlarmName);
            return System.Threading.Tasks.Task.FromResult<GrpcProto.Protos.DeleteAlarmReply>(new GrpcProto.Protos.DeleteAlarmReply()
            {
                HasDeleted = hasDeleted
            });
        }

        public override System.Threading.Tasks.Task<GrpcProto.Protos.UpdateTagsAlarmsReply> UpdateTagsAlarms(GrpcProto.Protos.UpdateTagsAlarmsRequest request, Grpc.Core.ServerCallContext context)
        {
            // The repeated Tags field is copied into a List for the converter, which returns a
            // dictionary keyed by string with an int list per key.
            System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>> strs = GrpcService.HelpersGrpc.ConvertProtobuf.ConvertUpdateTagProtoToDic(System.Linq.Enumerable.ToList<GrpcProto.Protos.UpdateTagProto>(request.Tags));
            // NeverDelete and DaysToKeep are forwarded exactly as sent, with no range check here,
            // so a DaysToKeep of 0 or below reaches the util as is.
            bool hasUpdated = AlarmsEditor.Util.AlarmsUtil.UpdateTags(request.AlarmName, strs, request.NeverDelete, request.DaysToKeep);
            return System.Threading.Tasks.Task.FromResult<GrpcProto.Protos.UpdateTagsAlarmsReply>(new GrpcProto.Protos.UpdateTagsAlarmsReply()
            {
                HasUpdated = hasUpdated
            });
        }

        public override System.Threading.Tasks.Task<GrpcProto.Protos.RemoveTagsAlarmsReply> RemoveTagsAlarms(GrpcProto.Protos.RemoveTagsAlarmsRequest request, Grpc.Core.ServerCallContext context)
        {
            // TagNames is copied into a List<string>, and an empty request list is still forwarded
            // rather than short-circuited.
            bool hasRemoved = AlarmsEditor.Util.AlarmsUtil.RemoveTags(request.AlarmName, System.Linq.Enumerable.ToList<string>(request.TagNames));
            return System.Threading.Tasks.Task.FromResult<GrpcProto.Protos.RemoveTagsAlarmsReply>(new GrpcProto.Protos.RemoveTagsAlarmsReply()
            {
                HasRemoved = hasRemoved
            });
        }
    }
}
