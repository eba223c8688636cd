using System.Collections.Generic;

namespace OPCHDAClientEditor.Controls
{
    /// <summary>Raised by an item wrapper cloned from another: the clone and the original item.</summary>
    public delegate void CloneHDAItemDelegate(OPCHDAItemWrapper clone, object original);

    /// <summary>Fetches a page of item wrappers (start index, page size) for the virtualised list.</summary>
    public delegate IList<OPCHDAItemWrapper> FetchRangeDelegate(int startIndex, int pageCount);

    /// <summary>A page of item wrappers left the virtualised list.</summary>
    public delegate void UnloadPageDelegate(int startIndex, IList<OPCHDAItemWrapper> page);

    /// <summary>An item wrapper was appended to the list.</summary>
    public delegate void AddChangedHDAItemDelegate(OPCHDAItemWrapper newElement);

    /// <summary>An item wrapper was inserted at an index of the list.</summary>
    public delegate void InsertChangedHDAItemDelegate(int index, OPCHDAItemWrapper element);

    /// <summary>An item wrapper was removed from an index of the list.</summary>
    public delegate void RemoveChangedHDAItemDelegate(int index, OPCHDAItemWrapper removedElement);
}
