namespace Kernel.Helpers
{
    public interface IPropertyGridHelper
    {
        /// <summary>
        /// Name shown in the property grid.
        /// </summary>
        string PGName { get; }
    }
}
