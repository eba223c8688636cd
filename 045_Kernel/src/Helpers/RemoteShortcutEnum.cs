namespace Kernel.Helpers
{
    /// <summary>
    /// Negative is an error; 0 is success; positive values are failure reasons.
    /// </summary>
    public enum RemoteShortcutEnum
    {
        UnexpectedError = -1,
        Success = 0,
        WrongTargetPath = 1,
        PlatformNotSupported = 2
    }
}
