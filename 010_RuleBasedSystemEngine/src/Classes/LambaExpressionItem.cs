using RuleBasedSystemEditor;
using System.Linq.Expressions;

namespace RuleBasedSystemEngine.Classes
{
    /// <summary>
    /// Item de lambada expression
    /// </summary>
    public class LambaExpressionItem
    {
        /// <summary>
        /// Lista de tipos
        /// </summary>
        public List<Type> Types { get; set; }

        /// <summary>
        /// Expressão
        /// </summary>
        public LambdaExpression Expression { get; set; }


        /// <summary>
        /// Construtor
        /// </summary>
        /// <param name="types">Lista de tipos</param>
        /// <param name="expression">Expressão</param>
        public LambaExpressionItem(List<Type> types, LambdaExpression expression)
        {
            // Stores the references as given, so the list shared by a rule's situation and action
            // stays the same instance.
            Types = types;
            Expression = expression;
        }


    }
}
