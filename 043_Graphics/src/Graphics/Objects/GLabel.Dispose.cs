/*
 * Tears down a label graphic object once. On an explicit dispose, it walks the label's property
 * objects and expressions in a fixed order. For each one it detaches this label's change handlers,
 * disposes the object and clears the field. It also releases the WPF text box on that box's
 * dispatcher thread. Whether or not disposing is true, the base class dispose then runs, and only
 * after that is the shared disposed flag set.
 */
using ConfigSuite;
using ConfigSuite.AttributeHelper;
using DynamicExpresso;
using Graphics.Objects.Properties;
using Kernel.Tag;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace Graphics.Objects
{
    public partial class GLabel
        : AbstractGObjectWithActionRotatable, INumberOfDecimals, IEventHandler, IScriptSetText
    {
        /// <summary>
        /// Horizontal text placement choices for the label; the enum is nested inside GLabel, so
        /// outside code refers to it as GLabel.LabelTextAlignment.
        /// </summary>
        public enum LabelTextAlignment
        {
            Left,
            Center,
            Right,
            Justify,
        }
        /// <summary>
        /// Vertical text placement choices, likewise nested inside GLabel.
        /// </summary>
        public enum LabelTextVerticalAlignment
        {
            Top,
            Center,
            Bottom,
        }

        #region Dispose

        /// <summary>
        /// Overrides the base dispose. The first call does the work; every later call is skipped by
        /// the disposed check, including the call to base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The flag is set only at the end of this block, so if any step inside throws, a later
            // call will try the teardown again.
            if (!disposed)
            {
                // When disposing is false, none of the member objects are touched, and only
                // base.Dispose runs and the flag is set.
                if (disposing)
                {
                    if (foreground != null)
                    {
                        // A fresh delegate instance still removes the earlier subscription,
                        // because .NET delegates are equal when their target and method are equal.
                        foreground.UnregisterOnPropertyChanged(
                            new System.ComponentModel.PropertyChangedEventHandler(ProcessPropertyChanged));
                        foreground.UnregisterOnPropertyChanging(
                            new System.ComponentModel.PropertyChangingEventHandler(ProcessPropertyChanging));
                        // The expression held by foreground gets the same three unsubscriptions as
                        // the label's own expression. It is disposed and set to null before
                        // foreground.Dispose runs, so that call sees no expression attached.
                        if (foreground.Expression != null)
                        {
                            foreground.Expression.UnregisterOnPropertyChanged(
                                new System.ComponentModel.PropertyChangedEventHandler(ProcessPropertyChanged));
                            foreground.Expression.UnregisterOnPropertyChanging(
                                new System.ComponentModel.PropertyChangingEventHandler(ProcessPropertyChanging));
                            foreground.Expression.UnregisterOnAcceptExpressionValueEvent(
                                new AcceptExpressionValueHandler(AcceptExpression));
                            foreground.Expression.Dispose();

                            foreground.Expression = null;
                        }
                        // The field is cleared after disposal, so a later null check in this
                        // method or elsewhere treats the foreground as gone.
                        foreground.Dispose();
                        foreground = null;
                    }

                    // Same sequence as for foreground: nested expression first, then the property
                    // object itself.
                    if (background != null)
                    {
                        background.UnregisterOnPropertyChanged(
                            new System.ComponentModel.PropertyChangedEventHandler(ProcessPropertyChanged));
                        background.UnregisterOnPropertyChanging(
                            new System.ComponentModel.PropertyChangingEventHandler(ProcessPropertyChanging));
                        if (background.Expression != null)
                        {
                            background.Expression.UnregisterOnPropertyChanged(
                                new System.ComponentModel.PropertyChangedEventHandler(ProcessPropertyChanged));
                            background.Expression.UnregisterOnPropertyChanging(
                                new System.ComponentModel.PropertyChangingEventHandler(ProcessPropertyChanging));
                            background.Expression.UnregisterOnAcceptExpressionValueEvent(
                                new AcceptExpressionValueHandler(AcceptExpression));
                            background.Expression.Dispose();

                            background.Expression = null;
                        }
                        background.Dispose();
                        background = null;
                    }

                    // The label's own expression also feeds AcceptExpression, so that third
                    // handler is removed along with the two property handlers.
                    if (expression != null)
                    {
                        expression.UnregisterOnPropertyChanged(
                            new System.ComponentModel.PropertyChangedEventHandler(ProcessPropertyChanged));
                        expression.UnregisterOnPropertyChanging(
                            new System.ComponentModel.PropertyChangingEventHandler(ProcessPropertyChanging));
                        expression.UnregisterOnAcceptExpressionValueEvent(
                            new AcceptExpressionValueHandler(AcceptExpression));
                        expression.Dispose();
                        expression = null;
                    }

                    // The url object is handled like the label's expression, including the
                    // AcceptExpression handler.
                    if (url != null)
                    {
                        url.UnregisterOnPropertyChanged(
                            new System.ComponentModel.PropertyChangedEventHandler(ProcessPropertyChanged));
                        url.UnregisterOnPropertyChanging(
                            new System.ComponentModel.PropertyChangingEventHandler(ProcessPropertyChanging));
                        url.UnregisterOnAcceptExpressionValueEvent(
                            new AcceptExpressionValueHandler(AcceptExpression));
                        url.Dispose();
                        url = null;
                    }

                    // For format, only the two property handlers are removed, in
                    // changing-then-changed order; no AcceptExpression subscription is removed
                    // here.
                    if (format != null)
                    {
                        format.UnregisterOnPropertyChanging(
                                new System.ComponentModel.PropertyChangingEventHandler(ProcessPropertyChanging));
                        format.UnregisterOnPropertyChanged(
                            new System.ComponentModel.PropertyChangedEventHandler(ProcessPropertyChanged));
                        format.Dispose();
                        format = null;
                    }

                    // WrapEnabled is disposed and cleared without any handler being unregistered
                    // from it.
                    if (WrapEnabled != null)
                    {
                        WrapEnabled.Dispose();
                        WrapEnabled = null;
                    }

                    // The text wrapping, alignment, corner radius and decimal-count properties
                    // that follow all use the same two-handler removal, then Dispose, then null.
                    if (textWrapping != null)
                    {
                        textWrapping.UnregisterOnPropertyChanged(
                            new System.ComponentModel.PropertyChangedEventHandler(ProcessPropertyChanged));
                        textWrapping.UnregisterOnPropertyChanging(
                            new System.ComponentModel.PropertyChangingEventHandler(ProcessPropertyChanging));
                        textWrapping.Dispose();
                        textWrapping = null;
                    }

                    if (textAlign != null)
                    {
                        textAlign.UnregisterOnPropertyChanged(
                            new System.ComponentModel.PropertyChangedEventHandler(ProcessPropertyChanged));
                        textAlign.UnregisterOnPropertyChanging(
                            new System.ComponentModel.PropertyChangingEventHandler(ProcessPropertyChanging));
                        textAlign.Dispose();
                        textAlign = null;
                    }

                    if (textVerticalAlign != null)
                    {
                        textVerticalAlign.UnregisterOnPropertyChanged(
                            new System.ComponentModel.PropertyChangedEventHandler(ProcessPropertyChanged));
                        textVerticalAlign.UnregisterOnPropertyChanging(
                            new System.ComponentModel.PropertyChangingEventHandler(ProcessPropertyChanging));
                        textVerticalAlign.Dispose();
                        textVerticalAlign = null;
                    }

                    if (cornerRadius != null)
                    {
                        cornerRadius.UnregisterOnPropertyChanged(
                            new System.ComponentModel.PropertyChangedEventHandler(ProcessPropertyChanged));
                        cornerRadius.UnregisterOnPropertyChanging(
                            new System.ComponentModel.PropertyChangingEventHandler(ProcessPropertyChanging));
                        cornerRadius.Dispose();
                        cornerRadius = null;
                    }

                    if (numberOfDecimals != null)
                    {
                        numberOfDecimals.UnregisterOnPropertyChanged(
                            new System.ComponentModel.PropertyChangedEventHandler(ProcessPropertyChanged));
                        numberOfDecimals.UnregisterOnPropertyChanging(
                            new System.ComponentModel.PropertyChangingEventHandler(ProcessPropertyChanging));
                        numberOfDecimals.Dispose();
                        numberOfDecimals = null;
                    }

                    // The grid reference is only dropped; it is not disposed or detached from any
                    // parent here.
                    if (LabelGrid != null)
                    {
                        LabelGrid = null;
                    }

                    if (textBox != null)
                    {
                        // WPF elements must be changed on their owning thread. The Style reset is
                        // therefore marshalled through the box's Dispatcher, and only when that
                        // thread is alive and running; otherwise the reset is skipped.
                        if (textBox.Style != null && textBox.Dispatcher != null && textBox.Dispatcher.Thread.IsAlive && textBox.Dispatcher.Thread.ThreadState == System.Threading.ThreadState.Running)
                        {
                            // Invoke is synchronous, so the style is null before the event
                            // handlers below are removed.
                            textBox.Dispatcher.Invoke(delegate
                            {
                                textBox.Style = null;
                            });
                        }

                        // Removing these two handlers breaks the references from the text box's
                        // events back to this label.
                        textBox.KeyUp -= OnTextBoxKeyUp;
                        textBox.LostFocus -= LostFocus;

                        textBox = null;
                    }

                }

                // The base dispose runs on both the disposing and non-disposing paths, after all
                // of this label's own members are released.
                base.Dispose(disposing);
                // Set only after base.Dispose returns, so an exception from the base leaves the
                // object marked as not disposed.
                disposed = true;
            }
        }

        #endregion
    }
}
