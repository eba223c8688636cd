/*
 * Handles mouse presses and moves over the scroll viewer and the offset panel around the drawing
 * canvas, deciding whether a press starts a selection rectangle, creates an object, or neither.
 * Each press records startmovepoint in topCanvas coordinates. During a move, the pointer is
 * snapped to the document grid, passed to m_oGOCreateTool.UpdateCanvas, and followed by
 * AdjustPanel. Any exception inside a handler falls through to SelectControl_Finalize. The grid
 * snapping helpers are public so other code can apply the same rounding.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Editors;
using ConfigSuite.ProjectSettings;
using Graphics.Helpers;
using static WPFHelpers.WPFHelper;

namespace Graphics
{
    public partial class GView : IView
    {
        #region ui 

        private void scroll_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                FocusManager.SetFocusedElement(this, scroll);

                var pos = Mouse.GetPosition(topCanvas);

                //make sure mouse is down on the grid and not on scrollbars

                var offsetpanelpoint = Mouse.GetPosition(offsetPanel);

                var offsetpos = new Point(offsetPanel.ActualWidth, offsetPanel.ActualHeight);

                startmovepoint = e.GetPosition(topCanvas);

                var scrollbars = FindAllVisualChild<ScrollBar>(scroll);

                // The second-to-last ScrollBar's width and the last one's height are used as the
                // bar sizes, so the press must lie left of and above both. Fewer than two
                // ScrollBar descendants makes the index throw, which ends in
                // SelectControl_Finalize.
                bool checkscrollpos = (Mouse.GetPosition(scroll).X < scroll.ActualWidth - scrollbars[^2].ActualWidth) && (Mouse.GetPosition(scroll).Y < scroll.ActualHeight - scrollbars[^1].ActualHeight);

                // Accepts the canvas plus one canvas size of margin on every side; with a width of
                // 800, X must lie strictly between -800 and 1600.
                bool checktopcanvaspos = pos.X > -topCanvas.Width &&
                                         pos.X < topCanvas.Width * 2 &&
                                         pos.Y > -topCanvas.Height &&
                                         pos.Y < topCanvas.Height * 2;

                // True only when the pointer lies strictly inside the offset panel's own bounds,
                // with its edges excluded.
                bool checkofsetcanvaspos =
                offsetpanelpoint.X > 0 &&
                offsetpanelpoint.X < offsetpos.X &&
                offsetpanelpoint.Y > 0 &&
                offsetpanelpoint.Y < offsetpos.Y;
                // mouse is down on a thumb
                bool mouseselection = Mouse.DirectlyOver != null && Mouse.DirectlyOver is FrameworkElement && (Mouse.DirectlyOver as FrameworkElement).TemplatedParent is Thumb;

                // A selection rectangle starts only when the press is off the offset panel and not
                // on a Thumb. No object may be in creation, and the tool must not be Polygon,
                // PolyLine or Line.
                if (checkscrollpos && !checkofsetcanvaspos)
                {
                    if (!mouseselection)
                    {
                        if (!m_oGOCreateTool.IsCreatingAnObject() &&
                            m_oGOCreateTool.CurrentTool != GraphicsObjects.Polygon &&
                        m_oGOCreateTool.CurrentTool != GraphicsObjects.PolyLine && m_oGOCreateTool.CurrentTool != GraphicsObjects.Line)
                        {
                            drawSelectionRect(pos);
                        }
                    }
                }
                // This check is separate from the selection branch above, so a single press can
                // both start a selection rectangle and reach Create_object.
                if (checkscrollpos && checktopcanvaspos)
                {
                    Create_object(e);
                }
            }
            catch (Exception)
            {
                // Errors from the hit tests or the tool calls end the current selection instead of
                // propagating.
                SelectControl_Finalize();
            }
        }

        private void offsetPanel_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                FocusManager.SetFocusedElement(this, scroll);

                var pos = Mouse.GetPosition(topCanvas);

                startmovepoint = e.GetPosition(topCanvas);

                // Unlike the scroll handler, this uses the strict canvas bounds with no margin, so
                // only presses outside the canvas start a selection rectangle here.
                bool checktopcanvaspos = pos.X > 0 &&
                                         pos.X < topCanvas.Width &&
                                         pos.Y > 0 &&
                                         pos.Y < topCanvas.Height;

                if (checktopcanvaspos == false)
                {
                    if (!m_oGOCreateTool.IsCreatingAnObject())
                    {
                        if (m_oGOCreateTool.CurrentTool != GraphicsObjects.Polygon && m_oGOCreateTool.CurrentTool != GraphicsObjects.PolyLine && m_oGOCreateTool.CurrentTool != GraphicsObjects.Line)
                        {
                            drawSelectionRect(pos);
                        }
                    }
                }
            }
            catch (Exception)
            {
                SelectControl_Finalize();
            }
        }

        private void offsetPanel_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // While the mouse is captured, the cursor and creation updates below are skipped.
                if (m_bMouseCapturing)
                {
                    return;
                }

                var pan = Mouse.GetPosition(topCanvas);

                var pos = Mouse.GetPosition(scroll);

                var scrollbars = FindAllVisualChild<ScrollBar>(scroll);

                bool checkscrollpos = (pos.X < scroll.ActualWidth - scrollbars[^2].ActualWidth) && (pos.Y < scroll.ActualHeight - scrollbars[^1].ActualHeight);

                bool checktopcanvaspos = pan.X > -topCanvas.Width &&
                                         pan.X < topCanvas.Width * 2 &&
                                         pan.Y > -topCanvas.Height &&
                                         pan.Y < topCanvas.Height * 2;

                // The tool's cursor is shown only while an object is in creation and the pointer
                // is over the margin-extended canvas, clear of the scrollbars.
                if (checkscrollpos && checktopcanvaspos && m_oGOCreateTool.IsCreatingAnObject())
                {
                    scroll.Cursor = m_oGOCreateTool.CurrentCursor();
                }
                else
                {
                    scroll.Cursor = Cursors.Arrow;
                }

                bool multipointtool = m_oGOCreateTool.CurrentTool == GraphicsObjects.Polygon ||
                                      m_oGOCreateTool.CurrentTool == GraphicsObjects.PolyLine ||
                                      m_oGOCreateTool.CurrentTool == GraphicsObjects.Line;

                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    // Single-drag tools update the object only while the left button is held.
                    // m_bAutomaticResizing suppresses the update, but the event is still marked
                    // handled.
                    if (!multipointtool && m_oGOCreateTool.IsCreatingAnObject() && !m_bAutomaticResizing)
                    {
                        pan = SnapPointToGrid(pan);
                        m_oGOCreateTool.UpdateCanvas(pan, Keyboard.Modifiers == ModifierKeys.Shift);
                        AdjustPanel();
                    }

                    e.Handled = true;
                }

                // Multi-point tools continue below and follow the pointer without a pressed button
                // once at least one creation point exists.
                if (!multipointtool)
                {
                    return;
                }

                if (m_oGOCreateTool.IsCreatingAnObject() && m_oGOCreateTool.CreationPoints.Count > 0 && !m_bAutomaticResizing)
                {
                    pan = SnapPointToGrid(pan);
                    m_oGOCreateTool.UpdateCanvas(pan, Keyboard.Modifiers == ModifierKeys.Shift);
                    AdjustPanel();
                }

                e.Handled = true;
            }
            catch (Exception)
            {
                SelectControl_Finalize();
            }
        }

        #endregion

        #region ext

        /// <summary>
        /// Rounds to the nearest grid multiple, with halves rounding up. With a grid size of 10, 14
        /// gives floor(19/10)*10 = 10, 15 gives 20, and -15 gives -10. A hidden grid or a grid size
        /// of 1 or less returns the value unchanged.
        /// </summary>
        public double SnapValueToGrid(double value)
        {
            if (ProjectSettingsHandler.ShowGrid)
            {
                double gridsize = Math.Clamp(Document.GridSize,1,1000);
                // The raw GridSize is tested here, while the clamped value does the rounding; a
                // grid size above 1000 snaps to multiples of 1000.
                if (Document.GridSize > 1)
                {
                    return Math.Floor((value + gridsize / 2) / gridsize) * gridsize;
                }
            }
            return value;
        }

        /// <summary>
        /// Applies the same rounding as SnapValueToGrid to each axis independently; with a grid
        /// size of 20, (29, 31) becomes (20, 40).
        /// </summary>
        public Point SnapPointToGrid(Point point)
        {
            if(ProjectSettingsHandler.ShowGrid)
            {
                if (Document.GridSize > 1)
                {
                    double size = Math.Clamp(Document.GridSize, 1, 1000);
                    return new Point(Math.Floor((point.X + size / 2) / size) * size, Math.Floor((point.Y + size / 2) / size) * size);
                }
            }
            return point;
        }

        #endregion
    }
}
