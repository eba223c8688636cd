using ConfigSuite.Internationalization;
using Editors;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using OPCDAClientEditor;
using SvOpcDA;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace OPCDAClientEngine
{
    /// <summary>
    /// The runtime's OPC DA client engine ("OPC Client"). At start it connects the server of each
    /// enabled OPC DA client document (.opcdacl) through the product's OPC DA wrapper (SvOpcDA),
    /// makes the document a group on it and adds an item for each tag linked to the document
    /// ("OpcDA\t&lt;document&gt;\t&lt;item&gt;"). The server's data changes are written to the tags
    /// and the tags' changes to the server; the tags of a server that cannot be reached get the
    /// quality "not connected".
    /// </summary>
    public class OPCDAEngine : AbstractEngine
    {
        private readonly Dictionary<string, Runtime> servers = new Dictionary<string, Runtime>(StringComparer.OrdinalIgnoreCase);
        // The items of each server by the client handle the server gives back in its data changes.
        private readonly Dictionary<Runtime, Dictionary<int, OPCDAItem>> items = new Dictionary<Runtime, Dictionary<int, OPCDAItem>>();
        private IListenerRule listenerRule;
        private EngineInfo engineInfo;
        private int groupHandle;

        public override string EngineName => "OPC Client";

        protected override string WatchedDirectory => RuntimeInformation.IsOSPlatform(OSPlatform.Linux) ? "Driver/OPC DA Client" : @"Driver\OPC DA Client";

        public override bool ListensTagManagerChanges => true;

        public override IListenerRule ListenerRule
        {
            get
            {
                // The engine takes the tags linked to OPC DA documents.
                if (listenerRule == null)
                    listenerRule = new CommListenerRule(EngineName, ServerType.OpcDA.ToString());
                return listenerRule;
            }
        }

        protected override void Starting()
        {
            RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.System, string.Format(StringTable.StartingEngine, EngineName));
            IsStartingOPCDA = true;
            engineInfo = new EngineInfo(this);
            // A changed tag list reloads the engine (Stopping and Starting again).
            TagManager.RegisterCollectionChanged(ListenerRule, OnTagCollectionChanged);
            try
            {
                ConnectDocuments();
            }
            catch (Exception e)
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, EngineName, e);
            }
            finally
            {
                IsStartingOPCDA = false;
            }
            base.Starting();
        }

        protected override void Stopping()
        {
            TagManager.UnregisterCollectionChanged(ListenerRule, OnTagCollectionChanged);
            foreach (Dictionary<int, OPCDAItem> serverItems in items.Values)
                foreach (OPCDAItem item in serverItems.Values)
                    item.Tag.Value.Subscribe(item.TagEvent, false, false);
            items.Clear();
            groupHandle = 0;
            foreach (Runtime server in servers.Values)
                server.Disconnect();
            servers.Clear();
            base.Stopping();
        }

        private void OnTagCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            _tagListChanged = true;
        }

        // Kept out of Starting: the editor's types are loaded only here, so a failure to load them
        // (WPF missing) is caught and logged by Starting.
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ConnectDocuments()
        {
            IList<IDocument> docs = new OPCDAEditor().LoadAllDocuments();
            IList<ITypeString> engineTags = TagManager.RetrieveEngineTags(ListenerRule);
            foreach (IDocument d in docs)
                if (d is OPCDADocument doc && !doc.IsDriverDevice && IsEnabled(doc))
                    try
                    {
                        AddGroup(doc, engineTags);
                    }
                    catch (Exception e)
                    {
                        // The wrapper has the server's errors thrown; the other documents go on.
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.OPC, doc.FullNameDocument, e);
                    }
        }

        private static bool IsEnabled(OPCDADocument doc)
        {
            // A literal enable is read as such; an expression is evaluated once here.
            if (bool.TryParse(doc.Enable, out bool enabled))
                return enabled;
            try
            {
                doc.EnableChanged();
                return bool.TryParse(doc.Enable, out enabled) && enabled;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The document as a group of its server, with an item for each tag linked to it; with no
        /// server the linked tags get the quality "not connected".
        /// </summary>
        private void AddGroup(OPCDADocument doc, IList<ITypeString> engineTags)
        {
            string groupName = Paths.ReturnCompiledGroupName(doc.FullName, doc.Editor.DocDirectory);
            List<ITag> tags = new List<ITag>();
            foreach (ITypeString t in engineTags)
                if (t is ITag tag && groupName.Equals(Paths.ReturnCompiledGroupName(tag.CommUri.Group, doc.Editor.DocDirectory), StringComparison.OrdinalIgnoreCase))
                    tags.Add(tag);

            Runtime server = Connect(doc);
            if (server == null)
            {
                foreach (ITag tag in tags)
                    tag.Quality.Value = (int)TagQualities.CommError;
                return;
            }

            if (!server.AddGroup(groupName, true, doc.UpdateRate, groupHandle++))
                return;
            foreach (ITag tag in tags)
            {
                // The wrapper gives the item's server handle, client handle and error.
                int[] handles = server.AddItems(groupName, tag.CommUri.Item, true);
                if (handles == null || OPC.HRESULTS.Failed(handles[2]))
                {
                    tag.Quality.Value = (int)TagQualities.Bad;
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.OPC, string.Format(StringTable.OPC_Erro_AdicionarItem, tag.CommUri.Item, groupName));
                    continue;
                }
                OPCDAItem item = new OPCDAItem(tag, doc, server, groupName, handles[0], handles[1]);
                // The tag's changes come back to OnEvent, to be written to the server.
                item.TagEvent = (ITagEvent)CreateEvent(EngEventType.Simple, doc.SyncWrite.ToUpper() == "TRUE" ? TagEventType.Synchronous : TagEventType.Asynchronous);
                item.TagEvent.Info = item;
                item.TagEvent.Tag = tag;
                tag.Value.Subscribe(item.TagEvent, true, false);
                items[server][item.HandleClient] = item;
            }
            server.Subscribe(true, groupName);
        }

        /// <summary>The connected server of the document (documents of one server share it), null when it does not connect.</summary>
        private Runtime Connect(OPCDADocument doc)
        {
            if (servers.TryGetValue(doc.ServerUri, out Runtime server))
                return server;

            // A remote server is addressed as \\host\server, as the editor's browser does.
            string serverName = string.IsNullOrEmpty(doc.RemotePC) ? doc.Server : $@"\\{doc.RemotePC}\{doc.Server}";
            server = new Runtime();
            string error = server.Connect(serverName, doc.ForceV2);
            if (!string.IsNullOrEmpty(error))
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, StringTable.OPCDA_ServerNotRegister + " " + doc.Server + ": " + error);
                return null;
            }
            Dictionary<int, OPCDAItem> serverItems = new Dictionary<int, OPCDAItem>();
            server.DataChangedEvent += (handleClient, value, quality, timeStamp, itemError) => DataChanged(serverItems, handleClient, value, quality, timeStamp, itemError);
            server.FinishWriteEvent += (handleClient, writeError, errorText) => WriteFinished(serverItems, handleClient, writeError, errorText);
            servers.Add(doc.ServerUri, server);
            items.Add(server, serverItems);
            return server;
        }

        /// <summary>A server's data change of one item, written to its tag (not for a write-only document).</summary>
        private void DataChanged(Dictionary<int, OPCDAItem> serverItems, int handleClient, object value, short quality, long timeStamp, int error)
        {
            if (!serverItems.TryGetValue(handleClient, out OPCDAItem item) || item.Doc.Action == Actions.Write)
                return;
            ITag tag = item.Tag;
            if (OPC.HRESULTS.Failed(error))
            {
                tag.Quality.Value = (int)TagQualities.Bad;
                RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.OPCRead, string.Format(StringTable.OPCGroup_ItemReadError, tag.AtomicName, error));
                return;
            }
            tag.SetValueWithEngineInfo(value, engineInfo);
            tag.Timestamp.ValueDateTime = DateTime.FromFileTime(timeStamp);
            tag.Quality.Value = (int)quality;
        }

        private void WriteFinished(Dictionary<int, OPCDAItem> serverItems, int handleClient, int error, string errorText)
        {
            if (error != 0 && serverItems.TryGetValue(handleClient, out OPCDAItem item))
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.OPCWrite, string.Format(StringTable.OPCGroup_WriteError, item.Tag.AtomicName, item.Tag.CommUri.Item, errorText));
        }

        /// <summary>A linked tag changed: its value is written to its item (not for a read-only document).</summary>
        public override void OnEvent(IEvent ev)
        {
            // The engine's own writes of the server's values are not sent back.
            if (ev.From != null && ev.From.Engine == this)
                return;
            if (!(ev.Info is OPCDAItem item) || item.Doc.Action == Actions.Read)
                return;
            item.Server.Write(item.GroupName, item.HandleServer, item.Tag.Value.Value, item.HandleClient, item.Doc.SyncWrite.ToUpper() == "TRUE");
        }
    }
}
