namespace Kernel.Helpers
{
    // Interface usada com o PGs de campo de texto do RBS.
    public interface IRbsPG
    {
        /// <summary>
        /// Whether the property grid is shown for the given display name.
        /// </summary>
        bool ShowPG(string displayName);
    }
}
