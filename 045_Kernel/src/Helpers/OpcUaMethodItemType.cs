namespace Kernel.Helpers
{
    /// <summary>
    /// Whether a method item is an input or output argument.
    /// </summary>
    public enum OpcUaMethodItemType
    {
        Input,
        Output,

        // Names the OPC UA client wrapper and the method dialog use.
        In = Input,
        Out = Output,
        AttributeItem = Input,
        ReturnItem = Output
    }
}
