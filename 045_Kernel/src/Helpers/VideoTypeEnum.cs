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
        Camera
    }
}
