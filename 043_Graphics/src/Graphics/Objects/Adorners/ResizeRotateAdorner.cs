/*
 * Places a ResizeRotateChrome control over a ContentControl as the adorner's only visual child,
 * with the adorned control as the chrome's DataContext. Callers push marker style and zoom level
 * through this class, and layout stretches the chrome over the whole adorned area.
 */
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Media;
namespace Graphics.Objects.Adorners
{
    public class ResizeRotateAdorner : Adorner
    {
        VisualCollection visualChildren;
        protected override int VisualChildrenCount
        {
            get
            {
                return visualChildren.Count;
            }
        }

        public ResizeRotateAdorner(ContentControl designerItem) : base(designerItem)
        {
            this.SnapsToDevicePixels = true;

            resizeRotateChrome = new ResizeRotateChrome();
            resizeRotateChrome.DataContext = designerItem;

            // The collection is parented to this adorner, so VisualChildrenCount and
            // GetVisualChild report the chrome to WPF's visual tree.
            visualChildren = new VisualCollection(this);
            visualChildren.Add(resizeRotateChrome);
        }
        ResizeRotateChrome resizeRotateChrome;

        public void changeChromeColor(int type)
        {
            try 
            {
                if (resizeRotateChrome.MarkerStyle != type) 
                {
                    resizeRotateChrome.MarkerStyle = type;
                } 
            } 
            catch { } 
        }

        /// <summary>
        /// Assigns only when the value differs, so the chrome's setter and its seven change
        /// notifications don't fire for an unchanged zoom.
        /// </summary>
        public void changeZoom(double zoomLevel)
        {
            try 
            {
                if(resizeRotateChrome.ZoomLevel != zoomLevel)
                {
                    resizeRotateChrome.ZoomLevel = zoomLevel;
                }
            }
            catch { }
        }

        /// <summary>
        /// The chrome gets the whole arrange rectangle, and the adorner claims exactly that size.
        /// </summary>
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            resizeRotateChrome.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }

        protected override Visual GetVisualChild(int index)
        {
            return visualChildren[index];
        }
    }
}
