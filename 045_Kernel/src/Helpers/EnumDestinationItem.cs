namespace Kernel.Helpers
{
    /// <summary>
    /// Direction to move an item in a list.
    /// </summary>
    public enum EnumDestinationItem
    {
        Up,
        Down
    }
}
