/*
 * Builds the graphics view's right-click menu and carries out the chosen item by matching the
 * clicked item's header text against the localized menu strings. createContextMenu has to run
 * first so that the items exist and ContextMenuOpening is hooked. menu_Click turns the element in
 * _lastReferencedObject into a graphic object, then routes to clipboard, delete, z-order,
 * center-marker, group-lock or add-point handling. Adding a point also records an undo memento.
 * The center-marker handlers act only on the first selected object.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Graphics;
using Editors;
using WPFHelpers.Controls;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Graphics.Controls;
using Graphics.Mementos;
using WPFHelpers;
using ScottPlot.Plottables;
using Microsoft.Win32;
using ConfigSuite;
using ConfigSuite.Internationalization;
using RemovePointUndo;

namespace Graphics
{
    /// <summary>
    /// Interaction logic for GView.xaml
    /// </summary>
    public partial class GView : Grid, IView
    {
		/// <summary>
		/// Sets up the context menu (right-click context menu)
		/// </summary>
		private void createContextMenu()
        {
            // Replaces any earlier menu. Items appear in this order, and each item's header text
            // is later the only thing menu_Click uses to tell them apart.
            ContextMenu = new ContextMenu();

            AddMenu(StringTable.GView_ContextMenuItem_AddPoint);
            AddMenu(StringTable.GView_ContextMenuItem_MoveToFront);
            AddMenu(StringTable.GView_ContextMenuItem_MoveToBack);
            AddMenu(StringTable.GView_ContextMenuItem_TopMost);
            AddMenu(StringTable.GView_ContextMenuItem_BottomMost);
			AddMenu(StringTable.GView_ContextMenuItem_Copy);
            AddMenu(StringTable.GView_ContextMenuItem_Cut);
            AddMenu(StringTable.GView_ContextMenuItem_Paste);
            AddMenu(StringTable.GView_ContextMenuItem_NoObjSelected);
            AddMenu(StringTable.GView_ContextMenuItem_Delete);
            AddMenu(StringTable.GView_ContextMenuItem_ShowCenterMarker);
            AddMenu(StringTable.GView_ContextMenuItem_HideCenterMarker);
            AddMenu(StringTable.GView_ContextMenuItem_ResetCenterMarkerPosition);
            AddMenu(StringTable.GView_LockGroupChildren);
            AddMenu(StringTable.GView_UnlockGroupChildren);

            ContextMenuOpening += GView_ContextMenuOpening;
        }

        /// <summary>
        /// Picks the action by comparing the item's header with each localized string. CompareTo
        /// returning 0 means the strings are equal under the current culture's comparison, so the
        /// first branch that matches wins.
        /// </summary>
        private void menu_Click(object sender, RoutedEventArgs e)
        {
            var m = (MenuItem)sender;
            IGraphicObject referencedObj = null;
            // If the recorded element maps to no graphic object, the click is dropped and the
            // method returns before the reset at the end, so the element stays recorded.
            if (_lastReferencedObject != null)
            {
                referencedObj = GraphicObjectFromFrameworkElement(_lastReferencedObject);
                if (referencedObj == null) return;
            }

            // Adding a point needs both a right-clicked object and at least one selected object,
            // because index 0 of SelectedObjects is read without a count check.
            if (referencedObj != null && m.Header.ToString().CompareTo(StringTable.GView_ContextMenuItem_AddPoint) == 0)
            {
                var selectedObj = SelectedObjects[0] as AbstractGObjectWithPoints;
                if (selectedObj != null) {
                    _clickedMarker = selectedObj.GetNextPoint(startmovepoint, selectedObj);
                    // The moving and sizing flags are true only while AddPoint runs and are reset
                    // straight after it.
                    m_bMoving = m_bSizing = true;
                    var newObj = (IGraphicObject)((AbstractGObjectWithPoints)referencedObj).AddPoint(_clickedMarker, _lastReferencedObject, startmovepoint);
                    m_bMoving = m_bSizing = false;
                    if (newObj != null)
                    {
                        var pointsObj = referencedObj as AbstractGObjectWithPoints;
                        if (pointsObj != null)
                        {
                            // The marker is looked up again after the point has been inserted, so
                            // the memento gets the marker as it is after the change rather than
                            // the one found before it.
                            _clickedMarker = pointsObj.GetNextPoint(startmovepoint, pointsObj);
                            // The memento stores the object's index in m_oGraphicsArray, a cloned
                            // location and a translate built from its angle offsets, and Do adds
                            // it to the history.
                            var memento = new RemovePointMemento(m_oGraphicsArray.IndexOf(referencedObj), _clickedMarker, startmovepoint, referencedObj.Location.Clone() as GLocation, new TranslateTransform(pointsObj.GAngle.TranslateOffsetX, pointsObj.GAngle.TranslateOffsetY));
                            m_oUndoRedoHistory.Do(memento);
                        }
                        // The selection is replaced by the object AddPoint returned.
                        ClearSelection();
                        SetSelectedObject(newObj);
                    }
                }
            }
            else if (m.Header.ToString().CompareTo(StringTable.GView_ContextMenuItem_Cut) == 0)
            {
                // The command handlers are called directly with null arguments. Paste is the one
                // exception and receives the menu's routed event args.
                CutExecuted(null, null);
            }
            else if (m.Header.ToString().CompareTo(StringTable.GView_ContextMenuItem_Paste) == 0)
            {
                PasteExecuted(null, e);
            }
            else if (m.Header.ToString().CompareTo(StringTable.GView_ContextMenuItem_Copy) == 0)
            {
                CopyExecuted(null, null);
            }
            else if (m.Header.ToString().CompareTo(StringTable.GView_ContextMenuItem_Delete) == 0)
            {
                DeleteExecuted(null, null);
            }
            else if (m.Header.ToString().CompareTo(StringTable.GView_ContextMenuItem_HideCenterMarker) == 0 || m.Header.ToString().CompareTo(StringTable.GView_ContextMenuItem_ShowCenterMarker) == 0)
            {
                // Show and hide share one handler that toggles visibility, so either header has
                // the same effect.
                ShowHideCenterMarkerExecuted(null, null);
            }
            else if (m.Header.ToString().CompareTo(StringTable.GView_ContextMenuItem_ResetCenterMarkerPosition) == 0)
            {
                ResetCenterMarkerPositionExecuted(null, null);
            }
            else if (m.Header.ToString().CompareTo(StringTable.GView_ContextMenuItem_MoveToFront) == 0)
            {
                // The z-order items act on the whole selection, not only on the right-clicked
                // object.
                MoveToFront(SelectedObjects);
            }
            else if (m.Header.ToString().CompareTo(StringTable.GView_ContextMenuItem_MoveToBack) == 0)
            {
                MoveToBack(SelectedObjects);
            }
            else if (m.Header.ToString().CompareTo(StringTable.GView_ContextMenuItem_TopMost) == 0)
            {
                MoveTopmost(SelectedObjects);
            }
            else if (m.Header.ToString().CompareTo(StringTable.GView_ContextMenuItem_BottomMost) == 0)
            {
                MoveBackmost(SelectedObjects);
            }
            else if (referencedObj != null && m.Header.ToString().CompareTo(StringTable.GView_LockGroupChildren) == 0)
            {
                var g = referencedObj as GGrouping;
                if (g != null)
                {
                    // After the lock flag changes, the group is selected again with
                    // CanFireSelectionChanged held false, so the script view gets no
                    // selection-changed notification from this reselect. The flag is restored
                    // afterwards.
                    g.IsLocked.Value = true;
                    ScriptView.CanFireSelectionChanged = false;
                    GView_OnSelectedGraphicObject(referencedObj, true);
                    ScriptView.CanFireSelectionChanged = true;
                }
            }
            else if (referencedObj != null && m.Header.ToString().CompareTo(StringTable.GView_UnlockGroupChildren) == 0)
            {
                var g = referencedObj as GGrouping;
                if (g != null)
                {
                    g.IsLocked.Value = false;
                    ScriptView.CanFireSelectionChanged = false;
                    GView_OnSelectedGraphicObject(referencedObj, true);
                    ScriptView.CanFireSelectionChanged = true;
                }
            }

            // Cleared so that a later click does not act on a stale element.
            _lastReferencedObject = null;
        }

        private void GraphicsDock_GotFocus(object sender)
        {
        }

        /// <summary>
        /// Does nothing while the view combo's drop-down is open or when the first selected object
        /// cannot rotate. An empty selection would fail at the index.
        /// </summary>
        private void ShowHideCenterMarkerExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (oComboView.IsDropDownOpen || !(SelectedObjects[0] is AbstractGObjectWithActionRotatable)) return;

            ((AbstractGObjectWithActionRotatable)SelectedObjects[0]).ChangeCenterMarkerVisibility();

            // Makes the panel measure itself again now that the marker's visibility has changed.
            offsetPanel.InvalidateMeasure();

            GCenterMarker m = ((AbstractGObjectWithActionRotatable)SelectedObjects[0]).CenterMarker;
            if (m.Visible)
            {
                // The marker's position is relative to the object's location. For example,
                // location left 800 plus marker left 50 gives 850; on a canvas 600 wide that is
                // past the edge, so the view scrolls to 850 horizontally and also to top
                // vertically.
                double left = SelectedObjects[0].Location._Left + m._Left;
                double top = SelectedObjects[0].Location._Top + m._Top;
                if (left > topCanvas.Width || top > topCanvas.Height)
                {
                    scroll.ScrollToHorizontalOffset(left);
                    scroll.ScrollToVerticalOffset(top);
                }
            }
        }
        /// <summary>
        /// The same guards as the show/hide handler; the reset itself is left to the rotatable
        /// object.
        /// </summary>
        private void ResetCenterMarkerPositionExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (oComboView.IsDropDownOpen || !(SelectedObjects[0] is AbstractGObjectWithActionRotatable)) return;

            ((AbstractGObjectWithActionRotatable)SelectedObjects[0]).ResetCenterMarkerPosition();
        }
    }
}
