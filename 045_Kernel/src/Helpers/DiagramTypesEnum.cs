namespace Kernel.Helpers
{
    /// <summary>
    /// Enumerador dos tipos de blocos visuais do editor gráfico de regras.
    /// </summary>
    public enum DiagramTypesEnum
    {
        /// <summary>
        /// Valor sempre atribuído ao bloco que não for válido.
        /// </summary>
        None = -1,

        /// <summary>
        /// Primeiro bloco da regra, valor que define a regra, sempre.
        /// </summary>
        Rules,

        /// <summary>
        /// Qualquer afirmação dentro de uma regra.
        /// </summary>
        Conditional,

        /// <summary>
        /// Operadores lógico, AND, OR
        /// </summary>
        LogicalOperators,

        /// <summary>
        /// Qualquer Ação dentro de uma regra.
        /// </summary>
        Actions,

        /// <summary>
        /// Goal -- Opcional
        /// </summary>
        Goal
    }
}
