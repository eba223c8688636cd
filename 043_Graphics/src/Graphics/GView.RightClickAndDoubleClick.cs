/*
 * Lets a right-click or double-click finish a polygon or polyline being drawn. Either gesture
 * finalizes the create tool, hooks the SizeLocation_CanChanging check onto the new object's
 * location and size, inserts it at its canvas offset, selects it and stops the automatic-resize
 * timer. When no drawing is finished, a right-click instead selects whatever lies under the mouse,
 * or clears the selection when nothing is hit. A separate helper lets running work stop when its
 * cancellation token is signalled.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using ConfigSuite.Internationalization;
using Editors;
using ConfigSuite;
using Kernel.Messages;
using Kernel.Helpers;
using Graphics.Objects;
using Kernel;
using System.Collections.Concurrent;
using System.Xml.Serialization;
using ConfigSuite.ProjectSettings;
using System.Windows.Shapes;
using Line = System.Windows.Shapes.Line;
using Graphics.Objects.Properties;
using Path = System.Windows.Shapes.Path;
using Point = System.Windows.Point;
using Size = System.Windows.Size;

namespace Graphics
{
	public partial class GView : Grid, IView, ISelectable, IDisposable, INotifyPropertyChanged
	{
		#region Private methods
		private void topCanvas_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
		{
			
			try
			{
				// The context menu is built lazily, on the first right-click that finds none.
				if (ContextMenu == null)
				{
					createContextMenu();
				}
				m_oOutsideSelectedObject = null;
				// The hit test uses the position relative to the sender, while the move start
				// point is taken relative to topCanvas.
				Point position = Mouse.GetPosition(sender as IInputElement);
				startmovepoint = Mouse.GetPosition(topCanvas);
				_lastReferencedObject = HitTest(position);

				if (m_oGOCreateTool.CurrentTool == GraphicsObjects.Polygon ||
					m_oGOCreateTool.CurrentTool == GraphicsObjects.PolyLine)
				{
					// At least two creation points are needed to finish; with only one, the click
					// falls through to ordinary hit-test selection below.
					if (m_oGOCreateTool.CreationPoints.Count > 1)
					{
						if (ribbonCleanup != null)
						{
							ribbonCleanup();
						}
						HideMarkers();
						CleanHelperOffsets();

						// A null result means no object could be built from the points, which is
						// handled by the else branch.
						AbstractGObject graphic_object = m_oGOCreateTool.Finalize(true, null);
						
						if (graphic_object != null)
						{
							FrameworkElement component = graphic_object.Component;
							// The component's Canvas Left/Top becomes the insertion offset; for
							// example, Left 40 and Top 25 give an offset of (40, 25).
							Point offset = new Point(Canvas.GetLeft(component), Canvas.GetTop(component));
							
							if (graphic_object is AbstractGObjectWithPoints)
							{
								// Edits to position and size, and to the endpoints of a GLine, are
								// routed through SizeLocation_CanChanging so they can be vetoed.
								graphic_object.Location.Top.RegisterCanChanging(SizeLocation_CanChanging);
								graphic_object.Location.Left.RegisterCanChanging(SizeLocation_CanChanging);
								graphic_object.Size.Width.RegisterCanChanging(SizeLocation_CanChanging);
								graphic_object.Size.Height.RegisterCanChanging(SizeLocation_CanChanging);
								if (graphic_object is GLine)
								{
									((GLine)graphic_object).LinePosition.LineX1.RegisterCanChanging(SizeLocation_CanChanging);
									((GLine)graphic_object).LinePosition.LineY1.RegisterCanChanging(SizeLocation_CanChanging);
									((GLine)graphic_object).LinePosition.LineX2.RegisterCanChanging(SizeLocation_CanChanging);
									((GLine)graphic_object).LinePosition.LineY2.RegisterCanChanging(SizeLocation_CanChanging);
								}
							}

							InsertObject(graphic_object, offset, false);
							SetSelectedObject(graphic_object);
						}
						else
						{
							// Calling Finalize again with false ends the creation without
							// producing an object, and a warning is logged for the document.
							m_oGOCreateTool.Finalize(false, null);
							Logger.Log(LogLevel.MessageSeverity.Warning, new MessageData(StringTable.GView_SinglePointObjectError, _document.FullNameDocument, null, _document.Path, _document.GetEditorReference()));
						}

						// Disposing the timer and clearing the flag ends automatic resizing; the
						// field is set to null so later checks see no timer.
						if (whileTimer != null)
						{
							m_bAutomaticResizing = false;
							whileTimer.Dispose();
							whileTimer = null;
						}
						UpdateComboBoxItems();
						// Marking the event handled keeps the finishing click from being treated
						// as a normal right-click further along the route.
						e.Handled = true;
						return;
					}
				}
				IGraphicObject graphicObject = GraphicObjectFromFrameworkElement(_lastReferencedObject);
				
				// When the hit lands on the view element itself, the selection is left unchanged;
				// it is cleared only when nothing was hit.
				if (graphicObject == null || graphicObject is GViewElement)
				{
					if (_lastReferencedObject == null)
					{
						SetSelectedObject(null);
						ClearSelection();
					}
				}
				else
				{
					MakeSelection(graphicObject);
				}
			}
			catch (Exception)
			{
				// Any exception ends the current selection operation instead of propagating out of
				// the handler.
				SelectControl_Finalize();
			}
		}

		/// <summary>
		/// Unlike a right-click, a double-click finishes without a minimum point count, stops the
		/// timer only on success, and runs the ribbon cleanup last.
		/// </summary>
		private void scroll_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
				
			if (m_oGOCreateTool.CurrentTool == GraphicsObjects.Polygon ||
				m_oGOCreateTool.CurrentTool == GraphicsObjects.PolyLine)
			{
				HideMarkers();
				CleanHelperOffsets();

				AbstractGObject graphic_object = m_oGOCreateTool.Finalize(true, null);

				if (graphic_object != null)
				{
					FrameworkElement component = graphic_object.Component;
					Point offset = new Point(
							Canvas.GetLeft(component),
							Canvas.GetTop(component)
					);

					if (graphic_object is AbstractGObjectWithPoints)
					{
						graphic_object.Location.Top.RegisterCanChanging(SizeLocation_CanChanging);
						graphic_object.Location.Left.RegisterCanChanging(SizeLocation_CanChanging);
						graphic_object.Size.Width.RegisterCanChanging(SizeLocation_CanChanging);
						graphic_object.Size.Height.RegisterCanChanging(SizeLocation_CanChanging);
						if (graphic_object is GLine)
						{
							((GLine)graphic_object).LinePosition.LineX1.RegisterCanChanging(SizeLocation_CanChanging);
							((GLine)graphic_object).LinePosition.LineY1.RegisterCanChanging(SizeLocation_CanChanging);
							((GLine)graphic_object).LinePosition.LineX2.RegisterCanChanging(SizeLocation_CanChanging);
							((GLine)graphic_object).LinePosition.LineY2.RegisterCanChanging(SizeLocation_CanChanging);
						}
					}

					InsertObject(graphic_object, offset, false);
					SetSelectedObject(graphic_object);
					if (whileTimer != null)
					{
						m_bAutomaticResizing = false;
						whileTimer.Dispose();
						whileTimer = null;
					}
				}
				else
				{
					m_oGOCreateTool.Finalize(false, null);
					Logger.Log(LogLevel.MessageSeverity.Warning, new MessageData(StringTable.GView_SinglePointObjectError, _document.FullNameDocument, null, _document.Path, _document.GetEditorReference()));
				}

				if (ribbonCleanup != null)
				{
					ribbonCleanup();
				}

				e.Handled = true;
				return;
			}
		}
		#endregion Private methods

		public void CheckTaskCancelled()
		{
			// ThrowIfCancellationRequested raises OperationCanceledException, so a caller can
			// abort long work at this check.
			if (token.IsCancellationRequested)
			{
				token.ThrowIfCancellationRequested();
			}
		}
	}
}
