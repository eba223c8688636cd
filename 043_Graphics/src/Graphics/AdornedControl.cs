using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Graphics
{
    /// <summary>
    /// A content control that can lay a second element (AdornerContent, e.g. a LoadingWait) over
    /// its content, in the adorner layer, while IsAdornerVisible is true.
    /// </summary>
    public class AdornedControl : ContentControl, IDisposable
    {
        private FrameworkElement adornerContent;
        private bool isAdornerVisible;
        private FrameworkElementAdorner adorner;
        private bool disposed;

        public AdornedControl()
        {
            Loaded += (s, e) => UpdateAdorner();
        }

        public FrameworkElement AdornerContent
        {
            get => adornerContent;
            set
            {
                RemoveAdorner();
                adornerContent = value;
                UpdateAdorner();
            }
        }

        public bool IsAdornerVisible
        {
            get => isAdornerVisible;
            set
            {
                if (isAdornerVisible == value)
                    return;
                isAdornerVisible = value;
                UpdateAdorner();
            }
        }

        private void UpdateAdorner()
        {
            if (!isAdornerVisible || adornerContent == null)
            {
                RemoveAdorner();
                return;
            }
            if (adorner != null)
                return;
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
            if (layer == null)
                return;
            adorner = new FrameworkElementAdorner(this, adornerContent);
            layer.Add(adorner);
        }

        private void RemoveAdorner()
        {
            if (adorner == null)
                return;
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
            layer?.Remove(adorner);
            adorner.Disconnect();
            adorner = null;
        }

        public void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            RemoveAdorner();
            adornerContent = null;
        }
    }

    /// <summary>
    /// Shows one element over the adorned control, sized to it; the element's Parent is this
    /// adorner (AdornedElement gives the control).
    /// </summary>
    public sealed class FrameworkElementAdorner : Adorner
    {
        private FrameworkElement child;

        public FrameworkElementAdorner(UIElement adornedElement, FrameworkElement child) : base(adornedElement)
        {
            this.child = child;
            AddLogicalChild(child);
            AddVisualChild(child);
        }

        public void Disconnect()
        {
            RemoveVisualChild(child);
            RemoveLogicalChild(child);
            child = null;
        }

        protected override int VisualChildrenCount => child == null ? 0 : 1;

        protected override Visual GetVisualChild(int index) => child;

        protected override Size MeasureOverride(Size constraint)
        {
            child?.Measure(constraint);
            return AdornedElement.RenderSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            child?.Arrange(new Rect(finalSize));
            return finalSize;
        }
    }

    /// <summary>
    /// "Please wait" sign shown over a screen or a viewer while it loads: a turning arc in the
    /// middle of a translucent veil.
    /// </summary>
    public class LoadingWait : Grid, IDisposable
    {
        private readonly RotateTransform rotation = new RotateTransform();
        private System.Windows.Media.Animation.DoubleAnimation spin;
        private bool disposed;

        public LoadingWait()
        {
            Background = new SolidColorBrush(Color.FromArgb(0x60, 0xFF, 0xFF, 0xFF));
            var arc = new System.Windows.Shapes.Ellipse
            {
                Width = 40,
                Height = 40,
                StrokeThickness = 5,
                Stroke = Brushes.SteelBlue,
                StrokeDashArray = new DoubleCollection { 6, 3 },
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                RenderTransformOrigin = new Point(0.5, 0.5),
                RenderTransform = rotation
            };
            Children.Add(arc);
            spin = new System.Windows.Media.Animation.DoubleAnimation(0, 360, new Duration(TimeSpan.FromSeconds(1)))
            {
                RepeatBehavior = System.Windows.Media.Animation.RepeatBehavior.Forever
            };
            rotation.BeginAnimation(RotateTransform.AngleProperty, spin);
        }

        public void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            rotation.BeginAnimation(RotateTransform.AngleProperty, null);
            spin = null;
            Children.Clear();
        }
    }
}
