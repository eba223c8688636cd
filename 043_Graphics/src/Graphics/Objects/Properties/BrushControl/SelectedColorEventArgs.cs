/*
 * Event arguments carrying one WPF Color, set once by the constructor and read-only afterward.
 */
namespace Graphics.Objects.Properties.BrushControl;

using System;
using System.Windows.Media;

      public class SelectedColorEventArgs : EventArgs
{
    public readonly Color SelectedColor;

    public SelectedColorEventArgs(Color color)
    {
        SelectedColor = color;
    }
}
