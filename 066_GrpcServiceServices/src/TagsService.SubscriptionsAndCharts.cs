/*
 * Serves the gRPC calls for tag subscriptions, client writes to tag properties, and chart name
 * lookups. Subscriptions are keyed by TagKey (tag name plus property index) in
 * dicTagSubscriptions, each holding one engine event, while dicSubscriptions keeps a reference
 * count per event Id, so repeated subscribes to the same property share one event and it is
 * released only when that count reaches zero. SetTags writes only to properties that already have
 * a subscription event, and queues a change snapshot onto every list in
 * dicCurrentValuesOfSubscriptions. Chart name vectors move in three calls on the shared fileStream
 * field: Init serializes the names into it, Read returns chunks, and Finalize disposes it.
 */
using Google.Protobuf;
using Grpc.Core;
using GrpcProto.Protos;
using GrpcService.HelpersGrpc;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Security;
using Kernel.Tag;
using ProtoBuf;
using ServiceCommonTypes.Tags;
using System.Threading.Tasks;
using static GrpcProto.Protos.Tags;

namespace GrpcService.Services
{
    public partial class TagsService : TagsBase
    {
        /// <summary>
        /// Builds one reply item per requested tag, in request order, so the client can match
        /// results by position; tags that cannot be resolved get an item with an empty Key instead
        /// of being dropped.
        /// </summary>
        public override Task<SubscribeWithTypeReply> SubscribeWithType(SubscribeWithTypeRequest request, ServerCallContext context)
        {
            ChangedItemWithTypeServer[]? items = null;
            var tagNamesReply = request.Tags.ToArray();
            // Each byte of Properties is the property index for the tag name at the same position,
            // so the two arrays must have equal length.
            var propertiesReply = request.Properties.ToByteArray();

            try
            {
                // An empty request or a count mismatch leaves items null rather than guessing the
                // pairing.
                if (tagNamesReply.Length < 1 || tagNamesReply.Length != propertiesReply.Length)
                {
                    items = null;
                }
                else
                {

                    items = new ChangedItemWithTypeServer[tagNamesReply.Length];
                    int idx = 0;

                    foreach (string tagName in tagNamesReply)
                    {
                        items[idx] = new ChangedItemWithTypeServer();
                        var aux = TagManager.GetRuntimeTagFromTagName(tagName) as ITag;
                        // Unknown or dummy tags still consume a slot and advance idx, keeping
                        // later items aligned with their request positions.
                        if (aux == null || TagManager.IsDummyTag(aux))
                        {
                            items[idx].Key = "";
                            idx++;
                            aux = null;
                            continue;
                        }

                        var property = aux.GetProperty(propertiesReply[idx]);
                        if (property == null)
                        {
                            items[idx].Key = "";
                            idx++;
                            aux = null;
                            property = null;
                            continue;
                        }

                        var key = new TagKey(tagName, property.Index);
                        IEvent? evento = null;
                        // The check, create and count steps run under one lock, so two concurrent
                        // subscribes to the same key cannot both create an event.
                        lock (dicTagSubscriptions)
                        {
                            // First subscriber: creates an asynchronous engine event with a fresh
                            // Id, stores the property in Info so Unsubscribe and SetTags can reach
                            // it, attaches it to the property and starts its reference count at 1.
                            if (!dicTagSubscriptions.ContainsKey(key))
                            {
                                evento = _tagsEngine.CreateEvent(EngEventType.Simple, TagEventType.Asynchronous);
                                evento.Id = Interlocked.Increment(ref subscribtionId);
                                evento.Info = property;
                                property.Subscribe(evento, true);

                                dicTagSubscriptions.Add(key, evento);
                                dicSubscriptions.Add(evento.Id, 1);
                            }
                            else
                            {
                                // Later subscribers reuse the existing event and only raise its
                                // count, so they all receive the same EventHashCode.
                                evento = dicTagSubscriptions[key];
                                dicSubscriptions[evento.Id]++;
                            }
                        }

                        items[idx].Key = key.Name;
                        items[idx].PropertyIndex = key.PropertyIndex;

                        items[idx].Type = (int)property.Type;
                        items[idx].EventHashCode = evento.Id;

                        // DateTime values are sent as invariant-culture text in the historics
                        // format; every other type passes the property's Value through unchanged.
                        if (property.Type == EnumTagType.DateTime)
                        {
                            items[idx].Value = property.ValueDateTime.ToString(ConfigSuite.ProjectSettings.ProjectSettingsHandler.DateTimeHistoricsFormatWithSeparator, System.Globalization.CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            items[idx].Value = property.Value;
                        }


                        property = null;
                        aux = null;
                        key = null;
                        evento = null;
                        idx++;
                    }
                }
            }
            catch (Exception)
            {
            }

            return Task.FromResult(new SubscribeWithTypeReply
            {
                Items =
                {
                    ConvertProtobuf.CovertToChangedItemsWithTypeServer(items)
                }
            });

        }

        /// <summary>
        /// Releases one reference to a subscription; the engine event is detached and disposed only
        /// when the last reference goes.
        /// </summary>
        public override Task<UnsubscribeReply> Unsubscribe(UnsubscribeRequest request, ServerCallContext context)
        {
            // The key is built from the single PropertyName string, so it must produce a TagKey
            // equal to the one used when subscribing for the lookup to match.
            var key = new TagKey(request.PropertyName);

            lock (dicTagSubscriptions)
            {
                if (dicTagSubscriptions.ContainsKey(key))
                {
                    var evento = dicTagSubscriptions[key];

                    // Each call removes one reference; for example, after two subscribes the count
                    // is 2, the first Unsubscribe leaves 1 and keeps the event, and the second
                    // reaches 0 and releases it.
                    dicSubscriptions[evento.Id]--;
                    if (dicSubscriptions[evento.Id] <= 0)
                    {
                        if (dicTagSubscriptions.ContainsKey(key))
                        {
                            var comments = dicTagSubscriptions[key];
                            // Info holds the property set at subscribe time; detaching from it
                            // before Dispose stops the property from signalling a disposed event.
                            if (comments.Info is ITagProperty)
                            {
                                (comments.Info as ITagProperty).Subscribe(comments, false);
                            }
                            comments.Dispose(); comments = null;
                            dicTagSubscriptions.Remove(key);
                        }
                    }
                }
            }
            key = null;

            return Task.FromResult(new UnsubscribeReply());
        }

        /// <summary>
        /// Turns a map of tag name to property indexes into ChangedItems, subscribing the viewer to
        /// each property; one item is produced per index, for example two indexes under one name
        /// yield two items.
        /// </summary>
        private ChangedItem[] GetChangeItemsFromDict(Dictionary<string, List<byte>> dic, string viewerId)
        {
            var auxItems = new List<ChangedItem>();
            try
            {

                ITypeString? aux = null;
                int cntTags = 0;
                // cntTags indexes into auxItems and rises once per index across all tags, so it
                // always points at the item just added.
                foreach (var key in dic.Keys)
                {
                    aux = TagManager.GetRuntimeTagFromTagName(key);
                    // A missing or dummy tag marks every index under it as a placeholder with an
                    // empty Key.
                    var dummyTag = (aux == null || aux is ITag && TagManager.IsDummyTag((ITag)aux));
                    var idxs = dic[key];
                    foreach (var idx in idxs)
                    {
                        auxItems.Add(new ChangedItem());
                        if (dummyTag)
                        {
                            auxItems[cntTags].Key = "";
                            cntTags++;
                            continue;
                        }

                        ITagProperty? property = null;
                        if (aux is ITag)
                        {
                            property = (aux as ITag).GetProperty(idx);
                        }
                        else if (aux is DynamicVector && idx == (aux as DynamicVector).Size1.Index)
                        {
                            property = (aux as DynamicVector).Size1;
                        }

                        if (property == null || TagManager.IsDummyTag(property.Tag as ITag))
                        {
                            auxItems[cntTags].Key = "";
                            cntTags++;
                            property = null;
                            continue;
                        }

                        var compositeKey = new TagKey(key, property.Index);
                        IEvent? evento = null;
                        lock (dicTagSubscriptions)
                        {
                            if (!dicTagSubscriptions.ContainsKey(compositeKey))
                            {
                                evento = _tagsEngine.CreateEvent(EngEventType.Simple, TagEventType.Asynchronous);
                                evento.Id = Interlocked.Increment(ref subscribtionId);
                                evento.Info = property;
                                // ViewerIds is created on first use, and each call appends the
                                // viewer, so the same viewer can appear more than once on a shared
                                // event.
                                if (evento.ViewerIds == null)
                                {
                                    evento.ViewerIds = new();
                                }
                                evento.ViewerIds.Add(viewerId);
                                property.Subscribe(evento, true);

                                dicTagSubscriptions.Add(compositeKey, evento);
                                dicSubscriptions.Add(evento.Id, 1);
                            }
                            else
                            {
                                // An existing subscription is reused with its count raised, as in
                                // SubscribeWithType.
                                evento = dicTagSubscriptions[compositeKey];
                                dicSubscriptions[evento.Id]++;
                                if (evento.ViewerIds == null)
                                {
                                    evento.ViewerIds = new();
                                }
                                evento.ViewerIds.Add(viewerId);
                            }
                        }

                        auxItems[cntTags].Key = compositeKey.Name;
                        auxItems[cntTags].PropertyIndex = compositeKey.PropertyIndex;
                        // DateTime values use the general date format here, not the historics
                        // format used by SubscribeWithType.
                        if (property.Type == EnumTagType.DateTime)
                        {
                            auxItems[cntTags].Value = property.ValueDateTime.ToString(ConfigSuite.ProjectSettings.ProjectSettingsHandler.DateTimeFormatWithSeparator, System.Globalization.CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            auxItems[cntTags].Value = property.Value;
                        }
                        auxItems[cntTags].EventHashCode = evento.Id;
                        property = null;
                        compositeKey = null;
                        evento = null;
                        cntTags++;
                    }

                    aux = null;
                    idxs = null;
                }


                // The caller's dictionary and its lists are emptied, so it cannot be reused after
                // this call.
                foreach (var key in dic)
                {
                    key.Value.Clear();
                }
                dic.Clear();
                dic = null;

                // ToArray copies the items, so clearing auxItems in finally leaves the returned
                // array intact.
                return auxItems.ToArray();
            }
            catch (Exception ex)
            {
                Kernel.Helpers.Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, ex);
                return new ChangedItem[0];
            }
            finally
            {
                auxItems.Clear();
                auxItems = null;
            }
        }

        /// <summary>
        /// Applies client-sent values to subscribed properties and records what changed for the
        /// other subscribers; items whose key has no subscription event are skipped.
        /// </summary>
        public override Task<SetTagsReply> SetTags(SetTagsRequest request, ServerCallContext context)
        {
            var reqTags = ConvertProtobuf.CovertToChangedItems(request.Items.ToArray());
            var needsSave = false;

            if (reqTags != null && reqTags.Length > 0)
            {
                var info = new StateInfoWithTypeServer();
                info.TagsData = new ChangedItemWithTypeServer[reqTags.Length];

                // NeedsReload is true once per change of TagManager.SavedVersion: the first call
                // after a change reports it and caches the new version, and later calls report
                // false.
                if (_savedVersion != TagManager.SavedVersion)
                {
                    info.NeedsReload = true;
                    _savedVersion = TagManager.SavedVersion;
                }
                else
                {
                    info.NeedsReload = false;
                }

                for (int i = 0; i < reqTags.Length; i++)
                {
                    var _aux = reqTags[i];
                    // TagsData keeps one slot per request item, but only items whose value changed
                    // are filled in; other slots stay null.
                    if (_aux != null && _aux.Key != null)
                    {
                        var key = new TagKey(_aux.Key, _aux.PropertyIndex);
                        IEvent? evento = null;
                        if (dicTagSubscriptions != null)
                        {
                            lock (dicTagSubscriptions)
                            {
                                // The event is the only route from a key to its property, so
                                // writes are possible only to properties some client has
                                // subscribed to.
                                if (dicTagSubscriptions.Count > 0 && dicTagSubscriptions.ContainsKey(key))
                                    evento = dicTagSubscriptions[key];
                            }
                        }
                        if (evento != null)
                        {
                            if (evento.Info is ITagProperty)
                            {
                                var prop = evento.Info as ITagProperty;
                                var tag = prop.Tag as ITag;
                                // Viewer tags are left unchanged here and produce no change entry.
                                if (tag != null && tag.IsViewerTag)//Tags reservadas para os viewers não são alteradas pelo driver
                                {
                                    continue;
                                }

                                // Because && binds tighter than ||, this is two separate checks on
                                // numeric tags: indexes 9 and 10 go through MinMaxValueChanging,
                                // index 0 through ValueChanging. If either returns false, the
                                // write is refused and SendEvents is called on the property
                                // instead.
                                if (prop.Tag is ITagNumeric && (prop.Index.Equals(9) || prop.Index.Equals(10)) && !((prop.Tag as TagNumeric).MinMaxValueChanging(prop, 0, _aux.Value)) ||
                                prop.Tag is ITagNumeric && (prop.Index.Equals(0)) && !((prop.Tag as TagNumeric).ValueChanging(prop, 0, _aux.Value)))
                                {
                                    prop.SendEvents();
                                    prop = null;
                                    continue;
                                }

                                if (prop != null && prop.Tag is ITag)
                                {
                                    // A type difference counts as a change even when the text
                                    // matches; for example an int 5 against a string "5" sets
                                    // needsSave, and the ValueString text check below then decides
                                    // whether a value is actually written.
                                    if (prop.Value.GetType() != _aux.Value.GetType() || prop.Value.ToString() != _aux.Value.ToString())
                                    {
                                        needsSave = true;

                                        if (PermissionHandler.ServerUpdateLocker == null)
                                        {
                                            PermissionHandler.ServerUpdateLocker = new object();
                                        }
                                        // IsServerUpdate is raised only around SetValueFromClient
                                        // and reset in finally, so it drops back to false even
                                        // when the write throws.
                                        lock (PermissionHandler.ServerUpdateLocker)
                                        {
                                            PermissionHandler.IsServerUpdate = true;
                                            try
                                            {
                                            object? newValue = null;
                                            if (prop.Type == EnumTagType.DateTime)
                                            {
                                                // DateTime properties compare against the parsed
                                                // date; all other types compare the incoming value
                                                // as text against ValueString.
                                                var aux = ProtobufConverter.ConvertToDatetime(_aux.Value.ToString());
                                                if (prop.ValueDateTime != aux)
                                                {
                                                    newValue = aux;
                                                }
                                            }
                                            else
                                            {
                                                var aux = Convert.ToString(_aux.Value);
                                                if (prop.ValueString != aux)
                                                {
                                                    newValue = aux;
                                                }
                                            }
                                            if (newValue != null)
                                            {
                                                prop.SetValueFromClient(newValue, _aux.ViewerId.ToString());
                                            }
                                            }
                                            finally
                                            {
                                                PermissionHandler.IsServerUpdate = false;
                                            }
                                        }

                                        var Tag = (prop.Tag as ITag);
                                        var TagName = Tag.Name.Value.ToString();
                                        if (TagName.Contains('/'))//Caso seja composto, pega apenas o final
                                        {
                                            TagName = TagName.Substring(TagName.LastIndexOf('/') + 1);
                                        }

                                        // The subscription event is signalled only when the
                                        // property, after the write, still compares unequal to the
                                        // sent value.
                                        if (prop.CompareTo(_aux.Value) != 0)
                                        {
                                            evento.Set();
                                        }

                                        info.TagsData[i] = new ChangedItemWithTypeServer();
                                        info.TagsData[i].Key = _aux.Key;
                                        info.TagsData[i].PropertyIndex = _aux.PropertyIndex;
                                        info.TagsData[i].Type = (int)prop.Type;
                                        info.TagsData[i].ViewerId = _aux.ViewerId;
                                        info.TagsData[i].Value = reqTags[i].Value;
                                    }

                                }

                                tag = null;
                                prop = null;
                            }
                        }

                        key = null;

                    }
                }


                // The same info object is appended to every list in
                // dicCurrentValuesOfSubscriptions, so all of them share one snapshot of this
                // batch.
                if (needsSave)
                {
                    lock (dicCurrentValuesOfSubscriptions)
                    {
                        foreach (var key in dicCurrentValuesOfSubscriptions)
                        {
                            key.Value.Add(info);
                        }
                    }
                }

                if (reqTags != null)
                {
                    reqTags = null;
                }
            }

            return Task.FromResult(new SetTagsReply());
        }

        /// <summary>
        /// Returns the tag names for chart categories: a plain ITag gives only its own requested
        /// name, while a DynamicVector or any other container is expanded through GetAllITags into
        /// the names of the tags it contains.
        /// </summary>
        public override Task<GetChartCategoryTagNamesReply> GetChartCategoryTagNames(GetChartCategoryTagNamesRequest request, ServerCallContext context)
        {
            string[]? categories = null;
            var tag = TagManager.GetRuntimeTagFromTagName(request.TagName);

            if (tag != null)
            {
                if (tag is DynamicVector)
                {
                    var tagsList = new List<ITag>();
                    TagManager.GetAllITags(tag, tagsList);
                    categories = new string[tagsList.Count];

                    int idx = 0;
                    foreach (var v in tagsList)
                    {
                        categories[idx] = v.Name.ValueString;

                        idx++;
                    }
                }
                else if (tag is ITag)
                {
                    categories = new string[] { request.TagName };
                }
                else
                {
                    var tagsList = new List<ITag>();
                    TagManager.GetAllITags(tag, tagsList);
                    categories = new string[tagsList.Count];

                    int idx = 0;
                    foreach (var v in tagsList)
                    {
                        categories[idx] = v.Name.ValueString;

                        idx++;
                    }
                }
            }

            // An unknown tag name leaves categories null, which becomes an empty list in the
            // reply.
            return Task.FromResult(new GetChartCategoryTagNamesReply
            {
                Categories =
                {
                    categories ?? new string[0]
                }
            });

        }

        public override Task<GetChartValuesNameReply> GetChartValuesName(GetChartValuesNameRequest request, ServerCallContext context)
        {
            // A null result from ResolveTagNames gives a reply with an empty Values list.
            var values = ResolveTagNames(request.TagName, request.SerieName);

            var reply = values == null ? new GetChartValuesNameReply() : new GetChartValuesNameReply
            {
                Values =
                {
                    values
                }
            };

            return Task.FromResult(reply);
        }

        /// <summary>
        /// Resolves each name to its values and flattens them in request order; for example names
        /// "1.5" and "A", where "A" resolves to "x" and "y", give "1.5", "x", "y".
        /// </summary>
        public override Task<InitGetChartValuesNameVectorReply> InitGetChartValuesNameVector(InitGetChartValuesNameVectorRequest request, ServerCallContext context)
        {
            var receivedNames = request.TagNames.ToArray();
            var receivedValues = new List<string[]>();
            string[]? values = null;

            int total = 0;
            for (int i = 0; i < receivedNames.Length; ++i)
            {
                string[]? auxValues = null;
                var name = receivedNames[i];
                double doubleValue = 0;
                // A name that parses as a double (using the current culture) is taken as a literal
                // value rather than a tag name.
                if (double.TryParse(name, out doubleValue))
                {
                    auxValues = new string[] { name };
                }
                else
                {
                    auxValues = ResolveTagNames(name, request.SerieName);
                    if (auxValues == null)
                    {
                        // An unresolved name becomes a single "0", so every input contributes at
                        // least one value.
                        auxValues = new string[] { "0" };
                    }
                }

                receivedValues.Add(auxValues);
                total += auxValues.Length;
            }


            // total is the sum of all group lengths, so the flat array fits exactly.
            values = new string[total];
            var iterator = 0;
            foreach (var auxValues in receivedValues)
            {
                foreach (var val in auxValues)
                {
                    values[iterator] = val;
                    iterator++;
                }
            }


            var hasInitialized = false;
            try
            {
                // The serialized names stay in the fileStream field for ReadChartValuesNameVector
                // to return in chunks, so Init must come before any Read; the stream is rewound so
                // reading starts at the first byte.
                fileStream = new MemoryStream();
                Serializer.Serialize(fileStream, values);
                fileStream.Seek(0, SeekOrigin.Begin);
                hasInitialized = true;
            }
            catch
            {
                hasInitialized = false;
            }

            return Task.FromResult(new InitGetChartValuesNameVectorReply { HasInitialized = hasInitialized });
        }

        /// <summary>
        /// Returns the next chunk from the stream prepared by Init; when ReadFileChunk gives null
        /// the reply carries no FileBytes.
        /// </summary>
        public override Task<ReadChartValuesNameVectorReply> ReadChartValuesNameVector(ReadChartValuesNameVectorRequest request, ServerCallContext context)
        {
            var fileBytes = ReadFileChunk();
            var reply = fileBytes == null ? new ReadChartValuesNameVectorReply() : new ReadChartValuesNameVectorReply { FileBytes = ByteString.CopyFrom(fileBytes) };

            return Task.FromResult(reply);
        }

        /// <summary>
        /// Ends the transfer by disposing the stream and clearing pendingBuffer; calling it again
        /// with no stream does nothing.
        /// </summary>
        public override Task<FinalizeGetChartValuesNameVectorReply> FinalizeGetChartValuesNameVector(FinalizeGetChartValuesNameVectorRequest request, ServerCallContext context)
        {
            if (fileStream != null)
            {
                fileStream.Flush();
                fileStream.Close();
                fileStream.Dispose();
                fileStream = null;
                pendingBuffer = null;
            }
            return Task.FromResult(new FinalizeGetChartValuesNameVectorReply());
        }
    }
}
