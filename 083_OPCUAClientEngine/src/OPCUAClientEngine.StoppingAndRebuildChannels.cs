/*
 * Shuts down the OPC UA client engine, rebuilds its per-channel worker threads from the saved
 * documents, and connects tag value changes to emergency-send events. RebuildChannels empties the
 * shared servers and documents maps, each under its own lock, and then reloads every document. It
 * groups the enabled documents by channel name, starts one thread per new channel, and then
 * indexes all loaded documents by compiled group name. SubscribeTag keeps at most one registered
 * event per tag in tagEventHandlers.
 */
using ConfigSuite;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Editors;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using LibUA;
using OPCUAClientEditor;
using System.Runtime.InteropServices;
using System.Threading;
using System;
using System.Collections.Generic;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace OPCUAClientEngine
{
    public partial class OPCUAClientEngine : AbstractEngine
    {
        protected override void Stopping()
        {
            RuntimeLogger.Log(MessageSeverity.Information, RuntimeSource.User, string.Format(StringTable.StoppingEngine, "OPC UA Client"));

            // Own resources are released before the base stop runs, and the final log line is
            // written only after both return.
            Dispose();

            base.Stopping();

            RuntimeLogger.Log(MessageSeverity.Information, RuntimeSource.User, string.Format(StringTable.StoppedEngine, "OPC UA Client"));
        }

        private void RebuildChannels()
        {
            bool lockTaken = false;
            Dictionary<string, List<OPCUADocument>> docs;

            try
            {
                // The ref flag is set only once the lock is held, so the finally block exits the
                // monitor only if it was really entered.
                Monitor.Enter(servers, ref lockTaken);
                {
                    servers.Clear();
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(servers);
                }
            }

            lockTaken = false;
            try
            {
                Monitor.Enter(documents, ref lockTaken);
                {
                    documents.Clear();
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(documents);
                }
            }

            InitializeCollections();

            IList<IDocument> masters = new OPCUAEditor().LoadAllDocuments();
            List<string> startedChannels = new List<string>();
            docs = new Dictionary<string, List<OPCUADocument>>();

            IEnumerator<IDocument> enumerator = masters.GetEnumerator();
            try
            {
                string serverName;
                OPCUADocument doc;

                while (enumerator.MoveNext())
                {
                    doc = (OPCUADocument)enumerator.Current;
                    RegisterStatusTags(doc);
                    _ = doc.LoadSaveExpression(this, true);
                    // Disabled documents still get their status tags registered, are reported
                    // through UpdateDriverStatus with -2 and 0, and are left out of every channel
                    // group.
                    if (!doc.EvaluateEnable())
                    {
                        UpdateDriverStatus(doc, -2, 0);
                        continue;
                    }

                    // Documents sharing a channel name share one list: with d1 and d2 on "A" and
                    // d3 on "B", docs becomes {A:[d1,d2], B:[d3]}, which leads to two threads.
                    serverName = doc.GetChannelName(false);
                    if (docs.ContainsKey(serverName))
                    {
                        docs[serverName].Add(doc);
                    }
                    else
                    {
                        docs[serverName] = new List<OPCUADocument> { doc };
                    }
                }
            }
            finally
            {
                // The enumerator is disposed even when a cast to OPCUADocument throws partway
                // through the loop.
                var e = enumerator;
                if (!(e is null))
                    e.Dispose();
            }

            foreach (var pair in docs)
            {
                var state = new DocumentGroupState();
                state.Engine = this;
                state.DocumentGroup = pair;

                RefreshCancellationToken();

                // A thread starts only for a channel that has no entry in clients, was not started
                // earlier in this pass, and has a non-empty group.
                if (!clients.ContainsKey(pair.Key) && !startedChannels.Contains(pair.Key) && pair.Value != null && pair.Value.Count > 0)
                {
                    startedChannels.Add(pair.Key);

                    workerThreads.Add(new Thread(new ThreadStart(state.SyncDocuments)));

                    workerThreads[workerThreads.Count - 1].Name = pair.Key;
                    // Setting STA throws PlatformNotSupportedException on non-Windows platforms,
                    // so it is skipped on Linux.
                    if (!RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                    {
                        workerThreads[workerThreads.Count - 1].SetApartmentState(ApartmentState.STA);
                    }
                    workerThreads[workerThreads.Count - 1].Start();
                    // Waits at most 100 ms, which staggers channel start-up without waiting for
                    // the worker to finish.
                    workerThreads[workerThreads.Count - 1].Join(100);
                }

                // All loaded documents, disabled ones included, are indexed under their
                // upper-cased compiled group name. This repeats for each group, and the
                // ContainsKey check keeps the first entry so repeats do not throw.
                foreach (OPCUADocument d in masters)
                {
                    string s = Paths.ReturnCompiledGroupName(d.FullName, d.Editor.DocDirectory);
                    lockTaken = false;
                    try
                    {
                        Monitor.Enter(documents, ref lockTaken);

                        if (!documents.ContainsKey(s.ToUpper()))
                        {
                            documents.Add(s.ToUpper(), d);
                        }
                    }
                    finally
                    {
                        if (lockTaken)
                        {
                            Monitor.Exit(documents);
                        }
                    }
                }
            }
        }

        private void SubscribeTag(ITag tag, bool subscribe, string address)
        {
            ITagEvent tagEvent = null;

            // The handler map is created lazily on first use.
            if (tagEventHandlers is null)
            {
                tagEventHandlers = new Dictionary<ITag, ITagEvent>();
            }

            if (subscribe)
            {
                if (tag is null)
                {
                    return;
                }

                // Tags whose CommUri matches no loaded document are ignored.
                OPCUADocument opcuapd = FindDocument(tag.CommUri);

                if (opcuapd is null)
                {
                    return;
                }

                string CHN = opcuapd.GetChannelName(false);

                tagEvent = CreateEvent(EngEventType.Tag, TagEventType.OnEmergencySend) as ITagEvent;
                tagEvent.Id = 3;
                // The event carries the channel name and the tag address for the handler that
                // receives it.
                tagEvent.Info = new string[] { CHN, address };

                tag.Value.Subscribe(tagEvent, subscribe, false);

                // When a tag is subscribed again, the older event is unsubscribed and replaced, so
                // only the newest stays attached.
                if (!tagEventHandlers.ContainsKey(tag))
                {
                    tagEventHandlers.Add(tag, tagEvent);
                }
                else
                {
                    tag.Value.Subscribe(tagEventHandlers[tag], false, false);
                    tagEventHandlers[tag] = tagEvent;
                }
            }
            else
            {
                // Unsubscribing detaches the stored event from the value but leaves its entry in
                // the map.
                if (tagEventHandlers.TryGetValue(tag, out tagEvent))
                {
                    tag.Value.Subscribe(tagEvent, subscribe, false);
                }
            }
        }
    }
}
