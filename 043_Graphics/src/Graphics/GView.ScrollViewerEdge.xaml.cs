/*
 * Detects when the mouse pointer, or the combined bounding box of the selected objects, is near or
 * past an edge of the visible scroll area, and scrolls the view toward that edge.
 * GetCurrentScrollViewerEdge turns the viewport into unzoomed content units and reports ViewEdge
 * flags: an outer band within 1 unit of an edge, or beyond it, and an inner band from 1 to 15
 * units inside it. Both UpdateScrollViewerOffset overloads read those flags and move the
 * ScrollViewer offsets, and the inner band scrolls at 40% of the outer speed. MouseMoving and
 * m_bMoving choose the position source and limit leftward and upward scrolling.
 */
using Editors;
using Graphics.Objects;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WPFHelpers;

namespace Graphics
{
  /// <summary>
  /// Logique d'interaction pour GView.xaml
  /// </summary>
  public partial class GView : Grid, IView, ISelectable
  {
    public ViewEdge GetCurrentScrollViewerEdge(bool useMousePosition)
    {
      ViewEdge edges = ViewEdge.None;

      // Offsets are divided by ZoomLevel so the corners are in content units; with
      // HorizontalOffset 200 and zoom 2, the left edge is at 100.
      var extTopLeft = new Point(this.scroll.HorizontalOffset / this.ZoomControler.ZoomLevel, this.scroll.VerticalOffset / this.ZoomControler.ZoomLevel);
      var extBottomRight = new Point((this.scroll.ViewportWidth + this.scroll.HorizontalOffset) / this.ZoomControler.ZoomLevel, (this.scroll.ViewportHeight + this.scroll.VerticalOffset) / this.ZoomControler.ZoomLevel);

      // These -1 values are used when no selected AbstractGObject exists. With non-negative
      // offsets, -1 then counts as at or beyond the top and left edges.
      double minX = -1;
      double minY = -1;
      double maxX = -1;
      double maxY = -1;

      if (useMousePosition)
      {
        // The mouse point acts as a box of zero size, so min and max are equal.
        Point pos = Mouse.GetPosition(this.offsetPanel);
        minX = maxX = pos.X;
        minY = maxY = pos.Y;
      }
      else
      {
        bool first = true;
        // Builds the union of the selected objects' boxes. The first flag lets the first object
        // replace the -1 values, whatever their size.
        foreach (IGraphicObject item in this.SelectedObjects)
        {
          if (item is AbstractGObject objectItem == false) continue;

          // The box is taken in topCanvas coordinates, and its corners are then moved into
          // offsetPanel space, the space the mouse branch also uses.
          Rect r = this.offsetPanel.GetElementBoundingBox(item as AbstractGObject, this.topCanvas);
          Point tl = new Point(r.X, r.Y);
          Point br = new Point(r.X + r.Width, r.Y + r.Height);

          Point wtl = this.topCanvas.TranslatePoint(tl, this.offsetPanel);
          Point wbr = this.topCanvas.TranslatePoint(br, this.offsetPanel);

          if (first || wtl.X < minX) minX = wtl.X;
          if (first || wtl.Y < minY) minY = wtl.Y;
          if (first || wbr.X > maxX) maxX = wbr.X;
          if (first || wbr.Y > maxY) maxY = wbr.Y;
          first = false;
        }
      }

      // Bands on one side never overlap. With a top of 100, minY 110 gives InnerTop, minY 100.5 or
      // 90 gives Top, and 120 gives nothing. Opposite sides can both be set when the box spans the
      // viewport.
      if (minY <= extTopLeft.Y + 15d && minY > extTopLeft.Y + 1d) edges |= ViewEdge.InnerTop;
      if (minY <= extTopLeft.Y + 1d) edges |= ViewEdge.Top;
      if (maxX >= extBottomRight.X - 15d && maxX < extBottomRight.X - 1d) edges |= ViewEdge.InnerRight;
      if (maxX >= extBottomRight.X - 1d) edges |= ViewEdge.Right;
      if (minX <= extTopLeft.X + 15d && minX > extTopLeft.X + 1d) edges |= ViewEdge.InnerLeft;
      if (minX <= extTopLeft.X + 1d) edges |= ViewEdge.Left;
      if (maxY >= extBottomRight.Y - 15d && maxY < extBottomRight.Y - 1d) edges |= ViewEdge.InnerBottom;
      if (maxY >= extBottomRight.Y - 1d) edges |= ViewEdge.Bottom;

      return edges;
    }

    /// <summary>
    /// Uses the mouse position. Each call scrolls ZoomLevel pixels on an outer edge and 0.4 ×
    /// ZoomLevel on an inner one, so at zoom 2 that is 2 and 0.8.
    /// </summary>
    public void UpdateScrollViewerOffset()
    {
      var edges = this.GetCurrentScrollViewerEdge(true);
      if ((edges & ViewEdge.InnerRight) != 0)
        this.scroll.ScrollToHorizontalOffset(this.scroll.HorizontalOffset + 1d * this.ZoomControler.ZoomLevel * .4);
      if ((edges & ViewEdge.Right) != 0)
        this.scroll.ScrollToHorizontalOffset(this.scroll.HorizontalOffset + 1d * this.ZoomControler.ZoomLevel);
      if ((edges & ViewEdge.InnerLeft) != 0)
        this.scroll.ScrollToHorizontalOffset(this.scroll.HorizontalOffset - 1d * this.ZoomControler.ZoomLevel * .4);
      if ((edges & ViewEdge.Left) != 0)
        this.scroll.ScrollToHorizontalOffset(this.scroll.HorizontalOffset - 1d * this.ZoomControler.ZoomLevel);
      if ((edges & ViewEdge.InnerBottom) != 0)
        this.scroll.ScrollToVerticalOffset(this.scroll.VerticalOffset + 1d * this.ZoomControler.ZoomLevel * .4);
      if ((edges & ViewEdge.Bottom) != 0)
        this.scroll.ScrollToVerticalOffset(this.scroll.VerticalOffset + 1d * this.ZoomControler.ZoomLevel);
      if ((edges & ViewEdge.InnerTop) != 0)
        this.scroll.ScrollToVerticalOffset(this.scroll.VerticalOffset - 1d * this.ZoomControler.ZoomLevel * .4);
      if ((edges & ViewEdge.Top) != 0)
        this.scroll.ScrollToVerticalOffset(this.scroll.VerticalOffset - 1d * this.ZoomControler.ZoomLevel);
    }

    /// <summary>
    /// A non-None calculatedEdge skips detection. Otherwise the selection box is used during
    /// m_bMoving and the mouse position at other times, and the method returns when no edge is hit.
    /// </summary>
    public void UpdateScrollViewerOffset(double offsetX, double offsetY, ViewEdge calculatedEdge = ViewEdge.None)
    {
      ViewEdge edges = ViewEdge.None;
      if (calculatedEdge != ViewEdge.None)
      {
        edges = calculatedEdge;
      }
      else
      {
        if (this.m_bMoving)
          edges = this.GetCurrentScrollViewerEdge(false);
        else
          edges = this.GetCurrentScrollViewerEdge(true);
        if (edges == ViewEdge.None)
          return;
      }

      // Scrolls only in the direction of the given delta, so movement away from an edge never
      // scrolls.
      if (offsetX > 0)
      {
        if ((edges & ViewEdge.InnerRight) != 0)
          this.scroll.ScrollToHorizontalOffset(this.scroll.HorizontalOffset + offsetX * this.ZoomControler.ZoomLevel * .4);
        else if ((edges & ViewEdge.Right) != 0)
          this.scroll.ScrollToHorizontalOffset(this.scroll.HorizontalOffset + offsetX * this.ZoomControler.ZoomLevel);
      }
      else if (offsetX < 0)
      {
        double curX = this.scroll.HorizontalOffset;
        // If the full-speed target is below ExpectedScrollHorizontal, the base is raised to that
        // value before the delta is applied. With curX 50, offsetX -10, zoom 1 and expected 45,
        // the base becomes 45 and Left scrolls to 35.
        if (this.MouseMoving)
        {
          if (curX + offsetX * this.ZoomControler.ZoomLevel < this.offsetPanel.ExpectedScrollHorizontal)
            curX = this.offsetPanel.ExpectedScrollHorizontal;
        }
        if ((edges & ViewEdge.InnerLeft) != 0)
          this.scroll.ScrollToHorizontalOffset(curX + offsetX * this.ZoomControler.ZoomLevel * .4);
        else if ((edges & ViewEdge.Left) != 0)
          this.scroll.ScrollToHorizontalOffset(curX + offsetX * this.ZoomControler.ZoomLevel);
      }

      if (offsetY > 0)
      {
        if ((edges & ViewEdge.InnerBottom) != 0)
          this.scroll.ScrollToVerticalOffset(this.scroll.VerticalOffset + offsetY * this.ZoomControler.ZoomLevel * .4);
        else if ((edges & ViewEdge.Bottom) != 0)
          this.scroll.ScrollToVerticalOffset(this.scroll.VerticalOffset + offsetY * this.ZoomControler.ZoomLevel);
      }
      else if (offsetY < 0)
      {
        // This is the vertical version of the ExpectedScrollHorizontal clamp above.
        double curY = this.scroll.VerticalOffset;
        if (this.MouseMoving)
        {
          if (curY + offsetY * this.ZoomControler.ZoomLevel < this.offsetPanel.ExpectedScrollVertical)
            curY = this.offsetPanel.ExpectedScrollVertical;
        }
        if ((edges & ViewEdge.InnerTop) != 0)
          this.scroll.ScrollToVerticalOffset(curY + offsetY * this.ZoomControler.ZoomLevel * .4);
        else if ((edges & ViewEdge.Top) != 0)
          this.scroll.ScrollToVerticalOffset(curY + offsetY * this.ZoomControler.ZoomLevel);
      }
    }

    /// <summary>
    /// The leftward and upward branches of UpdateScrollViewerOffset read this flag.
    /// </summary>
    public bool MouseMoving
    {
      get
      {
        return this.mouseMoving;
      }
      set
      {
        this.mouseMoving = value;
      }
    }
  }
}
