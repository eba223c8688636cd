/*
 * Code-behind for a DataGridFix-derived grid whose constructor loads its XAML markup.
 */
using System.Windows.Markup;
using WPFHelpers.Controls;

namespace Editors.Controls.Driver
{
    /// <summary>
    /// TagsGridSiemens.xaml 的交互逻辑
    /// </summary>
    public partial class TagsGridSiemens : DataGridFix, IComponentConnector
    {
        public TagsGridSiemens() : base()
        {
            // Without this call, the control's XAML markup would never be applied.
            this.InitializeComponent();
        }
    }
}
