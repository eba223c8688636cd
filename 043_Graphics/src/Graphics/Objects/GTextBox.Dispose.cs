/*
 * Releases a GTextBox's resources through the dispose pattern. When disposing, it removes this
 * object's ProcessPropertyChanged and ProcessPropertyChanging handlers from each property object
 * it holds, disposes that object and clears the field. It then queues release of the WPF layout
 * grid on the grid's dispatcher, drops the label and unhooks the editor's input events. The base
 * Dispose and the disposed flag come last. ApplyPermissions sets the editor's read-only state from
 * PermissionHandler.
 */
using System;
using System.Threading;
using System.Windows.Controls;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Security;
using Kernel.Tag;

// ReSharper disable PossibleNullReferenceException

namespace Graphics.Objects
{
    /// <summary>
    /// Text that can be changed in runtime.
    /// Can be a static string or dynamic information gathered from datapoints or Kernel expresions.
    /// </summary>
    public partial class GTextBox : AbstractGObjectWithActionRotatable, INumberOfDecimals, IEventHandler, IScriptSetText
    {
        /// <summary>
        /// Managed cleanup happens only when disposing is true; a false call skips straight to
        /// base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The guard turns repeat calls into no-ops. Because disposed is set only after
            // base.Dispose returns, an exception from the base leaves the flag false.
            if (!disposed)
            {
                if (disposing)
                {
                    // Each block below follows the same order: unregister the handlers, call
                    // Dispose, then set the field to null.
                    if (foregroundBrush != null)
                    {
                        // The brush's nested Expression carries its own registrations of the two
                        // handlers, so they are removed separately from those on the brush itself.
                        if (foregroundBrush.Expression != null)
                        {
                            foregroundBrush.Expression.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                            foregroundBrush.Expression.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        }

                        foregroundBrush.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        foregroundBrush.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        foregroundBrush.Dispose();
                        foregroundBrush = null;
                    }

                    // The background brush is handled exactly like the foreground brush, including
                    // its nested Expression.
                    if (backgroundBrush != null)
                    {
                        if (backgroundBrush.Expression != null)
                        {
                            backgroundBrush.Expression.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                            backgroundBrush.Expression.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        }

                        backgroundBrush.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        backgroundBrush.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        backgroundBrush.Dispose();
                        backgroundBrush = null;
                    }

                    // The border brush follows the same sequence as the other two brushes.
                    if (borderBrush != null)
                    {
                        if (borderBrush.Expression != null)
                        {
                            borderBrush.Expression.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                            borderBrush.Expression.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        }

                        borderBrush.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        borderBrush.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        borderBrush.Dispose();
                        borderBrush = null;
                    }

                    // The text expression also has AcceptExpression registered for accepted
                    // values, so three subscriptions are removed here, not two.
                    if (expression != null)
                    {
                        expression.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        expression.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        expression.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
                        expression.Dispose();
                        expression = null;
                    }

                    // Font and the settings objects after it each hold only the two change
                    // handlers.
                    if (font != null)
                    {
                        font.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        font.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        font.Dispose();
                        font = null;
                    }

                    if (passwordFlag != null)
                    {
                        passwordFlag.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        passwordFlag.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        passwordFlag.Dispose();
                        passwordFlag = null;
                    }

                    if (selectAllText != null)
                    {
                        selectAllText.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        selectAllText.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        selectAllText.Dispose();
                        selectAllText = null;
                    }

                    if (esignConfig != null)
                    {
                        esignConfig.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        esignConfig.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        esignConfig.Dispose();
                        esignConfig = null;
                    }

                    if (textAlign != null)
                    {
                        textAlign.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        textAlign.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        textAlign.Dispose();
                        textAlign = null;
                    }

                    if (textVerticalAlign != null)
                    {
                        textVerticalAlign.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        textVerticalAlign.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        textVerticalAlign.Dispose();
                        textVerticalAlign = null;
                    }

                    if (textWrapping != null)
                    {
                        textWrapping.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        textWrapping.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        textWrapping.Dispose();
                        textWrapping = null;
                    }

                    if (cornerRadius != null)
                    {
                        cornerRadius.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        cornerRadius.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        cornerRadius.Dispose();
                        cornerRadius = null;
                    }

                    if (decimalsSetting != null)
                    {
                        decimalsSetting.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        decimalsSetting.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        decimalsSetting.Dispose();
                        decimalsSetting = null;
                    }

                    // Besides the two handlers on the limits object, ProcessPropertyChanged is
                    // removed from MaxExpr and MinExpr. Both are dereferenced without a null
                    // check, so they must be non-null whenever valueLimits is.
                    if (valueLimits != null)
                    {
                        valueLimits.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        valueLimits.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        valueLimits.MaxExpr.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        valueLimits.MinExpr.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        valueLimits.Dispose();
                        valueLimits = null;
                    }

                    if (layoutGrid != null)
                    {
                        // The grid's release is queued on the thread that owns it, because WPF
                        // elements may only be touched from their dispatcher thread. Work is
                        // queued only if that thread is alive and its state is exactly Running.
                        // Otherwise ReleaseLayoutGrid is never called and the grid is only
                        // dropped.
                        if (layoutGrid.Dispatcher.Thread.IsAlive && layoutGrid.Dispatcher.Thread.ThreadState == ThreadState.Running)
                        {
                            // The grid is copied to a local so the lambda keeps the current
                            // instance. The field is nulled straight after, before the queued call
                            // can run.
                            Grid grid = layoutGrid;
                            layoutGrid.Dispatcher.BeginInvoke(new Action(() => ReleaseLayoutGrid(grid)));
                        }

                        // The field is cleared whether or not a release was queued.
                        layoutGrid = null;
                    }

                    if (label != null)
                    {
                        // The label is only dereferenced here, not disposed.
                        label = null;
                    }

                    if (editor != null)
                    {
                        // These three handlers are unhooked so the editor no longer calls back
                        // into this disposed object on mouse, focus or key input.
                        editor.PreviewMouseLeftButtonDown -= OnEditorPreviewMouseLeftButtonDown;
                        editor.GotKeyboardFocus -= OnEditorGotKeyboardFocus;
                        editor.PreviewKeyDown -= PreviewKeyDown;
                        editor.Style = null;
                        editor = null;
                    }
                }

                // The base cleanup runs after this class's own cleanup, for both true and false
                // values of disposing.
                base.Dispose(disposing);
                disposed = true;
            }
        }

        /// <summary>
        /// Tries to get the permissions level for this GTextBox.
        /// If the user does not have enough permissions the object will be marked as read-only.
        /// </summary>
        private void ApplyPermissions()
        {
            ((TextBox)editor).IsReadOnly = PermissionHandler.IsReadOnly();
        }
    }
}
