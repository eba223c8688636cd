/*
 * Computes where the next vertex of a polyline or polygon being drawn should go, so the new
 * segment snaps to horizontal, vertical or a 45 degree diagonal. ComputeRoutePoint measures the
 * segment from the second-to-last preview point to the cursor. It picks a diagonal when that angle
 * is between 30 and 60 degrees, and otherwise the dominant axis. ClampToCanvas keeps results
 * within one canvas width or height beyond each canvas edge.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Graphics.Objects;

namespace App.Designer.Thumbs
{
    internal partial class CanvasThumbPanel : Graphics.Objects.Thumbs.ControlThumb, System.IDisposable
    {

        /// <summary>
        /// GraphicObject must be a GPolyLine when isPolyLine is true and a GPolygon otherwise,
        /// since the cast result is used without a check.
        /// </summary>
        private System.Windows.Point ComputeRoutePoint(bool isPolyLine, Canvas canvas)
        {
            /****************************************
            *Arrow of constructing line
            ****************************************/

            /*constructs line with angle divided by 45 degree*/

            System.Windows.Point pos;
            System.Windows.Point arrow;
            System.Windows.Point clamped;
            System.Windows.Point temp;
            pos = System.Windows.Input.Mouse.GetPosition(canvas);


            System.Windows.Media.PointCollection tempPlc;
            if (isPolyLine == true)
            {
                tempPlc = (GraphicObject as GPolyLine).GetPreviewObject().Points;
            }
            else
            {
                tempPlc = (GraphicObject as GPolygon).GetPreviewObject().Points;
            }

            // With fewer than two preview points there is no anchor, so the point (0,0) is
            // returned.
            if (tempPlc.Count <= 1)
            {
                return new System.Windows.Point();
            }

            clamped = ClampToCanvas(canvas, pos);

            // The anchor is the second-to-last preview point, which is the fixed end of the
            // segment being drawn.
            temp = tempPlc[tempPlc.Count - 2];
            double firstX = temp.X;
            double firstY = temp.Y;

            double secondX = pos.X;
            double secondY = pos.Y;

            // Distances are truncated to whole units, so 3.7 and 3.2 both become 3 and fall to the
            // vertical case.
            int diffX = (int)Math.Abs(pos.X - firstX);
            int diffY = (int)Math.Abs(pos.Y - firstY);

            // Taking the absolute value of atan folds every direction into 0 to 90 degrees. For an
            // anchor at (10,10) and the cursor at (50,40), atan(30/40) is about 36.9, so the
            // diagonal branch runs. A purely vertical move divides by zero, giving 90 or NaN, and
            // either value skips that branch.
            double angleDiff = Math.Abs(Math.Atan((secondY - firstY) / (secondX - firstX)) * 180 / Math.PI);

            System.Windows.Point retPoint = new System.Windows.Point();

            if (angleDiff >= 30 && angleDiff <= 60)
            {
                double tanTheta;
                // The quadrant picks the diagonal direction. The tangents of 45 and 225 degrees
                // are 1 and those of 135 and 315 are -1, so only the sign differs.
                if (firstX < pos.X && firstY < pos.Y)
                {
                    tanTheta = Math.Tan(45.0 * (Math.PI / 180));
                }
                else if (firstX > pos.X && firstY < pos.Y)
                {
                    tanTheta = Math.Tan(135.0 * (Math.PI / 180));
                }
                else if (firstX > pos.X && firstY > pos.Y)
                {
                    tanTheta = Math.Tan(225.0 * (Math.PI / 180));
                }
                else if (firstX < pos.X && firstY > pos.Y)
                {
                    tanTheta = Math.Tan(315.0 * (Math.PI / 180));
                }
                else
                {
                    tanTheta = 0;
                }

                // Keeps the cursor's Y and moves X onto the diagonal, so the example gives X = 10
                // + 30/1 = 40, which is (40,40).
                arrow = new System.Windows.Point(firstX + (pos.Y - firstY) / tanTheta, pos.Y);

                // The diagonal point is built from the raw cursor, not the clamped one. It is only
                // taken as is if it lies inside the margin; otherwise it is clamped to the margin.
                if (arrow.Y >= ((FrameworkElement)canvas).ActualHeight * -1 && arrow.Y <= ((FrameworkElement)canvas).ActualHeight * 2 && arrow.X >= ((FrameworkElement)canvas).ActualWidth * -1 && arrow.X <= ((FrameworkElement)canvas).ActualWidth * 2)
                {
                    retPoint.Y = arrow.Y;
                    retPoint.X = arrow.X;
                }
                else
                {
                    retPoint = ClampToCanvas(canvas, arrow);
                }

                return retPoint;
            }

            //Code below checks if we need to snap the horizontal or vertical
            if (diffX > diffY)
            {
                // Horizontal case: X follows the clamped cursor and Y stays at the anchor's. Equal
                // truncated distances go to the vertical case instead.
                retPoint.X = clamped.X;
                retPoint.Y = temp.Y;
                return retPoint;
            }
            else
            {
                retPoint.X = temp.X;
                retPoint.Y = clamped.Y;
                return retPoint;
            }
        }

        /// <summary>
        /// Limits X to [-ActualWidth, 2*ActualWidth] and Y to [-ActualHeight, 2*ActualHeight]. With
        /// a width of 100, an X of 250 becomes 200 and -150 becomes -100.
        /// </summary>
        private System.Windows.Point ClampToCanvas(Canvas canvas, System.Windows.Point b)
        {

            System.Windows.Point acArrow = new System.Windows.Point();

            acArrow = b;

            if (acArrow.X > 0)
            {
                if (acArrow.X > canvas.ActualWidth * 2)
                {
                    acArrow.X = canvas.ActualWidth * 2;
                }
            }
            else if (acArrow.X < 0)
            {
                if (acArrow.X < canvas.ActualWidth * -1)
                {
                    acArrow.X = canvas.ActualWidth * -1;
                }
            }


            if (acArrow.Y > 0)
            {
                if (acArrow.Y > canvas.ActualHeight * 2)
                {
                    acArrow.Y = canvas.ActualHeight * 2;
                }
            }
            else if (acArrow.Y < 0)
            {
                if (acArrow.Y < canvas.ActualHeight * -1)
                {
                    acArrow.Y = canvas.ActualHeight * -1;
                }
            }


            return acArrow;
        }
    }
}
