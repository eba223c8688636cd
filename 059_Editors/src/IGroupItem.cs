/*
 * Pairs a tag name with its tag and communication URI; IDocument.AddGroupItem takes the same name
 * and URI, and ITunneling lists such items.
 */
#nullable disable
using System;
using Kernel.Tag;
using Kernel.Helpers;

namespace Editors
{
    public interface IGroupItem : IDisposable
    {
        ICommURI CommUri
        {
            get;
        }
        string TagName
        {
            get;
        }
        ITag Tag
        {
            get;
        }
    }
}
