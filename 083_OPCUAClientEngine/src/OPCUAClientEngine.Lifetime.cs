/*
 * Builds an OPC UA client engine's empty collections on construction and tears them down in a
 * fixed order on disposal. Dispose first cancels the token source and disposes the shared
 * reconnect timer, then detaches and disconnects each client wrapper. Servers and documents are
 * each handled while their own dictionary is locked. Finally it clears and nulls the remaining
 * lists. RefreshEngine reruns RunLoop, and GetInstance exposes the static instance field.
 */
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Helpers.Drivers;
using Kernel.Tag;
using LibUA;
using OPCUAClientEditor;
using System;
using System.Collections.Generic;
using System.Threading;
namespace OPCUAClientEngine
{
    public partial class OPCUAClientEngine : AbstractEngine
    {
        public OPCUAClientEngine()
        {
            // Every collection starts empty rather than null, and Dispose later clears and nulls
            // several of them.
            this.currentTags = new List<ITag>();
            this.newTags = new List<ITag>();
            this.servers = new Dictionary<string, OPCUAServer>();
            this.documents = new Dictionary<string, OPCUADocument>();
            this.clients = new Dictionary<string, SVClientUaWrapper>();
            this.workerThreads = new List<Thread>();
            this.tags = new List<ITag>();
            this.driverNames = new List<string>();
            this.driverStatuses = new Dictionary<string, DriverStatus>();
            this.syncLock = new object();
            this.itemsByNode = new Dictionary<string, List<OPCUAItem>>();
            this.itemsByNodeAndIndex = new Dictionary<string, Dictionary<int, List<OPCUAItem>>>();
        }

        #region IEngine Methods
        public void Dispose()
        {
            if (this.cancellationSource != null)
            {
                // Cancellation happens before any client or server teardown, and nulling the field
                // makes a repeated Dispose skip this step.
                this.cancellationSource.Cancel();
                this.cancellationSource = null;
            }

            LibUA.SVClientUaWrapper.DisposeTryReconnectTimer();
            if (clients != null)
            {
                foreach (var con in clients.Values)
                {
                    // The wrapper is detached from this engine before Disconnect is called.
                    con.SetEngine(null);
                    con.Disconnect();
                }
                this.clients.Clear();
                this.clients = null;
            }

            if (servers != null)
            {
                // The dictionary is held in a local so the same object is entered and exited, and
                // lockTaken lets finally release it only if Enter actually acquired it, even when
                // a call inside throws.
                var dictionary = this.servers;
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(dictionary, ref lockTaken);

                    foreach (var server in servers.Values)
                    {
                        // Subscribe is called with false for every server while the dictionary is
                        // locked.
                        server.Subscribe(this, false);
                    }
                    this.servers.Clear();
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(dictionary);
                }
                this.servers = null;
            }

            if (documents != null)
            {
                var dictionary = this.documents;
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(dictionary, ref lockTaken);
                    foreach (var doc in documents.Values)
                    {
                        ((Editors.AbstractDocument)doc).Close();
                    }
                    this.documents.Clear();
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(dictionary);
                }
                this.documents = null;
            }

            if (this.driverNames != null)
            {
                this.driverNames.Clear();
                this.driverNames = null;
            }

            if (this.tagEventHandlers != null)
            {
                this.tagEventHandlers.Clear();
                this.tagEventHandlers = null;
            }

            // The null-conditional calls let a second Dispose pass after these lists were already
            // nulled.
            this.currentTags?.Clear();
            this.currentTags = null;
            this.newTags?.Clear();
            this.newTags = null;
            this.listenerRule = null;
        }

        private void RefreshEngine()
        {
            this.RunLoop();
        }
        #endregion


        internal static OPCUAClientEngine GetInstance()
        {
            // Returns the static field as is, without creating an instance.
            return instance;
        }
    }
}
