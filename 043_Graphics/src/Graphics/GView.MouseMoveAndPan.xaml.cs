/*
 * Handles pointer movement over the drawing canvas of the GView grid. Shared mode flags decide
 * what each move does: pan the view, update the cursor from a hit test, drag the selection in
 * grid-snapped steps, extend a selection, or feed the point to the object-creation tool.
 * PanInitialSettings starts a pan by capturing the mouse and adding the pan marker, and EndPan
 * releases both. Both store the scroll offsets in VOffset and HOffset. UpdatePanMarkerPosition
 * turns the scroll-space start point into canvas coordinates so the marker is centred on it.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

using Graphics.Objects;
using Graphics.Controls;
using System.Windows.Shapes;
using Microsoft.Research.DynamicDataDisplay;
using Editors;

namespace Graphics
{
	/// <summary>
	/// Interaktionslogik für GView.xaml
	/// </summary>
	public partial class GView : Grid, IView, ISelectable
	{
		#region Methods

		private void topCanvas_MouseMove(
			object sender,
			MouseEventArgs e)
		{
			try
			{
				// PanInitialSettings sets this flag only while calling CaptureMouse, so a move
				// raised while capture is being taken is ignored here.
				if (m_bMouseCapturing == true)
				{
					return;
				}

				Point canvasPosition = Mouse.GetPosition(sender as IInputElement);
				// Panning works in viewport (scroll) coordinates rather than canvas coordinates,
				// because the canvas shifts under the pointer as it scrolls.
				Point mousePosition = Mouse.GetPosition(scroll);

				if (m_bPanning == true)
				{
					endmovepoint = mousePosition;
					Pan();
					return;
				}

				if (prePanPending == true)
				{
					return;
				}

				// The hover cursor is only updated when no sizing, creating or rotating is under
				// way, so those operations keep their own cursor.
				if (m_bSizing == false &&
					m_oGOCreateTool.IsCreatingAnObject() == false &&
					m_bRotating == false)
				{
					FrameworkElement element = HitTest(canvasPosition);

					if (element != null)
					{
						IGraphicObject graphicObject = GraphicObjectFromFrameworkElement(element);

						if (graphicObject is GPolygon ||
							graphicObject is GPolyLine ||
							graphicObject is GLine)
						{
							// Line-like objects show the cross cursor only when exactly one object
							// is selected; otherwise the cursor is left as it was.
							if (SelectedObjects.Count == 1)
							{
								topCanvas.Cursor = Cursors.Cross;
							}
						}
						else if (graphicObject is GNetControl)
						{
							topCanvas.Cursor = Cursors.Hand;
						}
						else if (graphicObject != null)
						{
							topCanvas.Cursor = Cursors.Arrow;
							offsetPanel.Cursor = Cursors.Arrow;
							scroll.Cursor = Cursors.Arrow;
						}
					}
					else
					{
						topCanvas.Cursor = Cursors.Arrow;
						offsetPanel.Cursor = Cursors.Arrow;
						scroll.Cursor = Cursors.Arrow;
					}
				}

				if (e.LeftButton == MouseButtonState.Pressed)
				{
					if (m_bMoving == true)
					{
						if (Keyboard.Modifiers == ModifierKeys.Control)
						{
							DuplicateObjects();
						}

						Point panelPosition = Mouse.GetPosition(offsetPanel);
						// The raw step is the pointer's panel position minus mouseOffset, snapped
						// to the grid; for example, an offset of (100,100) with the pointer at
						// (107,100) gives a raw step of (7,0) before snapping.
						Point move = SnapPointToGrid(MathHelper.ToPoint(Point.Subtract(panelPosition, mouseOffset)));

						if (move.X != 0.0 || move.Y != 0.0)
						{
							if (move.X != 0.0)
							{
								m_dLastOffsetX = move.X;
							}

							if (move.Y != 0.0)
							{
								m_dLastOffsetY = move.Y;
							}

							// Only the snapped step is added to mouseOffset, so a step that snaps
							// to zero leaves the offset unchanged and the raw distance keeps
							// growing until it reaches a grid step.
							mouseOffset.X += move.X;
							mouseOffset.Y += move.Y;

							MovingObjects(move.X, move.Y);
						}

						AdjustPanel();

						e.Handled = true;
					}
					else if (m_bSelecting == true)
					{
						SelectingObjects(canvasPosition);
					}
					else if (m_bRotating == true)
					{
						endmovepoint = canvasPosition;
					}

					// Resetting startmovepoint on every move makes it the previous pointer
					// position for the next event.
					if (m_bDuplicating == true ||
						m_bSizing == true ||
						m_bMoving == true ||
						m_bRotating == true)
					{
						startmovepoint = canvasPosition;
					}

					// Single-drag tools update the preview while the left button is held; the
					// multi-point tools are handled below.
					if (m_oGOCreateTool.CurrentTool != GView.GraphicsObjects.PolyLine &&
						m_oGOCreateTool.CurrentTool != GView.GraphicsObjects.Polygon &&
						m_oGOCreateTool.CurrentTool != GView.GraphicsObjects.Line)
					{
						if (m_oGOCreateTool.IsCreatingAnObject() == true &&
							m_bAutomaticResizing == false)
						{
							canvasPosition = SnapPointToGrid(canvasPosition);
							m_oGOCreateTool.UpdateCanvas(canvasPosition, Keyboard.Modifiers == ModifierKeys.Shift);
							AdjustPanel();
						}
					}
				}

				if (m_oGOCreateTool.CurrentTool == GView.GraphicsObjects.PolyLine ||
					m_oGOCreateTool.CurrentTool == GView.GraphicsObjects.Polygon ||
					m_oGOCreateTool.CurrentTool == GView.GraphicsObjects.Line)
				{
					// Polyline, polygon and line previews follow the pointer even without a
					// pressed button, but only after the first point is placed; Shift is passed as
					// the constraint flag.
					if (m_oGOCreateTool.IsCreatingAnObject() == true &&
						m_oGOCreateTool.CreationPoints.Count > 0 &&
						m_bAutomaticResizing == false)
					{
						canvasPosition = SnapPointToGrid(canvasPosition);
						m_oGOCreateTool.UpdateCanvas(canvasPosition, Keyboard.Modifiers == ModifierKeys.Shift);
						AdjustPanel();
					}
				}

				if (changeViewHandler != null)
				{
					changeViewHandler(this, null);
				}
			}
			catch (System.Exception)
			{
				// Any failure during a move ends the current selection interaction through
				// SelectControl_Finalize.
				SelectControl_Finalize();
			}
		}

		private void PanInitialSettings(Point canvasPosition, Point scrollPosition)
		{
			// Iniate Panning
			m_bPanning = true;
			m_bMouseCapturing = true;
			topCanvas.CaptureMouse();
			m_bMouseCapturing = false;

			// The start point is kept in scroll coordinates and the end point in canvas
			// coordinates; UpdatePanMarkerPosition converts the start point back.
			startmovepoint = scrollPosition;
			endmovepoint = canvasPosition;
			panMarkerPosition = endmovepoint;

			topCanvas.Children.Add(panMarker);

			// Updates the pan marker position
			UpdatePanMarkerPosition();
			topCanvas.Cursor = Cursors.ScrollAll;
		}

		/// <summary>
		/// Ends panning.
		/// </summary>
		private void EndPan()
		{
			// Both branches release the capture and the marker; only a mouse-initiated pan also
			// clears panModeMouse.
			if (panModeMouse == true)
			{
				topCanvas.ReleaseMouseCapture();
				topCanvas.Children.Remove(panMarker);

				m_bPanning = false;

				panModeMouse = false;
			}
			else
			{
				topCanvas.ReleaseMouseCapture();
				topCanvas.Children.Remove(panMarker);

				m_bPanning = false;
			}
			VOffset = scroll.VerticalOffset;
			HOffset = scroll.HorizontalOffset;

			topCanvas.Cursor = null;
		}

		private void UpdatePanMarkerPosition()
		{
			double xvar = 0.0;
			double yvar = 0.0;

			if (scroll.ComputedHorizontalScrollBarVisibility == Visibility.Collapsed)
			{
				// When the canvas is narrower than the viewport it is centred, and xvar is that
				// margin in unzoomed units; for example, a viewport of 1000, width 400 and zoom 2
				// give (1000-800)/4 = 50.
				xvar = (scroll.ViewportWidth - topCanvas.Width * ZoomControler.ZoomLevel) / (2.0 * ZoomControler.ZoomLevel);
			}

			if (scroll.ComputedVerticalScrollBarVisibility == Visibility.Collapsed)
			{
				yvar = (scroll.ViewportHeight - topCanvas.Height * ZoomControler.ZoomLevel) / (2.0 * ZoomControler.ZoomLevel);
			}

			// The scroll offset plus the start point, divided by zoom, gives the canvas position;
			// subtracting half the marker width centres the marker on it.
			panMarkerPosition.X = ((scroll.HorizontalOffset + startmovepoint.X) / ZoomControler.ZoomLevel
				- panMarker.Width / 2.0) - xvar;

			panMarkerPosition.Y = ((scroll.VerticalOffset + startmovepoint.Y) / ZoomControler.ZoomLevel
				- panMarker.Height / 2.0) - yvar;

			// Updates the pan marker's horizontal position
			Canvas.SetLeft(panMarker, panMarkerPosition.X);

			// Updates the pan marker's vertical position
			Canvas.SetTop(panMarker, panMarkerPosition.Y);

			VOffset = scroll.VerticalOffset;
			HOffset = scroll.HorizontalOffset;
		}

		#endregion Methods
	}
}
