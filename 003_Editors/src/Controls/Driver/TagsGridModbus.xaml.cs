/*
 * Code-behind for a grid control derived from DataGridFix; the constructor loads its paired XAML
 * markup.
 */
using WPFHelpers.Controls;
using Kernel.Logic;
using System.Windows.Controls;
using System.Windows;

namespace Editors.Controls.Driver
{
    public partial class TagsGridModbus : DataGridFix
    {
        public TagsGridModbus()
        {
            InitializeComponent();
        }
    }
}
