using System;
using System.Collections.Generic;
using Google.Protobuf;

namespace Kernel.Clients
{
    /// <summary>
    /// The online flag of the tag stream and small helpers for server calls.
    /// </summary>
    public partial class TagsClientEngine
    {
        private bool _isTagsOnline;

        /// <summary>
        /// No call goes to the runtime while there is no stub or the engine is closing.
        /// </summary>
        private bool IsServerUnavailable() => tagsServer == null || isClosing;

        /// <summary>
        /// Stops the communication-state stream RegisterCommunicationChanged opened.
        /// </summary>
        private void UnregisterCommunicationChanged()
        {
            if (retrieveTagsCancellation == null)
                return;
            retrieveTagsCancellation.Cancel();
            retrieveTagsCancellation.Dispose();
            retrieveTagsCancellation = null;
        }

        /// <summary>
        /// The fields of a notification reply by name, as text.
        /// </summary>
        private static Dictionary<string, string> Get(IMessage item)
        {
            var result = new Dictionary<string, string>();
            if (item == null)
                return result;
            foreach (var field in item.Descriptor.Fields.InFieldNumberOrder())
                result[field.Name] = Convert.ToString(field.Accessor.GetValue(item));
            return result;
        }
    }
}
