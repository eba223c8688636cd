/*
 * Applies the button's runtime look and keeps its property-grid editors in step with its settings.
 * RefreshAppearance picks the background and border for the hover, released or pressed state,
 * giving hover precedence. OnBeforeShowOnPropertyGrid refreshes the border and action editors
 * before the grid shows them. UpdateText rebuilds the content and then enables or disables action
 * and source editors from the selected combo indexes. UpdateWrap maps the wrapping choice onto the
 * TextBlock inside the button.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using System.Windows;
using ConfigSuite.AttributeHelper;
using Graphics.Objects.Properties;
using DynamicExpresso;
using Kernel.Tag;
using WPFHelpers;
using Kernel;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using ButtonExpressionBindings;

namespace Graphics.Objects
{
    public partial class GButton : AbstractGObjectWithActionRotatable, Properties.INumberOfDecimals, IEventHandler, global::Kernel.Helpers.IExpandProperty, Properties.IScriptSetText
    {
        #region Actions

        /// <summary>
        /// Hover is checked first and returns early, so while the pointer is over the button the
        /// pressed and released brushes and borders are not applied.
        /// </summary>
        private void RefreshAppearance(bool isPressed)
        {
            // The cast throws InvalidCastException if buttonElement is not a ButtonBase.
            ButtonBase button = (ButtonBase)buttonElement;
            // A brush whose string form contains "#00" (an ARGB color with zero alpha, such as
            // #00FFFFFF) or ends with ", 0)" counts as invisible and is skipped, so the current
            // background stays.
            if (buttonElement.IsMouseOver && MouseOverBrush != null && !MouseOverBrush.SelectedBrush.ToString().Contains("#00") && !MouseOverBrush.SelectedBrush.ToString().EndsWith(", 0)"))
            {
                button.Background = MouseOverBrush.SelectedBrush;
                // The GIF background is created only after the brush is assigned, on the same
                // button.
                MouseOverBrush.CreateGifBackground(button);
                return;
            }

            if (!isPressed)
            {
                // A momentary button whose tag expression equals its non-empty Pressed expression
                // is currently held, so the released look is not applied and the button keeps its
                // pressed appearance.
                bool pressedState = ButtonMomentaryButton.MomentaryButton.Value && !String.IsNullOrEmpty(ButtonMomentaryButton.Pressed.Expr) && buttonMomentaryButton.Tag.Expression == buttonMomentaryButton.Pressed.Expression;
                if (pressedState)
                    return;

                // An invisible or missing normal Background leaves the button's current background
                // unchanged while the border is still reset below.
                if (Background != null && !Background.SelectedBrush.ToString().Contains("#00") && !Background.SelectedBrush.ToString().EndsWith(", 0)"))
                {
                    button.Background = Background.SelectedBrush;
                    Background.CreateGifBackground(button);
                }

                // Without a BorderThickness property, the computed unpressed thickness is used
                // directly.
                if (BorderThickness == null)
                {
                    button.BorderThickness = GetBorderThickness(false);
                    return;
                }
                // Either branch yields the computed unpressed thickness: the else branch only runs
                // when it already equals the stored Thickness.
                var oldThickness = GetBorderThickness(false);
                if (oldThickness != BorderThickness.Thickness)
                    button.BorderThickness = oldThickness;
                else
                    button.BorderThickness = BorderThickness.Thickness;
                return;
            }

            // Reached only when isPressed is true; the same visibility test as for hover decides
            // whether PressedBrush replaces the background.
            if (PressedBrush != null && !PressedBrush.SelectedBrush.ToString().Contains("#00") && !PressedBrush.SelectedBrush.ToString().EndsWith(", 0)"))
            {
                button.Background = PressedBrush.SelectedBrush;
                PressedBrush.CreateGifBackground(button);
            }

            // Without a PressedBorderThickness property, the computed pressed thickness is used
            // directly.
            if (PressedBorderThickness == null)
            {
                button.BorderThickness = GetBorderThickness(true);
                return;
            }
            var newThickness = GetBorderThickness(true);
            if (newThickness != PressedBorderThickness.Thickness)
                button.BorderThickness = newThickness;
            else
                button.BorderThickness = PressedBorderThickness.Thickness;
        }
        #endregion

        #region HandleFields

        /// <summary>
        /// Scripts see this button through the IButton interface.
        /// </summary>
        public override Type getScriptWrapper()
        {
            return typeof(ScriptObjects.IButton);
        }

        public override ScriptObjects.IAbstractGObject getScriptWrapperObject()
        {
            // Each call returns a new ExpressionButton around this button.
            return new ExpressionButton(this);
        }

        public override void OnBeforeShowOnPropertyGrid()
        {
            // Any exception during refresh is swallowed, so the grid still opens with whatever
            // editors were refreshed before it.
            try
            {
                base.OnBeforeShowOnPropertyGrid();
                #region PossitionEnabled
                // Each side editor of both border settings is refreshed separately, since the
                // settings or any single side may be null.
                if (BorderThickness != null)
                    if (BorderThickness.Left != null)
                        BorderThickness.Left.Refresh();
                if (BorderThickness != null)
                    if (BorderThickness.Right != null)
                        BorderThickness.Right.Refresh();
                if (BorderThickness != null)
                    if (BorderThickness.Top != null)
                        BorderThickness.Top.Refresh();
                if (BorderThickness != null)
                    if (BorderThickness.Bottom != null)
                        BorderThickness.Bottom.Refresh();

                if (PressedBorderThickness != null && PressedBorderThickness.Left != null)
                    PressedBorderThickness.Left.Refresh();
                if (PressedBorderThickness != null && PressedBorderThickness.Right != null)
                    PressedBorderThickness.Right.Refresh();
                if (PressedBorderThickness != null && PressedBorderThickness.Top != null)
                    PressedBorderThickness.Top.Refresh();
                if (PressedBorderThickness != null && PressedBorderThickness.Bottom != null)
                    PressedBorderThickness.Bottom.Refresh();

                if (ButtonAction != null)
                    ButtonAction.Refresh();

                // The tag pickers for every side of both border settings are enabled
                // unconditionally here.
                if (BorderThickness != null)
                    if (BorderThickness.DisplayLeftTag != null)
                        BorderThickness.DisplayLeftTag.IsEnabled = true;
                if (BorderThickness != null)
                    if (BorderThickness.DisplayRightTag != null)
                        BorderThickness.DisplayRightTag.IsEnabled = true;
                if (BorderThickness != null)
                    if (BorderThickness.DisplayTopTag != null)
                        BorderThickness.DisplayTopTag.IsEnabled = true;
                if (BorderThickness != null)
                    if (BorderThickness.DisplayBottomTag != null)
                        BorderThickness.DisplayBottomTag.IsEnabled = true;

                if (PressedBorderThickness != null && PressedBorderThickness.DisplayLeftTag != null)
                    PressedBorderThickness.DisplayLeftTag.IsEnabled = true;
                if (PressedBorderThickness != null && PressedBorderThickness.DisplayRightTag != null)
                    PressedBorderThickness.DisplayRightTag.IsEnabled = true;
                if (PressedBorderThickness != null && PressedBorderThickness.DisplayTopTag != null)
                    PressedBorderThickness.DisplayTopTag.IsEnabled = true;
                if (PressedBorderThickness != null && PressedBorderThickness.DisplayBottomTag != null)
                    PressedBorderThickness.DisplayBottomTag.IsEnabled = true;
                #endregion
            }
            catch
            {
            }
        }
        /// <summary>
        /// Content is rebuilt first; editor states depend on the content style and button type
        /// chosen afterwards.
        /// </summary>
        protected void UpdateText()
        {
            UpdateButtonContent();
            // When subscribed, only vertical alignment is reapplied; font loading and editor
            // toggles are skipped.
            if (IsSubscribed)
            {
                ApplyVerticalAlignment();
                return;
            }
            // Font formatting is loaded onto the button for every content style except index 1.
            if (buttonContentStyle.ContentStyle.SelectedIndex != 1)
            {
                fontFormat.Load((buttonElement as ButtonBase));
            }
            // The source-file editor is enabled for any content style other than index 0.
            if (!(buttonContentStyle.SrcFile == null))
                buttonContentStyle.SrcFile.SrcEnabled = buttonContentStyle.ContentStyle.SelectedIndex != 0;
            // Action target, self-close, toggle tag and screen-tag editors are enabled only when
            // the button type index is not 0.
            if (!(buttonAction.ActionTarget == null))
            {
                buttonAction.ActionTarget.PropComboEnabled = buttonAction.ButtonType.SelectedIndex != 0;
            }
            if (!(buttonAction.SelfClose == null))
            {
                buttonAction.SelfClose.IsEnable = buttonAction.ButtonType.SelectedIndex != 0;
            }
            if (!(buttonAction.ToogleTag == null))
            {
                buttonAction.ToogleTag.IsEnabled = buttonAction.ButtonType.SelectedIndex != 0;
            }
            if (!(buttonAction.ScreenTagsPicker == null))
            {
                buttonAction.ScreenTagsPicker.Enabled = buttonAction.ButtonType.SelectedIndex != 0;
            }
            // Alignment is applied last, after the content has been replaced.
            ApplyVerticalAlignment();
        }
        protected void UpdateWrap()
        {
            if (buttonElement == null)
                return;
            // Only the first TextBlock found in the visual tree is changed; if none exists,
            // wrapping is left alone.
            TextBlock txtBlock = WPFHelper.FindVisualChild<TextBlock>(buttonElement);
            if (txtBlock == null)
                return;
            // Index 0 gives NoWrap, 1 Wrap, 2 WrapWithOverflow; any other value, such as -1 or 3,
            // falls back to NoWrap.
            int val = textWrapping.SelectedIndex;
            switch (val)
            {
                case 0:
                    {
                        txtBlock.TextWrapping = System.Windows.TextWrapping.NoWrap;
                        break;
                    }
                case 1:
                    {
                        txtBlock.TextWrapping = System.Windows.TextWrapping.Wrap;
                        break;
                    }
                case 2:
                    {
                        txtBlock.TextWrapping = System.Windows.TextWrapping.WrapWithOverflow;
                        break;
                    }
                default:
                    {
                        txtBlock.TextWrapping = System.Windows.TextWrapping.NoWrap;
                        break;
                    }
            }
        }
        #endregion
    }
}
