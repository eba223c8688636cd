/*
 * Handles the pointer and layout events of the button's inner element. Mouse-over and leave call
 * RefreshAppearance, and toggle buttons pass their checked state. Press and release switch a
 * ButtonBase between the pressed and normal brush and border thickness. In momentary mode,
 * UpdateMomentaryTag writes the Pressed or NotPressed expression into the tag, and
 * RefreshVisualState reads that tag back to decide whether the pressed look stays. Size changes
 * are copied onto the element, and a missing dimension falls back to the minimum size.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Graphics.Objects.Properties;
using System.Windows.Input;
using WPFHelpers.MockHelper;
using ConfigSuite.AttributeHelper;

namespace Graphics.Objects
{
    public partial class GButton : AbstractGObjectWithActionRotatable, INumberOfDecimals, Kernel.Tag.IEventHandler, Kernel.Helpers.IExpandProperty, IScriptSetText
    {
        /// <summary>
        /// Nothing is refreshed when the mouse-over brush text contains "#00". Otherwise a toggle
        /// button refreshes with its checked state, and any other element refreshes as unchecked.
        /// </summary>
        private void OnMouseOverChanged(object sender, MouseEventArgs e)
        {
            if (MouseOverBrush != null)
            {
                if (MouseOverBrush.SelectedBrush.ToString().Contains("#00"))
                    return;
            }
            if (buttonElement is ToggleButton)
            {
                RefreshAppearance(((ToggleButton)buttonElement).IsChecked.Value);
                return;
            }
            RefreshAppearance(false);
        }

        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            // The release path runs first with a null event, so UpdateMomentaryTag is skipped and
            // the background falls back to Background instead of the mouse-over brush.
            RefreshVisualState(sender, null);
            if (MouseOverBrush != null)
            {
                if (MouseOverBrush.SelectedBrush.ToString().Contains("#00"))
                    return;
            }
            if (buttonElement is ToggleButton)
            {
                RefreshAppearance(((ToggleButton)buttonElement).IsChecked.Value);
                return;
            }
            RefreshAppearance(false);
        }

        private void OnMousePressed(object sender, MouseButtonEventArgs e)
        {
            // Toggle buttons take their look from the checked state, so a press changes nothing
            // here.
            if (buttonElement is ToggleButton)
                return;
            ButtonBase button = (ButtonBase)buttonElement;
            if (PressedBrush != null)
            {
                // The pressed brush and its CreateGifBackground are applied only when the brush
                // text neither contains "#00" nor ends with ", 0)".
                if (PressedBrush.SelectedBrush.ToString().Contains("#00") == false && PressedBrush.SelectedBrush.ToString().EndsWith(", 0)") == false)
                {
                    button.Background = PressedBrush.SelectedBrush;
                    PressedBrush.CreateGifBackground(button);
                }
            }
            // Every branch ends up assigning a thickness equal to GetBorderThickness(true).
            if (PressedBorderThickness != null && BorderThickness.CompareTo(PressedBorderThickness) != 0)
            {
                Thickness tmp = GetBorderThickness(true);
                if (tmp != PressedBorderThickness.Thickness)
                    button.BorderThickness = tmp;
                else
                    button.BorderThickness = PressedBorderThickness.Thickness;
            }
            else
                button.BorderThickness = GetBorderThickness(true);
            // A null event counts as a left-button press, so the tag receives the Pressed
            // expression.
            if (e == null || e.LeftButton == MouseButtonState.Pressed)
                UpdateMomentaryTag(true);
        }

        private void RefreshVisualState(object sender, MouseButtonEventArgs e)
        {
            if (buttonElement == null || buttonElement is ToggleButton)
                return;
            // Only a real mouse event resets the tag to NotPressed, and this happens before
            // changedToFalse reads the tag.
            if (e != null)
                UpdateMomentaryTag(false);

            bool changedToFalse;
            // changedToFalse holds when momentary mode is on, Pressed is set, and the tag still
            // equals Pressed. For example, with an empty NotPressed the release leaves the tag at
            // Pressed, so the pressed look is kept.
            if (ButtonMomentaryButton.MomentaryButton.Value)
            {
                changedToFalse = string.IsNullOrEmpty(ButtonMomentaryButton.Pressed.Expr) ? false : buttonMomentaryButton.Tag.Expression == buttonMomentaryButton.Pressed.Expression;
            }
            else
            {
                changedToFalse = false;
            }

            ButtonBase button = (ButtonBase)buttonElement;
            if (PressedBrush != null)
            {
                if (PressedBrush.SelectedBrush.ToString().Contains("#00") == false && PressedBrush.SelectedBrush.ToString().EndsWith(", 0)") == false && !changedToFalse)
                {
                    button.Background = Background.SelectedBrush;
                    Background.CreateGifBackground(button);
                    // Mouse subscriptions are synced only while a refresh timer exists.
                    if (refreshTimer != null)
                        SyncMouseSubscriptions(true);
                }
            }
            if (MouseOverBrush != null)
            {
                if (MouseOverBrush.SelectedBrush.ToString().Contains("#00") == false && MouseOverBrush.SelectedBrush.ToString().EndsWith(", 0)") == false)
                {
                    // A real event means the pointer is still over the button, so the mouse-over
                    // brush is used. A null event means leave, so the normal background is used.
                    if (changedToFalse)
                        button.Background = PressedBrush != null ? PressedBrush.SelectedBrush : Background.SelectedBrush;
                    else
                        button.Background = e != null ? MouseOverBrush.SelectedBrush : Background.SelectedBrush;
                    MouseOverBrush.CreateGifBackground(button);
                }
            }
            if (BorderThickness != null && BorderThickness.CompareTo(PressedBorderThickness) != 0)
            {
                // Returning here keeps the pressed border while the tag stays pressed.
                if (changedToFalse)
                    return;
                Thickness tmp = GetBorderThickness(false);
                if (tmp != BorderThickness.Thickness)
                    button.BorderThickness = tmp;
                else
                    button.BorderThickness = BorderThickness.Thickness;
            }
            else
                button.BorderThickness = GetBorderThickness(false);
        }

        private void UpdateMomentaryTag(bool isPressed)
        {
            // Outside runtime the tag is written even when momentary mode is off or the tag
            // expression is empty.
            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                if (!ButtonMomentaryButton.MomentaryButton.Value)
                    return;
                if (string.IsNullOrEmpty(ButtonMomentaryButton.Tag.Expr))
                    return;
            }
            if (isPressed)
            {
                if (!string.IsNullOrEmpty(ButtonMomentaryButton.Pressed.Expr))
                {
                    // UpdatingTag is true only around the assignment.
                    ButtonMomentaryButton.UpdatingTag = true;
                    ButtonMomentaryButton.Tag.Expression = ButtonMomentaryButton.Pressed.Expression;
                    ButtonMomentaryButton.UpdatingTag = false;
                }
            }
            else
            {
                // An empty NotPressed expression leaves the tag unchanged on release.
                if (!string.IsNullOrEmpty(ButtonMomentaryButton.NotPressed.Expr))
                {
                    ButtonMomentaryButton.UpdatingTag = true;
                    ButtonMomentaryButton.Tag.Expression = ButtonMomentaryButton.NotPressed.Expression;
                    ButtonMomentaryButton.UpdatingTag = false;
                }
            }
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            double hValue, wValue;
            Size size = WPFHelpers.MockHelper.Mock.GetSizeChangedValues(e, 0);
            hValue = size.Height;
            wValue = size.Width;
            // Height and width are checked separately. Each NaN is replaced by the matching
            // dimension of getMinimumSize().
            if (double.IsNaN(hValue))
                hValue = getMinimumSize().Height;
            buttonElement.Height = hValue;
            if (double.IsNaN(wValue))
                wValue = getMinimumSize().Width;
            buttonElement.Width = wValue;
        }

        private void OnLoaded(object sender, EventArgs e)
        {
            // Wrapping is recomputed once the control has loaded.
            UpdateWrap();
        }
    }
}
