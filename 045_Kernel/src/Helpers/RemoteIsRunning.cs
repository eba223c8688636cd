namespace Kernel.Helpers
{
    /// <summary>
    /// Negative is an error; 0 is success; positive values are failure reasons.
    /// </summary>
    public enum RemoteIsRunning
    {
        UnexpectedError = -1,
        Success = 0,
        WrongTargetPath = 1,
        AnotherRuntimeRunning = 2,
        RuntimeExeNotFound = 3
    }
}
