using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace ReportEditor
{
    /// <summary>
    /// Resize handle on the report's selected image or chart: dragging the corner thumb sets the
    /// element's Width and Height.
    /// </summary>
    public class ResizingAdorner : Adorner
    {
        private readonly Thumb corner;
        private readonly VisualCollection visuals;

        public ResizingAdorner(UIElement adornedElement) : base(adornedElement)
        {
            visuals = new VisualCollection(this);
            corner = new Thumb { Width = 8, Height = 8, Cursor = Cursors.SizeNWSE };
            corner.DragDelta += OnDragDelta;
            visuals.Add(corner);
        }

        private void OnDragDelta(object sender, DragDeltaEventArgs e)
        {
            FrameworkElement element = (FrameworkElement)AdornedElement;
            element.Width = Math.Max(element.ActualWidth + e.HorizontalChange, corner.Width);
            element.Height = Math.Max(element.ActualHeight + e.VerticalChange, corner.Height);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            Size size = AdornedElement.RenderSize;
            corner.Arrange(new Rect(size.Width - corner.Width / 2, size.Height - corner.Height / 2, corner.Width, corner.Height));
            return finalSize;
        }

        protected override int VisualChildrenCount { get { return visuals.Count; } }

        protected override Visual GetVisualChild(int index) { return visuals[index]; }
    }
}
