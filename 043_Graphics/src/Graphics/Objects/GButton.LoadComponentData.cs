/*
 * Links the button's expression and tag holders to this button and unlinks them, and loads the
 * button's settings onto its WPF element. LoadContainer calls the base first and then points every
 * holder at this object, while CleanContainer clears the same holders and calls the base last.
 * LoadComponentData checks viability and sets the mouse events from the button type. It then runs
 * the base load, copies the static brushes and text, and fills in default selections. At the end
 * it may run the file named as the action target.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Windows.Controls.Primitives;
using Kernel.Tag;
using ConfigSuite.Internationalization;
using Graphics.Objects.Properties;
using Kernel.Helpers;

namespace Graphics.Objects
{
    public partial class GButton : AbstractGObjectWithActionRotatable, INumberOfDecimals, IEventHandler, IExpandProperty, IScriptSetText
    {
        public override void LoadContainer()
        {
            // On a thread named "SaveHTMLThread" no holder is linked, and the base load is skipped
            // too.
            if (System.Threading.Thread.CurrentThread.Name == "SaveHTMLThread")
                return;

            // The base is linked first, and the holders are linked after it.
            base.LoadContainer();
            Expression.Container = this;
            background.Expression.Container = this;
            foregroundBrush.Expression.Container = this;
            borderBrush.Expression.Container = this;
            // Each thickness setting has four side tags, and all of them need the container, for
            // both the normal and the pressed border.
            borderThickness._LeftTag.Container = this;
            borderThickness._RightTag.Container = this;
            borderThickness._TopTag.Container = this;
            borderThickness._BottomTag.Container = this;
            pressedBorderThickness._LeftTag.Container = this;
            pressedBorderThickness._RightTag.Container = this;
            pressedBorderThickness._TopTag.Container = this;
            pressedBorderThickness._BottomTag.Container = this;
            mouseOverBrush.Expression.Container = this;
            pressedBrush.Expression.Container = this;
            ButtonToggleButton.Tag.Container = this;
            buttonMomentaryButton.Tag.Container = this;
            ButtonAction.ToogleTag.Container = this;

        }

        /// <summary>
        /// Clears exactly the holders that LoadContainer sets. A holder added to one method needs
        /// adding to the other as well.
        /// </summary>
        public override void CleanContainer()
        {
            Expression.Container = null;
            background.Expression.Container = null;
            foregroundBrush.Expression.Container = null;
            borderBrush.Expression.Container = null;
            borderThickness._LeftTag.Container = null;
            borderThickness._RightTag.Container = null;
            borderThickness._TopTag.Container = null;
            borderThickness._BottomTag.Container = null;
            pressedBorderThickness._LeftTag.Container = null;
            pressedBorderThickness._RightTag.Container = null;
            pressedBorderThickness._TopTag.Container = null;
            pressedBorderThickness._BottomTag.Container = null;
            mouseOverBrush.Expression.Container = null;
            pressedBrush.Expression.Container = null;
            ButtonToggleButton.Tag.Container = null;
            buttonMomentaryButton.Tag.Container = null;
            ButtonAction.ToogleTag.Container = null;
            base.CleanContainer();
        }

        protected override void LoadComponentData()
        {
            // When CheckViability fails, nothing below runs and the element is left as it was.
            if (!CheckViability())
                return;

            if (IsSubscribed == false)
            {
                // Index 0 of the button type turns on all six mouse events. Any other index, such
                // as 1, turns all six off. This is decided only while the button is not
                // subscribed.
                if (buttonAction.ButtonType.SelectedIndex == 0)
                {
                    MouseDown.IsEnabled = true;
                    MouseUp.IsEnabled = true;
                    MouseWhile.IsEnabled = true;
                    MouseRightDown.IsEnabled = true;
                    MouseRightUp.IsEnabled = true;
                    MouseDoubleClick.IsEnabled = true;
                }
                else
                {
                    MouseDown.IsEnabled = false;
                    MouseUp.IsEnabled = false;
                    MouseWhile.IsEnabled = false;
                    MouseRightDown.IsEnabled = false;
                    MouseRightUp.IsEnabled = false;
                    MouseDoubleClick.IsEnabled = false;
                }
            }

            // Reserved words are accepted in the button's expression, and this is set before the
            // base load runs.
            Expression.AcceptReservedWords = true;

            base.LoadComponentData();

            // A brush marked DynamicChanged is left alone here, so only static selections are
            // copied onto the element.
            if (!foregroundBrush.DynamicChanged)
                (buttonElement as ButtonBase).Foreground = foregroundBrush.SelectedBrush;

            if (!borderBrush.DynamicChanged)
                (buttonElement as ButtonBase).BorderBrush = borderBrush.SelectedBrush;

            if (!background.DynamicChanged)
            {
                (buttonElement as ButtonBase).Background = background.SelectedBrush;
                // The background also gets CreateGifBackground applied to the same element.
                background.CreateGifBackground(buttonElement as ButtonBase);
            }

            UpdateText(); //Text of GBuuton

            // A pending OnOpenValue replaces the expression once and is then set to null, so a
            // later load will not apply it again.
            if (IsSubscribed && Expression.OnOpenValue != null)
            {
                Expression.Expression = Expression.OnOpenValue;
                Expression.OnOpenValue = null;
            }

            // A negative index, such as -1 for no selection, is reset to the first entry. The text
            // wrapping selection below is handled the same way.
            if (buttonContentStyle.ContentStyle.SelectedIndex < 0)
                buttonContentStyle.ContentStyle.SelectedIndex = 0;

            // Refreshes the image sources of the five brushes.
            Background.UpdateImageSource();
            Foreground.UpdateImageSource();
            BorderBrush.UpdateImageSource();
            MouseOverBrush.UpdateImageSource();
            PressedBrush.UpdateImageSource();

            if (textWrapping.SelectedIndex < 0)
                textWrapping.SelectedIndex = 0;

            if (IsSubscribed)
                RefreshScriptButtonState(true);

            // When no element exists yet, a ToggleButton is created if the toggle value is true,
            // and a plain Button otherwise.
            if (buttonElement == null)
            {
                if (ButtonToggleButton.ToggleButton.Value)
                    buttonElement = new ToggleButton();
                else
                    buttonElement = new Button();
            }

            // The target runs only for an object with a non-blank ParentName, an "Action" button
            // type and an enabled action target.
            if (string.IsNullOrWhiteSpace(ParentName) == false)
            {
                if (ButtonAction is not null)
                {
                    if (ButtonAction.ButtonType.SelectedValue == "Action")
                    {
                        if (ButtonAction.ActionTarget.IsEnabledChecked)
                        {
                            string _DescriptionLog = "";
                            if (!string.IsNullOrWhiteSpace(ButtonAction.ActionTarget.SelectedValue))
                            {
                                // The target name is resolved against Paths.GraphicsPath. An
                                // existing file is run through ExecuteScript with both flags
                                // false. A missing file logs a warning built from the target name
                                // and Name.Text.
                                if (File.Exists(Path.Combine(Paths.GraphicsPath, ButtonAction.ActionTarget.SelectedValue)))
                                {
                                    SaveCommandGraphic.ExecuteScript(ButtonAction.ActionTarget.SelectedValue, false, false);
                                }
                                else
                                {
                                    _DescriptionLog = string.Format(StringTable.GButton_TargetNotFound, ButtonAction.ActionTarget.SelectedValue, Name.Text);
                                    Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, _DescriptionLog);
                                }
                            }
                        }
                    }
                }
            }
        }

    }
}
