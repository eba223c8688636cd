/*
 * Starts or stops the OPC UA client connection and monitored items for one document when its
 * enable flag changes, keyed by the document's channel name. When the document becomes enabled, a
 * new client wrapper is built for an unseen channel and its tags are subscribed; a channel that
 * already has a client gets this document's items added to it. When the document becomes disabled,
 * the shared client is disconnected if it serves at most one document; otherwise only this
 * document's items are unsubscribed and removed. The engine's driverNames list marks channels
 * being set up, clients maps channel names to wrappers, and itemsByNode maps full document names
 * to items.
 */
using Editors;
using Kernel;
using Kernel.Engine;
using Kernel.Helpers.Drivers;
using Kernel.Tag;
using LibUA;
using OPCUAClientEditor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace OPCUAClientEngine
{
    public partial class OPCUAClientEngine : AbstractEngine
    {
        private sealed partial class DocumentContext
        {
            internal void ApplyEnableChanged()
            {
                // A context without a document has nothing to apply, so every later step is
                // skipped.
                if (Document == null)
                    return;
                Document.EnableChanged();
                string documentName = Document.GetChannelName(false);
                // Every enable change for the same channel name goes through this block, so two
                // changes are never applied to that channel at the same time.
                lock (documentName)
                {
                    if (Document.EvaluateEnable())
                    {
                        if (Engine.driverNames == null)
                            Engine.driverNames = new List<string>();
                        int z = 0;
                        // Waits while another setup for this channel is in progress, at most five
                        // one-second sleeps. If the name is still listed after about five seconds,
                        // the check below gives up.
                        while (Engine.driverNames.Contains(documentName) && z < 5)
                        {
                            Thread.Sleep(1000);
                            z++;
                        }
                        // The check and the add happen under one lock, so only one caller can
                        // claim the channel name. The finally blocks below remove it again.
                        lock (Engine.driverNames)
                        {
                            if (Engine.driverNames.Contains(documentName))
                                return;
                            Engine.driverNames.Add(documentName);
                        }
                        if (!Engine.clients.ContainsKey(documentName))
                        {
                            var document = Document;
                            LibUA.SVClientUaWrapper svClientUaWrapper = null;
                            try
                            {
                                Engine.driverStatuses.TryGetValue(documentName, out DriverStatus status);
                                // The driver status is fetched first because the wrapper
                                // constructor takes it. If the channel has no entry, the status is
                                // null.
                                svClientUaWrapper = new LibUA.SVClientUaWrapper(document.Target, document.Port, document.ServerName, 120, document.IsAnonymous, document.Username, document.Password, document.SecurityMode, document.SecurityPolicy, true, ((AbstractDocument)document).FullNameDocument, Engine, status, document.ArrayBrowseMode);
                                // Enable is checked again after the wrapper is built, because the
                                // document may have been disabled meanwhile. In that case the
                                // wrapper is never registered in clients. The finally block still
                                // releases the channel name.
                                if (!document.EvaluateEnable())
                                {
                                    Engine.UpdateDriverStatus(document, -2, 0);
                                    return;
                                }
                                // Subscription properties are applied before the wrapper is
                                // published in clients and before any items are subscribed.
                                svClientUaWrapper.UpdateSubscriptionSettings(document.SubscriptionProperties.PublishingInterval,
                                    document.SubscriptionProperties.MaxNotificationPerPublish,
                                    document.SubscriptionProperties.Priority,
                                    document.SubscriptionProperties.SamplingInterval,
                                    document.SubscriptionProperties.QueueSize,
                                    document.SubscriptionProperties.DiscardOldest);
                                lock (Engine.clients)
                                {
                                    // Any wrapper stored for this name in the meantime is
                                    // replaced, so the map keeps exactly one client per channel.
                                    if (Engine.clients.ContainsKey(documentName))
                                    {
                                        Engine.clients.Remove(documentName);
                                    }
                                    Engine.clients.Add(documentName, svClientUaWrapper);
                                }
                                // Tags are refreshed before subscribing so that itemsByNode holds
                                // this document's items when the wrapper subscribes them.
                                Engine.RefreshDocumentTags(document);
                                Engine.SubscribeClientItems(svClientUaWrapper);
                            }
                            catch
                            {
                            }
                            finally
                            {
                                lock (Engine.driverNames)
                                {
                                    // Runs on success, on early return and on exception, so a
                                    // failed setup never blocks later calls for this channel.
                                    Engine.driverNames.Remove(documentName);
                                }
                            }
                        }
                        else
                        {
                            LibUA.SVClientUaWrapper clientDesc = Engine.clients[documentName];
                            try
                            {
                                Engine.UpdateStatusTags(clientDesc, Document, true);
                                List<OPCUAItem> items = null;
                                // If the items are missing, the tags are refreshed and the
                                // document's subscription is added, then the lookup is retried
                                // once. If the items are still missing, the method returns, and
                                // the finally block still sets the status.
                                if (!Engine.itemsByNode.TryGetValue(((AbstractDocument)Document).FullNameDocument, out items))
                                {
                                    Engine.RefreshDocumentTags(Document);
                                    clientDesc.AddSubscription(((AbstractDocument)Document).FullNameDocument);
                                    if (!Engine.itemsByNode.TryGetValue(((AbstractDocument)Document).FullNameDocument, out items))
                                        return;
                                }
                                // Iterates over a copy, so changes that Subscribe makes to the
                                // stored list cannot disturb the loop.
                                var monitoredItems = new List<OPCUAItem>(items);
                                Dictionary<ITag, string> tags = new Dictionary<ITag, string>();
                                foreach (var item in monitoredItems)
                                {
                                    item.Subscribe(Engine, Document, true);
                                    // When several items share a tag, the last item name wins. For
                                    // example, items "A" then "B" on one tag leave "B" in the
                                    // dictionary.
                                    if (!tags.ContainsKey(item.Tag))
                                    {
                                        tags.Add(item.Tag, item.ItemName);
                                    }
                                    else
                                    {
                                        tags[item.Tag] = item.ItemName;
                                    }
                                }
                                clientDesc.AddSubscription(((AbstractDocument)Document).FullNameDocument);
                                clientDesc.AddTagsMonitored(tags.Keys.ToList());
                                clientDesc.AddMonitoredItems(tags, ((AbstractDocument)Document).FullNameDocument);
                            }
                            catch
                            {
                            }
                            finally
                            {
                                // Status becomes 0 when the existing client is connected and -1
                                // otherwise, even if an exception occurred above.
                                Engine.SetDriverStatus(documentName, null, clientDesc.IsConnected() ? 0 : -1, 0);
                                Engine.driverNames.Remove(documentName);
                            }
                        }
                    }
                    else if (Engine.clients.ContainsKey(documentName))
                    {
                        lock (Engine.clients)
                        {
                            LibUA.SVClientUaWrapper clientDesc = Engine.clients[documentName];
                            // A client serving one document or none is torn down entirely. Its
                            // status is set to -2, the value used on every disable path here.
                            if (clientDesc.GetNumberOfDocuments() <= 1)
                            {
                                clientDesc.Disconnect();
                                Engine.clients.Remove(documentName);
                                Engine.SetDriverStatus(documentName, null, -2, 0);
                                return;
                            }
                            List<OPCUAItem> items;
                            // A document with no known items leaves the shared client and its
                            // status unchanged.
                            if (!Engine.itemsByNode.TryGetValue(((AbstractDocument)Document).FullNameDocument, out items))
                                return;
                            // The channel is marked -2 only when no other document on this client
                            // is still enabled.
                            if (!Engine.AnyDocumentEnabled(clientDesc))
                            {
                                Engine.SetDriverStatus(documentName, null, -2, 0);
                            }
                            Engine.UpdateStatusTags(clientDesc, Document, false);
                            foreach (var item in new List<OPCUAItem>(items))
                            {
                                // Each item is guarded separately, so one failing item does not
                                // stop the remaining items from being unsubscribed and deleted.
                                try
                                {
                                    item.Subscribe(Engine, Document, false);
                                    item.UnsubscribeChild();
                                    clientDesc.DeleteMonitoredItems(item.Tag);
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                    else
                    {
                        // A disabled document whose channel has no client only has its status set
                        // to -2.
                        Engine.SetDriverStatus(documentName, null, -2, 0);
                    }
                }
            }
        }
    }
}
