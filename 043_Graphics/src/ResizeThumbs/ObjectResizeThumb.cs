/*
 * Resizes a canvas object by dragging one edge or corner handle, and handles rotation, grid
 * snapping and auto-scrolling at the view edges. DragStarted saves the object's live location and
 * size records and clones of them for undo, the rotation angle, the starting mouse point, and
 * every member of the object's outermost group. It also starts a 100 ms timer. DragDelta and the
 * timer both call Resize, which rebuilds size and location from the saved start values and the
 * total mouse displacement. DragCompleted stops the timer, refits the group, records one compound
 * undo step, and clears the undo flags that DragStarted set.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Graphics;
using Graphics.Controls;
using Graphics.Dialogs;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Graphics.Objects.Thumbs;
using WPFHelpers;
using WPFHelpers.Utils;

namespace ResizeThumbs
{
    internal class ObjectResizeThumb : ControlThumb
    {
        /// <summary>
        /// Rotation read from the content control's render transform at drag start; null when the
        /// control has none.
        /// </summary>
        private RotateTransform rotateTransform;
        /// <summary>
        /// Rotation in radians. Resize converts it back to degrees for RotateTransform.
        /// </summary>
        private double angle;
        private Adorner resizeAdorner;
        /// <summary>
        /// Relative rotation centre (0..1 of width and height), so (0.5, 0.5) is the middle of the
        /// object.
        /// </summary>
        private Point transformOrigin;
        private ContentControl thisContentControl;
        private AbstractGObject thisObject;
        private Canvas canvas;
        private DynamicCanvas dynamicCanvas;
        /// <summary>
        /// Live location record of the object. Resize writes the new left and top straight into it.
        /// </summary>
        private GLocation thisObjOpos;
        /// <summary>
        /// Live size record of the object, written the same way as the location.
        /// </summary>
        private GSize thisObjSize;
        private CenterThumb centerThumb;
        private GNetControl netControl;
        /// <summary>
        /// Clones taken at drag start, so the undo entry can restore the pre-drag geometry after
        /// the live records have changed.
        /// </summary>
        private GLocation thisObjSavedLocation;
        private GSize thisObjSavedSize;
        private bool isThisObjipNetControlWrapper;
        private bool isShiftPressed;
        private bool isScrolling;
        /// <summary>
        /// At drag start, one entry per object in the outermost group. Each new thumb only carries
        /// geometry records and is never shown.
        /// </summary>
        private List<ObjectResizeThumb> ControlThumbList;
        public readonly int Layer = 1;
        private Timer scrollTimer;
        protected PositionUpdateHandler PositionUpdater;
        private ScrollViewer scrollViewer;
        private GView ownerView;
        private Size minSize = new Size(1, 1);
        /// <summary>
        /// Mouse position relative to the canvas at drag start. Resize measures total displacement
        /// from it, not per-event deltas.
        /// </summary>
        private Vector v0;
        /// <summary>
        /// Width (X) and height (Y) at drag start.
        /// </summary>
        private Point p1;
        /// <summary>
        /// Left (X) and top (Y) at drag start.
        /// </summary>
        private Point p0;

        protected delegate void PositionUpdateHandler();


        public ObjectResizeThumb()
        {
            ControlThumbList = new List<ObjectResizeThumb>();

            this.DragStarted += new DragStartedEventHandler(DesignerThumb_DragStarted);
            this.DragDelta += new DragDeltaEventHandler(DesignerThumb_DragDelta);
            this.DragCompleted += new DragCompletedEventHandler(designerItem_DragCompleted);

            this.Loaded += new RoutedEventHandler(ControlThumb_Loaded);
        }

        /// <summary>
        /// Runs when the thumb enters the visual tree. It binds the thumb to its object, or removes
        /// the thumb when the object is point-based.
        /// </summary>
        void ControlThumb_Loaded(object sender, RoutedEventArgs e)
        {
            #region Resizing 거부

            if (DataContext is ContentControl)
            {
                ContentControl cc = (DataContext as ContentControl);
                if (cc.Tag is AbstractGObjectWithPoints)
                {
                    // Objects defined by points get no resize handles, so the thumb hides itself,
                    // leaves its grid and stops here.
                    this.Visibility = Visibility.Hidden;

                    (this.VisualParent as Grid).Children.Remove(this);

                    e.Handled = true;
                    return;
                }
            }

            #endregion

            #region Get 'this' Thumb에 연결된 Object의 Control
            thisObject = ((ContentControl)DataContext).Tag as AbstractGObject;
            // The centre marker is the first child of the panel named MarkersGrid, two grid levels
            // above this thumb. DragDelta and scrollAndResize keep it in place.
            centerThumb = ((Panel)(((Grid)(((Grid)VisualParent).Parent)).FindName("MarkersGrid"))).Children[0] as CenterThumb;
            netControl = ((ContentControl)DataContext).DataContext as GNetControl;

            isThisObjipNetControlWrapper = (netControl != null) && (netControl.ContentControlComponent is NetControlWrapper);

            minSize = thisObject.getMinimumSize();
            #endregion
        }

        /// <summary>
        /// Walks a group tree and adds a record holder for each member except the object being
        /// dragged. A nested group's members are added before the nested group itself. The caller
        /// adds the root group last.
        /// </summary>
        private void applyToControlThumbList(GGrouping grp)
        {
            if (grp == null) return;

            foreach (AbstractGObject child in grp.Children)
            {
                if (child == thisObject)
                {
                    continue;
                }

                // 자식도 grouping object라면 재귀적 함수 콜.
                if (child is GGrouping)
                {
                    // The nested group itself still gets its own entry below, after its members.
                    applyToControlThumbList((child as GGrouping));
                }

                ControlThumbList.Add(new ObjectResizeThumb());
                ControlThumbList[ControlThumbList.Count - 1].thisObject = child;

                // Flags on the member's geometry properties, set for the drag.
                // createChildrenUndoRedo clears them again.
                ControlThumbList[ControlThumbList.Count - 1].thisObject.Location.Top.InUndoRedo = true;
                ControlThumbList[ControlThumbList.Count - 1].thisObject.Location.Left.InUndoRedo = true;
                ControlThumbList[ControlThumbList.Count - 1].thisObject.Size.Width.InUndoRedo = true;
                ControlThumbList[ControlThumbList.Count - 1].thisObject.Size.Height.InUndoRedo = true;
                ControlThumbList[ControlThumbList.Count - 1].thisObject.Location.DisplayTopTag.InUndoRedo = true;
                ControlThumbList[ControlThumbList.Count - 1].thisObject.Location.DisplayLeftTag.InUndoRedo = true;
                ControlThumbList[ControlThumbList.Count - 1].thisObject.Size.DisplayWidthTag.InUndoRedo = true;
                ControlThumbList[ControlThumbList.Count - 1].thisObject.Size.DisplayHeightTag.InUndoRedo = true;

                // The live records plus clones, so each member's pre-drag geometry can be restored
                // by undo.
                ControlThumbList[ControlThumbList.Count - 1].thisObjOpos = child.Location;
                ControlThumbList[ControlThumbList.Count - 1].thisObjSize = child.Size;
                ControlThumbList[ControlThumbList.Count - 1].thisObjSavedLocation = child.Location.Clone() as GLocation;
                ControlThumbList[ControlThumbList.Count - 1].thisObjSavedSize = child.Size.Clone() as GSize;
            }
        }

        #region Drag 관련 이벤트

        /// <summary>
        /// Prepares a drag. Groups and non-resizable user objects return early, so no timer starts
        /// and nothing is saved for them.
        /// </summary>
        void DesignerThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            thisContentControl = this.DataContext as ContentControl;
            thisObject = thisContentControl.Tag as AbstractGObject;

            Canvas parentCanvas = thisContentControl.Parent as Canvas;
            scrollViewer = UIHelper.FindVisualAncestorByType<ScrollViewer>(parentCanvas);
            ownerView = UIHelper.FindVisualAncestorByType<GView>(parentCanvas);

            if (thisObject is GGrouping)
            {
                e.Handled = true;
                return;
            }

            if (thisObject is GUserObject && !(thisObject as GUserObject).CanResize)
            {
                e.Handled = true;
                return;
            }

            if (thisObject is GSymbol)
            {
                (thisObject as GSymbol).IsResizingByMouse = true;
            }

            // Tells the view a size/move is in progress. DragCompleted resets both flags only when
            // the content control's DataContext is a GView.
            ownerView.Sizing = true;
            ownerView.Moving = true;
            isShiftPressed = Keyboard.Modifiers == ModifierKeys.Shift;

            #region 현재 Move / Size 된 Control 정보 SAVE

            thisObjOpos = thisObject.Location;
            thisObjSize = thisObject.Size;

            thisObjSavedLocation = thisObjOpos.Clone() as GLocation;
            thisObjSavedSize = thisObjSize.Clone() as GSize;

            // Static switch that stops the dynamic canvas from shrinking during the drag.
            // DragCompleted turns it back on.
            Graphics.Controls.DynamicCanvas.CanShrink = false;

            // Clears entries left from a previous drag on this thumb.
            ControlThumbList.Clear();

            GGrouping grp;
            grp = thisObject.ParentGroup;

            if (grp != null)
            {
                // Climbs to the outermost group, so every member at every level gets an undo
                // record.
                while (grp.ParentGroup != null)
                {
                    grp = grp.ParentGroup;
                }

                // Disables the group's own size/location updates while a member is being resized.
                // DragCompleted re-enables them after UpdateSize.
                grp.CanChangeSizeLocation = false;
                applyToControlThumbList(grp);
                ControlThumbList.Add(new ObjectResizeThumb());

                ControlThumbList[ControlThumbList.Count - 1].thisObject = grp;

                ControlThumbList[ControlThumbList.Count - 1].thisObject.Location.Top.InUndoRedo = true;
                ControlThumbList[ControlThumbList.Count - 1].thisObject.Location.Left.InUndoRedo = true;
                ControlThumbList[ControlThumbList.Count - 1].thisObject.Size.Width.InUndoRedo = true;
                ControlThumbList[ControlThumbList.Count - 1].thisObject.Size.Height.InUndoRedo = true;
                ControlThumbList[ControlThumbList.Count - 1].thisObject.Location.DisplayTopTag.InUndoRedo = true;
                ControlThumbList[ControlThumbList.Count - 1].thisObject.Location.DisplayLeftTag.InUndoRedo = true;
                ControlThumbList[ControlThumbList.Count - 1].thisObject.Size.DisplayWidthTag.InUndoRedo = true;
                ControlThumbList[ControlThumbList.Count - 1].thisObject.Size.DisplayHeightTag.InUndoRedo = true;

                ControlThumbList[ControlThumbList.Count - 1].thisObjOpos = grp.Location;
                ControlThumbList[ControlThumbList.Count - 1].thisObjSize = grp.Size;
                ControlThumbList[ControlThumbList.Count - 1].thisObjSavedLocation = grp.Location.Clone() as GLocation;
                ControlThumbList[ControlThumbList.Count - 1].thisObjSavedSize = grp.Size.Clone() as GSize;
            }

            // The dragged object's own flags. They are cleared at the end of DragCompleted.
            thisObject.Location.Top.InUndoRedo = true;
            thisObject.Location.Left.InUndoRedo = true;
            thisObject.Size.Width.InUndoRedo = true;
            thisObject.Size.Height.InUndoRedo = true;
            thisObject.Location.DisplayTopTag.InUndoRedo = true;
            thisObject.Location.DisplayLeftTag.InUndoRedo = true;
            thisObject.Size.DisplayWidthTag.InUndoRedo = true;
            thisObject.Size.DisplayHeightTag.InUndoRedo = true;

            #region Rotation 이 있을 때

            if (thisContentControl != null)
            {
                canvas = VisualTreeHelper.GetParent(thisContentControl) as Canvas;

                if (canvas != null)
                {
                    transformOrigin = thisContentControl.RenderTransformOrigin;
                    dynamicCanvas = WPFHelper.GetVisualParent<DynamicCanvas>(canvas);

                    // With a transform group, only its first child is taken as the rotation. If
                    // that child is not a RotateTransform, the angle stays 0.
                    if (thisContentControl.RenderTransform is TransformGroup)
                    {
                        rotateTransform = ((TransformGroup)(thisContentControl.RenderTransform)).Children[0] as RotateTransform;
                    }
                    else
                    {
                        rotateTransform = thisContentControl.RenderTransform as RotateTransform;
                    }

                    if (rotateTransform == null)
                    {
                        angle = 0;
                    }
                    else
                    {
                        // Degrees to radians, for example 90 becomes about 1.5708.
                        angle = rotateTransform.Angle * Math.PI / 180;
                    }
                }
            }

            #endregion

            PositionUpdater = new PositionUpdateHandler(scrollAndResize);
            // The callback runs on a thread-pool thread, so resizeWithScroll marshals the work to
            // the UI thread.
            scrollTimer = new Timer(new TimerCallback(resizeWithScroll));

            // Due time 0 and period 100, so the edge check runs at once and then about ten times a
            // second until DragCompleted disposes the timer.
            scrollTimer.Change(0, 100);

            if (canvas != null)
            {
                // The starting mouse point is taken only when the content control sits in a
                // canvas.
                v0 = (Vector)Mouse.GetPosition(parentCanvas);
            }

            if (thisObjSize != null)
            {
                p1 = new Point(thisObjSize._Width, thisObjSize._Height);
            }

            if (thisObjOpos != null)
            {
                p0 = new Point(thisObjOpos._Left, thisObjOpos._Top);
            }
            #endregion
        }

        /// <summary>
        /// Resizes on each mouse move, unless the timer is driving the resize because the pointer
        /// is at a view edge.
        /// </summary>
        void DesignerThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // While auto-scrolling, mouse-move events are ignored so that only the timer applies
            // Resize.
            if (isScrolling)
            {
                e.Handled = true;
                return;
            }

            if (thisContentControl != null && !(thisObject is GGrouping))
            {
                // Resizing is refused when more than one object is selected, and for user objects
                // that do not allow it.
                GView view = UIHelper.FindVisualAncestorByType<GView>(thisContentControl.Parent as Canvas);

                //선택한 object가 여러 개일 때는 resize가 안되도록 추가 20210616
                if (view.SelectedObjects.Count > 1)
                {
                    e.Handled = true;
                    return;
                }

                GUserObject guo = thisObject as GUserObject;

                if (guo != null)
                {
                    if (!guo.CanResize)
                    {
                        e.Handled = true;
                        return;
                    }
                }

                // Resize writes the new geometry. AdjustPanel then lets the view update its panel
                // to match.
                Resize();
                view.AdjustPanel();
            }

            // The centre marker is repositioned even when the resize was refused above.
            centerThumb.UpdatePosition();

            e.Handled = true;
        }

        private void resizeWithScroll(object o)
        {
            // Blocks the timer thread until the UI thread has run scrollAndResize, because Resize
            // reads the mouse position and WPF elements.
            this.Dispatcher.Invoke(PositionUpdater, null);
        }

        /// <summary>
        /// Timer work: when the pointer is at a view edge, scrolls the view and resizes again. The
        /// canvas moves under a still mouse, so the canvas-relative position keeps changing.
        /// </summary>
        private void scrollAndResize()
        {
            if (ownerView == null)
                return;

            // Flags for the edges of the scroll viewer that the pointer is touching. When two
            // opposite flags are set, the later checks win: right over left, top over bottom.
            ViewEdge edge = ownerView.GetCurrentScrollViewerEdge(true);

            bool right = (edge & ViewEdge.Right) != 0;
            bool left = (edge & ViewEdge.Left) != 0;
            bool bottom = (edge & ViewEdge.Bottom) != 0;
            bool top = (edge & ViewEdge.Top) != 0;
            double dx = 0;
            double dy = 0;

            // Step size is limit times multiplier. For example, 10 × 1.5 = 15 pixels per tick,
            // negative toward the left or top.
            if (left)
            {
                dx = -ownerView.ScrollMovementLimit * ownerView.ResizeMultiplier;
            }
            if (right)
            {
                dx = ownerView.ScrollMovementLimit * ownerView.ResizeMultiplier;
            }
            if (bottom)
            {
                dy = ownerView.ScrollMovementLimit * ownerView.ResizeMultiplier;
            }
            if (top)
            {
                dy = -ownerView.ScrollMovementLimit * ownerView.ResizeMultiplier;
            }

            // Saved in a field, so DragDelta stands aside while the pointer stays on an edge and
            // resumes once the pointer leaves.
            isScrolling = dx != 0 || dy != 0;

            if (!isScrolling)
                return;

            Resize();
            ownerView.AdjustPanel();
            // The int cast drops any fraction, so a step of 2.5 scrolls by 2.
            ownerView.UpdateScrollViewerOffset((int)dx, (int)dy, edge);
            centerThumb.UpdatePosition();
        }

        /// <summary>
        /// Rebuilds size and location from the drag-start values and the total mouse displacement.
        /// The handle's alignment picks which edges move, and the opposite corner stays fixed on
        /// screen even when the object is rotated.
        /// </summary>
        private void Resize()
        {
            // Total displacement since drag start in canvas coordinates, so repeated calls with
            // the same mouse point give the same result.
            Vector delta = (Vector)Mouse.GetPosition(canvas) - v0;
            GView view = UIHelper.FindVisualAncestorByType<GView>(canvas);
            view.IsResizingByMouse = true;

            double angleDeg = angle / Math.PI * 180;
            Point location = p0;
            Point size = p1;
            // The rotation centre in canvas coordinates: location plus size scaled by
            // RenderTransformOrigin.
            Point origin = new Point(location.X + size.X * transformOrigin.X, location.Y + size.Y * transformOrigin.Y);
            Point bottomRight = location + (Vector)size;
            Transform inverse = new RotateTransform(-angleDeg);

            // Displacement turned into the object's unrotated frame, so X and Y follow the
            // object's own width and height axes.
            Point v = inverse.Transform((Point)delta);

            // Top and Left handles move the top-left corner. Their share of v is then zeroed, so
            // it is not added again to the bottom-right corner.
            if (this.VerticalAlignment == VerticalAlignment.Top)
            {
                location.Y += v.Y;
            }
            // Only a Bottom handle keeps the vertical part for the bottom-right corner. Centre
            // handles drop it, so a side handle changes one dimension only.
            if (this.VerticalAlignment != VerticalAlignment.Bottom)
            {
                v.Y = 0;
            }
            if (this.HorizontalAlignment == HorizontalAlignment.Left)
            {
                location.X += v.X;
            }
            if (this.HorizontalAlignment != HorizontalAlignment.Right)
            {
                v.X = 0;
            }

            // The remaining bottom/right displacement is rotated back into canvas coordinates.
            Transform rotate = new RotateTransform(angleDeg);
            delta = (Vector)rotate.Transform(v);

            // Both corners are placed where they appear on screen, rotated about the old centre.
            // Only the bottom-right corner gets the displacement; the top-left was already moved
            // in the local frame.
            RotateTransform aroundOrigin = new RotateTransform(angleDeg, origin.X, origin.Y);
            Point newBottomRight = aroundOrigin.Transform(bottomRight);
            newBottomRight += delta;
            Point newTopLeft = aroundOrigin.Transform(location);

            // Without rotation, each moving edge is snapped on its own. With rotation, only corner
            // handles snap, as whole points, and side handles do not snap.
            if (angle == 0)
            {
                if (this.VerticalAlignment == VerticalAlignment.Top)
                {
                    newTopLeft.Y = view.SnapValueToGrid(newTopLeft.Y);
                }
                else if (this.VerticalAlignment == VerticalAlignment.Bottom)
                {
                    newBottomRight.Y = view.SnapValueToGrid(newBottomRight.Y);
                }

                if (this.HorizontalAlignment == HorizontalAlignment.Left)
                {
                    newTopLeft.X = view.SnapValueToGrid(newTopLeft.X);
                }
                else if (this.HorizontalAlignment == HorizontalAlignment.Right)
                {
                    newBottomRight.X = view.SnapValueToGrid(newBottomRight.X);
                }
            }
            else
            {
                if (this.VerticalAlignment == VerticalAlignment.Top && this.HorizontalAlignment == HorizontalAlignment.Left)
                {
                    newTopLeft = view.SnapPointToGrid(newTopLeft);
                }
                else if (this.VerticalAlignment == VerticalAlignment.Bottom && this.HorizontalAlignment == HorizontalAlignment.Right)
                {
                    newBottomRight = view.SnapPointToGrid(newBottomRight);
                }
            }

            // The screen-space diagonal between the corners, turned back to the local frame, gives
            // width and height.
            Point diagonal = newBottomRight - (Vector)newTopLeft;
            Point newSize = inverse.Transform(diagonal);
            // Size is at least 1 × 1. The top-left still follows the mouse, so dragging the top
            // edge 100 past an 80-high bottom gives height 1 with the top 20 below the old bottom.
            newSize.X = Math.Max(1, newSize.X);
            newSize.Y = Math.Max(1, newSize.Y);

            // The new rotation centre is found from the new size, and the top-left corner is
            // unrotated around it. This gives the location to store while the on-screen corners
            // stay where they were computed.
            Point originOffset = new Point(newSize.X * transformOrigin.X, newSize.Y * transformOrigin.Y);
            Point rotatedOffset = rotate.Transform(originOffset);
            Point newOrigin = newTopLeft + (Vector)rotatedOffset;
            Point newLocation = new RotateTransform(-angleDeg, newOrigin.X, newOrigin.Y).Transform(newTopLeft);

            // Example at angle 0 with start (100,50), size 200×80, bottom-right handle and mouse
            // +30,+10: size 230×90 and location (100,50) before snapping. A top-left handle gives
            // size 170×70 at (130,60).
            thisObjSize._Width = newSize.X;
            thisObjSize._Height = newSize.Y;
            thisObjOpos._Left = newLocation.X;
            thisObjOpos._Top = newLocation.Y;
        }

        /// <summary>
        /// Adds one undo record per group member, with saved size then saved location, on this
        /// drag's view. It is called inside the compound step of DragCompleted, so one undo reverts
        /// the whole group.
        /// </summary>
        private void createChildrenUndoRedo()
        {
            foreach (ObjectResizeThumb ct in ControlThumbList)
            {
                List<object> L = new List<object>();
                L.Add(ct.thisObjSavedSize);
                L.Add(ct.thisObjSavedLocation);

                (thisContentControl.DataContext as GView).CreateThumbUndoRedo(ct.thisObject, L, this);

                // The member's geometry flags are cleared only after its undo record exists.
                ct.thisObject.Location.Top.InUndoRedo = false;
                ct.thisObject.Location.Left.InUndoRedo = false;
                ct.thisObject.Size.Width.InUndoRedo = false;
                ct.thisObject.Size.Height.InUndoRedo = false;
                ct.thisObject.Location.DisplayTopTag.InUndoRedo = false;
                ct.thisObject.Location.DisplayLeftTag.InUndoRedo = false;
                ct.thisObject.Size.DisplayWidthTag.InUndoRedo = false;
                ct.thisObject.Size.DisplayHeightTag.InUndoRedo = false;
            }
        }

        /// <summary>
        /// Ends a drag: stops auto-scroll, refits the group, records undo, fits symbols to their
        /// viewbox and restores the view's static flags.
        /// </summary>
        void designerItem_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            //thread Work 끝내기
            if (scrollTimer != null)
            {
                // The timer is disposed before anything else, so ticks stop adding resizes after
                // the drag ends.
                isScrolling = false;
                scrollTimer.Dispose();
                scrollTimer = null;
            }

            // These cases returned early at drag start, so there is nothing to finish.
            if (thisObject is GGrouping)
            {
                e.Handled = true;
                return;
            }

            if (thisObject is GUserObject && !(thisObject as GUserObject).CanResize)
            {
                e.Handled = true;
                return;
            }

            #region Resize 끝났을 때 grouping object size & location update 하기
            GGrouping grouping;
            double dif;

            grouping = thisObject.ParentGroup;

            if (grouping != null)
            {
                // The outermost group recomputes its bounds from the resized members, then regains
                // the size/location updates disabled at drag start.
                while (grouping.ParentGroup != null)
                {
                    grouping = grouping.ParentGroup;
                }

                grouping.UpdateSize();
                grouping.CanChangeSizeLocation = true;
            }

            #endregion

            if (thisContentControl.DataContext is GView)
            {
                GView view = thisContentControl.DataContext as GView;

                view.Sizing = false;
                view.Moving = false;
                // The object's record and all group members' records form one compound step, so a
                // single undo restores them all.
                view.BeginCompoundDo();

                List<object> L = new List<object>();
                L.Add(thisObjSavedSize);
                L.Add(thisObjSavedLocation);

                view.CreateThumbUndoRedo(thisObject, L, this);
                createChildrenUndoRedo();
                view.EndCompoundDo();
            }

            if (thisObject is GSymbol)
            {
                GSymbol symbol = thisObject as GSymbol;
                Viewbox viewbox = symbol.ContentControlComponent as Viewbox;

                // For a symbol whose Stretch selection is index 1, the size is snapped to the
                // viewbox's rendered size.
                if (viewbox != null && symbol.Stretch.SelectedIndex == 1)
                {
                    double? value;
                    double diff;
                    double diffHeight;

                    diff = thisObject.Size.Width.Value.GetValueOrDefault() - viewbox.ActualWidth;
                    diffHeight = thisObject.Size.Height.Value.GetValueOrDefault() - viewbox.ActualHeight;

                    // If the object is wider than the viewbox, it shifts right by half the excess
                    // to keep it centred. For example, width 200 and viewbox 150 move left by 25
                    // and set the width to 150. A null Left stays null.
                    if (diff > 0)
                    {
                        value = thisObject.Location.Left.Value;
                        GValidatedPropEditLocationDouble left = thisObject.Location.Left;
                        dif = diff / 2;

                        left.Value = value == null ? null : new double?(value.GetValueOrDefault() + dif);
                    }

                    if (diffHeight > 0)
                    {
                        value = thisObject.Location.Top.Value;
                        GValidatedPropEditLocationDouble top = thisObject.Location.Top;
                        dif = diffHeight / 2;

                        top.Value = value == null ? null : new double?(value.GetValueOrDefault() + dif);
                    }

                    // The size is set even when the viewbox is larger; in that case the location
                    // is left as it is.
                    thisObject.Size.Width.Value = viewbox.ActualWidth;
                    thisObject.Size.Height.Value = viewbox.ActualHeight;
                }

                symbol.IsResizingByMouse = false;
            }

            // Clears the geometry flags set in DragStarted. These changes come after the undo
            // records above.
            thisObject.Location.Top.InUndoRedo = false;
            thisObject.Location.Left.InUndoRedo = false;
            thisObject.Size.Width.InUndoRedo = false;
            thisObject.Size.Height.InUndoRedo = false;
            thisObject.Location.DisplayTopTag.InUndoRedo = false;
            thisObject.Location.DisplayLeftTag.InUndoRedo = false;
            thisObject.Size.DisplayWidthTag.InUndoRedo = false;
            thisObject.Size.DisplayHeightTag.InUndoRedo = false;

            Graphics.Controls.DynamicCanvas.CanShrink = true;
            Graphics.Controls.DynamicCanvas.AdjustScroll = true;

            // Input priority is below Render and Loaded, so the panel adjustment runs after
            // pending layout from the final size change.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(adjustPanel));

            if (resizeAdorner != null)
            {
                AdornerLayer aDLayer = AdornerLayer.GetAdornerLayer(canvas);
                if (aDLayer != null)
                {
                    aDLayer.Remove(resizeAdorner);
                }
                resizeAdorner = null;
            }
        }

        /// <summary>
        /// Deferred from DragCompleted. It uses the view found at drag start.
        /// </summary>
        private void adjustPanel()
        {
            ownerView.AdjustPanel();
        }

        #endregion
    }
}
