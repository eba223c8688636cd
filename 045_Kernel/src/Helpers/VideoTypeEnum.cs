namespace Kernel.Helpers
{
    /// <summary>
    /// Video source type; None is the default.
    /// </summary>
    public enum VideoTypeEnum
    {
        None,
        LocalVideo,
        Youtube,
        Camera,
        // A video file on the runtime's machine, which a remote viewer downloads and caches.
        Remote
    }
}
