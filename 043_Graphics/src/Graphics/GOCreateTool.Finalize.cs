/*
 * Finishes an interactive create gesture on the drawing canvas: it either throws away the preview
 * shapes the tool has drawn or turns them into a real graphics object. The first switch chooses
 * the object for the current tool kind, either a clone of `copyObj` or a fresh instance. The
 * second switch gives that object a location and a size and adds its `Component` to `m_oCanvas`.
 * Lines and poly shapes take their bounds from the drawn points. Net controls and every other kind
 * take them from the last preview element, with defaults and clamping. Copies take over the
 * source's size, location and tag expressions. Last, a non-centred rotation marker is carried
 * over, the preview elements are taken off the canvas, and the tool state shared with the rest of
 * the class is reset: `m_oGraphicsObject`, `m_oFrameworkElements` and `m_oCreationPoints`.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using ConfigSuite.Internationalization;
using Graphics.Controls;
using Graphics.Objects;
using Graphics.Objects.ChartObjects;
using Graphics.Objects.Properties;
using PositionComparers;
using WPFHelpers;
using WPFHelpers.Dialogs;

using GraphicsObjects = Graphics.GView.GraphicsObjects;

namespace Graphics
{
    public partial class GOCreateTool
    {
        #region Finalize
        /// <summary>
        /// With `bCreate` false, nothing is built and null is returned after cleanup. Otherwise the
        /// result is a new or cloned object whose component has already been added to the canvas.
        /// When `copyObj` is given, the result is its clone, placed at the last preview element's
        /// canvas position.
        /// </summary>
        public AbstractGObject Finalize(bool bCreate, AbstractGObject copyObj)
        {
            Point clickPoint;
            GraphicsObjects gObj;
            AbstractGObject go = null;
            AbstractGObjectNetControls netGo = null;
            GUserObject UserGo = null;
            GLocation loc;
            GSize size;
            double left, right, top, bottom;
            FrameworkElement lastElement;

            // Cancel path. Each preview element is removed only if it is still a canvas child, so
            // elements already taken off cause no error. The tool kind and the point and element
            // lists are reset so the next gesture starts empty.
            if (!bCreate)
            {
                foreach (FrameworkElement item in m_oFrameworkElements)
                {
                    if (this.m_oCanvas.Children.Contains(item))
                    {
                        this.m_oCanvas.Children.Remove(item);
                    }
                }

                m_oGraphicsObject = GraphicsObjects.None;
                m_oFrameworkElements.Clear();
                m_oCreationPoints.Clear();
                return null;
            }

            // These two static `DynamicCanvas` switches are set to true before any component is
            // added below, and they are set on every create path, including paths that later
            // return null.
            DynamicCanvas.CanShrink = true;
            DynamicCanvas.AdjustScroll = true;

            // LINQ `Last` throws `InvalidOperationException` on an empty sequence, so a create
            // call needs at least one preview element. The click point is that element's attached
            // `Canvas.Left` and `Canvas.Top`. WPF returns NaN for either one if it was never set.
            lastElement = m_oFrameworkElements.Last<FrameworkElement>();
            clickPoint = new Point(Canvas.GetLeft(lastElement), Canvas.GetTop(lastElement));
            // The kind is read into a local here because `m_oGraphicsObject` is reset to `None`
            // before the method returns, and both switches below need the value.
            gObj = m_oGraphicsObject;

            #region Create

            // Every case follows one pattern: `copyObj.Clone()` cast with `as` to the expected
            // type, or a new instance. If the clone is not of that type, the cast gives null and
            // `go` stays null. An unlisted kind falls to `default` and also leaves `go` null.
            switch (gObj)
            {
                case GraphicsObjects.Button:
                    #region Button
                    if (copyObj != null)
                        go = copyObj.Clone() as GButton;
                    else
                        go = new GButton();
                    break;
                #endregion
                case GraphicsObjects.TextBox:
                    #region TextBox
                    if (copyObj != null)
                        go = copyObj.Clone() as GTextBox;
                    else
                        go = new GTextBox();
                    break;
                #endregion
                case GraphicsObjects.CheckBox:
                    #region CheckBox
                    if (copyObj != null)
                        go = copyObj.Clone() as GCheckBox;
                    else
                        go = new GCheckBox();
                    break;
                #endregion
                case GraphicsObjects.ComboBox:
                    #region ComboBox
                    if (copyObj != null)
                        go = copyObj.Clone() as GComboBox;
                    else
                        go = new GComboBox();
                    break;
                #endregion
                case GraphicsObjects.Bitmap:
                    #region Bitmap
                    if (copyObj != null)
                        go = copyObj.Clone() as GBitmap;
                    else
                        go = new GBitmap();
                    break;
                #endregion
                case GraphicsObjects.MultitagViewer:
                    #region MultiTag
                    if (copyObj != null)
                        go = copyObj.Clone() as MultiTagViewer;
                    else
                        go = new MultiTagViewer();
                    break;
                #endregion
                case GraphicsObjects.MatrixGrid:
                    #region MatrixGrid
                    if (copyObj != null)
                        go = copyObj.Clone() as GMatrixGrid;
                    else
                        go = new GMatrixGrid();
                    break;
                #endregion
                case GraphicsObjects.RadioButton:
                    #region RadioButton
                    if (copyObj != null)
                        go = copyObj.Clone() as GRadioButton;
                    else
                        go = new GRadioButton();
                    break;
                #endregion
                case GraphicsObjects.Alarm:
                    #region Alarm
                    if (copyObj != null)
                        go = copyObj.Clone() as GAlarm;
                    else
                        go = new GAlarm();
                    break;
                #endregion
                case GraphicsObjects.Line:
                    #region Line
                    if (copyObj != null)
                        go = copyObj.Clone() as GLine;
                    else
                        go = new GLine();
                    break;
                #endregion
                case GraphicsObjects.Rectangle:
                    #region Rectangle
                    if (copyObj != null)
                        go = copyObj.Clone() as GRectangle;
                    else
                        go = new GRectangle();
                    break;
                #endregion
                case GraphicsObjects.Ellipse:
                    #region ellipse
                    if (copyObj != null)
                        go = copyObj.Clone() as GEllipse;
                    else
                        go = new GEllipse();
                    break;
                #endregion
                case GraphicsObjects.PolyLine:
                    #region Polyline
                    if (copyObj != null)
                        go = copyObj.Clone() as GPolyLine;
                    else
                        go = new GPolyLine();
                    break;
                #endregion
                case GraphicsObjects.Polygon:
                    #region Polygon
                    if (copyObj != null)
                        go = copyObj.Clone() as GPolygon;
                    else
                        go = new GPolygon();
                    break;
                #endregion
                case GraphicsObjects.Label:
                    #region Label
                    if (copyObj != null)
                        go = copyObj.Clone() as GLabel;
                    else
                        go = new GLabel();
                    break;
                #endregion
                case GraphicsObjects.Grouping:
                    #region Grouping
                    if (copyObj != null)
                        go = copyObj.Clone() as GGrouping;
                    else
                        go = new GGrouping();
                    break;
                #endregion
                case GraphicsObjects.NetControl:
                    #region NetControl
                    // Net controls are built into `ctrl`, and through it `netGo`, not into `go`.
                    // `go` is only set in the setup switch once sizing and adding to the canvas
                    // have succeeded.
                    GNetControl ctrl;
                    if (copyObj != null)
                        ctrl = copyObj.Clone() as GNetControl;
                    else
                        ctrl = new GNetControl(NetControl);

                    // `IsBrowseable` comes from the tool's `NetControlBrowseable` for new controls
                    // and clones alike, so a copy does not keep the source's setting.
                    ctrl.IsBrowseable = NetControlBrowseable;

                    netGo = ctrl;
                    break;
                #endregion
                case GraphicsObjects.GroupBox:
                    #region GroupBox
                    if (copyObj != null)
                        go = copyObj.Clone() as GGroupbox;
                    else
                        go = new GGroupbox();
                    break;
                #endregion
                case GraphicsObjects.Tab:
                    #region Tab
                    if (copyObj != null)
                        go = copyObj.Clone() as GTab;
                    else
                        go = new GTab();
                    break;
                #endregion
                case GraphicsObjects.Menu:
                    #region Menu
                    if (copyObj != null)
                        go = copyObj.Clone() as GMenu;
                    else
                        go = new GMenu();
                    break;
                #endregion
                case GraphicsObjects.GroupScreen:
                    #region GroupScreen
                    if (copyObj != null)
                        go = copyObj.Clone() as GGroupScreen;
                    else
                        go = new GGroupScreen();
                    break;
                #endregion
                case GraphicsObjects.Trend:
                    #region Trend
                    if (copyObj != null)
                        go = copyObj.Clone() as GTrend;
                    else
                        go = new GTrend();
                    break;
                #endregion
                case GraphicsObjects.TrendScottPlot:
                    #region TrendScottPlot
                    if (copyObj != null)
                        go = copyObj.Clone() as GTrendScottPlot;
                    else
                        go = new GTrendScottPlot();
                    break;
                #endregion
                case GraphicsObjects.BarGraph:
                    #region BarGraph
                    if (copyObj != null)
                        go = copyObj.Clone() as GBarGraph;
                    else
                        go = new GBarGraph();
                    break;
                #endregion
                case GraphicsObjects.ScatterGraph:
                    #region Scatter
                    if (copyObj != null)
                        go = copyObj.Clone() as GScatterGraph;
                    else
                        go = new GScatterGraph();
                    break;
                #endregion
                case GraphicsObjects.PieGraph:
                    #region PieGraph
                    if (copyObj != null)
                        go = copyObj.Clone() as GPieGraph;
                    else
                        go = new GPieGraph();
                    break;
                #endregion
                case GraphicsObjects.Symbol:
                    #region Symbol
                    if (copyObj != null)
                        go = copyObj.Clone() as GSymbol;
                    else
                        go = new GSymbol();
                    break;
                #endregion
                case GraphicsObjects.UserObject:
                    #region UserObject
                    if (copyObj != null)
                        UserGo = copyObj.Clone() as GUserObject;
                    else
                        UserGo = new GUserObject();

                    // The parent name is filled in only when template info exists and its name is
                    // null or empty. A cloned user object that already carries a parent name keeps
                    // it.
                    if (UserGo.TemplateParentInfo != null &&
                        string.IsNullOrEmpty(UserGo.TemplateParentInfo.ParentName))
                    {
                        UserGo.TemplateParentInfo.ParentName = UserObjectParentName;
                    }

                    go = UserGo;
                    break;
                #endregion
                case GraphicsObjects.DataGrid:
                    #region DataGrid
                    if (copyObj != null)
                        go = copyObj.Clone() as GDataGrid;
                    else
                        go = new GDataGrid();
                    break;
                #endregion
                case GraphicsObjects.Dashboard:
                    #region Dashboard
                    if (copyObj != null)
                        go = copyObj.Clone() as GDashboard;
                    else
                        go = new GDashboard();
                    break;
                #endregion
                case GraphicsObjects.Slider:
                    #region Slider
                    if (copyObj != null)
                        go = copyObj.Clone() as GSlider;
                    else
                        go = new GSlider();
                    break;
                #endregion
                case GraphicsObjects.VideoPlayer:
                    #region Video
                    if (copyObj != null)
                        go = copyObj.Clone() as GVideoPlayer;
                    else
                        go = new GVideoPlayer();
                    break;
                #endregion
                case GraphicsObjects.Browser:
                    #region Browser
                    if (copyObj != null)
                        go = copyObj.Clone() as GBrowserCtrl;
                    else
                        go = new GBrowserCtrl();
                    break;
                #endregion
                case GraphicsObjects.ListBox:
                    #region ListBox
                    if (copyObj != null)
                        go = copyObj.Clone() as GListBox;
                    else
                        go = new GListBox();
                    break;
                #endregion
                case GraphicsObjects.DateTimePicker:
                    #region DateTimePicker
                    if (copyObj != null)
                        go = copyObj.Clone() as GDateTimePicker;
                    else
                        go = new GDateTimePicker();
                    break;
                #endregion
                case GraphicsObjects.SmartMessage:
                    #region SmartMessage
                    if (copyObj != null)
                        go = copyObj.Clone() as GSmartMessage;
                    else
                        go = new GSmartMessage();
                    break;
                #endregion
                default:
                    break;
            }

            #endregion

            #region Setup

            // Second pass: placement and sizing per kind. Kinds not listed here, and any kind
            // whose `go` is null, add nothing to the canvas.
            switch (gObj)
            {
                case GraphicsObjects.NetControl:
                    #region NetControl
                    // Everything from sizing to adding the component runs inside this try. Any
                    // exception shows the localized error, clears the preview elements and tool
                    // state exactly like the cancel path, and returns null.
                    try
                    {
                        GLocation netLoc = new GLocation();
                        netLoc._Left = Math.Round(clickPoint.X);
                        netLoc._Top = Math.Round(clickPoint.Y);

                        GSize netSize = new GSize();
                        if (copyObj == null)
                        {
                            // A preview side of 5 or less counts as a plain click and becomes 100.
                            // For example, a 3×40 drag gives a 100 wide, 40 high control. A copy
                            // takes the source's size instead.
                            netSize._Height = lastElement.Height > 5 ? lastElement.Height : 100;
                            netSize._Width = lastElement.Width > 5 ? lastElement.Width : 100;
                        }
                        else
                        {
                            netSize._Height = copyObj.Size._Height;
                            netSize._Width = copyObj.Size._Width;
                        }

                        // Tag expressions hold the plain default `ToString()` of the numbers, with
                        // no fixed format, unlike the line and poly cases that use "F0".
                        netSize._HeightTag.Expression = netSize._Height.ToString();
                        netSize._WidthTag.Expression = netSize._Width.ToString();

                        netGo.Size = netSize;
                        netGo.Location = netLoc;

                        Canvas.SetLeft(netGo.Component, Math.Round(clickPoint.X));
                        Canvas.SetTop(netGo.Component, Math.Round(clickPoint.Y));

                        this.m_oCanvas.Children.Add(netGo.Component);
                        // `go` is assigned only here, after the component has been added, so a
                        // failure above never hands back a half-placed net control.
                        go = netGo;
                    }
                    catch (Exception)
                    {
                        CustomMessageBox.Show(Application.Current.MainWindow, StringTable.NetControlError);

                        foreach (FrameworkElement item in m_oFrameworkElements)
                        {
                            if (this.m_oCanvas.Children.Contains(item))
                            {
                                this.m_oCanvas.Children.Remove(item);
                            }
                        }

                        m_oGraphicsObject = GraphicsObjects.None;
                        m_oFrameworkElements.Clear();
                        m_oCreationPoints.Clear();
                        return null;
                    }
                    break;
                #endregion
                case GraphicsObjects.Line:
                    #region Line
                    // Only a newly drawn line takes its geometry from the preview `Line`. A cloned
                    // line keeps the points it was cloned with, and the optional relocation below
                    // adjusts it.
                    if (copyObj == null)
                    {
                        Line shp = (lastElement as Line);
                        PointCollection aux = new PointCollection(2);
                        aux.Add(new Point(Math.Round(shp.X1), Math.Round(shp.Y1)));
                        aux.Add(new Point(Math.Round(shp.X2), Math.Round(shp.Y2)));
                        left = 0;
                        top = 0;
                        right = 0;
                        bottom = 0;
                        // The four bounds start at 0 and are filled by `CalculateBoundingRect`
                        // from the two rounded endpoints. Location and size below come from these
                        // bounds, not from the click point.
                        CalculateBoundingRect(aux, ref left, ref top, ref right, ref bottom);

                        GLocation aLoc = new GLocation();
                        aLoc._Left = Math.Round(left);
                        aLoc._Top = Math.Round(top);

                        // "F0" writes the rounded value with no decimals, so a left of 12 gives
                        // the expression "12".
                        aLoc._LeftTag.Expression = aLoc._Left.ToString("F0");
                        aLoc._TopTag.Expression = aLoc._Top.ToString("F0");

                        GSize il = new GSize();

                        double hTmp = Math.Abs(top - bottom);
                        double wTmp = Math.Abs(left - right);

                        // A zero extent becomes 1. For a horizontal line where top equals bottom,
                        // height is |top − bottom| = 0 and is stored as 1, so the object never
                        // gets an empty size.
                        il._Height = hTmp > 0 ? hTmp : 1;
                        il._Width = wTmp > 0 ? wTmp : 1;
                        go.Size = il;
                        go.Location = aLoc;

                        il._HeightTag.Expression = il._Height.ToString("F0");
                        il._WidthTag.Expression = il._Width.ToString("F0");

                        // The stored points are the rounded endpoints in canvas coordinates, start
                        // point first and end point second.
                        GPosition pos = new GPosition();
                        pos._X = Math.Round(shp.X1);
                        pos._Y = Math.Round(shp.Y1);
                        (go as GLine).Points.Add(pos);

                        pos = new GPosition();
                        pos._X = Math.Round(shp.X2);
                        pos._Y = Math.Round(shp.Y2);
                        (go as GLine).Points.Add(pos);
                    }

                    // New and cloned lines alike are added to the canvas before any relocation.
                    this.m_oCanvas.Children.Add(go.Component);

                    // A cloned line is moved only when the gesture recorded exactly one creation
                    // point. That point, rounded, becomes the location passed to `setPoints`, and
                    // `RecalculatePoints` follows it, with the component already on the canvas.
                    if (copyObj != null && m_oCreationPoints.Count == 1)
                    {
                        GLocation lineLoc = new GLocation();
                        lineLoc._Left = Math.Round(m_oCreationPoints[0].X);
                        lineLoc._Top = Math.Round(m_oCreationPoints[0].Y);
                        (go as GLine).setPoints(lineLoc);
                        (go as GLine).RecalculatePoints();
                    }
                    break;
                #endregion
                case GraphicsObjects.PolyLine:
                case GraphicsObjects.Polygon:
                    #region Points
                    if (copyObj == null)
                    {
                        // The preview shape is either a `Polyline` or a `Polygon`. Anything else
                        // would reach the `Polygon` cast, which gives null.
                        Shape drawnShape = lastElement as Shape;
                        AbstractGObjectWithPoints pointsGo = go as AbstractGObjectWithPoints;
                        GLocation polyLoc = new GLocation();
                        PointCollection points;

                        if (drawnShape is Polyline)
                            points = (drawnShape as Polyline).Points;
                        else
                            points = (drawnShape as Polygon).Points;

                        left = 0;
                        top = 0;
                        right = 0;
                        bottom = 0;
                        // As for lines, the bounds come from `CalculateBoundingRect` over the
                        // preview points, and a zero width or height is raised to 1 below.
                        CalculateBoundingRect(points, ref left, ref top, ref right, ref bottom);

                        polyLoc._Left = Math.Round(left);
                        polyLoc._Top = Math.Round(top);

                        polyLoc._LeftTag.Expression = polyLoc._Left.ToString("F0");
                        polyLoc._TopTag.Expression = polyLoc._Top.ToString("F0");

                        GSize polySize = new GSize();

                        double hPoly = Math.Abs(top - bottom);
                        double wPoly = Math.Abs(left - right);

                        polySize._Height = hPoly > 0 ? hPoly : 1;
                        polySize._Width = wPoly > 0 ? wPoly : 1;
                        go.Size = polySize;
                        go.Location = polyLoc;

                        polySize._HeightTag.Expression = polySize._Height.ToString("F0");
                        polySize._WidthTag.Expression = polySize._Width.ToString("F0");

                        // The loop stops one short of the end, so the last entry of the preview
                        // collection is not copied. A preview with 4 points yields 3 stored
                        // positions.
                        for (int idx = 0; idx < points.Count - 1; idx++)
                        {
                            GPosition position = new GPosition();
                            position._X = Math.Round(points[idx].X);
                            position._Y = Math.Round(points[idx].Y);
                            pointsGo.Points.Add(position);
                        }

                        // A shape with one stored position, or with all positions equal under
                        // `GPositionComparer`, is rejected with null. This return comes before the
                        // cleanup at the end of the method, so the preview elements and tool state
                        // are left as they are.
                        if (pointsGo.Points.Count == 1 ||
                            pointsGo.Points.Distinct(new GPositionComparer()).Count() == 1)
                        {
                            return null;
                        }
                    }

                    // New and cloned poly shapes are added to the canvas first. A cloned one is
                    // then moved to the single creation point, the same way as a cloned line.
                    this.m_oCanvas.Children.Add(go.Component);

                    if (copyObj != null && m_oCreationPoints.Count == 1)
                    {
                        GLocation pointsLoc = new GLocation();
                        pointsLoc._Left = Math.Round(m_oCreationPoints[0].X);
                        pointsLoc._Top = Math.Round(m_oCreationPoints[0].Y);
                        (go as AbstractGObjectWithPoints).setPoints(pointsLoc);
                        (go as AbstractGObjectWithPoints).RecalculatePoints();
                    }
                    break;
                #endregion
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
                    #region Placement
                    // Every boxed kind starts from the rounded click point as its location.
                    loc = new GLocation();
                    loc._Left = Math.Round(clickPoint.X);
                    loc._Top = Math.Round(clickPoint.Y);

                    size = new GSize();
                    Size defSize = ((IGraphicObject)go).getDefaultSize();
                    Size minSize = ((IGraphicObject)go).getMinimumSize();

                    // A preview side is kept only if it is strictly larger than the object's
                    // minimum, and otherwise the default is used. With minimum height 20, default
                    // 30 and a drag of 15, the height becomes 30. A drag of 50 stays 50.
                    size._Height = lastElement.Height > minSize.Height ? lastElement.Height : defSize.Height;
                    size._Width = lastElement.Width > minSize.Width ? lastElement.Width : defSize.Width;
                    size._HeightTag.Expression = size._Height.ToString();
                    size._WidthTag.Expression = size._Width.ToString();

                    // A user object ignores the drag entirely and uses `GetSize(false)`, and the
                    // expressions are rewritten to match.
                    if (gObj == GraphicsObjects.UserObject)
                    {
                        GSize us = (go as GUserObject).GetSize(false);
                        size._Width = us._Width;
                        size._Height = us._Height;
                        size._HeightTag.Expression = size._Height.ToString();
                        size._WidthTag.Expression = size._Width.ToString();
                    }

                    // Placement is limited to a band from −ActualWidth to 2×ActualWidth. With
                    // ActualWidth 800, left 1500 and width 200, the right edge 1700 passes 1600,
                    // so the width is cut to 100. With left −700 and width 200, −900 is below
                    // −800, so left becomes −800. A left of exactly 0 takes the second test.
                    if (loc.Left.Value > 0)
                    {
                        if (loc.Left.Value + size.Width.Value > m_oCanvas.ActualWidth * 2)
                            size.Width.Value = m_oCanvas.ActualWidth * 2 - loc.Left.Value;
                    }
                    else if (loc.Left.Value - size.Width.Value < m_oCanvas.ActualWidth * -1)
                    {
                        loc.Left.Value = m_oCanvas.ActualWidth * -1;
                    }

                    // Same band rule vertically, using ActualHeight, for example a top of 1500 and
                    // height 200 on a 800 high canvas shrink the height to 100.
                    if (loc.Top.Value > 0)
                    {
                        if (loc.Top.Value + size.Height.Value > m_oCanvas.ActualHeight * 2)
                            size.Height.Value = m_oCanvas.ActualHeight * 2 - loc.Top.Value;
                    }
                    else if (loc.Top.Value - size.Height.Value < m_oCanvas.ActualHeight * -1)
                    {
                        loc.Top.Value = m_oCanvas.ActualHeight * -1;
                    }

                    // For a copy, the source's size, location and displayed tag expressions
                    // overwrite the values computed above, so the defaults and clamping have no
                    // effect on copies. `IsClonning` is raised on each tag only while these
                    // assignments run and lowered right after.
                    if (copyObj != null)
                    {
                        size._HeightTag.IsClonning = true;
                        size._WidthTag.IsClonning = true;

                        size._Height = copyObj.Size._Height;
                        size._Width = copyObj.Size._Width;

                        size._HeightTag.Expression = copyObj.Size.DisplayHeightTag.Expression;
                        size._WidthTag.Expression = copyObj.Size.DisplayWidthTag.Expression;

                        size._HeightTag.IsClonning = false;
                        size._WidthTag.IsClonning = false;

                        loc._TopTag.IsClonning = true;
                        loc._LeftTag.IsClonning = true;

                        loc._Left = copyObj.Location._Left;
                        loc._Top = copyObj.Location._Top;

                        loc._LeftTag.Expression = copyObj.Location.DisplayLeftTag.Expression;
                        loc._TopTag.Expression = copyObj.Location.DisplayTopTag.Expression;

                        loc._TopTag.IsClonning = false;
                        loc._LeftTag.IsClonning = false;
                    }

                    // The style handler is registered only while `Size`, `Location` and the canvas
                    // position are set, and it is removed again before the component joins the
                    // canvas.
                    go.RegisterGetObjectStyle(new GetObjectStyleHandler(Obj_GetObjectStyleEvent));

                    go.Size = size;
                    go.Location = loc;

                    // The component is positioned at the click point even for copies, whose `loc`
                    // holds the source's location values.
                    Canvas.SetLeft(go.Component, Math.Round(clickPoint.X));
                    Canvas.SetTop(go.Component, Math.Round(clickPoint.Y));

                    go.UnregisterGetObjectStyle(new GetObjectStyleHandler(Obj_GetObjectStyleEvent));

                    this.m_oCanvas.Children.Add(go.Component);

                    // A tab's config owner is the name of the document of the `GView` that
                    // contains this canvas. Any exception, such as no `GView` parent, is
                    // swallowed, and the owner stays unset.
                    if (gObj == GraphicsObjects.Tab)
                    {
                        try
                        {
                            string doc = WPFHelpers.WPFHelper.GetVisualParent<GView>(this.m_oCanvas).Document.Name;
                            (go as GTab).TabConfig.Owner = doc;
                        }
                        catch (Exception) { }
                    }
                    break;
                #endregion
                default:
                    break;
            }

            // The rotation centre is carried over only when both objects are rotatable and the
            // source's marker is not at the centre position. A clone of the marker is set, then
            // `UpdateObjectCenter` recalculates the centre.
            if (go is AbstractGObjectWithActionRotatable &&
                copyObj is AbstractGObjectWithActionRotatable &&
                !(copyObj as AbstractGObjectWithActionRotatable).CenterMarker.PositionCenter)
            {
                (go as AbstractGObjectWithActionRotatable).CenterMarker =
                    (copyObj as AbstractGObjectWithActionRotatable).CenterMarker.Clone() as GCenterMarker;
                (go as AbstractGObjectWithActionRotatable).UpdateObjectCenter();
            }

            #endregion

            // Normal end: the same cleanup as the cancel path. Preview shapes are removed, the
            // kind returns to `None`, and both lists are emptied.
            foreach (FrameworkElement item in m_oFrameworkElements)
            {
                if (this.m_oCanvas.Children.Contains(item))
                {
                    this.m_oCanvas.Children.Remove(item);
                }
            }

            m_oGraphicsObject = GraphicsObjects.None;
            m_oFrameworkElements.Clear();
            m_oCreationPoints.Clear();

            // This can still be null when the tool kind had no case or the clone had an unexpected
            // type, even though the preview has been cleared.
            return go;

        }
        #endregion

    }
}
