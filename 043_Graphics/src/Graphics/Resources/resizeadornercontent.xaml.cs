/*
 * A WPF user control whose constructor loads its XAML-declared content and whose Dispose frees
 * nothing and only suppresses finalization.
 */
using System;
using System.Windows.Controls;

namespace Graphics.Resources
{
    /// <summary>
    /// Interaction logic for ResizeAdornerContent.xaml
    /// </summary>
    public partial class ResizeAdornerContent : UserControl, IDisposable
    {
        public ResizeAdornerContent()
        {
            // Builds the elements declared in the paired XAML markup; without this call the
            // control stays empty.
            InitializeComponent();
        }

        public void Dispose()
        {
            // Releases no resources; it only tells the garbage collector not to finalize this
            // instance.
            GC.SuppressFinalize(this);
        }
    }
}
