/*
 * Serves gRPC calls that add and remove tags and dynamic-vector members, clear a dynamic vector on
 * a background job, stream a filtered list of tag names, and read tag property values. Changes go
 * through TagManager and are then queued with AddPendingReloadChangedTags. The filter calls share
 * the eventStream and eventBytes fields of this instance and must run in order: InitializeFilter
 * fills the stream, ReadFilter is called until it gives an empty reply, and FinalizeFilter
 * releases both. Property reads resolve a runtime tag and return items whose empty Key marks a
 * missing tag or property.
 */
using Grpc.Core;
using GrpcProto.Protos;
using Kernel;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using ProtoBuf;
using ServiceCommonTypes.Tags;
using ConfigSuite.Internationalization;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ProjectSettings = ConfigSuite.ProjectSettings;

namespace GrpcService.Services
{
    public partial class TagsService : Tags.TagsBase
    {
        /// <summary>
        /// Runs as a background job. f must be an object[] holding the vector name, the clear-sizes
        /// flag and the only-sizes flag, in that order, or the casts throw. clearInProgress is
        /// reset last, so IsClearDynamicVectorFinalized reports completion only after the clear and
        /// the reload queueing are done.
        /// </summary>
        private void ClearDynamicVectorInBackground(object f)
        {
            string sVectorName;
            bool bClearSizes, OnlySizes;

            sVectorName = (string)((object[])f)[0];
            bClearSizes = (bool)((object[])f)[1];
            OnlySizes = (bool)((object[])f)[2];

            TagManager.ClearDynamicVector(sVectorName, bClearSizes, OnlySizes, true);
            TagManager.AddPendingReloadChangedTags(sVectorName);

            clearInProgress = false;
        }

        public override Task<IsClearDynamicVectorFinalizedReply> IsClearDynamicVectorFinalized(IsClearDynamicVectorFinalizedRequest request, ServerCallContext context)
        {
            // Reports finalized whenever clearInProgress is false, including when no clear was
            // ever started.
            return Task.FromResult(new IsClearDynamicVectorFinalizedReply() { IsFinalized = !clearInProgress });
        }

        public override Task<AddTagReply> AddTag(AddTagRequest request, ServerCallContext context)
        {
            TagManager.AddTag(request.TagName, request.Type, request.File);

            // The reload is queued only when the given file path does not exist on disk.
            if (!File.Exists(request.File))
                TagManager.AddPendingReloadChangedTags(request.TagName);

            return Task.FromResult(new AddTagReply());
        }

        public override Task<AddTagToDynamicVectorReply> AddTagToDynamicVector(AddTagToDynamicVectorRequest request, ServerCallContext context)
        {
            // Reply index: -2 means the license refused another tag, -1 means no vector was found
            // to add to, and otherwise it is whatever TagManager.AddTagToDynamicVector returned.
            int index = -1;
            // The license check receives the vector's current sample length.
            int size = TagManager.GetDynamicTagSampleLength(request.VectorName);
            if (Kernel.ProjectInfo.LicenseInfo.CanCreateNewTagRT(size) == false)
            {
                RuntimeLogger.Log(ProjectSettings.LogLevel.MessageSeverity.ALARM,
                    RuntimeSource.RUNTIME_SUBPROCESS_DB, StringTable.RuntimeNumberOfTags_CantCreateMoreTags);
                index = -2;
            }
            else
            {
                try
                {
                    // Properties are converted before the vector lookup, so a conversion failure
                    // throws out of the call with index still -1 and nothing queued.
                    Dictionary<string, object> properties = HelpersGrpc.ConvertProtobuf.ConvertToDicStringObject(request.Properties);
                    //Check if the tag name contains square brackets (vectors or matrices).
                    if (TagManager.m_dDynVectors.ContainsKey(request.VectorName.ToUpper()))
                    {
                        index = TagManager.AddTagToDynamicVector(request.VectorName, properties, false, false, request.CanPauseUnpause, request.CanSaveManager, true);
                    }
                    else if (request.VectorName.Contains("["))
					{
                        // A bracketed name is resolved as a runtime tag. Only a DynamicVector
                        // result is accepted; anything else, including null, is logged as an alarm
                        // and leaves index at -1.
                        ITypeString t = TagManager.GetRuntimeTagFromTagName(request.VectorName);
                        if (t is DynamicVector)
                        {
                            index = TagManager.AddTagToDynamicVector(request.VectorName, properties, false, false, request.CanPauseUnpause, request.CanSaveManager, true);
                        }
                        else
                        {
                            string message = string.Format(StringTable.TagsService_TagIsNotDynamicVector, request.VectorName);
                            RuntimeLogger.Log(ProjectSettings.LogLevel.MessageSeverity.ALARM, RuntimeSource.RUNTIME_SUBPROCESS_ALARMS, message);
                        }
                    }
                    else
                    {
                        string message =
                            string.Format(StringTable.TagsService_TagIsNotDynamicVector, request.VectorName);
                        RuntimeLogger.Log(ProjectSettings.LogLevel.MessageSeverity.ALARM, RuntimeSource.RUNTIME_SUBPROCESS_ALARMS, message);
                    }
                }
                finally
                {
                    // Runs even when an exception escapes the try, but queues the reload only when
                    // an index of 0 or more came back.
                    if (index >= 0)
                    {
                        TagManager.AddPendingReloadChangedTags(request.VectorName);
                    }
                }
            }
            return Task.FromResult(new AddTagToDynamicVectorReply() { Index = index });
        }

        public override Task<RemoveTagReply> RemoveTag(RemoveTagRequest request, ServerCallContext context)
        {
            // Clients are told about the removal, and the reload is queued, before TagManager
            // removes the tag, while it still exists.
            SendActionInfoToClients(new string[] { request.TagName }, ActionType.REMOVE_TAG);
            TagManager.AddPendingReloadChangedTags(request.TagName);

            TagManager.RemoveTag(request.TagName, request.File);
            return Task.FromResult(new RemoveTagReply());
        }

        public override Task<RemoveTagFromDynamicVectorReply> RemoveTagFromDynamicVector(RemoveTagFromDynamicVectorRequest request, ServerCallContext context)
        {
            // No license or type check is done here; the reload is queued only after the removal.
            TagManager.RemoveTagFromDynamicVector(request.VectorName, request.Index, request.IsRemovingTun, request.CanPauseUnpause, true, true);
            TagManager.AddPendingReloadChangedTags(request.VectorName);

            return Task.FromResult(new RemoveTagFromDynamicVectorReply());
        }

        public override Task<InitializeFilterReply> InitializeFilter(InitializeFilterRequest request, ServerCallContext context)
        {
            bool result = false;
            try
            {
                // A null converted filter leaves HasInitialized false and does not touch
                // eventStream.
                TagsFilter filter = HelpersGrpc.ConvertProtobuf.ConvertToTagFilterProto(request.Filters);
                if (filter != null)
                {
                    // The new stream holds the protobuf-net serialized List<string> of matching
                    // tag names and is rewound so that ReadFilter starts at its beginning.
                    eventStream = new MemoryStream();
                    List<string> alTags = ZentaDex.Libs.SVTags.Filter(request.DocName, filter.Filters, request.Satisfies, request.ExcludeMembers);
                    Serializer.Serialize(eventStream, alTags);
                    eventStream.Seek(0, SeekOrigin.Begin);

                    result = true;
                }
            }
            catch
            {
            }

            // Any exception during conversion, filtering or serialization is swallowed and
            // reported as HasInitialized false.
            return Task.FromResult(new InitializeFilterReply() { HasInitialized = result });
        }

        public override Task<ReadFilterReply> ReadFilter(ReadFilterRequest request, ServerCallContext context)
        {
            byte[] bytes = ReadFilter();
            // A null chunk becomes a reply with FileBytes unset, which is how the end of the
            // stream reaches the client. CopyFrom copies the shared buffer, so the next read may
            // overwrite it.
            ReadFilterReply reply = bytes == null ? new ReadFilterReply() : new ReadFilterReply() { FileBytes = Google.Protobuf.ByteString.CopyFrom(bytes) };
            return Task.FromResult(reply);
        }

        public override Task<FinalizeFilterReply> FinalizeFilter(FinalizeFilterRequest request, ServerCallContext context)
        {
            // Does nothing when no filter is open. Otherwise it releases the stream and drops the
            // buffer, so a later ReadFilter returns null until InitializeFilter runs again.
            if (eventStream != null)
            {
                eventStream.Flush();
                eventStream.Close();
                eventStream.Dispose();

                eventStream = null;
                eventBytes = null;
            }

            return Task.FromResult(new FinalizeFilterReply());
        }

        /// <summary>
        /// Returns the next chunk of the serialized list, or null when no stream is open or the
        /// stream is exhausted. The 16384-byte buffer is allocated once and reused. Bytes 2 onward
        /// hold up to 16382 data bytes, and the first two bytes hold the count, big-endian. The
        /// whole buffer is returned every time, so the reader must use the header to know how many
        /// data bytes are valid.
        /// </summary>
        public byte[] ReadFilter()
        {
            if (eventStream == null)
                return null;

            if (eventBytes == null)
                eventBytes = new byte[16384];

            int count = eventStream.Read(eventBytes, 2, eventBytes.Length - 2);
            if (count <= 0)
                return null;

            // Example: count 16382 is 0x3FFE, giving byte 0 = 0x3F and byte 1 = 0xFE. Every count
            // fits in two bytes because it never exceeds 16382.
            eventBytes[0] = (byte)((count & 65280) >> 8);
            eventBytes[1] = (byte)(count & 255);

            return eventBytes;
        }

        public override Task<GetPropertyFromTagReply> GetPropertyFromTag(GetPropertyFromTagRequest request, ServerCallContext context)
        {
            // The request's property number is narrowed to a byte before the lookup.
            ChangedItemWithTypeServer result = GetPropertyFromTag(request.TagName, (byte)request.Property);
            return Task.FromResult(new GetPropertyFromTagReply() { Item = HelpersGrpc.ConvertProtobuf.CovertToChangedItemWithTypeServer(result) });
        }

        public ServiceCommonTypes.Tags.ChangedItemWithTypeServer GetPropertyFromTag(string tagName, byte property)
        {
            ChangedItemWithTypeServer item = new ChangedItemWithTypeServer();
            // A null or empty name yields an item with an empty Key without looking the tag up.
            if (string.IsNullOrEmpty(tagName))
            {
                item.Key = "";
                return item;
            }

            ITypeString tag = TagManager.GetRuntimeTagFromTagName(tagName);
            return BuildChangedItemWithType(tag, property, tagName);
        }

        /// <summary>
        /// Uses the same lookup as BuildChangedItemWithType, but turns the value into a string,
        /// with null becoming empty.
        /// </summary>
        private ChangedItemDownload BuildChangedItemDownload(ITypeString tag, int index, string sTag)
        {
            ChangedItemWithTypeServer ci = BuildChangedItemWithType(tag, index, sTag);
            ChangedItemDownload item = new ChangedItemDownload()
            {
                PropertyIndex = ci.PropertyIndex,
                Type = ci.Type,
                Key = ci.Key,
                Value = ci.Value == null ? string.Empty : ci.Value.ToString()
            };

            return item;
        }


        /// <summary>
        /// Builds the value of property index of tag, keyed by the upper-cased tagName. An empty
        /// Key with no other fields set signals a null or dummy tag, or a property that could not
        /// be resolved.
        /// </summary>
        private ChangedItemWithTypeServer BuildChangedItemWithType(ITypeString tag, int index, string tagName)
        {
            ChangedItemWithTypeServer item = new ChangedItemWithTypeServer();
            if (tag == null || TagManager.IsDummyTag(tag))
            {
                item.Key = "";
                return item;
            }

            ITagProperty prop = null;
            ITag tagSimple = tag as ITag;
            // Plain tags answer any index through GetProperty. Vectors answer only index 0, which
            // maps to Size1, and any other index on a vector leaves prop null.
            if (tagSimple != null)
            {
                prop = tagSimple.GetProperty(index);
            }
            else if (index == 0)
            { 	// dynamic vector
                DynamicVector tagV = tag as DynamicVector;
                if (tagV != null)
                {
                    // A DynamicVector is read through its Vector1Dim view and is tested before the
                    // plain vector types.
                    prop = ((Vector1Dim)tagV).Size1;
                }
                else
                {
                    Vector1Dim v1 = tag as Vector1Dim;
                    if (v1 != null)
                    {
                        prop = v1.Size1;
                    }
                    else
                    {
                        Vector2Dim v2 = tag as Vector2Dim;
                        if (v2 != null)
                        {
                            prop = v2.Size1;
                        }
                        else
                        {
                            Vector3Dim v3 = tag as Vector3Dim;
                            if (v3 != null)
                            {
                                prop = v3.Size1;
                            }
                        }
                    }
                }
            }

            if (prop == null)
            {
                item.Key = "";
                return item;
            }

            item.Key = tagName.ToUpper();
            item.PropertyIndex = prop.Index;
            // Dates are formatted with the project's date-time format in the invariant culture;
            // other types keep their raw value object.
            if (prop.Type == EnumTagType.type_date)
            {
                item.Value = prop.ValueDateTime.ToString(ProjectSettings.ProjectSettingsHandler.DateTimeFormatWithSeparator, CultureInfo.InvariantCulture);
            }
            else
            {
                item.Value = prop.Value;
            }
            item.Type = (int)prop.Type;

            return item;
        }

        public override Task<GetPropertiesFromTagsReply> GetPropertiesFromTags(GetPropertiesFromTagsRequest request, ServerCallContext context)
        {
            // Each result is converted in order, so the reply's items line up one-to-one with the
            // requested names.
            ChangedItemWithTypeServer[] results = BuildChangedItems(request.TagNames.ToArray());

            ChangedItemWithTypeServerProto[] protoResults = new ChangedItemWithTypeServerProto[results.Length];
            for (int i = 0; i < results.Length; i++)
                protoResults[i] = HelpersGrpc.ConvertProtobuf.CovertToChangedItemWithTypeServer(results[i]);

            return Task.FromResult(new GetPropertiesFromTagsReply() { Items = { protoResults } });
        }

        public override Task<GetPropertiesFromTagReply> GetPropertiesFromTag(GetPropertiesFromTagRequest request, ServerCallContext context)
        {
            // Each byte of Properties is one property index. The reply has one item per byte, in
            // the same order, and is empty when the name or the byte list is empty.
            byte[] properties = request.Properties.ToByteArray();
            string tagName = request.TagName;
            ChangedItemWithTypeServerProto[] results = new ChangedItemWithTypeServerProto[0];
            if (!string.IsNullOrEmpty(tagName) && properties != null && properties.Length > 0)
            {
                results = new ChangedItemWithTypeServerProto[properties.Length];
                // The tag is resolved once with the full name, before any acquisition prefix is
                // stripped below, and it must be a plain ITag.
                ITag tag = TagManager.GetRuntimeTagFromTagName(tagName) as ITag;
                for (int i = 0; i < properties.Length; i++)
                {
                    results[i] = new ChangedItemWithTypeServerProto();
                    if (properties[i] < 0)
                    {
                        results[i].Key = "";
                        continue;
                    }

                    // Only the part after the first '/' is kept, so 'ACQ/TAG' becomes 'TAG', and
                    // 'A/B/C' becomes 'B'.
                    if (tagName.Contains('/'))
                    {
                        tagName = tagName.Split('/')[1]; //We remove the acquisition name from the tag name
                    }

                    // A missing or dummy tag gives every entry an empty Key.
                    if (tag == null || TagManager.IsDummyTag(tag))
                    {
                        results[i].Key = "";
                        continue;
                    }

                    Kernel.Tag.ITagProperty property = tag.GetProperty(properties[i]);
                    if (property == null)
                    {
                        results[i].Key = "";
                        continue;
                    }

                    // Unlike BuildChangedItemWithType, the key keeps the caller's case.
                    results[i].Key = tagName;
                    results[i].PropertyIndex = property.Index;
                    if (property.Type == EnumTagType.type_date)
                    {
                        // This path uses the historics date format, not the format used by
                        // BuildChangedItemWithType. Other types are converted with
                        // Convert.ToString, which gives an empty string for null.
                        results[i].Value = property.ValueDateTime.ToString(ProjectSettings.ProjectSettingsHandler.DateTimeHistoricsFormatWithSeparator, CultureInfo.InvariantCulture);

                    }
                    else
                    {
                        results[i].Value = System.Convert.ToString(property.Value);
                    }
                    results[i].Type = (int)property.Type;
                }
            }

            return Task.FromResult(new GetPropertiesFromTagReply() { Items = { results } });
        }
    }
}
