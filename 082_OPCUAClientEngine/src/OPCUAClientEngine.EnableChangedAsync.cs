using System.Collections.Generic;
using System.Threading.Tasks;
using Kernel.Helpers;
using LibUA;
using OPCUAClientEditor;

namespace OPCUAClientEngine
{
    public partial class OPCUAClientEngine
    {
        /// <summary>
        /// A document's enable changed (OnEvent): its items are subscribed again on the client of
        /// its channel, at once for a synchronous-write document, else on the thread pool.
        /// </summary>
        public async Task EnableChangedAsync(OPCUADocument docOpcUa)
        {
            if (docOpcUa == null || clientWrappers == null)
                return;

            SVClientUaWrapper client;
            lock (clientWrappers)
                if (!clientWrappers.TryGetValue(docOpcUa.GetChannelName(false), out client))
                    return;

            if (docOpcUa.SyncWrite == "TRUE")
            {
                SubscribeDocumentItems(client, docOpcUa);
                return;
            }
            await Task.Run(() => SubscribeDocumentItems(client, docOpcUa));
        }

        /// <summary>One channel's documents (key: channel name), connected by SyncDocuments on a worker.</summary>
        private sealed partial class ConnectionJob
        {
            public OPCUAClientEngine Engine;
            public KeyValuePair<string, List<OPCUADocument>> DocumentGroup;
        }

        /// <summary>
        /// Sorts an OPC UA method's arguments: its input arguments (taken from the command's
        /// tokens) and the output ones (written back to tags).
        /// </summary>
        private sealed class MethodFilterCache
        {
            public static readonly MethodFilterCache Instance = new MethodFilterCache();

            public bool IsObjectMethod(MethodItem item) => item != null && item.MethodType == OpcUaMethodItemType.Input;

            public bool IsMethodCall(MethodItem item) => item != null && item.MethodType == OpcUaMethodItemType.Output;
        }
    }
}
