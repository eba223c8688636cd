namespace Kernel.Helpers
{
    /// <summary>
    /// Map of screen tag names.
    /// </summary>
    public interface ScreenTagDic
    {
        System.Collections.Generic.Dictionary<string, string> ScreenTagDic { get; set; }
    }
}
