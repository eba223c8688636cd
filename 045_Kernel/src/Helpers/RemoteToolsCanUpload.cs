namespace Kernel.Helpers
{
    /// <summary>
    /// Negative is an error; 0 is success; positive values are failure reasons.
    /// </summary>
    public enum RemoteToolsCanUpload
    {
        UnexpectedError = -1,
        Success = 0,
        PathAlreadyExists = 1,
        RuntimeRunning = 2
    }
}
