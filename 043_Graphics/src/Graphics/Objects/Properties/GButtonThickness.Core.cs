using System.ComponentModel;
using System.Globalization;
using Editors;
using Kernel.Logic;

namespace Graphics.Objects.Properties
{
    public partial class GButtonThickness
    {
        private bool isCommonPropertyEqual = true;

        /// <summary>
        /// Change handler of the four side validators and the four side expressions (as
        /// GSliderThickness.Update): an edited numeric expression sets the side's value; a
        /// validated value is copied into the side and, when the expression holds no tag, into
        /// the expression text.
        /// </summary>
        private void OnTagPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsCommonPropertyEqual" || isLoading)
                return;

            if (sender is GExpr expr)
            {
                if (e.PropertyName == "Error" || Preview)
                    return;
                if (!double.TryParse(expr.Expression, NumberStyles.Float, CultureInfo.InvariantCulture, out double value))
                {
                    SetChanged("ThicknessTag");
                    return;
                }
                if (expr == _LeftTag && _Left != value) { OldLeft = _Left; _Left = value; }
                else if (expr == _RightTag && _Right != value) { OldRight = _Right; _Right = value; }
                else if (expr == _TopTag && Top2 != value) { OldTop = Top2; Top2 = value; }
                else if (expr == _BottomTag && _Bottom != value) { OldBottom = _Bottom; _Bottom = value; }
                return;
            }

            if (sender == LeftValidator)
                ApplyValidated(LeftValidator, ref left, _LeftTag, "BTLeft");
            else if (sender == RightValidator)
                ApplyValidated(RightValidator, ref right, _RightTag, "BTRight");
            else if (sender == TopValidator)
                ApplyValidated(TopValidator, ref top, _TopTag, "BTTop");
            else if (sender == BottomValidator)
                ApplyValidated(BottomValidator, ref bottom, _BottomTag, "BTBottom");
        }

        private void ApplyValidated(GValidatedPropSizeDouble validator, ref double field, GExpr tag, string name)
        {
            double value = validator.Value ?? 0d;
            if (field == value)
                return;
            field = value;
            if (tag != null && (tag.LogicalExpr == null || !tag.LogicalExpr.HasTagExpression))
                tag.Expression = value.ToString("F0");
            SetChanged(name);
        }
    }
}
