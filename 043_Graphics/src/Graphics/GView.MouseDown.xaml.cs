/*
 * Handles mouse-down input on the view's top canvas. The middle button starts or ends panning. The
 * left button ends a pan, starts a pending pan, or runs the normal click path: it passes the event
 * to Create_object, hit-tests, activates the containing dock and selects the object that was hit.
 * It then snapshots the size, location and relative mouse position of every selected object, which
 * later move or size handling can compare against. Either handler falls back to
 * SelectControl_Finalize if anything throws.
 */
using Editors;
using Graphics.Controls;
using Graphics.DockableWindows;
using Graphics.Objects;
using Graphics.Objects.Properties;
using ICSharpCode.AvalonEdit.Editing;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Point = System.Windows.Point;


namespace Graphics
{
    /// <summary>
    /// Lógica de interacción para GView.xaml
    /// </summary>
    public partial class GView : Grid, IView, ISelectable
    {
        private void topCanvas_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.ChangedButton == MouseButton.Middle && e.ButtonState == MouseButtonState.Pressed)
                {
                    // A pan starts only when no pan is active and at least one scrollbar is
                    // visible, so there is content to scroll. A middle click during a pan, or with
                    // no scrollbar showing, ends panning and consumes the event.
                    if (!m_bPanning &&
                        (scroll.ComputedHorizontalScrollBarVisibility == Visibility.Visible ||
                         scroll.ComputedVerticalScrollBarVisibility == Visibility.Visible))
                    {
                        panModeMouse = true;
                        PanInitialSettings(e.GetPosition(topCanvas), e.GetPosition(scroll));
                    }
                    else
                    {
                        EndPan();
                        e.Handled = true;
                    }
                }
            }
            catch (Exception)
            {
                // On any failure the creation tool and ribbon state are reset instead of leaving a
                // half-started operation.
                SelectControl_Finalize();
            }
        }

        #region Properties

        /// <summary>
        /// Backed directly by changeFocusToCB with no extra logic. The left-button handler switches
        /// it off only while MakeSelection runs, then turns it back on.
        /// </summary>
        public bool ChangeFocusToCombobox 
        {
            get => changeFocusToCB;
            set
            {
                changeFocusToCB = value;
            }
        }

        #endregion

        #region Event Handlers

        private void topCanvas_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Both values are reset before any early return, so every left click refreshes the
                // move start point.
                m_oOutsideSelectedObject = null;
                startmovepoint = e.GetPosition(topCanvas);

                // A left click during a pan only ends the pan and goes no further.
                if (m_bPanning)
                {
                    EndPan();
                    e.Handled = true;
                    return;
                }

                // A pending pan request is honoured only when something is scrollable. Otherwise
                // the click falls through to normal handling.
                if (prePanPending &&
                    (scroll.ComputedHorizontalScrollBarVisibility == Visibility.Visible ||
                     scroll.ComputedVerticalScrollBarVisibility == Visibility.Visible))
                {
                    PanInitialSettings(e.GetPosition(topCanvas), e.GetPosition(scroll));
                    e.Handled = true;
                    return;
                }

                // When the optional logicErrorCheck callback reports true, the click is swallowed
                // and nothing is created or selected.
                if (logicErrorCheck != null && logicErrorCheck())
                {
                    e.Handled = true;
                    return;
                }

                Point currentPoint = Mouse.GetPosition(sender as IInputElement);
                Create_object(e);
                _clickedMarker = -1;
                FrameworkElement fwElement = HitTest(currentPoint);

                // The view may sit directly in a GraphicsDock or inside a Grid held by one, so
                // both parent layouts are tried.
                GraphicsDock thisdock = Parent is Grid
                    ? (Parent as Grid).Parent as GraphicsDock
                    : Parent as GraphicsDock;
                if (thisdock != null)
                {
                    thisdock.Activate();
                    if (thisdock.Manager.ActiveContent != thisdock)
                        thisdock.Manager.SelectDocument(thisdock);
                }

                base.Focus();
                FrameworkDownUp = fwElement;

                DownHitPoint = currentPoint;
                IGraphicObject go = GraphicObjectFromFrameworkElement(fwElement);

                // The selection rectangle is skipped while an object is being created or while the
                // Polygon, PolyLine or Line tool is active.
                if (!(m_oGOCreateTool.IsCreatingAnObject() ||
                      m_oGOCreateTool.CurrentTool == GraphicsObjects.Polygon ||
                      m_oGOCreateTool.CurrentTool == GraphicsObjects.PolyLine ||
                      m_oGOCreateTool.CurrentTool == GraphicsObjects.Line))
                {
                    drawSelectionRect(currentPoint);
                }

                // A hit on a GViewElement neither selects nor starts a move.
                if (go != null && !(go is GViewElement))
                {
                    ChangeFocusToCombobox = false;
                    MakeSelection(go);
                    ChangeFocusToCombobox = true;
                    m_bMoving = true;
                    DynamicCanvas.CanShrink = false;
                    DynamicCanvas.IsMoving = true;
                    if (Keyboard.FocusedElement is TextArea)
                        Keyboard.Focus(scroll);
                    // A double-click opens the script, except when the current selection is an
                    // AbstractGObjectWithoutAction or an AbstractObjectWithItems.
                    if (e.ClickCount == 2)
                    {
                        if (ScriptView.CurrentSelection is AbstractGObjectWithoutAction ||
                            ScriptView.CurrentSelection is AbstractObjectWithItems)
                            return;
                        ShowScript();
                    }
                }

                // The size and location lists are refilled in the same order as
                // m_oSelectedObjects, so index i in each list refers to the same object.
                m_oOriginalSize.Clear();
                m_oOriginalLocation.Clear();

                if (m_oSelectedObjects.Count > 1)
                {
                    _mouseInitialPoint = new Dictionary<IGraphicObject, Point>();
                    // With two or more objects selected, sizing is turned off, so a group drag can
                    // only move.
                    m_bSizing = false;
                    foreach (var s in m_oSelectedObjects)
                    {
                        GSize oGSize = s.Size.Clone() as GSize;
                        m_oOriginalSize.Add(oGSize);
                        GLocation oGLocation = s.Location.Clone() as GLocation;
                        m_oOriginalLocation.Add(oGLocation);
                        _mouseInitialPoint.Add(s, Mouse.GetPosition(s.Component));
                    }
                }
                else if (m_oSelectedObjects.Count == 1)
                {
                    _mouseInitialPoint = new Dictionary<IGraphicObject, Point>();
                    GSize oGSize = m_oSelectedObjects[0].Size.Clone() as GSize;
                    m_oOriginalSize.Add(oGSize);
                    GLocation oGLocation = m_oSelectedObjects[0].Location.Clone() as GLocation;
                    m_oOriginalLocation.Add(oGLocation);
                    _mouseInitialPoint.Add(m_oSelectedObjects[0], Mouse.GetPosition(m_oSelectedObjects[0].Component));
                }

                // The mouse is captured only when an operation is in progress. m_bMouseCapturing
                // is true just for the duration of the CaptureMouse call.
                if (m_bSizing || m_bMoving || m_bPanning || m_bRotating)
                {
                    m_bMouseCapturing = true;
                    topCanvas.CaptureMouse();
                    m_bMouseCapturing = false;
                }
                e.Handled = true;
            }
            catch (Exception)
            {
                SelectControl_Finalize();
            }
        }

        // finalize SelectControl class
        public void SelectControl_Finalize()
        {
            // The tool is finalized with false and a null argument, then the optional
            // ribbonCleanup callback runs if it is set.
            m_oGOCreateTool.Finalize(false, null);

            if (ribbonCleanup != null)
                ribbonCleanup();
        }

        #endregion
    }
}
