/*
 * Runs the VXL communication engine: it loads the VXL documents, opens one VXLServer per server
 * address, registers each document's compiled group on it and binds tags to items in those groups.
 * Starting initializes the TCP/IP client suite before ApplyInitialTags builds the two maps, and
 * Stopping unsubscribes the servers, clears both maps and uninitializes the suite. Tag-manager
 * changes are only queued by OnTagListChanged into two lists and take effect later in Reloading,
 * removals first. Each engine cycle ProcessTasks hands every mapped document to its server, and
 * OnEvent passes id-0 item events raised by other engines to the owning group.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using VXLEditor;
using ConfigSuite.ProjectSettings;
using Kernel;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using Editors;
using System.Collections.Specialized;
using ConfigSuite.Internationalization;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace VXLEngine
{
    public class VXLEngine: AbstractEngine
    {
        /// <summary>
        /// Holds the PhiLog delegate given to InitializeSuite, so the engine keeps it referenced
        /// while the suite can call it.
        /// </summary>
        public PhiTCPIPLogCallback m_pfLogCallback;

        /// <summary>
        /// One connected VXLServer per ServerFullAddress, shared by every document that names that
        /// address.
        /// </summary>
        private Dictionary<string, VXLServer> m_servers;
        /// <summary>
        /// Maps the upper-cased compiled group name to the document that defines the group; Apply
        /// and UnApply resolve a tag's group through it, so names match regardless of case.
        /// </summary>
        private Dictionary<string, VXLDocument> m_groupMapping;

        /// <summary>
        /// Tags reported removed by the tag manager since the last reload; Reloading unapplies
        /// them.
        /// </summary>
        private List<ITypeString> knownTags;
        /// <summary>
        /// Tags reported added since the last reload; Reloading applies them with their own
        /// subscription.
        /// </summary>
        private List<ITypeString> appliedTags;

        /// <summary>
        /// Static, so it is shared by all engine instances; it is held per document while
        /// ApplyInitialTags changes the two maps.
        /// </summary>
        private static object _lock = new object();

        private bool _enableTagChangesReload;

        private IListenerRule _listenerRule;

        protected override string WatchedDirectory
        {
            // Each read builds a new VXL_Editor just to read its document directory; Apply,
            // UnApply and DocumentPropertyChanged compile group names against this directory.
            get { return new VXL_Editor().DocDirectory; }
        }

        protected override bool EnableReloadOnTagChange
        {
            get { return _enableTagChangesReload; }
        }

        public override string EngineName
        {
            get { return "VXL"; }
        }

        public override bool ListensTagManagerChanges
        {
            get { return true; }
        }

        public override IListenerRule ListenerRule
        {
            get
            {
                // The engine takes the tags linked to VXL documents (server "VXL", as the editor
                // names it).
                if (_listenerRule == null)
                    _listenerRule = new CommListenerRule(EngineName, "VXL");
                return _listenerRule;
            }
        }

        public VXLEngine()
        {
            m_servers = new Dictionary<string, VXLServer>();
            m_groupMapping = new Dictionary<string, VXLDocument>();
            knownTags = new List<ITypeString>();
            appliedTags = new List<ITypeString>();
        }

        /// <summary>
        /// Rebuilds both maps from scratch; it connects servers, so Starting calls it only after
        /// the suite is initialized.
        /// </summary>
        private void ApplyInitialTags()
        {
            m_groupMapping.Clear();
            m_servers.Clear();

            // Documents are visited in ServerFullAddress order. Example: if two documents share
            // address X, the first creates and connects the server and the second reuses it from
            // m_servers.
            List<VXLDocument> documents = new VXL_Editor().LoadAllDocuments().Cast<VXLDocument>().OrderBy(p => p.ServerFullAddress).ToList();
            IList<ITypeString> engineTags = TagManager.RetrieveEngineTags(ListenerRule);

            //Carregando os servidores
            foreach (VXLDocument doc in documents)
            {
                lock (_lock)
                {
                    VXLServer server;
                    if (!m_servers.ContainsKey(doc.ServerFullAddress))
                    {
                        server = new VXLServer(doc);
                        // A document whose new server fails to connect is skipped with nothing
                        // recorded, so the next document with the same address tries a fresh
                        // connection.
                        if (!server.Connect())
                        {
                            continue;
                        }
                        m_servers.Add(doc.ServerFullAddress, server);
                    }
                    else
                    {
                        server = m_servers[doc.ServerFullAddress];
                    }
                    // A failed AddGroup disconnects the server for this address and drops it from
                    // m_servers, so a later document with that address opens a new one.
                    if (!server.AddGroup(doc))
                    {
                        server.Disconnect();
                        m_servers.Remove(doc.ServerFullAddress);
                        continue;
                    }

                    string groupName = Paths.ReturnCompiledGroupName(doc.FullName, doc.Editor.DocDirectory);
                    // Dictionary.Add throws ArgumentException if another document already produced
                    // the same upper-cased group name.
                    m_groupMapping.Add(groupName.ToUpper(), doc);

                    //Aplicando tags aos grupos caso eles façam parte do servidor
                    for (int i = 0; i < engineTags.Count; i++)
                    {
                        ITag tag = engineTags[i] as ITag;
                        // The tag's CommUri group is compiled against the same directory and
                        // compared case-insensitively under the current culture.
                        string tagGroupName = Paths.ReturnCompiledGroupName(tag.CommUri.Group, doc.Editor.DocDirectory);
                        if (groupName.Equals(tagGroupName, StringComparison.CurrentCultureIgnoreCase))
                        {
                            // At start items get no subscription of their own; the servers are
                            // subscribed together after the loop.
                            ApplyTagIfBelongToServer(tag, tag.CommUri, false);
                        }
                    }

                    // With null GroupItems the continue also skips the PropertyChanged hookup
                    // below, so that document is not watched.
                    if (doc.GroupItems == null) continue;

                    foreach(IGroupItem tag in doc.GroupItems)
                    {
                        ApplyTagIfBelongToServer(tag.Tag, tag.CommUri, false);
                    }

                    // Later edits to the document's Action reach the compiled group through this
                    // handler.
                    doc.PropertyChanged += new PropertyChangedEventHandler(DocumentPropertyChanged);
                }
            }

            foreach (VXLServer server in m_servers.Values)
            {
                // Runs outside the lock, over the servers still in m_servers after the loop.
                server.Subscribe(this, true);
            }
        }

        /// <summary>
        /// Binds one tag to an item in the group named by commUri. The chain is group name, then
        /// document, then server by address, then the server's group; any missing link logs the tag
        /// as an invalid address and adds nothing.
        /// </summary>
        private void ApplyTagIfBelongToServer(ITag tag, ICommURI commUri, bool subscribeEvent = false)
        {
            // Compiled against WatchedDirectory and upper-cased for the lookup, so "grp" and "GRP"
            // resolve to the same document.
            string groupName = Paths.ReturnCompiledGroupName(commUri.Group, WatchedDirectory);

            //Validar se pertence a um servidor.
            if (!m_groupMapping.ContainsKey(groupName.ToUpper()))
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, StringTable.VXLEngine_InvalidAddress + tag.Name.ValueString);
                return;
            }

            VXLDocument doc = m_groupMapping[groupName.ToUpper()];
            if (doc == null)
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, StringTable.VXLEngine_InvalidAddress + tag.Name.ValueString);
                return;
            }

            // A server that was never added or was removed leaves server null, and the check below
            // logs it as an invalid address.
            VXLServer server;
            m_servers.TryGetValue(doc.ServerFullAddress, out server);
            if (server == null)
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, StringTable.VXLEngine_InvalidAddress + tag.Name.ValueString);
                return;
            }
                 
            // The server's group is found by the document's own compiled name, not by the tag's
            // group string.
            ItemGroup group = server.GetGroup(Paths.ReturnCompiledGroupName(doc.FullName, WatchedDirectory));
            if (group == null)
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, StringTable.VXLEngine_InvalidAddress + tag.Name.ValueString);
                return;
            }

            VXLItem item = new VXLItem(tag, commUri.Item);
            // The item copies the document's current Action; later changes arrive through
            // DocumentPropertyChanged and group.DocActionChanged.
            item.Action = doc.Action;

            server.AddItemGroup(group, item);

            // ApplyInitialTags passes false; Reloading passes true, so items added after the
            // servers were subscribed get their own subscription.
            if (!subscribeEvent)
                return;

            item.Subscribe(this, group, true);
        }

        /// <summary>
        /// Mirrors ApplyTagIfBelongToServer with the same lookup chain and logging, then removes
        /// the existing item and drops its subscription.
        /// </summary>
        private void UnApplyTagIfBelongToServer(ITag tag, ICommURI commUri)
        {
            string groupName = Paths.ReturnCompiledGroupName(commUri.Group, WatchedDirectory);

            //Validar se pertence a um servidor.
            if (!m_groupMapping.ContainsKey(groupName.ToUpper()))
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, StringTable.VXLEngine_InvalidAddress + tag.Name.ValueString);
                return;
            }

            VXLDocument doc = m_groupMapping[groupName.ToUpper()];
            if (doc == null)
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, StringTable.VXLEngine_InvalidAddress + tag.Name.ValueString);
                return;
            }

            VXLServer server;
            m_servers.TryGetValue(doc.ServerFullAddress, out server);
            if (server == null)
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, StringTable.VXLEngine_InvalidAddress + tag.Name.ValueString);
                return;
            }
                 
            ItemGroup group = server.GetGroup(Paths.ReturnCompiledGroupName(doc.FullName, WatchedDirectory));
            if (group == null)
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, StringTable.VXLEngine_InvalidAddress + tag.Name.ValueString);
                return;
            }

            // An item name the group does not hold is logged as an invalid address.
            VXLItem item = group.getItem(commUri.Item);
            if (item == null)
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, StringTable.VXLEngine_InvalidAddress + tag.Name.ValueString);
                return;
            }

            // Removal from the server comes before the item unsubscribes, the reverse of the apply
            // order.
            server.RemoveItemGroup(group, item);

            item.Subscribe(this, group, false);

            return;
        }

        /// <summary>
        /// Order matters: the change handler is registered, the suite initialized, servers
        /// connected in ApplyInitialTags, and only then base.Starting runs.
        /// </summary>
        protected override void Starting()
        {
            int iInitializeResult;

            RuntimeLogger.Log(
                MessageSeverity.Info,
                RuntimeSource.System,
                string.Format(StringTable.StartingEngine, "VXL")
                );

            // From here on tag-manager changes only fill knownTags and appliedTags; they take
            // effect on the next Reloading.
            TagManager.RegisterCollectionChanged(ListenerRule, new NotifyCollectionChangedEventHandler(OnTagListChanged));

            //Inicializadas aqui para o método UNINITIALIZE processar as conexões de todos os VXL.
            m_pfLogCallback = new PhiTCPIPLogCallback(PhiLog);
            iInitializeResult = PhiTCPIPClientHandler.InitializeSuite(m_pfLogCallback);
            
            // A nonzero result is logged with its code, but startup still goes on to
            // ApplyInitialTags.
            if (iInitializeResult != 0)
            {
                RuntimeLogger.Log(
                    MessageSeverity.Error,
                    RuntimeSource.System,
                    string.Format(StringTable.VXLEngine_InitializeError, iInitializeResult)
                );
            }

            ApplyInitialTags();

            base.Starting();

            RuntimeLogger.Log(
                MessageSeverity.Info,
                RuntimeSource.System,
                string.Format(StringTable.StartedEngine, "VXL")
            );
        }

        /// <summary>
        /// Applies the tag changes queued since the last reload; servers and document groups stay
        /// as built at start.
        /// </summary>
        protected override void Reloading()
        {
            RuntimeLogger.Log(
                MessageSeverity.Info,
                RuntimeSource.System,
                string.Format(StringTable.ReloadingEngine, "VXL")
                );

            // Removals go first, so a tag queued in both lists ends up applied; entries that are
            // not ITag are skipped.
            for (int i = 0; i < knownTags.Count; i++)
            {
                ITag tag = knownTags[i] as ITag;
                if (tag == null)
                    continue;
                UnApplyTagIfBelongToServer(tag, tag.CommUri);
            }
            // Replacing each list empties its batch, so every queued change is processed once.
            knownTags = new List<ITypeString>();

            for (int i = 0; i < appliedTags.Count; i++)
            {
                ITag tag = appliedTags[i] as ITag;
                if (tag == null)
                    continue;
                ApplyTagIfBelongToServer(tag, tag.CommUri, true);
            }
            appliedTags = new List<ITypeString>();

            base.Reloading();

            RuntimeLogger.Log(
                MessageSeverity.Info,
                RuntimeSource.System,
                string.Format(StringTable.ReloadedEngine, "VXL")
            );
        }

        /// <summary>
        /// Monitorar as alterações dos documentos VXL, para abrir e fechar conexões se necessário.
        /// </summary>
        private void DocumentPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes to Action are forwarded; any other property name returns at once.
            if (e.PropertyName != "Action")
            {
                return;
            }
            VXLDocument doc = sender as VXLDocument;
            if (doc == null)
            {
                return;
            }
            // A document whose server was dropped in ApplyInitialTags has no entry here and is
            // ignored.
            if (!m_servers.ContainsKey(doc.ServerFullAddress))
            {
                return;
            }
            VXLServer server = m_servers[doc.ServerFullAddress];
            if (server == null)
            {
                return;
            }
            
            //recupera o grupo compilado.
            ItemGroup group = server.GetGroup(Paths.ReturnCompiledGroupName(doc.FullName, WatchedDirectory));
            if (group == null)
            {
                return;
            }
            group.DocActionChanged(doc.Action);
        }

        /// <summary>
        /// Servers are unsubscribed before the maps are cleared, and the suite is uninitialized
        /// before base.Stopping.
        /// </summary>
        protected override void Stopping()
        {
            RuntimeLogger.Log(
                MessageSeverity.Info,
                RuntimeSource.System,
                string.Format(StringTable.StoppingEngine, "VXL")
            );

            foreach (VXLServer server in m_servers.Values)
            {
                server.Subscribe(this, false);
            }

            // A later Starting rebuilds both maps through ApplyInitialTags.
            this.m_servers.Clear();
            this.m_groupMapping.Clear();

            PhiTCPIPClientHandler.Uninitialize();

            base.Stopping();
            
            RuntimeLogger.Log(
                MessageSeverity.Info,
                RuntimeSource.System,
                string.Format(StringTable.StoppedEngine, "VXL")
            );
        }

        /// <summary>
        /// Processos que devem ser realizados em cada ciclo de execução da engine.
        /// </summary>
        public override void ProcessTasks()
        {
            // The base cycle runs first; then each mapped document whose address still has a
            // server is handed to it, so a server shared by two documents gets two Process calls
            // per cycle.
            base.ProcessTasks();

            foreach(VXLDocument doc in m_groupMapping.Values)
            {
                if(!m_servers.ContainsKey(doc.ServerFullAddress))
                {
                    continue;
                }
                m_servers[doc.ServerFullAddress].Process(doc);
            }
        }
        
        /// <summary>
        /// Reação aos eventos gerados pelo Core do VXL.
        /// </summary>
        public override void OnEvent(IEvent ev)
        {
            VXLItem vxlItem;
            ItemGroup vxlGroup;

            // Only event id 0 is handled; every other id is ignored without logging.
            if (ev.Id == 0)
            {
                // Events whose source engine is this one are dropped, so only changes from other
                // engines reach the group.
                if (ev.From != null && ev.From.Engine == this)
                {
                    return;
                }
                // Info must be an object array with the ItemGroup at index 0 and the VXLItem at
                // index 1; any other shape logs a warning and stops.
                object[] groupItem = ev.Info as object[];
                if (groupItem == null)
                {
                    RuntimeLogger.LogInvalidEvent(MessageSeverity.Warning, RuntimeSource.System, ev);
                    return;
                }
                vxlGroup = groupItem[0] as ItemGroup;
                vxlItem = groupItem[1] as VXLItem;
                if (vxlGroup == null || vxlItem == null)
                {
                    RuntimeLogger.LogInvalidEvent(MessageSeverity.Warning, RuntimeSource.System, ev);
                    return;
                }
                //Notificar o VXL Editor que a tag(item) mudou.
                vxlGroup.TagChanged(vxlItem);
            }
        }

        /// <summary>
        /// Only queues work: every notification sets _tagListChanged, and only Remove and Add fill
        /// the lists read by Reloading.
        /// </summary>
        private void OnTagListChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            _tagListChanged = true;

            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                // The whole batch arrives as one list in OldItems[0]; each of its tags is appended
                // to knownTags.
                for (int i = 0; i < ((IList<ITypeString>)e.OldItems[0]).Count; i++)
                {
                    ITypeString si = ((IList<ITypeString>)e.OldItems[0])[i];
                    knownTags.Add(si);
                }
            }

            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // Likewise NewItems[0] holds the added batch, appended to appliedTags.
                for (int i = 0; i < ((IList<ITypeString>)e.NewItems[0]).Count; i++)
                {
                    ITypeString si = ((IList<ITypeString>)e.NewItems[0])[i];
                    appliedTags.Add(si);
                }
            }
        }

        /// <summary>
        /// Receives text from the TCP/IP suite through m_pfLogCallback and writes it to the runtime
        /// log at Info level.
        /// </summary>
        public void PhiLog(string sLog)
        {
            RuntimeLogger.Log(
                MessageSeverity.Info,
                RuntimeSource.System,
                sLog
            );
        }
    }
}
