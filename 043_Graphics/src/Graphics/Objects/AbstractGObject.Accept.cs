using ConfigSuite.Internationalization;
using Graphics.Objects.Properties;

namespace Graphics.Objects
{
    public abstract partial class AbstractGObject
    {
        /// <summary>
        /// Whether the object takes the width: a number, not negative (minValue is set to 0).
        /// Objects with their own limits override it.
        /// </summary>
        protected virtual bool AcceptObjectWidth(GValidatedPropEditDouble property, ref double minValue, double? newValue, ref string Error)
        {
            return AcceptObjectLength(ref minValue, newValue, ref Error);
        }

        /// <summary>
        /// Whether the object takes the height: a number, not negative (minValue is set to 0).
        /// </summary>
        protected virtual bool AcceptObjectHeight(GValidatedPropEditDouble property, ref double minValue, double? newValue, ref string Error)
        {
            return AcceptObjectLength(ref minValue, newValue, ref Error);
        }

        /// <summary>
        /// Whether the object takes the left position: any number.
        /// </summary>
        protected virtual bool AcceptObjectLeft(GValidatedPropEditDouble property, ref double minValue, double? newValue, ref string Error)
        {
            return newValue.HasValue && !double.IsNaN(newValue.Value) && !double.IsInfinity(newValue.Value);
        }

        /// <summary>
        /// Whether the object takes the top position: any number.
        /// </summary>
        protected virtual bool AcceptObjectTop(GValidatedPropEditDouble property, ref double minValue, double? newValue, ref string Error)
        {
            return newValue.HasValue && !double.IsNaN(newValue.Value) && !double.IsInfinity(newValue.Value);
        }

        private static bool AcceptObjectLength(ref double minValue, double? newValue, ref string Error)
        {
            minValue = 0;
            if (!newValue.HasValue || double.IsNaN(newValue.Value) || double.IsInfinity(newValue.Value))
                return false;
            if (newValue.Value < minValue)
            {
                Error = StringTable.DataRectSizeCannotBeNegative;
                return false;
            }
            return true;
        }
    }
}
