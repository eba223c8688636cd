/*
 * Handles the start of a point-thumb drag and then auto-scrolls while the drag runs. OnDragStarted
 * snapshots the object's location, size and dragged point, starts a preview, and sets InUndoRedo
 * flags on the object's location and size. If the object is nested in groups, it also records a
 * state entry for the outermost group. It then starts a 100 ms timer whose ticks are marshalled to
 * the UI thread. Each tick runs UpdateScrollOffset, which moves the thumb and scrolls the view
 * when the pointer sits at a scroll-viewer edge.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Graphics;
using Graphics.Controls;
using Graphics.Objects;
using Graphics.Objects.Adorners;
using Graphics.Objects.Properties;
using Graphics.Objects.Thumbs;
using WPFHelpers.Utils;

namespace App.Designer.Thumbs
{
    internal partial class CanvasThumbPanel : ControlThumb, IDisposable
    {
        private void OnDragStarted(object sender, DragStartedEventArgs e)
        {
            OwnerElement = DataContext as ContentControl;
            var parentCanvas = OwnerElement.Parent as Canvas;
            cursorInfo = UIHelper.FindVisualAncestorByType<ScrollViewer>(parentCanvas);
            view = UIHelper.FindVisualAncestorByType<GView>(parentCanvas);

            // Groupings mark the event handled and leave before any snapshot, preview or timer is
            // set up, so they get no auto-scroll.
            if (GraphicObject is GGrouping)
            {
                e.Handled = true;
                return;
            }

            if (GraphicObject is GLine)
            {
                view.Sizing = true;
                view.Moving = true;
            }

            // True only when Shift is the sole modifier; Shift+Ctrl gives false.
            isDragging = Keyboard.Modifiers == ModifierKeys.Shift;
            SavedLocationValue = GraphicObject.Location;
            SavedSizeValue = GraphicObject.Size;
            // The cast throws if GraphicObject is not an AbstractGObjectWithPoints; PointIndex
            // selects the point this thumb drives.
            dragTracker = ((AbstractGObjectWithPoints)GraphicObject).Points[PointIndex];

            // Any snapshot left from an earlier drag is disposed before being replaced.
            if (SavedLocation != null)
            {
                SavedLocation.Dispose();
                SavedLocation = null;
            }
            SavedLocation = SavedLocationValue.Clone() as GLocation;

            if (SavedSize != null)
            {
                SavedSize.Dispose();
                SavedSize = null;
            }
            SavedSize = SavedSizeValue.Clone() as GSize;

            if (boundPosition != null)
            {
                boundPosition.Dispose();
                boundPosition = null;
            }
            boundPosition = dragTracker.Clone() as GPosition;

            ((AbstractGObjectWithPoints)GraphicObject).StartPreview();
            DynamicCanvas.CanShrink = false;
            CacheGeometry();
            RefreshSavedPoints();

            var group = GraphicObject.ParentGroup;
            if (group != null)
            {
                // Climbs to the outermost group: a line in group A, itself inside group B, ends
                // with B.
                while (group.ParentGroup != null)
                {
                    group = group.ParentGroup;
                }

                CaptureState(group);
                StateStack.Add(new CanvasThumbPanel());
                // The entry just appended is the one that represents the outer group.
                var last = StateStack[StateStack.Count - 1];
                last.GraphicObject = group;
                last.GraphicObject.Location.Top.InUndoRedo = true;
                last.GraphicObject.Location.Left.InUndoRedo = true;
                last.GraphicObject.Size.Width.InUndoRedo = true;
                last.GraphicObject.Size.Height.InUndoRedo = true;

                // Display tags are flagged only if the new entry already holds saved values, which
                // are then replaced by the group's live ones.
                if (last.SavedLocationValue != null)
                {
                    last.SavedLocationValue.DisplayTopTag.InUndoRedo = true;
                    last.SavedLocationValue.DisplayLeftTag.InUndoRedo = true;
                    last.SavedLocationValue = group.Location;
                }

                if (last.SavedSizeValue != null)
                {
                    last.SavedSizeValue.DisplayWidthTag.InUndoRedo = true;
                    last.SavedSizeValue.DisplayHeightTag.InUndoRedo = true;
                    last.SavedSizeValue = group.Size;
                }

                last.SavedLocation = group.Location.Clone() as GLocation;
                last.SavedSize = group.Size.Clone() as GSize;
            }

            // Both the value parts and the display tags of location and size get the InUndoRedo
            // flag.
            GraphicObject.Location.Top.InUndoRedo = true;
            GraphicObject.Location.Left.InUndoRedo = true;
            GraphicObject.Size.Width.InUndoRedo = true;
            GraphicObject.Size.Height.InUndoRedo = true;
            GraphicObject.Location.DisplayTopTag.InUndoRedo = true;
            GraphicObject.Location.DisplayLeftTag.InUndoRedo = true;
            GraphicObject.Size.DisplayWidthTag.InUndoRedo = true;
            GraphicObject.Size.DisplayHeightTag.InUndoRedo = true;

            if (OwnerElement != null)
            {
                // Rotation is cached and dynamicCanvas found only when the visual parent is a
                // Canvas.
                canvas = VisualTreeHelper.GetParent(OwnerElement) as Canvas;
                if (canvas != null)
                {
                    CacheRotation();
                    dynamicCanvas = VisualTreeHelper.GetParent(canvas) as DynamicCanvas;
                }
            }

            layoutRoot = new ActionCallback(UpdateScrollOffset);
            // Due time 0 makes the first tick fire immediately, then every 100 ms on a thread-pool
            // thread.
            contextBackup = new Timer(new TimerCallback(OnScrollTimerTick));
            contextBackup.Change(0, 100);
        }

        private void OnScrollTimerTick(object state)
        {
            // Invoke blocks the timer thread until UpdateScrollOffset has finished on the UI
            // thread.
            Dispatcher.Invoke(layoutRoot, null);
        }

        private void UpdateScrollOffset()
        {
            if (view == null)
                return;

            ViewEdge edge = view.GetCurrentScrollViewerEdge(true);
            bool right = (edge & ViewEdge.Right) != 0;
            bool left = (edge & ViewEdge.Left) != 0;
            bool bottom = (edge & ViewEdge.Bottom) != 0;
            bool top = (edge & ViewEdge.Top) != 0;
            double offsetX = 0d;
            double offsetY = 0d;

            // With a ScrollMovementLimit of 10 and a ResizeMultiplier of 2, the offset is 20.
            // Right is checked after left and top after bottom, so those win if both flags are
            // set.
            if (left)
                offsetX = -view.ScrollMovementLimit * view.ResizeMultiplier;
            if (right)
                offsetX = view.ScrollMovementLimit * view.ResizeMultiplier;
            if (bottom)
                offsetY = view.ScrollMovementLimit * view.ResizeMultiplier;
            if (top)
                offsetY = -view.ScrollMovementLimit * view.ResizeMultiplier;

            isPointMode = offsetX != 0d || offsetY != 0d;
            if (!isPointMode)
                return;

            double zoom = ((ResizeRotateChrome)((FrameworkElement)Parent).TemplatedParent).ZoomLevel;

            // At zoom 0.5 an offset of 20 becomes 10 and the scroll 5; at zoom 2 it becomes 10 and
            // the scroll 20.
            if (zoom < 1d)
            {
                offsetX *= zoom;
                offsetY *= zoom;
            }
            else
            {
                offsetX /= zoom;
                offsetY /= zoom;
            }

            double scrollX = offsetX * zoom;
            double scrollY = offsetY * zoom;

            double cos = Math.Cos(RotationAngle);
            double sin = Math.Sin(RotationAngle);
            // Rotates the offset by minus RotationAngle (radians) into the object's frame; at π/2,
            // an offset of (10, 0) gives a move of (0, -10).
            double moveX = cos * offsetX + sin * offsetY;
            double moveY = sin * -offsetX + cos * offsetY;

            MoveThumb(moveX, moveY);
            view.AdjustPanel();
            // The view scrolls only after the thumb has moved and the panel has been adjusted.
            view.UpdateScrollViewerOffset(scrollX, scrollY, edge);

            if (centerThumb != null)
                centerThumb.UpdatePosition();
        }
    }
}
