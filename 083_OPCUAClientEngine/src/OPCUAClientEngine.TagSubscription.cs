/*
 * Tags that point at OPC UA documents are wrapped in OPCUAItem objects and kept in lists grouped
 * by document key. Documents with ReadType 0 get one list per key in itemsByNode; other documents
 * get lists keyed by read interval in itemsByNodeAndIndex. SubscribeTagItems resolves the document
 * through FindDocument, adds the item and subscribes it. RemoveTagFromItems walks both maps,
 * unsubscribes the tag's items and removes them from the list and from the channel's client.
 * Status tags are grouped by channel name in driverStatuses, which RegisterStatusTags fills and
 * SetDriverStatus updates under a lock.
 */
using System;
using System.Linq;
using Kernel.Helpers;
using System.Collections.Generic;
using Kernel.Tag;
using OPCUAClientEditor;
using LibUA;
using Kernel.Helpers.Drivers;

namespace OPCUAClientEngine
{
    public partial class OPCUAClientEngine : Kernel.Engine.AbstractEngine
    {
        /// <summary>
        /// Returns false when the URI is not for an OPC UA server, no document matches, or the
        /// document is disabled. Otherwise it returns true, including when the item is already
        /// present.
        /// </summary>
        private bool SubscribeTagItems(Kernel.Tag.ITag i, Kernel.Helpers.ICommURI o)
        {
            if (o.Server != ServerType.OpcUa.ToString())
                return false;

            string guid;
            OPCUADocument document;

            //SEARCH THE DOCUMENT                  
            document = this.FindDocument(o);
            if (document == null)
                return false;
            // Only the exact string FALSE disables a document; any other value, such as lowercase
            // false, lets the tag subscribe.
            if (document.Enable == "FALSE")
                return false;

            guid = document.FullNameDocument;

            List<OPCUAItem> items;

            // With ReadType 0 all of a document's items share one list. Otherwise the same
            // document key can hold several lists, one per ReadInterval; for example, an interval
            // of 1000 gets its own list, separate from one of 500.
            if (document.ReadType == 0)
            {
                if (!itemsByNode.ContainsKey(guid))
                {
                    items = new List<OPCUAItem>();
                    itemsByNode.Add(guid, items);
                }
                else items = itemsByNode[guid];
            }
            else
            {
                lock (itemsByNodeAndIndex)
                {
                    Dictionary<int, List<OPCUAItem>> subs;
                    if (!itemsByNodeAndIndex.ContainsKey(guid))
                    {
                        subs = new Dictionary<int, List<OPCUAItem>>();
                        itemsByNodeAndIndex.Add(guid, subs);
                    }
                    else subs = itemsByNodeAndIndex[guid];

                    if (!subs.ContainsKey(document.ReadInterval))
                    {
                        items = new List<OPCUAItem>();
                        subs.Add(document.ReadInterval, items);
                    }
                    else items = subs[document.ReadInterval];
                }
            }

            string channel = document.GetChannelName();
            // The tag's quality is set to NotConnected only when a client for the channel exists
            // and is disconnected. With no client registered, the quality is left unchanged.
            if (clients.ContainsKey(channel) && !clients[channel].IsConnected())
                i.Quality.Value = (int)EnumQuality.NotConnected;

            OPCUAItem item = new OPCUAItem(i, o.Item);
            // The duplicate check uses OPCUAItem equality. A match returns true without
            // subscribing a second item.
            if (items.Contains(item))
                return true;

            // An item is still added to the list when Action is None; it is just never subscribed.
            if (document.Action != Actions.None)
                item.Subscribe(this, document, true);
            items.Add(item);

            return true;
        }

        private bool RemoveTagFromItems(Kernel.Tag.ITag i)
        {
            bool removed = false;

            // Both the ReadType 0 map and the lists grouped by read interval are searched.
            foreach (var subV in itemsByNode.Concat(itemsByNodeAndIndex.SelectMany(kv => kv.Value.Values.Select(l => new KeyValuePair<string, List<OPCUAItem>>(kv.Key, l)))))
            {
                // Buscar en cada lista de suscriptor, si el tag que nos viene está en la lista
                // Caso de que así sea, desubscribirlo y borrarlo de la lista
                var guid = subV.Key.ToUpper();
                List<OPCUAItem> items = subV.Value;

                // The lookup repeats after each removal, so every item for this tag in the list is
                // dropped, not just the first one.
                OPCUAItem item = items.FirstOrDefault(x => x.Tag == i);

                while (item != null)
                {
                    // The document must still be registered: if it is not, the item is only
                    // dropped from the list.
                    if (documents.TryGetValue(guid, out OPCUADocument document))
                    {
                        // Teardown order is: unsubscribe the item, release its child, remove it
                        // from the list, then stop monitoring the tag on the channel's client.
                        item.Subscribe(this, document, false);
                        item.UnsubscribeChild();
                        items.Remove(item);

                        string channel = document.GetChannelName();

                        if (clients.TryGetValue(channel, out SVClientUaWrapper implementation))
                            implementation.RemoveTagMonitored(item.Tag);

                        removed = true;
                    }
                    else items.Remove(item);

                    item = items.FirstOrDefault(x => x.Tag == i);
                }
            }
            // True only if at least one item was removed while its document was still registered.
            return removed;
        }

        #region privates functions

        private OPCUADocument FindDocument(ICommURI item)
        {
            // The document key comes from the group name compiled against the watched directory.
            // It is upper-cased before the lookup.
            string guid = Paths.ReturnCompiledGroupName(item.Group, this.WatchedDirectory);
            if (string.IsNullOrEmpty(guid))
                return null;
            return documents.ContainsKey(guid.ToUpper()) ? documents[guid.ToUpper()] : null;
        }

        private void UpdateDriverStatus(OPCUADocument document, int value, int quality)
        {
            if (document == null)
                return;
            // Status entries are keyed by channel name, so documents that share a channel share
            // one DriverStatus.
            string guid = document.GetChannelName();
            this.SetDriverStatus(guid, document, value, quality);
        }

        private void SetDriverStatus(string item, IDriverAsDeviceDocument document, int value, int quality)
        {
            if (string.IsNullOrEmpty(item))
            {
                return;
            }
            if (driverStatuses == null) return;

            lock (driverStatuses)
            {
                DriverStatus operation;
                // Buscar estado de driver
                if (!driverStatuses.TryGetValue(item, out operation) || operation == null) return;
                operation.UpdateStatusTag(value, quality, document);
            }

        }

        private void RegisterStatusTags(OPCUADocument item)
        {
            if (item == null)
                return;

            string docKey = item.GetChannelName();

            if (!string.IsNullOrEmpty(item.Status))
                TagManager.GetRuntimeTagFromTagName(item.Status);

            if (!string.IsNullOrEmpty(item.StatusRead))
                TagManager.GetRuntimeTagFromTagName(item.StatusRead);
            
            if (!string.IsNullOrEmpty(item.StatusWrite))
                TagManager.GetRuntimeTagFromTagName(item.StatusWrite);   

            // If the document names no status tags, no DriverStatus entry is created for its
            // channel.
            if (string.IsNullOrEmpty(item.Status) && string.IsNullOrEmpty(item.StatusRead) && string.IsNullOrEmpty(item.StatusWrite))
                return;

            DriverStatus operation;
            // An existing DriverStatus for the channel is reused, so later documents on the same
            // channel add to it.
            if (!driverStatuses.TryGetValue(docKey, out operation))
            {
                operation = new DriverStatus();                
                driverStatuses.Add(docKey, operation);                
            }
            operation.AddStatusTag(item.Status, item);
        }
        #endregion
    }
}
