using System.Collections.Generic;

namespace TagsEditor.Controls.TagsList
{
    // The callbacks TagWrapperItemProvider and TagWrapper take from the view (TView).
    public delegate IList<TagWrapper> FetchRangeDelegate(int startIndex, int pageCount);
    public delegate void UnloadPageDelegate(int startIndex, IList<TagWrapper> page);
    public delegate void AddChangedTagDelegate(TagWrapper wrapper);
    public delegate void InsertChangedTagDelegate(int index, TagWrapper wrapper);
    public delegate void RemoveChangedTagDelegate(int index, TagWrapper wrapper);
    public delegate void CloneTagDelegate(TagWrapper wrapper, object originalTag);
    public delegate void SelectTagTypeDelegate(TagWrapper tag, string type);
}
