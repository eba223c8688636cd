/*
 * Scales a graphic object's location and size by separate width and height factors and picks the
 * sizing rule from the object's runtime type. Lines, polygons and polylines, groupings, user
 * objects and all other objects each have their own branch. Only a grouping reaches the final loop
 * with children, where each child is scaled recursively by the same factors.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Interop;
using SWR = System.Windows;
using SD = System.Drawing;

using System.Collections.Generic;
using System.ComponentModel;

namespace Graphics
{
    /// <summary>
    /// Interaction logic for GRuntimeView.xaml
    /// </summary>
    public partial class GRuntimeView : Window, Objects.ScriptObjects.IGWindow, IRuntimeView, INotifyPropertyChanged, IDisposable
    {
        static public void UpdateSizeLocation(Objects.IGraphicObject obj, double modWidth, double modHeight )
        {
            // Location is scaled before any branch, so it changes even when a branch returns
            // early: Left 100 with modWidth 1.5 becomes 150.
            obj.Location._Left *= modWidth;
            obj.Location._Top *= modHeight;

            // The when guards are tested in order, and the first matching type case runs.
            switch (true)
            {
                case true when obj is Objects.GLine:
                    {
                        // A line's height is never changed, and a width factor of 1 leaves its
                        // size as it is.
                        if (modWidth == 1) return;
                        obj.Size._Width *= modWidth;
                    }
                    break;
                case true when obj is Objects.GPolygon:
                case true when obj is Objects.GPolyLine:
                    {
                        foreach (Objects.Properties.GPosition pos in ((Objects.AbstractGObjectWithPoints)obj).Points)
                        {
                            Objects.Properties.GPosition tmpPos = pos;
                            // A factor of 0 counts as 1 here, and results are rounded to two
                            // places: X 10 with modWidth 1.25 gives 12.5.
                            tmpPos._X = Math.Round(tmpPos._X * (modWidth == 0 ? 1 : modWidth), 2);
                            tmpPos._Y = Math.Round(tmpPos._Y * (modHeight == 0 ? 1 : modHeight), 2);
                        }
                        ((Objects.AbstractGObjectWithPoints)obj).RecalculatePoints();
                    }
                    break;
                // The grouping recomputes its own size first and then scales it; it goes on to the
                // child loop unless both factors are 1.
                case true when obj is Objects.GGrouping:
                    {
                        ((Objects.GGrouping)obj).UpdateSize();
                        obj.Size._Width *= modWidth;
                        obj.Size._Height *= modHeight;
                        if (modWidth == 1 && modHeight == 1) return;
                    }
                    break;
                // The location is still scaled, but a user object's own size is left as is; only
                // its children's width and height are updated, with argument 0, and the child loop
                // is skipped.
                case true when obj is Objects.GUserObject:
                    {
                        ((Objects.GUserObject)obj).UpdateChildrenHeight(0);
                        ((Objects.GUserObject)obj).UpdateChildrenWidth(0);
                        return;
                    }
                default:
                    {
                        obj.Size._Width *= modWidth;
                        obj.Size._Height *= modHeight;
                        // Returns only when both factors are 1, since the children then need no
                        // change.
                        if (modWidth == 1 && modHeight == 1) return;
                        break;
                    }
            }

            // A non-grouping object gets an empty list here, so the loop runs only for groupings.
            foreach (Objects.IGraphicObject graphicObject in obj is Objects.GGrouping group ? group.Children : new List<Objects.IGraphicObject>())
            {
                UpdateSizeLocation(graphicObject, modWidth, modHeight);
                // Fonts are updated only after the child and all its descendants have been scaled.
                UpdateFontsSize(graphicObject);
            }
        }
    }
}
