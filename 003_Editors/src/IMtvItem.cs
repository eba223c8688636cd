namespace Editors
{
    /// <summary>
    /// Marks an item of a multi tag viewer: its expressions run on subscribe only when the owner
    /// asks for it (see AbstractPropertyContainer.Subscribe).
    /// </summary>
    public interface IMtvItem
    {
    }
}
