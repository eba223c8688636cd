/*
 * Exposes driver editing over gRPC as thin pass-throughs. Each handler takes the document name and
 * driver type from the request, or a tag document and driver path for tag integration. It converts
 * any protobuf configuration list with ConvertProtobuf, calls the matching
 * DriverEditor.Util.DriverUtil method and wraps the result in the reply. No handler keeps state
 * between calls or catches exceptions, so each outcome depends only on DriverUtil and the
 * converters.
 */
using Grpc.Core;
using GrpcProto.Protos;
using GrpcService.HelpersGrpc;
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace GrpcService.Services
{
    public class DriversService : Drivers.DriversBase
    {
        private readonly ILogger<DriversService> _logger;
        public DriversService(ILogger<DriversService> logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Config arrives as a repeated protobuf field. It is copied to a list and converted to
        /// configuration items before DriverUtil.Create receives it along with the channel,
        /// document and type, and the boolean result comes back as HasCreated.
        /// </summary>
        public override Task<CreateDriverReply> CreateDriver(CreateDriverRequest request, ServerCallContext context)
        {
            var config = ConvertProtobuf.ConvertConfigurationItem(request.Config.ToList());

            var created = DriverEditor.Util.DriverUtil.Create(
                request.ChannelName,
                request.DocName,
                request.Type,
                config
            );

            return Task.FromResult(new CreateDriverReply
            {
                HasCreated = created
            });
        }

        /// <summary>
        /// Deletion needs only the document name and driver type, so no configuration is converted.
        /// </summary>
        public override Task<DeleteDriverReply> DeleteDriver(DeleteDriverRequest request, ServerCallContext context)
        {
            var deleted = DriverEditor.Util.DriverUtil.Delete(
                request.DocName,
                request.Type
            );

            return Task.FromResult(new DeleteDriverReply
            {
                HasDeleted = deleted
            });
        }

        /// <summary>
        /// Uses the same conversion as CreateDriver and passes request.Overwrite through unchanged
        /// as the fourth argument of DriverUtil.AppendTags.
        /// </summary>
        public override Task<AppendTagsDriverReply> AppendTagsDriver(AppendTagsDriverRequest request, ServerCallContext context)
        {
            var config = ConvertProtobuf.ConvertConfigurationItem(request.Config.ToList());

            var appended = DriverEditor.Util.DriverUtil.AppendTags(
                request.DocName,
                request.Type,
                config,
                request.Overwrite
            );

            return Task.FromResult(new AppendTagsDriverReply
            {
                HasAppended = appended
            });
        }

        /// <summary>
        /// Tag names go through as a plain list, and unlike the append path, no ConvertProtobuf
        /// step is needed.
        /// </summary>
        public override Task<RemoveTagsDriverReply> RemoveTagsDriver(RemoveTagsDriverRequest request, ServerCallContext context)
        {
            var removed = DriverEditor.Util.DriverUtil.RemoveTags(
                request.DocName,
                request.Type,
                request.Tags.ToList()
            );

            return Task.FromResult(new RemoveTagsDriverReply
            {
                HasRemoved = removed
            });
        }

        /// <summary>
        /// The Set* handlers share one shape. Document, type and the Enable flag, plus a Tag or
        /// Time value where the option takes one, are forwarded, and the boolean result comes back
        /// as HasSetted.
        /// </summary>
        public override Task<SetTriggerOnReadReply> SetTriggerOnRead(SetTriggerOnReadRequest request, ServerCallContext context)
        {
            var setted = DriverEditor.Util.DriverUtil.SetTriggerOnRead(
                request.DocName,
                request.Type,
                request.Enable,
                request.Tag
            );

            return Task.FromResult(new SetTriggerOnReadReply
            {
                HasSetted = setted
            });
        }

        public override Task<SetRefreshTimeOnReadReply> SetRefreshTimeOnRead(SetRefreshTimeOnReadRequest request, ServerCallContext context)
        {
            var setted = DriverEditor.Util.DriverUtil.SetRefreshTimeOnRead(
                request.DocName,
                request.Type,
                request.Enable,
                request.Time
            );

            return Task.FromResult(new SetRefreshTimeOnReadReply
            {
                HasSetted = setted
            });
        }

        public override Task<SetTriggerOnWriteReply> SetTriggerOnWrite(SetTriggerOnWriteRequest request, ServerCallContext context)
        {
            var setted = DriverEditor.Util.DriverUtil.SetTriggerOnWrite(
                request.DocName,
                request.Type,
                request.Enable,
                request.Tag
            );

            return Task.FromResult(new SetTriggerOnWriteReply
            {
                HasSetted = setted
            });
        }

        /// <summary>
        /// Only the Enable flag is sent here, since this option takes no tag or time value.
        /// </summary>
        public override Task<SetTagChangedOnWriteReply> SetTagChangedOnWrite(SetTagChangedOnWriteRequest request, ServerCallContext context)
        {
            var setted = DriverEditor.Util.DriverUtil.SetTagChangedOnWrite(
                request.DocName,
                request.Type,
                request.Enable
            );

            return Task.FromResult(new SetTagChangedOnWriteReply
            {
                HasSetted = setted
            });
        }

        public override Task<GetDriverHeaderReply> GetDriverHeader(GetDriverHeaderRequest request, ServerCallContext context)
        {
            var header = DriverEditor.Util.DriverUtil.GetDriverHeader(
                request.DocName,
                request.Type
            );

            // The collection initializer adds every element of the returned header to the repeated
            // Header field rather than assigning the sequence itself.
            return Task.FromResult(new GetDriverHeaderReply
            {
                Header = { header }
            });
        }

        public override Task<GetDriverTagsListReply> GetDriverTagsList(GetDriverTagsListRequest request, ServerCallContext context)
        {
            var tags = DriverEditor.Util.DriverUtil.GetDriverTagsList(
                request.DocName,
                request.Type
            );

            // Tags is filled the same way, with one entry per element returned by DriverUtil.
            return Task.FromResult(new GetDriverTagsListReply
            {
                Tags = { tags }
            });
        }

        public override Task<SetDriverHeadersReply> SetDriverHeaders(SetDriverHeadersRequest request, ServerCallContext context)
        {
            var headers = ConvertProtobuf.ConvertConfigurationItem(request.Infos.ToList());

            // The fourth argument is fixed to true, so unlike AppendTagsDriver, where it comes
            // from request.Overwrite, the caller cannot choose it. Infos goes through the same
            // configuration conversion as Config.
            var status = DriverEditor.Util.DriverUtil.SetDriverHeaders(
                request.DocName,
                request.Type,
                headers,
                true
            );

            return Task.FromResult(new SetDriverHeadersReply
            {
                Status = status
            });
        }

        public override Task<TagIntegrationReply> TagIntegration(TagIntegrationRequest request, ServerCallContext context)
        {
            // Works on a tag document and a driver path instead of a document name and type, and
            // the items use their own converter, ConvertTagIntegrationItem.
            var items = ConvertProtobuf.ConvertTagIntegrationItem(request.Items.ToList());

            var status = DriverEditor.Util.DriverUtil.TagIntegration(
                request.TagDocument,
                items,
                request.DriverPath
            );

            return Task.FromResult(new TagIntegrationReply
            {
                Status = status
            });
        }
    }
}
