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
        /// Whether a numeric result of ExecuteExpression is shown with the owner's decimals (off
        /// for tag properties that are not measured values).
        /// </summary>
        public bool decimal_flag = true;

        /// <summary>
        /// The tag of the item's row: "val" in the expression stands for it when the qualities
        /// of the expression's tags are followed.
        /// </summary>
        public string PropQualityName { get; set; }

        protected override string GetExpressionForQuality()
        {
            string expression = base.GetExpressionForQuality();
            if (string.IsNullOrEmpty(expression) || string.IsNullOrEmpty(PropQualityName))
                return expression;
            return Regex.Replace(expression, "\\b" + GLogicalExprItem.DEFAULT_ITEM_EXPR_CODE + "\\b", "@" + PropQualityName.Replace("$", "$$"));
        }

        /// <summary>
        /// Evaluates the expression for one item; parameters are the item's type, value and
        /// index. Without compiled logic the text of the expression is the result. With
        /// decimal_flag a floating-point result is formatted to the owner's decimals.
        /// </summary>
        public object ExecuteExpression(params object[] parameters)
        {
            if (!(LogicalExpr is ILogicalUnit unit))
                return Expression;
            object result = unit.Execute(parameters);
            if (!decimal_flag || !(result is double || result is float))
                return result;
            int decimals = ConfigSuite.ProjectSettings.ProjectSettingsHandler.Decimals;
            if ((Container as AbstractItemGraphicObject)?.ParentObject is Graphics.Objects.Properties.INumberOfDecimals owner)
                decimals = owner.NumberOfDecimals.Value;
            return new WPFHelpers.Converters.ExponentialToDoubleConverter().Convert(result, typeof(double), decimals, System.Threading.Thread.CurrentThread.CurrentCulture);
        }
    }
}
