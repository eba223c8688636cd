using System.ComponentModel;

namespace Kernel.Helpers
{
    /// <summary>
    /// Interface utilizada por objetos multselecionados no PropertyGrid para auxiliar no esquema de troca de 
    /// objetos e binding do mesmo. No PropertyGrid existem dois itens apontando para um mesmo objeto,
    /// portanto um item igual ao outro causa problemas na hora de remover a instancia da lista.
    /// </summary>
    public interface ICommonObject
    {
        /// <summary>
        /// Objeto comum entre os objetos envolvidos na multiseleção do PropertyGrid
        /// </summary>
        object CommonObject { get; }

        /// <summary>
        /// Retorna uma visualização (Proppery Descriptor) do objeto comum.
        /// </summary>
        /// <returns></returns>
        PropertyDescriptorCollection GetSelectionCommonProperties();

        /// <summary>
        /// Refreshes CommonObject from the selected objects.
        /// </summary>
        void UpdateCommomObject();

        /// <summary>
        /// Rebuilds the common property descriptors for the selection.
        /// </summary>
        void CreateCommomProps();
    }
}
