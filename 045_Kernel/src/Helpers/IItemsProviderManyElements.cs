using System.Collections.Generic;
using ConfigSuite.AttributeHelper;

namespace Kernel.Helpers
{
    /// <summary>
    /// Interface implementada pela URI dos driver OPCUA para múltiplos elementos.
    /// </summary>
    public interface IItemsProviderManyElements
    {
        /// <summary>
        /// Indices a serem nomeados
        /// </summary>
        List<int> Indexes { get; }
    }
}
