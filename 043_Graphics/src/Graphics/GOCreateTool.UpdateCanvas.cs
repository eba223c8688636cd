/*
 * Sizes the element being drawn on the canvas as the pointer moves while a graphics object is
 * created. UpdateCanvas rounds the anchor fields and the pointer to whole units, adds each element
 * of m_oFrameworkElements that is not yet on m_oCanvas, and then reshapes only the last element
 * according to m_oGraphicsObject. Box-shaped objects get a left, top, width and height spanning
 * the anchor and the pointer, lines move their second end point, and polylines and polygons move
 * their last vertex. Shift squares boxes and snaps segments to horizontal, vertical or diagonal,
 * and positions are kept within a band from minus one canvas size to twice the canvas size.
 */
#pragma warning disable 649
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Linq;

using GraphicsObjects = Graphics.GView.GraphicsObjects;

namespace Graphics
{

    public partial class GOCreateTool
    {
        public void UpdateCanvas(Point pt, bool bShifted)
        {
            FrameworkElement n;

            // originalLeft and originalTop hold the anchor where the drag began; rounding them
            // together with the pointer keeps the arithmetic below in whole units, so equality
            // tests such as originalPosition.X == originalLeft can match.
            originalLeft = Math.Round(originalLeft);
            originalTop = Math.Round(originalTop);
            pt.X = Math.Round(pt.X);
            pt.Y = Math.Round(pt.Y);

            // With nothing created yet there is no element to size, and Last() below would throw
            // on an empty list.
            if (m_oFrameworkElements.Count == 0) return;

            foreach (var f in m_oFrameworkElements)
            {
                // This runs on every pointer move, so the Contains check keeps an element from
                // being added to the canvas twice.
                if (m_oCanvas.Children.Contains(f)) continue;
                m_oCanvas.Children.Add(f);
            }

            n = m_oFrameworkElements.Last();
            // The element's position is read before any change; comparing it with the anchor tells
            // whether the box still grows from the anchor or has been flipped to the anchor's
            // other side.
            Point originalPosition = new Point(Math.Round(Canvas.GetLeft(n)), Math.Round(Canvas.GetTop(n)));

            var userObject = m_oGraphicsObject;

            switch (userObject)
            {
                case GraphicsObjects.Button:
                case GraphicsObjects.TextBox:
                case GraphicsObjects.CheckBox:
                case GraphicsObjects.ComboBox:
                case GraphicsObjects.Bitmap:
                case GraphicsObjects.MultitagViewer:
                case GraphicsObjects.MatrixGrid:
                case GraphicsObjects.RadioButton:
                case GraphicsObjects.Alarm:
                case GraphicsObjects.Rectangle:
                case GraphicsObjects.Ellipse:
                case GraphicsObjects.Label:
                case GraphicsObjects.Grouping:
                case GraphicsObjects.NetControl:
                case GraphicsObjects.GroupBox:
                case GraphicsObjects.Tab:
                case GraphicsObjects.Menu:
                case GraphicsObjects.GroupScreen:
                case GraphicsObjects.Trend:
                case GraphicsObjects.TrendScottPlot:
                case GraphicsObjects.BarGraph:
                case GraphicsObjects.ScatterGraph:
                case GraphicsObjects.PieGraph:
                case GraphicsObjects.Symbol:
                case GraphicsObjects.UserObject:
                case GraphicsObjects.DataGrid:
                case GraphicsObjects.Dashboard:
                case GraphicsObjects.Slider:
                case GraphicsObjects.VideoPlayer:
                case GraphicsObjects.Browser:
                case GraphicsObjects.ListBox:
                case GraphicsObjects.DateTimePicker:
                case GraphicsObjects.SmartMessage:
                    {
                        // flagChanged holds when a shift drag has gone below twice the canvas
                        // height; the vertical branch then derives the width from the clamped
                        // height, so the pointer-driven width updates are skipped.
                        bool flagChanged = bShifted && pt.Y > m_oCanvas.ActualHeight * 2;

                        // horizontal extent
                        if (pt.X - originalPosition.X > 0)
                        {
                            // Pointer right of the current left edge and left edge still on the
                            // anchor: the box grows rightward, e.g. anchor 100 and pointer 150
                            // give width 50, capped so the right edge stops at twice the canvas
                            // width.
                            if (originalPosition.X == originalLeft)
                            {
                                if (pt.X > m_oCanvas.ActualWidth * 2)
                                {
                                    n.Width = m_oCanvas.ActualWidth * 2 - originalPosition.X;
                                }
                                else if (!flagChanged)
                                {
                                    n.Width = pt.X - originalPosition.X;
                                }
                            }
                            else if (originalLeft - pt.X >= 0)
                            {
                                // The box was flipped left of the anchor and the pointer is still
                                // left of it, so the left edge follows the pointer and the right
                                // edge stays on the anchor: anchor 100, pointer 80 gives left 80,
                                // width 20.
                                if (pt.X > m_oCanvas.ActualWidth * 2)
                                {
                                    Canvas.SetLeft(n, m_oCanvas.ActualWidth * 2);
                                    n.Width = originalLeft - m_oCanvas.ActualWidth * 2;
                                }
                                else if (!flagChanged)
                                {
                                    Canvas.SetLeft(n, pt.X);
                                    n.Width = originalLeft - pt.X;
                                }
                            }
                            else
                            {
                                // The pointer has crossed back past the anchor while the box is
                                // still flipped; collapsing to zero width at the anchor makes the
                                // next move see originalPosition.X == originalLeft and grow
                                // rightward from there.
                                Canvas.SetLeft(n, originalLeft);
                                n.Width = 0;
                            }
                        }
                        else if (pt.X < m_oCanvas.ActualWidth * -1)
                        {
                            // Pointer beyond minus the canvas width: the left edge is clamped
                            // there and the width reaches from it to the anchor.
                            Canvas.SetLeft(n, m_oCanvas.ActualWidth * -1);
                            n.Width = originalLeft - m_oCanvas.ActualWidth * -1;
                        }
                        else if (!flagChanged)
                        {
                            // Otherwise the left edge follows the pointer: anchor 100 and pointer
                            // 60 give left 60, width 40.
                            Canvas.SetLeft(n, pt.X);
                            n.Width = originalLeft - pt.X;
                        }

                        // vertical extent
                        if (bShifted)
                        {
                            // Shift makes a square: on a downward drag the top stays on the anchor
                            // and the height copies the width set above.
                            if (pt.Y > originalTop)
                            {
                                Canvas.SetTop(n, originalTop);
                                if (pt.Y > m_oCanvas.ActualHeight * 2)
                                {
                                    // Past twice the canvas height the height is clamped and the
                                    // width follows it; on a leftward drag the left edge is moved
                                    // so the right edge stays on the anchor.
                                    n.Height = m_oCanvas.ActualHeight * 2 - originalTop;
                                    n.Width = n.Height;
                                    if (pt.X < originalLeft) Canvas.SetLeft(n, originalLeft - n.Width);
                                }
                                else
                                {
                                    n.Height = n.Width;
                                }
                            }
                            else if (originalTop - n.Width >= -m_oCanvas.ActualHeight)
                            {
                                // Upward drag with room above: the square sits above the anchor,
                                // e.g. anchor top 200 and width 50 give top 150, height 50.
                                Canvas.SetTop(n, originalTop - n.Width);
                                n.Height = n.Width;
                            }
                            else
                            {
                                // Not enough room above: the top is clamped to minus the canvas
                                // height and the side comes from the distance to the anchor, e.g.
                                // canvas height 300 and anchor top 100 give height and width 400.
                                Canvas.SetTop(n, -m_oCanvas.ActualHeight);
                                n.Height = originalTop + m_oCanvas.ActualHeight;
                                n.Width = n.Height;
                                if (pt.X < originalLeft) Canvas.SetLeft(n, originalLeft - n.Width);
                            }
                        }
                        else
                        {
                            // Without shift the height follows the same scheme as the width: grow
                            // down from the anchor, follow the pointer when flipped above it, or
                            // collapse when crossing back.
                            if (pt.Y - originalPosition.Y > 0)
                            {
                                if (originalPosition.Y == originalTop)
                                {
                                    if (pt.Y > m_oCanvas.ActualHeight * 2)
                                        n.Height = m_oCanvas.ActualHeight * 2 - originalPosition.Y;
                                    else
                                        n.Height = pt.Y - originalPosition.Y;
                                }
                                else if (originalTop - pt.Y >= 0)
                                {
                                    Canvas.SetTop(n, pt.Y);
                                    n.Height = originalTop - pt.Y;
                                }
                                else
                                {
                                    // The pointer crossed back below the anchor while the box sits
                                    // above it; zero height at the anchor lets the next move grow
                                    // downward again.
                                    Canvas.SetTop(n, originalTop);
                                    n.Height = 0;
                                }
                            }
                            else if (pt.Y < m_oCanvas.ActualHeight * -1)
                            {
                                Canvas.SetTop(n, m_oCanvas.ActualHeight * -1);
                                n.Height = originalTop - m_oCanvas.ActualHeight * -1;
                            }
                            else
                            {
                                Canvas.SetTop(n, pt.Y);
                                n.Height = originalTop - pt.Y;
                            }
                        }

                        return;
                    }

                case GraphicsObjects.Line:
                    {
                        // The start point X1,Y1 stays fixed as the anchor; only X2 and Y2 change.
                        var line = (Line)n;

                        if (bShifted)
                        {
                            // xd and yd are truncated to whole numbers and only pick vertical
                            // versus horizontal when the angle is outside the diagonal band.
                            int xd = (int)Math.Abs(pt.X - line.X1);
                            int yd = (int)Math.Abs(pt.Y - line.Y1);
                            // Angle between the segment and the horizontal, in degrees. A vertical
                            // drag divides by zero and gives infinity, which falls through to the
                            // vertical branch. The slope ratio is passed through atan and then
                            // converted with the radian factor.
                            double angle = Math.Abs(Math.Atan((pt.Y - line.Y1) / (pt.X - line.X1)) * (180 / Math.PI));

                            // Between 30 and 60 degrees the end snaps to a diagonal: the pointer's
                            // quadrant relative to the start picks the tangent of a fixed angle as
                            // the slope.
                            if (angle >= 30 && angle <= 60)
                            {
                                double slope = 0;
                                if (line.X1 < pt.X && line.Y1 < pt.Y) slope = Math.Tan(0.7853981633974483d);
                                else if (line.X1 > pt.X && line.Y1 < pt.Y) slope = Math.Tan(2.356194490192345d);
                                else if (line.X1 > pt.X && line.Y1 > pt.Y) slope = Math.Tan(3.9269908169872414d);
                                else if (line.X1 < pt.X && line.Y1 > pt.Y) slope = Math.Tan(5.497787143782138d);

                                // The snapped end keeps the pointer's Y and takes its X by moving
                                // along that slope from the start.
                                Point pg = new Point(line.X1 + (pt.Y - line.Y1) / slope, pt.Y);
                                // A snapped end outside the allowed band is ignored, so the line
                                // keeps its previous end point.
                                if (pg.Y >= -m_oCanvas.ActualHeight && pg.Y <= m_oCanvas.ActualHeight * 2
                                    && pg.X >= -m_oCanvas.ActualWidth && pg.X <= m_oCanvas.ActualWidth * 2)
                                {
                                    line.Y2 = pg.Y;
                                    line.X2 = pg.X;
                                }
                            }
                            else if (xd <= yd)
                            {
                                // vertical
                                line.X2 = line.X1;
                                // Y2 follows the pointer, clamped to the band; e.g. start (0,0)
                                // and pointer (5,20) give about 76 degrees and xd 5 <= yd 20, so
                                // the end becomes (0,20).
                                if (pt.Y > m_oCanvas.ActualHeight * 2) line.Y2 = m_oCanvas.ActualHeight * 2;
                                else if (pt.Y < m_oCanvas.ActualHeight * -1) line.Y2 = m_oCanvas.ActualHeight * -1;
                                else line.Y2 = pt.Y;
                            }
                            else
                            {
                                // horizontal
                                if (pt.X > m_oCanvas.ActualWidth * 2) line.X2 = m_oCanvas.ActualWidth * 2;
                                else if (pt.X < m_oCanvas.ActualWidth * -1) line.X2 = m_oCanvas.ActualWidth * -1;
                                else line.X2 = pt.X;
                                // The horizontal snap keeps the end on the start's Y, so only X2
                                // follows the pointer.
                                line.Y2 = line.Y1;
                            }
                        }
                        else
                        {
                            // Without shift each coordinate of the end is clamped to the band on
                            // its own.
                            if (pt.X > m_oCanvas.ActualWidth * 2) line.X2 = m_oCanvas.ActualWidth * 2;
                            else if (pt.X < m_oCanvas.ActualWidth * -1) line.X2 = m_oCanvas.ActualWidth * -1;
                            else line.X2 = pt.X;

                            if (pt.Y > m_oCanvas.ActualHeight * 2) line.Y2 = m_oCanvas.ActualHeight * 2;
                            else if (pt.Y < m_oCanvas.ActualHeight * -1) line.Y2 = m_oCanvas.ActualHeight * -1;
                            else line.Y2 = pt.Y;
                        }

                        return;
                    }

                case GraphicsObjects.PolyLine:
                case GraphicsObjects.Polygon:
                    {
                        PointCollection points;
                        // Both shapes expose a PointCollection whose last entry is the vertex
                        // being placed.
                        if (n is Polyline) points = ((Polyline)n).Points;
                        else points = ((Polygon)n).Points;

                        if (!bShifted)
                        {
                            // Without shift the last vertex takes the position from
                            // getValidPointPosition and no snapping is done.
                            points[points.Count - 1] = getValidPointPosition(pt);
                            return;
                        }

                        // Snapping needs a previous vertex as anchor, so a collection with one
                        // point or none is left unchanged.
                        if (points.Count <= 1) return;

                        Point validPoint = getValidPointPosition(pt);
                        // The second-to-last vertex anchors the snap, so each new segment is
                        // measured from the vertex before it.
                        var point = points[points.Count - 2];
                        int xd = (int)Math.Abs(pt.X - point.X);
                        int yd = (int)Math.Abs(pt.Y - point.Y);
                        double angle = Math.Abs(Math.Atan((pt.Y - point.Y) / (pt.X - point.X)) * (180 / Math.PI));
                        // ggg starts as a default Point and receives the snapped position below.
                        Point ggg = new Point();

                        // The same 30 to 60 degree diagonal snap as for lines, measured from the
                        // anchor vertex using the raw pointer.
                        if (angle >= 30 && angle <= 60)
                        {
                            double slope = 0;
                            if (point.X < pt.X && point.Y < pt.Y) slope = Math.Tan(0.7853981633974483d);
                            else if (point.X > pt.X && point.Y < pt.Y) slope = Math.Tan(2.356194490192345d);
                            else if (point.X > pt.X && point.Y > pt.Y) slope = Math.Tan(3.9269908169872414d);
                            else if (point.X < pt.X && point.Y > pt.Y) slope = Math.Tan(5.497787143782138d);

                            Point diagonal = new Point(point.X + (pt.Y - point.Y) / slope, pt.Y);
                            if (diagonal.Y >= -m_oCanvas.ActualHeight && diagonal.Y <= m_oCanvas.ActualHeight * 2
                                && diagonal.X >= -m_oCanvas.ActualWidth && diagonal.X <= m_oCanvas.ActualWidth * 2)
                            {
                                ggg.Y = diagonal.Y;
                                ggg.X = diagonal.X;
                            }
                        }
                        else if (xd <= yd)
                        {
                            // Vertical and horizontal snaps take the moving coordinate from
                            // validPoint rather than the raw pointer, and the fixed one from the
                            // anchor vertex.
                            ggg.X = point.X;
                            ggg.Y = validPoint.Y;
                        }
                        else
                        {
                            ggg.X = validPoint.X;
                            ggg.Y = point.Y;
                        }

                        // Only the last entry is overwritten, so the shape gains no new vertex
                        // during the move.
                        points[points.Count - 1] = ggg;
                        return;
                    }
            }
        }
    }
}
