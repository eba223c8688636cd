namespace Kernel.Helpers
{
    /// <summary>
    /// Interface para para implementação na classe DynamicFillDataContext
    /// </summary>
    public interface InterfaceDynamicFillDataContext
    {
        /// <summary>
        /// propriedade para setar o value da lista
        /// </summary>
        object Value { get; set; }
    }
}
