/*
 * Finishes a point-thumb drag, moves a single point during the drag, and snapshots the object's
 * geometry and rotation. While dragging, MoveThumb clamps the offset, moves the thumb's
 * transforms, snaps the result to the grid and writes it into the selected point, which is held in
 * the ExtraData translate. When the drag completes, OnThumbDragCompleted stops the preview,
 * resizes the outermost group and recalculates the points and the thumb. It then records the
 * change as one compound undo step, using PendingValue captured by CacheRotation, and schedules a
 * layout adjustment. The shared fields contextBackup, adorner and PendingValue carry state between
 * these methods.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using Graphics;
using Graphics.Controls;
using Graphics.Objects;
using Graphics.Objects.Thumbs;

namespace App.Designer.Thumbs
{
    internal partial class CanvasThumbPanel : ControlThumb, IDisposable
    {

        #region events

        //--------------------------------------------------------------------
        // On point thumb Drag Completed, resizes the owning groups and
        // records the change for undo/redo.
        //--------------------------------------------------------------------
        private void OnThumbDragCompleted(object sender, DragCompletedEventArgs args)
        {
            GGrouping group;
            List<object> list;
            AdornerLayer adornerLayer;

            // Setting contextBackup to null after Dispose means a later completion skips this
            // block rather than disposing the same object twice.
            if (contextBackup != null)
            {
                isPointMode = false;
                contextBackup.Dispose();
                contextBackup = null;
            }

            // A grouping object stops here, so none of the resizing, undo recording, flag resets
            // or adorner removal below runs for it.
            if (GraphicObject is GGrouping)
            {
                args.Handled = true;
                return;
            }

            // Climbs to the outermost group: for a point whose object sits in group A inside group
            // B, the loop ends at B, and only B is resized and re-enabled for size and location
            // changes.
            group = ((AbstractGObject)GraphicObject).ParentGroup;
            if (group != null)
            {
                while (group.ParentGroup != null)
                    group = group.ParentGroup;
                group.UpdateSize();
                group.CanChangeSizeLocation = true;
            }

            ((AbstractGObjectWithPoints)GraphicObject).StopPreview();
            ((AbstractGObject)GraphicObject).UnregisterEvents();
            ((AbstractGObjectWithPoints)GraphicObject).RecalculatePoints();
            // The points are recalculated, the thumb is recomputed and the translate offset is
            // updated between UnregisterEvents and RegisterEvents, so these updates happen while
            // the object's events are detached.
            CalculateThumb();
            ((AbstractGObjectWithActionRotatable)GraphicObject).UpdateTranslateOffset();

            // A GPolygon or GPolyLine inside a group skips this block. A grouped GLine, or any
            // ungrouped object, gets its location and size updated and its point transform
            // reapplied.
            if (group == null || !(GraphicObject is GPolygon || GraphicObject is GPolyLine))
            {
                ((AbstractGObjectWithPoints)GraphicObject).UpdateLocationAndSize(CurrentLeft, CurrentTop, true);
                UpdatePointTransform(((AbstractGObjectWithPoints)GraphicObject).Points[PointIndex]);
            }

            ((AbstractGObject)GraphicObject).RegisterEvents();
            // Undo is recorded only when the data context is a GView. The list order is
            // PointIndex, boundPosition, SavedLocation, PendingValue. The thumb record, the point
            // record and their application are wrapped in one compound step.
            if (OwnerElement.DataContext is GView)
            {
                ((GView)OwnerElement.DataContext).BeginCompoundDo();

                list = new List<object>();
                list.Add(PointIndex);
                list.Add(boundPosition);
                list.Add(SavedLocation);
                list.Add(PendingValue);

                ((GView)((FrameworkElement)OwnerElement).DataContext).CreateThumbUndoRedo((IGraphicObject)GraphicObject, list, this);

                CreatePointUndoRedo();
                ApplyUndoRedo();

                ((GView)OwnerElement.DataContext).EndCompoundDo();
            }

            ((AbstractGObject)GraphicObject).Location.Top.InUndoRedo = false;
            ((AbstractGObject)GraphicObject).Location.Left.InUndoRedo = false;
            ((AbstractGObject)GraphicObject).Size.Width.InUndoRedo = false;
            ((AbstractGObject)GraphicObject).Size.Height.InUndoRedo = false;
            ((AbstractGObject)GraphicObject).Location.DisplayTopTag.InUndoRedo = false;
            ((AbstractGObject)GraphicObject).Location.DisplayLeftTag.InUndoRedo = false;
            ((AbstractGObject)GraphicObject).Size.DisplayWidthTag.InUndoRedo = false;
            ((AbstractGObject)GraphicObject).Size.DisplayHeightTag.InUndoRedo = false;

            // The eight InUndoRedo flags have just been cleared. The canvas is then allowed to
            // shrink and adjust its scroll.
            DynamicCanvas.CanShrink = true;
            DynamicCanvas.AdjustScroll = true;
            // BeginInvoke queues AdjustPanelLayout at Input priority instead of calling it here,
            // so it runs after this handler returns.
            Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(AdjustPanelLayout));

            // The adorner reference is cleared even when the canvas has no adorner layer to remove
            // it from.
            if (adorner != null)
            {
                adornerLayer = AdornerLayer.GetAdornerLayer(canvas);
                if (adornerLayer != null)
                    adornerLayer.Remove((Adorner)adorner);
                adorner = null;
            }

            // For lines, the sizing and moving flags on the view are cleared when the data
            // context is a GView.
            if (GraphicObject is GLine && OwnerElement.DataContext is GView)
            {
                ((GView)OwnerElement.DataContext).Sizing = false;
                ((GView)OwnerElement.DataContext).Moving = false;
            }
        }
        //--------------------------------------------------------------------
        #endregion

        #region movable
        //--------------------------------------------------------------------
        // Moves the selected point of the graphic object, keeping it within
        // the canvas bounds and snapping it to the grid.
        //--------------------------------------------------------------------
        private void MoveThumb(double a, double b)
        {

            double zoomLevel;

            // The explicit cast throws if the templated parent of Parent is not a
            // ResizeRotateChrome. Its ZoomLevel converts between thumb units and canvas units
            // below.
            Graphics.Objects.Adorners.ResizeRotateChrome resizeRotateChrome = (Graphics.Objects.Adorners.ResizeRotateChrome) ((FrameworkElement) Parent).TemplatedParent;
            zoomLevel = resizeRotateChrome.ZoomLevel;

            // When a DynamicCanvas is present, it may adjust a and b by reference before the
            // canvas-size clamp is applied.
            if (dynamicCanvas != null)
                ((DynamicCanvas)dynamicCanvas).ValidatePointPosition(GraphicObject as AbstractGObjectWithPoints, PointIndex, ref a, ref b);

            // Keeps the tracked X within -ActualWidth to twice ActualWidth. For example, with
            // width 500, X 900 and a 200, the sum 1100 exceeds 1000, so a becomes 100 and X lands
            // on exactly 1000. The Y clamp below works the same way with ActualHeight.
            if (((TranslateTransform)ExtraData).X + a > canvas.ActualWidth * 2)
                a = (canvas.ActualWidth) * 2 - ((TranslateTransform)ExtraData).X;
            else if (((TranslateTransform)ExtraData).X + a < -canvas.ActualWidth)
                a = -canvas.ActualWidth - ((TranslateTransform)ExtraData).X;

            if (((TranslateTransform)ExtraData).Y + b > canvas.ActualHeight * 2)
                b = (canvas.ActualHeight) * 2 - ((TranslateTransform)ExtraData).Y;
            else if (((TranslateTransform)ExtraData).Y + b < -canvas.ActualHeight)
                b = -canvas.ActualHeight - ((TranslateTransform)ExtraData).Y;

            // The new position is the thumb's first translate child plus the clamped offset. The
            // visible thumb element is placed 2/zoomLevel further along so that it stays offset at
            // every zoom.
            Point point = new Point(((TranslateTransform)((TransformGroup)RenderTransform).Children[0]).X + a, ((TranslateTransform)((TransformGroup)RenderTransform).Children[0]).Y + b);

            ((TranslateTransform)((TransformGroup)RenderTransform).Children[0]).X = point.X;
            ((TranslateTransform)((TransformGroup)RenderTransform).Children[0]).Y = point.Y;
            ((TranslateTransform)((TransformGroup)((UIElement)ThumbElement).RenderTransform).Children[0]).X = point.X + 2 / zoomLevel;
            ((TranslateTransform)((TransformGroup)((UIElement)ThumbElement).RenderTransform).Children[0]).Y = point.Y + 2 / zoomLevel;

            // The local position is scaled by zoom, shifted by 2 and moved by the object's
            // location before snapping. With zoom 2, point.X 10 and left 50, the value passed in
            // is 20 + 2 + 50 = 72. The snapped value, not the raw one, is what the point receives.
            Point p = view.SnapPointToGrid(new Point((point.X * zoomLevel) + 2 + ((AbstractGObject)GraphicObject).Location._Left,
                                  (point.Y * zoomLevel) + 2 + ((AbstractGObject)GraphicObject).Location._Top));

            ((TranslateTransform)ExtraData).X = p.X;
            ((TranslateTransform)ExtraData).Y = p.Y;

            ((AbstractGObjectWithPoints)GraphicObject).Points[PointIndex]._X = ((TranslateTransform)ExtraData).X;
            ((AbstractGObjectWithPoints)GraphicObject).Points[PointIndex]._Y = ((TranslateTransform)ExtraData).Y;
            ((AbstractGObjectWithPoints)GraphicObject).RecalculatePoints();

            // The bounds preview runs only after the point's coordinates are written and all
            // points are recalculated.
            PreviewBoundsChange();
        }
        //--------------------------------------------------------------------
        #endregion

        #region private methods
        //--------------------------------------------------------------------
        // Stores the position and size of the graphic object.
        //--------------------------------------------------------------------
        private void CacheGeometry()
        {
            // Takes the top, left, height and width values from the object's own getters and keeps
            // them in fields, so later code can compare against them.
            OriginTop = ((AbstractGObjectWithPoints)GraphicObject).getTop();
            OriginLeft = ((AbstractGObjectWithPoints)GraphicObject).getLeft();

            SavedHeightPoint = ((AbstractGObjectWithPoints)GraphicObject).getHeightPoint();
            SavedWidthPoint = ((AbstractGObjectWithPoints)GraphicObject).getWidthPoint();
        }
        //--------------------------------------------------------------------

        //--------------------------------------------------------------------
        // Stores the rotation and translation of the owner element.
        //--------------------------------------------------------------------
        private void CacheRotation()
        {
            // Inside a TransformGroup, child 0 is read as the rotation and child 1 as the
            // translation. The "as" casts yield null when a child has another type.
            PivotPoint = OwnerElement.RenderTransformOrigin;

            if (OwnerElement.RenderTransform is TransformGroup)
            {
                backgroundBrush = ((TransformGroup)OwnerElement.RenderTransform).Children[0] as RotateTransform;

                ShapeTranslate = ((TransformGroup)OwnerElement.RenderTransform).Children[1] as TranslateTransform;
                // Clone makes a separate copy, so later changes to the live translate leave
                // PendingValue, which goes into the undo list, unchanged.
                PendingValue = ((TranslateTransform)ShapeTranslate).Clone();
            }
            else
            {
                backgroundBrush = OwnerElement.RenderTransform as RotateTransform;
            }
            // With no rotation found, the angle is 0. Otherwise degrees are converted to radians,
            // so 90 becomes about 1.5708.
            if (backgroundBrush == null)
            {
                RotationAngle = 0.0;
                return;
            }

            RotationAngle = ((RotateTransform)backgroundBrush).Angle * Math.PI / 180.0;
        }
        //--------------------------------------------------------------------
        #endregion
    }
}
