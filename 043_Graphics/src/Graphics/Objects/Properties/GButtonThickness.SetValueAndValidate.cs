/*
 * Copies thickness sides from another instance, reports whether any side is in error, and
 * validates the four sides. SetValue takes a GButtonThickness and a side name. A single side name
 * copies that side's value and tag and rewrites the tag expression from the value. A null or empty
 * name copies all four without rewriting expressions. Each copy raises change notifications
 * through SetChanged. HasError and Validate both consult the four tag objects and the four
 * validator objects, and Validate can stop after the tags while the application is being
 * validated.
 */
using Editors;
using Kernel.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Graphics.Objects.Properties
{
    public partial class GButtonThickness : AbstractPropertyContainer, INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, IGraphicProperty, ICommonProperty
    {
        #region Public Methods

        /// <summary>
        /// If newValue is not a GButtonThickness, the as-cast yields null and nothing changes. A
        /// property name other than the four sides or null/empty is also ignored silently.
        /// </summary>
        public void SetValue(object newValue, string propertyName)
        {
            GButtonThickness value = newValue as GButtonThickness;

            if (value != null)
            {
                if (propertyName == "Left")
                {
                    _Left = value._Left;
                    _LeftTag = value._LeftTag;
                    // The copied tag's expression is overwritten with the copied value formatted
                    // with no decimal places, so the tag text follows the numeric value rather
                    // than whatever expression the source tag held.
                    _LeftTag.Expression = value._Left.ToString("F0");
                    SetChanged("BTLeft");
                    // SetNotificationChange runs only when the copied tag is attached to a
                    // container; the display change for the tag is raised either way.
                    if (_LeftTag.Container != null)
                    {
                        SetNotificationChange();
                    }
                    SetChanged("DisplayBTLeftTag");
                }
                else if (propertyName == "Right")
                {
                    _Right = value._Right;
                    _RightTag = value._RightTag;
                    _RightTag.Expression = value._Right.ToString("F0");
                    SetChanged("BTRight");
                    if (_RightTag.Container != null)
                    {
                        SetNotificationChange();
                    }
                    SetChanged("DisplayBTRightTag");
                }
                else if (propertyName == "Top")
                {
                    Top2 = value.Top2;
                    _TopTag = value._TopTag;
                    _TopTag.Expression = value.Top2.ToString("F0");
                    SetChanged("BTTop");
                    if (_TopTag.Container != null)
                    {
                        SetNotificationChange();
                    }
                    SetChanged("DisplayBTTopTag");
                }
                else if (propertyName == "Bottom")
                {
                    _Bottom = value._Bottom;
                    _BottomTag = value._BottomTag;
                    _BottomTag.Expression = value._Bottom.ToString("F0");
                    SetChanged("BTBottom");
                    if (_BottomTag.Container != null)
                    {
                        SetNotificationChange();
                    }
                    SetChanged("DisplayBTBottomTag");
                }
                else if (propertyName == null || propertyName.Length == 0)
                {
                    _Left = value._Left;
                    _LeftTag = value._LeftTag;
                    SetChanged("BTLeft");

                    _Right = value._Right;
                    _RightTag = value._RightTag;
                    SetChanged("BTRight");

                    Top2 = value.Top2;
                    _TopTag = value._TopTag;
                    SetChanged("BTTop");

                    _Bottom = value._Bottom;
                    _BottomTag = value._BottomTag;
                    SetChanged("BTBottom");

                    // Here SetNotificationChange needs all four tags to have a container; if any
                    // one lacks it, no notification change is raised, though the other change
                    // events still fire.
                    if (_LeftTag.Container != null && _RightTag.Container != null && _TopTag.Container != null && _BottomTag.Container != null)
                    {
                        SetNotificationChange();
                    }

                    SetChanged("DisplayBTLeftTag");
                    SetChanged("DisplayBTRightTag");
                    SetChanged("DisplayBTTopTag");
                    SetChanged("DisplayBTBottomTag");
                }
            }
        }

        [Browsable(false)]
        public bool IsCommonPropertyEqual
        {
            get
            {
                return isCommonPropertyEqual;
            }
            set
            {
                // The change event fires only on an actual transition, so assigning the current
                // value again raises nothing.
                if (isCommonPropertyEqual != value)
                {
                    isCommonPropertyEqual = value;
                    SetChanged("IsCommonPropertyEqual");
                }
            }

        }
        /// <summary>
        /// Intentionally empty here; derived classes can override it to copy validation handlers
        /// onto the target.
        /// </summary>
        public virtual void CloneValidationEvents(object oTargetObject)
        {
        }

        [Browsable(false)]
        public bool HasError
        {
            // Validators are checked before tags, and the first error found returns true; false
            // requires all eight to report no error.
            get
            {
                if (LeftValidator.HasError)
                {
                    return true;
                }

                if (RightValidator.HasError)
                {
                    return true;
                }

                if (TopValidator.HasError)
                {
                    return true;
                }

                if (BottomValidator.HasError)
                {
                    return true;
                }

                if (_LeftTag.HasError)
                {
                    return true;
                }

                if (_RightTag.HasError)
                {
                    return true;
                }

                if (_TopTag.HasError)
                {
                    return true;
                }

                if (_BottomTag.HasError)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// The text and propertyName arguments are not read; each side validates with its own
        /// expression and its side-name constant, and filePath is not passed on.
        /// </summary>
        public virtual bool Validate(string text, ref List<Kernel.Messages.MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
        {
            bool bResult = true;

            // The first result is assigned and the rest combined with &=, which does not
            // short-circuit, so every check still runs after a failure and all messages collect in
            // errors.
            bResult = _LeftTag.Validate(_LeftTag.Expression, ref errors, STR_LEFT_NAME, objectName, fileName);

            bResult &= _RightTag.Validate(_RightTag.Expression, ref errors, STR_RIGHT_NAME, objectName, fileName);

            bResult &= _TopTag.Validate(_TopTag.Expression, ref errors, STR_TOP_NAME, objectName, fileName);

            bResult &= _BottomTag.Validate(_BottomTag.Expression, ref errors, STR_BOTTOM_NAME, objectName, fileName);

            // During whole-application validation only the tag expressions are checked; the
            // numeric validator checks below are skipped.
            if(Kernel.Logic.LogicalCompiler.ValidatingApplication)
                return bResult;

            // Each validator checks its current value converted to text, so it validates the
            // stored number, not the tag expression.
            bResult &= LeftValidator.Validate(LeftValidator.Value.ToString(), ref errors, STR_LEFT_NAME, objectName, fileName);

            bResult &= RightValidator.Validate(RightValidator.Value.ToString(), ref errors, STR_RIGHT_NAME, objectName, fileName);

            bResult &= TopValidator.Validate(TopValidator.Value.ToString(), ref errors, STR_TOP_NAME, objectName, fileName);

            bResult &= BottomValidator.Validate(BottomValidator.Value.ToString(), ref errors, STR_BOTTOM_NAME, objectName, fileName);

            return bResult;
        }
        #endregion
    }
}
