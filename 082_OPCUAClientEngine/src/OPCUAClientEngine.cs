/*
 * Tracks which tags the OPC UA client engine should serve by reacting to tag-collection changes.
 * Starting resets all shared collections, subscribes OnTagCollectionChanged to the tag manager,
 * and then launches RunStartup in the background without waiting for it. The handler queues
 * removed tags in pendingTags and appends added tags to activeTags. Before appending a tag, it
 * loads that tag's group document from the driver folder when none is found yet.
 */
using Kernel.Tag;
using LibUA;
using System;
using System.Threading.Tasks;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Threading;
using System.IO;
using ConfigSuite.Internationalization;
using Kernel.Engine;
using Kernel.Helpers;
using Editors;
using OPCUAClientEditor;
using Kernel.Messages;
using ConfigSuite.ProjectSettings;
using Kernel.Helpers.Drivers;

namespace OPCUAClientEngine
{
    public partial class OPCUAClientEngine : AbstractEngine
    {
        IListenerRule listenerRule;
        /// <summary>
        /// Tags removed from the tag collection, appended by the change handler while holding this
        /// list's lock.
        /// </summary>
        List<ITag> pendingTags;
        /// <summary>
        /// Tags added to the tag collection. Each tag is appended whether or not a document could
        /// be loaded for it.
        /// </summary>
        List<ITag> activeTags;
        Dictionary<string, OPCUAServer> servers;
        /// <summary>
        /// Loaded documents keyed by upper-cased compiled group name, so names that differ only in
        /// case share one entry. While this is null, the change handler skips document loading.
        /// </summary>
        Dictionary<string, OPCUADocument> documents = null;
        Dictionary<string, SVClientUaWrapper> clientWrappers = null;
        List<Thread> workerThreads;
        List<ITag> monitoredTags;
        List<string> configuredNames;
        Dictionary<string, DriverStatus> driverStatuses;
        Dictionary<ITag, ITagEvent> tagEvents;
        
        CancellationTokenSource cancelSource;
        CancellationTokenSource tokenSourceStartDelay;

        /// <summary>
        /// Held for the whole change handler, so concurrent notifications are processed one at a
        /// time.
        /// </summary>
        object syncLock = new object();
        Dictionary<string, List<OPCUAItem>> itemsByGroup = null;
        Dictionary<string, Dictionary<int, List<OPCUAItem>>> groupedItemsByDocName = null;

        /// <summary>
        /// Creates only the collections that are still null and leaves existing contents untouched.
        /// </summary>
        private void InitializeCollections()
        {
            if (servers == null) servers = new Dictionary<string, OPCUAServer>();
            if (pendingTags == null) pendingTags = new List<ITag>();
            if (activeTags == null) activeTags = new List<ITag>();
            if (documents == null) documents = new Dictionary<string, OPCUADocument>();
            if (clientWrappers == null) clientWrappers = new Dictionary<string, SVClientUaWrapper>();
            if (monitoredTags == null) monitoredTags = new List<ITag>();
            if (driverStatuses == null) driverStatuses = new Dictionary<string, DriverStatus>();
        }
        protected override void Starting()
        {
            RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Debug, RuntimeSource.System, String.Format(StringTable.StartingEngine, "OPC UA Client"));

            cancelSource = new CancellationTokenSource();
            
            // Replaces every collection unconditionally, discarding anything left from a previous
            // run.
            pendingTags = new List<ITag>();
            activeTags = new List<ITag>();
            servers = new Dictionary<string, OPCUAServer>();
            documents = new Dictionary<string, OPCUADocument>();
            clientWrappers = new Dictionary<string, SVClientUaWrapper>();
            monitoredTags = new List<ITag>();
            driverStatuses = new Dictionary<string, DriverStatus>();
            // Registered after the collections exist, so the handler never locks or adds to a null
            // list.
            TagManager.RegisterCollectionChanged(ListenerRule, new NotifyCollectionChangedEventHandler(OnTagCollectionChanged));
            // Starting returns without waiting for RunStartup. The token only keeps the task from
            // starting if it is cancelled before the task is scheduled.
            Task.Run(RunStartup, cancelSource.Token);
            
            base.Starting();
        }

        void OnTagCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            lock (syncLock)
            {
                // Set for every notification, including Replace, Move and Reset actions, which are
                // otherwise ignored.
                _tagListChanged = true;
                if (e.Action == NotifyCollectionChangedAction.Remove)
                {
                    lock (pendingTags)
                    {
                        // Only the first element of OldItems is read, as a list of removed items.
                        // Each entry is cast directly to ITag, so a non-tag entry throws here,
                        // while the Add path skips such entries.
                        foreach (ITypeString tag in (IList<ITypeString>)e.OldItems[0])
                            pendingTags.Add((ITag)tag);
                    }

                    return;
                }

                if (e.Action != NotifyCollectionChangedAction.Add)
                    return;

                lock (activeTags)
                {
                    for (int i = 0; i < ((IList<ITypeString>)e.NewItems[0]).Count; i++)
                    {
                        ITag t = ((IList<ITypeString>)e.NewItems[0])[i] as ITag;
                        if (t == null) 
                            continue;

                        // A document is loaded only when none resolves for the tag's CommUri.
                        if (documents != null && FindDocument(t.CommUri) == null)
                        {
                            OPCUAEditor opcuaEditor = new OPCUAEditor();

                            // For example, a group "Line1" maps to the driver path joined with
                            // "Line1." plus the editor's extension.
                            string fileName = Path.Combine(Paths.DriverPath, t.CommUri.Group + "." + opcuaEditor.Extention);
                            if (File.Exists(fileName))
                            {
                                OPCUADocument doc = opcuaEditor.CreateDocument(fileName) as OPCUADocument;
                                if (doc != null)
                                {
                                    string groupName = Paths.ReturnCompiledGroupName(doc.FullName, doc.Editor.DocDirectory);
                                    Dictionary<string, OPCUADocument> dsFull = documents;
                                    lock (dsFull)
                                    {
                                        // Checked under the dictionary's lock, so the first
                                        // document stored for a group is kept and later duplicates
                                        // are dropped.
                                        if (!documents.ContainsKey(groupName.ToUpper()))
                                        {
                                            documents.Add(groupName.ToUpper(), doc);
                                        }
                                    }
                                }
                            }
                        }

                        // Reached even when the file is missing or document creation returned
                        // null.
                        activeTags.Add(t);
                    }
                }
            }

        }

    }
}
