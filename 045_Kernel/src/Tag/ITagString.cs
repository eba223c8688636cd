namespace Kernel.Tag
{
    /// <summary>
    /// String tag.
    /// </summary>
    public interface ITagString : ITag
    {
    }
}
