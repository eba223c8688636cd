using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Graphics.Objects.Properties;

namespace Graphics.Objects
{
    public partial class GButton
    {
        // Cache of the _Brushes palette (created on first read).
        private GBrushes _brushes;

        /// <summary>
        /// Applies a changed property of one of the button's parts to the button and raises the
        /// change under the name ProcessPropertyChanging recorded it with.
        /// </summary>
        private void HandleSourcePropertyChanged(object obj, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsCommonPropertyEqual")
                return;

            ButtonBase button = buttonElement as ButtonBase;

            if (obj == expression || obj == fontFormat)
            {
                if (button != null)
                {
                    UpdateText();
                    if (obj == fontFormat)
                        button.FontFamily = fontFormat.GetFontFamily();
                }
                SetChanged(obj == expression ? "BExpression" : "BFormat");
            }
            else if (obj == textVerticalAlign)
            {
                if (button != null)
                    ApplyVerticalAlignment();
                SetChanged("TextVerticalAlign");
            }
            else if (obj == buttonContentStyle)
            {
                if (button != null)
                    UpdateText();
                SetChanged(e.PropertyName);
            }
            else if (obj == buttonToggleButton)
            {
                if (buttonToggleButton.Tag != null)
                    buttonToggleButton.Tag.IsEnabled = buttonToggleButton.ToggleButton.Value;
                SetChanged("ToggleButton");
            }
            else if (obj == buttonMomentaryButton)
                SetChanged("MomentaryButton");
            else if (obj == cornerRadius || obj == borderThickness || obj == pressedBorderThickness)
            {
                if (button != null)
                {
                    button.Style = BuildButtonStyle(
                        borderThickness: borderThickness.Thickness,
                        borderPressedThickness: pressedBorderThickness.Thickness,
                        cornerRadiui: new CornerRadius(cornerRadius.CornerRadius),
                        borderBrush: borderBrush.SelectedBrush);
                    button.BorderThickness = borderThickness.Thickness;
                }
                SetChanged(obj == cornerRadius ? "CornerRadius" : obj == borderThickness ? "BorderThickness" : "PressedBorderThickness");
            }
            else if (obj == foregroundBrush || obj == foregroundBrush.Expression)
            {
                System.Windows.Media.Brush brush = obj == foregroundBrush ? foregroundBrush.SelectedBrush
                    : (IsSubscribed && foregroundBrush.IsDynamic ? foregroundBrush.ConvertToBrush(true) : null);
                if (button != null && brush != null)
                {
                    button.Foreground = brush;
                    foregroundBrush.DynamicChanged = obj != foregroundBrush;
                }
                SetChanged(obj == foregroundBrush ? "Foreground" : "Foreground.Expression");
            }
            else if (obj == background || obj == background.Expression)
            {
                System.Windows.Media.Brush brush = obj == background ? background.SelectedBrush
                    : (IsSubscribed && background.IsDynamic ? background.ConvertToBrush(true) : null);
                if (button != null && brush != null)
                {
                    button.Background = brush;
                    background.DynamicChanged = obj != background;
                    if (obj == background)
                        background.CreateGifBackground(button);
                }
                SetChanged(obj == background ? "Background" : "Background.Expression");
            }
            else if (obj == borderBrush || obj == borderBrush.Expression)
            {
                System.Windows.Media.Brush brush = obj == borderBrush ? borderBrush.SelectedBrush
                    : (IsSubscribed && borderBrush.IsDynamic ? borderBrush.ConvertToBrush(true) : null);
                if (button != null && brush != null)
                {
                    button.BorderBrush = brush;
                    borderBrush.DynamicChanged = obj != borderBrush;
                }
                SetChanged(obj == borderBrush ? "BorderBrush" : "BorderBrush.Expression");
            }
            else if (obj == mouseOverBrush || obj == mouseOverBrush.Expression)
                SetChanged(obj == mouseOverBrush ? "MouseOverBrush" : "MouseOverBrush.Expression");
            else if (obj == pressedBrush || obj == pressedBrush.Expression)
                SetChanged(obj == pressedBrush ? "PressedBrush" : "PressedBrush.Expression");
            else if (obj == textWrapping)
            {
                UpdateWrap();
                SetChanged("TextWrapping");
            }
            else if (obj == esignConfig)
                SetChanged("Esign");
            else if (obj == numberOfDecimals)
            {
                if (button != null)
                    UpdateText();
                SetChanged(nameof(INumberOfDecimals));
            }
            else if (obj == setTags)
                SetChanged("SetTags");
            else if (obj == buttonAction || obj == buttonAction.ScreenTagsPicker)
            {
                if (button != null)
                    UpdateText();
                SetChanged("ButtonAction");
            }
            else if (obj == buttonType)
            {
                SetChanged("ButtonType");
                CompoundDo(false);
            }
            else
                base.ProcessPropertyChanged(obj, e);
        }
    }
}
