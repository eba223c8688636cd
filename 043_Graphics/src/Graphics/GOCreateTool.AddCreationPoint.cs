/*
 * Handles one click while a graphics object is being drawn. The click position is rounded and
 * stored in m_oCreationPoints, and the creation kind held in m_oGraphicsObject picks a branch.
 * Most kinds build a fresh object, clone its preview element with CloneObject, and pass the clone
 * with the point to SetDefaults. Line, PolyLine and Polygon call this once per click: the first
 * click creates the element, and each later click grows element 0 of m_oFrameworkElements.
 * Grouping instead builds its selection rectangle here, and NetControl ends the creation and shows
 * a notice if building the control throws.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

using Graphics.Objects;
using Graphics.Objects.ChartObjects;
using System.Windows.Controls.DataVisualization.Charting;
using Graphics.Objects.Trend;
using WPFHelpers.Dialogs;
using ConfigSuite.Internationalization;
using ConfigSuite.Security;
using System.Windows.Forms;


namespace Graphics
{
	public partial class GOCreateTool
	{
		public void AddCreationPoint(Point pt)
		{
			// This is set on every call before the switch, so it also happens for kinds that fall
			// to the default branch and create nothing.
			Controls.DynamicCanvas.CanShrink = false;
			// Math.Round defaults to banker's rounding, so a click at (10.5, 3.49) is stored as
			// (10, 3) and one at (11.5, 7.5) as (12, 8).
			pt.X = Math.Round(pt.X);
			pt.Y = Math.Round(pt.Y);
			// The point is recorded for every kind, including unknown kinds that return from the
			// default branch without creating anything.
			m_oCreationPoints.Add(pt);

			// The switch reads a local copy of the current creation kind, and every branch ends
			// the method with return or break.
			GView.GraphicsObjects goGraphicObject = m_oGraphicsObject;
			switch(goGraphicObject)
			{

				case GView.GraphicsObjects.Button:
				{
					//create button!
					GButton oButtonObject = new GButton();
					// The style handler is attached around GetPreviewObject and CloneObject, so
					// style requests made while the preview is built and copied reach
					// Obj_GetObjectStyleEvent.
					oButtonObject.RegisterGetObjectStyle(Obj_GetObjectStyleEvent);
					// The as cast yields null rather than throwing if the clone is not a
					// FrameworkElement, and that null is then passed on to SetDefaults.
					FrameworkElement oButtonCreationObject = CloneObject(oButtonObject.GetPreviewObject()) as FrameworkElement ;
					// Detaching here ties the handler only to the preview that was just built, not
					// to the button object afterwards.
					oButtonObject.UnregisterGetObjectStyle(Obj_GetObjectStyleEvent);

					// The button object itself is dropped once the call returns, and only its
					// cloned preview is passed on with the rounded point.
					SetDefaults(oButtonCreationObject, pt);
						return;
				}

				case GView.GraphicsObjects.Rectangle:
				{
					//create rectangle!
					GRectangle oRectObject = new GRectangle();
					// Kinds without a style hook, such as this rectangle, go straight from a fresh
					// object's preview to CloneObject.
					FrameworkElement oRectangleClone = CloneObject(oRectObject.GetPreviewObject()) as FrameworkElement;
					SetDefaults(oRectangleClone, pt);
					return;
				}

				case GView.GraphicsObjects.PieGraph:
				{
					//create piegraph!
					GPieGraph oPieGraph = new GPieGraph();
					FrameworkElement oPieGraphClone = CloneObject(oPieGraph.GetPreviewObject()) as FrameworkElement;
					SetDefaults(oPieGraphClone, pt);
					return;
				}

				case GView.GraphicsObjects.TextBox:
				{
					//create textbox!
					GTextBox oTextboxObject = new GTextBox();
					oTextboxObject.RegisterGetObjectStyle(Obj_GetObjectStyleEvent);
					FrameworkElement oTextboxClone = CloneObject(oTextboxObject.GetPreviewObject()) as FrameworkElement;
					oTextboxObject.UnregisterGetObjectStyle(Obj_GetObjectStyleEvent);

					SetDefaults(oTextboxClone, pt);
					return;
				}

				case GView.GraphicsObjects.Label:
				{
					//create Label!
					GLabel oLabelObject = new GLabel();
					oLabelObject.RegisterGetObjectStyle(Obj_GetObjectStyleEvent);
					FrameworkElement oLableClone = CloneObject(oLabelObject.GetPreviewObject()) as FrameworkElement;
					oLabelObject.RegisterGetObjectStyle(Obj_GetObjectStyleEvent);
					SetDefaults(oLableClone, pt);
					return;
				}

				case GView.GraphicsObjects.ComboBox:
				{
					//create ComboBox!
					GComboBox oGComboBoxObject = new GComboBox();
					oGComboBoxObject.RegisterGetObjectStyle(Obj_GetObjectStyleEvent);
					FrameworkElement ogComboBoxClone = CloneObject(oGComboBoxObject.GetPreviewObject()) as FrameworkElement;
					oGComboBoxObject.RegisterGetObjectStyle(Obj_GetObjectStyleEvent);

					SetDefaults(ogComboBoxClone, pt);
					return;
				}
				
				case GView.GraphicsObjects.Bitmap:
				{
					//create Bitmap!
					GBitmap oBitmapObject = new GBitmap();
					FrameworkElement oBitmapClone = CloneObject(oBitmapObject.GetPreviewObject()) as FrameworkElement;
					SetDefaults(oBitmapClone, pt);
					return;
				}

				case GView.GraphicsObjects.MultitagViewer:
				{
					//create MultitagViewer!
					MultiTagViewer oMultiTagViewer = new MultiTagViewer();
					FrameworkElement oclonMulti = CloneObject(oMultiTagViewer.GetPreviewObject()) as FrameworkElement;
					SetDefaults(oclonMulti, pt);
					return;
				}

				case GView.GraphicsObjects.RadioButton:
				{
					//create RadioButton!
					GRadioButton oGrado = new GRadioButton();
					FrameworkElement oGradioClone = CloneObject(oGrado.GetPreviewObject()) as FrameworkElement;
					SetDefaults(oGradioClone, pt);
					return;
				}

				case GView.GraphicsObjects.CheckBox:
				{
					//create CheckBox!
					GCheckBox oGCheckObject = new GCheckBox();
					FrameworkElement oGCheckBoxClone = CloneObject(oGCheckObject.GetPreviewObject()) as FrameworkElement;

					SetDefaults(oGCheckBoxClone, pt);
					return;
				}

				case GView.GraphicsObjects.VideoPlayer:
				{
					//create GVideoPlayer!
					GVideoPlayer gcGVideoObj = new GVideoPlayer();
					FrameworkElement oVideoClone = CloneObject(gcGVideoObj.GetPreviewObject()) as FrameworkElement;
					SetDefaults(oVideoClone, pt);
					return;
				}

				case GView.GraphicsObjects.Polygon:
				{
					//create Polygon!
					// if nothing here create it!
					if (m_oFrameworkElements.Count == 0)
					{
						GPolygon objPolyline = new GPolygon();
						FrameworkElement oPolygonClone = CloneObject(objPolyline.GetPreviewObject()) as FrameworkElement;
						SetDefaults(oPolygonClone, pt);
					}
					else //other wise grow the element
					{
						((Polygon)m_oFrameworkElements[0]).Points.Add(pt);
					}
					return;
				}

				case GView.GraphicsObjects.PolyLine:
				{
					//create PolyLine!
					// if nothing here create it!
					if (m_oFrameworkElements.Count == 0)
					{
						GPolyLine objPolyline = new GPolyLine();
						FrameworkElement oPolyLineClone = CloneObject(objPolyline.GetPreviewObject()) as FrameworkElement;
						SetDefaults(oPolyLineClone, pt);
					}
					else //other wise grow the element
					{
						((Polyline)m_oFrameworkElements[0]).Points.Add(pt);
					}
					return;
				}

				case GView.GraphicsObjects.Tab:
				{
					//create tab
					GTab objTab = new GTab();
					objTab.RegisterGetObjectStyle(Obj_GetObjectStyleEvent);
					FrameworkElement oTabClone = CloneObject(objTab.GetPreviewObject()) as FrameworkElement;
					objTab.UnregisterGetObjectStyle(Obj_GetObjectStyleEvent);

					SetDefaults(oTabClone, pt);

					return;
				}

				case GView.GraphicsObjects.BarGraph:
				{
					//create bargraph
					GBarGraph objBarGraph = new GBarGraph();
					FrameworkElement oBarGraphClone = CloneObject(objBarGraph.GetPreviewObject()) as FrameworkElement;
					SetDefaults(oBarGraphClone, pt);
					return;
				}

				case GView.GraphicsObjects.GroupBox:
				{
					//create groupbox
					GGroupbox objGroupBox = new GGroupbox();
					FrameworkElement oGroupBoxClone = CloneObject(objGroupBox.GetPreviewObject()) as FrameworkElement;
					SetDefaults(oGroupBoxClone, pt);

					return;
				}

				case GView.GraphicsObjects.Line:
				{
					//create line
					// if nothing here create it!
					if (m_oFrameworkElements.Count == 0)
					{
						GLine objLine = new GLine();
						FrameworkElement oLineClone = CloneObject(objLine.GetPreviewObject()) as FrameworkElement;
						SetDefaults(oLineClone, pt);
					}
					else //other wise grow the element
					{
						// Later clicks do not add vertices. They only move the end point, so after
						// clicks at (5,5) and then (9,2), X2 and Y2 are 9 and 2.
						Line oPoly = (Line)m_oFrameworkElements[0];
						oPoly.X2 = pt.X;
						oPoly.Y2 = pt.Y;
					}

					return;
				}

				case GView.GraphicsObjects.ScatterGraph:
				{
					//create ScatterGraph
					GScatterGraph objScatterGraph = new GScatterGraph();
					FrameworkElement oScatterGraphClone = CloneObject(objScatterGraph.GetPreviewObject()) as FrameworkElement;
					SetDefaults(oScatterGraphClone, pt);
					return;
				}


				case GView.GraphicsObjects.Grouping:
				{
					//create grouping selection rectangle
					Rectangle oGroupingRect = new Rectangle();
					oGroupingRect.Name = "CreationObject";
					// The fill uses a radial gradient from Transparent to Transparent, so the
					// interior stays see-through while the stroke still shows.
					Brush oGroupingBrush = new RadialGradientBrush(Colors.Transparent, Colors.Transparent);
					oGroupingRect.Fill = oGroupingBrush;
					oGroupingBrush = new RadialGradientBrush(Colors.White, Colors.DarkGray);
					oGroupingRect.Stroke = oGroupingBrush;
					oGroupingRect.RadiusX = 1;
					oGroupingRect.RadiusY = 1;
					// The top-left corner goes at the click point, and the rectangle is added to
					// m_oFrameworkElements by hand.
					Canvas.SetLeft(oGroupingRect, pt.X);
					Canvas.SetTop(oGroupingRect, pt.Y);
					m_oFrameworkElements.Add(oGroupingRect);
					// The start corner is kept in originalTop and originalLeft so later drag
					// handling can measure from it.
					originalTop = pt.Y;
					originalLeft = pt.X;
					return;
				}

				case GView.GraphicsObjects.GroupScreen:
				{
					//create group screen
					GGroupScreen objGroupingScreen = new GGroupScreen();
					FrameworkElement oGroupingClone = CloneObject(objGroupingScreen.GetPreviewObject()) as FrameworkElement;
					SetDefaults(oGroupingClone, pt);
					return;
				}

				case GView.GraphicsObjects.DataGrid:
				{
					//create datagrid
					GDataGrid objDataGrid = new GDataGrid();
					FrameworkElement oobjDataGridClone = CloneObject(objDataGrid.GetPreviewObject()) as FrameworkElement;
					SetDefaults(oobjDataGridClone, pt);
					return;
				}


				case GView.GraphicsObjects.ListBox:
				{
					//create ListBox
					GListBox objListBox = new GListBox();
					objListBox.RegisterGetObjectStyle(Obj_GetObjectStyleEvent);
					FrameworkElement oListBoxClone = CloneObject(objListBox.GetPreviewObject()) as FrameworkElement;
					objListBox.RegisterGetObjectStyle(Obj_GetObjectStyleEvent);

					SetDefaults(oListBoxClone, pt);
					return;
				}

				case GView.GraphicsObjects.DateTimePicker:
				{
					//create datetimePicker
					GDateTimePicker objDateTimePicker = new GDateTimePicker();
					objDateTimePicker.RegisterGetObjectStyle(Obj_GetObjectStyleEvent);
					FrameworkElement oDateTimePickerClone = CloneObject(objDateTimePicker.GetPreviewObject()) as FrameworkElement;
					objDateTimePicker.RegisterGetObjectStyle(Obj_GetObjectStyleEvent);
					SetDefaults(oDateTimePickerClone, pt);
					return;
				}

				case GView.GraphicsObjects.Menu:
				{
					//create Menu
					GMenu objMenu = new GMenu();
					objMenu.RegisterGetObjectStyle(Obj_GetObjectStyleEvent);
					FrameworkElement oMenuClone = CloneObject(objMenu.GetPreviewObject()) as FrameworkElement;
					objMenu.UnregisterGetObjectStyle(Obj_GetObjectStyleEvent);

					SetDefaults(oMenuClone, pt);
					return;
				}

				case GView.GraphicsObjects.Ellipse:
				{
					//create ellipse
					GEllipse objEllipse = new GEllipse();
					FrameworkElement oEllipseClone = CloneObject(objEllipse.GetPreviewObject()) as FrameworkElement;
					SetDefaults(oEllipseClone, pt);

					return;
				}
				
				case GView.GraphicsObjects.Browser:
				{
					//create browser
					GBrowserCtrl objBrowserCtrl = new GBrowserCtrl();
					FrameworkElement oBrowserClone = CloneObject(objBrowserCtrl.GetPreviewObject()) as FrameworkElement;
					SetDefaults(oBrowserClone, pt);
					return;
				}

			    case GView.GraphicsObjects.Dashboard:
				{
					//create Dashboard
					GDashboard objDashboard = new GDashboard();
					FrameworkElement oDashboardClone = CloneObject(objDashboard.GetPreviewObject()) as FrameworkElement;
					SetDefaults(oDashboardClone, pt);
					return;
				}

				case GView.GraphicsObjects.Symbol:
				{
					//create symbol
					GSymbol objSymbol = new GSymbol();
					FrameworkElement oSymbolClone = CloneObject(objSymbol.GetPreviewObject()) as FrameworkElement;
					SetDefaults(oSymbolClone, pt);
					// Break leaves the switch and reaches the end of the method, so it has the
					// same effect as the return used in other branches.
					break;
				}

				case GView.GraphicsObjects.TrendScottPlot:
				{
					//create trend
					SetDefaults(new TrendScottPlotObject(), pt);
					break;
				}

				case GView.GraphicsObjects.Trend:
				{
					//create trend
					SetDefaults(new SuiteTrendObject(), pt);
					break;
				}

				case GView.GraphicsObjects.Alarm:
				{
					//create alarm
					GAlarm objAlarm = new GAlarm();
					FrameworkElement oAlarmClone = CloneObject(objAlarm.GetPreviewObject()) as FrameworkElement;
					SetDefaults(oAlarmClone, pt);
					break;
				}

				case GView.GraphicsObjects.MatrixGrid:
				{
					//create MatrixGrid
					GMatrixGrid objMatrixGrid = new GMatrixGrid();
					FrameworkElement oMatrixGridClone = CloneObject(objMatrixGrid.GetPreviewObject()) as FrameworkElement;
					SetDefaults(oMatrixGridClone, pt);
					break;
				}

				case GView.GraphicsObjects.Slider:
				{
					//create slider
					GSlider objSlider = new GSlider();
					FrameworkElement oSliderClone = CloneObject(objSlider.GetPreviewObject()) as FrameworkElement;
					SetDefaults(oSliderClone, pt);
					return;
				}

				case GView.GraphicsObjects.NetControl:
				{
					try
					{
						// The control is built from the NetControl and NetControlBrowseable
						// properties, and any exception in building, cloning or applying defaults
						// lands in the catch below.
						GNetControl objNetViewer = new GNetControl(NetControl);
						objNetViewer.IsBrowseable = NetControlBrowseable;
						FrameworkElement oNetViewerClone = CloneObject(objNetViewer.GetPreviewObject()) as FrameworkElement;
						SetDefaults(oNetViewerClone, pt);
					}
					catch (Exception)
					{
						// On failure the creation is closed with Finalize(false, null) and the
						// view's selection is ended before the notice is shown.
						Finalize(false, null);
						currentView.SelectControl_Finalize();

						// The message box title is the localized notification string wrapped in
						// "::" on both sides.
						CustomMessageBox.Show(StringTable.Notification_Constrols, "::" + StringTable.Notification + "::");
					}
					break;
				}

				case GView.GraphicsObjects.SmartMessage:
				{
						//create smart message
						GSmartMessage objSmartMessage = new GSmartMessage();
						objSmartMessage.RegisterGetObjectStyle(Obj_GetObjectStyleEvent);
						FrameworkElement oSmartMessageClone = CloneObject(objSmartMessage.GetPreviewObject()) as FrameworkElement;
						objSmartMessage.RegisterGetObjectStyle(Obj_GetObjectStyleEvent);

						SetDefaults(oSmartMessageClone, pt);
						return;
					}



				case GView.GraphicsObjects.UserObject:
				{
					// The object initializer sets TemplateParentInfo.ParentName and ParentSecurity
					// before the preview is requested. The cast of currentView.Document to
					// IGraphicSecurity throws InvalidCastException if the document does not
					// implement that interface.
					GUserObject objElem = new GUserObject(){
						TemplateParentInfo = { ParentName = UserObjectParentName },
						ParentSecurity = (IGraphicSecurity)currentView.Document};
					// Unlike the other branches, this makes a new default instance of the
					// preview's runtime type instead of copying it. The type needs a public
					// parameterless constructor, or Activator.CreateInstance throws.
					FrameworkElement oUserObjectClone = Activator.CreateInstance(objElem.GetPreviewObject().GetType()) as FrameworkElement;
					SetDefaults(oUserObjectClone, pt);
					return;
				}

				default:
				{
					// Kinds with no case create nothing, but the rounded point has already been
					// added to m_oCreationPoints.
					return;
				}
			}		
		}
	}
}
