/*
 * Exposes a GGroupbox's header text and foreground color to scripts. Each accessor runs its work
 * through a synchronous Dispatcher.Invoke on the component, so callers on other threads block
 * until the UI thread has finished it. Exceptions inside the dispatched code are swallowed. In
 * that case getters fall back to an empty string and setters leave the control unchanged.
 */
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;
using System;
using System.Windows.Controls;
using System.Windows.Media;

namespace GroupboxScripts
{
    internal class ScriptGroupbox : ScriptAbstracGObject, IGroupbox, IAbstractGObject
    {
        private GGroupbox groupbox;

        public ScriptGroupbox(GGroupbox gObject) : base(gObject)
        {
            groupbox = gObject;
        }

        #region Props

        /// <summary>
        /// Gets or sets Title
        /// </summary>
        public string Text
        {
            get
            {
                // Starts empty so that a failure in the lambda yields an empty string. If
                // Expression is null, the null-conditional instead sets title to null.
                string title = "";
                groupbox.Component.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        title = groupbox.Expression?.Expression;
                    }
                    catch (Exception)
                    {
                    }
                });
                return title;
            }
            set
            {
                groupbox.Component.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        // A non-language expression owns the title. When subscribed, the live
                        // expression text is replaced; otherwise only OnOpenValue is stored. The
                        // return then skips the direct Header write.
                        if (groupbox.Expression is not null)
                        {
                            if (!groupbox.Expression.IsLanguage)
                            {
                                if (groupbox.IsSubscribed)
                                    groupbox.Expression.Expression = value;
                                else
                                    groupbox.Expression.OnOpenValue = value;
                                return;
                            }
                        }
                        // Reached when there is no expression or it is a language expression. The
                        // header is set only if the component is a WPF GroupBox.
                        if (groupbox.Component is GroupBox group)
                            group.Header = value;
                    }
                    catch (Exception)
                    {
                    }
                });
            }
        }

        /// <summary>
        /// Gets\sets foreground color
        /// </summary>
        public string FontColor
        {
            get
            {
                return groupbox.Component.Dispatcher.Invoke(() =>
                {
                try
                {
                    string c = new BrushConverter().ConvertToString(((Control)groupbox.Format.Control).Foreground);
                    // Drops the alpha digits, e.g. "#FF112233" becomes "#112233".
                    if (c.Length > 3)
                        c = "#" + c.Substring(3);
                    return c;
                }
                catch (Exception)
                {
                    return "";
                }
                });
            }
            set
            {
                groupbox.Component.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        // Reads come from Format.Control but writes go to
                        // Foreground.SelectedBrush. A string the converter cannot parse throws and
                        // is ignored.
                        groupbox.Foreground.SelectedBrush = new BrushConverter().ConvertFromString(value) as SolidColorBrush;
                    }
                    catch (Exception)
                    {
                    }
                });
            }
        }

        #endregion
    }
}
