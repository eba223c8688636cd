/*
 * Narrower counterpart of IDocument.GetTagReferences: it takes only a tag and returns MessageData
 * entries.
 */
#nullable disable
using Kernel.Messages;
using System.Collections.Generic;

namespace Editors
{
    public interface ITagReferenced
    {
        List<MessageData> GetTagReferences(string tag);
    }
}
