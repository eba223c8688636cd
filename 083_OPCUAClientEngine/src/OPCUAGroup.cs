/*
 * Connects a set of items to one server-side OPC group. Add registers each item with the server,
 * records its server handle and maps its client handle to the item's tag. Data change
 * notifications enter through DataChanged and ReadItems, which copy values and quality into tags.
 * Tag edits go out through TagChanged, and a snapshot of all items goes out through WriteItems. A
 * compiled enable logic decides whether incoming data is applied; while it evaluates false the
 * latest notification is kept, and EnableChanged replays it once the group is enabled again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Linq;
using System.IO;
using System.Threading;
using Editors;
using Kernel;
using Kernel.Logic;
using Kernel.Tag;
using Kernel.Helpers;
using Kernel.Engine;
using Kernel.Messages;
using ConfigSuite;
using ConfigSuite.Internationalization;
using OPCDA.NET;
using OPC;

namespace OPCUAClientEngine
{
    using OPCUAClientEditor;
    
    /// <summary>
    /// A group holds a set of items, and control the exchanges with opc server
    /// </summary>
    public class OPCUAGroup : System.IDisposable
    {
        /// <summary>
        /// Server group whose DataChanged event this object listens to; it is replaced through the
        /// Group property so the handler moves with it.
        /// </summary>
        private OpcGroup     mGroup;
        /// <summary>
        /// Server used for status checks before writes and for turning error codes into text.
        /// </summary>
        private OpcServer    mServer;
        private OPCUADocument mDoc;
        /// <summary>
        /// Set by the constructor to the compiled group name.
        /// </summary>
        public string Name;
        /// <summary>
        /// Shared by all instances; each constructor uses it once to build the enable-logic
        /// compiler.
        /// </summary>
        private static LogicalFactory lFactory = new LogicalFactory();
        /// <summary>
        /// Name pattern for the semaphore created in TagChanged, filled with the document path.
        /// </summary>
        private static string formatStr = "OPCUAGroupTagChanged_{0}";
        //list of opc items in our group
        private IList<OPCUAItem>  mItems;
        /// <summary>
        /// Maps a client handle to its tag; ReadItems also uses a key's position among the Keys to
        /// locate the item in mItems.
        /// </summary>
        public Dictionary<int, ITag> ItemToTag;
        /// <summary>
        /// Server handles in the order Add received them; WriteItems and TagChanged read it by an
        /// item's position in mItems, so the entries line up with items only when both lists grow
        /// in the same order.
        /// </summary>
        private List<int> HandlesToServer = new List<int>();

        /// <summary>
        /// Last item states received while the group was disabled.
        /// </summary>
        private OPCDA.NET.OPCItemState[] lastState;
        /// <summary>
        /// Count of writes in flight. It is changed with Interlocked and read with Volatile.Read,
        /// so TagChanged and the completion callback see each other's updates; TagChanged waits
        /// while it is 10 or more.
        /// </summary>
        private int pendingWrites;
        /// <summary>
        /// create a new group for the specified document and loads or compiles its enable logic.
        /// </summary>
        public OPCUAGroup(OPCUADocument doc)
        {
            ILogicalCompiler l;
            string prefix;

            mDoc = doc;
            mItems = new List<OPCUAItem>();
            HandlesToServer = new List<int>();

            // The compiler gets the document's enable logic as its only unit.
            l = lFactory.CreateCompiler(true);
            l.Units.Add(doc.EnableLogic);

            // The group name comes from the document's full name and the editor directory, and
            // serves both as Name and as the compiler's output name.
            prefix = Kernel.Helpers.Paths.ReturnCompiledGroupName(doc.FullName, mDoc.Editor.DocDirectory);
            Name = prefix;
            l.Name = prefix;
            l.Path = doc.Folder;
            // When a compiled library for this document already exists in its folder, it is loaded
            // directly. Otherwise the logic is compiled first and loaded only if the compile
            // succeeds, so a failed compile leaves nothing loaded.
            if (System.IO.File.Exists(Path.Combine(doc.Folder, $"ValroVo.CustomLogic.{doc.Name}" + ".dll")))
            {
                l.Load();
            }
            else if (l.Compile(false))
            {
                l.Load();
            }

            ItemToTag = new Dictionary<int, ITag>();
        }

        /// <summary>
        /// forwarding accessor, to document 
        /// </summary>
        public OPCUAClientEditor.OPCUADocument Doc
        {
            get { return mDoc; }
        }


        /// <summary>
        /// Link to the group interfaces
        /// </summary>
        /// <value></value>
        public OpcGroup Group
        {
            get { return mGroup; }
            set
            {
                // Assigning the same group again returns here, so the handler is never attached
                // twice.
                if(mGroup == value)
                    return;

                // The handler is detached from the old group before the new one is stored, and the
                // old group then raises no more notifications into this object.
                if(mGroup != null)
                    mGroup.DataChanged -= DataChanged;

                mGroup = value;
                if(mGroup != null)
                    mGroup.DataChanged += DataChanged;

                // The data callback is advised on each new group so that change notifications
                // reach DataChanged.
                if(mGroup != null)
                    mGroup.AdviseIOPCDataCallback();
            }
        }

        /// <summary>
        /// Returns the status of the group 
        /// </summary>
        public bool IsEnabled
        {
            // Not cached: every read runs the enable logic again with a null argument.
            get{return mDoc.EnableLogic.Execute<bool>(null);}
        }
        /// <summary>
        /// Link to the parent server as OpcServer object
        /// </summary>
        /// <value></value>
        public OpcServer Server
        {
            get
            {
                return mServer;
            }
            set
            {
                if(mServer == value)
                    return;

                mServer = value;            
            }
        }
        
        /// <summary>
        /// list of items
        /// </summary>
        /// <value></value>
        public IList<OPCUAItem> Items
        {
            get { return mItems; }
            set
            {
                if(mItems != value)
                    mItems = value;
            }
        }
        
        /// <summary>
        /// Add an item 
        /// </summary>
        /// <param name="updateItems"></param>
        public void Add(OPCUAItem item, bool updateItems)
        {
            int nRetVal;
            OPCDA.NET.OPCItemResult[] itemresults;
            OPCDA.NET.OPCItemDef[] itemdef;
            
            try
            {
                // The client handle is the item's index in mItems: the count for a new item, its
                // position for an item re-added with updateItems false.
                itemdef = new OPCDA.NET.OPCItemDef[1]
                {new OPCDA.NET.OPCItemDef(item.ItemName, true, updateItems ? mItems.Count : mItems.IndexOf(item), System.Runtime.InteropServices.VarEnum.VT_EMPTY)};

                // Without a server group the item is only recorded locally, and no server handle
                // is added.
                if(mGroup != null)
                {
                    nRetVal = mGroup.AddItems(itemdef, out itemresults);

                    // A failed result returns before the item reaches mItems or ItemToTag, so the
                    // item is left out of the group.
                    if(OPC.HRESULTS.Failed(nRetVal))
                        return;

                    // A result of 1 (S_FALSE) counts as a success, so the item is still recorded,
                    // but its tag quality is set to 0 and a warning is logged.
                    if(nRetVal == 1)
                    {
                        item.Tag.Quality.ValueInt = 0;
                        RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning,
                                            RuntimeSource.OPCConnection,
                                            string.Format(StringTable.OPC_Erro_AdicionarItem,
                                            item.ItemName, 
                                            mGroup.Name));
                    }

                    // Appended in call order; only the first result is used because exactly one
                    // item definition was sent.
                    HandlesToServer.Add(itemresults[0].HandleServer);
                }

                if(updateItems)
                    mItems.Add(item);

                // An existing mapping for the same client handle is replaced, so re-adding an item
                // updates its tag instead of throwing on a duplicate key.
                if(ItemToTag.ContainsKey(itemdef[0].HandleClient))
                    ItemToTag.Remove(itemdef[0].HandleClient);

                ItemToTag.Add(itemdef[0].HandleClient, item.Tag);
            }
            catch (Exception ex)
            {
                // Any exception is logged and swallowed, and the caller gets no sign of failure.
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error,
                                    RuntimeSource.OPCConnection,
                                    "Add Item Exception -- ",
                                    ex);
            }
        }

        /// <summary>
        /// Removes the given item from the group's item list.
        /// </summary>
        /// <param name="item"></param>
        public void Remove(OPCUAItem item)
        {
            // Only the item list changes; the ItemToTag and HandlesToServer entries are left as
            // they are.
            mItems.Remove(item);
        }

        public OPCUAItem GetItem(string itemName)
        {
            // Returns the first item with a matching name, or null when none matches.
            return mItems.FirstOrDefault(i => i.ItemName == itemName);
        }

        public void ClearItemsInfo()
        {
            // Clears the handle maps but keeps mItems; Add with updateItems false can then rebuild
            // the maps using each item's existing position as its client handle.
            ItemToTag.Clear();
            HandlesToServer.Clear();
        }

        /// <summary>
        /// Handles data change notifications of the server group.
        /// </summary>
        private void DataChanged(object i, DataChangeEventArgs o)
        {
            // During removal nothing is read into tags; the state is still kept if the group is
            // disabled.
            if (mDoc.Action == Actions.Remove)
            {
                if (IsEnabled == false)
                    lastState = o.sts;
                return;
            }

            // While disabled, only the latest notification is kept, replacing any earlier one, and
            // EnableChanged replays it on enable.
            if (IsEnabled == false)
            {
                lastState = o.sts;
                return;
            }

            ReadItems(o.sts);
        }

        private void ReadItems(OPCDA.NET.OPCItemState[] sts)
        {
            int i;
            ITag Tag;
            int idx;
            OPCUAItem item;

            for (i=0; i<sts.Length; i++)
            {
                var state = sts[i];

                Tag = null;
                // Notifications whose handle has no mapping, or maps to a null tag, are skipped.
                if (!ItemToTag.ContainsKey(state.HandleClient))
                    continue;
                else
                    Tag = ItemToTag[state.HandleClient];

                if (Tag == null)
                {
                    continue;
                }

                // A per-item error marks the tag Bad and logs at Info level; the tag's value is
                // left unchanged.
                if (OPC.HRESULTS.Succeeded(state.Error) == false)
                {
                    Tag.Quality.Value = (int)EnumQuality.Bad;
                    RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info,
                                        RuntimeSource.OPCItem,
                                        string.Format(StringTable.OPCGroup_ItemReadError,
                                        Tag.AtomicName,
                                        state.Error));
                    continue;
                }

                // The item index is the handle's position in the dictionary's key enumeration, not
                // the handle value itself; positions at or past the end of mItems are skipped.
                idx = ItemToTag.Keys.ToList().IndexOf(state.HandleClient);
                if (mItems.Count <= idx)
                {
                    continue;
                }

                item = mItems[idx];

                // FromItemChanged is true only around the value and quality assignments, which
                // marks these tag updates as coming from a server notification.
                item.FromItemChanged = true;
                Tag.Value.ValueComm = state.DataValue;
                // Quality is copied from the server on every good read, so a quality set to 0
                // by an earlier error is restored once good data arrives.
                Tag.Quality.Value = state.Quality;

                item.FromItemChanged = false;

                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info,
                                    RuntimeSource.OPCItem,
                                    string.Format(StringTable.OPCGroup_ItemRead,
                                    Tag.AtomicName,
                                    item.ItemName,
                                    Tag.Value.Value,
                                    Tag.Timestamp.Value,
                                    Tag.Quality.Value));
            }
        }

        /// <summary>
        /// Sends every item's current tag value in one write. Nothing is sent while the document is
        /// loading, when there are no items, when the server or group is missing, or when the
        /// server is not running.
        /// </summary>
        public void WriteItems()
        {
            int nRetVal;
            int[] clientHandle;
            OPCDA.SERVERSTATUS serverStatus;
            IList<OPCUAItem> items;
            string errorDescription;

            if (mDoc.Action == Actions.Load)
                return;

            if (mItems.Count == 0)
                return;

            try
            {
                if (mServer == null)
                    return;

                if (mGroup == null)
                    return;

                // Both arrays are sized by mItems.Count, and each item's slot is its IndexOf
                // position; if HandlesToServer has fewer entries than items, the indexing throws
                // and the catch below logs it.
                clientHandle = new int[mItems.Count];
                var value = new object[mItems.Count];
                items = mItems;

                // The item list is locked only while handles and values are copied, not during the
                // write itself.
                lock (items)
                {
                    foreach (OPCUAItem i in items)
                    {
                        clientHandle[items.IndexOf(i)] = HandlesToServer[items.IndexOf(i)];
                        value[items.IndexOf(i)] = i.Tag.Value.Value;
                    }
                }

                // Status is checked after the snapshot; if the server is not running, the method
                // returns with nothing written.
                Server.GetStatus(out serverStatus);
                if (serverStatus.eServerState != OPCDA.OpcServerState.Running)
                    return;

                // The callback is advised and CallBackFunc is attached before the write so that
                // its completion is handled; CallBackFunc detaches itself when it runs.
                mGroup.AdviseIOPCDataCallback();
                mGroup.WriteCompleted += new WriteCompleteEventHandler(this.CallBackFunc);

                nRetVal = mGroup.Write(clientHandle, value, 1, out _, out _);

                // A failed call is logged with the server's description of the code; exceptions
                // are logged with their message in the catch below.
                if (OPC.HRESULTS.Failed(nRetVal))
                {
                    errorDescription = mServer.GetErrorString(nRetVal, 0);
                    RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error,
                                        RuntimeSource.OPCConnection,
                                        string.Format(StringTable.OPCGroup_InitialWriteError,
                                        mDoc.FullName,
                                        errorDescription));
                }
            }
            catch(Exception ex)
            {
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error,
                                    RuntimeSource.OPCConnection,
                                    "Write Exception -- " +
                                    string.Format(StringTable.OPCGroup_InitialWriteError, 
                                    mDoc.FullName, 
                                    ex.Message));
            }
        }

        /// <summary>
        /// Writes one value for the item at position iItem, which indexes both mItems and
        /// HandlesToServer.
        /// </summary>
        public void TagChanged(int iItem, object value) 
        {
            int nRetVal;
            int[] errors;
            OPCDA.SERVERSTATUS serverStatus;
            string errorDescription;
            OPCUAItem item;

            int[] HandlesToSend = null;
            object[] values = null;
            bool counted = false;

            // No write happens during loading, and an out-of-range or negative iItem returns
            // without logging.
            if(mDoc.Action == Actions.Load)
                return;

            if(mItems.Count <= iItem)
                return;

            if(iItem < 0)
                return;

            item = mItems[iItem];

            try
            {
                // These early returns inside the try also skip the final ItemWritten log.
                if (mServer == null)
                    return;

                if (mGroup == null)
                    return;

                HandlesToSend = new int[1];
                HandlesToSend[0] = HandlesToServer[iItem];
                values = new object[]{value};

                Server.GetStatus(out serverStatus);

                if (serverStatus.eServerState == OPCDA.OpcServerState.Running)
                {
                    //wait until all other writes are completed
                    while(Volatile.Read(ref pendingWrites) >= 10)
                    {
                        // Polls every 100 ms, blocking the calling thread, until fewer than 10
                        // writes are counted.
                        System.Threading.Thread.Sleep(100);
                    }

                    // The callback is advised and CallBackFunc is attached before each write, as
                    // in WriteItems.
                    mGroup.AdviseIOPCDataCallback();
                    mGroup.WriteCompleted += new WriteCompleteEventHandler(this.CallBackFunc);
                    // The counter is raised before the write; the synchronous write raises no
                    // completion event, so it is lowered here once the write returns or throws.
                    Interlocked.Increment(ref pendingWrites);
                    counted = true;

                    // When SyncWrite equals "TRUE" in any letter case, the call waits on the named
                    // startup semaphore, and CallBackFunc later releases it. Any error from
                    // opening or waiting, such as the semaphore not existing, is ignored.
                    if(mDoc.SyncWrite.ToUpper() == "TRUE")
                    {
                        try
                        {
                            Semaphore.OpenExisting("WaitSuiteRuntimeStarted").WaitOne();
                        }
                        catch
                        {}

                        // Creates a named semaphore with count 0 and maximum 1; a document path
                        // a\b gives the name OPCUAGroupTagChanged_a/b.
                        new Semaphore(0,1, String.Format(formatStr, mDoc.Path.Replace("\\", "/")));
                    }

                    // Synchronous write of the single handle; only the overall result is checked,
                    // not the per-item errors.
                    nRetVal = mGroup.Write(HandlesToSend, values, out errors);

                    if(OPC.HRESULTS.Failed(nRetVal))
                    {
                        errorDescription = mServer.GetErrorString(nRetVal, 0);
                        RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error,
                                            RuntimeSource.OPCGroup,
                                            string.Format(StringTable.OPCGroup_WriteError, 
                                            item.Tag.AtomicName,
                                            item.ItemName,
                                            errorDescription));
                    }

                    Interlocked.Decrement(ref pendingWrites);

                    return;
                }

                // Reached only when the server is not running; the error is logged here and the
                // ItemWritten log below still follows.
                errorDescription = string.Format(StringTable.OPCDA_WriteError_ServerNotAvailable, Server.ServerName);
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error,
                                    RuntimeSource.OPCGroup,
                                    string.Format(StringTable.OPCGroup_WriteError,
                                    item.Tag.AtomicName,
                                    item.ItemName,
                                    errorDescription));
            }
            catch(Exception ex)
            {
                // counted ensures the counter is lowered only if it was raised.
                if (counted)
                    Interlocked.Decrement(ref pendingWrites);
                ConfigSuite.ProjectSettings.LogLevel.MessageSeverity m = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error;
                RuntimeSource r = RuntimeSource.OPCGroup;
                String s = "Write Exception -- ";
                String st = StringTable.OPCDAGroup_Exception;
                String st2 = item.Tag.AtomicName;
                String st3 = item.ItemName;
                String st4;
                // The group name in the message is empty when there is no group.
                if (mGroup != null)
                {
                    st4 = mGroup.Name;
                }
                else
                {
                    st4 = "";
                }
                String format = String.Format(st, st2, st3, st4);
                RuntimeLogger.Log(m, r, s + format, ex);
            }

            // Reached only when the server was not running or an exception was caught; a completed
            // write returns earlier.
            RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info,
                                RuntimeSource.OPCGroup,
                                string.Format(StringTable.OPCGroup_ItemWritten, //"Conversation: {0} Item: {1} Value: {2} TimeStamp: {3} Quality: {4}",
                                item.Tag.AtomicName,
                                item.ItemName,
                                item.Tag.Value.ValueString,
                                item.Tag.Timestamp.ValueString,
                                item.Tag.Quality.ValueString));
        }

        /// <summary>
        /// Handles a write completion. It releases the startup semaphore when SyncWrite is on,
        /// detaches itself, logs each result, and lowers the pending-write counter once for the
        /// whole batch.
        /// </summary>
        private void CallBackFunc(object i, OPCDA.NET.WriteCompleteEventArgs o)
        {
            int index;
            int HandleClient;
            OPCUAItem item;

            if(mDoc.SyncWrite.ToUpper() == "TRUE")
            {
                try
                {
                    Semaphore.OpenExisting("WaitSuiteRuntimeStarted").Release();
                }
                catch 
                {}
            }

            // Removing a new delegate for the same method and target detaches the handler added
            // before the write.
            mGroup.WriteCompleted -= new WriteCompleteEventHandler(this.CallBackFunc);

            for (index = 0; index < System.Linq.Enumerable.Count(o.res); index++)
            {
                HandleClient = o.res[index].HandleClient;
                // The client handle is used as an index into mItems; an out-of-range handle stops
                // processing of the remaining results.
                if (mItems.Count <= HandleClient)
                    break;

                // A negative handle also stops the loop.
                if (HandleClient < 0)
                    break;

                try
                {
                    int error;
                    string errorDescription;

                    // The client handle doubles as the index into mItems, matching how Add assigns
                    // handles.
                    item = this.mItems[HandleClient];

                    RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info,
                                        RuntimeSource.OPCGroup,
                                        string.Format(StringTable.OPCGroup_ItemWritten, //"Conversation: {0} Item: {1} Value: {2} TimeStamp: {3} Quality: {4}",
                                        item.Tag.AtomicName,
                                        item.ItemName,
                                        item.Tag.Value.ValueString,
                                        item.Tag.Timestamp.ValueString,
                                        item.Tag.Quality.ValueString));

                    error = o.res[index].Error;

                    // A nonzero per-item error is logged with the server's description of the
                    // code.
                    if(error != 0)
                    {
                        errorDescription = mServer.GetErrorString(error, 0);
                        RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error,
                                            RuntimeSource.OPCGroup,
                            string.Format(StringTable.OPCGroup_WriteError, //"Conversation: {0} Item: {1}, e:{2}",
                                            item.Tag.AtomicName,
                                            item.ItemName,
                                            errorDescription));
                    }
                }
                catch(ArgumentOutOfRangeException)
                {}
            }

            // Lowered once per completion event, whatever the number of results.
            Interlocked.Decrement(ref pendingWrites);
        }
        
        /// <summary>
        /// Reacts to a possible change of the enable logic. It activates or deactivates the server
        /// group, and on enable it replays the state kept while the group was disabled.
        /// </summary>
        public void EnableChanged()
        {
            var bEnable = IsEnabled;

            // Enabling during removal is ignored; disabling still goes ahead.
            if(bEnable && mDoc.Action == Actions.Remove)
                return;

            if(mServer == null)
                return;

            Subscribe(mServer.ServerName, bEnable);
            
            // lastState is cleared only after a replay, so a disable keeps it for the next enable.
            if(bEnable == false)
                return;
            else if(lastState == null)
                return;
            else
                ReadItems(lastState);
            
            lastState = null;
        }

        public void Subscribe(Kernel.Engine.IEngine eng, string server, bool activate)
        {
            // Subscribes the enable logic to the engine with this group as the target, when logic
            // exists, then applies the activation to the server group.
            if(mDoc.EnableLogic != null)
                mDoc.EnableLogic.Subscribe(eng, this, 2, activate);

            Subscribe(server, activate);
        }

        /// <summary>
        /// Activates or deactivates the group on the server.
        /// </summary>
        public void Subscribe(string server, bool activate)
        {
            OPCDA.SERVERSTATUS serverStatus;

            // Deactivation happens only while the server is running; otherwise the method returns
            // silently.
            if (!activate)
            {
                Server.GetStatus(out serverStatus);

                if (serverStatus.eServerState != OPCDA.OpcServerState.Running)
                    return;

                try
                {   
                    if (mGroup != null)
                        mGroup.Active = false;

                    // Each item is also unsubscribed when the group is deactivated.
                    foreach (OPCUAItem item in mItems)
                        item.Subscribe(null, this, false);
                }
                catch (Exception)
                {
                    // Failures are logged as the server being unavailable and are not rethrown.
                    RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning,
                                        RuntimeSource.OpcConversation,
                                        string.Format(StringTable.Server_Unavailable,
                                        server));
                }
                return;
            }

            try
            {
                // When activating, a server that is not running is logged as unavailable and the
                // group stays as it is.
                Server.GetStatus(out serverStatus);

                if (serverStatus.eServerState != OPCDA.OpcServerState.Running)
                {
                    RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning,
                                        RuntimeSource.OpcConversation,
                                        string.Format(StringTable.Server_Unavailable,
                                        server));
                    return;
                }

                // Only the group is activated here; items are not subscribed again in this path.
                if (mGroup != null)
                    mGroup.Active = true;
            }
            catch (Exception)
            {
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning,
                                    RuntimeSource.OpcConversation,
                                    string.Format(StringTable.Server_Unavailable,
                                    server));
            }
        }

        /// <summary>release all memory</summary>
        public void Dispose()
        {
            // The document is disposed here as well, so the group owns it.
            if(mDoc != null)
            {
                mDoc.Dispose();
                mDoc = null;
            }

            if(mItems != null)
            {
                foreach(OPCUAItem i in mItems)
                    i.Dispose();

                mItems.Clear();
                mItems = null;
            }

            // The group handler is detached only when a server was set.
            if(mServer == null)
                return;

            mServer = null;

            if(mGroup != null)
            {
                // Detaching DataChanged stops notifications from reaching this disposed object.
                mGroup.DataChanged -= DataChanged;
                mGroup = null;
            }
        }
    }
}
