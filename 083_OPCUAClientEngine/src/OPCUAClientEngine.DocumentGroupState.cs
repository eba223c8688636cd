/*
 * Sets up one OPC UA client for a group of documents that share a server, and declares small
 * holders of per-item and per-document state. SyncDocuments gets or creates the server's
 * DriverStatus and attaches its status tags. It then builds the client wrapper from the first
 * document's connection and subscription settings and registers it in the engine's client map,
 * replacing any earlier client for that server. Finally it adds subscriptions for the other
 * documents and subscribes the client's and each document's items. EventState carries what
 * WriteItemValue needs to push one item update.
 */
using Editors;
using Kernel;
using OPCUAClientEditor;
using System;
using System.Collections.Generic;
using System.Linq;
using Kernel.Helpers;
using Kernel.Engine;
using LibUA;
using Kernel.Helpers.Drivers;
using LibUA.Core;
using Kernel.Tag;

namespace OPCUAClientEngine
{
    public partial class OPCUAClientEngine : AbstractEngine
    {
        private sealed partial class DocumentGroupState
        {
            internal void SyncDocuments()
            {
                // Any exception ends the sync and is logged, which can leave the group partly set up.
                try
                {
                    string serverName = DocumentGroup.Key;
                    var itemsGroupList = DocumentGroup.Value;
                    // First() throws on an empty group, and that exception ends the sync in the
                    // catch below.
                    var selected = DocumentGroup.Value.First();
                    SVClientUaWrapper client;
                    //Set up driverstatus to enable status tags
                    DriverStatus DStatus;
                    // Reuses the server's existing DriverStatus, so status tags kept from an
                    // earlier sync stay on the same object.
                    if (!Engine.driverStatuses.TryGetValue(serverName, out DStatus))
                    {
                        DStatus = new DriverStatus();
                        Engine.driverStatuses.Add(serverName, DStatus);
                    }
                    //Attach status tags when initialized
                    foreach (var doc in DocumentGroup.Value)
                    {
                        // The lookup uses the same server key for every document, so it finds the
                        // entry ensured just above.
                        if (!Engine.driverStatuses.TryGetValue(serverName, out DriverStatus status))
                            continue;
                        // Passes 0 for each tag in Status, 1 for the document's read tag and 2 for
                        // its write tag.
                        foreach (var tag in status.Status)
                            DStatus.AddStatusTag(tag, 0, doc);
                        if (status.StatusReadDic != null && status.StatusReadDic.TryGetValue(doc, out ITag r))
                        {
                            DStatus.AddStatusTag(r, 1, doc);
                        }
                        if (status.StatusWriteDic != null && status.StatusWriteDic.TryGetValue(doc, out ITag w))
                        {
                            DStatus.AddStatusTag(w, 2, doc);
                        }
                    }
                    // Only the first document's connection, security and browse settings configure
                    // the client, even when the group's documents differ.
                    client = new SVClientUaWrapper(selected.Target, selected.Port, selected.ServerName,
                        600, selected.IsAnonymous, selected.Username, selected.Password, selected.SecurityMode,
                        selected.SecurityPolicy, true, selected.FullNameDocument, Engine, DStatus, selected.ArrayBrowseMode);
                    // add subscriptions and items
                    client.UpdateSubscriptionSettings(selected.SubscriptionProperties.PublishingInterval,
                        selected.SubscriptionProperties.MaxNotificationPerPublish, selected.SubscriptionProperties.Priority,
                        selected.SubscriptionProperties.SamplingInterval, selected.SubscriptionProperties.QueueSize,
                        selected.SubscriptionProperties.DiscardOldest);
                    // Each document's action is checked, so every read-only document of the
                    // group is added to DocsReadOnly.
                    foreach (var doc in itemsGroupList)
                        if (doc.Action == Kernel.Helpers.Actions.Read)
                            client.DocsReadOnly.Add(doc.FullNameDocument);
                    // With no client map, the client is not registered, but its subscriptions are
                    // still made below.
                    if (Engine.clients != null)
                    {
                        lock (Engine.clients)
                        {
                            // The old entry is removed first, so Add does not meet an existing key
                            // and the new client replaces the old one.
                            if (Engine.clients.ContainsKey(serverName))
                            {
                                Engine.clients.Remove(serverName);
                            }

                            Engine.clients.Add(serverName, client);
                        }
                    }
                    // The first document is skipped because the client was built from it; each
                    // other document gets its own subscription.
                    foreach (var doc in itemsGroupList.Skip(1))
                    {
                        client.AddSubscription(doc.FullNameDocument);
                    }
                    Engine.SubscribeClientItems(client);
                    // Every document, the first included, has its items subscribed after the
                    // client's own items.
                    foreach (var doc in itemsGroupList)
                    {
                        Engine.SubscribeDocumentItems(client, doc);
                    }
                }
                catch (Exception ex)
                {
                    RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.OPCUA_Client, ex);
                }
            }
        }

        /// <summary>
        /// Holds one item update so it can be run later as a single call.
        /// </summary>
        private sealed class EventState
        {
            public OPCUAClientEngine Engine;
            public OPCUAItem Item;
            public SVClientUaWrapper Wrapper;
            public string ItemPath;

            /// <summary>
            /// Writes the item's value through the stored wrapper at the stored path.
            /// </summary>
            internal void RunUpdate()
            {
                Engine.WriteItemValue(Wrapper, Item, ItemPath);
            }
        }

        private sealed partial class DocumentContext
        {
            /// <summary>
            /// Pairs a document with the engine that handles it.
            /// </summary>
            public OPCUADocument Document;
            public OPCUAClientEngine Engine;
        }
    }
}
