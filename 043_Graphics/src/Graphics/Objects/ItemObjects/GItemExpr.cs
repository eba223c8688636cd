using System.Linq;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using Kernel.Logic;

namespace Graphics.Objects.ItemObjects
{
    /// <summary>
    /// An expression of an item (a cell of a multi-tag viewer, a combo box entry, ...): it is
    /// evaluated for each item with the item's value ("val") and index ("index") as parameters.
    /// </summary>
    [DataContract(Name = "GItemExpr", Namespace = "Graphics.Objects.ItemObjects")]
    public class GItemExpr : GExpr
    {
        public GItemExpr()
        {
        }

        public GItemExpr(bool hasLanguage) : this()
        {
            HasLanguage = hasLanguage;
        }

        /// <summary>
        /// Whether the expression uses the item's parameters (val or index).
        /// </summary>
        public override bool checkParameters(string expression)
        {
            if (string.IsNullOrEmpty(expression))
                return false;
            return Regex.Split(expression, "[^_\\w]").Any(token =>
                token == GLogicalExprItem.DEFAULT_ITEM_EXPR_CODE || token == GLogicalExprItem.DEFAULT_ITEM_EXPR_INDEX_PARAMETER);
        }

        protected override ILogicalExpr CreateLogicalExpr(string objectName)
        {
            return _fact.CreateGExprItem(objectName);
        }

        /// <summary>
        /// Evaluates the expression for one item; parameters are the item's type, value and
        /// index. Without compiled logic the text of the expression is the result.
        /// </summary>
        public object ExecuteExpression(object[] parameters)
        {
            if (LogicalExpr is ILogicalUnit unit)
                return unit.Execute(parameters);
            return Expression;
        }
    }
}
