/*
 * Finishes, on left-button release over the top canvas, whichever gesture the earlier mouse events
 * started: placing a new object, a click or Ctrl-click on an object, moving or resizing the
 * selection, or a rubber-band selection. The handler reads state kept in fields by those earlier
 * events, including the moving, sizing, selecting and duplicating flags, the objects selected on
 * press and their saved sizes and locations. Everything runs inside a compound undo step, so the
 * edits of one gesture are recorded as one group, and each return path ends that step if it is
 * still open. Any exception is caught and handled the same way.
 */
#region Using directives

using Graphics.Controls;
using Graphics.Objects;
using Graphics.Objects.Properties;


using Kernel.Helpers;

using Memento;



using SizeLocationMementos;

using ConfigSuite.Internationalization;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;

#endregion

namespace Graphics
{
    public partial class GView : Grid
    {
        /// <summary>
        /// Creation is checked first and always returns, so the deselect, move, size and
        /// rectangle-selection branches run only when no object was being placed.
        /// </summary>
        private void topCanvas_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // Groups every memento recorded during this release into one undo entry. The early
                // returns below end the step themselves, so no later change joins an open group.
                m_oUndoRedoHistory.BeginCompoundDo();

                // Cleared on every release so a value kept from this gesture does not carry into
                // the next one.
                m_oOutsideSelectedObject = null;

                // Drops the capture taken for the drag, so later mouse events go to whatever
                // element is under the pointer.
                topCanvas.ReleaseMouseCapture();

                // Dragging an object that cannot be dragged ends here with no hit test, selection
                // change or undo record. The flag is reset so the next press starts clean.
                if (isMovingUndraggable)
                {
                    if (m_oUndoRedoHistory.IsCompoundindDo)
                    {
                        m_oUndoRedoHistory.EndCompoundDo();
                    }

                    isMovingUndraggable = false;
                    return;
                }

                // The position is taken relative to the element that raised the event.
                Point CursorPoint = Mouse.GetPosition(sender as IInputElement);

                FrameworkElement hitElement = HitTest(CursorPoint);

                // Kept in a field; it is compared with startmovepoint just below to decide whether
                // a line is complete.
                endmovepoint = CursorPoint;

                if (m_oGOCreateTool.IsCreatingAnObject())
                {
                    // When the tool cannot finalize yet, only a line gets through: the pointer
                    // must have moved since the press and the tool must hold more than one
                    // creation point. Example: pressing at (10,10) and releasing at (50,40)
                    // finishes the line. A release at the press point returns and leaves the tool
                    // still creating.
                    if (!m_oGOCreateTool.CanFinalize())
                    {
                        bool finishLine = m_oGOCreateTool.CurrentTool == GraphicsObjects.Line &&
                                          endmovepoint != startmovepoint &&
                                          m_oGOCreateTool.CreationPoints.Count > 1;

                        if (!finishLine)
                        {
                            if (m_oUndoRedoHistory.IsCompoundindDo)
                            {
                                m_oUndoRedoHistory.EndCompoundDo();
                            }
                            return;
                        }
                    }

                    // Stops the automatic-resize timer and turns its flag off before the object is
                    // finalized, so it no longer acts on the canvas.
                    if (whileTimer != null)
                    {
                        m_bAutomaticResizing = false;
                        whileTimer.Dispose();
                        whileTimer = null;
                    }

                    // The Hide Views should be before the set of SelectedObject becuase if the object is outside the window and the view goes to
                    // top left the Hide method will throw an exception.
                    HideMarkers();
                    CleanHelperOffsets();

                    // Finalize yields the new object or null. A null result ends the gesture with
                    // nothing inserted, after the ribbon callback has still run.
                    AbstractGObject igOCreated = m_oGOCreateTool.Finalize(true, null);

                    ribbonCleanup?.Invoke();

                    if (igOCreated == null)
                    {
                        if (m_oUndoRedoHistory.IsCompoundindDo)
                        {
                            m_oUndoRedoHistory.EndCompoundDo();
                        }
                        return;
                    }

                    FrameworkElement component = igOCreated.Component;
                    // The insert location is read from the canvas Left and Top where the creation
                    // tool placed the component. The user-object bounds check below uses it too.
                    Point location = new Point(Canvas.GetLeft(component), Canvas.GetTop(component));

                    InsertObject(igOCreated, location, false);
                    // The object is inserted before it is selected, so selection works on an
                    // object already in the view.
                    SetSelectedObject(igOCreated);

                    // Point-based objects send changes to location and size through
                    // SizeLocation_CanChanging. Lines also send each endpoint coordinate through
                    // it, so any geometry edit meets the same check. Other objects use separate
                    // location and size handlers.
                    if (igOCreated is AbstractGObjectWithPoints)
                    {
                        igOCreated.Location.Top.RegisterCanChanging(SizeLocation_CanChanging);
                        igOCreated.Location.Left.RegisterCanChanging(SizeLocation_CanChanging);
                        igOCreated.Size.Width.RegisterCanChanging(SizeLocation_CanChanging);
                        igOCreated.Size.Height.RegisterCanChanging(SizeLocation_CanChanging);

                        if (igOCreated is GLine)
                        {
                            ((Graphics.Objects.GLine)igOCreated).LinePosition.LineX1.RegisterCanChanging(SizeLocation_CanChanging);
                            ((Graphics.Objects.GLine)igOCreated).LinePosition.LineY1.RegisterCanChanging(SizeLocation_CanChanging);
                            ((Graphics.Objects.GLine)igOCreated).LinePosition.LineX2.RegisterCanChanging(SizeLocation_CanChanging);
                            ((Graphics.Objects.GLine)igOCreated).LinePosition.LineY2.RegisterCanChanging(SizeLocation_CanChanging);
                        }
                    }
                    else
                    {
                        igOCreated.Location.Top.RegisterCanChanging(Location_CanChanging);
                        igOCreated.Location.Left.RegisterCanChanging(Location_CanChanging);
                        igOCreated.Size.Width.RegisterCanChanging(Size_CanChanging);
                        igOCreated.Size.Height.RegisterCanChanging(Size_CanChanging);
                    }

                    if (igOCreated is GNetControl)
                    {
                        NetControlWrapperHelper(igOCreated as GNetControl);
                    }

                    // Parent name and tags come from the creation tool. Null is replaced by an
                    // empty string or an empty list, so these values are never null here.
                    if (igOCreated is GUserObject userObject)
                    {
                        userObject.TemplateParentInfo.ParentName = m_oGOCreateTool.UserObjectParentName ?? "";
                        userObject.ObjectTags.ResetDic(m_oGOCreateTool.UserObjectTags ?? new List<ObjectTagItem>(), igOCreated, false);

                        GSize size = userObject.GetSize(true);
                        GDocument document = (GDocument)Document;

                        // The right edge may reach twice the window width. Example: window width
                        // 800, X 1000, width 700 gives 1700 > 1600, so stretch goes to index 0 and
                        // width becomes 1600 - 1000 = 600, putting the right edge at 1600.
                        if (location.X + size._Width > 2d * document.WindowSize._Width)
                        {
                            Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning,
                                       string.Format(StringTable.InvalidGraphicObjectWidthException_Number, Document.Name, igOCreated.Name.Text, document.WindowSize._Width * 3d));
                            userObject.Stretch.SelectedIndex = 0;
                            userObject.Size._Width = document.WindowSize._Width * 2d - location.X;
                        }

                        // The same bound applies vertically: the bottom edge is clipped to twice
                        // the window height, and stretch is reset.
                        if (location.Y + size._Height > 2d * document.WindowSize._Height)
                        {
                            Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning,
                                       string.Format(StringTable.InvalidGraphicObjectHeightException_Number, Document.Name, igOCreated.Name.Text, document.WindowSize._Height * 3d));
                            userObject.Stretch.SelectedIndex = 0;
                            userObject.Size._Height = document.WindowSize._Height * 2d - location.Y;
                        }

                        if (m_oGOCreateTool.UserObjectIncludeBackground)
                        {
                            // Its return value is discarded.
                            userObject.GetSize(true);
                        }
                    }

                    topCanvas.ReleaseMouseCapture();
                    // Focus goes back to the view. AdjustPanel is queued at Input priority, so it
                    // runs after this handler has returned.
                    base.Focus();
                    base.Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(() => { AdjustPanel(); }));
                    UpdateComboBoxItems();

                    if (m_oUndoRedoHistory.IsCompoundindDo)
                    {
                        m_oUndoRedoHistory.EndCompoundDo();
                    }
                    return;
                }

                // Duplicating only refreshes the combo items. Otherwise a Ctrl-click on an object
                // already selected removes it. The exception is the object that this same press
                // selected, so a Ctrl-click that added an object does not drop it again on
                // release.
                if (m_bDuplicating)
                {
                    UpdateComboBoxItems();
                }
                else
                {
                    IGraphicObject graphicObject = GraphicObjectFromFrameworkElement(hitElement);

                    if (graphicObject != null &&
                        Keyboard.Modifiers == ModifierKeys.Control &&
                        m_oSelectedObjects.IndexOf(graphicObject) >= 0 &&
                        m_oSelectedOnMouseDown != graphicObject)
                    {
                        RemoveObjectFromSelection(graphicObject);
                    }
                }

                // Reset for each gesture so the next Ctrl-click comparison starts empty.
                m_oSelectedOnMouseDown = null;

                if (m_bMoving)
                {
                    // Clears the drag offsets and the DynamicCanvas flags set during the move, so
                    // the canvas can shrink and adjust its scroll again. Resets the expected
                    // scroll values to MinValue and restores the arrow cursor on all three
                    // elements.
                    m_dLastOffsetX = 0d;
                    m_dLastOffsetY = 0d;
                    bool objectsMoved = false;

                    Controls.DynamicCanvas.CanShrink = true;
                    Controls.DynamicCanvas.IsMoving = false;
                    Controls.DynamicCanvas.AdjustScroll = true;

                    offsetPanel.ExpectedScrollVertical = double.MinValue;
                    offsetPanel.ExpectedScrollHorizontal = double.MinValue;
                    offsetPanel.Cursor = Cursors.Arrow;
                    topCanvas.Cursor = Cursors.Arrow;
                    scroll.Cursor = Cursors.Arrow;

                    if (m_oSelectedObjects.Count > 0)
                    {
                        // The selection is copied before ClearSelection can empty it, so a click
                        // without movement can still check whether the pressed object had been
                        // selected.
                        List<IGraphicObject> previousSelection = new List<IGraphicObject>();
                        previousSelection.AddRange(m_oSelectedObjects);

                        // Movement is checked against the original locations only when there is
                        // one saved location per selected object. An object counts as moved
                        // when its left or its top changed.
                        if (m_oOriginalLocation.Count == m_oSelectedObjects.Count)
                        {
                            for (int index = 0; index < m_oSelectedObjects.Count; index++)
                            {
                                if (m_oSelectedObjects[index].Location._Left - m_oOriginalLocation[index]._Left != 0d ||
                                    m_oSelectedObjects[index].Location._Top - m_oOriginalLocation[index]._Top != 0d)
                                {
                                    objectsMoved = true;
                                }
                            }
                        }

                        // With no movement the release acts as a click. The selection is cleared
                        // unless exactly Ctrl or exactly Shift is held, then the object under the
                        // pointer is selected. With nothing hit, a release at the press point
                        // inside FrameworkDownUp reselects that element's object, but only if it
                        // was in the earlier selection.
                        if (!objectsMoved)
                        {
                            CleanHelperOffsets();

                            if (Keyboard.Modifiers != ModifierKeys.Control && Keyboard.Modifiers != ModifierKeys.Shift)
                            {
                                ClearSelection();
                            }

                            IGraphicObject clickedObject = GraphicObjectFromFrameworkElement(hitElement);

                            if (clickedObject != null)
                            {
                                MakeSelection(clickedObject);
                            }
                            else if (DownHitPoint == CursorPoint && inArea(FrameworkDownUp, CursorPoint))
                            {
                                IGraphicObject downObject = GraphicObjectFromFrameworkElement(FrameworkDownUp);
                                if (previousSelection.Contains(downObject))
                                {
                                    MakeSelection(downObject);
                                }
                            }

                            if (m_oUndoRedoHistory.IsCompoundindDo)
                            {
                                m_oUndoRedoHistory.EndCompoundDo();
                            }
                            return;
                        }
                    }

                    // When not duplicating, a compound step is begun here before the move mementos
                    // are recorded.
                    if (!m_bDuplicating)
                    {
                        m_oUndoRedoHistory.BeginCompoundDo();
                    }

                    // One SizeLocationMemento is recorded per selected object, keyed by its index
                    // in m_oGraphicsArray and holding the size and location saved at that
                    // selection index. When no saved entry exists for that index, an empty GSize
                    // and GLocation are recorded instead.
                    foreach (IGraphicObject selectedObject in m_oSelectedObjects)
                    {
                        int graphicIndex = m_oGraphicsArray.IndexOf(selectedObject);
                        int selectionIndex = m_oSelectedObjects.IndexOf(selectedObject);

                        if (m_oOriginalSize.Count > selectionIndex && m_oOriginalLocation.Count > selectionIndex)
                        {
                            m_oUndoRedoHistory.Do(new SizeLocationMemento(graphicIndex, m_oOriginalSize[selectionIndex], m_oOriginalLocation[selectionIndex]));
                        }
                        else
                        {
                            m_oUndoRedoHistory.Do(new SizeLocationMemento(graphicIndex, new GSize(), new GLocation()));
                        }
                    }

                    m_oUndoRedoHistory.EndCompoundDo();
                    // Panel adjustment is queued, as after creation, so it runs once the move has
                    // been recorded.
                    base.Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(() => { AdjustPanel(); }));
                }

                if (m_bSizing)
                {
                    // An empty selection leaves nothing to check, so the step is closed and the
                    // handler returns.
                    if (m_oSelectedObjects.Count == 0)
                    {
                        if (m_oUndoRedoHistory.IsCompoundindDo)
                        {
                            m_oUndoRedoHistory.EndCompoundDo();
                        }
                        return;
                    }

                    // Only the first selected object is compared. If its height and width equal
                    // the saved originals, the resize changed nothing: the step is closed, offsets
                    // are cleaned, and the handler returns before the rectangle selection and the
                    // final cleanup.
                    if (m_oSelectedObjects[0].Size._Height == m_oOriginalSize[0]._Height &&
                        m_oSelectedObjects[0].Size._Width == m_oOriginalSize[0]._Width)
                    {
                        if (m_oUndoRedoHistory.IsCompoundindDo)
                        {
                            m_oUndoRedoHistory.EndCompoundDo();
                        }

                        CleanHelperOffsets();
                        return;
                    }
                }

                if (m_bSelecting)
                {
                    // The selection rectangle comes from the canvas position and size of the
                    // rubber-band shape.
                    Rect rect = new Rect(Canvas.GetLeft(m_oRectangleSelection), Canvas.GetTop(m_oRectangleSelection), m_oRectangleSelection.Width, m_oRectangleSelection.Height);

                    List<IGraphicObject> list = new List<IGraphicObject>();

                    foreach (var child in topCanvas.Children)
                    {
                        IGraphicObject child2 = GraphicObjectFromFrameworkElement(child as FrameworkElement);

                        // Children that map to no graphic object, and view elements, never join a
                        // rubber-band selection.
                        if (child2 == null || child2 is GViewElement)
                        {
                            continue;
                        }

                        Line line;

                        double Left = 0.0d;
                        double Top = 0.0d;
                        double Right = 0.0d;
                        double Bottom = 0.0d;

                        switch (child2)
                        {
                            // A line's box spans its endpoints' minimum and maximum, padded by 2
                            // on every side. Example: X1=30, X2=10, Y1=5, Y2=20 gives Left 8,
                            // Right 32, Top 3, Bottom 22.
                            case GLine:
                                {
                                    line = (Line)((GLine)child2).ContentControlComponent;

                                    if (line.X1 > line.X2)
                                    {
                                        Left = line.X2 - 2;
                                    }
                                    else
                                    {
                                        Left = line.X1 - 2;
                                    }

                                    if (line.Y1 > line.Y2)
                                    {
                                        Top = line.Y2 - 2;
                                    }
                                    else
                                    {
                                        Top = line.Y1 - 2;
                                    }

                                    if (line.X1 > line.X2)
                                    {
                                        Right = line.X1 + 2;
                                    }
                                    else
                                    {
                                        Right = line.X2 + 2;
                                    }

                                    if (line.Y1 > line.Y2)
                                    {
                                        Bottom = line.Y1 + 2;
                                    }
                                    else
                                    {
                                        Bottom = line.Y2 + 2;
                                    }
                                }
                                break;

                            case GPolyLine:
                                {
                                    Polyline polyline = (Polyline)((GPolyLine)child2).ContentControlComponent;

                                    // Polylines and polygons take their box from their point list
                                    // rather than from the component's size.
                                    GOCreateTool.CalculateBoundingRect(polyline.Points, ref Left, ref Top, ref Right, ref Bottom);
                                }
                                break;

                            case GPolygon:
                                {
                                    Polygon polygon = (Polygon)((GPolygon)child2).ContentControlComponent;
                                    GOCreateTool.CalculateBoundingRect(polygon.Points, ref Left, ref Top, ref Right, ref Bottom);
                                }
                                break;
                            default:
                                {
                                    // Other objects use their canvas Left and Top plus the
                                    // component's Width and Height.
                                    Left = Canvas.GetLeft(child2.Component);
                                    Top = Canvas.GetTop(child2.Component);
                                    Right = Left + child2.Component.Width;
                                    Bottom = Top + child2.Component.Height;
                                }
                                break;
                        }

                        // Containment is strict on all four sides, so an object touching the
                        // rectangle's edge is not picked. Objects already selected are not added
                        // twice.
                        if (Left > rect.Left &&
                            Top > rect.Top &&
                            Right < rect.Right &&
                            Bottom < rect.Bottom)
                        {
                            if (!m_oSelectedObjects.Contains(child2))
                            {
                                list.Add(child2);
                            }
                        }
                    }

                    // Every object but the last is added with true. Example: three objects are
                    // added with true, true, false.
                    for (int index = 0; index < list.Count; index++)
                    {
                        AddObjectToSelection(list[index], index != list.Count - 1);
                    }
                }

                // Setting -1 clears the marker index recorded during the gesture.
                _clickedMarker = -1;

                // Asks for the offset panel to be measured again, so its layout reflects the final
                // geometry.
                offsetPanel.InvalidateMeasure();
                CleanHelperOffsets();

                if (m_oUndoRedoHistory.IsCompoundindDo)
                {
                    m_oUndoRedoHistory.EndCompoundDo();
                }
            } catch (Exception)
            {
                // The exception is swallowed. SelectControl_Finalize runs, and any open compound
                // step is closed, so the undo history is not left grouping later edits.
                SelectControl_Finalize();

                if(m_oUndoRedoHistory.IsCompoundindDo)
                {
                    m_oUndoRedoHistory.EndCompoundDo();

                }
            }
        }
    }
}
