/*
 * Part of the GView control that draws a tiled dot grid behind the canvas content, remembers and
 * restores the scroll position, and reveals collapsed objects as they scroll into view. Each
 * scroll change resets a zero zoom level to 1, resizes the pan marker, recomputes the
 * fit-to-window factor, then walks the document's items and makes any collapsed object that
 * overlaps the visible area visible. Saved offsets are written when mouse capture is lost and
 * applied by UpdateScroll.
 */
using Editors;

using Graphics.Dialogs;
using Graphics.Objects;
using Graphics.Objects.Adorners;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using WPFHelpers;
using System.Windows.Shapes;
using System.Windows.Controls.Primitives;
using Graphics.Controls;

namespace Graphics
{
    /// <summary>
    /// Interaction logic for GView.xaml
    /// </summary>
    public partial class GView : Grid, IView
    {
        #region Private Methods

        private void addGrid()
        {
            // The grid element is created once and reused, so removeGrid and later calls refer to
            // the same instance.
            if (grid == null)
                grid = new Grid();

            int GridSize = 10;
            if (Document != null)
                GridSize = Document.GridSize;

            // A negative GridSize means no grid is added; a size of 1 is raised to 2.
            if (GridSize < 0)
                return;
            else if (GridSize == 1)
                GridSize = 2;

            VisualBrush brush = new();

            Rectangle r = new();
            r.Width = 4;
            r.Height = 4;
            r.Stroke = Brushes.Black;
            r.Fill = Brushes.Black;
            r.StrokeThickness = 2;

            // The 4x4 square sits in a viewbox five grid steps wide, which is squeezed into a tile
            // one step wide, so the square shrinks to about a fifth of its size. With GridSize 10,
            // each 10x10 tile shows one small dot at its top-left corner.
            brush.Visual = r;
            brush.ViewboxUnits = BrushMappingMode.Absolute;
            brush.ViewportUnits = BrushMappingMode.Absolute;
            brush.TileMode = TileMode.Tile;
            brush.Viewport = new Rect(0, 0, GridSize, GridSize);
            brush.Viewbox = new Rect(0, 0, 5 * GridSize, 5 * GridSize);

            grid.Background = brush;
            grid.Height = topCanvas.Height;
            grid.Width = topCanvas.Width;

            // Inserting at index 0 places the grid first among the canvas children, so it renders
            // behind them.
            topCanvas.Children.Insert(0, grid);
        }
        private void removeGrid()
        {
            // Does nothing when the grid is not currently on the canvas.
            if (topCanvas.Children.Contains(grid))
                topCanvas.Children.Remove(grid);
        }

        #endregion

        public double VOffset { 
            get => vOffset; 
            set => vOffset = value; }
        public double HOffset { 
            get => hOffset; 
            set => hOffset = value; }

        #region Event Handlers

        /// <summary>
        /// Records where the scroll viewer stands when capture ends so UpdateScroll can return to
        /// it later.
        /// </summary>
        private void LostMouseCapture(object sender, MouseEventArgs e)
        {
            HOffset = scroll.HorizontalOffset;
            VOffset = scroll.VerticalOffset;
        }
        public void UpdateScroll()
        {
            scroll.ScrollToVerticalOffset(VOffset);
            scroll.ScrollToHorizontalOffset(HOffset);
        }

        private void scroll_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            try
            {
                if(ZoomControler != null)
                {
                    // A zero zoom level is replaced by 1 before anything divides by it here or in
                    // the per-object visibility test.
                    if (ZoomControler.ZoomLevel == 0) {
                        ZoomControler.ZoomLevel = 1;
                    }

                    if (panMarker != null)
                    {
                        // Dividing by the zoom keeps the marker about 16 pixels on screen; at zoom
                        // 2 it is 8 canvas units wide.
                        panMarker.Width = 16/ZoomControler.ZoomLevel;
                        panMarker.Height = 16/ZoomControler.ZoomLevel;
                    }

                    if (scroll != null)
                    {	
						double widthFit = scroll.ViewportWidth / topCanvas.Width;
						double heightFit = scroll.ViewportHeight / topCanvas.Height;
                        // Takes the smaller of the two ratios so the whole canvas fits. A viewport
                        // of 800x600 over a 1600x900 canvas gives 0.5 and about 0.67, so 0.5 is
                        // used.
                        ZoomControler.FitToWindow = heightFit < widthFit ? heightFit : widthFit;
                    }
                }

                UpdateObjectVisibility(true);
            }
            catch { }
        }

        private void UpdateObjectVisibility(bool showAdorner)
        {
            if (_document == null || _document.Items == null)
                return;

            using (IEnumerator<IGraphicObject> objects = _document.Items.GetEnumerator())
                while (objects.MoveNext())
                {
                    IGraphicObject obj = objects.Current;

                    // While the script button is selected, each net control shows its image,
                    // border and text in place of the hosted control.
                    if (obj is GNetControl)
                    {
                        if (m_SelectedButton == scriptButton)
                        {
                            NetControlWrapper w = obj.ContentControlComponent as NetControlWrapper;
                            if (w != null)
                            {
                                w.Image.Visibility = Visibility.Visible;
                                w.wfHost.Visibility = Visibility.Collapsed;
                                w.oBorder.BorderThickness = new Thickness(2);
                                w.oTextBlock.Visibility = Visibility.Visible;
                            }
                        }
                        else
                        {
                            NetControlWrapperHelper(obj as GNetControl);

                            UpdateObjectVisibility(obj, showAdorner);
                        }
                    }
                    else
                        UpdateObjectVisibility(obj, showAdorner);

                }

        }
        private void UpdateObjectVisibility(IGraphicObject obj, bool showAdorner)
        {
            double topBoundary, rightBoundary, bottomBoundary, leftBoundary, testVal, testValRight;

            // Only collapsed objects are examined; this pass reveals objects and never hides them.
            if (obj.Component.Visibility != Visibility.Collapsed)
                return;

            topBoundary = scroll.ContentVerticalOffset;
            // The viewport offsets are scaled back into canvas units; at zoom 0.5 an
            // offset of 100 becomes 200. At zoom 1 no scaling is applied.
            if (ZoomControler.ZoomLevel != 1)
                topBoundary *= 1 / ZoomControler.ZoomLevel;

            rightBoundary = scroll.ContentHorizontalOffset + scroll.ViewportWidth;
            if (ZoomControler.ZoomLevel != 1)
                rightBoundary *= 1 / ZoomControler.ZoomLevel;

            bottomBoundary = scroll.ContentVerticalOffset + scroll.ViewportHeight;
            if (ZoomControler.ZoomLevel != 1)
                bottomBoundary *= 1 / ZoomControler.ZoomLevel;

            leftBoundary = scroll.ContentHorizontalOffset;
            if (ZoomControler.ZoomLevel != 1)
                leftBoundary *= 1 / ZoomControler.ZoomLevel;

            // Missing location or size values count as 0, so such an object is tested as a point
            // at the origin.
            testVal = obj.Location.Top.Value ?? 0;
            testValRight = obj.Location.Left.Value ?? 0;

            double containerHeight = testVal + (obj.Size.Height.Value ?? 0);
            double containerWidth = testValRight + (obj.Size.Width.Value ?? 0);

            // The object is skipped unless its box overlaps the visible area. With top 50 and
            // bottom 200, an object at top 180 with height 40 overlaps and is shown.
            if (containerHeight < topBoundary || testVal > bottomBoundary || containerWidth < leftBoundary || testValRight > rightBoundary)
                return;

            obj.Component.Visibility = Visibility.Visible;

            if (showAdorner)
            {
                // A selected object revealed here also has its decorator's adorner shown again.
                if (System.Windows.Controls.Primitives.Selector.GetIsSelected(obj.Component))
                {
                    DesignerItemDecorator d = obj.GetDecorator();
                    if (d != null)
                        d.ShowAdorner();
                }
            }
        }

        #endregion


        public void AdjustPanel()
        {
            // Forces the scroll viewer and offset panel to recompute scroll extents and layout on
            // the next pass.
            scroll.InvalidateScrollInfo();
            offsetPanel.InvalidateMeasure();

        }
    }
}
