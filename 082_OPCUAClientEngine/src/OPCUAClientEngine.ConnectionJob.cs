/*
 * Builds one OPC UA client connection for each group of documents that share a key, and registers
 * status tags, read-only documents and subscriptions on that connection. SyncDocuments first makes
 * sure a DriverStatus exists under the group key. It then creates the client wrapper from the
 * first document's settings and replaces any wrapper already stored under that key. Next it adds
 * subscriptions for the remaining documents and has the engine subscribe the client and document
 * items. Any exception is logged instead of propagated. Two small holder types carry per-item
 * write data and the document and engine for the connection state machine.
 */
using Kernel.Engine;
using Kernel.Tag;
using LibUA;
using OPCUAClientEditor;
using Editors;
using Kernel;
using Kernel.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using Kernel.Helpers.Drivers;

namespace OPCUAClientEngine
{
    public partial class OPCUAClientEngine : AbstractEngine
    {
        private sealed partial class ConnectionJob
        {
            internal void SyncDocuments()
            {
                try
                {
                    var nameengine = DocumentGroup.Key;
                    var documents = DocumentGroup.Value;
                    // The first document supplies the connection and subscription settings for the
                    // whole group; on an empty group First throws, and the catch below logs it.
                    var first = DocumentGroup.Value.First();
                    DriverStatus engine = null;
                    // Reuses an existing DriverStatus for this key or adds a new one, so a
                    // repeated sync of the same group works on the same object.
                    if (!Engine.driverStatuses.TryGetValue(nameengine, out engine))
                    {
                        engine = new DriverStatus();
                        Engine.driverStatuses.Add(nameengine, engine);
                    }
                    foreach (var doc in DocumentGroup.Value)
                    {
                        // This looks up the same key as above, so status is the entry obtained or
                        // created there.
                        if (!Engine.driverStatuses.TryGetValue(nameengine, out var status))
                        {
                            continue;
                        }
                        foreach (var tmp in status.Status)
                        {
                            // The second argument records where a tag came from: 0 for entries in
                            // Status, 1 for the document's entry in StatusReadDic, 2 for its entry
                            // in StatusWriteDic.
                            engine.AddStatusTag(tmp, 0, doc);
                        }
                        if (status.StatusReadDic != null)
                        {
                            if (status.StatusReadDic.TryGetValue(doc, out var statusread))
                            {
                                engine.AddStatusTag(statusread, 1, doc);
                            }
                        }
                        if (status.StatusWriteDic != null)
                        {
                            if (status.StatusWriteDic.TryGetValue(doc, out var statuswrite))
                            {
                                engine.AddStatusTag(statuswrite, 2, doc);
                            }
                        }
                    }
                    var opcclient = new SVClientUaWrapper(first.Target, first.Port, first.ServerName, 600, first.IsAnonymous,
                        first.Username, first.Password, first.SecurityMode, first.SecurityPolicy, true, first.FullNameDocument, Engine, engine);
                    opcclient.UpdateSubscriptionSettings(first.SubscriptionProperties.PublishingInterval, first.SubscriptionProperties.MaxNotificationPerPublish,
                        first.SubscriptionProperties.Priority, first.SubscriptionProperties.SamplingInterval, first.SubscriptionProperties.QueueSize,
                        first.SubscriptionProperties.DiscardOldest);
                    // Each document's Action is checked to mark it read-only.
                    foreach (var doc in documents)
                    {
                        if (doc.Action == Actions.Read)
                        {
                            opcclient.DocsReadOnly.Add(doc.FullNameDocument);
                        }
                    }
                    if (Engine.clientWrappers != null)
                    {
                        var dictconn = Engine.clientWrappers;
                        // Remove-then-add runs under the dictionary's lock, so code locking the
                        // same instance never sees the key missing; the previous wrapper is only
                        // dropped from the map here.
                        lock (dictconn)
                        {
                            if (Engine.clientWrappers.ContainsKey(nameengine))
                            {
                                Engine.clientWrappers.Remove(nameengine);
                            }
                            Engine.clientWrappers.Add(nameengine, opcclient);
                        }
                    }
                    // The first document is skipped because its full name was already passed to
                    // the wrapper constructor.
                    var withoutfirst = documents.Skip(1);
                    foreach (var doc in withoutfirst)
                    {
                        opcclient.AddSubscription(doc.FullNameDocument);
                    }
                    // Client-level items are subscribed once, then each document's items are
                    // subscribed, the first document's included.
                    Engine.SubscribeClientItems(opcclient);
                    foreach (var doc in documents)
                    {
                        Engine.SubscribeDocumentItems(opcclient, doc);
                    }
                }
                catch (Exception ex)
                {
                    // On failure, entries already added to driverStatuses or clientWrappers stay
                    // in place.
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.OPCUA_Client, ex);
                }
            }
        }

        /// <summary>
        /// Carries what WriteItemValue needs so that the write can be made later through
        /// RegisterItem.
        /// </summary>
        private sealed class EventContext
        {
            public OPCUAClientEngine Engine;
            public OPCUAItem Item;
            public SVClientUaWrapper Client;
            public string ItemName;

            internal void RegisterItem()
            {
                Engine.WriteItemValue(Client, Item, ItemName);
            }
        }

        private sealed partial class ConnectionStateMachine
        {
            public OPCUADocument Document;
            public OPCUAClientEngine Engine;
        }
    }
}
