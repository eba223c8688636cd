/*
 * Wraps a GGroupScreen so script code can read its current screen and read or set its width and
 * height. Reads return the stored size and fall back to 0 if that throws. Writes run on the
 * component's dispatcher: they first enlarge the window hosted in the ScrollViewer when the new
 * value exceeds it, then store the size, then update the size tag's expression if it has a logical
 * expression. Exceptions in either direction are swallowed, so a failed write changes nothing
 * further and reports nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Graphics.Objects.ScriptObjects
{
    public class ScriptGroupScreen : ScriptAbstracGObject, IGroupScreen
    {
        /// <summary>
        /// Held as the concrete GGroupScreen so its size, content control and current-screen
        /// members can be reached.
        /// </summary>
        GGroupScreen _gObject;

        public ScriptGroupScreen(GGroupScreen gObject) : base(gObject)
        {
            _gObject = gObject;
        }

        public string GetCurrentScreen()
        {
            return _gObject.GetCurrentScreen();
        }

        /// <summary>
        /// La largeur de la vue.
        /// </summary>
        public double Width
        {
            get
            {
                try
                {
                    return _gObject.Size._Width;
                }
                catch (Exception)
                {

                }
                return 0;
            }

            set
            {
                // Dispatcher.Invoke blocks the caller until the delegate has run on the UI thread,
                // which the WPF ScrollViewer and window it touches require.
                _gObject.Component.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        if (_gObject.ContentControl != null)
                        {
                            ScrollViewer scrollViewer = _gObject.ContentControl.Content as ScrollViewer;

                            if (scrollViewer != null)
                            {
                                // Recuperation de l'écran
                                IGWindow wind = scrollViewer.Content as IGWindow;

                                // The hosted window only grows, never shrinks: if it is 800 wide,
                                // setting 600 leaves it at 800 while the stored width becomes 600.
                                if (wind != null && value > wind.Width)
                                {
                                    wind.Width = value;
                                }
                            }
                        }

                        _gObject.Size._Width = value;

                        // The tag's expression is rewritten only when a logical expression exists,
                        // so a width of 600 is stored there as the text "600".
                        if (_gObject.Size._WidthTag.LogicalExpr != null)
                        {
                            _gObject.Size._WidthTag.Expression = value.ToString();
                        }
                    }
                    catch (Exception)
                    {

                    }
                });
            }
        }

        /// <summary>
        /// La hauteur de la vue.
        /// </summary>
        public double Height
        {
            get
            {
                try
                {
                    return _gObject.Size._Height;
                }
                catch (Exception)
                {

                }
                return 0;
            }
            set
            {
                _gObject.Component.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        if (_gObject.ContentControl != null)
                        {
                            ScrollViewer scrollViewer = _gObject.ContentControl.Content as ScrollViewer;

                            if (scrollViewer != null)
                            {
                                // Recuperation de l'écran
                                IGWindow wind = scrollViewer.Content as IGWindow;

                                // Same grow-only rule as Width: a smaller height leaves the hosted
                                // window's height unchanged.
                                if (wind != null && value > wind.Height)
                                {
                                    wind.Height = value;
                                }
                            }
                        }

                        _gObject.Size._Height = value;

                        if (_gObject.Size._HeightTag.LogicalExpr != null)
                        {
                            _gObject.Size._HeightTag.Expression = value.ToString();
                        }
                    }
                    catch (Exception)
                    {

                    }
                });
            }
        }

        /// <summary>
        /// Gives callers the wrapped object itself rather than a copy of its values.
        /// </summary>
        public GGroupScreen Screen
        { 
            get { return _gObject; }
        }
    }
}
