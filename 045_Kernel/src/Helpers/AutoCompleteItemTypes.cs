namespace Kernel.Helpers
{
    /// <summary>
    /// Kinds of entries offered by auto-complete.
    /// </summary>
    public enum AutoCompleteItemTypes
    {
        ITag,
        Property,
        TagManager,
        Vector,
    }
}
