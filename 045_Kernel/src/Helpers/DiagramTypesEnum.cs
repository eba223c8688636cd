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
        RulesSelection = Rules,

        /// <summary>
        /// Qualquer afirmação dentro de uma regra.
        /// </summary>
        Conditional,
        FlowChartRuleEditor = Conditional,

        /// <summary>
        /// Operadores lógico, AND, OR
        /// </summary>
        LogicalOperators,
        LogicalOperatorEditor = LogicalOperators,

        /// <summary>
        /// Qualquer Ação dentro de uma regra.
        /// </summary>
        Actions,
        ActionListEditor = Actions,

        /// <summary>
        /// Goal -- Opcional
        /// </summary>
        Goal,
        GoalEditor = Goal
    }
}
