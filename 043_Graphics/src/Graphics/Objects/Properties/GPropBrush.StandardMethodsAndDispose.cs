/*
 * The brush property's comparison, value copy, validation and teardown. CompareTo works as an
 * equality test that SetValue uses to skip copying when nothing differs. SetValue copies
 * dynamic-fill settings, brush, picture URI, mode flags, expression and dynamic colour list from
 * another GPropBrush, with InUndoRedo flags raised on this object and on Expression while the
 * expression and colour list change. HasError and Validate check only the two expressions. Dispose
 * detaches handlers from the dynamic colour collection, disposes the items and both expressions,
 * and then sets a flag that makes repeat calls return at once.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

using Kernel.Helpers;
using Kernel.Messages;

using Editors;
using WPFHelpers;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using XamlAnimatedGif;

namespace Graphics.Objects.Properties
{
    public partial class GPropBrush : AbstractPropertyContainer, ICloneable, IComparable, IGraphicProperty, ICommonProperty, ITooltip
    {
        #region Standard Operators and Methods
        /// <summary>
        /// Returns only 0 or 1, never a negative value, so it serves as an equality test rather
        /// than an ordering. Checks run in sequence and the first difference found returns 1. A
        /// null or non-GPropBrush argument also gives 1. Only when every checked setting matches
        /// does it reach 0.
        /// </summary>
        public int CompareTo(Object obj)
        {

            GPropBrush objOther = obj as GPropBrush;

            if (objOther == null)
                return 1;

            if (BrushesEquals(objOther.SelectedBrush) && objOther.IsDynamic == IsDynamic)
            {

            }
            else
            {
                return 1;
            }

            if (objOther.IsFillDynamic != IsFillDynamic)
            {
                return 1;
            }

            if (BrushesEquals(objOther.dynamicFillBackground, DynamicFillBackground))
            {

            }
            else
            {
                return 1;
            }

            if (BrushesEquals(objOther.dynamicFillColor, DynamicFill))
            {

            }
            else
            {
                return 1;
            }

            if (objOther.DynamicFillTag.Equals(DynamicFillTag))
            {

            }
            else
            {
                return 1;
            }

            // The match needs the other object's value to be a bool equal to this object's value,
            // so a value that is not a bool counts as a difference.
            if (objOther.DynamicFillUseTagLimits is bool b && b.Equals(DynamicFillUseTagLimits))
            {

            }
            else
            {
                return 1;
            }

            if (objOther.DynamicFillMinValue.Equals(DynamicFillMinValue))
            {

            }
            else
            {
                return 1;
            }

            if (objOther.DynamicFillMaxValue.Equals(DynamicFillMaxValue))
            {

            }
            else
            {
                return 1;
            }

            if (objOther.dynamicFillOrientation.Equals(DynamicFillOrientation))
            {

            }
            else
            {
                return 1;
            }

            if (objOther.dynamicFillFlip.Equals(DynamicFillFlip))
            {

            }
            else
            {
                return 1;
            }

            if (objOther.UriToPicture == UriToPicture)
            {

            }
            else
            {
                return 1;
            }

            if (objOther.Expression.Expression.Equals(Expression.Expression))
            {

            }
            else
            {
                return 1;
            }

            // Comparison of the dynamic colour list is delegated to IsDynamicColorsEquals.
            if (IsDynamicColorsEquals(objOther.DynamicColors))
            {

            }
            else
            {
                return 1;
            }

            if (objOther.ExprMTVItem.Expression.Equals(ExprMTVItem.Expression))
            {

            }
            else
            {
                return 1;
            }

            return 0;
        }


        /// <summary>
        /// A newValue that is not a GPropBrush copies nothing and only refreshes the image source.
        /// </summary>
        public void SetValue(Object newValue, string propertyName)
        {
            GPropBrush objSource = newValue as GPropBrush;

            if (objSource != null)
            {
                // Nothing differs, so the copy is skipped and only the image source is refreshed.
                if (CompareTo(objSource) == 0)
                {
                    UpdateImageSource();
                    return;
                }

                // When either brush has a dynamic fill, the fill settings are copied while the old
                // fill mode is still in force, before IsFillDynamic is taken from the source
                // further down.
                if (IsFillDynamic || objSource.IsFillDynamic)
                {
                    DynamicFillBackground = objSource.DynamicFillBackground;
                    DynamicFill = objSource.DynamicFill;
                    DynamicFillTag = objSource.DynamicFillTag;
                    DynamicFillUseTagLimits = objSource.DynamicFillUseTagLimits;
                    DynamicFillMinValue = objSource.DynamicFillMinValue;
                    DynamicFillMaxValue = objSource.DynamicFillMaxValue;
                    DynamicFillOrientation = objSource.DynamicFillOrientation;
                    DynamicFillFlip = objSource.DynamicFillFlip;
                }

                SelectedBrush = objSource.SelectedBrush;
                UriToPicture = objSource.UriToPicture;

                // The collection's change handlers are detached before the mode flags and the
                // colour list are replaced.
                dynamicColorColumns.UnregisterOnCollectionChanged(OnDynamicColorsCollectionChanged);
                dynamicColorColumns.UnregisterOnPropertyChanging(OnDynamicColorsChanging);

                IsDynamic = objSource.IsDynamic;
                IsFillDynamic = objSource.IsFillDynamic;
                SetNotificationChanges(false);

                // Both this object and Expression are marked as in undo/redo until the expression
                // and colour list are replaced, and both flags are cleared afterwards.
                InUndoRedo = true;
                Expression.InUndoRedo = true;

                if (IsDynamic)
                {
                    Expression.Expression = objSource.Expression.Expression;

                    // In dynamic mode the brush copied earlier is overridden by the first dynamic
                    // colour's Color when the list has any entries. For example, with colours
                    // [red, blue] SelectedBrush becomes red. With an empty list the copied brush
                    // stays.
                    DynamicColors.SetCollection(objSource.DynamicColors);
                    if (dynamicColorColumns.Count > 0)
                        SelectedBrush = dynamicColorColumns[0].Color;
                }
                else
                {
                    // In static mode the expression is emptied and any dynamic colours are cleared
                    // before the source brush is set again.
                    Expression.Expression = "";

                    if (DynamicColors.Count != 0)
                        DynamicColors.Clear();
                    SelectedBrush = objSource.SelectedBrush;
                }

                Expression.InUndoRedo = false;
                InUndoRedo = false;
            }

            UpdateImageSource();
        }

        /// <summary>
        /// Backed by defaultsApplied. A change notification is raised only when the assigned value
        /// differs from the stored one, so repeated equal assignments are silent.
        /// </summary>
        [Browsable(false)]
        public bool IsCommonPropertyEqual
        {
            get
            {
                return defaultsApplied;
            }
            set
            {
                if (defaultsApplied != value)
                {
                    defaultsApplied = value;
                    SetChanged(nameof(IsCommonPropertyEqual));
                }
            }
        }

        public virtual void CloneValidationEvents(Object oTargetObject)
        {

        }

        /// <summary>
        /// True when either the main expression or the ExprMTVItem expression reports an error.
        /// </summary>
        [Browsable(false)]
        public bool HasError
        {
            get
            {
                if (_expression.HasError)
                    return true;

                if (_exprMTVItem.HasError)
                    return true;

                return false;
            }
        }
        public virtual bool Validate(string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
        {
            if (dynamicFillVisibility != Visibility.Visible) // if property is not visible, it is not validated too
                return true;

            // The non-short-circuit & makes both validators run even when the first one fails, so
            // errors from both expressions are added to the list.
            return _expression.Validate(_expression.Expression, ref errors, propertyName, objectName, fileName, "")
                & _exprMTVItem.Validate(_exprMTVItem.Expression, ref errors, propertyName, objectName, fileName, "");
        }

        /// <summary>
        /// Raises a change notification for "TooltipName" so anything bound to it reads the tooltip
        /// again.
        /// </summary>
        public void UpdateTooltip()
        {
            SetChanged("TooltipName");
        }
        #endregion

        #region Dispose methods
        /// <summary>
        /// Runs the managed cleanup, then suppresses finalization for this object.
        /// </summary>
        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            // isBrushInitialized is set at the end of this method, so every call after the first
            // returns here without doing anything.
            if (isBrushInitialized)
                return;

            if (disposing)
            {
                if (dynamicColorColumns != null)
                {
                    dynamicColorColumns.UnregisterOnCollectionChanged(OnDynamicColorsCollectionChanged);
                    dynamicColorColumns.UnregisterOnPropertyChanging(OnDynamicColorsChanging);

                    // Each colour item's handlers are detached before the item is disposed and its
                    // slot set to null, and the list is cleared afterwards.
                    for (int i = 0; i < dynamicColorColumns.Count; i++)
                    {
                        dynamicColorColumns[i].UnregisterOnPropertyChanged(OnDynamicColorPropertyChanged);
                        dynamicColorColumns[i].UnregisterOnPropertyChanging(OnDynamicColorPropertyChanging);
                        dynamicColorColumns[i].Dispose();
                        dynamicColorColumns[i] = null;
                    }

                    dynamicColorColumns.Clear();
                    dynamicColorColumns = null;
                }

                if (_expression != null)
                {
                    _expression.Dispose();
                    _expression = null;
                }

                if (_exprMTVItem != null)
                {
                    _exprMTVItem.Dispose();
                    _exprMTVItem = null;
                }

                // References are dropped so the brush, fill colours, tag and URI are no longer
                // held by this object.
                dynamicFillColor = null;
                dynamicFillBackground = null;
                dynamicFillTag = null;
                m_Brush = null;
                m_sUriToPicture = null;
            }

            // The base cleanup runs even when disposing is false. The flag is set only after it
            // returns.
            base.Dispose(disposing);
            isBrushInitialized = true;
        }
        #endregion
    }
}
