using Kernel.Tag;
using LibUA.Server;
using System;
using System.Collections.Generic;

namespace NSPlugin
{
    /// <summary>
    /// The address space the runtime's OPC UA server publishes: one variable per runtime tag.
    /// PlayRow, called once a second by SVOpcUAServer, takes the runtime tags' current values into the
    /// published nodes.
    /// </summary>
    public class SVServerUa : Application
    {
        private readonly object sync = new object();
        private readonly Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Publishes the runtime's tags, each as a node named by its atomic name.</summary>
        public SVServerUa()
        {
            foreach (ITag tag in TagManager.RetrieveAllTags())
                AddNode(tag.AtomicName);
        }

        /// <summary>Publishes a tag as a node (its value is refreshed by PlayRow).</summary>
        private void AddNode(string tagName)
        {
            lock (sync)
            {
                if (!values.ContainsKey(tagName))
                    values.Add(tagName, null);
            }
        }

        /// <summary>The value last published for a tag, null when the tag is not published.</summary>
        public string GetNodeValue(string tagName)
        {
            lock (sync)
            {
                values.TryGetValue(tagName, out string value);
                return value;
            }
        }

        public void PlayRow()
        {
            List<string> names;
            lock (sync)
                names = new List<string>(values.Keys);
            foreach (string name in names)
            {
                string[] current;
                try
                {
                    current = TagManager.GetTagValues(name, "");
                }
                catch
                {
                    continue;
                }
                lock (sync)
                    values[name] = current != null && current.Length > 0 ? current[0] : null;
            }
        }
    }
}
