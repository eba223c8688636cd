/*
 * A WPF user control that only loads its layout from the paired XAML markup.
 */
using System.Windows.Controls;

namespace Graphics.Objects.VideoPlayerObjects;

public partial class VideoPlayerPreview : UserControl
{
    public VideoPlayerPreview()
    {
        // This call must run first so that elements declared in the XAML exist.
        InitializeComponent();
    }
}
