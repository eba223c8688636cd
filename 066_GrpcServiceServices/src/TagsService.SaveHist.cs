/*
 * Serves gRPC calls that read and change a tag's history-saving settings by passing the request
 * fields to Libs.SVTags and wrapping its result in a reply that is already complete when returned.
 */
using Google.Protobuf.WellKnownTypes;
using GrpcProto.Protos;
using Grpc.Core;
using Kernel;
using Kernel.Collections;
using Kernel.Tag;
using Libs = ZentaDex.Libs;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GrpcService.Services
{
    public partial class TagsService : Tags.TagsBase
    {
        #region public functions

        public override Task<GetSaveHistReply> GetSaveHist(GetSaveHistRequest request, ServerCallContext context)
        {
            var retVal = Libs.SVTags.GetSaveHist(request.TagName);
            GetSaveHistReply reply = null;
            
            // A null result is reported only through HasError with an empty Config; a non-null
            // result, even an empty one, gives HasError false.
            if (retVal == null)
            {
                reply = new GetSaveHistReply();
                reply.HasError = true;
            }
            else
            {                
                reply = new GetSaveHistReply();
                reply.Config.AddRange(retVal);
                reply.HasError = false;
            }

            return Task.FromResult(reply);
        }

        public override Task<SetSaveHistReply> SetSaveHist(SetSaveHistRequest request, ServerCallContext context)
        {
            // The library's boolean result becomes Ok as is, with no separate error flag.
            var ok = Libs.SVTags.SetSaveHist(request.TagName, request.SaveAlarmHist, request.DaysToKeep);
            return Task.FromResult(new SetSaveHistReply() { Ok = ok });
        }
        #endregion
    }
}
