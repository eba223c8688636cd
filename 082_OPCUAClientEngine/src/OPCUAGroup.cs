/*
 * Binds a list of OPC items to runtime tags through one OPC DA group: it reads server data changes
 * into tags and writes tag values back to the server. The constructor compiles or loads the
 * document's enable logic. Add then registers each item with a client handle equal to its position
 * in items, and records the server handle and the tag under that position. Data changes arrive
 * through OPC_DataChanged and flow into ReadOPCCallBack. WriteItems sends all values
 * asynchronously and TagChanged writes one value synchronously, and both hook OPC_WriteCompleted;
 * EnableChanged and Subscribe turn the group on or off from the enable logic and the document's
 * read/write action.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Kernel;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Internationalization;
using OPCDA.NET;
using OPCDA;
using OPC;
using OPCUAClientEditor;
using Kernel.Logic;
using Kernel.Tag;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace OPCUAClientEngine
{
    public class OPCUAGroup : IDisposable
    {
        /// <summary>
        /// Format for the named semaphore that TagChanged creates when synchronous writing is on;
        /// the placeholder takes the document path with backslashes turned into forward slashes.
        /// </summary>
        private static string tagChangedSemaphoreFormat = "OPCUAGroupTagChanged_{0}";

        private OpcGroup opgroup;
        private OpcServer opserver;
        private OPCUAClientEditor.OPCUADocument doc;

        public string Name;

        /// <summary>
        /// Static, so one factory is shared by every group instance; each constructor call asks it
        /// for a new compiler.
        /// </summary>
        private static LogicalFactory factory = new LogicalFactory();
        private IList<OPCUAItem> items;

        /// <summary>
        /// Maps each client handle to its tag; Add replaces any existing entry for the same handle,
        /// so a handle appears at most once.
        /// </summary>
        public Dictionary<int, ITag> ItemToTag;

        /// <summary>
        /// Server handles in the order Add received them; WriteItems and TagChanged read it by item
        /// position, so entry i must belong to items[i].
        /// </summary>
        private List<int> ClientHandleToServerHandle;
        /// <summary>
        /// Latest data-change batch received while the group was disabled; EnableChanged replays it
        /// and then clears it.
        /// </summary>
        private OPCItemState[] tempStates;
        /// <summary>
        /// Count of writes in flight, changed only through Interlocked and read through Volatile,
        /// because completions arrive on OPC callbacks.
        /// </summary>
        private int syncWrite;

        /// <summary>
        /// The enable logic is the compiler's only unit. If a DLL built from the document name is
        /// already in the document folder, it is loaded without recompiling. Otherwise the logic is
        /// compiled, and loaded only if compilation succeeds, so a failed compile leaves it
        /// unloaded without throwing here.
        /// </summary>
        public OPCUAGroup(OPCUADocument doc)
        {
            this.items = new List<OPCUAItem>();
            this.ClientHandleToServerHandle = new List<int>();

            ILogicalCompiler compiler = factory.CreateCompiler(true);

            compiler.Units.Add(doc.EnableLogic);

            string newName = Paths.ReturnCompiledGroupName(doc.FullName, doc.Editor.DocDirectory);
            this.Name = newName;

            compiler.Name = newName;
            compiler.Path = doc.Folder;

            if (File.Exists(Path.Combine(doc.Folder, "ValroVo.CustomLogic." + doc.Name + ".dll")))
            {
                compiler.Load();
            }
            else if (compiler.Compile(false))
            {
                compiler.Load();
            }

            this.doc = doc;
            this.ItemToTag = new Dictionary<int, ITag>();
        }

        public OPCUAClientEditor.OPCUADocument Doc
        {
            get { return doc; }
        }

        public OPCDA.NET.OpcGroup Group
        {
            get { return opgroup; }
            // Moving the DataChanged handler from the old group to the new one keeps a single
            // subscription, and the equality check stops a repeated assignment from adding the
            // handler twice. The data callback is advised every time a new group is assigned.
            set
            {
                if (opgroup == value)
                    return;

                if (opgroup != null)
                {
                    opgroup.DataChanged -= new DataChangeEventHandler(OPC_DataChanged);
                }

                opgroup = value;

                if (opgroup != null)
                {
                    opgroup.DataChanged += new DataChangeEventHandler(OPC_DataChanged);
                    opgroup.AdviseIOPCDataCallback();
                }
            }
        }

        public bool IsEnabled
        {
            get
            {
                // The enable logic is evaluated again on each read, with a null argument, so the
                // result can change between two reads in one method; OPC_DataChanged, for example,
                // reads it twice.
                return this.Doc.EnableLogic.Execute<bool>(null);
            }
        }

        public OpcServer Server
        {
            get { return opserver; }
            set
            {
                if (opserver == value)
                    return;

                opserver = value;
            }
        }

        public IList<OPCUAItem> Items
        {
            get { return items; }
            set
            {
                if (items != value)
                {
                    items = value;
                }
            }
        }

        /// <summary>
        /// Adds the item to the server group first; a failed HRESULT returns before the item is
        /// stored, so it ends up in neither items nor ItemToTag. Exceptions are logged and
        /// swallowed, leaving in place whatever steps had already completed.
        /// </summary>
        public void Add(OPCUAItem item, bool updateItems)
        {
            try
            {
                OPCDA.NET.OPCItemDef[] definitions = new OPCDA.NET.OPCItemDef[1];
                // The client handle is the item's index in items: with updateItems true it is the
                // current item count, so the first item gets 0, the second 1 and so on; with
                // updateItems false it is the item's existing position. TagChanged and
                // OPC_WriteCompleted rely on that handle doubling as a list index.
                definitions[0] = new OPCDA.NET.OPCItemDef(item.ItemName, true, updateItems ? this.items.Count : this.items.IndexOf(item), System.Runtime.InteropServices.VarEnum.VT_EMPTY);

                int error = 0;

                if (opgroup != null)
                {
                    OPCItemResult[] result;

                    error = opgroup.AddItems(definitions, out result);

                    if (OPC.HRESULTS.Failed(error))
                        return;

                    // A result of 1 is a success code that still flags the item: the tag's quality
                    // is set to 0 and a warning is logged, but the item is still registered.
                    if (error == 1)
                    {
                        item.Tag.Quality.ValueInt = 0;
                        RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.System,
                            string.Format(StringTable.OPC_Erro_AdicionarItem, item.ItemName, this.opgroup.Name));
                    }

                    ClientHandleToServerHandle.Add(result[0].HandleServer);
                }

                // With updateItems false the item is taken to be in items already, so only its
                // handle mappings are rebuilt.
                if (updateItems)
                    this.items.Add(item);

                if (ItemToTag.ContainsKey(definitions[0].HandleClient))
                    ItemToTag.Remove(definitions[0].HandleClient);

                ItemToTag.Add(definitions[0].HandleClient, item.Tag);
            }
            catch (Exception ex)
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, "Add Item Exception -- ", ex);
            }
        }

        /// <summary>
        /// Only items changes here; the two handle maps keep their entries.
        /// </summary>
        public void Remove(OPCUAItem item)
        {
            this.items.Remove(item);
        }

        /// <summary>
        /// Returns the first item whose name matches exactly, or null when none does.
        /// </summary>
        public OPCUAItem GetItem(string itemName)
        {
            return this.items.FirstOrDefault(i => i.ItemName == itemName);
        }

        /// <summary>
        /// Empties both handle maps but keeps items, so Add with updateItems false can register
        /// them again at their current positions.
        /// </summary>
        public void ClearItemsInfo()
        {
            ItemToTag.Clear();
            ClientHandleToServerHandle.Clear();
        }

        void OPC_DataChanged(object sender, DataChangeEventArgs e)
        {
            // While the group is disabled, only the latest batch of changes is kept and earlier
            // unseen batches are dropped; EnableChanged replays it once the group turns on. In
            // Write mode with the group enabled, changes are ignored and not kept.
            if (doc.Action != Actions.Write && IsEnabled)
                ReadOPCCallBack(e.sts);
            else if (!IsEnabled)
                tempStates = e.sts;
        }

        /// <summary>
        /// Each state is matched to its tag by client handle, and states with unknown handles are
        /// skipped. A failed state marks the tag Bad and moves on without touching the tag's value.
        /// </summary>
        void ReadOPCCallBack(OPCItemState[] sts)
        {
            OPCItemState[] states = sts;

            foreach (OPCItemState state in states)
            {
                ITag tag = null;

                if (ItemToTag.ContainsKey(state.HandleClient))
                    tag = ItemToTag[state.HandleClient];

                if (tag == null)
                    continue;

                if (!OPC.HRESULTS.Succeeded(state.Error))
                {
                    tag.Quality.Value = (int)EnumQuality.Bad;

                    RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.OPCRead, string.Format(StringTable.OPCGroup_ItemReadError, tag.AtomicName, state.Error));
                    continue;
                }

                // The item is found by the handle's position among ItemToTag's keys, not by the
                // handle itself; with handles 0, 1 and 2 added in that order, handle 2 sits at
                // position 2 and selects items[2].
                int index = ItemToTag.Keys.ToList().IndexOf(state.HandleClient);

                if (items.Count <= index)
                    continue;

                OPCUAItem item = items[index];

                // FromItemChanged is true only while the value and quality are assigned, which
                // marks these tag updates as coming from the server.
                item.FromItemChanged = true;

                tag.Value.ValueComm = state.DataValue;

                tag.Quality.Value = state.Quality;

                item.FromItemChanged = false;

                RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.OPCRead,
                            string.Format(StringTable.OPCGroup_ItemRead, tag.AtomicName, item.ItemName, tag.Value.Value, tag.Timestamp.Value, tag.Quality.Value));
            }
        }

        /// <summary>
        /// Writes every item's current tag value in one asynchronous call. It returns early in Read
        /// mode, with no items, without a server or group, or when the server is not running;
        /// failures are logged, not thrown.
        /// </summary>
        public void WriteItems()
        {
            if (doc.Action == Actions.Read)
                return;

            if (this.items.Count == 0)
                return;

            try
            {
                if (opserver == null)
                    return;

                if (opgroup == null)
                    return;

                int[] serverhandles = new int[this.items.Count];
                object[] values = new object[this.items.Count];

                // The arrays are filled under a lock on items, with slot i taking items[i]'s
                // server handle and value.
                lock (this.items)
                {
                    foreach (OPCUAItem item in this.items)
                    {
                        serverhandles[this.items.IndexOf(item)] = ClientHandleToServerHandle[this.items.IndexOf(item)];
                        values[this.items.IndexOf(item)] = item.Tag.Value.Value;
                    }
                }

                SERVERSTATUS state;

                this.Server.GetStatus(out state);

                if (state.eServerState != OpcServerState.RUNNING)
                    return;

                // The completion handler is attached before the write so OPC_WriteCompleted can
                // log each item's result.
                opgroup.AdviseIOPCDataCallback();
                opgroup.WriteCompleted += new WriteCompleteEventHandler(OPC_WriteCompleted);

                int cancelId;
                int[] errors;

                // Transaction id 1 is passed with the write; the returned cancel id and per-item
                // errors are not looked at here, and only the overall HRESULT is checked.
                int errorNumber = opgroup.Write(serverhandles, values, 1, out cancelId, out errors);

                if (OPC.HRESULTS.Failed(errorNumber))
                    RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System,
                        string.Format(StringTable.OPCGroup_InitialWriteError, doc.FullName, opserver.GetErrorString(errorNumber, 0)));
            }
            catch (Exception ex)
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System,
                    "Write Exception -- " + string.Format(StringTable.OPCGroup_InitialWriteError, doc.FullName, ex.Message));
            }
        }

        /// <summary>
        /// Writes one value synchronously to the item at position iItem. Read mode, an out-of-range
        /// position and a missing server or group all return without writing; when the server is
        /// not running, an error is logged instead.
        /// </summary>
        public void TagChanged(int iItem, object value)
        {
            OPCUAItem item;

            if (doc.Action == Actions.Read)
                return;

            if (this.items.Count <= iItem)
                return;

            if (iItem < 0)
                return;

            item = items[iItem];

            int[] itemHandlesServer;
            object[] values;
            SERVERSTATUS state;
            bool counted = false;

            try
            {
                string errorString;

                if (opserver == null)
                    return;

                if (opgroup == null)
                    return;

                itemHandlesServer = new int[1];
                itemHandlesServer[0] = ClientHandleToServerHandle[iItem];

                values = new object[] { value };

                this.Server.GetStatus(out state);

                if (state.eServerState == OpcServerState.RUNNING)
                {
                    // syncWrite counts writes still awaiting completion; callers are held here in
                    // 100 ms sleeps while 10 or more are pending, and the count is lowered once
                    // the write below returns.
                    while (System.Threading.Volatile.Read(ref syncWrite) >= 10)
                    {
                        System.Threading.Thread.Sleep(100);
                    }

                    opgroup.AdviseIOPCDataCallback();
                    opgroup.WriteCompleted += new WriteCompleteEventHandler(OPC_WriteCompleted);
                    System.Threading.Interlocked.Increment(ref syncWrite);
                    counted = true;

                    // SyncWrite is compared to "TRUE" without regard to case. When it is on, the
                    // caller waits on the named WaitSuiteRuntimeStarted semaphore, which
                    // OPC_WriteCompleted releases. Any failure to open or wait on it, such as the
                    // semaphore not existing, is ignored and the write goes ahead.
                    if (Doc.SyncWrite.ToUpper() == "TRUE")
                    {
                        try
                        {
                            System.Threading.Semaphore gTurnstile = System.Threading.Semaphore.OpenExisting("WaitSuiteRuntimeStarted".ToString());
                            gTurnstile.WaitOne();
                        }
                        catch
                        {
                        }

                        // A named semaphore is then created with initial count 0 and maximum 1; a
                        // path of a\b, for example, gives the name OPCUAGroupTagChanged_a/b.
                        new System.Threading.Semaphore(0, 1, string.Format(tagChangedSemaphoreFormat, doc.Path.Replace("\\", "/")));
                    }

                    int[] error;

                    // Atualizar o OPC
                    int errorNumber = opgroup.Write(itemHandlesServer, values, out error);

                    if (OPC.HRESULTS.Failed(errorNumber))
                    {
                        errorString = opserver.GetErrorString(errorNumber, 0);
                        RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.OPCWrite,
                                    string.Format(StringTable.OPCGroup_WriteError, item.Tag.AtomicName, item.ItemName, errorString));
                    }

                    // The synchronous write raises no completion event, so the counter is
                    // lowered here whatever the result, and in the catch when the write throws.
                    System.Threading.Interlocked.Decrement(ref syncWrite);

                    return;
                }

                errorString = string.Format(StringTable.OPCDA_WriteError_ServerNotAvailable, Server.ServerName);
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.OPCWrite,
                            string.Format(StringTable.OPCGroup_WriteError, item.Tag.AtomicName, item.ItemName, errorString));
            }
            catch (Exception ex)
            {
                if (counted)
                    System.Threading.Interlocked.Decrement(ref syncWrite);
                RuntimeLogger.Log(MessageSeverity.Error,
                    RuntimeSource.OPCWrite, "Write Exception -- " +
                    string.Format(StringTable.OPCDAGroup_Exception,
                    item.Tag.AtomicName,
                    item.ItemName,
                    opgroup == null ? "" : opgroup.Name), ex);
            }

            // Reached only when the server was not running or the write threw, since the
            // successful branch returns earlier.
            RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.OPCWrite,
                string.Format(StringTable.OPCGroup_ItemWritten, item.Tag.AtomicName, item.ItemName, item.Tag.Value.ValueString, item.Tag.Timestamp.ValueString, item.Tag.Quality.ValueString));
        }

        /// <summary>
        /// When SyncWrite is on, releasing WaitSuiteRuntimeStarted pairs with the wait in
        /// TagChanged; a missing semaphore, or a release past its maximum, is ignored by the empty
        /// catch.
        /// </summary>
        void OPC_WriteCompleted(object sender, WriteCompleteEventArgs e)
        {
            if (Doc.SyncWrite.ToUpper() == "TRUE")
            {
                try
                {
                    System.Threading.Semaphore.OpenExisting("WaitSuiteRuntimeStarted".ToString()).Release();
                }
                catch
                {
                }
            }

            // The handler removes one attached instance of itself each time it runs.
            opgroup.WriteCompleted -= new WriteCompleteEventHandler(OPC_WriteCompleted);

            // The client handle is used directly as an index into items. An out-of-range handle
            // stops the loop, skipping later results but not the syncWrite decrement below.
            for (int index = 0; index < e.res.Count(); index++)
            {
                int itemHandlerClient = e.res[index].HandleClient;

                if (items.Count <= itemHandlerClient)
                    break;

                if (itemHandlerClient < 0)
                    break;

                // An ArgumentOutOfRangeException from the lookup is swallowed, so the loop and the
                // decrement below still run.
                try
                {
                    OPCUAItem item;
                    item = items[itemHandlerClient];

                    RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.OPCWrite,
                        string.Format(StringTable.OPCGroup_ItemWritten, item.Tag.AtomicName, item.ItemName, item.Tag.Value.ValueString, item.Tag.Timestamp.ValueString, item.Tag.Quality.ValueString));

                    int error = e.res[index].Error;

                    if (error != 0)
                        RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.OPCWrite, string.Format(StringTable.OPCGroup_WriteError, item.Tag.AtomicName, item.ItemName, opserver.GetErrorString(error, 0)));
                }
                catch (System.ArgumentOutOfRangeException)
                {
                }
            }

            // Lowered once per completion event, however many results the event carried.
            System.Threading.Interlocked.Decrement(ref syncWrite);
        }

        public void EnableChanged()
        {
            bool enabled = IsEnabled;

            bool act = enabled && !(doc.Action == Actions.Write);

            // act differs from enabled only when enabled is true in Write mode, so
            // that case returns early. Disabling always goes ahead.
            if (enabled != act)
                return;

            if (Server == null)
                return;

            // Subscribe runs in both states, but only enabling goes on to replay the batch held in
            // tempStates, so changes missed while disabled reach the tags once.
            Subscribe(Server.ServerName, enabled);

            if (!enabled)
                return;

            if (tempStates != null)
            {
                ReadOPCCallBack(tempStates);
                tempStates = null;
            }
        }

        /// <summary>
        /// Hooks the group onto the enable logic, when there is one, before switching the group
        /// itself.
        /// </summary>
        public void Subscribe(IEngine eng, string server, bool activate)
        {
            if (Doc.EnableLogic != null)
                doc.EnableLogic.Subscribe(eng, this, 2, activate);

            Subscribe(server, activate);
        }

        /// <summary>
        /// Activating needs a running server; otherwise a warning is logged and the group stays as
        /// it was, and any exception is also logged as a warning. Deactivating does nothing unless
        /// the server reports running; it then sets the group inactive and unsubscribes every item
        /// with a null engine. The status read for deactivation sits outside the try, so an
        /// exception there reaches the caller.
        /// </summary>
        public void Subscribe(string server, bool activate)
        {
            SERVERSTATUS serverState;

            if (activate)
            {
                try
                {
                    Server.GetStatus(out serverState);
                    if (serverState.eServerState != OpcServerState.RUNNING)
                    {
                        RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.OPC, string.Format(StringTable.Server_Unavailable, server));
                        return;
                    }

                    if (opgroup != null)
                        opgroup.Active = true;
                }
                catch (Exception)
                {
                    RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.OPC, string.Format(StringTable.Server_Unavailable, server));
                }

                return;
            }

            Server.GetStatus(out serverState);

            if (serverState.eServerState != OpcServerState.RUNNING)
            {
                return;
            }

            try
            {
                if (opgroup != null)
                    opgroup.Active = false;

                foreach (OPCUAItem item in items)
                {
                    item.Subscribe(null, this, false);
                }
            }
            catch (Exception)
            {
                RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.OPC, string.Format(StringTable.Server_Unavailable, server));
            }
        }

        /// <summary>
        /// Disposes the document and every item, then drops both. The group's DataChanged handler
        /// is detached only when a server was set; with no server the method returns first and
        /// opgroup stays assigned.
        /// </summary>
        public void Dispose()
        {
            if (this.doc != null)
            {
                this.doc.Dispose();
                this.doc = null;
            }

            if (this.items != null)
            {
                foreach (OPCUAItem item in this.items)
                    item.Dispose();

                this.items.Clear();
                this.items = null;
            }

            if (this.opserver == null)
                return;

            this.opserver = null;

            if (opgroup != null)
            {
                opgroup.DataChanged -= new DataChangeEventHandler(OPC_DataChanged);
                opgroup = null;
            }
        }
    }
}
