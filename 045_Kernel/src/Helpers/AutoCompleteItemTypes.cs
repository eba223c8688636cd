namespace Kernel.Helpers
{
    /// <summary>
    /// Kinds of entries offered by auto-complete.
    /// </summary>
    public enum AutoCompleteItemTypes
    {
        ITag,
        Tag = ITag,
        Property,
        TagManager,
        TagArray = TagManager,
        Vector,
        TagProperty = Vector,
    }
}
