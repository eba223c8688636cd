/*
 * Resizes the user object by scaling everything on its canvas by the ratio of the new width to the
 * current canvas width. It moves and resizes each canvas element first. Then it scales the points
 * of line and polygon children, and their locations come from those already-moved elements. The
 * canvas size is set last.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Graphics.Objects.Properties;
using Kernel.Tag;
using WPFHelpers.Collections;

namespace Graphics.Objects
{
    public partial class GUserObject : AbstractGObjectWithActionRotatable, IEventHandler
    {
        public void UpdateSize(double width, double height)
        {
            Size._Width = width;
            Size._Height = height;

            // Only width sets the factor, and height scales by the same ratio; for example, a
            // width going from 200 to 300 gives 1.5, so an element at left 10 with width 40 moves
            // to 15 and becomes 60 wide.
            double scale = width / canvas.Width;

            foreach (FrameworkElement child in canvas.Children)
            {
                double t = Canvas.GetLeft(child) * scale;
                double l = Canvas.GetTop(child) * scale;
                var w = System.Math.Round(child.Width * scale, 2);
                var h = System.Math.Round(child.Height * scale, 2);
                Canvas.SetLeft(child, t);
                Canvas.SetTop(child, l);
                child.Width = w;
                child.Height = h;
            }

            for (int i = 0; i < childObjects.Count; i++)
            {
                IGraphicObject child = childObjects[i];
                // The element is found by index, so childObjects[i] must match canvas.Children[i].
                FrameworkElement del = (FrameworkElement)canvas.Children[i];

                if (child is GPolygon || child is GPolyLine || child is GLine)
                {
                    AbstractGObjectWithPoints une = (AbstractGObjectWithPoints)child;

                    foreach (GPosition p in une.Points)
                    {
                        p._X *= scale;
                        p._Y *= scale;
                        p._X = System.Math.Round(p._X, 2);
                        p._Y = System.Math.Round(p._Y, 2);
                    }

                    // Points are scaled and rounded to two decimals before RecalculatePoints runs.
                    une.RecalculatePoints();

                    // This reads the position already scaled by the first loop, so that loop must
                    // run first.
                    child.Location._Left = Canvas.GetLeft(del);
                    child.Location._Top = Canvas.GetTop(del);
                }
            }

            // This is set only after scaling, because the scale factor is computed from the old
            // canvas width.
            canvas.Width = width;
            canvas.Height = height;
            UpdateCanvasSize();
        }
    }
}
