/*
 * Supplies the plotter's default context menu. It adds a helper that loads PNG icons packed in the
 * Graphics assembly. Menu population goes through LoadContextMenu, which currently defers to the
 * base menu.
 */
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.Navigation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Graphics.Objects.Trend
{
    public class SuiteDefaultContextMenu : DefaultContextMenu, IPlotterElement
    {
        protected static BitmapImage LoadIcon(string name)
        {
            return new BitmapImage(WPFHelpers.Res.GetBmpPackedImageUri($"/Objects/Trend/Images1/{name}.png", "Graphics"));
        }

        public override ContextMenu LoadContextMenu(Plotter target)
        {
            return base.LoadContextMenu(target);
        }

        /// <summary>
        /// Because this routes through the virtual LoadContextMenu, a subclass that overrides it
        /// changes both paths.
        /// </summary>
        protected override ContextMenu PopulateContextMenu(Plotter target)
        {
            return LoadContextMenu(target);
        }
    }
}
