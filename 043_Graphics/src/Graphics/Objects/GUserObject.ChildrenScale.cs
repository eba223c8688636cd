/*
 * Rescales a user object's children after its size changes, in two halves that read the same
 * stretch selection from stretchCombo. ApplyScaleRecursive brings one child's stored model
 * (location, points, size) in line with a scale factor or with what its WPF element already shows
 * on the canvas, recursing through groups. UpdateChildrenHeight moves and resizes the canvas
 * elements directly and keeps canvasSizeUpdating raised only for the duration of that pass.
 */
using Editors;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Tag;
using ConfigSuite.AttributeHelper;
using ConfigSuite.ProjectSettings;
using ConfigSuite.RuntimeConfiguration;
using Newtonsoft.Json;
using System;
using System.Windows;
using System.Windows.Controls;
using WPFHelpers.Collections;

namespace Graphics.Objects
{
    public partial class GUserObject : AbstractGObjectWithActionRotatable, IEventHandler
    {
        private void ApplyScaleRecursive(IGraphicObject cobj, FrameworkElement e, string name, double scale, double height_scale)
        {
            // Groups recurse first so every nested child is scaled before the group's own
            // location, e.g. Left 12.34 at scale 1.5 becomes 18.51.
            if (cobj is GGrouping grouping)
            {
                foreach (IGraphicObject child in grouping.GetAllChildren())
                    ApplyScaleRecursive(child, child.Component, name, scale, height_scale);

                cobj.Location._Left = Math.Round(cobj.Location._Left * scale, 2);

                cobj.Location._Top = Math.Round(cobj.Location._Top * height_scale, 2);

                return;
            }
            // Point-based shapes are scaled through their points, not their size; a zero factor is
            // treated as 1 so points never collapse to the origin.
            if (cobj is GPolygon || cobj is GPolyLine || cobj is GLine)
            {
                foreach (GPosition pos in (cobj as AbstractGObjectWithPoints).Points)
                {
                    if (name == "Width")
                    {
                        pos._X = pos._X * (scale == 0 ? 1 : scale);
                        // Selection index 1 applies the same factor to both axes, so a width
                        // change also scales Y.
                        if (stretchCombo.SelectedIndex == 1)
                            pos._Y = pos._Y * (scale == 0 ? 1 : scale);
                    }
                    else if (name == "Height")
                    {
                        pos._Y = pos._Y * (height_scale == 0 ? 1 : height_scale);
                        if (stretchCombo.SelectedIndex == 1)
                            pos._X = pos._X * (height_scale == 0 ? 1 : height_scale);
                    }
                    // Rounding each point to two decimals keeps repeated rescaling from piling up
                    // long fractions.
                    pos._X = Math.Round(pos._X, 2);
                    pos._Y = Math.Round(pos._Y, 2);
                }
                (cobj as AbstractGObjectWithPoints).RecalculatePoints();

                // After the points are recalculated, the location is read back from the element's
                // canvas position rather than scaled.
                double left = Canvas.GetLeft(e);

                double top = Canvas.GetTop(e);

                cobj.Location._Left = left;

                cobj.Location._Top = top;

                return;
            }

            // At runtime the stored location is multiplied directly; elsewhere it is copied from
            // the element's current canvas position.
            if (Program.IsRuntime)
            {
                cobj.Location._Left = Math.Round(cobj.Location._Left * scale, 2);

                cobj.Location._Top = Math.Round(cobj.Location._Top * height_scale, 2);
            }
            else
            {
                double old_X = Canvas.GetLeft(e);

                double old_Y = Canvas.GetTop(e);

                cobj.Location._Left = old_X;

                cobj.Location._Top = old_Y;
            }

            // Size is synced only on a width change that leaves the object's width different from
            // the canvas width, and not in the viewer when the scaling modifier is on.
            if (name != "Width")
                return;
            if (Size._Width == canvas.Width)
                return;
            if (Program.IsViewer)
            {
                if (ProjectSettingsHandler.UsingScalingModifier)
                    return;
            }
            if (cobj.Size._Width != e.Width)
            {
                cobj.Size._Width = e.Width;
            }
            if (cobj.Size._Height != e.Height)
            {
                cobj.Size._Height = e.Height;
            }
        }

        public void UpdateChildrenHeight(double scaling = 0)
        {
            canvasSizeUpdating = true;
            // A zero argument means derive the factor: Size height 300 over canvas height 200
            // gives 1.5, so a child at top 40 with height 25 moves to 60 with height 37.5.
            if (scaling == 0)
            {
                scaling = Size._Height / canvas.Height;
            }
            if (stretchCombo.SelectedIndex == 0)
            {
                foreach (FrameworkElement child in canvas.Children)
                {
                    double top = Canvas.GetTop(child) * scaling;
                    double height = Math.Round(child.Height * scaling, 2);
                    Canvas.SetTop(child, top);
                    child.Height = height;
                }
            }
            else if (stretchCombo.SelectedIndex == 1)
            {
                foreach (FrameworkElement child in canvas.Children)
                {
                    double left = Canvas.GetLeft(child) * scaling;
                    double top = Canvas.GetTop(child) * scaling;
                    double width = Math.Round(child.Width * scaling, 2);
                    double height = Math.Round(child.Height * scaling, 2);
                    Canvas.SetLeft(child, left);
                    Canvas.SetTop(child, top);
                    child.Width = width;
                    child.Height = height;
                }
            }
            else
            {
                // For any other selection nothing is scaled; the object's height is only raised to
                // at least the cached size, which is refetched when missing or zero.
                if (size == null || size._Width == 0 || size._Height == 0)
                {
                    size = GetSize(false);
                }
                if (Size._Height < size._Height)
                {
                    Size._Height = size._Height;
                }
            }
            canvasSizeUpdating = false;
        }
    }
}
