namespace Kernel.Helpers
{
    /// <summary>
    /// Interface para sinalizar se o property grid
    /// do item deve ser contraído ou não
    /// </summary>
    public interface IExpandProperty
    {
        /// <summary>
        /// True when the property grid should show the item expanded.
        /// </summary>
        bool ExpandProperty { get; }
    }
}
