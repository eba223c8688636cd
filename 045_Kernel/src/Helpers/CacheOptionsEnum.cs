namespace Kernel.Helpers
{
    /// <summary>
    /// Whether cache items are loaded when needed or in advance.
    /// </summary>
    public enum CacheOptionsEnum
    {
        OnDemand,
        PreCached
    }
}
