using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Graphics.Objects
{
    public partial class GTextBox
    {
        /// <summary>The editor (TextBox, or PasswordBox in password mode) as a Control.</summary>
        private Control GetEditorControl()
        {
            return editor as Control;
        }

        /// <summary>The element the object shows: the editor.</summary>
        public FrameworkElement GetFrameworkElement()
        {
            return editor;
        }

        public bool HasEsign()
        {
            return esignConfig is null ? false : esignConfig.HasEsign;
        }

        /// <summary>
        /// Value limits of the page's text box wrapper: the object its OnChange reads as
        /// valueLimits (enabled, min, max).
        /// </summary>
        public string HTMLValueLimits
        {
            get
            {
                if (valueLimits == null)
                    return "null";
                string min = valueLimits.ParsedMin?.ToString(CultureInfo.InvariantCulture) ?? "null";
                string max = valueLimits.ParsedMax?.ToString(CultureInfo.InvariantCulture) ?? "null";
                return "{ enabled: " + valueLimits.Enabled.ToString().ToLower() + ", min: " + min + ", max: " + max + " }";
            }
        }

        /// <summary>
        /// Applies wrapping (options Wrap, NoWrap, WrapWithOverflow) and corner radius to the editor.
        /// </summary>
        private void UpdateTextBoxStyle()
        {
            Control control = GetEditorControl();
            if (control == null)
                return;
            if (control is TextBox textBox)
            {
                switch (textWrapping.SelectedIndex)
                {
                    case 0:
                        textBox.TextWrapping = System.Windows.TextWrapping.Wrap;
                        break;
                    case 2:
                        textBox.TextWrapping = System.Windows.TextWrapping.WrapWithOverflow;
                        break;
                    default:
                        textBox.TextWrapping = System.Windows.TextWrapping.NoWrap;
                        break;
                }
            }
            // The border of the editor's template takes the radius through an implicit style.
            Style borderStyle = new Style(typeof(Border));
            borderStyle.Setters.Add(new Setter(Border.CornerRadiusProperty, new CornerRadius(cornerRadius == null ? 0 : cornerRadius.CornerRadius)));
            control.Resources[typeof(Border)] = borderStyle;
        }

        /// <summary>
        /// Applies the horizontal (Left, Center, Right, Justify) and vertical (Top, Center, Bottom)
        /// text alignment to the editor.
        /// </summary>
        private void UpdateTextAlignment()
        {
            Control control = GetEditorControl();
            if (control == null)
                return;
            TextBoxTextAlignment horizontal = (TextBoxTextAlignment)System.Math.Max(0, textAlign.SelectedIndex);
            if (control is TextBox textBox)
            {
                textBox.TextAlignment = horizontal switch
                {
                    TextBoxTextAlignment.Center => TextAlignment.Center,
                    TextBoxTextAlignment.Right => TextAlignment.Right,
                    TextBoxTextAlignment.Justify => TextAlignment.Justify,
                    _ => TextAlignment.Left
                };
            }
            else
            {
                control.HorizontalContentAlignment = horizontal switch
                {
                    TextBoxTextAlignment.Center => HorizontalAlignment.Center,
                    TextBoxTextAlignment.Right => HorizontalAlignment.Right,
                    TextBoxTextAlignment.Justify => HorizontalAlignment.Stretch,
                    _ => HorizontalAlignment.Left
                };
            }
            control.VerticalContentAlignment = (TextBoxTextVerticalAlignment)System.Math.Max(0, textVerticalAlign.SelectedIndex) switch
            {
                TextBoxTextVerticalAlignment.Top => VerticalAlignment.Top,
                TextBoxTextVerticalAlignment.Bottom => VerticalAlignment.Bottom,
                _ => VerticalAlignment.Center
            };
        }

        /// <summary>Releases the children of a layout grid this object no longer holds.</summary>
        private static void ReleaseLayoutGrid(Grid grid)
        {
            grid.Children.Clear();
        }

        /// <summary>
        /// With "select all text" on, a click into an editor that has no focus yet only focuses it
        /// (the focus handler then selects the whole text) instead of placing the caret.
        /// </summary>
        private void OnEditorPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (selectAllText == null || !selectAllText.Value || editor == null || editor.IsKeyboardFocusWithin)
                return;
            editor.Focus();
            e.Handled = true;
        }

        private void OnEditorGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (selectAllText == null || !selectAllText.Value)
                return;
            if (editor is TextBox textBox)
                textBox.SelectAll();
            else if (editor is PasswordBox passwordBox)
                passwordBox.SelectAll();
        }

        /// <summary>Enter commits the typed value; Escape puts the current value back.</summary>
        private void PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                ApplyEditorValue();
                e.Handled = true;
            }
            else if (e.Key == Key.Escape)
            {
                UpdateText();
                e.Handled = true;
            }
        }
    }
}
