namespace Kernel.Helpers
{
    /// <summary>
    /// Commands sent to the runtime.
    /// </summary>
    public enum RuntimeCommandsEnum
    {
        None,
        Disconnect,
    }
}
