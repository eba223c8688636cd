/*
 * Starts OPC UA client connections and wires tag change events for the engine. StartConnections
 * empties the shared servers and documents maps and loads every driver document. It groups the
 * enabled ones by channel name and starts one named worker thread per new channel, each running a
 * ConnectionJob's SyncDocuments. SubscribeTag keeps at most one asynchronous event per tag in
 * tagEvents and replaces an earlier one.
 */
using OPCUAClientEditor;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Linq;
using Editors;
using Kernel.Engine;
using Kernel.Tag;
using Kernel.Helpers;
using System.Runtime.InteropServices;
using Kernel;
namespace OPCUAClientEngine
{
    public partial class OPCUAClientEngine : AbstractEngine
    {
        private void StartConnections()
        {
            // Both maps are cleared under the same locks that guard documents while it is refilled
            // below.
            lock (servers)
            {
                servers.Clear();
            }

            lock (documents)
            {
                documents.Clear();
            }

            InitializeCollections();

            var OPCUAEditor = new OPCUAEditor();
            IList<IDocument> opcUADrivers = OPCUAEditor.LoadAllDocuments();

            List<string> timeConsumingServers = new List<string>();
            Dictionary<string, List<OPCUADocument>> opcServersID = new Dictionary<string, List<OPCUADocument>>();

            foreach (OPCUADocument opcUADriver in opcUADrivers)
            {
                RegisterDocumentStatus(opcUADriver);
                opcUADriver.LoadSaveExpression(this, true);

                if (opcUADriver.EvaluateEnable())
                {
                    // Documents sharing a channel name share one list, so three documents on one
                    // endpoint produce a single connection job.
                    string channelName = opcUADriver.GetChannelName(false);
                    if (!opcServersID.ContainsKey(channelName))
                        opcServersID[channelName] = new List<OPCUADocument> { opcUADriver };
                    else
                        opcServersID[channelName].Add(opcUADriver);
                }
                else
                {
                    UpDateStatusPLCTag(opcUADriver, -2, 0);
                }
            }

            foreach (var endpointDevs in opcServersID)
            {
                ConnectionJob job = new ConnectionJob();
                job.Engine = this;
                job.DocumentGroup = endpointDevs;

                // Checked once per channel, before any thread is started for that channel.
                EnsureNotCancelled();

                // A channel gets a thread only if clientWrappers holds no client for it yet and it
                // has a non-empty document list.
                if (!clientWrappers.ContainsKey(endpointDevs.Key)
                    && !timeConsumingServers.Contains(endpointDevs.Key)
                    && endpointDevs.Value != null
                    && endpointDevs.Value.Count > 0)
                {
                    timeConsumingServers.Add(endpointDevs.Key);

                    workerThreads.Add(new Thread(new ThreadStart(job.SyncDocuments)));
                    workerThreads.Last().Name = endpointDevs.Key;

                    // STA is requested on every platform except Linux.
                    if (!RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                        workerThreads.Last().SetApartmentState(ApartmentState.STA);

                    workerThreads.Last().Start();
                    // Waits at most 100 ms, so connection threads overlap rather than run one
                    // after another.
                    workerThreads.Last().Join(100);
                }

                // Runs over all loaded documents, disabled ones included, once per channel. The
                // key check keeps the first document for each upper-cased group name, so later
                // passes add nothing.
                foreach (OPCUADocument doc in opcUADrivers)
                {
                    string groupName = Paths.ReturnCompiledGroupName(doc.FullName, doc.Editor.DocDirectory);
                    lock (documents)
                    {
                        if (!documents.ContainsKey(groupName.ToUpper()))
                            documents.Add(groupName.ToUpper(), doc);
                    }
                }
            }
        }

        private void SubscribeTag(ITag tag, bool subscribe, string itemName)
        {
            ITagEvent tagChanged = null;

            if (tagEvents == null)
                tagEvents = new Dictionary<ITag, ITagEvent>();

            // Unsubscribing detaches the stored event but leaves its tagEvents entry in place.
            if (!subscribe)
            {
                if (tagEvents.TryGetValue(tag, out tagChanged))
                    tag.Value.Subscribe(tagChanged, subscribe, false);
                return;
            }

            if (tag == null)
                return;

            OPCUADocument driver = FindDocument(tag.CommUri);
            if (driver == null)
                return;

            string channelName = driver.GetChannelName(false);

            // The event's Info carries the channel and item names for this tag.
            tagChanged = CreateEvent(EngEventType.Simple, TagEventType.Asynchronous) as ITagEvent;
            tagChanged.Id = 3;
            tagChanged.Info = new string[] { channelName, itemName };

            tag.Value.Subscribe(tagChanged, subscribe, false);

            // The old event is detached before it is replaced, so the tag does not keep notifying
            // two events.
            if (tagEvents.ContainsKey(tag))
            {
                tag.Value.Subscribe(tagEvents[tag], false, false);
                tagEvents[tag] = tagChanged;
            }
            else
                tagEvents.Add(tag, tagChanged);
        }
    }
}
