/*
 * Moves a canvas-placed content control by dragging a thumb. When a drag starts, the thumb takes
 * its DataContext as the ContentControl to move and keeps that control's RotateTransform, if it
 * has one. Each drag delta is passed through that rotation and added to the control's Canvas.Left
 * and Canvas.Top.
 */
using Graphics.Objects.Thumbs;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace App.Layout.Dragging
{
    /// <summary>
    /// The thumb that moves the shape to the desired position.
    /// </summary>
    internal class DraggableThumb : Thumb
    {
        /// <summary>
        /// Rotation captured at drag start; it is held as object and cast back where it is used.
        /// </summary>
        private object transform;
        private object element;
        /// <summary>
        /// DraggableThumb constructor.
        /// </summary>
        public DraggableThumb()
        {
            this.Loaded += new System.Windows.RoutedEventHandler(this.OnLoaded);
            this.DragStarted += new System.Windows.Controls.Primitives.DragStartedEventHandler(this.OnDragStarted);
            this.DragDelta += new System.Windows.Controls.Primitives.DragDeltaEventHandler(this.OnDragDelta);
        }

        private void OnLoaded(object sender, System.Windows.RoutedEventArgs e) { }

        private void OnDragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
        {
            // If DataContext is not a ContentControl, element becomes null and later drag deltas
            // are ignored.
            element = base.DataContext as System.Windows.Controls.ContentControl;
            if (element != null)
                transform = ((System.Windows.UIElement)element).RenderTransform as System.Windows.Media.RotateTransform;
        }

        private void OnDragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            if (element == null)
                return;
            double left = 0.0;
            double top = 0.0;
            System.Windows.Point delta = new System.Windows.Point(e.HorizontalChange, e.VerticalChange);
            // Rotating the delta turns the pointer movement into the rotated frame. With a 90
            // degree rotation, a delta of (10, 0) becomes (0, 10).
            delta = ((transform != null) ? ((System.Windows.Media.GeneralTransform)transform).Transform(delta) : delta);
            // The new position is the control's current attached offset plus the transformed
            // delta, written back on both axes.
            left = System.Windows.Controls.Canvas.GetLeft((System.Windows.UIElement)element) + delta.X;
            top = System.Windows.Controls.Canvas.GetTop((System.Windows.UIElement)element) + delta.Y;
            System.Windows.Controls.Canvas.SetLeft((System.Windows.UIElement)element, left);
            System.Windows.Controls.Canvas.SetTop((System.Windows.UIElement)element, top);
        }
    }
}
