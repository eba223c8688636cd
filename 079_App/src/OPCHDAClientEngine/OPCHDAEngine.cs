/*
 * Reads OPC HDA history into tags and writes tag values back into history when a trigger tag
 * fires. Starting loads the OPCHDA documents, creates one client per server key, gives each
 * document's compiled group name a transaction number and subscribes to each document's trigger
 * tag. When a trigger event arrives, OnEvent gathers the matching engine tags into pending maps,
 * then calls Read for read actions or InsertReplace for the others. A read writes its values
 * straight into the tag when it is synchronous or the client is not connected; otherwise the
 * client later calls DataChangedHandler with a packed client handle. The handle carries the
 * transaction number in its upper 16 bits and the item index in its lower 16 bits, and
 * DataChangedHandler uses them to find the pending item. A static event tells multi-tag viewers
 * when a dynamic vector has grown.
 */
namespace OPCHDAClientEngine
{
    using App.OpcHdaClient;
    using ConfigSuite.Internationalization;
    using ConfigSuite.ProjectSettings;
    using Editors;
    using Kernel;
    using Kernel.Engine;
    using Kernel.Helpers;
    using Kernel.Messages;
    using Kernel.Tag;
    using OPCHDAClientEditor;
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Threading;
    using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

    /// <summary>
    /// Engine for tags whose comm server is OpcHDA, as chosen by ListenerRule. The base class calls
    /// Starting, Reloading and Stopping, and calls OnEvent for the trigger events that
    /// SubscribeEvent registers.
    /// </summary>
    public class OPCHDAEngine : AbstractEngine
    {
        /// <summary>Tells the multi-tag viewers that a tag's history was read (the tag's name).</summary>
        public delegate void UpdateMTVDynamicHandler(string tagName);

        /// <summary>
        /// Trigger-tag events keyed by document path. The stored event object is handed back when
        /// unsubscribing, so the same instance is removed.
        /// </summary>
        private Dictionary<string, ITagEvent> _internalEvents;
        /// <summary>
        /// Backing delegate of the static event, shared by every engine instance.
        /// </summary>
        private static UpdateMTVDynamicHandler _updateMTVDynamicCallback;
        /// <summary>
        /// Clients keyed by "Server", or "Server:RemotePC" when a remote PC is set. Documents with
        /// the same key share one client.
        /// </summary>
        private Dictionary<string, OpcHdaClient2> _serverObjects;
        /// <summary>
        /// Documents keyed by compiled group name. The same keys are used in _serverTransActionID.
        /// </summary>
        private Dictionary<string, OPCHDADocument> _serverDocument;
        /// <summary>
        /// Transaction number per compiled group name, numbered from 0. It is shifted into the
        /// upper 16 bits of each client handle.
        /// </summary>
        private Dictionary<string, int> _serverTransActionID;
        /// <summary>
        /// Pending reads: transaction number, then item index, then the tag or dynamic vector.
        /// DataChangedHandler removes entries as answers arrive and drops a transaction once its
        /// map is empty.
        /// </summary>
        private Dictionary<int, Dictionary<int, ITypeString>> _serverItemsToRecover;
        /// <summary>
        /// Pending insert/replace items, laid out like the read map. OnEvent empties a
        /// transaction's map after writing it.
        /// </summary>
        private Dictionary<int, Dictionary<int, ITypeString>> _unitItems;
        /// <summary>
        /// Set by DataChangedHandler once no pending reads remain. While it is true, Read and
        /// DataChangedHandler return at once; OnEvent clears it at the start of every event.
        /// </summary>
        private bool _connectOnce;
        private IListenerRule _listenerRule;

        /// <summary>
        /// Lock-free accessors that let several threads add or remove handlers without losing one
        /// another's changes.
        /// </summary>
        public static event UpdateMTVDynamicHandler UpdateMTVDynamicEvent
        {
            add
            {
                UpdateMTVDynamicHandler left;
                UpdateMTVDynamicHandler updateMTVDynamicCallback = _updateMTVDynamicCallback;
                do
                {
                    left = updateMTVDynamicCallback;
                    UpdateMTVDynamicHandler combined = (UpdateMTVDynamicHandler)Delegate.Combine(left, value);
                    // CompareExchange returns the value the field held before the call. If that is
                    // not 'left', another thread changed the delegate meanwhile, and the loop
                    // combines again from the newer value.
                    updateMTVDynamicCallback = Interlocked.CompareExchange<UpdateMTVDynamicHandler>(ref _updateMTVDynamicCallback, combined, left);
                }
                while (updateMTVDynamicCallback != left);
            }
            remove
            {
                UpdateMTVDynamicHandler left;
                UpdateMTVDynamicHandler updateMTVDynamicCallback = _updateMTVDynamicCallback;
                do
                {
                    left = updateMTVDynamicCallback;
                    UpdateMTVDynamicHandler reduced = (UpdateMTVDynamicHandler)Delegate.Remove(left, value);
                    updateMTVDynamicCallback = Interlocked.CompareExchange<UpdateMTVDynamicHandler>(ref _updateMTVDynamicCallback, reduced, left);
                }
                while (updateMTVDynamicCallback != left);
            }
        }

        /// <summary>
        /// Invokes every registered handler synchronously on the calling thread. Nothing happens
        /// when no handler is registered.
        /// </summary>
        public void OnUpdateMTVDynamic(string tagName)
        {
            if (_updateMTVDynamicCallback != null)
            {
                _updateMTVDynamicCallback(tagName);
            }
        }

        /// <summary>
        /// Keeps one registration per handler method: when handlers exist, any entry with the same
        /// method is removed first. Registering the same method twice therefore leaves it in the
        /// list once.
        /// </summary>
        public static void RegisterOnUpdateMTVDynamic(UpdateMTVDynamicHandler handler)
        {
            if (_updateMTVDynamicCallback == null)
            {
                UpdateMTVDynamicEvent += handler;
            }
            else
            {
                UnregisterOnUpdateMTVDynamic(handler);
                UpdateMTVDynamicEvent += handler;
            }
        }

        /// <summary>
        /// Removes the handler once for each invocation-list entry whose method equals
        /// handler.Method. The remove accessor uses Delegate.Remove, which leaves the list
        /// unchanged when the exact delegate (same target and method) is not present.
        /// </summary>
        public static void UnregisterOnUpdateMTVDynamic(UpdateMTVDynamicHandler handler)
        {
            if (_updateMTVDynamicCallback != null)
            {
                // GetInvocationList returns a copy, so removals made inside the loop do not change
                // the array being walked.
                Delegate[] invocationList = _updateMTVDynamicCallback.GetInvocationList();
                int index = 0;
                while (index < invocationList.Length)
                {
                    if (invocationList[index].Method == handler.Method)
                    {
                        UpdateMTVDynamicEvent -= handler;
                    }
                    index++;
                }
            }
        }

        /// <summary>
        /// Starts with empty maps. Servers, documents and transaction numbers are filled in later
        /// by CreateServersFromDoc during Starting.
        /// </summary>
        public OPCHDAEngine()
        {
            this._internalEvents = new Dictionary<string, ITagEvent>();
            this._serverObjects = new Dictionary<string, OpcHdaClient2>();
            this._serverDocument = new Dictionary<string, OPCHDADocument>();
            this._serverTransActionID = new Dictionary<string, int>();
            this._serverItemsToRecover = new Dictionary<int, Dictionary<int, ITypeString>>();
            this._unitItems = new Dictionary<int, Dictionary<int, ITypeString>>();
        }

        /// <summary>
        /// Replaces the server, document and transaction maps with new empty instances. The pending
        /// read and insert maps are kept.
        /// </summary>
        private void ClearData()
        {
            this._serverObjects = new Dictionary<string, OpcHdaClient2>();
            this._serverDocument = new Dictionary<string, OPCHDADocument>();
            this._serverTransActionID = new Dictionary<string, int>();
        }

        /// <summary>
        /// Rebuilds the server, document and transaction maps from every loaded document. Example:
        /// documents for server "A", server "A" again, and "A" on remote "pc1" give two clients,
        /// "A" and "A:pc1", and transaction numbers 0, 1 and 2.
        /// </summary>
        private void CreateServersFromDoc()
        {
            this.ClearData();
            lock (this._serverObjects)
            {
                this._serverObjects.Clear();
            }
            lock (this._serverDocument)
            {
                this._serverDocument.Clear();
            }
            this._serverTransActionID.Clear();
            IList<IDocument> list = new OPCHDAEditor().LoadAllDocuments();
            int transactionNumber = 0;
            foreach (IDocument document in list)
            {
                OPCHDADocument document2 = (OPCHDADocument) document;
                document2.BuildDll(true);
                // Attaches this engine to the document. Reloading and Stopping make the same call
                // with false to detach it.
                document2.Subscribe(this, true);
                string key = document2.contract.OPCHDASerialization.Server;
                // Same key format as in Read, InsertReplace and Reloading; all four must agree, or
                // a lookup misses the client.
                if (document2.contract.OPCHDASerialization.RemotePC.Length > 0)
                {
                    key = key + ":" + document2.contract.OPCHDASerialization.RemotePC;
                }
                if (!this._serverObjects.ContainsKey(key))
                {
                    lock (this._serverObjects)
                    {
                        // A client is created and given the data-changed handler only the first
                        // time its key is seen.
                        OpcHdaClient2 spas = new OpcHdaClient2(document2.GetServer(), document2.GetRemotePC());
                        this._serverObjects.Add(key, spas);
                        this.RegisterDataChangedHandler(spas);
                    }
                }
                string groupName = Kernel.Helpers.Paths.ReturnCompiledGroupName(document2.FullName, document2.Editor.DocDirectory);
                // Add throws if two documents share a compiled group name.
                this._serverTransActionID.Add(groupName, transactionNumber);
                lock (this._serverDocument)
                {
                    this._serverDocument.Add(groupName, document2);
                }
                transactionNumber++;
            }
        }

        /// <summary>
        /// Subscribes or unsubscribes an asynchronous event with Id 1 on the document's trigger
        /// tag. Its Info holds this engine and the document, which OnEvent case 1 unpacks. The
        /// method returns quietly when the trigger's manager or tag can't be found.
        /// </summary>
        private void SubscribeEvent(OPCHDADocument _document, bool _subscribe)
        {
            if (this._internalEvents == null)
            {
                this._internalEvents = new Dictionary<string, ITagEvent>();
            }
            AbstractOPCHDA hda = _document.contract.OPCHDASerialization;
            // The enumerator receives the trigger with exactly one leading '@'. GetTag later uses
            // the raw Trigger text.
            string str = "@";
            string inicio = hda.Trigger;
            if (inicio.StartsWith(str))
            {
                inicio = inicio.Substring(1);
            }
            GeneralTagEnumerator enumerator = new GeneralTagEnumerator("@" + inicio, null);
            TagManager manager = null;
            if (enumerator.MoveNext())
            {
                manager = TagManager.GetManagerFromTagName(enumerator.Current.MainTag);
                if (manager == null)
                {
                    enumerator.Dispose();
                    return;
                }
                ITag tag = manager.GetTag(hda.Trigger, false);
                if (tag == null)
                {
                    enumerator.Dispose();
                    return;
                }
                if (_subscribe)
                {
                    // Id 1 sends the event to the read/insert branch of OnEvent.
                    ITagEvent evento = base.CreateEvent(EngEventType.Simple, TagEventType.Asynchronous) as ITagEvent;
                    evento.Id = 1;
                    evento.Tag = tag;
                    object[] objArray1 = new object[] { this, _document };
                    evento.Info = objArray1;
                    if (this._internalEvents.ContainsKey(_document.Path))
                    {
                        this._internalEvents.Add(_document.Path, null);
                    }
                    // Assigning through the indexer replaces any earlier event stored for the same
                    // path.
                    this._internalEvents[_document.Path] = evento;
                    tag.Value.Subscribe(this._internalEvents[_document.Path], _subscribe, false);
                }
                else
                {
                    // Unsubscribing passes the stored event, or null when this path has none.
                    ITagEvent evento = null;
                    if (this._internalEvents.ContainsKey(_document.Path))
                    {
                        evento = this._internalEvents[_document.Path];
                        this._internalEvents.Remove(_document.Path);
                    }
                    tag.Value.Subscribe(evento, _subscribe, false);
                }
            }
            // The enumerator is disposed here when MoveNext finds no tag.
            enumerator.Dispose();
        }

        /// <summary>
        /// True subscribes every loaded document's trigger; false unsubscribes them.
        /// </summary>
        private void SubscribeAllEvents(bool d)
        {
            foreach (OPCHDADocument document in this._serverDocument.Values)
            {
                this.SubscribeEvent(document, d);
            }
        }

        /// <summary>
        /// Reads the history of one tag or dynamic vector. The comm string is parsed into the
        /// target tag, an optional element index, the time range, the item type and the sync mode,
        /// and the item handle is resolved on the document's client. A synchronous read, or one
        /// made while not connected, writes the values at once. An asynchronous read returns, and
        /// the values come back through DataChangedHandler.
        /// </summary>
        private void Read(string docName, int itemIndex, ITypeString _tag)
        {
            if (this._connectOnce)
            {
                return;
            }
            if (!(_tag is ITag) && !(_tag is DynamicVector))
            {
                return;
            }
            // docName must be a key of _serverDocument; the indexer throws KeyNotFoundException
            // otherwise.
            OPCHDADocument document = this._serverDocument[docName];
            string commText;
            if (_tag is ITag)
            {
                commText = ((ITag) _tag).Comm.ValueString;
            }
            else
            {
                commText = ((DynamicVector) _tag).Comm;
            }
            IHdaURI _comm = new HdaURI(commText);
            string initialTag = _comm.InitialTag;
            int indexToTag = -1;
            // A trailing index is split off. Example: "@Area.Vec[3]" splits into "@Area.Vec", "3"
            // and "", so position is 1, indexToTag is 3 and initialTag becomes "@Area.Vec".
            // "@Area[2].Value" has its '[' before the last '.', so it stays whole. A failed parse
            // sets indexToTag to 0.
            if (initialTag.Contains("[") && (initialTag.LastIndexOf('[') > initialTag.LastIndexOf('.')))
            {
                int position = initialTag.Split(new char[] { '[', ']' }).Length - 2;
                if (position >= 0)
                {
                    int.TryParse(initialTag.Split(new char[] { '[', ']' })[position], out indexToTag);
                }
                initialTag = initialTag.Remove(initialTag.LastIndexOf('['));
            }
            // The item handle is the first '-'-separated element of ItemHda.
            string itemHandle = Kernel.Helpers.StringLine.GetElement(_comm.ItemHda, 0, '-');
            string prefix = '@'.ToString();
            TagManager managerFromTagName = null;
            GeneralTagEnumerator enumerator = null;
            DateTime time = DateTime.Now;
            // IndexStartDate 1 takes the start time from the tag named by StartDateTagName; time
            // stays at now when no manager is found. Otherwise 2 means now, and any other value
            // uses the stored StartTime.
            if (_comm.IndexStartDate == 1)
            {
                string startTag = _comm.StartDateTagName;
                if (startTag.StartsWith(prefix))
                {
                    startTag = startTag.Substring(1);
                }
                enumerator = new GeneralTagEnumerator("@" + startTag, null);
                if (enumerator.MoveNext())
                {
                    managerFromTagName = TagManager.GetManagerFromTagName(enumerator.Current.MainTag);
                    if (managerFromTagName != null)
                    {
                        time = managerFromTagName.GetTag(startTag, false).Value.ValueDateTime;
                    }
                }
                enumerator.Dispose();
                enumerator = null;
            }
            else
            {
                if (_comm.IndexStartDate == 2)
                {
                    _comm.StartTime = DateTime.Now;
                }
                time = _comm.StartTime;
            }
            DateTime time2 = DateTime.Now;
            // The end time follows the same rules. A fixed end that lies before the start is moved
            // to now.
            if (_comm.IndexEndDate == 1)
            {
                string endTag = _comm.EndDateTagName;
                if (endTag.StartsWith(prefix))
                {
                    endTag = endTag.Substring(1);
                }
                enumerator = new GeneralTagEnumerator("@" + endTag, null);
                if (enumerator.MoveNext())
                {
                    managerFromTagName = TagManager.GetManagerFromTagName(enumerator.Current.MainTag);
                    if (managerFromTagName != null)
                    {
                        time2 = managerFromTagName.GetTag(endTag, false).Value.ValueDateTime;
                    }
                }
                enumerator.Dispose();
                enumerator = null;
            }
            else
            {
                if (_comm.IndexEndDate == 2)
                {
                    _comm.EndTime = DateTime.Now;
                }
                if (_comm.EndTime < _comm.StartTime)
                {
                    _comm.EndTime = DateTime.Now;
                }
                time2 = _comm.EndTime;
            }
            // For processed reads the times are swapped so the range is positive. Raw reads keep
            // the order they were given.
            if ((time > time2) && (_comm.ItemType != "Raw"))
            {
                DateTime swap = time2;
                time2 = time;
                time = swap;
            }
            string itemType = _comm.ItemType;
            int valores = 0;
            TimeSpan resampleInterval = default(TimeSpan);
            // For Raw, NumberOfValues is the count asked of the server. For processed types, the
            // interval is the range divided by NumberOfValues, rounded to whole seconds by
            // Convert.ToInt32. Example: a 90 s range and 60 values give 1.5 s, which rounds to 2
            // s. A NumberOfValues of 0 makes the tick division throw, and this happens before the
            // try block.
            if (itemType == "Raw")
            {
                valores = Convert.ToInt32(_comm.NumberOfValues);
            }
            else
            {
                TimeSpan range = time2 - time;
                TimeSpan step = TimeSpan.FromTicks(range.Ticks / _comm.NumberOfValues);
                double seconds = step.TotalSeconds;
                resampleInterval = new TimeSpan(0, 0, 0, Convert.ToInt32(seconds));
                RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.System, string.Format(StringTable.HDA_ResampleMessage, seconds.ToString()));
            }
            bool bounds = _comm.Bounds;
            // Case-insensitive comparison with the name of eSync.Synchronous.
            bool isSync = _comm.Sync.ToUpper() == eSync.Synchronous.ToString().ToUpper();
            string[] itemHandles = new string[] { itemHandle };
            int transactionID = this._serverTransActionID[docName];
            // Example: transaction 2 and item 5 give (2 << 16) + 5 = 131077, which
            // DataChangedHandler splits back into 2 and 5. Item indexes must stay below 65536, or
            // they run into the transaction bits.
            int[] clientHandles = new int[] { (transactionID << 0x10) + itemIndex };
            int[] serverHandles = null;
            int[] errors = null;
            object[] hdaValues = null;
            try
            {
                string key = document.contract.OPCHDASerialization.Server;
                if (document.contract.OPCHDASerialization.RemotePC.Length > 0)
                {
                    key = key + ":" + document.contract.OPCHDASerialization.RemotePC;
                }
                // A document whose server key has no client is skipped without logging.
                if (!this._serverObjects.ContainsKey(key))
                {
                    return;
                }
                OpcHdaClient2 spas = this._serverObjects[key];
                bool connected = spas.IsHelperConnected();
                // Registering the handler again is the reconnect attempt; the connection state is
                // then checked once more.
                if (!connected)
                {
                    this.RegisterDataChangedHandler(spas);
                    connected = spas.IsHelperConnected();
                }
                int result = 0;
                if (connected)
                {
                    result = spas.GetItemHandles2(itemHandles, clientHandles, out serverHandles, out errors);
                    if (result != 0)
                    {
                        RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, StringTable.OPCHDAEngine_GetItemHandles_Error + result.ToString());
                        return;
                    }
                }
                // A client that is still not connected also takes this path. hdaValues stays null,
                // so WriteValuesToTag marks the tag's quality.
                if (!connected | isSync)
                {
                    if (connected)
                    {
                        if (itemType == "Raw")
                        {
                            result = spas.ReadRawValues(new DateTime?(time), new DateTime?(time2), valores, bounds, serverHandles, out hdaValues, out errors);
                        }
                        else
                        {
                            int aggregate = spas.GetAggregateIndex(itemType);
                            result = spas.ReadProcessedValues(new DateTime?(time), new DateTime?(time2), resampleInterval, serverHandles, new int[] { aggregate }, out hdaValues, out errors);
                        }
                        if (result != 0)
                        {
                            RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, StringTable.OPCHDAEngine_Read_Error + result.ToString());
                        }
                        else if ((errors != null) && (errors.Length != 0) && (errors[0] != 0))
                        {
                            RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, StringTable.OPCHDAEngine_Read_Error + result.ToString());
                        }
                    }
                    // 'connected' is passed as the sync flag. Not connected gives quality 8;
                    // connected with no value gives quality 0 and a warning.
                    this.WriteValuesToTag(initialTag, connected, hdaValues, itemType, valores, indexToTag);
                }
                else
                {
                    // Asynchronous request; its values arrive later through DataChangedHandler,
                    // and cancelID is not used.
                    int cancelID;
                    if (itemType == "Raw")
                    {
                        result = spas.ReadRawItems(clientHandles[0], new DateTime?(time), new DateTime?(time2), valores, bounds, serverHandles, out cancelID, out errors);
                    }
                    else
                    {
                        int aggregate = spas.GetAggregateIndex(itemType);
                        result = spas.ReadProcessedItems(clientHandles[0], new DateTime?(time), new DateTime?(time2), resampleInterval, serverHandles, new int[] { aggregate }, out cancelID, out errors);
                    }
                    if (result != 0)
                    {
                        RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, StringTable.OPCHDAEngine_Read_Error + result.ToString());
                        return;
                    }
                    if ((errors != null) && (errors.Length != 0) && (errors[0] != 0))
                    {
                        RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, StringTable.OPCHDAEngine_Read_Error + result.ToString());
                        // On a per-item error, the handler is called with null at once, so the
                        // pending entry is removed and the tag gets quality 0.
                        this.DataChangedHandler(clientHandles[0], null);
                    }
                }
            }
            catch (Exception exception)
            {
                // Exceptions are logged as warnings and not rethrown.
                RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.System, StringTable.OpcHDA_Error_Read + exception.Message);
            }
        }

        /// <summary>
        /// Public because RegisterDataChangedHandler finds it by name through reflection. The
        /// handle must still be pending: the first indexer throws if its transaction or item is
        /// missing. Example: 131077 &gt;&gt; 16 = 2 and 131077 &amp; 0xffff = 5.
        /// </summary>
        public void DataChangedHandler(int transactionID, object[] hdaValues)
        {
            if (this._connectOnce)
            {
                return;
            }
            int key = transactionID >> 0x10;
            int itemIndex = transactionID & 0xffff;
            int indexToTag = -1;
            ITypeString self = this._serverItemsToRecover[key][itemIndex];
            this._serverItemsToRecover[key].Remove(itemIndex);
            if (this._serverItemsToRecover[key].Count == 0)
            {
                // An empty transaction is dropped, so a count of zero below means every pending
                // read has been answered.
                this._serverItemsToRecover.Remove(key);
            }
            string commText;
            if (self is ITag)
            {
                commText = ((ITag) self).Comm.ValueString;
            }
            else if (self is DynamicVector)
            {
                commText = ((DynamicVector) self).Comm;
            }
            else
            {
                // An entry that is neither a tag nor a dynamic vector gets no value but still
                // counts toward completion.
                if (this._serverItemsToRecover.Count == 0)
                {
                    this._connectOnce = true;
                }
                return;
            }
            IHdaURI _comm = new HdaURI(commText);
            string s = _comm.InitialTag;
            string itemType = _comm.ItemType;
            int numberOfValues = _comm.NumberOfValues;
            // Same trailing-index split as in Read; see the example there.
            if (s.Contains("[") && (s.LastIndexOf('[') > s.LastIndexOf('.')))
            {
                int position = s.Split(new char[] { '[', ']' }).Length - 2;
                if (position >= 0)
                {
                    int.TryParse(s.Split(new char[] { '[', ']' })[position], out indexToTag);
                }
                s = s.Remove(s.LastIndexOf('['));
            }
            // Sync is passed as true because the values came from the server. Null or empty values
            // give quality 0 and a warning.
            this.WriteValuesToTag(s, true, hdaValues, itemType, numberOfValues, indexToTag);
            if (this._serverItemsToRecover.Count == 0)
            {
                this._connectOnce = true;
            }
        }

        /// <summary>
        /// Writes the first value of hdaValues into a tag, or a run of values into a vector's
        /// elements. hdaValues[0] is the first item and its [0] is the array of values. 'sync'
        /// chooses the quality written when a value is missing: 8 when false and 0 when true.
        /// </summary>
        private void WriteValuesToTag(string tempTag, bool sync, object[] hdaValues, string attributeType, int valores, int indexToTag)
        {
            string tagName = tempTag;
            if (tagName.StartsWith('@'))
            {
                tagName = tagName.Substring(1);
            }
            GeneralTagEnumerator enumerator = new GeneralTagEnumerator("@" + tagName, null);
            TagManager managerFromTagName = null;
            if (enumerator.MoveNext())
            {
                managerFromTagName = TagManager.GetManagerFromTagName(enumerator.Current.MainTag);
            }
            if (managerFromTagName == null)
            {
                enumerator.Dispose();
                return;
            }
            // The full-name lookup uses tempTag as given, with its '@' if it has one.
            object tagObject = managerFromTagName.GetTagByFullName(tempTag);
            ITag self = tagObject as ITag;
            if (self != null)
            {
                // A plain tag takes values[0]. On success the method returns with the quality
                // untouched.
                if (this.SetTagValue(self, hdaValues, 0))
                {
                    return;
                }
                if (!sync)
                {
                    self.Quality.Value = 8;
                    return;
                }
                self.Quality.Value = 0;
                RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.System, StringTable.OPCHDAEngine_ReadValueNull);
                return;
            }
            AbstractVector _tag = tagObject as AbstractVector;
            if (_tag == null)
            {
                return;
            }
            bool vectorGrew = false;
            DynamicVector _vector = _tag as DynamicVector;
            if (_vector != null)
            {
                // A named mutex built from the vector's AtomicName guards the growth: it is either
                // created already owned or waited on. The vector is grown to at least 'valores'
                // elements. Example: size 5 and valores 8 give three Adds and set vectorGrew.
                _vector.mutex = new Mutex(true, _tag.AtomicName, out bool owned);
                if (!owned)
                {
                    owned = _vector.mutex.WaitOne();
                }
                int size = _vector.Size1.ValueInt;
                while (size < valores)
                {
                    vectorGrew = true;
                    _vector.Add(false, true);
                    size++;
                }
                _vector.mutex.ReleaseMutex();
            }
            // Example: indexToTag 3 calls SetIndex(2), and the first element that MoveNext yields
            // counts as position 3, so it takes values[0]. An indexToTag of 0 or -1 starts at
            // position 0.
            int startIndex = (indexToTag > 0) ? indexToTag : 0;
            _tag.SetIndex(startIndex - 1);
            int position = startIndex;
            while (_tag.MoveNext())
            {
                ITag node = _tag.Current as ITag;
                if (node != null)
                {
                    int offset = position - startIndex;
                    // offset is never negative here because position starts at startIndex.
                    // Elements beyond the values returned get the missing-value quality.
                    if ((offset > -1) && !this.SetTagValue(node, hdaValues, offset))
                    {
                        if (!sync)
                        {
                            node.Quality.Value = 8;
                        }
                        else
                        {
                            node.Quality.Value = 0;
                            RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.System, StringTable.OPCHDAEngine_ReadValueNull);
                        }
                    }
                }
                position++;
            }
            // Viewers are told only when a dynamic vector actually grew.
            if ((_tag is DynamicVector) && vectorGrew)
            {
                this.OnUpdateMTVDynamic(tempTag);
            }
        }

        /// <summary>
        /// Follows hdaValues[0], then that item's [0], to reach the values array. Returns false
        /// when any level is null or empty, when index is out of range, or when the value is null;
        /// otherwise sets ValueComm and returns true.
        /// </summary>
        private bool SetTagValue(ITag _node, object[] hdaValues, int index)
        {
            if ((hdaValues != null) && (hdaValues.Length != 0))
            {
                object[] items = hdaValues[0] as object[];
                if ((items != null) && (items.Length != 0))
                {
                    object[] values = items[0] as object[];
                    if ((values != null) && (values.Length > index) && (values[index] != null))
                    {
                        _node.Value.ValueComm = values[index];
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Writes the current value, timestamp and quality of the tag named by InitialTag into
        /// server history under this item's handle. The call is synchronous when Sync is
        /// "SYNCHRONOUS" in any case, and asynchronous otherwise.
        /// </summary>
        private void InsertReplace(string _a, int _itemHandle, ITypeString _tag)
        {
            if (!(_tag is ITag) && !(_tag is DynamicVector))
            {
                return;
            }
            OPCHDADocument document = this._serverDocument[_a];
            string commValue;
            if (_tag is ITag)
            {
                commValue = ((ITag) _tag).Comm.ValueString;
            }
            else
            {
                commValue = ((DynamicVector) _tag).Comm;
            }
            IHdaURI _comm = new HdaURI(commValue);
            string initialTag = _comm.InitialTag;
            string[] itemHandles = new string[1];
            // Same item-handle rule as in Read: the first '-'-separated element of ItemHda.
            itemHandles[0] = Kernel.Helpers.StringLine.GetElement(_comm.ItemHda, 0, '-');
            bool isSync = _comm.Sync.ToUpper() == "SYNCHRONOUS";
            int transactionID = this._serverTransActionID[_a];
            int[] clientHandles = new int[] { (transactionID << 0x10) + _itemHandle };
            int[] serverHandles = null;
            int[] errors = null;
            string str = "@";
            string inicio = initialTag;
            if (inicio.StartsWith(str))
            {
                inicio = inicio.Substring(1);
            }
            GeneralTagEnumerator enumerator = new GeneralTagEnumerator("@" + inicio, null);
            TagManager managerFromTagName = null;
            // When no tag name can be enumerated, or no manager or tag is found, nothing is
            // written.
            if (!enumerator.MoveNext())
            {
                enumerator.Dispose();
                return;
            }
            managerFromTagName = TagManager.GetManagerFromTagName(enumerator.Current.MainTag);
            if (managerFromTagName == null)
            {
                return;
            }
            ITag tag = managerFromTagName.GetTag(initialTag, false);
            if (tag == null)
            {
                return;
            }
            // Each array holds one sample, taken from the tag at the moment of the call.
            DateTime[] times = new DateTime[] { tag.Timestamp.ValueDateTime };
            object[] values = new object[] { tag.Value.Value };
            int[] qualities = new int[] { tag.Quality.ValueInt };
            try
            {
                string serverKey = document.contract.OPCHDASerialization.Server;
                if (document.contract.OPCHDASerialization.RemotePC.Length > 0)
                {
                    serverKey = serverKey + ":" + document.contract.OPCHDASerialization.RemotePC;
                }
                if (!this._serverObjects.ContainsKey(serverKey))
                {
                    return;
                }
                OpcHdaClient2 spas = this._serverObjects[serverKey];
                bool isConnected = spas.IsHelperConnected();
                if (!isConnected)
                {
                    this.RegisterDataChangedHandler(spas);
                    isConnected = spas.IsHelperConnected();
                }
                int handlesResult = 0;
                if (isConnected)
                {
                    handlesResult = spas.GetItemHandles2(itemHandles, clientHandles, out serverHandles, out errors);
                }
                // When the client is not connected, or handle lookup fails, the error is logged
                // (showing 0 when not connected) and the client is disconnected. The next call
                // re-registers the handler to reconnect.
                if (!isConnected || (handlesResult != 0))
                {
                    RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, StringTable.OPCHDAEngine_GetItemHandles_Error + handlesResult.ToString());
                    spas.Disconnect2();
                    return;
                }
                if (isSync)
                {
                    int insertResult = spas.InsertOrReplaceValues(serverHandles, times, values, qualities, out errors);
                    if (insertResult != 0)
                    {
                        RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, StringTable.OPCHDAEngine_Read_Error + insertResult.ToString());
                    }
                }
                else
                {
                    // Asynchronous insert; cancelID is not used. A call-level error returns before
                    // the per-item errors are checked.
                    int insertResult = spas.InsertOrReplaceItems(clientHandles[0], serverHandles, times, values, qualities, out int cancelID, out errors);
                    if (insertResult != 0)
                    {
                        RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, StringTable.OPCHDAEngine_Read_Error + insertResult.ToString());
                        return;
                    }
                    if ((errors != null) && (errors.Length != 0) && (errors[0] != 0))
                    {
                        RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, StringTable.OPCHDAEngine_Read_Error + errors[0].ToString());
                    }
                    return;
                }
            }
            catch (Exception)
            {
                // Exceptions are logged as a fixed warning, without the exception text.
                RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.System, StringTable.OpcHDA_Error_InsertReplace);
            }
            enumerator.Dispose();
        }

        /// <summary>
        /// Registered in Starting and removed in Stopping. It only raises the base class's
        /// tag-list-changed flag.
        /// </summary>
        private void OnTagCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this._tagListChanged = true;
        }

        /// <summary>
        /// Clears _connectOnce, so every new event allows reads and answers again. Id 1 is a
        /// trigger event made by SubscribeEvent, and Id 2 is a document enable change.
        /// </summary>
        public override void OnEvent(IEvent ev)
        {
            this._connectOnce = false;
            switch(ev.Id)
            {
                case 1:
                    {
                        object[] infos = ev.Info as object[];
                        OPCHDAEngine engine = infos[0] as OPCHDAEngine;
                        OPCHDADocument info = infos[1] as OPCHDADocument;
                        // Only documents whose Expression is true go on.
                        if ((info != null) && !info.Expression)
                        {
                            return;
                        }
                        AbstractOPCHDA contract = info.contract.OPCHDASerialization;
                        bool isRead = contract.Action == "Read";
                        // Ignores events meant for another engine instance and events whose source
                        // engine is this one.
                        if ((engine == null) || (engine != this))
                        {
                            return;
                        }
                        if ((ev.From != null) && (ev.From.Engine == this))
                        {
                            return;
                        }
                        // The event's tag must be the document's trigger, compared by atomic name
                        // without regard to case.
                        if (contract.Trigger.ToUpper() != ((ev as ITagEvent).Tag as ITag).AtomicName.ToUpper())
                        {
                            return;
                        }
                        // Engine tags are the ones ListenerRule selects, meaning tags with comm
                        // server OpcHDA.
                        IList<ITypeString> engineTags = TagManager.RetrieveEngineTags(this.ListenerRule);
                        string _a = Kernel.Helpers.Paths.ReturnCompiledGroupName(info.FullName, info.Editor.DocDirectory);
                        int number = this._serverTransActionID[_a];
                        int itemIndex = 0;
                        // Read actions fill _serverItemsToRecover; any other Action value fills
                        // _unitItems.
                        Dictionary<int, Dictionary<int, ITypeString>> items = isRead ? this._serverItemsToRecover : this._unitItems;
                        if (engineTags != null)
                        {
                            for (int i = 0; i < engineTags.Count; i++)
                            {
                                ITypeString current = engineTags[i];
                                if (current is ITag)
                                {
                                    ITag tag = current as ITag;
                                    // A tag's own trigger is element 9 of its '-'-separated comm
                                    // string. The tag is kept only when that trigger matches its
                                    // atomic name or its short name after the last '/', without
                                    // regard to case.
                                    string tagTrigger = Kernel.Helpers.StringLine.GetElement(tag.Comm.ValueString, 9, '-');
                                    string shortName = tag.Name.ValueString.Remove(0, tag.Name.ValueString.LastIndexOf('/') + 1);
                                    string group = tag.CommUri.Group;
                                    // The group is cut down to its last path segment and compared
                                    // with the document's name. Example: "Docs\Sub/Hist1" becomes
                                    // "Hist1".
                                    if (group.Contains("\\") || group.Contains("/"))
                                    {
                                        string[] parts = group.Split(new char[] { '\\', '/' });
                                        group = parts[parts.Length - 1];
                                    }
                                    if ((tag.CommUri.Server != ServerType.OpcHDA.ToString()) || (group != info.FullNameDocument))
                                    {
                                        continue;
                                    }
                                    if (!tagTrigger.Equals(tag.AtomicName, StringComparison.CurrentCultureIgnoreCase) && !tagTrigger.Equals(shortName, StringComparison.CurrentCultureIgnoreCase))
                                    {
                                        continue;
                                    }
                                    if (!items.ContainsKey(number))
                                    {
                                        items.Add(number, new Dictionary<int, ITypeString>());
                                    }
                                    // itemIndex counts accepted tags and vectors from 0. An entry
                                    // left at the same index by an earlier event is replaced.
                                    if (items[number].ContainsKey(itemIndex))
                                    {
                                        items[number].Remove(itemIndex);
                                    }
                                    items[number].Add(itemIndex, tag);
                                    itemIndex++;
                                }
                                else if (current is DynamicVector)
                                {
                                    // Dynamic vectors are matched by server and group only; no
                                    // trigger check is made.
                                    DynamicVector vector = current as DynamicVector;
                                    string group = vector.CommUri.Group;
                                    if (group.Contains("\\") || group.Contains("/"))
                                    {
                                        string[] parts = group.Split(new char[] { '\\', '/' });
                                        group = parts[parts.Length - 1];
                                    }
                                    if ((vector.CommUri.Server != ServerType.OpcHDA.ToString()) || (group != info.FullNameDocument))
                                    {
                                        continue;
                                    }
                                    if (!items.ContainsKey(number))
                                    {
                                        items.Add(number, new Dictionary<int, ITypeString>());
                                    }
                                    if (items[number].ContainsKey(itemIndex))
                                    {
                                        items[number].Remove(itemIndex);
                                    }
                                    items[number].Add(itemIndex, vector);
                                    itemIndex++;
                                }
                            }
                        }
                        if (isRead)
                        {
                            // Read is called for every pending item; asynchronous answers remove
                            // their entries later.
                            if (this._serverItemsToRecover.TryGetValue(number, out Dictionary<int, ITypeString> toRead))
                            {
                                foreach (KeyValuePair<int, ITypeString> pair in toRead)
                                {
                                    this.Read(_a, pair.Key, pair.Value);
                                }
                            }
                        }
                        else if (this._unitItems.TryGetValue(number, out Dictionary<int, ITypeString> toWrite))
                        {
                            // The first entry is written and then removed, until the map is empty;
                            // the transaction's map is then dropped.
                            while (toWrite.Count > 0)
                            {
                                KeyValuePair<int, ITypeString> pair = toWrite.ElementAt<KeyValuePair<int, ITypeString>>(0);
                                // InsertReplace looks up its document by the compiled group
                                // name, the key of the document map, as Read does.
                                this.InsertReplace(_a, pair.Key, pair.Value);
                                toWrite.Remove(pair.Key);
                            }
                            this._unitItems.Remove(number);
                        }
                        return;
                    }
                // Id 2 carries the document in Info and passes the enable change on to it.
                case 2:
                    {
                        OPCHDADocument info = ev.Info as OPCHDADocument;
                        if (info != null)
                        {
                            info.EnableChanged();
                        }
                        else
                        {
                            // Any other Info is logged as an invalid event.
                            RuntimeLogger.LogInvalidEvent(MessageSeverity.Warning, RuntimeSource.System, ev);
                        }
                        return;
                    }
            }
        }

        /// <summary>
        /// Finds the public DataChangedHandler through reflection and subscribes it on the client,
        /// with this engine as the target. It is called when a client is created and again as the
        /// reconnect attempt in Read and InsertReplace.
        /// </summary>
        private void RegisterDataChangedHandler(OpcHdaClient2 _server)
        {
            if (_server != null)
            {
                MethodInfo dataChangedHandler = base.GetType().GetMethod("DataChangedHandler");
                _server.Subscribe(dataChangedHandler, this);
            }
        }

        public override void ProcessTasks()
        {
            base.ProcessTasks();
        }

        /// <summary>
        /// Compares the loaded documents with the current ones, matched by FullName. Removed
        /// documents are detached and their triggers unsubscribed. New ones are built, subscribed
        /// and given a client when their server key is new. Afterwards the transaction numbers are
        /// renumbered from 0, in the dictionary's enumeration order. Clients of removed documents
        /// stay in _serverObjects.
        /// </summary>
        protected override void Reloading()
        {
            RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.System, string.Format(StringTable.ReloadingEngine, "OPC HDA Client"));
            lock (this._serverDocument)
            {
                IList<IDocument> list = new OPCHDAEditor().LoadAllDocuments();
                IList<string> removedKeys = new List<string>();
                foreach (OPCHDADocument i in this._serverDocument.Values)
                {
                    if (list.FirstOrDefault<IDocument>(d => d.FullName == i.FullName) == null)
                    {
                        string item = Kernel.Helpers.Paths.ReturnCompiledGroupName(i.FullName, i.Editor.DocDirectory);
                        i.Subscribe(this, false);
                        this.SubscribeEvent(i, false);
                        removedKeys.Add(item);
                    }
                }
                foreach (IDocument document in list)
                {
                    OPCHDADocument document2 = (OPCHDADocument) document;
                    string groupName = Kernel.Helpers.Paths.ReturnCompiledGroupName(document2.FullName, document2.Editor.DocDirectory);
                    if (this._serverDocument.ContainsKey(groupName))
                    {
                        continue;
                    }
                    document2.BuildDll(true);
                    document2.Subscribe(this, true);
                    string serverKey = document2.contract.OPCHDASerialization.Server;
                    if (document2.contract.OPCHDASerialization.RemotePC.Length > 0)
                    {
                        serverKey = serverKey + ":" + document2.contract.OPCHDASerialization.RemotePC;
                    }
                    if (!this._serverObjects.ContainsKey(serverKey))
                    {
                        lock (this._serverObjects)
                        {
                            OpcHdaClient2 spas = new OpcHdaClient2(document2.GetServer(), document2.GetRemotePC());
                            this._serverObjects.Add(serverKey, spas);
                            this.RegisterDataChangedHandler(spas);
                        }
                    }
                    // Placeholder number, overwritten by the renumbering loop below.
                    this._serverTransActionID.Add(groupName, 0);
                    this._serverDocument.Add(groupName, document2);
                }
                // Removal runs after the additions, so a new document whose group name matches a
                // removed one was skipped by the ContainsKey check and is then removed here.
                foreach (string key in removedKeys)
                {
                    this._serverTransActionID.Remove(key);
                    this._serverDocument.Remove(key);
                }
                int number = 0;
                int index = 0;
                while (index < this._serverTransActionID.Keys.Count)
                {
                    string key = this._serverTransActionID.Keys.ElementAt<string>(index);
                    this._serverTransActionID[key] = number;
                    number++;
                    index++;
                }
            }
            base.Reloading();
            RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.System, string.Format(StringTable.ReloadedEngine, "OPC HDA Client"));
        }

        /// <summary>
        /// Order matters: the collection handler is registered, then the clients and maps are
        /// built, then the triggers are subscribed, and only then does the base class start.
        /// </summary>
        protected override void Starting()
        {
            RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.System, string.Format(StringTable.StartingEngine, "OPC HDA Client"));
            TagManager.RegisterCollectionChanged(this.ListenerRule, new NotifyCollectionChangedEventHandler(this.OnTagCollectionChanged));
            this.CreateServersFromDoc();
            this.SubscribeAllEvents(true);
            base.Starting();
            RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.System, string.Format(StringTable.StartedEngine, "OPC HDA Client"));
        }

        /// <summary>
        /// Every client is disconnected and released before the triggers are unsubscribed and the
        /// documents are detached, cleared and closed.
        /// </summary>
        protected override void Stopping()
        {
            RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.System, string.Format(StringTable.StoppingEngine, "OPC HDA Client"));
            TagManager.UnregisterCollectionChanged(this.ListenerRule, new NotifyCollectionChangedEventHandler(this.OnTagCollectionChanged));
            lock (this._serverObjects)
            {
                foreach (OpcHdaClient2 spas in this._serverObjects.Values)
                {
                    spas.Disconnect2();
                    spas.Release();
                }
                this._serverObjects.Clear();
            }
            this._serverObjects = null;
            lock (this._serverDocument)
            {
                this.SubscribeAllEvents(false);
                foreach (OPCHDADocument document in this._serverDocument.Values)
                {
                    document.Subscribe(this, false);
                    document.ClearExpression();
                    document.Close();
                }
                this._serverDocument.Clear();
            }
            base.Stopping();
            RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.System, string.Format(StringTable.StoppedEngine, "OPC HDA Client"));
        }

        /// <summary>
        /// Uses forward slashes on Linux and backslashes elsewhere.
        /// </summary>
        protected override string WatchedDirectory =>
            RuntimeInformation.IsOSPlatform(OSPlatform.Linux) ? @"Driver\OPC HDA Client".Replace("\\", "/") : @"Driver\OPC HDA Client";

        public override string EngineName =>
            "OPC HDA Client";

        public override bool ListensTagManagerChanges =>
            true;

        /// <summary>
        /// Created on first use from the engine name and the OpcHDA server type, then reused.
        /// </summary>
        public override IListenerRule ListenerRule
        {
            get
            {
                if (this._listenerRule == null)
                {
                    this._listenerRule = new CommListenerRule(this.EngineName, ServerType.OpcHDA.ToString());
                }
                return this._listenerRule;
            }
        }

        /// <summary>
        /// Tag changes do not trigger a reload of this engine.
        /// </summary>
        protected override bool EnableReloadOnTagChange =>
            false;
    }
}
