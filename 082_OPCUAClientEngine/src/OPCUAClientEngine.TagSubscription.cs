/*
 * Subscribes and unsubscribes tags on OPC UA documents for the engine, and keeps a status record
 * for each channel. SubscribeTag finds the tag's document through FindDocument and stores an
 * OPCUAItem in one of two places. For ReadType 0 it goes in itemsByGroup; for other read types it
 * goes in groupedItemsByDocName, keyed by document name and then read interval. UnsubscribeTag
 * searches both collections, undoes the item subscriptions and drops the tag from the channel's
 * client wrapper. RegisterDocumentStatus creates DriverStatus entries, which UpDateStatusPLCTag
 * and UpdateChannelStatus later update while holding a lock on that dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OPCUAClientEditor;
using Kernel;
using Kernel.Tag;
using Kernel.Engine;
using LibUA;
using Kernel.Helpers;
using Kernel.Helpers.Drivers;

namespace OPCUAClientEngine
{
    public partial class OPCUAClientEngine : AbstractEngine
    {

        #region METHODS

        #region CUSTOM   

        /// <summary>
        /// Returns false when the URI names a server other than OPC UA, when no document matches,
        /// or when the document's Enable is exactly "FALSE". Returns true both after adding the
        /// item and when list.Contains already finds an equal item.
        /// </summary>
        private bool SubscribeTag(ITag tag, ICommURI commUri)
        {
            if (commUri.Server != ServerType.OpcUA.ToString())
                return false;

            OPCUADocument doc = this.FindDocument(commUri);
            if (doc == null)
                return false;

            if (doc.Enable == "FALSE")
                return false;

            string groupName = doc.FullNameDocument;

            List<OPCUAItem> list;
            Dictionary<int, List<OPCUAItem>> dictionary;

            #region Se añade el item a la lista de suscritos
            // ReadType 0 keeps one flat list per document. Any other read type keeps one list per
            // ReadInterval, so a document name can hold several interval buckets, created on first
            // use while holding a lock on the dictionary.
            if (doc.ReadType == 0)
            {
                if (!itemsByGroup.ContainsKey(groupName))
                {
                    list = new List<OPCUAItem>();
                    itemsByGroup.Add(groupName, list);
                }
                else
                    list = itemsByGroup[groupName];
            }
            else
            {
                lock (groupedItemsByDocName)
                {
                    if (!groupedItemsByDocName.ContainsKey(groupName))
                    {
                        dictionary = new Dictionary<int, List<OPCUAItem>>();
                        list = new List<OPCUAItem>();
                        dictionary.Add(doc.ReadInterval, list);
                        groupedItemsByDocName.Add(groupName, dictionary);
                    }
                    else
                    {
                        dictionary = groupedItemsByDocName[groupName];
                        if (!dictionary.ContainsKey(doc.ReadInterval))
                        {
                            list = new List<OPCUAItem>();
                            dictionary.Add(doc.ReadInterval, list);
                        }
                        else
                            list = dictionary[doc.ReadInterval];
                    }
                }
            }
            #endregion

            // The quality is set to Bad_Communication_Error only when a wrapper exists for the
            // channel and reports that it is not connected. Either way, the item is still created
            // and stored.
            string channelName = doc.GetChannelName(false);

            //Client is not connected
            if (clientWrappers.ContainsKey(channelName) && !clientWrappers[channelName].IsConnected())
                tag.Quality.Value = Quality.Bad_Communication_Error;

            OPCUAItem item = new OPCUAItem(tag, commUri.Item);
            // On a duplicate, the new item is thrown away before any server subscription is made.
            if (list.Contains(item))
                return true;

            // With Action Read the item is still stored in the list but no subscription is made on
            // the server.
            if (doc.Action != Actions.Read)
                item.Subscribe(this, doc, true);

            list.Add(item);
            return true;
        }

        private bool UnsubscribeTag(ITag tag)
        {
            bool result = false;

            // Each interval list is paired with its document name, and the pairs are added after
            // itemsByGroup. For example, itemsByGroup {A} with groupedItemsByDocName {B: {500,
            // 1000}} gives the pairs A, B, B. ToList takes a snapshot before the loop starts.
            foreach (KeyValuePair<string, List<OPCUAItem>> kv in this.itemsByGroup.Concat(this.groupedItemsByDocName.SelectMany(g => g.Value.Values.Select(l => new KeyValuePair<string, List<OPCUAItem>>(g.Key, l)))).ToList())
            {
                // The key is the document's full name; the documents are keyed by the compiled
                // group name, so it is brought to that form as HasEnabledDocument does.
                string channelName = kv.Key.Replace(" ", "_").Replace("\\", "_").Replace("/", "_").Replace("-", "_").ToUpper();
                List<OPCUAItem> list = kv.Value;

                OPCUAItem opcuaItem = list.FirstOrDefault(p =>
                {
                    if (p.Tag == tag)
                        return true;
                    else
                        return false;
                });
                // The loop runs again after each removal, so every copy of the tag in this list
                // goes, as long as the document is still found.
                while (opcuaItem != null)
                {
                    OPCUADocument doc;
                    // If no document is found, nothing is removed from that list and the search
                    // of that list stops.
                    if (documents.TryGetValue(channelName, out doc))
                    {
                        // Unsubscribing happens on the server side and for child items before the
                        // item leaves the list.
                        opcuaItem.Subscribe(this, doc, false);
                        opcuaItem.UnsubscribeChild();
                        list.Remove(opcuaItem);

                        #region Check client disconnection
                        SVClientUaWrapper client;
                        if (clientWrappers.TryGetValue(doc.GetChannelName(false), out client))
                        {
                            //Remove tag monitorized
                            client.RemoveTagMonitored(opcuaItem.Tag);
                            // The result becomes true only when a client wrapper exists for the
                            // document's channel, not just because an item was removed.
                            result = true;
                        }
                        #endregion
                    }
                    else
                        break;

                    opcuaItem = list.FirstOrDefault(p => p.Tag == tag);
                }
            }
            return result;
        }

        /// <summary>
        /// The key is the compiled group name built from the URI group and WatchedDirectory,
        /// upper-cased to match the document keys. Returns null when the key is empty or not
        /// registered.
        /// </summary>
        private OPCUADocument FindDocument(ICommURI commUri)
        {
            string key = Paths.ReturnCompiledGroupName(commUri.Group, WatchedDirectory);

            if (string.IsNullOrEmpty(key))
                return null;

            if (documents.ContainsKey(key.ToUpper()))
                return documents[key.ToUpper()];
            else
                return null;
        }

        private void UpDateStatusPLCTag(OPCUADocument doc, int code, int status)
        {
            if (doc == null)
                return;
            string channel = doc.GetChannelName(false);

            UpdateChannelStatus(channel, doc, code, status);
        }

        /// <summary>
        /// Returns without doing anything when the channel name is empty, the status dictionary is
        /// null, or the channel has no DriverStatus. The last case applies to documents with no
        /// status tag names.
        /// </summary>
        private void UpdateChannelStatus(string channelName, IDriverAsDeviceDocument doc, int code, int status)
        {
            if (string.IsNullOrEmpty(channelName))
                return;

            // The dictionary itself serves as the lock, so the lookup and update together happen
            // under that one lock.
            Dictionary<string, DriverStatus> t = driverStatuses;

            if (t == null)
                return;

            DriverStatus ds;

            lock (t)
            {
                t.TryGetValue(channelName, out ds);
                if (ds == null)
                    return;
                ds.UpdateStatusTag(code, status, doc);
            }

        }

        /// <summary>
        /// Looks up each non-empty status tag name through TagManager. A DriverStatus is created
        /// only when at least one of Status, StatusRead or StatusWrite is set.
        /// </summary>
        private void RegisterDocumentStatus(OPCUADocument doc)
        {
            if (doc == null)
                return;

            string key = doc.GetChannelName(false);

            if (!string.IsNullOrEmpty(doc.Status))
            {
                //Search Tag
                TagManager.GetRuntimeTagFromTagName(doc.Status);
            }
            if (!string.IsNullOrEmpty(doc.StatusRead))
            {
                //Search Tag
                TagManager.GetRuntimeTagFromTagName(doc.StatusRead);
            }
            if (!string.IsNullOrEmpty(doc.StatusWrite))
            {
                //Search Tag
                TagManager.GetRuntimeTagFromTagName(doc.StatusWrite);
            }

            if (string.IsNullOrEmpty(doc.Status) && string.IsNullOrEmpty(doc.StatusRead) && string.IsNullOrEmpty(doc.StatusWrite))
                return;

            DriverStatus ds;
            // There is one DriverStatus per channel name. A later document on the same channel
            // reuses it and adds its own Status tag.
            if (!driverStatuses.TryGetValue(key, out ds))
            {
                ds = new DriverStatus();
                driverStatuses.Add(key, ds);
            }

            ds.AddStatusTag(doc.Status, doc);
        }


        #endregion
        #endregion
    }
}
