/*
 * Runs the OPC UA client part of the runtime engine. Starting replaces the per-run collections
 * with empty ones, subscribes to tag collection changes through the listener rule, and launches
 * RefreshEngine on a background task tied to a cancellation token. Tag collection notifications
 * arrive in OnTagCollectionChanged, which flags the tag list as changed under syncLock and queues
 * added tags in newTags. For each added tag whose communication group has no document yet, it
 * loads the matching driver file and registers it under the upper-cased compiled group name.
 * InitializeCollections instead creates only the collections that are still null.
 */
namespace OPCUAClientEngine
{
    using ConfigSuite.Internationalization;
    using ConfigSuite.ProjectSettings;
    using Editors;
    using ConfigSuite;
    using Kernel.Engine;
    using Kernel.Helpers;
    using Kernel.Helpers.Drivers;
    using Kernel.Messages;
    using Kernel.Tag;
    using OPCUAClientEditor;
    using LibUA;
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;

    using LibUA.Core;

    using System.Threading;

#pragma warning disable SA1124 // Do not use regions
    public partial class OPCUAClientEngine : AbstractEngine
    {
        #region Fields

        /// <summary>
        /// Tag ListenerRule used to receive tag notifications
        /// </summary>
        private IListenerRule listenerRule;

        /// <summary>
        /// List used to store active tags configured in the runtime
        /// </summary>
        private List<ITag> currentTags;

        /// <summary>
        /// List used to store tags added to the runtime
        /// </summary>
        private List<ITag> newTags;

        /// <summary>
        /// List used to store Servers configured in the runtime
        /// </summary>
        private Dictionary<string, OPCUAServer> servers;

        /// <summary>
        /// List used to store Editors configured in the runtime
        /// </summary>
        private Dictionary<string, OPCUADocument> documents;

        // Opc specific
        private Dictionary<string, SVClientUaWrapper> clients;

        /// <summary>
        /// Read/Write Threads
        /// </summary>
        private List<Thread> workerThreads;

        private List<ITag> tags;

        private List<string> driverNames;

        /// <summary>
        /// Driver Status dictionary for diagnostics
        /// </summary>
        private Dictionary<string, DriverStatus> driverStatuses;

        private Dictionary<ITag, ITagEvent> tagEventHandlers;

        private CancellationTokenSource cancellationSource;

        /// <summary>
        /// Lock target used while handling tag list changes
        /// </summary>
        private object syncLock;

        /// <summary>
        /// Groups OPCUAItem entries under a string key; itemsByNodeAndIndex adds an Int32 second
        /// level to the same grouping.
        /// </summary>
        private Dictionary<String, List<OPCUAItem>> itemsByNode;

        private Dictionary<String, Dictionary<Int32, List<OPCUAItem>>> itemsByNodeAndIndex;

        private static OPCUAClientEngine instance;

        #endregion

        #region functions

        /// <summary>
        /// Creates each listed collection only when it is null, so a repeated call keeps existing
        /// contents. workerThreads, driverNames, tagEventHandlers and the item lookups are not
        /// touched here.
        /// </summary>
        private void InitializeCollections()
        {
            if (this.currentTags == null)
            {
                this.currentTags = new List<ITag>();
            }

            if (this.newTags == null)
            {
                this.newTags = new List<ITag>();
            }

            if (this.servers == null)
            {
                this.servers = new Dictionary<string, OPCUAEditors.OPCUAServer>();
            }

            if (documents == null)
            {
                this.documents = new Dictionary<string, OPCUADocument>();
            }

            if (clients == null)
                this.clients = new Dictionary<string, SVClientUaWrapper>();

            if (this.tags == null)
            {
                this.tags = new List<ITag>();
            }

            if (this.driverStatuses == null)
            {
                this.driverStatuses = new Dictionary<string, DriverStatus>();
            }

        }

        /// <summary>
        /// All collections are created before the handler is registered and before the refresh task
        /// starts, so the handler never runs against null or previous-run collections.
        /// </summary>
        protected override void Starting()
        {
            RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Information, RuntimeSource.Driver, string.Format(StringTable.StartingEngine, "OPC UA Client"));

            this.currentTags = new List<ITag>();
            this.newTags = new List<ITag>();
            this.servers = new Dictionary<string, OPCUAServer>();
            this.documents = new Dictionary<string, OPCUADocument>();
            this.clients = new Dictionary<string, SVClientUaWrapper>();
            this.tags = new List<ITag>();
            this.driverStatuses = new Dictionary<string, DriverStatus>();

            // From here on, tag additions and removals reported for this listener rule are
            // delivered to OnTagCollectionChanged.
            TagManager.RegisterCollectionChanged(this.ListenerRule, this.OnTagCollectionChanged);

            this.cancellationSource = new CancellationTokenSource();
            // Passing the token to Task.Run only skips starting RefreshEngine if the token is
            // already cancelled. Once the task is running, cancellation does not stop it by
            // itself.
            Task.Run(this.RefreshEngine, this.cancellationSource.Token);

            // The base start runs last, after the subscription and the refresh task are in place.
            base.Starting();
        }

        /// <summary>
        /// Handles changes of the registered tag collection.
        /// </summary>
        private void OnTagCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // syncLock serializes whole notifications, so the flag and list updates of one event
            // are not interleaved with another event handled by this method.
            lock (syncLock)
            {
                // Set for every action, including actions that neither branch below handles, such
                // as Reset or Replace.
                _tagListChanged = true;

                if (e.Action == NotifyCollectionChangedAction.Remove)
                {
                    lock (this.currentTags)
                    {
                        int i = 0;
                        // The first entry of OldItems is itself a list of ITypeString items, so
                        // one notification carries a whole batch.
                        while (i < ((IList<ITypeString>)e.OldItems[0]).Count)
                        {
                            ITypeString item = ((IList<ITypeString>)e.OldItems[0])[i];

                            this.currentTags.Add((ITag)item);

                            i++;
                        }
                    }
                }
                else if (e.Action == NotifyCollectionChangedAction.Add)
                {
                    lock (this.newTags)
                    {
                        // As with removals, NewItems[0] holds the batch. For example, a batch of
                        // three items where one is not an ITag adds two entries to newTags.
                        for (int i = 0; i < ((IList<ITypeString>)e.NewItems[0]).Count; i++)
                        {
                            ITag tag = ((IList<ITypeString>)e.NewItems[0])[i] as ITag;
                            if (tag == null)
                            {
                                continue;
                            }

                            // A document is loaded only when the document map exists and
                            // FindDocument returns nothing for the tag's CommUri.
                            if (this.documents != null && this.FindDocument(tag.CommUri) == null)
                            {
                                OPCUAEditor editor = new OPCUAEditor();
                                // The file name is the tag's communication group plus the editor's
                                // extension. For example, group Line1 with extension ext gives
                                // Line1.ext in the driver folder.
                                string path = System.IO.Path.Combine(Paths.DriverPath, $"{tag.CommUri.Group}.{editor.Extention}");
                                // A missing file is not treated as an error; the tag is still
                                // queued below, just without a document.
                                if (File.Exists(path))
                                {
                                    OPCUADocument document = editor.CreateDocument(path) as OPCUADocument;

                                    if (document != null)
                                    {
                                        string name = Kernel.Helpers.Paths.ReturnCompiledGroupName(document.FullName, document.Editor.DocDirectory);
                                        Dictionary<string, OPCUADocument> openDocs = this.documents;
                                        lock (openDocs)
                                        {
                                            // Keys are upper-cased, so names that differ only by
                                            // case share one entry. If the key already exists, the
                                            // existing document stays and the newly created one is
                                            // dropped.
                                            if (!this.documents.ContainsKey(name.ToUpper()))
                                            {
                                                this.documents.Add(name.ToUpper(), document);
                                            }
                                        }
                                    }
                                }
                            }

                            // Every ITag in the batch is queued here, whether or not a document
                            // was found or loaded.
                            this.newTags.Add(tag);
                        }
                    }
                }
            }
        }
        
        #endregion
    }

#pragma warning restore SA1124 // Do not use regions
}
