/*
 * Keeps a point thumb placed over a graphic object with points while the object is resized,
 * rotated, moved or zoomed. CalculateThumb compares the object's current top, left, height point
 * and width point with saved values, then shifts the current position and adds rotation offsets to
 * ShapeTranslate. PreviewBoundsChange gets a rotated location from ComputeRotatedPosition and
 * hands it to the object's preview. UpdatePointTransform and ApplyScale rewrite the first
 * (translate) and second (scale) children of the thumb's and the panel's render transform groups.
 * UpdatePointTransform stores the unscaled location in ExtraData for ApplyScale to reuse.
 */
using Graphics.Objects;
using Graphics.Objects.Adorners;
using Graphics.Objects.Properties;
using Graphics.Objects.Thumbs;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace App.Designer.Thumbs
{
    partial class CanvasThumbPanel : ControlThumb, IDisposable
    {
        /// <summary>
        /// Starts from the saved location. A top change is handled instead of a height change, and
        /// a left change instead of a width change. Deltas are current size minus saved size.
        /// </summary>
        private void CalculateThumb()
        {
            CurrentLeft = SavedLocation._Left;
            CurrentTop = SavedLocation._Top;

            //check for flipping or Rotation
            bool bChangedTop = (OriginTop != ((AbstractGObjectWithPoints)GraphicObject).getTop());
            bool bChangedLeft = (OriginLeft != ((AbstractGObjectWithPoints)GraphicObject).getLeft());
            bool bChangedHeight = (SavedHeightPoint != ((AbstractGObjectWithPoints)GraphicObject).getHeightPoint());
            bool bChangedWidth = (SavedWidthPoint != ((AbstractGObjectWithPoints)GraphicObject).getWidthPoint());

            HeightDelta = ((AbstractGObjectWithPoints)GraphicObject).getHeight() - SavedSize._Height;
            WidthDelta = ((AbstractGObjectWithPoints)GraphicObject).getWidth() - SavedSize._Width;

            // Example: OriginTop 10 and current top 4 give diffT 6; at angle 0, cos is 1, so
            // CurrentTop drops by 6.
            if (bChangedTop)
            {
                ShiftForRotation(HeightDelta, (OriginTop - ((AbstractGObjectWithPoints)GraphicObject).getTop()));
            }
            else if (bChangedHeight)
            {
                // With the delta negated, ShiftByHeight adds the same ShapeTranslate offset that
                // ShiftForRotation would add for HeightDelta, but it leaves CurrentTop and
                // CurrentLeft alone.
                ShiftByHeight(-HeightDelta);
            }

            if (bChangedLeft)
            {
                ShiftOrigin(WidthDelta, (OriginLeft - ((AbstractGObjectWithPoints)GraphicObject).getLeft()));
            }
            else if (bChangedWidth)
            {
                // Negating gives the same ShapeTranslate change as ShiftOrigin with WidthDelta,
                // without moving the current position.
                ShiftByWidth(-WidthDelta);
            }
        }

        public void PreviewBoundsChange()
        {
            double t = 0;;
            double l = 0;

            ComputeRotatedPosition(out l, out t);

            ((AbstractGObjectWithPoints)GraphicObject).PreviewLocationAndSize(l, t);
        }

        /// <summary>
        /// Slides the saved location along the rotated axes by how far top and left moved. At angle
        /// 0 a top slide of 6 lowers Ypos by 6. At a quarter turn (pi/2) sin(-pi/2) is -1 and the
        /// cosine is 0, so Xpos grows by 6 instead.
        /// </summary>
        private void ComputeRotatedPosition(out double Xpos, out double Ypos)
        {
            Xpos = SavedLocation._Left;
            Ypos = SavedLocation._Top;

            bool bChangedTop = (OriginTop != ((AbstractGObjectWithPoints)GraphicObject).getTop());
            bool bChangedLeft = (OriginLeft != ((AbstractGObjectWithPoints)GraphicObject).getLeft());

            double RadianAngle = RotationAngle;
            double Slide = 0;

            double heightPoint = ((AbstractGObjectWithPoints)GraphicObject).getHeightPoint();
            double widthPoint = ((AbstractGObjectWithPoints)GraphicObject).getWidthPoint();

            if (bChangedTop)
            {
                Slide = (OriginTop - ((AbstractGObjectWithPoints)GraphicObject).getTop());

                Xpos = Xpos - Slide * Math.Sin(-RadianAngle);
                Ypos = Ypos - Slide * Math.Cos(-RadianAngle);
            }

            if (bChangedLeft)
            {
                Slide = (OriginLeft - ((AbstractGObjectWithPoints)GraphicObject).getLeft());

                Xpos = Xpos - Slide * Math.Cos(RadianAngle);
                Ypos = Ypos - Slide * Math.Sin(RadianAngle);
            }
        }

        public void UpdatePointTransform(GPosition Location)
        {
            // Throws if the parent's templated parent is not a ResizeRotateChrome. Example: X 50,
            // left 30, zoom 2 puts the thumb at 10 and the panel at (50-30-2)/2 = 9.
            double m_zoomLevel = ((ResizeRotateChrome)((System.Windows.FrameworkElement)this.Parent).TemplatedParent).ZoomLevel;

            if (GraphicObject != null)
            {
                ((TransformGroup)this.RenderTransform).Children[0] = new TranslateTransform((Location._X - ((AbstractGObjectWithPoints)GraphicObject).getLeft() - 2.0) / m_zoomLevel, (Location._Y - ((AbstractGObjectWithPoints)GraphicObject).getTop() - 2.0) / m_zoomLevel);
                ((TransformGroup)((System.Windows.UIElement)ThumbElement).RenderTransform).Children[0] =
                  new TranslateTransform((Location._X - ((AbstractGObjectWithPoints)GraphicObject).getLeft()) / m_zoomLevel, ((Location._Y) - ((AbstractGObjectWithPoints)GraphicObject).getTop()) / m_zoomLevel);
            }
            // Set even when GraphicObject is null, because ApplyScale casts ExtraData back to a
            // TranslateTransform and needs this call to have run first.
            ExtraData = new TranslateTransform(Location._X, Location._Y);

        }
        /// <summary>
        /// Repeats UpdatePointTransform's translation with the caller's divisor; ApplyScale passes
        /// its scale value here as the zoom.
        /// </summary>
        public void ApplyTranslateScaled(TranslateTransform TranformAdornerAndPointTouch, double m_zoomLevel)
        {
            if (GraphicObject != null)
            {
                ((TransformGroup)((System.Windows.UIElement)ThumbElement).RenderTransform).Children[0] =
                  new TranslateTransform((TranformAdornerAndPointTouch.X - ((AbstractGObjectWithPoints)GraphicObject).getLeft()) / m_zoomLevel, ((TranformAdornerAndPointTouch.Y) - ((AbstractGObjectWithPoints)GraphicObject).getTop()) / m_zoomLevel);
                ((TransformGroup)this.RenderTransform).Children[0] = new TranslateTransform((TranformAdornerAndPointTouch.X - ((AbstractGObjectWithPoints)GraphicObject).getLeft() - 2.0) / m_zoomLevel, (TranformAdornerAndPointTouch.Y - ((AbstractGObjectWithPoints)GraphicObject).getTop() - 2.0) / m_zoomLevel);
            }
        }

        /// <summary>
        /// Assumes both render transforms are TransformGroups whose second child is a
        /// ScaleTransform.
        /// </summary>
        public void ApplyScale(double scaleValue)
        {
            ((System.Windows.Media.ScaleTransform)((TransformGroup)((System.Windows.UIElement)ThumbElement).RenderTransform).Children[1]).ScaleX = scaleValue;
            ((System.Windows.Media.ScaleTransform)((TransformGroup)((System.Windows.UIElement)ThumbElement).RenderTransform).Children[1]).ScaleY = scaleValue;
            ((System.Windows.Media.ScaleTransform)((TransformGroup)this.RenderTransform).Children[1]).ScaleX = scaleValue;
            ((System.Windows.Media.ScaleTransform)((TransformGroup)this.RenderTransform).Children[1]).ScaleY = scaleValue;

            ApplyTranslateScaled((TranslateTransform)ExtraData, scaleValue);
        }

        /// <summary>
        /// Any other type, including a null GraphicObject, counts as 0 points, since the type
        /// checks fail for null.
        /// </summary>
        public int GetPointCount()
        {
            if(GraphicObject is GLine)
                return ((Graphics.Objects.GLine)GraphicObject).Points.Count;
            else if (GraphicObject is GPolygon)
                return ((Graphics.Objects.GPolygon)GraphicObject).Points.Count;
            else if(GraphicObject is GPolyLine)
                return ((Graphics.Objects.GPolyLine)GraphicObject).Points.Count;
            return 0;
        }

        /// <summary>
        /// At angle 0 both sin and 1 - cos are 0, so only the position moves. The translate offset
        /// grows with PivotPoint.Y and the height change.
        /// </summary>
        private void ShiftForRotation(double diffH, double diffT)
        {
            CurrentTop -= diffT * Math.Cos(-RotationAngle);

            CurrentLeft = CurrentLeft - diffT * Math.Sin(-RotationAngle);

            // Without a shape translate, only the current position is shifted.
            if(ShapeTranslate ==null)
                return;

            ((TranslateTransform)ShapeTranslate).X += (diffH) * (PivotPoint.Y) * Math.Sin(-RotationAngle);
            ((TranslateTransform)ShapeTranslate).Y += -((PivotPoint).Y * (diffH)) * (1 - Math.Cos(-RotationAngle));

        }

        /// <summary>
        /// The horizontal counterpart of ShiftForRotation: the left slide moves the position along
        /// the rotated x axis, and the offset scales with PivotPoint.X.
        /// </summary>
        private void ShiftOrigin(double diffW, double diffL)
        {
            CurrentTop -= diffL * Math.Sin(RotationAngle);
            CurrentLeft = CurrentLeft - diffL * Math.Cos(RotationAngle);

            if(ShapeTranslate ==null)
                return;

            ((TranslateTransform)ShapeTranslate).X += -((diffW) * (PivotPoint.X) * (1 - Math.Cos(RotationAngle)));
            ((TranslateTransform)ShapeTranslate).Y += ((PivotPoint).X * (diffW) * (Math.Sin(RotationAngle)));

        }

        /// <summary>
        /// Leaves the current position unchanged and only adjusts the shape translate.
        /// </summary>
        private void ShiftByHeight(double diffH)
        {

            if(ShapeTranslate ==null)
                return;

            ((TranslateTransform)ShapeTranslate).X += -((diffH) * (PivotPoint.Y) * Math.Sin(-RotationAngle));
            ((TranslateTransform)ShapeTranslate).Y += ((PivotPoint).Y * (diffH)) * (1 - Math.Cos(-RotationAngle));
        }

        /// <summary>
        /// Signs are the reverse of ShiftOrigin's, which is offset by the negated delta passed in
        /// from CalculateThumb.
        /// </summary>
        private void ShiftByWidth(double diffW)
        {

            if(ShapeTranslate ==null)
                return;

            ((TranslateTransform)ShapeTranslate).X += ((diffW) * (PivotPoint.X) * (1 - Math.Cos(RotationAngle)));
            ((TranslateTransform)ShapeTranslate).Y += -((PivotPoint).X * (diffW) * (Math.Sin(RotationAngle)));
        }

        protected void HandlePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // While dragging, point changes do not move the thumb.
            if (IsDragging)
                return;

            // Any exception from the cast, the indexing or the update is swallowed, so an
            // out-of-range PointIndex leaves the thumb where it was.
            try
            {
                // Reference comparison: only the point at PointIndex triggers an update.
                if (sender == ((AbstractGObjectWithPoints)GraphicObject).Points[PointIndex])
                    UpdatePointTransform(sender as GPosition);
            }
            catch
            {
            }
        }
        public void Dispose()
        {
            // Cleanup runs through the Dispose(bool) overload; suppressing finalization keeps it
            // from running again.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
