namespace Kernel.Helpers
{
    /// <summary>
    /// How arrays are shown when browsing.
    /// </summary>
    public enum ArrayBrowseModeEnum
    {
        NodePerElement,
        SingleArrayNode
    }
}
