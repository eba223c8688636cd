namespace Kernel.Helpers
{
    /// <summary>
    /// Name shown in the property grid.
    /// </summary>
    public interface ICommomProperties
    {
        string PGName { get; }
    }
}
