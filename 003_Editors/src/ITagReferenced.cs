/*
 * Given a tag name, returns a list of MessageData entries.
 */
using System.Collections.Generic;

using Kernel.Messages;

namespace Editors
{
    public interface ITagReferenced
    {
        List<MessageData> GetTagReferences(string tag);
    }
}
