/*
 * Awaitably runs OnSubscribeToAllNodes for a document on a thread-pool thread.
 */
using System;
using System.Threading.Tasks;

using Kernel.Engine;
using Kernel.Tag;

using LibUA;
using LibUA.Core;

using OPCUAClientEditor;

namespace OPCUAClientEngine
{
    public partial class OPCUAClientEngine : AbstractEngine
    {
        private async Task SubscribeToAllNodes(OPCUADocument docOpcUa)
        {
            // Exceptions thrown by OnSubscribeToAllNodes propagate to whoever awaits this method.
            await Task.Run(() => OnSubscribeToAllNodes(docOpcUa));
        }
    }
}
