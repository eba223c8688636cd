/*
 * Exposes a tab runtime view to scripts through the IGWindow interface, forwarding most calls and
 * properties to the wrapped view. Owner is resolved in two steps: first a WPF Window ancestor of
 * the tab item that implements IGWindow, then a walk up the view's Parent chain. Dispose disposes
 * the view once and then clears the reference.
 */
using System;
using System.Windows;
using Kernel.Tag;

namespace Graphics.Objects.ScriptObjects
{
    public class ScriptGTabWindow : IGWindow
    {
        public ScriptGTabWindow(GTabRuntimeView view)
        {
            _View = view;
        }
        private GTabRuntimeView _View;

        /// <summary>
        /// Read-only indexer that looks up a named variable on the view; there is no setter.
        /// </summary>
        public string this[string sVar]
        {
            get
            {
                return _View[sVar];
            }
        }

        #region IGWindow Members
        public IGWindow Owner
        {
            get
            {
                // The "as" cast yields null when the Window ancestor does not implement IGWindow,
                // which sends the lookup to the fallback walk below.
                IGWindow wnd = WPFHelpers.WPFHelper.GetVisualParent<System.Windows.Window>(_View.TabItem) as IGWindow;

                if (wnd == null)
                {
                    FrameworkElement parent = _View.Parent as FrameworkElement;

                    // The walk stops at the first FrameworkElement that implements IGWindow. A
                    // parent that is not a FrameworkElement ends the walk, and null is then
                    // returned.
                    while (parent != null)
                    {
                        if (parent is IGWindow)
                        {
                            wnd = parent as IGWindow;
                            break;
                        }
                        parent = parent.Parent as FrameworkElement;
                    }
                }

                return wnd;
            }
        }

        public FrameworkElement Container
        {
            get
            {
                // The null check lets Container return null after Dispose has cleared the view.
                if (_View != null)
                    return _View.Container;

                return null;
            }
        }

        /// <summary>
        /// Has no effect; the view is not asked to show itself.
        /// </summary>
        void IGWindow.ShowWindow()
        {
        }

        void IGWindow.Maximize()
        {
            _View.Maximize();
        }

        void IGWindow.Minimize()
        {
            _View.Minimize();
        }

        void IGWindow.Restore()
        {
            _View.Restore();
        }

        void IGWindow.Close()
        {
            _View.Close();
        }

        void IGWindow.Print(string title)
        {
            _View.Print(title);
        }

        void IGWindow.PrintTo(string printerName)
        {
            _View.PrintTo(printerName);
        }

        double IGWindow.Width
        {
            get
            {
                return _View.Width;
            }
            // Writes to Width through IGWindow are ignored, so reads always return the view's own
            // width.
            set
            {

            }
        }

        double IGWindow.Height
        {
            get
            {
                return _View.Height;
            }
            // Writes to Height are ignored the same way as Width.
            set
            {

            }
        }

        /// <summary>
        /// Unlike Width and Height, Top and Left pass both reads and writes through to the view.
        /// </summary>
        public double Top
        {
            get
            {
                return _View.Top;
            }
            set
            {
                _View.Top = value;
            }
        }

        public double Left
        {
            get
            {
                return _View.Left;
            }
            set
            {
                _View.Left = value;
            }
        }

        public string Title
        {
            get
            {
                return _View.Title;
            }
            set
            {
                _View.Title = value;
            }
        }


        /// <summary>
        /// Each OpenGraphic overload forwards unchanged to the matching view overload. Tags are
        /// passed as a name string, a wrapper, or a dictionary of either.
        /// </summary>
        public void OpenGraphic(string graphic)
        {
            _View.OpenGraphic(graphic);
        }

        public void OpenGraphic(string graphic, string tag)
        {
            _View.OpenGraphic(graphic, tag);
        }

        public void OpenGraphic(string graphic, System.Collections.Generic.Dictionary<string, string> tags)
        {
            _View.OpenGraphic(graphic, tags);
        }

        public void OpenGraphic(string graphic, ScriptTagWrapper tag)
        {
            _View.OpenGraphic(graphic, tag);
        }

        public void OpenGraphic(string graphic, System.Collections.Generic.Dictionary<string, ScriptTagWrapper> tags)
        {
            _View.OpenGraphic(graphic, tags);
        }

        public bool KeepOwnerNull
        {
            get
            {
                // The flag is stored on the view, not in this wrapper.
                return _View.KeepOwnerNull;
            }
            set
            {
                _View.KeepOwnerNull = value;
            }
        }

        #endregion

        #region ISCachable Members

        public bool IsCached
        {
            get
            {
                // Cache state comes from the view; this wrapper keeps none of its own.
                return _View.IsCached;
            }
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // The first Dispose disposes the view and clears the field, so later calls do nothing.
            if (_View != null)
            {
                _View.Dispose();
                _View = null;
            }
        }

        #endregion
    }
}
