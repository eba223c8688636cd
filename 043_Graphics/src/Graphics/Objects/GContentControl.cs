/*
 * Hosts a user control whose visuals are defined in its XAML; the constructor only loads that
 * markup.
 */
using System.Windows.Controls;
using System.Windows;
using Kernel.Tag;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit;
using System.Xml.Serialization;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using XamlAnimatedGif;

namespace Graphics.Objects
{
    /// <summary>
    /// Interaction logic for GContentControl.xaml
    /// </summary>
    public partial class GContentControl : UserControl
    {
        public GContentControl()
        {
            // Must run before any element named in the XAML is accessed.
            InitializeComponent ();
        }
    }
}
