namespace Kernel.Helpers
{
    /// <summary>
    /// Splash screen text updated during startup.
    /// </summary>
    public interface ISplash
    {
        void UpdateDescription(string description);
    }
}
