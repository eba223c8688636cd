/*
 * Rebuilds the OPC UA client's runtime state in place while holding syncLock. It detaches the
 * engine from every server and closes every document. It then discards pending tags, renews the
 * monitored tags and subscribes newly active ones. Next it re-attaches the engine to the servers
 * and re-activates document groups. Finally it disconnects the existing clients and starts the
 * connections again.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using LibUA;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using Editors;
using OPCUAClientEditor;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace OPCUAClientEngine
{
    public partial class OPCUAClientEngine : AbstractEngine
    {
        protected override void Reloading()
        {
            lock (syncLock)
            {
                //a start is still in progress
                if (IsStartingOPCUA)
                    return;

                RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.OPCUA_Client,
                    string.Format(StringTable.ReloadingEngine, "OPC UA Client"));

                // Passing false detaches the engine from each server; the matching Subscribe(this,
                // true) below re-attaches it once the tag lists are rebuilt.
                lock (servers)
                    foreach (OPCUAServer server in servers.Values)
                        server.Subscribe(this, false);

                lock (documents)
                    foreach (OPCUADocument doc in documents.Values)
                        doc.Close();

                // An existing cancellation source is kept, and a new one is created only when none
                // exists.
                if (tokenSourceStartDelay == null)
                    tokenSourceStartDelay = new CancellationTokenSource();

                //drop the tags waiting to be removed
                lock (pendingTags)
                {
                    if (pendingTags.Count > 0)
                        foreach (ITag tag in pendingTags)
                            lock (monitoredTags)
                            {
                                // The tag is unsubscribed before it leaves monitoredTags, so no
                                // subscription outlives its list entry.
                                UnsubscribeTag(tag);
                                monitoredTags.Remove(tag);
                            }
                    pendingTags.Clear();
                }

                //renew the monitored tags
                lock (monitoredTags)
                    for (int i = 0; i < monitoredTags.Count; i++)
                    {
                        ITag tag = monitoredTags[i];
                        if (tag != null)
                        {
                            // Unsubscribing then subscribing again uses each tag's current
                            // CommUri; null entries are skipped.
                            UnsubscribeTag(tag);
                            SubscribeTag(tag, tag.CommUri);
                        }
                    }

                //Add tags (one or many) to the list
                lock (activeTags)
                    if (activeTags.Count > 0)
                    {
                        // Only tags whose SubscribeTag returns true become monitored. The list is
                        // cleared either way, so tags that failed to subscribe are dropped, not
                        // retried.
                        foreach (ITag tag in activeTags)
                            if (SubscribeTag(tag, tag.CommUri))
                                lock (monitoredTags)
                                    monitoredTags.Add(tag);
                        activeTags.Clear();
                    }

                foreach (OPCUAServer server in servers.Values)
                    try
                    {
                        // A failure on one server is logged, and the loop goes on to the remaining
                        // servers.
                        server.Subscribe(this, true);
                    }
                    catch (Exception)
                    {
                        RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.OPCUA_Client,
                            string.Format(StringTable.OPCDA_ServerNotRegister, server.ServerName, "OPC Client"));
                    }

                lock (documents)
                    foreach (OPCUADocument doc in documents.Values)
                    {
                        // Documents whose ServerUri is not a key in servers are left inactive.
                        if (!servers.ContainsKey(doc.ServerUri))
                            continue;

                        string groupName = Paths.ReturnCompiledGroupName(doc.FullName, WatchedDirectory);
                        OPCUAGroup group = servers[doc.ServerUri].GetGroup(groupName);
                        // A missing group, or one without an underlying Group, is skipped.
                        if (group != null && group.Group != null)
                            group.Group.Active = true;
                    }

                //dispose clients
                foreach (var entry in clientWrappers)
                    entry.Value.Disconnect();
                clientWrappers.Clear();
                // The field is left null after the old clients are disconnected, and
                // StartConnections runs only after that.
                clientWrappers = null;

                StartConnections();

                RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.OPCUA_Client,
                    string.Format(StringTable.ReloadedEngine, "OPC UA Client"));
            }
        }
    }
}
