/*
 * Exposes the read-only parts of a tag reference: string forms, an index and a position, a main
 * tag with string indexes, a nested ITagItem member, a property with its index, and a validity
 * flag with an error-code and text pair.
 */
using Kernel.Base;
using System;
using System.Collections.Generic;

namespace Kernel.Tag
{
    public interface ITagItem : IDisposable
    {
        string Tag { get; }
        string TagFull { get; }
        string TagName { get; }
        int TagIndex { get; }
        
        int DictionaryVersion { get; }
        int Position { get; }
        string MainTag { get; }
        string[] Indexes { get; }
        ITagItem Member { get; }
        ITagProperty Prop { get; }
        int PropIndex { get; }
        bool IsValid { get; }
        KeyValuePair<EnumTagStringErrors, string> ErrorCode { get; }
        string Path { get;  }

        string Parent { get;  }
    }
}
