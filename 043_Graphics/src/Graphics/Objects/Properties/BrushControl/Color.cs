/*
 * Declares two callback types that each receive a WPF Brush.
 */
using System.Windows;
using System.Windows.Media;

namespace Graphics.Objects.Properties.BrushControl
{
    public delegate void OnSelectedBrush(Brush selectedBrush);
    public delegate void SelectedItemChanged(Brush b);
}
