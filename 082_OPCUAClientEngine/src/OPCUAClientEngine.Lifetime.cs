/*
 * Sets up and tears down the engine's shared collections and connections. The constructor creates
 * each list and dictionary and the lock object, so they start out empty rather than null. Dispose
 * cancels pending work, stops the shared reconnect timer, detaches and disconnects each client
 * wrapper, unsubscribes from every server, closes every document, then clears and nulls the
 * collections.
 */
using System;
using System.Collections.Generic;
using ConfigSuite;
using Kernel.Engine;
using Editors;
using System.Threading;
using OPCUAClientEditor;
using LibUA;
using Kernel.Helpers;
using Kernel.Tag;
using Kernel;
using Kernel.Helpers.Drivers;

namespace OPCUAClientEngine
{
    public partial class OPCUAClientEngine:AbstractEngine
    {
        public new void Dispose()
        {
            if (cancelSource != null)
            {
                // Cancel runs before the field is nulled so work already holding the token still
                // sees the cancellation.
                cancelSource.Cancel();
                cancelSource = null;
            }

            // Called on the type rather than on a client, so one timer is stopped for every
            // wrapper.
            SVClientUaWrapper.DisposeTryReconnectTimer();

            if (clientWrappers != null)
            {
                foreach (SVClientUaWrapper client in clientWrappers.Values)
                {
                    // The wrapper is detached from this engine before its connection is closed.
                    client.SetEngine(null);
                    client.Disconnect();
                }
                clientWrappers.Clear();
                clientWrappers = null;
            }

            if (servers != null)
            {
                // The lock covers both the loop and Clear; the field is nulled only after the lock
                // is released.
                lock (servers)
                {
                    foreach (OPCUAServer server in servers.Values)
                        server.Subscribe(this, false);
                    servers.Clear();
                }
                servers = null;
            }

            if (documents != null)
            {
                lock (documents)
                {
                    foreach (OPCUADocument document in documents.Values)
                        document.Close();
                    documents.Clear();
                }
                documents = null;
            }

            if (configuredNames != null)
            {
                configuredNames.Clear();
                configuredNames = null;
            }

            if (tagEvents != null)
            {
                tagEvents.Clear();
                tagEvents = null;
            }

            // These two lists get no null check and rely on the constructor having created them.
            pendingTags.Clear();
            pendingTags = null;
            activeTags.Clear();
            activeTags = null;
            listenerRule = null;
        }


        public OPCUAClientEngine()
        {
            this.pendingTags = new List<ITag>();
            this.activeTags = new List<ITag>();
            this.servers = new Dictionary<string, OPCUAServer>();
            this.documents = new Dictionary<string, OPCUADocument>();
            this.clientWrappers = new Dictionary<string, SVClientUaWrapper>();
            this.workerThreads = new List<Thread>();
            this.monitoredTags = new List<ITag>();
            this.configuredNames = new List<string>();
            this.driverStatuses = new Dictionary<string, DriverStatus>();
            this.syncLock = new object();
            this.itemsByGroup = new Dictionary<string, List<OPCUAItem>>();
            this.groupedItemsByDocName = new Dictionary<string, Dictionary<int, List<OPCUAItem>>>();
        }
    }

}
