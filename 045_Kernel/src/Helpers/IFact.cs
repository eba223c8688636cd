using Kernel.RuleBasedSystem;
using System;
using System.Collections.Generic;

namespace Kernel.Helpers
{
    /// <summary>
    /// Interface utilizada pelas instancias de Fact ou Assertion.
    /// Criada para ajudar na compatibilidade entre os dois.
    /// </summary>
    public interface IFact
    {
        /// <summary>
        /// Column layout of the fact or assertion.
        /// </summary>
        List<ColumnInfo> ColumnInfos { get; }

        string Type { get; }

        string Tag { get; }

        /// <summary>
        /// Dispose pattern overload.
        /// </summary>
        void Dispose(bool disposing);
    }
}
