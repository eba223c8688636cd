/*
 * Runs database documents as an engine: at start it loads every saved database document, opens the
 * enabled ones and binds tags whose address names the Database server to items of the queries
 * inside them. Open documents live in _Connections and registered tags in _TagByServices, both
 * keyed by the upper-cased compiled group name, so a tag's group leads to its document. For
 * documents whose action writes, each bound tag gets an asynchronous event on its value, quality
 * and timestamp, and OnEvent pushes the item through its query. Tag-manager changes add or remove
 * bindings, ProcessTasks runs documents whose expression holds, and Stopping unsubscribes and
 * closes everything.
 */
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Internationalization;
using Editors;
using DatabaseEditor;
using System.Collections.Specialized;
using System.Collections;

namespace DatabaseEngine
{
    public class DBEngine : AbstractEngine
    {

        /// <summary>
        /// Open documents keyed by the upper-cased compiled group name. OpenDocument and OnEvent
        /// build the key from the document's full name and editor directory, while AddTagItem and
        /// RemoveTagItem build it from a tag's group, so both must compile to the same name.
        /// </summary>
        private Dictionary<string, DBDocument> _Connections;

        /// <summary>
        /// Tags accepted by RegisterTag, grouped under the same upper-cased key as _Connections.
        /// OnEvent reads it to bind or unbind a document's tags when that document has no
        /// GroupItems; nothing in this class removes entries.
        /// </summary>
        private Dictionary<string, List<ITag>> _TagByServices;

        /// <summary>
        /// For write-capable documents only, the DBItem most recently bound for each tag;
        /// OnTagCollectionChanged uses it to find what to unbind when a tag is removed.
        /// </summary>
        private Dictionary<ITag, DBItem> _TimedItems;

        /// <summary>
        /// One event per bound write item, each carrying its DBItem in Info, so UpdateRequestEvent
        /// and Stopping can find and unsubscribe it later.
        /// </summary>
        private List<IEvent> _timedQueries;

        /// <summary>
        /// Tags Reloading unbinds; it empties this list by replacing it after use.
        /// </summary>
        private List<ITypeString> CollectionChangedOldItems;

        /// <summary>
        /// Tags Reloading binds after the removals; replaced by an empty list after use.
        /// </summary>
        private List<ITypeString> CollectionChangedNewItems;

        /// <summary>
        /// Scratch slot for the event UpdateRequestEvent last created or found.
        /// </summary>
        private IEvent oneTouchRequestEvent;

        protected override string WatchedDirectory
        {
            get
            {

                // The relative folder is written with backslashes; on Linux they become forward
                // slashes, giving "Driver/Database". It is also the base for compiling group names
                // from tag addresses.
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                {
                    return "Driver\\Database".Replace("\\", "/");
                }

                return "Driver\\Database";
            }
        }

        public override string EngineName
        {
            get { return "Database"; }
        }

        public override bool ListensTagManagerChanges
        {
            get { return true; }
        }

        private Kernel.Engine.IListenerRule _listenerRule;

        public override Kernel.Engine.IListenerRule ListenerRule
        {
            get
            {
                // Created once, on first use, and the same instance goes to
                // RegisterCollectionChanged and RetrieveEngineTags.
                if (_listenerRule == null)
                    _listenerRule = new CommListenerRule(EngineName, ServerType.Database.ToString());
                return _listenerRule;
            }
        }
        protected override bool EnableReloadOnTagChange
        {
            // Tag additions and removals reach this engine through OnTagCollectionChanged.
            get { return false; }
        }

        public DBEngine()
        {
            _Connections = new Dictionary<string, DBDocument>();
            _TagByServices = new Dictionary<string, List<ITag>>();
            _TimedItems = new Dictionary<ITag, DBItem>();
            _timedQueries = new List<IEvent>();
            CollectionChangedOldItems = new List<ITypeString>();
            CollectionChangedNewItems = new List<ITypeString>();
        }

        protected override void Starting()
        {
            int i;
            IList<ITypeString> CollectionChanged;
            ITag pTag;
            DatabaseEditor.DBDocument DBDoc;
            DatabaseEditor.DBEditor Editor;

            RuntimeLogger.Log(LogLevel.MessageSeverity.Info, RuntimeSource.Driver, string.Format(StringTable.StartingEngine, "Database"));
            // The handler is registered before documents are loaded and tags retrieved.
            TagManager.RegisterCollectionChanged(ListenerRule, new NotifyCollectionChangedEventHandler(OnTagCollectionChanged));

            Editor = new DatabaseEditor.DBEditor();
            foreach (IDocument item in Editor.LoadAllDocuments())
            {
                DBDoc = (DatabaseEditor.DBDocument)item;

                // OpenDocument returns false for a disabled document, which then keeps no entry in
                // _Connections, so its GroupItems are skipped.
                if (OpenDocument(DBDoc) && DBDoc.GroupItems != null)
                {
                    foreach (IGroupItem GI in DBDoc.GroupItems)
                    {
                        AddTagItem(GI.Tag, GI.CommUri);
                    }
                }
            }

            // Items that are not ITag become null at the cast below, and RegisterTag ignores null.
            CollectionChanged = TagManager.RetrieveEngineTags(ListenerRule);

            for (i = 0; i < CollectionChanged.Count; i++)
            {
                pTag = CollectionChanged[i] as ITag;
                RegisterTag(pTag);
            }

            // The base start runs only after every document and tag is bound.
            base.Starting();

            RuntimeLogger.Log(LogLevel.MessageSeverity.Info, RuntimeSource.Driver, string.Format(StringTable.StartedEngine, "Database"));
        }

        protected override void Reloading()
        {
            int i;
            ITag pTag;
            RuntimeLogger.Log(LogLevel.MessageSeverity.Info, RuntimeSource.Driver, string.Format(StringTable.ReloadingEngine, "Database"));

            // Removals run before additions, so a tag present in both lists ends up bound.
            if (CollectionChangedOldItems.Count > 0)
            {
                for (i = 0; i < CollectionChangedOldItems.Count; i++)
                {
                    pTag = CollectionChangedOldItems[i] as ITag;
                    if (pTag != null)
                    {
                        RemoveTagItem(pTag, pTag.CommUri);
                    }
                }
                CollectionChangedOldItems = new List<ITypeString>();
            }

            if (CollectionChangedNewItems.Count > 0)
            {
                for (i = 0; i < CollectionChangedNewItems.Count; i++)
                {
                    pTag = CollectionChangedNewItems[i] as ITag;
                    if (pTag != null)
                    {
                        AddTagItem(pTag, pTag.CommUri);
                    }
                }
                CollectionChangedNewItems = new List<ITypeString>();
            }

            base.Reloading();
            RuntimeLogger.Log(LogLevel.MessageSeverity.Info, RuntimeSource.Driver, string.Format(StringTable.ReloadedEngine, "Database"));
        }

        /// <summary>
        /// Returns false for null or disabled documents; a disabled one gets status -2, 0 and is
        /// not kept. Otherwise it may repair the connection: flag turns true when a connection item
        /// known in the project settings updates, or when a relative path with an incorrect
        /// connection string updates, and the document is saved once if either happened. It then
        /// builds and subscribes the document and stores it under its key; Dictionary.Add throws if
        /// that key is already present, so callers open each document once.
        /// </summary>
        private bool OpenDocument(DatabaseEditor.DBDocument pref)
        {
            bool flag;
            string upper;

            if (pref == null) { return false; }

            pref.LoadSaveExpression(this, true);
            if (!pref.EvaluateEnable())
            {
                pref.UpdateStatusTag(-2, 0);
                return false;
            }

            flag = false;
            if (!string.IsNullOrEmpty(pref.ConnectionItem)
                && ProjectSettingsHandler.DataBaseConnections.Keys.Contains(pref.ConnectionItem)
                && pref.UpdateConnectionItem(false))
            {
                flag = true;
            }
            if (pref.IsRelativePath && !pref.ConnectionStringIsCorrect && pref.UpdateConnectionString())
            {
                flag = true;
            }
            if (flag)
            {
                pref.Save();
            }

            pref.BuildDll(true);
            pref.Subscribe(this, true);

            upper = Paths.ReturnCompiledGroupName(pref.FullName, pref.Editor.DocDirectory);
            if (_Connections == null)
                _Connections = new Dictionary<string, DBDocument>();
            _Connections.Add(upper.ToUpper(), pref);
            return true;
        }


        /// <summary>
        /// Ignores null tags and tags whose server is not Database, appends the tag to its group
        /// list, creating the list on the group's first tag, and then binds it. Registering the
        /// same tag twice appends it twice.
        /// </summary>
        private void RegisterTag(ITag tag)
        {
            List<ITag> ITags;
            string engineId;
            if (tag == null) { return; }
            if (tag.CommUri.Server != ServerType.Database.ToString()) { return; }
            engineId = Paths.ReturnCompiledGroupName(tag.CommUri.Group, WatchedDirectory);
            if (_TagByServices == null) { _TagByServices = new Dictionary<string, List<ITag>>(); }
            if (_TagByServices.ContainsKey(engineId.ToUpper()))
            {
                _TagByServices[engineId.ToUpper()].Add(tag);
            }
            else
            {
                ITags = new List<ITag>();
                ITags.Add(tag);
                _TagByServices.Add(engineId.ToUpper(), ITags);
            }
            AddTagItem(tag, tag.CommUri);
        }

        /// <summary>
        /// Binds a tag to an item of a query in the document for its group. The address item is
        /// split on '/': "Orders/Total" gives query "Orders" and key "Total". An empty compiled
        /// group name is logged, while a group with no open document is skipped silently.
        /// </summary>
        private void AddTagItem(ITag tag, ICommURI commUri)
        {
            string groupName;
            DatabaseEditor.DBDocument dBDocument;
            string queryName;
            DatabaseEditor.DBQuery dBQuery;
            DatabaseEditor.DBItem dBItem;

            groupName = Paths.ReturnCompiledGroupName(commUri.Group, WatchedDirectory);
            if (string.IsNullOrEmpty(groupName))
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Driver, StringTable.AddTag_InvalidGroup_Error + tag.Name.ValueString);
                return;
            }

            if (_Connections == null || !_Connections.ContainsKey(groupName.ToUpper()))
                return;

            dBDocument = _Connections[groupName.ToUpper()];

            if (dBDocument == null) return;
            if (dBDocument.Queries == null) return;

            queryName = StringLine.GetElement(commUri.Item, 0, '/');
            if (!dBDocument.Queries.ContainsKey(queryName))
            {
                // An unknown query sets the tag's quality to 0 and the document status to 2, 1
                // before logging.
                tag.Quality.Value = 0;
                dBDocument.UpdateStatusTag(2, 1);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Driver, string.Format(StringTable.AddTag_InvalidQuery_Error, queryName, groupName));
                return;
            }

            dBQuery = dBDocument.Queries[queryName];
            if (dBQuery == null) return;

            // The engine info is built from the tag's own address, joining server and group with
            // an underscore, even when commUri was passed separately.
            dBQuery.SetEngineInfo(this, tag.CommUri.Server + "_" + tag.CommUri.Group);
            dBQuery.FirstUpdate = true;
            string itemKey = StringLine.GetElement(commUri.Item, 1, '/');

            // An empty key is logged and no item is made, though the query's engine info and
            // FirstUpdate were already set above.
            if (itemKey.Length == 0)
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Driver, StringTable.AddTag_InvalidKey_Error);
                return;
            }
            // The item joins the query's Items for every action, before the write check below.
            dBItem = new DBItem(itemKey, tag, dBQuery);
            dBQuery.Items.Add(dBItem);

            // Only documents whose Action is Write, ReadWrite or WriteRead send tag changes to the
            // database, so only their items get a change subscription and an entry in _TimedItems.
            if (dBDocument.Action != Actions.Write && dBDocument.Action != Actions.ReadWrite && dBDocument.Action != Actions.WriteRead)
                return;

            UpdateRequestEvent(tag, dBItem, true);

            if (_TimedItems == null)
            {
                _TimedItems = new Dictionary<ITag, DBItem>();
            }
            // Removing first makes a rebind replace the older DBItem for this tag.
            if (_TimedItems.ContainsKey(tag))
            {
                _TimedItems.Remove(tag);
            }
            _TimedItems.Add(tag, dBItem);
        }

        /// <summary>
        /// With Cad true, creates an asynchronous event carrying DI, subscribes it to the tag's
        /// value, quality and timestamp, records it and sets it straight away. With Cad false, it
        /// finds the first recorded event whose Info matches DI, unsubscribes it from the same
        /// three parts, clears it and drops it. Only one event is removed per call; if none
        /// matches, nothing happens.
        /// </summary>
        private void UpdateRequestEvent(ITag ITag, DBItem DI, bool Cad)
        {
            if (_timedQueries == null)
            {
                _timedQueries = new List<IEvent>();
            }
            if (Cad)
            {
                oneTouchRequestEvent = CreateEvent(EngEventType.Simple, TagEventType.Asynchronous);
                oneTouchRequestEvent.Info = DI;
                ITag cTag = ITag;
                IEvent nEv = oneTouchRequestEvent;
                cTag.Value.Subscribe(nEv, true, false);
                cTag.Quality.Subscribe(nEv, true, false);
                cTag.Timestamp.Subscribe(nEv, true, false);
                _timedQueries.Add(nEv);
                nEv.Set();
                return;
            }
            oneTouchRequestEvent = _timedQueries.FirstOrDefault(delegate(IEvent e)
            {
                return e.Info == DI;
            });
            if (oneTouchRequestEvent != null)
            {
                ITag mTag = ITag;
                IEvent ev = oneTouchRequestEvent;
                mTag.Value.Subscribe(ev, false, false);
                mTag.Quality.Subscribe(ev, false, false);
                mTag.Timestamp.Subscribe(ev, false, false);
                ev.Clear();
                _timedQueries.Remove(ev);
            }
        }

        public override void ProcessTasks()
        {
            try
            {
                // The base tasks run before the pause check, so they are not paused by it.
                base.ProcessTasks();

                // The documents are not processed while a pause is active and this engine is in
                // the paused list.
                if (AbstractEngine.s_ePause != EnginePauseState.Running && s_pausedEngines.Contains(EngineName))
                {
                    return;
                }

                if (_Connections == null)
                {
                    return;
                }

                // Only documents whose Expression is true are processed in a pass.
                foreach (DBDocument pDoc in _Connections.Values)
                {
                    if (pDoc.Expression)
                    {
                        pDoc.Process();
                    }
                }
            }


            catch (Exception Ex)
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Driver, Ex);
            }
        }

        /// <summary>
        /// Unsubscribes, clears the expression of and closes every document, then unsubscribes
        /// every write event from its item's tag. All three collections end as null; the null
        /// checks in OpenDocument, RegisterTag, AddTagItem and UpdateRequestEvent rebuild them on
        /// the next start.
        /// </summary>
        protected override void Stopping()
        {
            int i;
            IEvent item;
            RuntimeLogger.Log(LogLevel.MessageSeverity.Info, RuntimeSource.Driver, string.Format(StringTable.StoppingEngine, "Database"));

            if (_Connections != null)
            {
                foreach (DBDocument Doc in _Connections.Values)
                {
                    Doc.Subscribe(this, false);
                    Doc.ClearExpression();
                    Doc.Close();
                }
                _Connections.Clear();
                _Connections = null;
            }

            if (_timedQueries != null)
            {
                i = 0;
                while (i < _timedQueries.Count)
                {
                    item = _timedQueries[i];
                    // Every recorded event was created with a DBItem in Info, which this cast
                    // relies on.
                    DBItem obj = (DBItem)item.Info;
                    obj.Tag.Value.Subscribe(item, false, false);
                    obj.Tag.Quality.Subscribe(item, false, false);
                    obj.Tag.Timestamp.Subscribe(item, false, false);
                    i++;
                }
                _timedQueries.Clear();
                _timedQueries = null;
            }

            if (_TimedItems != null)
            {
                _TimedItems.Clear();
                _TimedItems = null;
            }

            base.Stopping();

            RuntimeLogger.Log(LogLevel.MessageSeverity.Info, RuntimeSource.Driver, string.Format(StringTable.StoppedEngine, "Database"));

        }

        /// <summary>
        /// Handles two kinds of events. An event carrying a DBItem is a change on a tag bound to a
        /// write item: the item is marked changed only while its query's Update runs. An event
        /// carrying a DBDocument comes from a document's subscription and reports a change in its
        /// enable state.
        /// </summary>
        public override void OnEvent(IEvent ev)
        {
            DBItem dBItem;
            DBDocument dBDocument;

            string engineId;

            if (ev.Info is DBItem)
            {
                // Events raised by this engine itself are dropped, so values the engine writes to
                // tags do not come back as new writes.
                if (ev.From != null && ev.From.Engine == this)
                    return;

                dBItem = (DBItem)ev.Info;
                dBItem.HasChanged = true;
                dBItem.Query.Update(dBItem);
                dBItem.HasChanged = false;
                return;
            }

            dBDocument = ev.Info as DBDocument;

            if (dBDocument == null)
            {
                return;
            }

            dBDocument.EnableChanged();

            // An enabled document is subscribed, stored and bound through its GroupItems or,
            // without them, through the tags registered for its key. The Add throws if the key is
            // already stored.
            if (dBDocument.EvaluateEnable())
            {
                dBDocument.Subscribe(this, true);
                engineId = Paths.ReturnCompiledGroupName(dBDocument.FullName, dBDocument.Editor.DocDirectory);
                _Connections.Add(engineId.ToUpper(), dBDocument);

                if (dBDocument.GroupItems != null)
                {
                    foreach (IGroupItem GI in dBDocument.GroupItems)
                    {
                        AddTagItem(GI.Tag, GI.CommUri);
                    }
                }
                else if (_TagByServices != null && _TagByServices.ContainsKey(engineId.ToUpper()))
                {
                    foreach (ITag pTag in _TagByServices[engineId.ToUpper()])
                    {
                        AddTagItem(pTag, pTag.CommUri);
                    }
                }
                return;
            }

            // A disabled document is unsubscribed and unbound the same two ways, removed, has its
            // connection closed and gets the status -2, 0 that OpenDocument gives disabled
            // documents.
            dBDocument.Subscribe(this, false);
            engineId = Paths.ReturnCompiledGroupName(dBDocument.FullName, dBDocument.Editor.DocDirectory);

            if (dBDocument.GroupItems != null)
            {
                foreach (IGroupItem GI in dBDocument.GroupItems)
                {
                    RemoveTagItem(GI.Tag, GI.CommUri);
                }
            }
            else if (_TagByServices != null && _TagByServices.ContainsKey(engineId.ToUpper()))
            {
                foreach (ITag pTag in _TagByServices[engineId.ToUpper()])
                {
                    RemoveTagItem(pTag, pTag.CommUri);
                }
            }

            if (_Connections.ContainsKey(engineId.ToUpper()))
            {
                _Connections.Remove(engineId.ToUpper());
            }
            dBDocument.CloseConnection(true);
            dBDocument.UpdateStatusTag(-2, 0);
        }

        /// <summary>
        /// Undoes AddTagItem for one tag, parsing the address the same way, and logs an unknown
        /// group with the same message as AddTagItem. It removes only the item whose key, tag and
        /// query all match, and for write-capable documents drops the matching event; _TimedItems
        /// is left as it was. _Connections must not be null here.
        /// </summary>
        private void RemoveTagItem(ITag ITag, ICommURI CommUri)
        {
            string groupName;
            DatabaseEditor.DBDocument dBDocument;
            string queryName;
            DatabaseEditor.DBQuery dBQuery;
            DatabaseEditor.DBItem dBItem;
            groupName = Paths.ReturnCompiledGroupName(CommUri.Group, WatchedDirectory);

            if (string.IsNullOrEmpty(groupName) || !_Connections.ContainsKey(groupName.ToUpper()))
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Driver, StringTable.AddTag_InvalidGroup_Error + ITag.Name.ValueString);
                return;
            }

            dBDocument = _Connections[groupName.ToUpper()];

            queryName = StringLine.GetElement(CommUri.Item, 0, '/');
            if (!dBDocument.Queries.ContainsKey(queryName))
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Driver, string.Format(StringTable.AddTag_InvalidQuery_Error, queryName, groupName));
                return;
            }

            dBQuery = dBDocument.Queries[queryName];
            string itemKey = StringLine.GetElement(CommUri.Item, 1, '/');
            if (itemKey.Length == 0)
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Driver, StringTable.AddTag_InvalidKey_Error);
                return;
            }
            dBItem = dBQuery.Items.FirstOrDefault(delegate (DBItem pDBItem)
            {
                return pDBItem.Key == itemKey && pDBItem.Tag == ITag && pDBItem.Query == dBQuery;
            });
            if (dBItem != null)
            {
                dBQuery.Items.Remove(dBItem);
            }

            if (dBDocument.Action != Actions.Write && dBDocument.Action != Actions.ReadWrite && dBDocument.Action != Actions.WriteRead)
                return;

            UpdateRequestEvent(ITag, dBItem, false);
        }

        /// <summary>
        /// Each element of OldItems or NewItems is itself a list of ITypeString, walked with
        /// explicit enumerators that are disposed in finally blocks as foreach would do. Only
        /// Remove and Add actions are handled; any other action returns without work.
        /// </summary>
        private void OnTagCollectionChanged(object sender, NotifyCollectionChangedEventArgs changes)
        {
            IEnumerator enumerator;
            IDisposable disposable;
            IEnumerator<ITypeString> tagEnumerator;
            ITag mTag;
            DBItem dBItem;
            string key;
            string path;
            DBDocument newDocument;
            DatabaseEditor.DBEditor editor;
            if (changes.Action == NotifyCollectionChangedAction.Remove && changes.OldItems != null)
            {
                enumerator = changes.OldItems.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        tagEnumerator = ((IList<ITypeString>)enumerator.Current).GetEnumerator();
                        try
                        {
                            while (tagEnumerator.MoveNext())
                            {
                                mTag = (tagEnumerator.Current as ITag);

                                if (mTag == null) { continue; }

                                if (mTag.CommUri.Server != ServerType.Database.ToString()) continue;

                                if (_TimedItems == null) continue;

                                // Only tags found in _TimedItems, that is tags of write-capable
                                // documents, are unbound here; their _TimedItems entries stay in
                                // place.
                                if (_TimedItems.TryGetValue(mTag, out dBItem))
                                {
                                    dBItem.Query.Items.Remove(dBItem);
                                    UpdateRequestEvent(mTag, dBItem, false);
                                }
                            }
                        }
                        finally
                        {
                            disposable = (tagEnumerator as IDisposable);
                            if (disposable != null)
                            {
                                disposable.Dispose();
                            }
                        }
                    }
                }
                finally
                {
                    disposable = (enumerator as IDisposable);
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
            }
            if (changes.Action != NotifyCollectionChangedAction.Add || changes.NewItems == null)
            {
                return;
            }
            enumerator = changes.NewItems.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    tagEnumerator = ((IList<ITypeString>)enumerator.Current).GetEnumerator();
                    try
                    {
                        while (tagEnumerator.MoveNext())
                        {
                            mTag = (tagEnumerator.Current as ITag);

                            if (mTag == null) continue;

                            if (mTag.CommUri.Server != ServerType.Database.ToString()) continue;

                            // Tags whose group compiles to an empty name are skipped.
                            key = Paths.ReturnCompiledGroupName(mTag.CommUri.Group, WatchedDirectory);
                            if (string.IsNullOrEmpty(key)) continue;

                            // A group with no open document gets a new document at the database
                            // path, built from the group name compiled with false as the third
                            // argument. If opening it fails the tag is skipped; if creation
                            // returns null the tag is still registered, and AddTagItem then finds
                            // no connection.
                            if (!_Connections.ContainsKey(key.ToUpper()))
                            {
                                editor = new DatabaseEditor.DBEditor();
                                path = Paths.FormPath(Paths.DatabasePath, Paths.ReturnCompiledGroupName(mTag.CommUri.Group, WatchedDirectory, false));
                                newDocument = editor.CreateDocument(path) as DBDocument;
                                if (newDocument != null && !OpenDocument(newDocument)) continue;
                            }

                            // Registering both records the tag under its group and binds it, so a
                            // document opened later by OnEvent can bind it as well.
                            RegisterTag(mTag);
                        }
                    }
                    finally
                    {
                        disposable = (tagEnumerator as IDisposable);
                        if (disposable != null)
                        {
                            disposable.Dispose();
                        }
                    }
                }
            }
            finally
            {
                disposable = (enumerator as IDisposable);
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }

         }
    }
}
