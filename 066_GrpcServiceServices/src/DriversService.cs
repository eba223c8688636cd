/*
 * Exposes driver configuration over gRPC as a thin pass-through. Each handler converts repeated
 * protobuf fields to lists or configuration items, calls the matching DriverUtil method with the
 * document name and driver type, and wraps the result in its reply. The service keeps no state of
 * its own apart from the injected logger, so calls can arrive in any order and all persistence is
 * left to DriverUtil.
 */
using Grpc.Core;
using GrpcProto.Protos;
using GrpcService.HelpersGrpc;
using DriverEditor.Util;
using System.Linq;
using Microsoft.Extensions.Logging;
using Kernel.Helpers.Drivers;

namespace GrpcService.Services
{
    public class DriversService : Drivers.DriversBase
    {
        private readonly ILogger<DriversService> _logger;
        public DriversService(ILogger<DriversService> logger)
        {
            _logger = logger;
        }

        public override Task<CreateDriverReply> CreateDriver(CreateDriverRequest request, ServerCallContext context)
        {
            // Config entries are mapped to the configuration item type that DriverUtil expects
            // before the driver is created under the given channel and document.
            var mapped = ConvertProtobuf.ConvertConfigurationItem(request.Config.ToList());
            var result= DriverUtil.Create(request.ChannelName, request.DocName, request.Type, mapped);
            return Task.FromResult(new CreateDriverReply() { HasCreated=result });
        }

        public override Task<DeleteDriverReply> DeleteDriver(DeleteDriverRequest request, ServerCallContext context)
        {
            var result= DriverUtil.Delete(request.DocName, request.Type);
            return Task.FromResult(new DeleteDriverReply() { HasDeleted = result });
        }
        public override Task<AppendTagsDriverReply> AppendTagsDriver(AppendTagsDriverRequest request, ServerCallContext context)
        {
            var mapped = ConvertProtobuf.ConvertConfigurationItem(request.Config.ToList());

            // Overwrite is forwarded as is, so DriverUtil decides how tags that already exist are
            // treated.
            var result = DriverUtil.AppendTags(request.DocName, request.Type,mapped,request.Overwrite);
            return Task.FromResult(new AppendTagsDriverReply() { HasAppended= result});
        }

        public override Task<RemoveTagsDriverReply> RemoveTagsDriver(RemoveTagsDriverRequest request, ServerCallContext context)
        {
           // Tags arrive as a repeated field and are copied into a List before being passed on.
           var result= DriverUtil.RemoveTags(request.DocName, request.Type, request.Tags.ToList());
            return Task.FromResult(new RemoveTagsDriverReply() { HasRemoved = result });
        }

        /// <summary>
        /// The trigger, refresh-time and tag-changed setters share one shape: an Enable flag plus a
        /// tag or time where one applies, with the boolean outcome returned as HasSetted.
        /// </summary>
        public override Task<SetTriggerOnReadReply> SetTriggerOnRead(SetTriggerOnReadRequest request, ServerCallContext context)
        {
            var result = DriverUtil.SetTriggerOnRead(request.DocName, request.Type, request.Enable, request.Tag);
            return Task.FromResult(new SetTriggerOnReadReply() { HasSetted = result});
        }
        public override Task<SetRefreshTimeOnReadReply> SetRefreshTimeOnRead(SetRefreshTimeOnReadRequest request, ServerCallContext context)
        {
            var result=DriverUtil.SetRefreshTimeOnRead(request.DocName, request.Type, request.Enable, request.Time);
            return Task.FromResult(new SetRefreshTimeOnReadReply() { HasSetted =result});
        }
        public override Task<SetTriggerOnWriteReply> SetTriggerOnWrite(SetTriggerOnWriteRequest request, ServerCallContext context)
        {
            var result= DriverUtil.SetTriggerOnWrite(request.DocName, request.Type, request.Enable, request.Tag);
            return Task.FromResult(new SetTriggerOnWriteReply() { HasSetted =result});
        }

        public override Task<SetTagChangedOnWriteReply> SetTagChangedOnWrite(SetTagChangedOnWriteRequest request, ServerCallContext context)
        {
            var result= DriverUtil.SetTagChangedOnWrite(request.DocName, request.Type, request.Enable);
            return Task.FromResult(new SetTagChangedOnWriteReply() { HasSetted = result });
        }
        public override Task<GetDriverHeaderReply> GetDriverHeader(GetDriverHeaderRequest request, ServerCallContext context)
        {
            var header=DriverUtil.GetDriverHeader(request.DocName, request.Type);
            // Generated repeated fields are read-only properties, so the collection initializer
            // adds the header items to the reply instead of assigning them; the tags list below is
            // filled the same way.
            return Task.FromResult(new GetDriverHeaderReply () {Header= {header}});
        }
        public override Task<GetDriverTagsListReply> GetDriverTagsList(GetDriverTagsListRequest request, ServerCallContext context)
        {
            var result=DriverUtil.GetDriverTagsList(request.DocName, request.Type);
            return Task.FromResult(new GetDriverTagsListReply() {Tags={result } });
        }

        public override Task<SetDriverHeadersReply> SetDriverHeaders(SetDriverHeadersRequest request, ServerCallContext context)
        {
            // Infos are converted with the same helper used by the create and append paths, and
            // the fixed true argument and the returned status are passed through unchanged.
            var converted=GrpcService.HelpersGrpc.ConvertProtobuf.ConvertConfigurationItem(request.Infos.ToList());
            var status= DriverUtil.SetDriverHeaders(request.DocName, request.Type, converted,true);
            return Task.FromResult(new SetDriverHeadersReply() { Status = status });
        }
        public override Task<TagIntegrationReply> TagIntegration(TagIntegrationRequest request, ServerCallContext context)
        {
            // Integration items are converted first, then handed to DriverUtil.TagIntegration
            // together with the tag document and the driver path.
            var converted = ConvertProtobuf.ConvertTagIntegrationItem(request.Items.ToList());
            var status = DriverUtil.TagIntegration(request.TagDocument, converted, request.DriverPath);
            return Task.FromResult(new TagIntegrationReply() { Status = status });

        }

    }


   
}
