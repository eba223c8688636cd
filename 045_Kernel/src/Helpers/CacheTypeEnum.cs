namespace Kernel.Helpers
{
    /// <summary>
    /// Scope of a cached instance.
    /// </summary>
    public enum CacheTypeEnum
    {
        Document, // One instance of document saved
        Screen,   // One instance of screen in one class
        Tab,      // One instance of tab view in one perspective
    }
}
