/*
 * Keeps a button's four thickness sides (left, right, top, bottom) consistent: each side has a
 * size validator, an expression tag and a last-value string. The constructor and the
 * after-deserialization hook bring these members to the same state. Validators mirror the stored
 * side values. Each tag gets its property name and accepts numeric but not string constants, and
 * empty tags are seeded with the side's value as a whole number. IsLoading folds four busy flags
 * into one switch.
 */
using Editors;
using Kernel;
using Kernel.Helpers;
using Kernel.Logic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

namespace Graphics.Objects.Properties
{
    public partial class GButtonThickness : AbstractPropertyContainer, IGraphicProperty
    {
        #region Constructor

        /// <summary>
        /// The pressed flag only sets which state this instance stands for. Tags and validators are
        /// created first, because the steps below read and write them.
        /// </summary>
        public GButtonThickness(bool isPressed)
        {
            _LeftTag = new GExpr();
            _RightTag = new GExpr();
            _TopTag = new GExpr();
            _BottomTag = new GExpr();

            _lastLeft = "";
            _lastRight = "";
            _lastTop = "";
            _lastBottom = "";

            isCommonPropertyEqual = true;

            this.pressed = isPressed;

            LeftValidator = new GValidatedPropSizeDouble();
            RightValidator = new GValidatedPropSizeDouble();
            TopValidator = new GValidatedPropSizeDouble();
            BottomValidator = new GValidatedPropSizeDouble();

            // Top is fed from Top2 while the other sides use their backing fields. The restore
            // hook repeats this mapping, so any change must be made in both places.
            LeftValidator.Value = _Left;
            RightValidator.Value = _Right;
            TopValidator.Value = Top2;
            BottomValidator.Value = _Bottom;

            // While the application is being validated, no default expression is written and a tag
            // keeps whatever GExpr starts with. Otherwise the side's value is formatted with "F0",
            // so 2.6 becomes "3" and an integer-looking constant is stored.
            if (string.IsNullOrEmpty(_LeftTag.Expression) && !LogicalCompiler.ValidatingApplication)
            {
                _LeftTag.Expression = Left.Value.Value.ToString("F0");
            }
            _LeftTag.PropertyName = STR_LEFT_NAME;
            _LeftTag.AcceptNumericConstants = true;
            _LeftTag.AcceptStringConstants = false;

            if (string.IsNullOrEmpty(_RightTag.Expression) && !LogicalCompiler.ValidatingApplication)
            {
                _RightTag.Expression = Right.Value.Value.ToString("F0");
            }
            _RightTag.PropertyName = STR_RIGHT_NAME;
            _RightTag.AcceptNumericConstants = true;
            _RightTag.AcceptStringConstants = false;

            if (string.IsNullOrEmpty(_TopTag.Expression) && !LogicalCompiler.ValidatingApplication)
            {
                _TopTag.Expression = Top.Value.Value.ToString("F0");
            }
            _TopTag.PropertyName = STR_TOP_NAME;
            _TopTag.AcceptNumericConstants = true;
            _TopTag.AcceptStringConstants = false;

            if (string.IsNullOrEmpty(_BottomTag.Expression) && !LogicalCompiler.ValidatingApplication)
            {
                _BottomTag.Expression = Bottom.Value.Value.ToString("F0");
            }
            _BottomTag.PropertyName = STR_BOTTOM_NAME;
            _BottomTag.AcceptNumericConstants = true;
            _BottomTag.AcceptStringConstants = false;
        }

        #endregion

        #region De-serialization

        /// <summary>
        /// Runs once deserialization has filled the fields. Any member that comes back null is
        /// replaced with the same empty value the constructor uses, so the code below and later
        /// callers can dereference them without checks.
        /// </summary>
        [OnDeserialized]
        void RestoreTagsAfterDeserialize(StreamingContext _)
        {
            if (LeftValidator == null)
            {
                LeftValidator = new GValidatedPropSizeDouble();
            }
            if (RightValidator == null)
            {
                RightValidator = new GValidatedPropSizeDouble();
            }
            if (TopValidator == null)
            {
                TopValidator = new GValidatedPropSizeDouble();
            }
            if (BottomValidator == null)
            {
                BottomValidator = new GValidatedPropSizeDouble();
            }

            if (_LeftTag == null)
            {
                _LeftTag = new GExpr();
            }
            if (_RightTag == null)
            {
                _RightTag = new GExpr();
            }
            if (_TopTag == null)
            {
                _TopTag = new GExpr();
            }
            if (_BottomTag == null)
            {
                _BottomTag = new GExpr();
            }

            if (_lastLeft == null)
            {
                _lastLeft = string.Empty;
            }
            if (_lastRight == null)
            {
                _lastRight = string.Empty;
            }
            if (_lastTop == null)
            {
                _lastTop = string.Empty;
            }
            if (_lastBottom == null)
            {
                _lastBottom = string.Empty;
            }

            // Validators are re-synced from the restored side values before the tag expressions
            // are checked, matching the constructor's order.
            LeftValidator.Value = _Left;
            RightValidator.Value = _Right;
            TopValidator.Value = Top2;
            BottomValidator.Value = _Bottom;

            // An expression is rewritten when it is empty, or when it contains a "." and starts
            // with neither "@" nor "#". For example, "12.5" becomes the Left value formatted with
            // "F0", while "12" and "@a.b" are kept. Unlike the constructor, this rewrite is not
            // skipped during application validation.
            if (string.IsNullOrEmpty(_LeftTag.Expression) || _LeftTag.Expression.Contains("."))
            {
                if (string.IsNullOrEmpty(_LeftTag.Expression) || (!_LeftTag.Expression.StartsWith("@") && !_LeftTag.Expression.StartsWith("#")))
                {
                    _LeftTag.Expression = Left.Value.Value.ToString("F0");
                }
            }

            if (string.IsNullOrEmpty(_RightTag.Expression) || _RightTag.Expression.Contains("."))
            {
                if (string.IsNullOrEmpty(_RightTag.Expression) || (!_RightTag.Expression.StartsWith("@") && !_RightTag.Expression.StartsWith("#")))
                {
                    _RightTag.Expression = Right.Value.Value.ToString("F0");
                }
            }

            if (string.IsNullOrEmpty(_TopTag.Expression) || _TopTag.Expression.Contains("."))
            {
                if (string.IsNullOrEmpty(_TopTag.Expression) || (!_TopTag.Expression.StartsWith("@") && !_TopTag.Expression.StartsWith("#")))
                {
                    _TopTag.Expression = Top.Value.Value.ToString("F0");
                }
            }

            if (string.IsNullOrEmpty(_BottomTag.Expression) || _BottomTag.Expression.Contains("."))
            {
                if (string.IsNullOrEmpty(_BottomTag.Expression) || (!_BottomTag.Expression.StartsWith("@") && !_BottomTag.Expression.StartsWith("#")))
                {
                    _BottomTag.Expression = Bottom.Value.Value.ToString("F0");
                }
            }

            // Names and constant rules are reapplied to every tag on each load, whether or not its
            // expression was rewritten.
            _LeftTag.PropertyName = STR_LEFT_NAME;
            _LeftTag.AcceptNumericConstants = true;
            _LeftTag.AcceptStringConstants = false;

            _RightTag.PropertyName = STR_RIGHT_NAME;
            _RightTag.AcceptNumericConstants = true;
            _RightTag.AcceptStringConstants = false;

            _TopTag.PropertyName = STR_TOP_NAME;
            _TopTag.AcceptNumericConstants = true;
            _TopTag.AcceptStringConstants = false;

            _BottomTag.PropertyName = STR_BOTTOM_NAME;
            _BottomTag.AcceptNumericConstants = true;
            _BottomTag.AcceptStringConstants = false;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Hidden from the property grid. Reading returns true if any of the four flags is set.
        /// Writing sets all four to the same value, so assigning false also clears isDirty and
        /// isInitializing.
        /// </summary>
        [Browsable(false)]
        public bool IsLoading
        {
            get
            {
                return isUpdating || isLoading || isInitializing || isDirty;
            }
            set
            {
                isUpdating = value;
                isLoading = value;
                isInitializing = value;
                isDirty = value;
            }
        }

        #endregion
    }
}
