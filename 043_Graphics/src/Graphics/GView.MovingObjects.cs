/*
 * Drags the current selection by a pointer delta and, when the pointer sits near a scroll viewer
 * edge, also scrolls the view. A single selected object is checked by offsetPanel and snapped to
 * the grid. Several selected objects move together after their joint bounding box is clamped to an
 * area running from minus one canvas size to twice the canvas size on each axis. State kept across
 * calls (edges, isMouseOutOfLimit, _mouseInitialPoint, isMovingUndraggable) lets an object that
 * hit a limit stay pinned until the pointer comes back past its grab point. The document is marked
 * dirty at the end.
 */
using Graphics.Controls;
using Editors;
using Graphics.Objects;
using Graphics.Objects.Properties;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using TagsGroupEditor;
using System.Windows.Threading;
using Memento;
using System.Windows.Media.Animation;
using Newtonsoft.Json;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Win32;

namespace Graphics
{
    /// <summary>
    /// Containter class for the graphical treatment of a diagram. Handles anything related to user input.
    /// </summary>
    public partial class GView : Grid, IView
    {
        /// <summary>
        /// Move all selected objects by a particular offsetX and offsetY, with in characteristics specific to its scrollViewer edge
        /// </summary>
        private void MovingObjects(double offsetX, double offsetY)
        {
            // MouseMoving stays raised for the whole call and is lowered only on the last line, so
            // it is true while every move below runs.
            MouseMoving = true;

            bool hasMoved = false;
            // limitX and limitY start as the raw offsets and are reduced only when the view is
            // scrolling at an edge. They cap the offset handed to updateOffsetMovingObjects and
            // set the size of the scroll at the end.
            double limitX = offsetX;
            double limitY = offsetY;

            // The edge flags are read once and used twice: to cap the offsets and, at the end, to
            // decide whether the scroll viewer moves.
            ViewEdge edgesTemp = GetCurrentScrollViewerEdge(false);

            DynamicCanvas.IsScrolling = (edgesTemp != ViewEdge.None);

            // Capping happens only when the move has a component along an axis that can actually
            // scroll. For example, a vertical-only drag in a view with no vertical scroll range is
            // left untouched.
            if (edgesTemp != ViewEdge.None
                && ((offsetX != 0d && scroll.ScrollableWidth > 0d) || (offsetY != 0d && scroll.ScrollableHeight > 0d)))
            {
                // Outer and inner edge bits are treated alike, so a flag for either zone caps
                // movement toward that side.
                bool atRight = (edgesTemp & ViewEdge.Right) != 0 || (edgesTemp & ViewEdge.InnerRight) != 0;
                bool atLeft = (edgesTemp & ViewEdge.Left) != 0 || (edgesTemp & ViewEdge.InnerLeft) != 0;
                bool atBottom = (edgesTemp & ViewEdge.Bottom) != 0 || (edgesTemp & ViewEdge.InnerBottom) != 0;
                bool atTop = (edgesTemp & ViewEdge.Top) != 0 || (edgesTemp & ViewEdge.InnerTop) != 0;

                double step = 1d;

                // The selection's extent is measured from each object's Location and Size, not its
                // rendered bounds. If it is wider or taller than the viewport, the cap drops from
                // 1 to 0.8.
                if (m_oSelectedObjects != null)
                {
                    double? selectionMinLeft = null;
                    double? selectionMinTop = null;
                    double? selectionMaxRight = null;
                    double? selectionMaxBottom = null;

                    foreach (var obj in m_oSelectedObjects)
                    {
                        if (!selectionMinLeft.HasValue || obj.Location._Left < selectionMinLeft)
                            selectionMinLeft = obj.Location._Left;

                        if (!selectionMinTop.HasValue || obj.Location._Top < selectionMinTop)
                            selectionMinTop = obj.Location._Top;

                        if (!selectionMaxRight.HasValue || obj.Location._Left + obj.Size._Width > selectionMaxRight)
                            selectionMaxRight = obj.Location._Left + obj.Size._Width;

                        if (!selectionMaxBottom.HasValue || obj.Location._Top + obj.Size._Height > selectionMaxBottom)
                            selectionMaxBottom = obj.Location._Top + obj.Size._Height;
                    }

                    // a selection bigger than the visible area scrolls with a smaller step
                    if (selectionMaxRight - selectionMinLeft > scroll.ViewportWidth
                        || selectionMaxBottom - selectionMinTop > scroll.ViewportHeight)
                        step = 0.8;
                }

                // Only movement toward the touched edge is capped, and only when it exceeds the
                // step. At the right edge an offsetX of 7 becomes a limitX of 1 (or 0.8), while an
                // offsetX of 0.5 or a leftward move keeps its value.
                if (atRight && offsetX > step)
                    limitX = step;

                if (atLeft && offsetX < -step)
                    limitX = -step;

                if (atBottom && offsetY > step)
                    limitY = step;

                if (atTop && offsetY < -step)
                    limitY = -step;
            }

            // The single-object branch excludes GViewElement. A lone GViewElement fails this test
            // and also the Count > 1 test below, so nothing moves.
            if (m_oSelectedObjects.Count == 1 && !(m_oSelectedObjects[0] is GViewElement))
            {
                var obj = m_oSelectedObjects[0] as AbstractGObject;

                if (obj != null)
                {
                    // A non-draggable object is not moved. The flag it sets decides the dirty
                    // marking at the end.
                    if (!obj.Draggable.Value)
                    {
                        isMovingUndraggable = true;
                    }
                    else if (!(obj is GGrouping grouping && grouping.IsLocked.Value))
                    {
                        // ValidateObjectLocation receives limitX, limitY and the shared edges map
                        // by reference. A failed check switches into out-of-limit mode, which
                        // persists across calls until every edge flag clears.
                        if (!offsetPanel.ValidateObjectLocation(obj, ref limitX, ref limitY, ref edges))
                            isMouseOutOfLimit = true;

                        if (isMouseOutOfLimit)
                        {
                            // While out of limit, an axis moves freely only if neither of its
                            // sides is flagged. A flagged side stays pinned until the pointer,
                            // measured relative to the object, returns to or behind the point
                            // where it was grabbed; then that flag clears and the move resumes.
                            if (!edges[ViewEdge.Right] && !edges[ViewEdge.Left])
                            {
                                obj.Location._Left += offsetX;
                            }
                            else if (edges[ViewEdge.Right] && Mouse.GetPosition(obj.Component).X <= _mouseInitialPoint[obj].X)
                            {
                                edges[ViewEdge.Right] = false;
                                obj.Location._Left += offsetX;
                            }
                            else if (edges[ViewEdge.Left] && Mouse.GetPosition(obj.Component).X >= _mouseInitialPoint[obj].X)
                            {
                                edges[ViewEdge.Left] = false;
                                obj.Location._Left += offsetX;
                            }

                            if (!edges[ViewEdge.Top] && !edges[ViewEdge.Bottom])
                            {
                                obj.Location._Top += offsetY;
                            }
                            else if (edges[ViewEdge.Bottom] && Mouse.GetPosition(obj.Component).Y <= _mouseInitialPoint[obj].Y)
                            {
                                edges[ViewEdge.Bottom] = false;
                                obj.Location._Top += offsetY;
                            }
                            else if (edges[ViewEdge.Top] && Mouse.GetPosition(obj.Component).Y >= _mouseInitialPoint[obj].Y)
                            {
                                edges[ViewEdge.Top] = false;
                                obj.Location._Top += offsetY;
                            }

                            // Once no side is flagged, the object is re-anchored so its grab point
                            // sits under the pointer again, which absorbs the pointer travel made
                            // while pinned. A pointer at (300, 200) on topCanvas with a grab point
                            // of (20, 10) gives a location of (280, 190).
                            if (!edges.Values.Contains(true))
                            {
                                isMouseOutOfLimit = false;
                                obj.Location._Left = Mouse.GetPosition(topCanvas).X - _mouseInitialPoint[obj].X;
                                obj.Location._Top = Mouse.GetPosition(topCanvas).Y - _mouseInitialPoint[obj].Y;
                            }
                        }
                        else
                        {
                            // In normal mode updateOffsetMovingObjects first adjusts the offsets
                            // using the edge caps. The resulting position is then snapped, not the
                            // offset, so the object lands on a grid point even if it started
                            // off-grid.
                            updateOffsetMovingObjects(ref offsetX, ref offsetY, limitX, limitY, edgesTemp);

                            Point snappedPoint = SnapPointToGrid(new Point(obj.Location._Left + offsetX, obj.Location._Top + offsetY));
                            obj.Location._Left = snappedPoint.X;
                            obj.Location._Top = snappedPoint.Y;
                        }

                        // Objects derived from AbstractGObjectWithPoints are not placed through
                        // Canvas attached properties here. For all others the component is
                        // positioned to match Location.
                        if (!(obj is AbstractGObjectWithPoints))
                        {
                            Canvas.SetLeft(obj.Component, obj.Location._Left);
                            Canvas.SetTop(obj.Component, obj.Location._Top);

                            // This is called to keep the NetControlWrapper.Left and NetControlWrapper.Top property in sync
                            // with the underlying AbstractGObject.Location values during drag/drop movement.
                            NetControlWrapperHelper(obj as GNetControl);
                        }

                        // hasMoved is set even when the pinned-edge logic left both coordinates
                        // unchanged.
                        hasMoved = true;
                    }
                }
            }
            else if (m_oSelectedObjects.Count > 1)
            {
                // The bounds are seeded from the first object that passes the draggable and lock
                // filters, because index counts only those objects. If every item is skipped, all
                // four bounds stay at zero.
                double selectionMaxBottom = 0d;
                double selectionMinTop = 0d;
                double selectionMaxRight = 0d;
                double selectionMinLeft = 0d;
                int index = 0;

                foreach (var item in m_oSelectedObjects)
                {
                    var gObject = item as AbstractGObject;
                    if (gObject != null && !gObject.Draggable.Value)
                    {
                        isMovingUndraggable = true;
                        continue;
                    }

                    var grouping = item as GGrouping;
                    if (grouping != null && grouping.IsLocked.Value)
                        continue;

                    // These bounds come from the rendered bounding box relative to topCanvas,
                    // unlike the Location and Size measure used for the scroll step.
                    Rect boundingBox = offsetPanel.GetElementBoundingBox(item as AbstractGObject, topCanvas);

                    if (index == 0)
                    {
                        selectionMaxRight = boundingBox.BottomRight.X;
                        selectionMinLeft = boundingBox.Left;
                        selectionMinTop = boundingBox.Top;
                        selectionMaxBottom = boundingBox.BottomRight.Y;
                    }
                    else
                    {
                        if (boundingBox.BottomRight.X > selectionMaxRight)
                            selectionMaxRight = boundingBox.BottomRight.X;

                        if (boundingBox.Left < selectionMinLeft)
                            selectionMinLeft = boundingBox.TopLeft.X;

                        if (boundingBox.Top < selectionMinTop)
                            selectionMinTop = boundingBox.TopLeft.Y;

                        if (boundingBox.BottomRight.Y > selectionMaxBottom)
                            selectionMaxBottom = boundingBox.BottomRight.Y;
                    }

                    index++;
                }

                // keep the selection inside the virtual space of the diagram
                if (selectionMaxBottom + offsetY >= topCanvas.ActualHeight * 2d)
                {
                    isMouseOutOfLimit = true;
                    edges[ViewEdge.Bottom] = true;
                    // The offset is shortened so the selection's edge lands exactly on the limit.
                    // With ActualHeight 500, a bottom at 990 and offsetY 20, the sum 1010 reaches
                    // 1000, so offsetY becomes 10 and the Bottom flag is set.
                    offsetY = topCanvas.ActualHeight * 2d - selectionMaxBottom;
                }

                if (selectionMaxRight + offsetX >= topCanvas.ActualWidth * 2d)
                {
                    isMouseOutOfLimit = true;
                    edges[ViewEdge.Right] = true;
                    offsetX = topCanvas.ActualWidth * 2d - selectionMaxRight;
                }

                // The top and left limits sit one canvas size before the origin. They are checked
                // after bottom and right, so if both limits on one axis trigger, the later
                // assignment wins.
                if (selectionMinTop + offsetY <= -topCanvas.ActualHeight)
                {
                    isMouseOutOfLimit = true;
                    edges[ViewEdge.Top] = true;
                    offsetY = -topCanvas.ActualHeight - selectionMinTop;
                }

                if (selectionMinLeft + offsetX <= -topCanvas.ActualWidth)
                {
                    isMouseOutOfLimit = true;
                    edges[ViewEdge.Left] = true;
                    offsetX = -topCanvas.ActualWidth - selectionMinLeft;
                }

                // Every member moves by the same offsets, already clamped, with the same
                // pin-and-release edge handling as the single-object case but without grid
                // snapping.
                foreach (var item in m_oSelectedObjects)
                {
                    var gObject = item as AbstractGObject;
                    if (gObject != null && !gObject.Draggable.Value)
                    {
                        isMovingUndraggable = true;
                        continue;
                    }

                    var grouping = item as GGrouping;
                    if (grouping != null && grouping.IsLocked.Value)
                        continue;

                    // The edge flags are shared by all members. Once one member clears a flag,
                    // later members in the same pass see that axis as unflagged and move on it
                    // without their own pointer check.
                    if (isMouseOutOfLimit)
                    {
                        if (!edges[ViewEdge.Right] && !edges[ViewEdge.Left])
                        {
                            item.Location._Left += offsetX;
                        }
                        else if (edges[ViewEdge.Right] && Mouse.GetPosition(item.Component).X <= _mouseInitialPoint[item].X)
                        {
                            edges[ViewEdge.Right] = false;
                            item.Location._Left += offsetX;
                        }
                        else if (edges[ViewEdge.Left] && Mouse.GetPosition(item.Component).X >= _mouseInitialPoint[item].X)
                        {
                            edges[ViewEdge.Left] = false;
                            item.Location._Left += offsetX;
                        }

                        if (!edges[ViewEdge.Top] && !edges[ViewEdge.Bottom])
                        {
                            item.Location._Top += offsetY;
                        }
                        else if (edges[ViewEdge.Bottom] && Mouse.GetPosition(item.Component).Y <= _mouseInitialPoint[item].Y)
                        {
                            edges[ViewEdge.Bottom] = false;
                            item.Location._Top += offsetY;
                        }
                        else if (edges[ViewEdge.Top] && Mouse.GetPosition(item.Component).Y >= _mouseInitialPoint[item].Y)
                        {
                            edges[ViewEdge.Top] = false;
                            item.Location._Top += offsetY;
                        }

                        // When no flag remains, this re-anchoring places each member by its own
                        // entry in _mouseInitialPoint, so the members keep their relative layout
                        // only as far as their grab points do.
                        if (!edges.Values.Contains(true))
                        {
                            isMouseOutOfLimit = false;
                            item.Location._Left = Mouse.GetPosition(topCanvas).X - _mouseInitialPoint[item].X;
                            item.Location._Top = Mouse.GetPosition(topCanvas).Y - _mouseInitialPoint[item].Y;
                        }
                    }
                    else
                    {
                        // offsetX and offsetY are passed by reference inside the loop, so any
                        // change updateOffsetMovingObjects makes carries over to the members that
                        // follow.
                        updateOffsetMovingObjects(ref offsetX, ref offsetY, limitX, limitY, edgesTemp);
                        item.Location._Left += offsetX;
                        item.Location._Top += offsetY;
                    }

                    if (!(item is AbstractGObjectWithPoints))
                    {
                        Canvas.SetLeft(item.Component, item.Location._Left);
                        Canvas.SetTop(item.Component, item.Location._Top);
                    }

                    hasMoved = true;
                }
            }

            if (edgesTemp != ViewEdge.None)
            {
                // actual values of grid size
                var actualGridSize = ConfigSuite.ProjectSettings.ProjectSettingsHandler.ShowGrid ? Document.GridSize : 1;

                // The view scrolls by the capped limits, scaled by the grid size when the grid is
                // shown and by 1 otherwise. A limitX of 0.8 with a grid size of 10 scrolls 8 units
                // horizontally.
                UpdateScrollViewerOffset(limitX * actualGridSize, limitY * actualGridSize, edgesTemp);
            }

            // The document becomes dirty after any move.
            if (hasMoved)
                _document.IsDirty = true;

            // The document also becomes dirty whenever isMovingUndraggable is false. This method
            // only ever sets that flag to true, so a call that moved nothing still marks the
            // document dirty unless an undraggable object has been met.
            if (!isMovingUndraggable)
                _document.IsDirty = true;

            MouseMoving = false;
        }
    }
}
