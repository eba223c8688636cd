/*
 * Code-behind for a grid control derived from DataGridFix. Its constructor only loads the layout
 * and bindings that the XAML markup defines.
 */
namespace Editors.Controls.Driver
{
    using System.Windows;
    using System.Windows.Controls;

    using WPFHelpers;

    using Kernel.Helpers;
    using LibUA.Core;
    using System.Dynamic;
    using Kernel;

    /// <summary>
    /// Interaction logic for TagsGridGESrtp.xaml
    /// </summary>
    public partial class TagsGridGESrtp : WPFHelpers.Controls.DataGridFix
    {
        public TagsGridGESrtp()
        {
            InitializeComponent();
        }
    }
}
