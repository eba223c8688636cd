/*
 * Exposes a menu's foreground colour to script code as a colour string. Both accessors run on the
 * component's Dispatcher and ignore any exception they hit.
 */
using Graphics.Objects;
using System;
using System.ComponentModel;
using System.Printing;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using WPFHelpers;

namespace MenuScripts
{
    class MenuFontColorScript : Graphics.Objects.ScriptObjects.ScriptAbstracGObject, Graphics.Objects.ScriptObjects.IMenu
    {
        private object menuObject;

        public MenuFontColorScript(Graphics.Objects.GMenu m) : base(m) { menuObject = m; }

        public string FontColor
        {
            get
            {
                return ((AbstractGObject)menuObject).Component.Dispatcher.Invoke(() =>
                {
                try
                {
                    string cnv = new System.Windows.Media.BrushConverter().ConvertToString(((GMenu)menuObject).Foreground.SelectedBrush);
                    // ConvertToString gives "#AARRGGBB"; dropping the first three characters
                    // removes the '#' and alpha, so "#FF102030" becomes "#102030". Strings of
                    // three characters or fewer are returned unchanged.
                    if (cnv.Length > 3)
                        cnv = "#" + cnv.Substring(3);
                    return cnv;
                }
                catch (Exception)
                {

                }
                // Reached only when conversion threw, so failures read as an empty string.
                return "";
                });
            }
            set
            {
                ((AbstractGObject)menuObject).Component.Dispatcher.Invoke(new Action(() =>
                        {
                            // The `as` cast yields null when the parsed brush is not a
                            // SolidColorBrush; PaintHeader redraws the header with the new brush.
                            // Errors from parsing or repainting are swallowed.
                            try
                            {
                                ((GMenu)menuObject).Foreground.SelectedBrush = new System.Windows.Media.BrushConverter().ConvertFromString(value) as SolidColorBrush;
                                ((GMenu)menuObject).PaintHeader();
                            }
                            catch (Exception)
                            {

                            }
                            ;
                        }
               ));
            }
        }
    }
}
