/*
 * Sends property-change notifications from the text box's child property objects to the matching
 * visual update and to a SetChanged call naming the changed property. It also recomputes
 * LimitStatus by parsing the expression text and checking it against the value limits.
 * OnInnerPropertyChanged tests the sender against each child in a fixed order and returns after
 * the first match. Anything unmatched goes to base.ProcessPropertyChanged. Toggling the password
 * flag swaps the editor control inside layoutGrid, so the style and alignment refresh that follows
 * applies to the new control.
 */
using ConfigSuite;
using ConfigSuite.AttributeHelper;
using Graphics.Objects.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Graphics.Objects
{
    /// <summary>
    /// Implementation of TextBox Component
    /// </summary>
    public partial class GTextBox : AbstractGObjectWithActionRotatable, INumberOfDecimals, Kernel.Tag.IEventHandler, IScriptSetText
    {
        /// <summary>
        /// OnInnerPropertyChanged
        /// </summary>
        private void OnInnerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Notifications are dropped until the component exists, and "IsCommonPropertyEqual"
            // changes are never handled here.
            if (_component == null || e.PropertyName == "IsCommonPropertyEqual")
            {
                return;
            }

            // For expression or font, "AcceptReservedWords" and "Error" changes skip the text
            // rebuild and fall through to the later checks. The password branch excludes only
            // "AcceptReservedWords".
            if ((sender == expression || sender == font) && e.PropertyName != "AcceptReservedWords" && e.PropertyName != "Error")
            {
                UpdateText();

                // An expression change returns before the font-family step, so only font changes
                // reach it.
                if (sender == expression)
                {
                    SetChanged("Expression");
                    return;
                }

                // Only a TextBox editor receives the font family here; a PasswordBox editor is
                // left as it is.
                if (editor is TextBox textBox)
                {
                    textBox.FontFamily = font.GetFontFamily();
                }
                SetChanged("Format");
                return;
            }

            if (sender == passwordFlag && e.PropertyName != "AcceptReservedWords")
            {
                if (passwordFlag.Value)
                {
                    // The old editor is removed and the new one is inserted at index 0 so the
                    // editor stays the first child of layoutGrid in either mode.
                    layoutGrid.Children.Remove(editor);
                    editor = new PasswordBox();
                    ((PasswordBox)editor).VerticalContentAlignment = VerticalAlignment.Center;
                    layoutGrid.Children.Insert(0, editor);
                }
                else
                {
                    layoutGrid.Children.Remove(editor);
                    editor = new TextBox();
                    layoutGrid.Children.Insert(0, editor);
                }

                // Value limits are disabled whenever the editor is a password box. Text, style and
                // alignment are then reapplied because the editor is a fresh control, and both
                // Expression and Password are reported.
                valueLimits.IsPropEnabled = !passwordFlag.Value;
                UpdateText();
                UpdateTextBoxStyle();
                UpdateTextAlignment();
                SetChanged("Expression");
                SetChanged("Password");
                return;
            }

            // A change on the brush object applies its SelectedBrush. A change on its Expression,
            // handled next, applies the dynamic brush instead.
            if (sender == foregroundBrush)
            {
                Control control = GetEditorControl();
                if (control != null)
                {
                    control.Foreground = foregroundBrush.SelectedBrush;
                }
                SetChanged("Foreground");
                return;
            }

            if (sender == foregroundBrush.Expression)
            {
                if (foregroundBrush.IsDynamic)
                {
                    // If ConvertToBrush returns null, the control keeps its current foreground and
                    // DynamicChanged stays unset, but the change is still reported.
                    Brush brush = foregroundBrush.ConvertToBrush(true);
                    if (brush != null)
                    {
                        Control control = GetEditorControl();
                        if (control != null)
                        {
                            control.Foreground = brush;
                        }
                        foregroundBrush.DynamicChanged = true;
                    }
                }
                SetChanged("Foreground.Expression");
                return;
            }

            if (sender == backgroundBrush)
            {
                Control control = GetEditorControl();
                if (control != null)
                {
                    control.Background = backgroundBrush.SelectedBrush;
                    // The GIF background is created after Background is assigned, using the same
                    // control.
                    backgroundBrush.CreateGifBackground(control);
                }
                SetChanged("Background");
                return;
            }

            if (sender == backgroundBrush.Expression)
            {
                if (backgroundBrush.IsDynamic)
                {
                    Brush brush = backgroundBrush.ConvertToBrush(true);
                    if (brush != null)
                    {
                        Control control = GetEditorControl();
                        if (control != null)
                        {
                            control.Background = brush;
                            backgroundBrush.CreateGifBackground(control);
                        }
                        // DynamicChanged is set even when no editor control is found, provided a
                        // brush was produced.
                        backgroundBrush.DynamicChanged = true;
                    }
                }
                SetChanged("Background.Expression");
                return;
            }

            if (sender == borderBrush)
            {
                Control control = GetEditorControl();
                if (control != null)
                {
                    control.BorderBrush = borderBrush.SelectedBrush;
                }
                SetChanged("BorderBrush");
                return;
            }

            if (borderBrush != null && sender == borderBrush.Expression)
            {
                if (borderBrush.IsDynamic)
                {
                    Brush brush = borderBrush.ConvertToBrush(true);
                    if (brush != null)
                    {
                        Control control = GetEditorControl();
                        if (control != null)
                        {
                            control.BorderBrush = brush;
                        }
                        borderBrush.DynamicChanged = true;
                    }
                }
                SetChanged("BorderBrush.Expression");
                return;
            }

            // Horizontal and vertical alignment share UpdateTextAlignment but report different
            // property names.
            if (sender == textAlign)
            {
                UpdateTextAlignment();
                SetChanged("TextAlign");
                return;
            }

            if (sender == textVerticalAlign)
            {
                UpdateTextAlignment();
                SetChanged("TextVerticalAlign");
                return;
            }

            if (sender == textWrapping)
            {
                UpdateTextBoxStyle();
                SetChanged("TextWrapping");
                return;
            }

            if (sender == selectAllText)
            {
                SetChanged("SelectAllText");
                return;
            }

            if (sender == esignConfig)
            {
                SetChanged("Esign");
                return;
            }

            if (sender == cornerRadius)
            {
                UpdateTextBoxStyle();
                SetChanged("CornerRadius");
                return;
            }

            if (sender == decimalsSetting)
            {
                SetChanged("NumberOfDecimals");
                return;
            }

            // Changes to the limits object itself are reported as ValueLimits. Edits to its Min or
            // Max expressions, handled next, only recompute LimitStatus and raise no SetChanged.
            if (sender == valueLimits)
            {
                SetChanged("ValueLimits");
                return;
            }

            if ((sender == valueLimits.MinExpr || sender == valueLimits.MaxExpr))
            {
                UpdateLimitStatus();
                return;
            }

            // Any sender not matched above is handled by the base class.
            base.ProcessPropertyChanged(sender, e);
        }

        /// <summary>
        /// The expression text is parsed according to its type and LimitStatus is set from InRange.
        /// An unparsable text always gives false. Parsing uses the current culture's number format.
        /// </summary>
        public void UpdateLimitStatus()
        {
            var expr= expression.Expression;
            if (expression.IsDecimal)
            {
                bool parsed = double.TryParse(expr, out var value);
                // With decimal expressions, "12.5" parses to 12.5 and is passed to InRange, while
                // "abc" fails to parse and LimitStatus becomes false without InRange being called.
                LimitStatus = parsed ? valueLimits.InRange(value) : false;
            }

            else if (expression.IsNumeric)
            {

                // Numeric expressions use int.TryParse, so "12.5" fails to parse and LimitStatus
                // is false even if 12.5 lies within the limits.
                var parsed = int.TryParse(expr, out var value);
                LimitStatus = parsed && valueLimits.InRange(value);
            }
            else
            {
                // Any other expression type is still parsed as a double, so non-numeric text
                // always yields false.
                var parsed= double.TryParse(expr, out var value);  // For String Based value limit implementation
                LimitStatus = parsed && valueLimits.InRange(value);
            }

        }
    }

}
