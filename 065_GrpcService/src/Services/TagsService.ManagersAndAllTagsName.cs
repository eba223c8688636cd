/*
 * Serves gRPC calls for tags by handing each request to TagManager and wrapping the result in a
 * reply. The calls can start or stop a tag's simulation, remove a tag's communication, list
 * manager names, and fetch every tag name in three steps. InitRetrieveAllTagsName serializes the
 * names into the shared allTagsStream field. ReadAllTagsName returns the bytes that its
 * parameterless overload gives back. FinalizeRetrieveAllTagsName disposes allTagsStream and clears
 * both it and allTagsBuffer, so Init must come before Finalize.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using Grpc.Core;
using GrpcProto.Protos;
using Google.Protobuf;
using ProtoBuf;
using System.Threading.Tasks;
using Kernel;
using Kernel.Tag;
using Kernel.Helpers;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;

namespace GrpcService.Services
{
    public partial class TagsService : Tags.TagsBase
    {
        public override Task<StartStopTagSimulationReply> StartStopTagSimulation(StartStopTagSimulationRequest request, ServerCallContext context)
        {
            TagManager.StartStopTagSimulation(request.TagName, request.StartSimulation);

            // The reply is empty, so the caller gets no sign of whether the tag was found or the
            // change took effect.
            return Task.FromResult(new StartStopTagSimulationReply());
        }
        public override Task<RemoveTagCommunicationReply> RemoveTagCommunication(RemoveTagCommunicationRequest request, ServerCallContext context)
        {
            TagManager.RemoveTagCommunication(request.TagName);

            return Task.FromResult(new RemoveTagCommunicationReply());
        }

        public override Task<RetrieveAllManagersNamesReply> RetrieveAllManagersNames(RetrieveAllManagersNamesRequest request, ServerCallContext context)
        {
            List<string> managers = new List<string>();

            // Only the keys of TagManager.Managers are sent, in the order the collection
            // enumerates them.
            foreach (var manager in TagManager.Managers)
            {
                managers.Add(manager.Key);
            }

            // The collection initializer adds the whole array to the reply's repeated Managers
            // field.
            return Task.FromResult(new RetrieveAllManagersNamesReply{Managers = { managers.ToArray() }});
        }

        public override Task<InitRetrieveAllTagsNameReply> InitRetrieveAllTagsName(InitRetrieveAllTagsNameRequest request, ServerCallContext context)
        {
            bool Res = false;

            var tags = TagManager.RetrieveAllTags(request.IncludeSystemTags);

            string[] tagsArray = new string[tags.Count];

            for (int i = 0; i < tags.Count; i++) 
            {
                // The array keeps the order of the list that RetrieveAllTags returns, using each
                // tag's Name.ValueString.
                tagsArray[i] = tags[i].Name.ValueString;
            }

            try
            {
                allTagsStream = new MemoryStream();
                // protobuf-net writes the string array into the stream.
                Serializer.Serialize(allTagsStream, tagsArray);
                // Rewinding to the start lets a later read see the data from its first byte.
                allTagsStream.Seek(0, SeekOrigin.Begin);

                Res = true;
            }
            catch
            {
                // Any exception only turns into HasInitialized = false, and allTagsStream keeps
                // the stream already assigned to it.
                Res = false;
            }
            return Task.FromResult(new InitRetrieveAllTagsNameReply
            {
                HasInitialized = Res
            });
        }

        public override Task<ReadAllTagsNameReply> ReadAllTagsName(ReadAllTagsNameRequest request, ServerCallContext context)
        {
            var bytes = ReadAllTagsName();

            // When the overload returns null, the reply keeps its default FileBytes, so the client
            // gets an empty payload rather than an error.
            var vn = bytes == null ? new ReadAllTagsNameReply() : new ReadAllTagsNameReply { FileBytes = ByteString.CopyFrom(bytes), };

            return Task.FromResult(vn);
        }
        public override Task<FinalizeRetrieveAllTagsNameReply> FinalizeRetrieveAllTagsName(FinalizeRetrieveAllTagsNameRequest request, ServerCallContext context)
        {
            // The null check lets Finalize run more than once, or before Init, with no effect.
            if (allTagsStream != null)
            {
                allTagsStream.Flush();
                allTagsStream.Close();
                allTagsStream.Dispose();
                allTagsStream = null;
                // The buffer is cleared only when a stream existed, so it stays unchanged if
                // allTagsStream is already null.
                allTagsBuffer = null;
            }

            return Task.FromResult(new FinalizeRetrieveAllTagsNameReply());
        }
    }
}
