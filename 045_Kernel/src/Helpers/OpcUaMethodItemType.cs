namespace Kernel.Helpers
{
    /// <summary>
    /// Whether a method item is an input or output argument.
    /// </summary>
    public enum OpcUaMethodItemType
    {
        Input,
        Output
    }
}
