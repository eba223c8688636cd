using System.Collections.Generic;
using System.Windows;
using Kernel.Tag;

namespace Graphics.Objects.ScriptObjects
{
    /// <summary>
    /// Script view of a screen window (a runtime view or a tab that hosts one): what screen logic
    /// may ask of the window it runs in.
    /// </summary>
    public interface IGWindow
    {
        /// <summary>
        /// The window that opened this one; null for a window without owner.
        /// </summary>
        IGWindow Owner { get; }
        /// <summary>
        /// The element that holds the window's content.
        /// </summary>
        FrameworkElement Container { get; }
        double Width { get; set; }
        double Height { get; set; }
        double Top { get; set; }
        double Left { get; set; }
        string Title { get; set; }
        /// <summary>
        /// When true, a screen opened from this window gets no owner.
        /// </summary>
        bool KeepOwnerNull { get; set; }
        /// <summary>
        /// True while the window is kept in the cache rather than shown.
        /// </summary>
        bool IsCached { get; }
        void ShowWindow();
        void Maximize();
        void Minimize();
        void Restore();
        void Close();
        void Print(string title);
        void PrintTo(string printerName);
        void OpenGraphic(string graphic);
        void OpenGraphic(string graphic, string tag);
        void OpenGraphic(string graphic, Dictionary<string, string> tags);
        void OpenGraphic(string graphic, ScriptTagWrapper tag);
        void OpenGraphic(string graphic, Dictionary<string, ScriptTagWrapper> tags);
    }
}
