namespace Kernel.Helpers
{
    /// <summary>
    /// Commands sent to the runtime.
    /// </summary>
    public enum RuntimeCommandsEnum
    {
        None,
        Disconnect,
        // The name the runtime's client service gives "no command".
        DummyCommand = None,
    }
}
