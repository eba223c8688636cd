/*
 * Reacts to edits of a button thickness's four side expressions and provides copying and
 * comparison. When a side's GExpr raises a property-changing event, the handler matches its
 * property name to a side and asks that side's validator whether the change may go ahead. Unless
 * isCreated is set, it then saves the previous value and expression and announces the change to
 * the base container. Clone makes a full copy, Clone(object) keeps only the sides on which two
 * instances agree, and CompareTo tests whether everything matches.
 */
using Kernel.Helpers;
using Editors;
using System.ComponentModel;
using System;

namespace Graphics.Objects.Properties
{
    public partial class GButtonThickness : AbstractPropertyContainer, ICommonProperty
    {
        #region Events
        /// <summary>
        /// Each side runs the same order: the validator check first, then the isCreated guard, so a
        /// vetoed change returns before anything is recorded. The old value and expression are
        /// stored before base.SetChanging is called, so anything it triggers already sees them.
        /// </summary>
        private void HandleSelfPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            // Senders that are not GExpr are ignored, which makes the casts below safe to
            // evaluate.
            if (!(sender is GExpr))
            {
                return;
            }

            if ((sender as GExpr).PropertyName == STR_LEFT_NAME)
            {
                if (!LeftValidator.OnCanChanging())
                {
                    return;
                }

                // While isCreated is set, nothing is recorded and no change is announced.
                if (isCreated)
                {
                    return;
                }

                ChangedByText = true;
                OldLeft = _Left;
                _lastLeft = _LeftTag.Expression;
                base.SetChanging("BTLeft");
                return;
            }


            if ((sender as GExpr).PropertyName == STR_RIGHT_NAME)
            {
                if (!RightValidator.OnCanChanging())
                {
                    return;
                }

                if (isCreated)
                {
                    return;
                }

                ChangedByText = true;
                OldRight = _Right;
                _lastRight = _RightTag.Expression;
                base.SetChanging("BTRight");
                return;
            }

            if ((sender as GExpr).PropertyName == STR_TOP_NAME)
            {
                if (!TopValidator.OnCanChanging())
                {
                    return;
                }

                if (isCreated)
                {
                    return;
                }

                ChangedByText = true;
                // The top side reads and stores through Top2, while the other sides use their
                // backing fields directly.
                OldTop = Top2;
                _lastTop = _TopTag.Expression;
                base.SetChanging("BTTop");
                return;
            }

            if ((sender as GExpr).PropertyName == STR_BOTTOM_NAME)
            {
                if (!BottomValidator.OnCanChanging())
                {
                    return;
                }

                if (isCreated)
                {
                    return;
                }

                ChangedByText = true;
                OldBottom = _Bottom;
                _lastBottom = _BottomTag.Expression;
                base.SetChanging("BTBottom");
                return;
            }
            return;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Each validator and expression is replaced by its Clone() result instead of being shared
        /// with this instance.
        /// </summary>
        public new object Clone()
        {
            GButtonThickness tmp = new GButtonThickness(pressed);

            tmp.LeftValidator = LeftValidator.Clone() as GValidatedPropSizeDouble;
            tmp.RightValidator = RightValidator.Clone() as GValidatedPropSizeDouble;
            tmp.TopValidator = TopValidator.Clone() as GValidatedPropSizeDouble;
            tmp.BottomValidator = BottomValidator.Clone() as GValidatedPropSizeDouble;

            tmp._LeftTag = _LeftTag.Clone() as GExpr;
            tmp._RightTag = _RightTag.Clone() as GExpr;
            tmp._TopTag = _TopTag.Clone() as GExpr;
            tmp._BottomTag = _BottomTag.Clone() as GExpr;


            // The cloned expressions are pointed at the same Container objects as the originals.
            tmp._TopTag.Container = _TopTag.Container;
            tmp._LeftTag.Container = _LeftTag.Container;
            tmp._RightTag.Container = _RightTag.Container;
            tmp._BottomTag.Container = _BottomTag.Container;

            // A side whose validator Value is null keeps its constructed value. For example, if
            // LeftValidator.Value is null, tmp._Left stays as built while the other three sides
            // are still copied.
            double? tmpPropValue = 0.0;

            tmpPropValue = LeftValidator.Value;
            if (tmpPropValue != null)
                tmp._Left = tmpPropValue.Value;

            tmpPropValue = RightValidator.Value;
            if (tmpPropValue != null)
                tmp._Right = tmpPropValue.Value;

            tmpPropValue = TopValidator.Value;
            if (tmpPropValue != null)
                tmp.Top2 = tmpPropValue.Value;

            tmpPropValue = BottomValidator.Value;
            if (tmpPropValue != null)
                tmp._Bottom = tmpPropValue.Value;

            return tmp;
        }

        /// <summary>
        /// Returns null for anything that is not a GButtonThickness. A side takes this instance's
        /// validator value only where both instances hold the same value. An expression is cloned
        /// only where CompareTo returns 0. For example, with Left 5 on both and Right 3 versus 4,
        /// only Left is carried over, and Right keeps its constructed value.
        /// </summary>
        public new object Clone(object obj)
        {
            GButtonThickness tmp;
            double? tmpPropValue = 0.0;

            if (!(obj is GButtonThickness))
                return null;

            GButtonThickness other = (GButtonThickness)obj;

            tmp = new GButtonThickness(pressed);

            if (_Left.Equals(other._Left))
            {
                tmpPropValue = LeftValidator.Value;
                if (tmpPropValue != null)
                    tmp._Left = tmpPropValue.Value;
            }

            if (_Right.Equals(other._Right))
            {
                tmpPropValue = RightValidator.Value;
                if (tmpPropValue != null)
                    tmp._Right = tmpPropValue.Value;
            }

            if (Top2.Equals(other.Top2))
            {
                tmpPropValue = TopValidator.Value;
                if (tmpPropValue != null)
                    tmp.Top2 = tmpPropValue.Value;
            }

            if (_Bottom.Equals(other._Bottom))
            {
                tmpPropValue = BottomValidator.Value;
                if (tmpPropValue != null)
                    tmp._Bottom = tmpPropValue.Value;
            }

            // No Container is reassigned here, unlike in Clone().
            if (_LeftTag.CompareTo(other._LeftTag) == 0)
                tmp._LeftTag = _LeftTag.Clone() as GExpr;

            if (_RightTag.CompareTo(other._RightTag) == 0)
                tmp._RightTag = _RightTag.Clone() as GExpr;

            if (_TopTag.CompareTo(other._TopTag) == 0)
                tmp._TopTag = _TopTag.Clone() as GExpr;

            if (_BottomTag.CompareTo(other._BottomTag) == 0)
                tmp._BottomTag = _BottomTag.Clone() as GExpr;

            return tmp;

        }

        /// <summary>
        /// This is an equality test, not an ordering. It returns 0 only when all four values and
        /// all four expressions match, and 1 otherwise, including for null or another type. It
        /// never returns a negative number.
        /// </summary>
        public int CompareTo(object obj)
        {
            GButtonThickness tmp = obj as GButtonThickness;

            if (tmp == null)
                return 1;

            // Values are compared with exact double inequality, so a difference from rounding
            // alone counts as a mismatch.
            if (tmp._Left != _Left)
                return 1;

            if (tmp._Right != _Right)
                return 1;

            if (tmp.Top2 != Top2)
                return 1;

            if (tmp._Bottom != _Bottom)
                return 1;

            if (tmp._LeftTag.CompareTo(_LeftTag) != 0)
                return 1;

            if (tmp._RightTag.CompareTo(_RightTag) != 0)
                return 1;

            if (tmp._TopTag.CompareTo(_TopTag) != 0)
                return 1;

            if (tmp._BottomTag.CompareTo(_BottomTag) != 0)
                return 1;

            return 0;
        }
        #endregion
    }
}
