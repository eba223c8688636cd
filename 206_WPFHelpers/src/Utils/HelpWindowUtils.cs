using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace WPFHelpers.Utils
{
    /// <summary>
    /// Places the window of another process (the help viewer) over a rectangle of the screen.
    /// </summary>
    public static class HelpWindowUtils
    {
        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool MoveWindow(IntPtr hWnd, int x, int y, int width, int height, bool repaint);

        /// <summary>
        /// Moves and sizes the window to the rectangle (x, y, width, height).
        /// </summary>
        public static bool MoveWindowEx(Rectangle r, IntPtr handle)
        {
            if (handle == IntPtr.Zero)
                return false;
            return MoveWindow(handle, r.X, r.Y, r.Width, r.Height, true);
        }
    }
}
