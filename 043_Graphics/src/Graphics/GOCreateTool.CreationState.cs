using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Controls;
using Graphics.Objects.Properties;

namespace Graphics
{
  /// <summary>
  /// Class to create graphics objects on the screen using the mouse.
  /// </summary>
  public partial class GOCreateTool
  {
    /// <summary>
    /// Get the valid position contraining the boundary.
    /// </summary>
    /// <param name="pt">Point.</param>
    /// <returns>Point constained around the canvas.</returns>
    System.Windows.Point getValidPointPosition(System.Windows.Point pt)
    {
      // Point is a struct, so clamping the copy never alters the caller's point.
      System.Windows.Point oValidPoint;

      // Don't allow points outside the boundary too large...
      // Problem in rendering.
      oValidPoint = pt;
      // The allowed band is one canvas size beyond each edge to the left/top and two sizes to the
      // right/bottom; e.g. width 500 keeps X within -500..1000.
      if (oValidPoint.X > m_oCanvas.ActualWidth * 2)
      {
        oValidPoint.X = m_oCanvas.ActualWidth * 2;
      }
      if (oValidPoint.X < -m_oCanvas.ActualWidth)
      {
        oValidPoint.X = -m_oCanvas.ActualWidth;
      }

      if (oValidPoint.Y > m_oCanvas.ActualHeight * 2)
      {
        oValidPoint.Y = m_oCanvas.ActualHeight * 2;
      }
      if (oValidPoint.Y < -m_oCanvas.ActualHeight)
      {
        oValidPoint.Y = -m_oCanvas.ActualHeight;
      }

      return oValidPoint;
    }

    /// <summary>
    /// Check if an object is being created.
    /// </summary>
    /// <returns>Returns true if an object is being created.</returns>
    public bool IsCreatingAnObject()
    {
      if (m_oGraphicsObject != GView.GraphicsObjects.None)
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Returns the current cursor given the graphics object to create.
    /// </summary>
    /// <returns>The current cursor.</returns>
    public Cursor CurrentCursor()
    {
      // Tools not listed fall back to the arrow cursor.
      switch (m_oGraphicsObject)
      {
        case GView.GraphicsObjects.PolyLine:
        case GView.GraphicsObjects.DistanceMeasure:
        case GView.GraphicsObjects.Polygon:
        case GView.GraphicsObjects.Ellipse:
        case GView.GraphicsObjects.EllipseCamera:
        case GView.GraphicsObjects.Line:
        case GView.GraphicsObjects.LineCamera:
        case GView.GraphicsObjects.LineWithProperties:
        case GView.GraphicsObjects.Align:
        case GView.GraphicsObjects.VectorAngle:
        case GView.GraphicsObjects.TextArea:
        case GView.GraphicsObjects.Cam3PointRef:
        case GView.GraphicsObjects.Cam3PointRefBLike:
        case GView.GraphicsObjects.FanCam:
        case GView.GraphicsObjects.AirInspYawGauge:
        case GView.GraphicsObjects.CamAllignHelper:
          return Cursors.Cross;

        default:
          return Cursors.Arrow;
      }
    }

    /// <summary>
    /// Get / set the current tool.
    /// </summary>
    public Graphics.GView.GraphicsObjects CurrentTool { set { m_oGraphicsObject = value; } get { return m_oGraphicsObject; } }

    /// <summary>
    /// If we have two points we can always create a line, but more complex
    /// objets like polyline or polygon will need to be drawn first using the
    /// mouse and need a user toggle to be finalized.
    /// </summary>
    /// <returns>Returns true if the object can be finalized now.</returns>
    public bool CanFinalize()
    {
      // Nothing has been drawn yet, so no shape can be finished.
      if (m_oFrameworkElements.Count == 0)
      {
        return false;
      }

      // PolyLine and Polygon never finish here; they always wait for the user toggle. Line
      // finishes only with exactly two creation points.
      if (m_oGraphicsObject == GView.GraphicsObjects.PolyLine ||
          m_oGraphicsObject == GView.GraphicsObjects.Polygon ||
          m_oGraphicsObject == GView.GraphicsObjects.Line)
      {
        if (m_oGraphicsObject == GView.GraphicsObjects.Line)
        {
          if (m_oCreationPoints.Count == 2)
          {
            return true;
          }

          return false;
        }

        return false;
      }

      // Every other tool can finish as soon as at least one element exists.
      return true;
    }

    /// <summary>
    /// Get bounding rect. Top = min. y.
    /// </summary>
    /// <param name="oPointsCollection">Collection of points.</param>
    /// <param name="left">Min. x.</param>
    /// <param name="top">Min. y.</param>
    /// <param name="right">Max. x.</param>
    /// <param name="bottom">Max. y.</param>
    public static void CalculateBoundingRect(System.Windows.Media.PointCollection oPointsCollection,
                                             ref double left, ref double top, 
                                             ref double right, ref double bottom)
    {
      // On an empty collection the ref values are left exactly as the caller passed them, so
      // callers must pre-initialize them.
      if (oPointsCollection.Count == 0)
      {
        return;
      }

      // Fix min. max. values for objects with the same points.
      top    = 1e10;
      bottom = -1e10;
      left   = 1e10;
      right  = -1e10;

      foreach (System.Windows.Point pt in oPointsCollection)
      {
        left   = pt.X < left   ? pt.X : left;
        top    = pt.Y < top    ? pt.Y : top;
        right  = pt.X > right  ? pt.X : right;
        bottom = pt.Y > bottom ? pt.Y : bottom;
      }
    }
  }
}

namespace PositionComparers
{
  /// <summary>
  /// Compare position.
  /// </summary>
  internal class GPositionComparer : IEqualityComparer<GPosition>
  {
    public bool Equals(GPosition a, GPosition b)
    {
      // Exact double comparison, with no tolerance, so positions that differ only by rounding
      // count as different.
      if (a._X != b._X)
      {
        return false;
      }

      if (a._Y != b._Y)
      {
        return false;
      }

      return true;
    }

    public int GetHashCode(GPosition a)
    {
      int hCode;

      // Adding the two hashes makes (x, y) and (y, x) collide; Equals still tells them apart, so
      // results stay correct.
      hCode = a._X.GetHashCode();

      return hCode + a._Y.GetHashCode();
    }
  }
}
