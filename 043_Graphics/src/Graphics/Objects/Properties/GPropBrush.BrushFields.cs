/*
 * Decides whether two WPF brushes paint the same way by comparing their property values rather
 * than their references. BrushesEquals first requires both brushes to have exactly the same
 * runtime type. It then takes the branch for linear gradient, radial gradient, image or solid
 * colour brushes and checks that type's properties one by one. Two brushes of the same type that
 * fall into none of these branches are reported as unequal.
 */
using System;
using System.Windows.Media;
using Editors;
using Kernel.Helpers;

namespace Graphics.Objects.Properties;

public partial class GPropBrush : AbstractPropertyContainer, ICloneable, IComparable,
    IGraphicProperty, ICommonProperty, ITooltip
{
    /// <summary>
    /// Both arguments must be non-null, because GetType is called on the first one and the casts on
    /// the second are dereferenced. The result is true only when every checked property matches
    /// exactly.
    /// </summary>
    public static bool BrushesEquals(Brush aBrush1, Brush aBrush2)
    {
        #region internal logic operation

        // are the brushes similar?
        if (aBrush1.GetType() != aBrush2.GetType())
        {
            // Stopping here guarantees that aBrush2 has the same type as aBrush1. That is why each
            // later cast of aBrush2 to the branch's brush type is marked with ! as non-null.
            return false;
        }

        // are the LinearGradientBrushes similar?
        var linearGradientBrush = aBrush1 as LinearGradientBrush;
        if (linearGradientBrush != null)
        {
            var isEqual = true;

            // Each test is combined into isEqual with && so that one mismatch keeps the flag
            // false. All the remaining comparisons still run.
            isEqual = (linearGradientBrush.EndPoint == (aBrush2 as LinearGradientBrush)!.EndPoint) && isEqual;
            isEqual = (linearGradientBrush.StartPoint == (aBrush2 as LinearGradientBrush)!.StartPoint) && isEqual;

            isEqual = (linearGradientBrush.MappingMode == (aBrush2 as LinearGradientBrush)!.MappingMode) && isEqual;
            isEqual = (linearGradientBrush.SpreadMethod == (aBrush2 as LinearGradientBrush)!.SpreadMethod) && isEqual;
            isEqual =
                (linearGradientBrush.ColorInterpolationMode ==
                 (aBrush2 as LinearGradientBrush)!.ColorInterpolationMode) && isEqual;

            isEqual = (linearGradientBrush.Opacity == (aBrush2 as LinearGradientBrush)!.Opacity) && isEqual;

            isEqual = (linearGradientBrush.GradientStops.Count ==
                       (aBrush2 as LinearGradientBrush)!.GradientStops.Count) && isEqual;

            // The count check must fail before the loop runs, so that indexing the second brush's
            // GradientStops by the first brush's indices cannot go out of range.
            if (!isEqual)
            {
                return false;
            }

            // try to compare gradient stops
            for (var stopIndex = 0; stopIndex < linearGradientBrush.GradientStops.Count; stopIndex++)
            {
                // Stops are paired by position, so the order of stops matters. For example, stops
                // (0, Red), (1, Blue) against (1, Blue), (0, Red) compare as unequal even though
                // they describe the same gradient.
                isEqual =
                    (linearGradientBrush.GradientStops[stopIndex].Offset ==
                     (aBrush2 as LinearGradientBrush)!.GradientStops[stopIndex].Offset) && isEqual;
                isEqual =
                    (linearGradientBrush.GradientStops[stopIndex].Color ==
                     (aBrush2 as LinearGradientBrush)!.GradientStops[stopIndex].Color) && isEqual;
            }

            return isEqual;
        }

        // are the RadialGradientBrushes similar?
        var radialGradientBrush = aBrush1 as RadialGradientBrush;
        if (radialGradientBrush != null)
        {
            var isEqual = true;

            // Radius values and opacity are doubles compared with exact equality. A radius of 0.5
            // against 0.5000001 therefore makes the brushes unequal.
            isEqual = (radialGradientBrush.RadiusX == (aBrush2 as RadialGradientBrush)!.RadiusX) && isEqual;
            isEqual = (radialGradientBrush.RadiusY == (aBrush2 as RadialGradientBrush)!.RadiusY) && isEqual;

            isEqual =
                radialGradientBrush.GradientOrigin == (aBrush2 as RadialGradientBrush)!.GradientOrigin &&
                isEqual;

            isEqual = (radialGradientBrush.MappingMode == (aBrush2 as RadialGradientBrush)!.MappingMode) &&
                      isEqual;
            isEqual =
                (radialGradientBrush.SpreadMethod == (aBrush2 as RadialGradientBrush)!.SpreadMethod) && isEqual;
            isEqual =
                (radialGradientBrush.ColorInterpolationMode ==
                 (aBrush2 as RadialGradientBrush)!.ColorInterpolationMode) && isEqual;

            isEqual = (radialGradientBrush.Opacity == (aBrush2 as RadialGradientBrush)!.Opacity) && isEqual;

            isEqual = (radialGradientBrush.GradientStops.Count ==
                       (aBrush2 as RadialGradientBrush)!.GradientStops.Count) && isEqual;

            if (!isEqual)
            {
                return false;
            }

            // try to compare gradient stops
            for (var stopIndex = 0; stopIndex < radialGradientBrush.GradientStops.Count; stopIndex++)
            {
                // These checks match the linear branch: the offset and colour at each index must
                // be identical.
                isEqual =
                    (radialGradientBrush.GradientStops[stopIndex].Offset ==
                     (aBrush2 as RadialGradientBrush)!.GradientStops[stopIndex].Offset) &&
                    isEqual;
                isEqual =
                    (radialGradientBrush.GradientStops[stopIndex].Color ==
                     (aBrush2 as RadialGradientBrush)!.GradientStops[stopIndex].Color) && isEqual;
            }

            return isEqual;
        }

        // are the ImageBrushes similar?
        var imageBrush = aBrush1 as ImageBrush;
        if (imageBrush != null)
        {
            var isEqual = true;

            // The image source is compared with the == operator, not by decoding pixels.
            isEqual = (imageBrush.ImageSource == (aBrush2 as ImageBrush)!.ImageSource) && isEqual;

            isEqual = (imageBrush.TileMode == (aBrush2 as ImageBrush)!.TileMode) && isEqual;

            isEqual = (imageBrush.Opacity == (aBrush2 as ImageBrush)!.Opacity) && isEqual;
            isEqual = (imageBrush.Stretch == (aBrush2 as ImageBrush)!.Stretch) && isEqual;

            isEqual =
                imageBrush.ViewportUnits == (aBrush2 as ImageBrush)!.ViewportUnits &&
                isEqual;
            isEqual =
                (imageBrush.ViewboxUnits == (aBrush2 as ImageBrush)!.ViewboxUnits) && isEqual;

            isEqual =
                (imageBrush.AlignmentX == (aBrush2 as ImageBrush)!.AlignmentX) && isEqual;
            isEqual =
                (imageBrush.AlignmentY == (aBrush2 as ImageBrush)!.AlignmentY) && isEqual;

            // Viewport and Viewbox are Rect values, so all four of their coordinates must match.
            isEqual =
                (imageBrush.Viewport == (aBrush2 as ImageBrush)!.Viewport) && isEqual;
            isEqual =
                (imageBrush.Viewbox == (aBrush2 as ImageBrush)!.Viewbox) && isEqual;

            return isEqual;
        }

        // return false except if color match
        if (aBrush1 is not SolidColorBrush)
        {
            // At this point the type is none of the three handled kinds. Only SolidColorBrush goes
            // on to be compared, and any other type returns false.
            return false;
        }

        // The casts here are safe because the earlier exact-type check means both brushes are
        // SolidColorBrush.
        if (((SolidColorBrush)aBrush1).Color != ((SolidColorBrush)aBrush2).Color)
        {
            return false;
        }

        // Two solid brushes with the same colour still differ if their opacity differs. For
        // example, Red at 1.0 against Red at 0.5 returns false.
        return ((SolidColorBrush)aBrush1).Opacity == ((SolidColorBrush)aBrush2).Opacity;

        #endregion

    }
}
