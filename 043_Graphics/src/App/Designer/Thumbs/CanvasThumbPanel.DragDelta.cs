/*
 * Moves a designer thumb while the user drags it, turning the drag change into a canvas offset and
 * passing it to MoveThumb. The zoom level read from the templated ResizeRotateChrome scales the
 * raw change before any branch uses it. While a drag is in progress, a line's second point or a
 * polygon's or polyline's last point goes to a computed point instead of following the raw change.
 * ComputeSnappedPoint keeps a line's second point horizontal, vertical or diagonal from its first,
 * and ComputeRoutePoint supplies the point for polygons and polylines. Unless the handler returns
 * early, view.AdjustPanel runs at the end.
 */
using Graphics;
using Graphics.Objects;
using Graphics.Objects.Adorners;
using Graphics.Objects.Properties;
using Graphics.Objects.Thumbs;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Shapes;
using WPFHelpers.Collections;

namespace App.Designer.Thumbs
{
    internal partial class CanvasThumbPanel : ControlThumb, IDisposable
    {
        private void HandleDragDelta(object sender, DragDeltaEventArgs e)
        {
            // Point mode and the check below mark the event handled and return before AdjustPanel,
            // so the thumb stays where it is.
            if (isPointMode)
            {
                e.Handled = true;
                return;
            }
            if (OwnerElement == null || GraphicObject is GGrouping)
            {
                e.Handled = true;
                return;
            }

            // Parent must be a FrameworkElement whose TemplatedParent is a ResizeRotateChrome,
            // otherwise the casts throw.
            double zoomLevel = ((ResizeRotateChrome)((FrameworkElement)Parent).TemplatedParent).ZoomLevel;
            HeightDelta = e.VerticalChange;
            WidthDelta = e.HorizontalChange;
            // Both branches shrink the change. Below zoom 1 the change is multiplied and from 1 up
            // it is divided, so a 10-pixel drag becomes 5 at zoom 0.5 and also 5 at zoom 2.
            if (zoomLevel < 1d)
            {
                WidthDelta *= zoomLevel;
                HeightDelta *= zoomLevel;
            }
            else
            {
                WidthDelta /= zoomLevel;
                HeightDelta /= zoomLevel;
            }

            // Outside a drag the scaled change is applied as is, whatever the object type.
            if (!isDragging)
            {
                MoveThumb(WidthDelta, HeightDelta);
            }
            else if (GraphicObject is GLine line)
            {
                CanvasThumbPanel thumb = sender as CanvasThumbPanel;
                GPosition thumbPosition = thumb.boundPosition;
                double? thumbX = thumbPosition.X.Value;
                // The dragged thumb counts as the first point only when both its X and Y exactly
                // equal the line's first point.
                bool isFirstPoint = thumbX == line.Points[0]._X;
                if (isFirstPoint)
                {
                    double? thumbY = thumbPosition.Y.Value;
                    isFirstPoint = thumbY == line.Points[0]._Y;
                }

                if (isFirstPoint)
                {
                    MoveThumb(WidthDelta, HeightDelta);
                }
                else
                {
                    // Any other thumb is taken as the second point. The offset is how far that
                    // point must move to land on the snapped point, so the mouse position, not the
                    // accumulated change, decides where it ends.
                    Point snapped = ComputeSnappedPoint(canvas);
                    double offsetX = snapped.X - line.Points[1]._X;
                    double offsetY = snapped.Y - line.Points[1]._Y;
                    MoveThumb(offsetX, offsetY);
                }
            }
            else if (GraphicObject is GPolygon || GraphicObject is GPolyLine)
            {
                GPolyLine polyLine = GraphicObject as GPolyLine;
                PHIObservableCollectionWpf<GPosition> points = polyLine != null
                    ? polyLine.Points
                    : (GraphicObject as GPolygon).Points;
                // An empty point list leaves the thumb in place.
                if (points.Count > 0)
                {
                    CanvasThumbPanel thumb = sender as CanvasThumbPanel;
                    GPosition thumbPosition = thumb.boundPosition;
                    double? thumbX = thumbPosition.X.Value;
                    bool isLastPoint = thumbX == points[points.Count - 1]._X;
                    if (isLastPoint)
                    {
                        double? thumbY = thumbPosition.Y.Value;
                        isLastPoint = thumbY == points[points.Count - 1]._Y;
                    }

                    if (isLastPoint)
                    {
                        // The flag tells ComputeRoutePoint whether the object is a polyline rather
                        // than a polygon.
                        Point routePoint = ComputeRoutePoint(polyLine != null, canvas);
                        double? lastX = points[points.Count - 1].X.Value;
                        double offsetX = routePoint.X - lastX.Value;
                        double? lastY = points[points.Count - 1].Y.Value;
                        double offsetY = routePoint.Y - lastY.Value;
                        MoveThumb(offsetX, offsetY);
                    }
                    else
                    {
                        MoveThumb(WidthDelta, HeightDelta);
                    }
                }
            }

            // Also reached by a drag on any other object type, where no branch moved the thumb.
            view.AdjustPanel();
            e.Handled = true;
        }

        /// <summary>
        /// Returns the position for a line's second point, measured from the preview line's start
        /// point (X1, Y1) to the mouse on the target canvas.
        /// </summary>
        private Point ComputeSnappedPoint(Canvas targetCanvas)
        {
            Point mouse = Mouse.GetPosition(targetCanvas);
            Line previewLine = (GraphicObject as GLine).GetPreviewObject();
            int distanceX = (int)Math.Abs(mouse.X - previewLine.X1);
            int distanceY = (int)Math.Abs(mouse.Y - previewLine.Y1);
            double startX = previewLine.X1;
            double endX = mouse.X;
            double startY = previewLine.Y1;
            double endY = mouse.Y;
            // Absolute angle from the start point to the mouse in degrees, from 0 to 90. A mouse
            // directly above or below gives an infinite ratio and an angle of 90, which skips the
            // diagonal branch.
            double angle = Math.Abs(Math.Atan((endY - startY) / (endX - startX)) * 57.29577951308232);

            if (angle >= 30d && angle <= 60d)
            {
                // Within 30 to 60 degrees the mouse differs from the start on both axes, so one
                // branch always sets a slope of about 1 or -1 by quadrant. Example: start (0,0)
                // and mouse (10,8) give about 38.7 degrees, slope 1 and snapped point (8,8).
                double slope = 0d;
                if (previewLine.X1 < mouse.X && previewLine.Y1 < mouse.Y)
                    slope = Math.Tan(0.7853981633974483);
                else if (previewLine.X1 > mouse.X && previewLine.Y1 < mouse.Y)
                    slope = Math.Tan(2.356194490192345);
                else if (previewLine.X1 > mouse.X && previewLine.Y1 > mouse.Y)
                    slope = Math.Tan(3.9269908169872414);
                else if (previewLine.X1 < mouse.X && previewLine.Y1 > mouse.Y)
                    slope = Math.Tan(5.497787143782138);

                Point snapped = new Point(previewLine.X1 + (mouse.Y - previewLine.Y1) / slope, mouse.Y);
                // The allowed area runs from minus one canvas extent to twice the extent on each
                // axis. A diagonal point outside it is clamped to that area.
                if (snapped.Y >= -targetCanvas.ActualHeight
                    && snapped.Y <= targetCanvas.ActualHeight * 2d
                    && snapped.X >= -targetCanvas.ActualWidth
                    && snapped.X <= targetCanvas.ActualWidth * 2d)
                {
                    return new Point(snapped.X, snapped.Y);
                }
                return ClampToCanvas(targetCanvas, snapped);
            }

            // Otherwise the point snaps horizontally when the horizontal distance is larger. The
            // distances are truncated to whole pixels, and a tie goes to the vertical case.
            if (distanceX > distanceY)
            {
                double x;
                // X is clamped to the range from minus the canvas width to twice the width. With
                // width 100, a mouse X of 250 gives 200.
                if (mouse.X > 0d && mouse.X > targetCanvas.ActualWidth * 2d)
                    x = targetCanvas.ActualWidth * 2d;
                else if (mouse.X < 0d && mouse.X < targetCanvas.ActualWidth * -1d)
                    x = targetCanvas.ActualWidth * -1d;
                else
                    x = mouse.X;
                return new Point(x, previewLine.Y1);
            }

            // A vertical snap keeps the start X and clamps Y the same way against the canvas
            // height.
            double y;
            if (mouse.Y > 0d && mouse.Y > targetCanvas.ActualHeight * 2d)
                y = targetCanvas.ActualHeight * 2d;
            else if (mouse.Y < 0d && mouse.Y < targetCanvas.ActualHeight * -1d)
                y = targetCanvas.ActualHeight * -1d;
            else
                y = mouse.Y;
            return new Point(previewLine.X1, y);
        }
    }
}
