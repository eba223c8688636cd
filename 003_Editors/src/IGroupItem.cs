/*
 * Read-only link between a tag name, its ITag object and its communication URI, and it is
 * disposable.
 */
using System;

using Kernel.Helpers;
using Kernel.Tag;

namespace Editors
{
    public interface IGroupItem : IDisposable
    {
        ICommURI CommUri { get; }
        String TagName { get; }
        ITag Tag { get; }
    }
}
