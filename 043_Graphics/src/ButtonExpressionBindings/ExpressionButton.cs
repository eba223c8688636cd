/*
 * Wraps a GButton so script code can read and set its expression text, foreground colour and
 * checked state, and can forward border-thickness changes to it. Reads and writes of the
 * underlying WPF component run on the component's dispatcher thread, either through Invoke or by a
 * getter calling itself again through Invoke when CheckAccess fails. The visible control is the
 * first child of the component when the component is a UniformGrid. Text goes to the expression
 * when one exists and is not a language expression, and otherwise to that child's content.
 * Exceptions inside these accesses are caught, which leaves the default value.
 */
using Graphics;
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;

namespace ButtonExpressionBindings
{
    class ExpressionButton : RotatableScripts.ScriptRotatableObject, Graphics.Objects.ScriptObjects.IButton, IAbstractGObjectRotatable, IAbstractGObject
    {
        /// <summary>
        /// The wrapped button, which is also passed to the base class so that rotation applies to
        /// the same object.
        /// </summary>
        private readonly GButton button;

        public ExpressionButton(Graphics.Objects.GButton Button) : base(Button)
        {
            button = Button;
        }

        public string Text
        {
            get
            {
                // If reading the expression throws, the result stays empty, while a missing
                // expression yields null.
                string TextTMP = "";
                button.Component.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        var expression = button.Expression;
                        TextTMP = expression != null ? expression.Expression : null;
                    }
                    catch (Exception)
                    {
                    }
                });
                return TextTMP;
            }
            set
            {
                // In unit tests the write runs directly on the calling thread and skips the
                // dispatcher.
                if (!ConfigSuite.ProjectSettings.ProjectSettingsHandler.IsUnitTest)
                {
                    button.Component.Dispatcher.Invoke(() => { TextInvoke(value); });
                }
                else
                {
                    TextInvoke(value);
                }
            }
        }

        private void TextInvoke(string Value)
        {
            try
            {
                // A non-language expression receives the text: while the button is subscribed it
                // replaces the live expression, and otherwise it is stored as OnOpenValue.
                // Language expressions and buttons with no expression fall through to setting the
                // child button's content.
                if (button.Expression != null && !button.Expression.IsLanguage)
                {
                    if (button.IsSubscribed)
                    {
                        button.Expression.Expression = Value;
                    }
                    else
                    {
                        button.Expression.OnOpenValue = Value;
                    }
                }
                else if (button.Component is UniformGrid && (button.Component as UniformGrid).Children.Count > 0)
                {
                    if ((button.Component as UniformGrid).Children[0] is ButtonBase)
                    {
                        ((((button.Component as UniformGrid).Children[0]) as ButtonBase).Content) = Value;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public string FontColor
        {
            get
            {
                string Text = "";
                try
                {
                    // This getter reads the child control on the dispatcher thread, like the
                    // setter, to avoid a cross-thread access exception.
                    var dispatcher = button.Component.Dispatcher;
                    // Off the UI thread the getter runs itself again through Invoke, so the rest
                    // of the body executes only on the dispatcher thread.
                    if (!dispatcher.CheckAccess())
                        return dispatcher.Invoke(() => FontColor);
                    if (button.Component is UniformGrid && (button.Component as UniformGrid).Children.Count > 0)
                    {
                        if ((button.Component as UniformGrid).Children[0] is Control c)
                        {
                            Text = new BrushConverter().ConvertToString(c.Foreground);
                            if (Text.Length > 3)
                            {
                                // BrushConverter gives an ARGB string such as "#FF112233".
                                // Dropping the first three characters removes the "#" and the
                                // alpha pair, and adding "#" back gives "#112233". Strings of
                                // three characters or fewer are returned unchanged.
                                Text = "#" + Text.Substring(3);
                            }
                            return Text;
                        }
                    }
                }
                catch (Exception)
                {
                }
                // Reached when the component is not a UniformGrid with a Control as its first
                // child, or when the conversion threw.
                return "";
            }
            set
            {
                button.Component.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        var brushConverter = new BrushConverter();
                        // A string that does not parse throws and is ignored. A parsed brush that
                        // is not a SolidColorBrush becomes null through the as cast.
                        button.Foreground.SelectedBrush = brushConverter.ConvertFromString(value) as SolidColorBrush;
                    }
                    catch (Exception)
                    {
                    }
                });
            }
        }

        public bool IsChecked
        {
            get
            {
                bool? Checked = false;
                var dispatcher = button.Component.Dispatcher;
                // This uses the same re-entry through Invoke as FontColor, so the child's state is
                // read only on the UI thread.
                if (!dispatcher.CheckAccess())
                    return dispatcher.Invoke(() => IsChecked);
                if (button.Component is UniformGrid && (button.Component as UniformGrid).Children.Count > 0)
                {
                    if ((button.Component as UniformGrid).Children[0] is ToggleButton)
                    {
                        Checked = ((ToggleButton)(button.Component as UniformGrid).Children[0]).IsChecked;
                        // A null (indeterminate) state of a three-state toggle reads as false.
                        if (Checked.HasValue)
                            return (bool)Checked;
                    }
                }

                return false;
            }
            set
            {
                button.Component.Dispatcher.Invoke(() =>
                {
                    // The value is applied only when the button is set up as a toggle button and
                    // its first child is a ToggleButton. Otherwise the value is dropped.
                    if (button.ButtonToggleButton.ToggleButton.Value
                        && button.Component is UniformGrid
                        && (button.Component as UniformGrid).Children.Count > 0
                        && ((button.Component as UniformGrid).Children[0]) is ToggleButton)
                    {
                        (((button.Component as UniformGrid).Children[0]) as ToggleButton).IsChecked = value;
                    }
                });
            }
        }

        /// <summary>
        /// Both border methods forward straight to the wrapped button without going through the
        /// dispatcher.
        /// </summary>
        public void ChangeBorderThickness(int left, int top, int right, int bottom)
        {
            button.ChangeBorderThickness(left, top, right, bottom);
        }
        public void ChangeBorderThicknessPressed(int left, int top, int right, int bottom)
        {
            button.ChangeBorderThicknessPressed(left, top, right, bottom);
        }

    }
}
