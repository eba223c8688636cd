using System.Drawing;
using System.Drawing.Drawing2D;

namespace NetToolKit;

public class NetGeometry
{
    public NetGeometry()
    {
    }

    /// <summary>
    /// Maps points from one rectangle into another in place; points on the source right or bottom
    /// edge land on the last pixel inside the destination.
    /// </summary>
    public void StretchPoints(Rectangle sourceRectangle, Rectangle destinationRectangle, ref Point[] points)
    {
        // Check if the points is valid
        if (points == null || points.Length == 0)
            return;

            //calculate width and height
            var srcWidth = sourceRectangle.Width;
            var srcHeight = sourceRectangle.Height;
            var dstWidth = destinationRectangle.Width;
            var dstHeight = destinationRectangle.Height;

            //loop all points
            for (var i = 0; i < points.Length; i++)
            {
                //stretch the x value
                if (points[i].X == sourceRectangle.Left)
                    points[i].X = destinationRectangle.Left;
                else if (points[i].X == sourceRectangle.Right)
                    points[i].X = destinationRectangle.Right - 1;
                else
                    points[i].X = destinationRectangle.Left + (dstWidth * (points[i].X - sourceRectangle.Left) / srcWidth);

                //stretch the y value
                if (points[i].Y == sourceRectangle.Top)
                    points[i].Y = destinationRectangle.Top;
                else if (points[i].Y == sourceRectangle.Bottom)
                    points[i].Y = destinationRectangle.Bottom - 1;
                else
                    points[i].Y = destinationRectangle.Top + (dstHeight * (points[i].Y - sourceRectangle.Top) / srcHeight);
            }
    }

    // Function to rotate an array of points by a certain angle
    public static void RotatePoints(int angle, Point center, ref Point[] points)
    {
        //define a rotation matrix
        var rotationMatrix = new Matrix();
        rotationMatrix.Translate(center.X, center.Y);
        rotationMatrix.Rotate(angle);
        rotationMatrix.Translate(-center.X, -center.Y);

        //apply transformation
        rotationMatrix.TransformPoints(points);
    }
}
