namespace Kernel.Helpers
{
    /// <summary>
    /// Interface utilizada em objetos do runtime que representam um
    /// item a ser logado na sub estrutura AssetGroup(no caso de um driver ser logado).
    /// A estrutura criada eh:
    /// AssetGroup = Nome do item
    /// SubGroup = Tipo do item ou ul informada pelo usuario no LoggerRuntimeOption
    /// AssetName = Nome do item gerado pelo usuario ou tag
    /// </summary>
    public interface IRuntimeLoggerHelp
    {
        /// <summary>
        /// Name of the logged item and of its parent group.
        /// </summary>
        string ItemName { get; }

        string ParentName { get; }
    }
}
