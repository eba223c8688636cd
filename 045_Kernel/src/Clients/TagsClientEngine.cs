/*
 * Manages the client side of the tags service: a static reload notification, per-instance
 * subscription links and restarting of the server clients. The static fields, including the reload
 * event and the version-keyed changed-item store, are shared by every instance of the engine.
 * linkedEvents maps each TagKey to an event that has to be bound again after the servers restart.
 * RestartServers takes a copy of those keys, stops and starts the servers, and then subscribes
 * each tag's property again. ResubscribeLinkedEvents instead hands each stored event to its tag
 * property, disposes it and empties the map.
 */
namespace Kernel.Clients
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;

    using Engine;

    using static GrpcProto.Protos.Tags;

    using Kernel.Tag;

    using ServiceCommonTypes.Tags;

    public partial class TagsClientEngine : AbstractEngine
    {
        /// <summary>
        /// Max de propriedades recebidas por evento
        /// </summary>
        /// <remarks>Quando é maior que este valor, importa-se o projeto novamente</remarks>
        public const int MAX_RECEIVED_PROPS = 10240;

        /// <summary>
        /// Numero maximo de propriedades em um unico pacote enviado/recebido.
        /// </summary>
        public const int MAX_PROP_PACKET = 20480;

        /// <summary>
        /// Name used to raise notification that all tags updated in client must be reloaded
        /// </summary>
        public static readonly string APP_CLIENT_ENGINE_RELOAD;

        #region Private Fields

        /// <summary>
        /// Static, so every engine instance in the process sees the same array.
        /// </summary>
        private static ChangedItemWithTypeServer[] changedItemsWithType;

        private static string[] changedTagNames;

        private List<object> pendingItems;

        private List<IEvent> events;

        /// <summary>
        /// Links waiting to be restored, keyed by tag. RestartServers reads the keys, and
        /// ResubscribeLinkedEvents reads the events and clears the map.
        /// </summary>
        private Dictionary<TagKey, IEvent> linkedEvents;

        private TagEventType tagEventType;

        private CancellationTokenSource retrieveTagsCancellation;

        private CancellationTokenSource chartValuesCancellation;

        private CancellationTokenSource updateCancellation;

        private TagsClient tagsServer;

        private FileServiceClients fileServiceClients;

        private bool isReloading;

        private Timer reloadTimer;

        /// <summary>
        /// Static together with changedItemsByVersion, so the version counter and its lists are
        /// shared by all instances.
        /// </summary>
        private static long changedItemsVersion;

        private static Dictionary<long, List<ChangedItem>> changedItemsByVersion;

        private bool isClosing;

        /// <summary>
        /// These names are set once in the constructor and include the process GUID, so two
        /// processes never build the same name.
        /// </summary>
        private readonly string FeederMutexName;

        private readonly string GetChartValuesMutexName;

        private readonly string RetrieveAllTagsMutexName;

        private readonly string RetrieveTagsNameByManagerMutexName;

        private readonly string RetrieveDynamicTagsNamesMutexName;

        private readonly string GetManagersName;

        private readonly string GetUDTsName;

        #endregion Private Fields

        #region Protected Properties

        /// <summary>
        /// Gets or sets the tags the server.
        /// </summary>
        /// <value>The tags the server.</value>
        protected TagsClient TagsServer { get => tagsServer; set { tagsServer = value;} }

        #endregion Protected Properties

        #region Private Properties

        private FileServiceClients FileClients { get => fileServiceClients; set { fileServiceClients = value; } }

        /// <summary>
        /// True until a TagsClient has been assigned through TagsServer.
        /// </summary>
        private bool IsTagsServerNull => tagsServer == null;

        #endregion Private Properties

        #region Events

        /// <summary>
        /// Occurs when all tags in the client must be reloaded.
        /// </summary>
        private static event EventHandler appClientEngineReloaded;

        #endregion Events

        #region Public Constructors

        /// <summary>
        /// Constuctor.
        /// </summary>
        public TagsClientEngine(TagEventType eventType = TagEventType.Asynchronous)
        {
            // Initializing import values
            this.pendingItems = new List<object>();
            this.events       = new List<IEvent>();
            this.linkedEvents = new Dictionary<TagKey, IEvent>();
            // This default is overwritten by the eventType argument at the end of the constructor.
            this.tagEventType = TagEventType.Asynchronous;
            this.FeederMutexName           = $"{nameof(TagsClientEngine)}_FeederMutex{ConfigSuite.RuntimeConfiguration.Program.ProcessGuid}";
            // nameof yields only the member identifier. This name becomes
            // "TagsClientEngine_GetChartValuesName" followed by the process GUID.
            this.GetChartValuesMutexName        = $"{nameof(TagsClientEngine)}_{nameof(GetChartValuesName)}{ConfigSuite.RuntimeConfiguration.Program.ProcessGuid}";
            this.RetrieveAllTagsMutexName       = $"{nameof(TagsClientEngine)}_{nameof(RetrieveAllTagsName)}{ConfigSuite.RuntimeConfiguration.Program.ProcessGuid}";
            this.RetrieveTagsNameByManagerMutexName = $"{nameof(TagsClientEngine)}_{nameof(RetrieveTagsNameByManager)}{ConfigSuite.RuntimeConfiguration.Program.ProcessGuid}";
            this.RetrieveDynamicTagsNamesMutexName  = $"{nameof(TagsClientEngine)}_{nameof(RetrieveDynamicTagsNames)}{ConfigSuite.RuntimeConfiguration.Program.ProcessGuid}";
            this.GetManagersName           = $"{nameof(TagsClientEngine)}_GetManagers{ConfigSuite.RuntimeConfiguration.Program.ProcessGuid}";
            this.GetUDTsName               = $"{nameof(TagsClientEngine)}_GetUDTs{ConfigSuite.RuntimeConfiguration.Program.ProcessGuid}";
            tagEventType = eventType;
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// Raises the notification that all tags in the client must be reloaded.
        /// </summary>
        public static void OnAppClientEngineReloaded()
        {
            // With no handler registered the event is null, so invoking it would throw.
            if (appClientEngineReloaded != null)
            {
                // Handlers receive a null sender and null arguments, so they must not depend on
                // either.
                appClientEngineReloaded.Invoke(null, null);
            }
        }

        /// <summary>
        /// Registers a handler for the reload notification, replacing a previous registration of the same method.
        /// </summary>
        public static void RegisterOnAppClientEngineReloaded(EventHandler handler)
        {
            // The first registration is added directly because there is nothing to remove yet.
            if (appClientEngineReloaded == null)
            {
                appClientEngineReloaded += handler;
                return;
            }

            // Removing any earlier registration of the same method first means the handler runs
            // once per raise, not once per call to this method.
            UnregisterOnAppClientEngineReloaded(handler);
            appClientEngineReloaded += handler;
        }

        /// <summary>
        /// Unregisters a handler from the reload notification.
        /// </summary>
        public static void UnregisterOnAppClientEngineReloaded(EventHandler handler)
        {
            if (appClientEngineReloaded == null)
            {
                return;
            }

            // The invocation list is an array snapshot, so changing the event inside the loop does
            // not affect the loop.
            Delegate[] handlers = appClientEngineReloaded.GetInvocationList();

            for (int indx = 0; indx < handlers.Length; indx++)
            {
                // Entries are matched by MethodInfo alone. Each match runs one removal, which
                // drops the last delegate equal to handler.
                if (handlers[indx].Method == handler.Method)
                {
                    appClientEngineReloaded -= handler;
                }
            }
        }

        /// <summary>
        /// Stops and starts servers deleting all current tags
        /// </summary>
        public void RestartServers()
        {
            // TryEnter does not wait. A call that arrives while another restart holds the lock
            // returns at once and does nothing.
            if (!Monitor.TryEnter(this))
            {
                return;
            }

            try
            {
                // The copy is taken before StopServers, so the loop below does not depend on what
                // stopping and starting do to linkedEvents.
                Dictionary<TagKey, IEvent> linkedItens = new Dictionary<TagKey, IEvent>(this.linkedEvents);

                StopServers();
                RunServers();

                foreach (KeyValuePair<TagKey, IEvent> item in linkedItens)
                {
                    ITagProperty tagProperty = ViewerTagManager.GetTagProperty(item.Key, false);
                    SubscribeProperty(tagProperty, false);
                }
            }
            finally
            {
                // The lock is released in finally, so an exception from StopServers or RunServers
                // does not leave it held.
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Stops Servers.
        /// </summary>
        public void StopServers()
        {
            // The file service clients are closed and dropped only while ViewerTagManager is not
            // running. Otherwise they stay open across a restart.
            if (!ViewerTagManager.IsRunning)
            {
                if (fileServiceClients != null)
                {
                    fileServiceClients.Close();
                    fileServiceClients = null;
                }
            }

            // ReleaseClients runs in both cases.
            ReleaseClients();
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Subscribes the linked events again and clears them.
        /// </summary>
        private void ResubscribeLinkedEvents()
        {
            List<TagKey> tagsLinked;
            int indx;
            IEvent ievent;
            ITagProperty tagProperty;

            // Iterating over a list of the keys avoids enumerating the dictionary itself.
            tagsLinked = linkedEvents.Keys.ToList();

            for (indx = 0; indx < tagsLinked.Count; indx++)
            {
                // Skips a key that is no longer in the map.
                if (!linkedEvents.ContainsKey(tagsLinked[indx]))
                {
                    continue;
                }

                ievent = linkedEvents[tagsLinked[indx]];

                // A null event is skipped, but its key is still removed by the Clear at the end.
                if (ievent == null)
                {
                    continue;
                }

                tagProperty = null;

                // Info can hold either the property itself or only its key. For any other kind of
                // value, the event is disposed without being subscribed.
                if (ievent.Info is ITagProperty)
                {
                    tagProperty = (TagProperty)ievent.Info;
                }
                else if (ievent.Info is TagKey)
                {
                    // The lookup runs with CanAddSubscriptions turned off, and the flag is turned
                    // back on right afterwards.
                    ViewerTagManager.CanAddSubscriptions = false;
                    tagProperty = ViewerTagManager.GetTagProperty(ievent.Info as TagKey, false);
                    ViewerTagManager.CanAddSubscriptions = true;
                }

                if (tagProperty != null)
                {
                    // After this subscription, the property is marked as not needing a sync.
                    tagProperty.Subscribe(ievent, false, false);
                    tagProperty.NeedsSync = false;
                }

                // The event is disposed whether or not a property was found for it.
                ievent.Dispose();
                ievent = null;
                tagsLinked[indx] = null;
            }

            tagsLinked.Clear();
            tagsLinked = null;
            // All links are cleared, including those skipped above, so a second call finds nothing
            // to resubscribe.
            linkedEvents.Clear();
        }

        #endregion Private Methods
    }
}
