/*
 * Releases a radio button's owned property objects and control hooks, and copies the control's
 * checked value into CheckedState. Dispose(bool) does its own cleanup only on the first call and
 * only when disposing is true. For each property object it follows the same order: remove this
 * button's change handlers, do the same for any nested Expression, then dispose the object and
 * null the field. It then detaches the inner control's event handlers, drops the layout
 * references, and calls base.Dispose on both the managed and the finalizer path.
 */
using System;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Tag;

namespace Graphics.Objects
{
    /// <summary>
    /// RadioButton
    /// </summary>
    public partial class GRadioButton : AbstractGObjectWithActionRotatable, ICloneable, INumberOfDecimals, IEventHandler, IScriptSetText
    {
        #region dispose

        protected override void Dispose(bool disposing)
        {
            // Later calls return here, so each owned object is unregistered and disposed at most
            // once by this method.
            if (disposed) return;
            if (disposing)
            {
                // Handlers are removed before Dispose so that no change notification raised while
                // the object shuts down calls back into this button.
                if (Esign2 != null)
                {
                    Esign2.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    Esign2.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    Esign2.Dispose();
                    Esign2 = null;
                }

                if (Foreground2 != null)
                {
                    Foreground2.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    Foreground2.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    // The nested Expression is detached and disposed before its owner. It is then
                    // set to null, so the owner no longer refers to it when its own Dispose runs.
                    if (Foreground2.Expression != null)
                    {
                        Foreground2.Expression.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        Foreground2.Expression.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        Foreground2.Expression.Dispose();
                        Foreground2.Expression = null;
                    }
                    Foreground2.Dispose();
                    Foreground2 = null;
                }

                if (Background2 != null)
                {
                    Background2.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    Background2.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    if (Background2.Expression != null)
                    {
                        Background2.Expression.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        Background2.Expression.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        Background2.Expression.Dispose();
                        Background2.Expression = null;
                    }
                    Background2.Dispose();
                    Background2 = null;
                }

                if (SelectionBorder2 != null)
                {
                    SelectionBorder2.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    SelectionBorder2.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    if (SelectionBorder2.Expression != null)
                    {
                        SelectionBorder2.Expression.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        SelectionBorder2.Expression.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        SelectionBorder2.Expression.Dispose();
                        SelectionBorder2.Expression = null;
                    }
                    SelectionBorder2.Dispose();
                    SelectionBorder2 = null;
                }

                // The button's own Expression also has GetScreenTags removed, a subscription the
                // property wrappers above do not carry.
                if (Expression != null)
                {
                    Expression.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    Expression.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    Expression.UnregisterScreenTag(GetScreenTags);
                    Expression.Dispose();
                    Expression = null;
                }

                if (TextExpr != null)
                {
                    TextExpr.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    TextExpr.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    // TextExpr and ValueIfSelected2 are the two members that also carry the
                    // AcceptExpression handler, so it is removed alongside the change handlers.
                    TextExpr.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
                    TextExpr.Dispose();
                    TextExpr = null;
                }

                if (Format2 != null)
                {
                    Format2.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    Format2.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    Format2.Dispose();
                    Format2 = null;
                }

                if (ValueIfSelected2 != null)
                {
                    ValueIfSelected2.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    ValueIfSelected2.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    ValueIfSelected2.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
                    ValueIfSelected2.Dispose();
                    ValueIfSelected2 = null;
                }

                if (NumberOfDecimals2 != null)
                {
                    NumberOfDecimals2.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    NumberOfDecimals2.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    NumberOfDecimals2.Dispose();
                    NumberOfDecimals2 = null;
                }

                // LayoutGrid is only dereferenced here, not disposed; CaptionLabel below is
                // treated the same way.
                if (LayoutGrid != null)
                {
                    LayoutGrid = null;
                }

                // Removing the three handlers drops the control's references to this object's
                // methods before the field is cleared.
                if (radioButton != null)
                {
                    radioButton.Checked -= OnRadioButtonChecked;
                    radioButton.Unchecked -= OnRadioButtonUnchecked;
                    radioButton.PreviewMouseLeftButtonDown -= OnRadioButtonPreviewMouseLeftButtonDown;
                    radioButton = null;
                }

                if (CaptionLabel != null)
                {
                    CaptionLabel = null;
                }
            }

            // Base cleanup runs whether disposing is true or false; when it is false, this
            // override only sets the flag afterwards.
            base.Dispose(disposing);
            disposed = true;
        }

        #endregion

        /// <summary>
        /// Reads radioButton directly, so it needs a live control; after Dispose(true) has nulled
        /// the field, a call here throws NullReferenceException.
        /// </summary>
        private void CaptureCheckedState()
        {
            CheckedState = radioButton.IsChecked;
        }
    }
}
