using Kernel.Tag;
using OPCDAClientEditor;
using SvOpcDA;

namespace OPCDAClientEngine
{
    /// <summary>
    /// A tag linked to an item of an OPC DA group: the handles the server gave the item and the
    /// event that brings the tag's changes to the engine.
    /// </summary>
    public class OPCDAItem
    {
        public OPCDAItem(ITag tag, OPCDADocument doc, Runtime server, string groupName, int handleServer, int handleClient)
        {
            Tag = tag;
            Doc = doc;
            Server = server;
            GroupName = groupName;
            HandleServer = handleServer;
            HandleClient = handleClient;
        }

        public ITag Tag { get; }
        public OPCDADocument Doc { get; }
        public Runtime Server { get; }
        public string GroupName { get; }
        public int HandleServer { get; }
        public int HandleClient { get; }
        public ITagEvent TagEvent { get; set; }
    }
}
