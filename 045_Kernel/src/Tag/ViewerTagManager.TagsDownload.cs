/*
 * Fetches tag properties from the tags client, caches them in the shared tagProperties dictionary
 * keyed by TagKey, and returns maps of the properties a caller asked for. Each lookup first checks
 * the cache and removes already known names or indexes from the caller's request lists. The
 * remaining names are split into chunks bounded by an estimated byte size. Each chunk is fetched
 * either directly or on its own worker thread, and workers collect their results in pendingChanges
 * under a key from GetNextKey. The results are then added to both the returned map and the cache.
 * Inserts into tagProperties run under a Monitor lock on that dictionary, and for the name-list
 * overloads, subscribing the fetched items is handed to TagsChanged_CallBack on a separate thread
 * that is not awaited.
 */
using ConfigSuite;
using GrpcProto.Protos;
using Kernel.Clients;
using Kernel.Helpers;
using Kernel.Messages;
using ServiceCommonTypes;
using ServiceCommonTypes.Tags;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Kernel.Tag
{
    public partial class ViewerTagManager
    {
        /// <summary>
        /// Returns a new, increasing batch key for pendingChanges; Interlocked.Increment keeps keys
        /// distinct even when several downloads run at once.
        /// </summary>
        private static long GetNextKey()
        {
            return Interlocked.Increment(ref changeCounter);
        }

        /// <summary>
        /// Passes the expression straight to the tags client, which does the conversion.
        /// </summary>
        public static string ChangeTagsNameToValue(string expr)
        {
            return tagsClient.ChangeTagsNameToValue(expr);
        }

        #region Downolad

        /// <summary>
        /// Loads every item the client returns into the cache and requests subscription for each
        /// key's property; nothing happens while tagsClient is null.
        /// </summary>
        public static void DownloadAllTags()
        {
            if (tagsClient == null) return;

            var changedItems = tagsClient.DownloadAllTags();

            for (int i = 0; i < changedItems.Length; i++)
            {
                var item = changedItems[i];

                if (item != null)
                {
                    // Items without a key are skipped because the TagKey is parsed from the key
                    // string.
                    if (!String.IsNullOrEmpty(item.Key))
                    {
                        var tagKey = new TagKey(item.Key);
                        var tagProperty = CreateTagPropertyFromChangedItemDownload(item, tagKey);
                        bool bLocked = false;

                        try
                        {
                            Monitor.Enter(tagProperties);
                            // Subscription is requested before the cache insert. An
                            // ArgumentException, such as Add on a key already cached, is ignored,
                            // so the existing entry stays and the loop moves on to the next item.
                            tagsClient.AddPropertyToSubscribe(tagKey.Name, tagKey.PropertyIndex, false);
                            bLocked = true;
                            tagProperties.Add(tagKey, tagProperty);
                        }
                        catch (ArgumentException)
                        {
                        }
                        finally
                        {
                            if (bLocked)
                                Monitor.Exit(tagProperties);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Returns a map from property index to property for the single tag name, which must be a
        /// string. tagsIndex is changed in place: cached indexes are moved into the map and
        /// removed. Example: indexes [1,2,3] with (name,2) cached gives map {2} and tagsIndex [1,3]
        /// before the server is asked.
        /// </summary>
        private static Dictionary<int, ITagProperty> DownloadTags(object tagName, List<byte> tagsIndex)
        {
            bool lockTaken = false;

            var subscribedTagMap = new Dictionary<int, ITagProperty>();

            if (tagsIndex == null || tagsIndex.Count == 0)
            {
                return subscribedTagMap;
            }

            #region Search exist tags

            int l = 0;

            while (l < tagsIndex.Count)
            {
                var index = tagsIndex[l];
                var tagKey = new TagKey((String)tagName, index);

                if (tagProperties.ContainsKey(tagKey))
                {
                    subscribedTagMap.Add(index, tagProperties[tagKey]);
                    // l is not advanced after RemoveAt because the next element has shifted down
                    // into position l.
                    tagsIndex.RemoveAt(l);
                }
                else
                    l++;

                tagKey = null;
            }

            #endregion

            try
            {
                //Download tags
                if (tagsIndex.Count > 0)
                {
                    // The server request uses the upper-cased name, and only the indexes still
                    // left in tagsIndex.
                    var changedItems = tagsClient.GetPropertiesFromTag(((String)tagName).ToUpper(), tagsIndex.ToArray()).ToList();

                    for (int i = 0; i < changedItems.Count; i++)
                    {
                        if (!String.IsNullOrEmpty(changedItems[i].Key))
                        {
                            var tagKey = new TagKey(changedItems[i].Key);

                            // A returned key that is already cached reuses the cached property, so
                            // every caller shares one instance per key.
                            if (!tagProperties.ContainsKey(tagKey))
                            {
                                var tagProperty = CreateTagPropertyFromChangedItemWithType(changedItems[i], tagKey);

                                try
                                {
                                    // The lock is taken once, at the first insert, and held for
                                    // the rest of the loop; the outer finally releases it.
                                    if (!lockTaken)
                                    {
                                        Monitor.Enter(tagProperties);
                                        lockTaken = true;
                                    }

                                    // The result map is filled first, so an index that is already
                                    // in it throws before the cache insert and the subscribe call.
                                    subscribedTagMap.Add(tagKey.PropertyIndex, tagProperty);
                                    tagProperties.Add(tagKey, tagProperty);
                                    tagsClient.AddPropertyToSubscribe(((String)tagName).ToUpper(), tagKey.PropertyIndex, false);
                                }
                                catch (ArgumentException)
                                {
                                    // After an ArgumentException, a key that is cached but not yet
                                    // subscribed still gets its subscription requested.
                                    if (tagProperties.ContainsKey(tagKey) && !tagsClient.IsPropertySubscribed(((String)tagName).ToUpper(), tagKey.PropertyIndex))
                                        tagsClient.AddPropertyToSubscribe(((String)tagName).ToUpper(), tagKey.PropertyIndex, false);
                                }
                            }
                            else
                                subscribedTagMap.Add(tagKey.PropertyIndex, tagProperties[tagKey]);
                        }

                        // Each item is disposed once its property has been built or reused, and
                        // only the properties are kept.
                        changedItems[i].Dispose();
                        changedItems[i] = null;
                    }

                    changedItems.Clear();
                    changedItems = null;
                }
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(tagProperties);
            }

            return subscribedTagMap;
        }

        /// <summary>
        /// Name-only overload: cached names are moved into the result and the rest are chunked,
        /// fetched and added to map and cache. The caller's list is emptied along the way. Any
        /// exception is logged and the map built so far is returned.
        /// </summary>
        private static Dictionary<TagKey, ITagProperty> DownloadTags(List<string> tagsName)
        {
            var subscribedTagMap = new Dictionary<TagKey, ITagProperty>();

            if (tagsName == null || tagsName.Count == 0)
            {
                return subscribedTagMap;
            }

            ExistTagsDownloading(tagsName, subscribedTagMap);

            if (tagsName.Count > 0)
            {
                try
                {
                    var changedItems = new List<ChangedItemWithTypeServer>();

                    var tagsChunked = new List<List<string>>();

                    // After this call tagsName is empty; every remaining name now lives,
                    // formatted, in tagsChunked.
                    ChunkingByMaximumBytes(tagsName, tagsChunked);

                    changedItems = GetProperties(tagsChunked);

                    AddTagToMap(subscribedTagMap, changedItems);

                    //Not wait sincronizing
                    var thread = new Thread(TagsChanged_CallBack);
                    thread.SetApartmentState(ApartmentState.MTA);
                    thread.Priority = ThreadPriority.AboveNormal;
                    thread.Name = "DoAddPropertyToSubscribe Thread";
                    // The fetched items go to TagsChanged_CallBack in an object array; the method
                    // returns without waiting for that thread.
                    thread.Start(new object[] { changedItems });
                }
                catch (Exception ex)
                {
                    var msg = new MessageData(ex, String.Empty);
                    RuntimeLogger.Log(ProjectSettings.LogLevel.MessageSeverity.Error, msg);
                }
            }

            return subscribedTagMap;
        }

        /// <summary>
        /// Same flow as the name-only overload, but each name is paired with every index in
        /// tagsIndex, so tagsIndex must not be null. Its count seeds the chunk size estimate.
        /// </summary>
        private static Dictionary<TagKey, ITagProperty> DownloadTags(List<string> tagsName, List<byte> tagsIndex)
        {
            var subscribedTagMap = new Dictionary<TagKey, ITagProperty>();

            if (tagsName == null || tagsName.Count == 0)
            {
                return subscribedTagMap;
            }

            ExistTagsDownloading(tagsName, tagsIndex, subscribedTagMap);

            if (tagsName.Count > 0)
            {
                try
                {
                    var changedItems = new List<ChangedItemWithTypeServer>();

                    var tagsChunked = new List<List<string>>();

                    ChunkingByMaximumBytes(tagsName, tagsChunked, tagsIndex.Count);

                    changedItems = GetProperties(tagsChunked, tagsIndex);

                    AddTagToMap(subscribedTagMap, changedItems);

                    //Not wait sincronizing
                    var thread = new Thread(TagsChanged_CallBack);
                    thread.SetApartmentState(ApartmentState.MTA);
                    thread.Priority = ThreadPriority.AboveNormal;
                    thread.Name = "DoAddPropertyToSubscribe Thread";
                    thread.Start(new object[] { changedItems });
                }
                catch (Exception ex)
                {
                    var msg = new MessageData(ex, String.Empty);
                    RuntimeLogger.Log(ProjectSettings.LogLevel.MessageSeverity.Error, msg);
                }
            }

            return subscribedTagMap;
        }

        /// <summary>
        /// Creates a property for each keyed item not already in the result map and adds it to both
        /// the map and the cache. If the cache already holds the key, the ArgumentException is
        /// ignored, so the map keeps the new property while the cache keeps the old one.
        /// </summary>
        private static void AddTagToMap(Dictionary<TagKey, ITagProperty> subscribedTagMap, List<ChangedItemWithTypeServer> changedItems)
        {
            bool lockTaken = false;

            try
            {
                for (int i = 0; i < changedItems.Count; i++)
                {
                    if (!String.IsNullOrEmpty(changedItems[i].Key))
                    {
                        var tagKey = new TagKey(changedItems[i].Key);

                        // Keys taken from the cache earlier are already in the map and are not
                        // rebuilt.
                        if (!subscribedTagMap.ContainsKey(tagKey))
                        {
                            var tagProperty = CreateTagPropertyFromChangedItemWithType(changedItems[i], tagKey);

                            if (!lockTaken)
                            {
                                Monitor.Enter(tagProperties);
                                lockTaken = true;
                            }

                            try
                            {
                                subscribedTagMap.Add(tagKey, tagProperty);
                                tagProperties.Add(tagKey, tagProperty);
                            }
                            catch (ArgumentException)
                            {
                            }

                            tagKey = null;
                        }
                    }
                }
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(tagProperties);
            }
        }

        /// <summary>
        /// Moves cached names into the map and removes from tagsName both those and names already
        /// in the map, so only uncached names get fetched. Example: [A,B,C] with A cached and B
        /// already mapped gives delete list [0,1] and leaves [C]. Nothing happens while the cache
        /// is empty.
        /// </summary>
        private static void ExistTagsDownloading(List<string> tagsName, Dictionary<TagKey, ITagProperty> subscribedTagMap)
        {
            int l = 0;

            if (tagProperties.Count > 0)
            {
                var indexTagDelete = new List<int>();

                while (l < tagsName.Count)
                {
                    // The name is normalized with FormatTagName so the key matches how cached keys
                    // are built.
                    var tagKey = new TagKey(TagKey.FormatTagName(tagsName[l]));
                    bool isInStore = tagProperties.ContainsKey(tagKey);
                    bool isInSubscribe = subscribedTagMap.ContainsKey(tagKey);

                    if (isInStore && !isInSubscribe)
                    {
                        subscribedTagMap.Add(tagKey, tagProperties[tagKey]);
                        indexTagDelete.Add(l);
                    }
                    else if (isInSubscribe)
                    {
                        indexTagDelete.Add(l);
                    }

                    tagKey = null;

                    l++;
                }

                // Removal runs from the highest index down so earlier removals don't shift the
                // positions still to be removed; if every name matched, the list is cleared
                // instead.
                if (indexTagDelete.Count > 0 && indexTagDelete.Count < tagsName.Count)
                {
                    for (int i = indexTagDelete.Count - 1; i >= 0; i--)
                    {
                        tagsName.RemoveAt(indexTagDelete[i]);
                    }
                }
                else if (indexTagDelete.Count == tagsName.Count)
                    tagsName.Clear();
            }
        }

        /// <summary>
        /// Indexed variant: a name is removed only if every index was newly taken from the cache,
        /// or every index was already in the map. Example: indexes [0,1] with only index 0 cached
        /// leaves the name in the list, so both indexes are requested again.
        /// </summary>
        private static void ExistTagsDownloading(List<string> tagsName, List<byte> tagsIndex, Dictionary<TagKey, ITagProperty> subscribedTagMap)
        {
            int l = 0;

            if (tagProperties.Count > 0)
            {
                var indexTagDelete = new List<int>();

                while (l < tagsName.Count)
                {
                    byte succesfullCount = 0;
                    byte failCount = 0;
                    bool isInSubscribe = false;

                    foreach (var index in tagsIndex)
                    {
                        var tagKey = new TagKey(tagsName[l], index);
                        bool isInStore = tagProperties.ContainsKey(tagKey);
                        isInSubscribe = subscribedTagMap.ContainsKey(tagKey);

                        if (isInStore && !isInSubscribe)
                        {
                            subscribedTagMap.Add(tagKey, tagProperties[tagKey]);
                            succesfullCount++;
                        }
                        else if (isInSubscribe)
                        {
                            failCount++;
                        }

                        tagKey = null;
                    }

                    // A mix of taken and already mapped indexes matches neither count, so the name
                    // is kept.
                    if (succesfullCount == tagsIndex.Count || failCount == tagsIndex.Count)
                    {
                        indexTagDelete.Add(l);
                    }

                    l++;
                }

                if (indexTagDelete.Count > 0 && indexTagDelete.Count < tagsName.Count)
                {
                    for (int i = indexTagDelete.Count - 1; i >= 0; i--)
                    {
                        tagsName.RemoveAt(indexTagDelete[i]);
                    }
                }
                else if (indexTagDelete.Count == tagsName.Count)
                    tagsName.Clear();
            }
        }

        /// <summary>
        /// Greedily packs formatted names into chunks whose estimate, two bytes per character plus
        /// propertiesNumber, stays below 1,500,000. Example: three names of 400,000 chars (800,000
        /// bytes each) make three chunks, since any two together reach 1,600,000.
        /// </summary>
        private static void ChunkingByMaximumBytes(List<string> tagsName, List<List<string>> tagsChunked, int propertiesNumber = 0)
        {
            int maxBytes = 1500000;
            int currentIndex = 0;

            while (currentIndex < tagsName.Count)
            {
                int gpcMessageCapacity = propertiesNumber;
                int tagLenght = 0;

                List<string> fromTagsNames = new List<string>();

                for (; gpcMessageCapacity < maxBytes && currentIndex < tagsName.Count; currentIndex++)
                {
                    tagLenght = tagsName[currentIndex].Length * sizeof(char);

                    // break skips the loop increment, so the name that did not fit starts the next
                    // chunk instead of being lost.
                    if ((gpcMessageCapacity + tagLenght) >= maxBytes) break;

                    gpcMessageCapacity += tagLenght;

                    fromTagsNames.Add(TagKey.FormatTagName(tagsName[currentIndex]));
                    // The source entry is nulled and the whole list cleared afterwards, which
                    // empties the caller's list.
                    tagsName[currentIndex] = null;
                }

                tagsChunked.Add(fromTagsNames);
            }

            tagsName.Clear();
            tagsName = null;
        }

        /// <summary>
        /// With several chunks, each one is fetched on its own worker, and results are gathered in
        /// pendingChanges under a fresh key. A single chunk is fetched directly, and no chunks
        /// gives an empty list.
        /// </summary>
        private static List<ChangedItemWithTypeServer> GetProperties(List<List<string>> tagsChunked)
        {
            var result = new List<ChangedItemWithTypeServer>();

            if (tagsChunked.Count > 1)
            {
                long gPotkey = GetNextKey();
                // The batch entry has to exist before the workers start, since each one appends to
                // it.
                pendingChanges.Add(gPotkey, new List<ChangedItemWithTypeServer>());

                using (var tm = new ThreadingManager(getPropertiesThread, "GetProperties Thread"))
                {
                    foreach (var chunksFromTags in tagsChunked)
                    {
                        tm.CreateThread(ApartmentState.MTA, ThreadPriority.Highest,
                                        new object[] { chunksFromTags, gPotkey });
                    }

                    tagsChunked.Clear();
                    tagsChunked = null;

                    tm.Start();
                    // Join waits for every worker, so the batch list is complete before it is
                    // read.
                    tm.Join();
                }

                // The results are copied out and the entry removed, so each batch key is used only
                // once.
                result.AddRange(pendingChanges[gPotkey]);

                pendingChanges[gPotkey].Clear();
                pendingChanges[gPotkey] = null;
                pendingChanges.Remove(gPotkey);

            }
            else if (tagsChunked.Count == 1)
            {
                result = tagsClient.GetPropertiesFromTags(tagsChunked[0].ToArray()).ToList();
            }

            return result;
        }


        /// <summary>
        /// Indexed version of the same fan-out. The else branch also covers zero chunks, where its
        /// loop simply doesn't run.
        /// </summary>
        private static List<ChangedItemWithTypeServer> GetProperties(List<List<string>> tagsChunked, List<byte> tagsIndex)
        {
            var result = new List<ChangedItemWithTypeServer>();

            if (tagsChunked.Count > 1)
            {
                long gPotkey = GetNextKey();
                pendingChanges.Add(gPotkey, new List<ChangedItemWithTypeServer>());

                using (var tm = new ThreadingManager(getPropertiesThread, "GetProperties Thread"))
                {
                    foreach (var chunksFromTags in tagsChunked)
                    {
                        tm.CreateThread(ApartmentState.MTA, ThreadPriority.Highest,
                                        new object[] { chunksFromTags, tagsIndex, gPotkey });
                    }

                    tagsChunked.Clear();
                    tagsChunked = null;

                    tm.Start();
                    tm.Join();
                }

                result.AddRange(pendingChanges[gPotkey]);

                pendingChanges[gPotkey].Clear();
                pendingChanges[gPotkey] = null;
                pendingChanges.Remove(gPotkey);
            }
            else
            {
                foreach (var chunksFromTags in tagsChunked)
                {
                    result.AddRange(tagsClient.GetPropertyFromTags(chunksFromTags.ToArray(), tagsIndex.ToArray()));
                }
            }

            return result;
        }

        /// <summary>
        /// Worker body: an object array of length 2 (names, key) selects the name-only request, and
        /// length 3 (names, indexes, key) selects the indexed one. Any other shape fetches nothing.
        /// Results are appended to the batch under a lock on pendingChanges because sibling workers
        /// append at the same time.
        /// </summary>
        private static void getPropertiesThread(object state)
        {
            ChangedItemWithTypeServer[] changedItemWithTypeServers = null;
            List<string> chunks = null;
            List<string> chunks2 = null;
            bool lockTaken = false;
            long key = -1;
            List<byte> indexes = null;

            try
            {
                var threadParam = state as object[];

                if (threadParam != null)
                {

                    if (threadParam.Length == 2)
                    {
                        chunks = threadParam[0] as List<string>;
                        key = (long)threadParam[1];
                    }
                    else if (threadParam.Length == 3)
                    {
                        chunks2 = threadParam[0] as List<string>;
                        indexes = threadParam[1] as List<byte>;
                        key = (long)threadParam[2];
                    }
                }

                if (chunks != null)
                {
                    changedItemWithTypeServers = tagsClient.GetPropertiesFromTags(chunks.ToArray());
                    chunks.Clear();
                }
                else if (chunks2 != null)
                {
                    changedItemWithTypeServers = tagsClient.GetPropertyFromTags(chunks2.ToArray(), indexes.ToArray());
                    chunks2.Clear();
                }

                if (changedItemWithTypeServers != null)
                {
                    // The ref overload sets lockTaken only once the lock is acquired, so the
                    // finally block releases it exactly when it is held.
                    Monitor.Enter(pendingChanges, ref lockTaken);

                    pendingChanges[key].AddRange(changedItemWithTypeServers);
                }
            }
            catch (Exception ex)
            {
                // A failed request is only logged; its chunk's items are absent from the batch the
                // caller collects.
                RuntimeLogger.Log(ProjectSettings.LogLevel.MessageSeverity.Error, new MessageData(ex, "ViewerTagManager"));
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(pendingChanges);
            }
        }

        #endregion
    }
}
