/*
 * Serves the tag side of a gRPC service: it resolves screen tag names, exports every tag's
 * property items as a chunked download, translates expressions, and keeps reference-counted change
 * subscriptions. A download is a three-call sequence: InitializeDownloadAllTags serializes all
 * items into a MemoryStream stored in downloadStreams under a new id, ConsumeDownloadAllTags is
 * called repeatedly to read length-prefixed chunks until it returns an empty reply, and
 * FinalizeDownloadAllTags disposes the stream. Subscriptions share one event per tag/property key
 * in eventsByTagKey, with the number of holders per event id kept in countsById. SubscribeWithType
 * and Unsubscribe change both maps under a lock on eventsByTagKey.
 */
using Grpc.Core;
using GrpcProto.Protos;
using GrpcService.HelpersGrpc;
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
using static GrpcProto.Protos.Tags;

namespace GrpcService.Services
{
    public partial class TagsService : TagsBase
    {
        #region GetTagNameFromScreenTagName

        /// <summary>
        /// Returns the runtime tag's full name, or an empty string when the request name is null or
        /// empty or when any parsing or lookup stage fails.
        /// </summary>
        public override Task<GetTagNameFromScreenTagNameReply> GetTagNameFromScreenTagName(GetTagNameFromScreenTagNameRequest request, ServerCallContext context)
        {
            string tagName = string.Empty;

            if (!string.IsNullOrEmpty(request.TagName))
            {
                string newTagName = request.TagName;
                string screenTagName = newTagName;
                object fTag = null;

                // AllowTagInIndex lets an index be a tag reference; ExpandTagReferences rewrites
                // newTagName in place, first for the top-level indexes and then for the member's
                // indexes.
                var vte = new VectorTagEnumerator(screenTagName, null) { AllowTagInIndex = true };
                if (vte.MoveNext())
                {
                    //Indexado inicial
                    if (vte.Current.Indexes.Length > 0)
                        ExpandTagReferences(ref newTagName, vte.Current.Indexes);

                    //Indexado do sub tag
                    if (vte.Current.Member != null && vte.Current.Member.Indexes.Length > 0)
                        ExpandTagReferences(ref newTagName, vte.Current.Member.Indexes);

                    // The name is parsed again because the first enumerator was built from the
                    // unexpanded string; FindTag is given this new parse, and only when the
                    // general enumerator reports no error.
                    var newVte = new VectorTagEnumerator(newTagName, null) { AllowTagInIndex = true };
                    if (newVte.MoveNext())
                    {
                        var gte = new GeneralTagEnumerator(newTagName, null);
                        if (gte.MoveNext())
                            if (gte.Current.ErrorCode.Key == EnumTagStringErrors.Ok)
                                fTag = gte.FindTag(newVte.Current);
                        // The enumerator is disposed whether or not a tag was found.
                        gte.Dispose();
                        gte = null;
                    }
                }

                // fTag stays null if any earlier step failed, and a found object that is not an
                // ITag also gives an empty name.
                if (fTag is ITag v)
                    tagName = v.Name.ValueString;
            }

            return Task.FromResult(new GetTagNameFromScreenTagNameReply
            {
                TagName = tagName,
            });
        }

        #endregion

        #region InitializeDownloadAllTags

        /// <summary>
        /// Post-increment returns the current lastHandle and then advances it, so each call yields
        /// the next value and an id is never handed out twice by this counter.
        /// </summary>
        static long AllocateDownloadId()
        {
            return lastHandle++;
        }

        /// <summary>
        /// Builds one item per tag and property index for every flat tag of every manager, followed
        /// by two items per dynamic vector.
        /// </summary>
        private ChangedItemDownload[] BuildChangedItemDownloads()
        {
            List<ChangedItemDownload> changedItemsDownload = new List<ChangedItemDownload>();

            foreach (TagManager m in TagManager.Managers.Values)
            {
                IList<ITag> tags = m.FlatTags;

                foreach (ITag tag in tags)
                {
                    // Keeps only the text after the last slash, e.g. "Area/Pump/Speed" becomes
                    // "Speed"; with no slash LastIndexOf gives -1, so nothing is removed.
                    string tagName = tag.Name.ValueString.Remove(0, tag.Name.ValueString.LastIndexOf('/') + 1);

                    // The manager name is compared case-insensitively; viewer system tags of that
                    // manager get only indexes 9 and 10 before 0, so three items, while a numeric
                    // ordinary tag gets 4, 3, 9, 10 and then 0, five items.
                    if (m.Name.ToUpper() == "SystemTags".ToUpper() && TagManager.IsViewerSystemTag(tagName))
                    {
                        changedItemsDownload.Add(BuildChangedItemDownload(tag, 9, tagName));
                        changedItemsDownload.Add(BuildChangedItemDownload(tag, 10, tagName));
                    }
                    else
                    {
                        changedItemsDownload.Add(BuildChangedItemDownload(tag, 4, tagName));
                        changedItemsDownload.Add(BuildChangedItemDownload(tag, 3, tagName));

                        if (tag is ITagNumeric)
                        {
                            changedItemsDownload.Add(BuildChangedItemDownload(tag, 9, tagName));
                            changedItemsDownload.Add(BuildChangedItemDownload(tag, 10, tagName));
                        }
                    }

                    // Index 0 is added for every tag, whichever branch ran.
                    changedItemsDownload.Add(BuildChangedItemDownload(tag, 0, tagName));
                }
            }

            // Dynamic vectors use their dictionary key as the name, without slash trimming, and
            // get indexes 4 and 0.
            foreach (KeyValuePair<string, DynamicVector> t in TagManager.m_dDynVectors)
            {
                string tagName = t.Key;

                var item1 = BuildChangedItemDownload(t.Value, 4, tagName);
                changedItemsDownload.Add(item1);

                var item2 = BuildChangedItemDownload(t.Value, 0, tagName);
                changedItemsDownload.Add(item2);
            }

            return changedItemsDownload.ToArray();
        }

        /// <summary>
        /// The id is taken before the try block, so a failed build still consumes an id, and the
        /// caller receives -1 instead.
        /// </summary>
        public override Task<InitializeDownloadAllTagsReply> InitializeDownloadAllTags(InitializeDownloadAllTagsRequest request, ServerCallContext context)
        {
            var id = AllocateDownloadId();
            try
            {
                MemoryStream dataDownload = new MemoryStream();
                ChangedItemDownload[] data = BuildChangedItemDownloads();

                // The whole array is serialized at once; the stream is rewound so the first
                // Consume reads from the start.
                Serializer.Serialize(dataDownload, data);
                dataDownload.Seek(0, SeekOrigin.Begin);
                // The stream stays in downloadStreams until FinalizeDownloadAllTags removes it; a
                // duplicate id would throw here and yield -1.
                downloadStreams.Add(id, dataDownload);

                // The items are disposed once their bytes are in the stream, since the array is
                // not used after serialization.
                for (int i = 0; i < data.Length; i++)
                {
                    if (data[i] is not null)
                    {
                        data[i].Dispose();
                        data[i] = null;
                    }
                }

                data = null;
            }
            catch (Exception)
            {
                id = -1;
            }

            return Task.FromResult(new InitializeDownloadAllTagsReply { Id = id });
        }

        #endregion

        #region ConsumeDownloadAllTags

        /// <summary>
        /// An empty reply means either an unknown id or a stream already read to its end, so a
        /// caller loops until FileBytes is empty.
        /// </summary>
        public override Task<ConsumeDownloadAllTagsReply> ConsumeDownloadAllTags(ConsumeDownloadAllTagsRequest request, ServerCallContext context)
        {
            var fileBytes = ReadDownloadBytes(request.Id);
            var fileBytesRet = fileBytes != null
                ? new ConsumeDownloadAllTagsReply
                {
                    FileBytes = Google.Protobuf.ByteString.CopyFrom(fileBytes)
                }
                : new()
                ;
            return Task.FromResult(fileBytesRet);
        }

        /// <summary>
        /// Each call continues reading where the previous one stopped, since the stored stream
        /// keeps its position between calls.
        /// </summary>
        private byte[] ReadDownloadBytes(long id)
        {
            var packetHeaderSize = 4;
            if (!downloadStreams.ContainsKey(id))
                return null;

            var stream = downloadStreams[id];
            // The size comes from the total stream length, not the remaining bytes. For a
            // 2,000,000-byte stream: the first call reads 1,499,996 bytes, the second reads
            // 500,004 into a 1,500,000-byte buffer whose tail stays zero, and the third reads 0
            // and returns null.
            var calculatedPacketSize = Math.Min(1500000L, stream.Length + packetHeaderSize);
            var buffer = new byte[calculatedPacketSize];

            var readSize = stream.Read(buffer, packetHeaderSize, buffer.Length - packetHeaderSize);
            if (readSize <= 0)
                return null;

            // The first four bytes hold the real byte count, most significant byte first, so the
            // reader can ignore any zero tail.
            buffer[0] = (byte)((readSize & 0xFF000000) >> 24);
            buffer[1] = (byte)((readSize & 0x00FF0000) >> 16);
            buffer[2] = (byte)((readSize & 0x0000FF00) >> 8);
            buffer[3] = (byte)((readSize & 0x000000FF));

            return buffer;
        }
        #endregion

        #region FinalizeDownloadAllTags

        /// <summary>
        /// An unknown id is a no-op; after this call, Consume with the same id returns an empty
        /// reply.
        /// </summary>
        public override Task<FinalizeDownloadAllTagsReply> FinalizeDownloadAllTags(FinalizeDownloadAllTagsRequest request, ServerCallContext context)
        {
            var id = request.Id;

            if (downloadStreams.ContainsKey(id))
            {
                var stream = downloadStreams[id];
                stream.Flush();
                stream.Close();
                stream.Dispose();
                stream = null;

                downloadStreams.Remove(id);
            }

            return Task.FromResult(new FinalizeDownloadAllTagsReply { });
        }

        #endregion

        #region ChangeTagsNameToValue

        /// <summary>
        /// Delegates entirely to TagManager and returns its result unchanged.
        /// </summary>
        public override Task<ChangeTagsNameToValueReply> ChangeTagsNameToValue(ChangeTagsNameToValueRequest request, ServerCallContext context)
        {
            string newExpr = TagManager.ChangeTagsNameToValue(request.Expr);

            return Task.FromResult(new ChangeTagsNameToValueReply { NewExpr = newExpr });
        }
        #endregion 

        #region Subscribe / Unsubscribe /RemoveEventReply

        /// <summary>
        /// Drops the bookkeeping for one event without taking the eventsByTagKey lock; it returns
        /// early if either map or the event is null.
        /// </summary>
        public static void RemoveEventReply(IEvent ev)
        {
            if (eventsByTagKey is null)
                return;

            if (countsById is null)
                return;

            if (ev is null)
                return;

            if (countsById.ContainsKey(ev.Id))
            {
                // The loop stops at a count of 1, and the entry is then removed anyway, so the
                // id's count is dropped whatever its value was.
                while (countsById[ev.Id] > 1)
                    countsById[ev.Id]--;

                countsById.Remove(ev.Id);
            }

            // Events are matched by reference, and only the first key mapped to this event is
            // removed.
            var kv = eventsByTagKey.FirstOrDefault(pair => pair.Value == ev);
            if (kv.Key is not null)
                eventsByTagKey.Remove(kv.Key);
        }

        /// <summary>
        /// Replies with the items produced by GetChangedItemsScreenFormat for the requested
        /// tag/property pairs, or with no items on invalid input or any exception.
        /// </summary>
        public override Task<SubscribeReply> Subscribe(SubscribeRequest request, ServerCallContext context)
        {
            ChangedItem[] changedItem;
            try
            {
                string[] tags = request.Tags.ToArray();
                byte[] tagsProperties = request.Properties.ToByteArray();

                // Tags and property bytes are paired by position, so both lists must be non-empty
                // and of equal length.
                if ((tags.Length < 1) || (tags.Length != tagsProperties.Length))
                    changedItem = new ChangedItem[0];
                else
                {
                    // Property bytes are grouped under the upper-cased tag name, e.g. tags
                    // ["a","A"] with properties [4,0] give {"A": [4,0]}; repeated pairs are kept
                    // as repeated list entries.
                    Dictionary<string, List<byte>> requestedKeys = new();

                    for (int i = 0; i < tags.Length; i++)
                    {
                        if (!requestedKeys.ContainsKey(tags[i].ToUpper()))
                            requestedKeys.Add(tags[i].ToUpper(), new());

                        requestedKeys[tags[i].ToUpper()].Add(tagsProperties[i]);
                        tags[i] = null;
                    }

                    tags = null;
                    tagsProperties = null;

                    changedItem = GetChangedItemsScreenFormat(requestedKeys, request.ViewerId);
                }
            }
            catch
            {
                changedItem = new ChangedItem[0];
            }

            return Task.FromResult(new SubscribeReply
            {
                Items = { ConvertProtobuf.CovertToChangedItemsProto(changedItem) }
            });
        }

        /// <summary>
        /// Returns one item per requested tag, in request order, each carrying the shared event id
        /// and current value.
        /// </summary>
        public override Task<SubscribeWithTypeReply> SubscribeWithType(SubscribeWithTypeRequest request, ServerCallContext context)
        {
            ChangedItemWithTypeServer[] changedItem = null;

            string[] tags = request.Tags.ToArray();
            byte[] tagsProperties = request.Properties.ToByteArray();

            try
            {
                // On empty or mismatched input the array stays null; an exception later leaves it
                // partly filled, and the catch returns whatever was built.
                if ((tags.Length < 1) || (tags.Length != tagsProperties.Length))
                    changedItem = null;
                else
                {
                    changedItem = new ChangedItemWithTypeServer[tags.Length];
                    int i = 0;

                    foreach (var tagName in tags)
                    {
                        changedItem[i] = new();

                        // An unknown or dummy tag, or a missing property, still takes its slot
                        // with an empty Key, so positions match the request.
                        if (TagManager.GetRuntimeTagFromTagName(tagName) is not ITag tag
                            || TagManager.IsDummyTag(tag))
                        {
                            changedItem[i].Key = "";
                            i++;

                            tag = null;
                        }
                        else
                        {
                            var tagProperty = tag.GetProperty(tagsProperties[i]);

                            if (tagProperty is null)
                            {
                                changedItem[i].Key = "";
                                i++;

                                tag = null;
                                tagProperty = null;
                            }
                            else
                            {
                                TagKey tagKey = new(tagName, tagProperty.Index);
                                IEvent eventReply = null;

                                // The first subscriber to a key creates the event and a count of
                                // 1; later subscribers reuse it and increment the count.
                                lock (eventsByTagKey)
                                {
                                    if (!eventsByTagKey.ContainsKey(tagKey))
                                    {
                                        eventReply = engine.CreateEvent();
                                        // Interlocked gives each new event a distinct id, used
                                        // both as the countsById key and as EventHashCode in the
                                        // reply.
                                        eventReply.Id = Interlocked.Increment(ref nextEventId);

                                        eventReply.Info = tagProperty;
                                        // The property is subscribed only once per key, when the
                                        // event is first created.
                                        tagProperty.Subscribe(eventReply, true);

                                        eventsByTagKey.Add(tagKey, eventReply);
                                        countsById.Add(eventReply.Id, 1);
                                    }
                                    else
                                    {
                                        eventReply = eventsByTagKey[tagKey];
                                        countsById[eventReply.Id]++;
                                    }
                                }

                                changedItem[i].Key = tagKey.Name;
                                changedItem[i].PropertyIndex = tagKey.PropertyIndex;
                                changedItem[i].Type = (int)tagProperty.Type;
                                changedItem[i].EventHashCode = eventReply.Id;
                                // DateTime values are sent as text in the project's historics
                                // format with invariant culture; other types send Value as is.
                                if (tagProperty.Type == EnumTagType.DateTime)
                                    changedItem[i].Value = tagProperty.ValueDateTime
                                        .ToString(ConfigSuite.ProjectSettings.ProjectSettingsHandler.DateTimeHistoricsFormatWithSeparator, CultureInfo.InvariantCulture);
                                else
                                    changedItem[i].Value = tagProperty.Value;

                                tagProperty = null;
                                tag = null;
                                tagKey = null;
                                eventReply = null;

                                i++;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return Task.FromResult(new SubscribeWithTypeReply
            {
                Items = { ConvertProtobuf.CovertToChangedItemsWithTypeServer(changedItem) }
            });
        }

        /// <summary>
        /// Decrements the holder count for the key; at zero or below, the event is detached from
        /// its property, disposed and removed from eventsByTagKey.
        /// </summary>
        public override Task<UnsubscribeReply> Unsubscribe(UnsubscribeRequest request, ServerCallContext context)
        {
            var tagKey = new TagKey(request.PropertyName);

            lock (eventsByTagKey)
            {
                if (eventsByTagKey.ContainsKey(tagKey))
                {
                    var ev = eventsByTagKey[tagKey];
                    countsById[ev.Id]--;

                    if ((countsById[ev.Id] <= 0) && eventsByTagKey.ContainsKey(tagKey))
                    {
                        var myEvt = eventsByTagKey[tagKey];

                        // The event is detached only when its Info is a tag property, as
                        // SubscribeWithType sets it.
                        if (myEvt.Info is ITagProperty ip)
                            ip.Subscribe(myEvt, false);

                        myEvt.Dispose();
                        myEvt = null;

                        eventsByTagKey.Remove(tagKey);
                    }
                }
            }

            tagKey = null;

            return Task.FromResult(new UnsubscribeReply { });
        }
        #endregion
    }
}
