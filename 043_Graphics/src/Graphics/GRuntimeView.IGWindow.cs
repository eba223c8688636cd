using System.Collections.Generic;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using Graphics.Objects.ScriptObjects;

namespace Graphics
{
    /// <summary>
    /// The window operations screen logic calls through IGWindow.
    /// </summary>
    public partial class GRuntimeView
    {
        /// <summary>
        /// The element that holds the screen (the window's content).
        /// </summary>
        public FrameworkElement Container => Content as FrameworkElement;

        /// <summary>
        /// When true, a screen opened from this window gets no owner.
        /// </summary>
        public bool KeepOwnerNull { get; set; }

        public void ShowWindow()
        {
            Show();
            Activate();
        }

        public void Maximize()
        {
            WindowState = WindowState.Maximized;
        }

        public void Minimize()
        {
            WindowState = WindowState.Minimized;
        }

        public void Restore()
        {
            WindowState = WindowState.Normal;
        }

        /// <summary>
        /// Opens the screen without screen tags.
        /// </summary>
        public void OpenGraphic(string graphic)
        {
            OpenGraphic(graphic, new Dictionary<string, string>());
        }

        /// <summary>
        /// Prints the screen (the panel container) on a printer the user picks; the title names the job.
        /// </summary>
        public void Print(string title)
        {
            PrintDialog dialog = new PrintDialog();
            if (dialog.ShowDialog() == true)
                dialog.PrintVisual(PanelContainer, title);
        }

        /// <summary>
        /// Prints the screen (the panel container) on the named printer, without asking.
        /// </summary>
        public void PrintTo(string printerName)
        {
            if (string.IsNullOrEmpty(printerName))
                return;
            PrintDialog dialog = new PrintDialog();
            dialog.PrintQueue = new LocalPrintServer().GetPrintQueue(printerName);
            dialog.PrintVisual(PanelContainer, Title);
        }
    }
}
