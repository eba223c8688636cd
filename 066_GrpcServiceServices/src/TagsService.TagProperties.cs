/*
 * Exposes tag property operations as gRPC calls on TagsService, forwarding simple changes and
 * reads straight to TagManager and turning bulk property reads into a three-step chunked transfer.
 * InitializeGetPropertiesFromTags or InitializeGetPropertyFromTags collects the property values,
 * protobuf-serializes them into a MemoryStream and stores it in propertiesStreams under a fresh
 * id. ReadGetPropertiesFromTags then returns length-prefixed chunks from that stream, continuing
 * from where the last read stopped, until an empty reply. FinalizeGetPropertiesFromTags disposes
 * the stream and removes it. Clients need to call these in that order with the id returned by the
 * initialize step.
 */
using ConfigSuite.ProjectSettings;
using Google.Protobuf;
using GrpcProto.Protos;
using GrpcService.HelpersGrpc;
using Grpc.Core;
using Kernel.Tag;
using ProtoBuf;
using ServiceCommonTypes.Tags;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace GrpcService.Services
{
    public partial class TagsService : Tags.TagsBase
    {
        /// <summary>
        /// Forwards one property name and value pair to TagManager.
        /// </summary>
        public override Task<ChangeTagPropertyReply> ChangeTagProperty(ChangeTagPropertyRequest request, ServerCallContext context)
        {
            try
            {
                // Exceptions reach the client as a gRPC error; an empty reply means the change
                // was applied.
                TagManager.ChangeTagProperty(request.PropertyName, request.Value);
            }
            catch { throw; }

            return Task.FromResult(new ChangeTagPropertyReply());
        }

        /// <summary>
        /// Converts the protobuf property map into a dictionary and applies every entry in one
        /// TagManager call.
        /// </summary>
        public override Task<ChangeTagPropertyExReply> ChangeTagPropertyEx(ChangeTagPropertyExRequest request, ServerCallContext context)
        {
            try
            {
                var converted = ConvertProtobuf.ConvertToDicStringObject(request.Properties);
                // The cast assumes the converter returns a Dictionary<string, object>. Any failure
                // reaches the client in the same way.
                TagManager.ChangeTagProperty((Dictionary<string, object>)converted);
            }
            catch
            {
                throw;
            }

            return Task.FromResult(new ChangeTagPropertyExReply());
        }

        /// <summary>
        /// The values TagManager returns for the tag and its requested members are added to the
        /// reply's repeated Values field.
        /// </summary>
        public override Task<GetTagValuesReply> GetTagValues(GetTagValuesRequest request, ServerCallContext context)
        {
            var task = Task.FromResult(
                new GetTagValuesReply()
                {
                    Values = { TagManager.GetTagValues(request.TagName, request.Members) }
                }
            );

            return task;
        }

        /// <summary>
        /// Applies the converted properties to the element at Index of the named vector; any
        /// exception propagates to the client as a gRPC error.
        /// </summary>
        public override Task<SetValuesToTagPropertiesReply> SetValuesToTagProperties(SetValuesToTagPropertiesRequest request, ServerCallContext context)
        {
            TagManager.SetValueToTagProperties(request.VectorName, request.Index, ((Dictionary<string, object>)ConvertProtobuf.ConvertToDicStringObject(request.Properties)));
            return Task.FromResult(new SetValuesToTagPropertiesReply());
        }

        public override Task<InitializeGetPropertiesFromTagsReply> InitializeGetPropertiesFromTags(InitializeGetPropertiesFromTagsRequest request, ServerCallContext context)
        {
            // The id is taken before the try, so a failed call still uses up a counter value.
            var id = GetNextId();
            try
            {
                // The stream is not disposed here; it stays in propertiesStreams until
                // FinalizeGetPropertiesFromTags is called with this id.
                var ms = new MemoryStream();

                var results = GetPropertiesFromTags(request.TagNames.ToArray());

                Serializer.Serialize(ms, results);
                // Rewinds to the start so the first ReadGetPropertiesFromTags call returns the
                // data from its beginning.
                ms.Seek(0, SeekOrigin.Begin);

                propertiesStreams.Add(id, ms);

                // The stream now holds the serialized bytes, so the result objects can be disposed
                // straight away.
                if (results != null)
                {
                    for (int lcv = 0; lcv < results.Length; lcv++)
                    {
                        if (results[lcv] != null)
                        {
                            results[lcv].Dispose();
                            results[lcv] = null;
                        }
                    }

                    results = null;
                }
            }
            catch
            {
                // On any failure the client receives -1 instead of an id, and no stream is stored.
                id = -1;
            }

            return Task.FromResult(new InitializeGetPropertiesFromTagsReply { Id = id });
        }

        public override Task<InitializeGetPropertyFromTagsReply> InitializeGetPropertyFromTags(InitializeGetPropertyFromTagsRequest request, ServerCallContext context)
        {
            // Same flow as InitializeGetPropertiesFromTags, except that every tag is queried for
            // the same list of property indexes.
            var id = GetNextId();

            try
            {
                var ms = new MemoryStream();

                // Each byte of the request's Properties field is one property index.
                var properties = request.Properties.ToByteArray();

                // ToArray gives a fresh copy, so GetPropertyFromTags clearing names in it leaves
                // the request untouched.
                var results = GetPropertyFromTags(request.TagNames.ToArray(), properties);

                Serializer.Serialize(ms, results);
                ms.Seek(0, SeekOrigin.Begin);

                propertiesStreams.Add(id, ms);

                if (results != null)
                {
                    for (int lcv = 0; lcv < results.Length; lcv++)
                    {
                        if (results[lcv] != null)
                        {
                            results[lcv].Dispose();
                            results[lcv] = null;
                        }
                    }

                    results = null;
                }
            }
            catch
            {
                id = -1;
            }

            return Task.FromResult(new InitializeGetPropertyFromTagsReply { Id = id });
        }

        public override Task<ReadGetPropertiesFromTagsReply> ReadGetPropertiesFromTags(ReadGetPropertiesFromTagsRequest request, ServerCallContext context)
        {
            // Returns null when the id is unknown or the stream has no more data.
            var read = ReadGetPropertiesFromTags(request.Id);

            // A reply with FileBytes unset tells the client the transfer is finished, or that the
            // id is unknown.
            var output = read == null ? new ReadGetPropertiesFromTagsReply() : new ReadGetPropertiesFromTagsReply { FileBytes = ByteString.CopyFrom(read) };

            return Task.FromResult(output);
        }

        public override Task<FinalizeGetPropertiesFromTagsReply> FinalizeGetPropertiesFromTags(FinalizeGetPropertiesFromTagsRequest request, ServerCallContext context)
        {

            // Unknown or already finalized ids are ignored, so a repeated call does no harm.
            if (propertiesStreams.ContainsKey(request.Id))
            {
                var ms = propertiesStreams[request.Id];

                ms.Flush();
                ms.Close();
                ms.Dispose();
                ms = null;

                // After removal, reads with this id return an empty reply.
                propertiesStreams.Remove(request.Id);
            }

            return Task.FromResult(new FinalizeGetPropertiesFromTagsReply());
        }

        public override Task<GetAlarmPropsIndexReply> GetAlarmPropsIndex(GetAlarmPropsIndexRequest request, ServerCallContext context)
        {
            // The indexes TagManager finds for the tag and the alarm property are copied into the
            // reply's repeated field.
            var indexes = TagManager.GetAlarmPropsIndex(request.TagName, request.Prop);
            var output = new GetAlarmPropsIndexReply
            {
                Indexes = { indexes }
            };

            return Task.FromResult(output);
        }

        #region Support Methods

        /// <summary>
        /// Each name must have the form "Tag;index". The result has one entry per name, in the same
        /// order, and an empty Key marks an entry with no usable value. For example, "Pump1;3"
        /// yields Key "PUMP1" holding property 3 of tag Pump1.
        /// </summary>
        private ChangedItemWithTypeServer[] GetPropertiesFromTags(string[] tagNames)
        {
            if (tagNames != null)
            {
                ChangedItemWithTypeServer[] itemsToChange = new ChangedItemWithTypeServer[tagNames.Length];
                string[] part;

                Dictionary<string, ITag> loadedTags = new Dictionary<string, ITag>();

                for (int lcv = 0; lcv < tagNames.Length; lcv++)
                {
                    itemsToChange[lcv] = new ChangedItemWithTypeServer();
                    itemsToChange[lcv].Key = "";

                    // Names without a separator get an empty-key entry.
                    if (tagNames[lcv].Contains(";"))
                    {
                        part = tagNames[lcv].Split(';');

                        // The index stays 0 when part[1] is not a valid byte, such as "300" or
                        // "x", because TryParse then outputs 0.
                        byte indexTemp = 0;

                        if (!String.IsNullOrEmpty(part[0]))
                        {
                            // With more than two parts Key stays empty, but the tag is still
                            // looked up, and property 0 is read into the entry.
                            if (part.Length == 2)
                            {
                                byte.TryParse(part[1], out indexTemp);

                                // Key is upper-cased, while the lookup below uses the name as
                                // given.
                                itemsToChange[lcv].Key = part[0].ToUpper();
                            }


                            ITag runTimeTag = null;

                            // Caches lookups for this call only, keyed case-sensitively on the
                            // name, including null results, so a tag repeated with different
                            // indexes is fetched once.
                            if (loadedTags.ContainsKey(part[0]))
                            {
                                runTimeTag = loadedTags[part[0]];
                            }
                            else
                            {
                                runTimeTag = TagManager.GetRuntimeTagFromTagName(part[0]) as ITag;
                                loadedTags.Add(part[0], runTimeTag);
                            }

                            if (runTimeTag != null)
                            {
                                if (!TagManager.IsDummyTag(runTimeTag))
                                {
                                    ITagProperty tp = runTimeTag.GetProperty(indexTemp);

                                    if (tp != null)
                                    {
                                        // DateTime values are formatted with the project's
                                        // historics format and the invariant culture, so the text
                                        // does not depend on the server's culture.
                                        if (tp.Type == EnumTagType.DateTime)
                                        {
                                            itemsToChange[lcv].Value = tp.ValueDateTime.ToString(ProjectSettingsHandler.DateTimeHistoricsFormatWithSeparator, CultureInfo.InvariantCulture);
                                        }
                                        else
                                        {
                                            itemsToChange[lcv].Value = tp.Value;
                                        }
                                    
                                        itemsToChange[lcv].PropertyIndex = tp.Index;
                                        itemsToChange[lcv].Type = (int)tp.Type;
                                    }
                                    else
                                    {
                                        // The tag has no property at this index.
                                        itemsToChange[lcv].Key = "";
                                    }
                                }
                                else
                                {
                                    // Dummy tags yield no value.
                                    itemsToChange[lcv].Key = "";
                                }
                            }
                            else
                            {
                                itemsToChange[lcv].Key = "";
                            }

                            runTimeTag = null;
                        }
                        else
                        {
                            itemsToChange[lcv].Key = "";
                        }
                    }
                    else
                    {
                        itemsToChange[lcv].Key = "";
                    }
                }

                loadedTags.Clear();

                return itemsToChange;
            }

            return new ChangedItemWithTypeServer[0];
        }

        /// <summary>
        /// The result has tagNames.Length * properties.Length entries, laid out tag by tag. The
        /// entry for tag t and property p sits at t * properties.Length + p. With 2 tags and 3
        /// properties, tag 1 and property 2 land at index 5. When tagNames is not null, properties
        /// must not be null either.
        /// </summary>
        public ChangedItemWithTypeServer[] GetPropertyFromTags(String[] tagNames, byte[] properties)
        {
            if (tagNames != null)
            {
                ChangedItemWithTypeServer[] itemsToChange = new ChangedItemWithTypeServer[tagNames.Length * properties.Length];

                int index = 0;

                for (int lcv = 0; lcv < tagNames.Length; lcv++)
                {
                    // An empty name still fills its whole block with empty-key entries, so later
                    // tags keep their positions.
                    if (string.IsNullOrEmpty(tagNames[lcv]))
                    {
                        for (int lcv2 = 0; lcv2 < properties.Length; lcv2++)
                        {
                            itemsToChange[index] = new ChangedItemWithTypeServer();
                            itemsToChange[index].Key = "";

                            index++;
                        }
                    }
                    else
                    {
                        var runTimeTag = TagManager.GetRuntimeTagFromTagName(tagNames[lcv]) as ITag;

                        var tagName = tagNames[lcv];

                        // Clears the caller's array entry after reading it; the name stays in the
                        // local tagName.
                        tagNames[lcv] = null;

                        for (byte lcv2 = 0; lcv2 < properties.Length; lcv2++)
                        {
                            itemsToChange[index] = new ChangedItemWithTypeServer();

                            if (runTimeTag != null)
                            {
                                if (!TagManager.IsDummyTag(runTimeTag))
                                {
                                    ITagProperty tp = runTimeTag.GetProperty(properties[lcv2]);

                                    if (tp != null)
                                    {
                                        if (tp.Type == EnumTagType.DateTime)
                                        {
                                            itemsToChange[index].Value = tp.ValueDateTime.ToString(ProjectSettingsHandler.DateTimeHistoricsFormatWithSeparator, CultureInfo.InvariantCulture);
                                        }
                                        else
                                        {
                                            itemsToChange[index].Value = tp.Value;
                                        }

                                        // Key is the tag name as given, not upper-cased as in
                                        // GetPropertiesFromTags.
                                        itemsToChange[index].Key = tagName;
                                        itemsToChange[index].PropertyIndex = tp.Index;
                                        itemsToChange[index].Type = (int)tp.Type;
                                    }
                                    else
                                    {
                                        itemsToChange[index].Key = "";
                                    }
                                }
                                else
                                {
                                    itemsToChange[index].Key = "";
                                }
                            }
                            else
                            {
                                itemsToChange[index].Key = "";
                            }

                            index++;
                        }

                        runTimeTag = null;
                    }
                }

                return itemsToChange;
            }

            return new ChangedItemWithTypeServer[0];
        }

        /// <summary>
        /// Reader of the specified properties of the tags. One needs to create the stream prior.
        /// </summary>
        /// <param name="id">Id of the created stream.</param>
        /// <returns>Next chunk of the requested properties, prefixed by its length.</returns>
        public byte[] ReadGetPropertiesFromTags(long id)
        {
            // The total chunk size includes the 4-byte prefix, so each chunk carries at most
            // 1,499,996 data bytes.
            const int bufferSize = 1500000;

            if (propertiesStreams.ContainsKey(id))
            {
                var ms = propertiesStreams[id];

                if (ms != null)
                {
                    // The size is based on the whole stream length, not on what remains, so the
                    // last chunk can end in unused zero bytes. The prefix gives the real count.
                    // For a 2,000,000-byte stream, the first read returns 1,499,996 bytes and the
                    // second returns 500,004 bytes in a 1,500,000-byte buffer. The third read
                    // returns 0, giving null.
                    var length = Math.Min(bufferSize, ms.Length + 4);

                    var buffer = new byte[length];

                    // Reads continue from the stream's current position, which is kept between
                    // calls.
                    var read = ms.Read(buffer, 4, buffer.Length - 4);

                    if (read > 0)
                    {
                        // Writes the count big-endian. For example, 500,004 = 0x0007A124 gives
                        // bytes 00 07 A1 24.
                        buffer[0] = (byte)(((UInt32)read & 0xFF000000) >> 24);
                        buffer[1] = (byte)(((UInt32)read & 0x00FF0000) >> 16);
                        buffer[2] = (byte)(((UInt32)read & 0x0000FF00) >> 8);
                        buffer[3] = (byte)(((UInt32)read & 0x000000FF));

                        return buffer;
                    }

                    // Read returned 0, so the stream is exhausted.
                    return null;
                }

                return null;
            }

            return null;
        }

        private long GetNextId()
        {
            // The atomic increment gives concurrent calls distinct ids for propertiesStreams.
            return Interlocked.Increment(ref lastPropertiesStreamId);
        }

        #endregion

    }
}
