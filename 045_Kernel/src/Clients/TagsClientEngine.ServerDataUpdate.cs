/*
 * Gathers tag keys and tag properties into subscribe batches, sends them to the tags server and
 * writes the returned values into local tag properties, binding each to its own event.
 * AddObjectToRequestList calls CreateEvent, which fills the shared linkedEvents map.
 * SendSubscribeProperties then fetches the items, and UpdateDataFromServer uses linkedEvents to
 * match returned keys to events. Reload and SetValueToTagProperties wait on the same named mutex,
 * so they never run at the same time. Starting and Stopping start and stop the servers together
 * with the engine, and Starting skips that while a reload is under way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ConfigSuite.RuntimeConfiguration;
using Google.Protobuf;
using Kernel.Engine;
using Kernel.Helpers;
using Logger = Kernel.Helpers.Logger;
using Kernel.Tag;
using GrpcProto.Protos;
using ServiceCommonTypes.Tags;

namespace Kernel.Clients
{
    #region Class: TagsClientEngine
    public partial class TagsClientEngine : AbstractEngine
    {
        /// <summary>
        /// Splits objectsToRead into (tag names, property indexes) batches and appends them to
        /// request. Each batch's estimated size stays under 1,500,000. Objects for which
        /// CreateEvent returns no event are skipped. Such an object may already be linked, or its
        /// event may not have been created. A batch can therefore be empty when every object read
        /// into it is skipped. An empty objectsToRead adds no batch.
        /// </summary>
        private void AddObjectToRequestList(List<object> objectsToRead,
            List<KeyValuePair<string[], byte[]>> request)
        {
            int i = 0;
            while (i < objectsToRead.Count)
            {
                int size = 0;
                int tagSize = 0;
                List<string> tags = new List<string>();
                List<byte> prop = new List<byte>();
                while (size < 1500000 && i < objectsToRead.Count)
                {
                    IEvent evt = null;
                    object obj = objectsToRead[i];
                    string tag = "";
                    byte prp = 0;
                    CreateEvent(out evt, obj, ref tag, ref prp);
                    if (evt == null)
                    {
                        tag = null;
                        i++;
                        continue;
                    }
                    // The size estimate is two per character plus 4, so the tag "ABC" counts 3*2+4
                    // = 10.
                    tagSize = tag.Length * 2 + 4;
                    // A tag that would reach the limit closes the current batch and becomes the
                    // first tag of the next one.
                    if (size + tagSize < 1500000)
                    {
                        size = size + tagSize;
                        tags.Add(tag);
                        prop.Add(prp);
                        i++;
                    }
                    else
                    {
                        request.Add(new KeyValuePair<string[], byte[]>(tags.ToArray(), prop.ToArray()));
                        tags = new List<string>();
                        prop = new List<byte>();
                        // The new batch's running size starts at the size of the tag that
                        // overflowed the previous batch.
                        size = tagSize;
                        tags.Add(tag);
                        prop.Add(prp);
                        i++;
                    }

                    tag = null;
                }
                // Runs when the inner loop ends because the list is exhausted or the limit is
                // reached, so the last batch is never dropped.
                request.Add(new KeyValuePair<string[], byte[]>(tags.ToArray(), prop.ToArray()));
            }
        }

        /// <summary>
        /// Turns obj into a tag name and a property index. A TagKey is used directly. An
        /// ITagProperty is resolved through its Tag, which may be a TagKey, a DynamicVector or an
        /// ITag. An event is created only the first time a key is seen. When the key is already in
        /// linkedEvents, evt is null, and the caller treats that as "skip this object".
        /// linkedEvents is created on first use.
        /// </summary>
        private void CreateEvent(out IEvent evt, object obj, ref string tag, ref byte index)
        {
            TagKey key = null;
            if (linkedEvents == null)
            {
                linkedEvents = new Dictionary<TagKey, IEvent>();
                key = null;
            }
            if (obj is TagKey)
            {
                key = obj as TagKey;
                tag = key.Name;
                index = key.PropertyIndex;
            }
            else if (obj is ITagProperty)
            {
                if ((obj as ITagProperty).Tag is TagKey)
                {
                    key = ((obj as ITagProperty).Tag as TagKey);
                    tag = key.Name;
                }
                else if ((obj as ITagProperty).Tag is DynamicVector)
                {
                    tag = TagManager.GetVectorFullName((DynamicVector)(obj as ITagProperty).Tag).ToUpper();
                }
                else if ((obj as ITagProperty).Tag is ITag)
                {
                    // Takes the part after the first '/' in the name and upper-cases it. A name
                    // without '/' is used whole.
                    var nameParts = ((obj as ITagProperty).Tag as ITag).Name.ValueString.Split('/');
                    tag = (nameParts.Length > 1 ? nameParts[1] : nameParts[0]).ToUpper();
                }
                // Every ITagProperty branch takes the index from the property itself, even when
                // its Tag is a TagKey that has its own index.
                index = (obj as ITagProperty).Index;
                if (key == null)
                {
                    // For vectors and ITag tags, the key is built from the upper-cased name. Keys
                    // that the server sends back must match this form to be found in
                    // UpdateDataFromServer.
                    key = new TagKey(tag, index);
                }
            }
            if (!linkedEvents.ContainsKey(key))
            {
                evt = CreateEvent(EngEventType.Simple, tagEventType);
                if (evt != null)
                {
                    // The event's Info holds the key, so the event can be traced back to its tag
                    // and index.
                    evt.Info = key;
                    if (key != null)
                    {
                        linkedEvents.Add(key, evt);
                    }
                }
            }
            else
            {
                evt = null;
            }
            if (key != null)
            {
                key = null;
            }
        }

        /// <summary>
        /// Sends the batches and returns every item they produce. With more than one batch, each
        /// batch runs on its own thread with a 60-second deadline. The results are collected under
        /// a fresh sequence number in changedItemsByVersion. With one batch or none, the batches
        /// are sent on the calling thread with no deadline. A failure there logs the error,
        /// restarts the servers and moves on to the next batch.
        /// </summary>
        private List<ChangedItem> SendSubscribeProperties(List<KeyValuePair<string[], byte[]>> request)
        {
            List<ChangedItem> rec = new List<ChangedItem>();
            if (request.Count > 1)
            {
                long guid = GetNextSequenceNumber();
                // The list is registered before any thread starts, so every worker finds its
                // entry.
                changedItemsByVersion.Add(guid, new List<ChangedItem>());

                using (ThreadingManager getThreads = new ThreadingManager(DoSendSubscribeProperties, "SendSubscribeProperties Thread"))
                {
                    foreach (KeyValuePair<string[], byte[]> r in request)
                    {
                        getThreads.CreateThread(ApartmentState.MTA, ThreadPriority.Highest, new object[] { r, guid });
                    }
                    getThreads.Start();
                    // Join blocks until every worker has finished. Only then are the collected
                    // items complete and safe to read.
                    getThreads.Join();
                }

                // The items are copied into rec first, because the shared list is then cleared and
                // its entry removed.
                rec.AddRange(changedItemsByVersion[guid]);
                changedItemsByVersion[guid].Clear();
                changedItemsByVersion[guid] = null;
                changedItemsByVersion.Remove(guid);
            }
            else
            {
                foreach (KeyValuePair<string[], byte[]> r in request)
                {
                    try
                    {
                        var propsByteString = ByteString.CopyFrom(r.Value);
                        if (propsByteString != null)
                        {
                            SubscribeReply reply = tagsServer.Subscribe(new SubscribeRequest()
                            {
                                Tags = { r.Key },
                                Properties = propsByteString,
                                ViewerId = ConfigSuite.RuntimeConfiguration.Program.ProcessGuid
                            });
                            var receivedItems = reply.Items != null ? ProtobufConverter.CovertToChangedItems(reply.Items.ToArray()) : new ChangedItem[] { };
                            rec.AddRange(receivedItems);
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.LogDumpFile(e, "SendSubscribeProperties");
                        RestartServers();
                    }
                }
            }
            return rec;
        }

        /// <summary>
        /// Worker for one batch. arg is an object[] holding the batch and the sequence number under
        /// which its items are stored. Any exception is logged, and that batch's items are lost.
        /// Unlike the single-batch path, this does not restart the servers.
        /// </summary>
        private void DoSendSubscribeProperties(object arg)
        {
            try
            {
                object[] objects = arg as object[];
                KeyValuePair<string[], byte[]> r = (KeyValuePair<string[], byte[]>)objects[0];
                long guid = (long)objects[1];
                SubscribeReply reply = tagsServer.Subscribe(new SubscribeRequest()
                {
                    Tags = { r.Key },
                    Properties = ByteString.CopyFrom(r.Value),
                    ViewerId = ConfigSuite.RuntimeConfiguration.Program.ProcessGuid
                }, deadline: DateTime.UtcNow.AddMilliseconds(60000));
                ChangedItem[] receivedItems = reply.Items != null ? ProtobufConverter.CovertToChangedItems(reply.Items.ToArray()) : new ChangedItem[] { };
                bool lockTaken = false;
                // Enter and Exit use the same local reference. Several workers append to the lists
                // at once, so every append is done under this lock.
                var dict = changedItemsByVersion;
                try
                {
                    Monitor.Enter(dict, ref lockTaken);
                    changedItemsByVersion[guid].AddRange(receivedItems);
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(dict);
                }
            }
            catch (Exception e)
            {
                Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, e, $"{nameof(TagsClientEngine)}.{nameof(DoSendSubscribeProperties)}");
            }
        }

        /// <summary>
        /// Applies server items to local properties. When ViewerTagManager is running, the property
        /// comes from it. Otherwise the key is parsed as "tag;index" and looked up through a
        /// GeneralTagEnumerator. The value is written only if a property is found and the key has a
        /// linked event. Each item is disposed, and the caller's list is left empty.
        /// </summary>
        private void UpdateDataFromServer(List<ChangedItem> items)
        {
            for (int i = 0; i < items.Count; i++)
            {
                ChangedItem proto = items[i];
                if (proto != null && !string.IsNullOrEmpty(proto.Key))
                {
                    ITagProperty prop = null;

                    if (ViewerTagManager.IsRunning)
                    {
                        prop = ViewerTagManager.GetTagProperty(proto.Key, proto.PropertyIndex, false);
                    }
                    else
                    {
                        string tag = proto.Key.Split(';')[0];
                        byte index = 0;
                        // If the text after ';' is not a valid byte, index stays 0. For example,
                        // "T1;3" gives tag "T1" and index 3.
                        byte.TryParse(proto.Key.Split(';')[1], out index);

                        // Removes every '@' from the name and adds exactly one in front, so "@@T1"
                        // becomes "@T1".
                        GeneralTagEnumerator gen = new GeneralTagEnumerator($"@" + tag.Replace('@'.ToString(), ""), null);
                        if (gen.MoveNext())        
                        {
                            if (gen.Current.ErrorCode.Key == EnumTagStringErrors.NoError) // Итератор содержит правильный тег
                            {
                                var ts = gen.FindTag(gen.Current);
                                if (ts is ITag)
                                {
                                    prop = ((ITag)ts).GetProperty(index);
                                }
                                else if (ts is DynamicVector)
                                {
                                    // For a dynamic vector, its Size1 property is used, whatever
                                    // the parsed index.
                                    prop = ((DynamicVector)ts).Size1;
                                }
                                
                            }
                        }
                            

                        gen.Dispose();
                        gen = null;
                    }
                    // The key is rebuilt from the server's key string. It must match the keys that
                    // CreateEvent stored.
                    TagKey key = new TagKey(proto.Key);
                    if (prop != null && linkedEvents.ContainsKey(key))
                    {
                        IEvent evt = linkedEvents[key];
                        // The linked event is subscribed to the property before the received value
                        // is assigned.
                        prop.Subscribe(evt, true, false);
                        prop.Value = proto.Value;
                    }
                    key = null;
                    proto.Dispose();
                    proto = null;
                    items[i] = null;
                }
            }
            items.Clear();
            items = null;
        }

        /// <summary>
        /// Reloads the engine while holding the named mutex APP_CLIENT_ENGINE_RELOAD. When the
        /// mutex is newly created, this thread owns it at once; otherwise it waits for it.
        /// isReloading stops Starting from running the servers a second time during the reload. In
        /// the viewer, the servers are stopped, pending items are cleared and the servers are
        /// started again. Otherwise the persistent tags are reloaded. Both paths raise the reloaded
        /// notification.
        /// </summary>
        protected void Reload()
        {
            Mutex mut = null;
            try
            {
                bool createdNew;
                Logger.DebugLog(4, "Reload In");
                mut = new Mutex(true, APP_CLIENT_ENGINE_RELOAD, out createdNew);

                if (!createdNew)
                {
                    mut.WaitOne();
                }

                isReloading = true;
                if (ViewerTagManager.IsRunning)
                {
                    StopServers();
                    lock (pendingItems)
                    {
                        // pendingItems is cleared under its own lock while the servers are
                        // stopped, so no stale items survive the restart.
                        pendingItems.Clear();
                    }
                    RunServers();
                    isReloading = false;
                    OnAppClientEngineReloaded();
                }
                else
                {
                    TagManager.ReloadPersistent();
                    OnAppClientEngineReloaded();
                }
            }
            catch (Exception e)
            {
                Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, e, $"{nameof(TagsClientEngine)}.{nameof(Reload)}");
                isReloading = false;
            }
            finally
            {
                // The mutex is released in finally, so another waiting reload or set-values call
                // can go ahead even after an error.
                mut.ReleaseMutex();
            }
            Logger.DebugLog(4, "Reload Out");
        }

        /// <summary>
        /// Sends property values for one vector index to the server. It waits on the same mutex as
        /// Reload, so it never overlaps a reload. Nothing is sent while the server is unavailable.
        /// A deadline timeout (60 s) is logged; any other exception is silently ignored.
        /// </summary>
        public void SetValueToTagProperties(string vectorName, int index, Dictionary<string, object> properties)
        {
            bool createdNew;
            Mutex mut = new Mutex(true, APP_CLIENT_ENGINE_RELOAD, out createdNew);

            if (!createdNew)
            {
                mut.WaitOne();
            }           
            try
            {
                if (!IsServerUnavailable())
                {
                    tagsServer.SetValuesToTagProperties(new SetValuesToTagPropertiesRequest()
                    {
                        VectorName = vectorName,
                        Index = index,
                        Properties =
                        {
                            ProtobufConverter.ConvertToMapField(properties)
                        }
                    }, deadline: DateTime.UtcNow.AddMilliseconds(60000));
                }
            }
            catch (Grpc.Core.RpcException ex) when (ex.StatusCode == Grpc.Core.StatusCode.DeadlineExceeded)
            {
                Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, ex, $"{nameof(TagsClientEngine)}.{ nameof(SetValueToTagProperties)}");
            }
            catch { }
            finally
            {
                mut.ReleaseMutex();
            }

        }

        /// <summary>
        /// While a reload is in progress the servers are not started here, because Reload restarts
        /// them itself.
        /// </summary>
        protected override void Starting()
        {
            if (isReloading == false)
            {
                RunServers();
            }
            base.Starting();
        }

        /// <summary>
        /// The base engine stops first, and the servers are stopped after it.
        /// </summary>
        protected override void Stopping()
        {
            base.Stopping();
            StopServers();
        }
    }
    #endregion
}
