/*
 * Prepares the view's context menu each time WPF is about to open it, so that each entry's
 * visibility and enabled state match the current selection and the element that was right-clicked.
 * Menu entries are identified by comparing their header text with localized strings from
 * StringTable, so a renamed string changes which rule an entry gets. When the click lands on the
 * view itself, a splitter or a scroll viewer, or the view has no menu, only a disabled placeholder
 * entry is shown. Otherwise each entry is made visible and then narrowed by rules that read
 * SelectedObjects and the CanDelete, CanPaste, CanCopy, CanCut and CanUngroup queries.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Shapes;

using Microsoft.Win32;

using ConfigSuite.Internationalization;

using DynamicExpresso;

using Graphics;
using Graphics.Objects;

using Editors;

namespace Graphics
{
    public partial class GView : Grid, IView, ISelectable, IDisposable, INotifyPropertyChanged
    {
        #region Event Handlers & Delegates

        private void GView_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // While the create tool is in the middle of drawing an object, marking the event
            // handled stops the menu from opening, but the entries below are still updated.
            if (m_oGOCreateTool.IsCreatingAnObject())
            {
                e.Handled = true;
            }

            // e.Source is the element under the pointer; the Remove Point rule below depends on
            // its type.
            FrameworkElement oItem = e.Source as FrameworkElement;

            ContextMenu oCtxMenu = this.ContextMenu;

            if (oItem == null)
                return;

            // Any of these conditions means there is no object-specific menu to offer.
            bool bNoObjectMenu = oCtxMenu == null ||
                                 (oItem is ScrollViewer && ((GView)oItem.DataContext).SelectedObjects.OfType<GNetControl>() == null) ||
                                 oItem is GridSplitter ||
                                 oItem is GView;

            if (bNoObjectMenu)
            {
                // Every entry must be a MenuItem, because the cast throws for anything else, such
                // as a Separator.
                foreach (var item in this.ContextMenu.Items)
                {
                    MenuItem oMenuItem = (MenuItem)item;

                    // The placeholder entry is shown but disabled, so it only serves as a message;
                    // every other entry is hidden.
                    if (oMenuItem.Header.ToString().CompareTo(StringTable.GView_ContextMenuItem_NoObjSelected) == 0)
                    {
                        oMenuItem.IsEnabled = false;

                        oMenuItem.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        oMenuItem.Visibility = Visibility.Collapsed;
                    }
                }

                return;
            }

            foreach (var item in oCtxMenu.Items)
            {
                MenuItem oMenuItem = (MenuItem)item;

                // Each entry starts visible, so entries with no matching rule, and Copy and Cut,
                // stay visible whatever is selected.
                oMenuItem.Visibility = Visibility.Visible;

                if (oMenuItem.Header.ToString().CompareTo(StringTable.GView_ContextMenuItem_NoObjSelected) == 0)
                {
                    oMenuItem.Visibility = Visibility.Collapsed;
                }
                else if (oMenuItem.Header.ToString().CompareTo(StringTable.GView_ContextMenuItem_Delete) == 0)
                {
                    oMenuItem.Visibility = Visibility.Visible;

                    // Hiding and skipping with continue leaves IsEnabled at whatever value it had
                    // the last time the menu opened.
                    if (SelectedObjects.Count == 0)
                    {
                        oMenuItem.Visibility = Visibility.Collapsed;

                        continue;
                    }

                    oMenuItem.IsEnabled = CanDelete();
                }
                else if (oMenuItem.Header.ToString().CompareTo(StringTable.GView_ContextMenuItem_AddPoint) == 0)
                {
                    oMenuItem.Visibility = Visibility.Collapsed;

                    // Point editing needs exactly one selected object that is a GPolyLine or a
                    // GPolygon; with two selected polylines the entry stays hidden.
                    if (SelectedObjects.Count == 1)
                    {
                        if (SelectedObjects[0] is GPolyLine || SelectedObjects[0] is GPolygon)
                        {
                            oMenuItem.Visibility = Visibility.Visible;

                            oMenuItem.IsEnabled = true;
                        }
                    }
                }
                else if (oMenuItem.Header.ToString().CompareTo(StringTable.GView_ContextMenuItem_RemovePoint) == 0)
                {
                    oMenuItem.Visibility = Visibility.Collapsed;

                    if (SelectedObjects.Count == 1)
                    {
                        if (SelectedObjects[0] is GPolyLine || SelectedObjects[0] is GPolygon)
                        {
                            oMenuItem.Visibility = Visibility.Visible;

                            // The entry is enabled only when the right-click landed on a Rectangle
                            // element. For example, with one polygon selected, clicking a
                            // Rectangle enables Remove Point, while clicking elsewhere shows it
                            // disabled.
                            oMenuItem.IsEnabled = oItem is System.Windows.Shapes.Rectangle;
                        }
                    }
                }
                else if (oMenuItem.Header.ToString().CompareTo(StringTable.GView_ContextMenuItem_TopMost) == 0 ||
                         oMenuItem.Header.ToString().CompareTo(StringTable.GView_ContextMenuItem_BottomMost) == 0
                         )
                {
                    oMenuItem.Visibility = Visibility.Visible;

                    // The z-order entries make sense only when at least one object is selected.
                    if (SelectedObjects.Count == 0)
                    {
                        oMenuItem.Visibility = Visibility.Collapsed;

                        continue;
                    }
                }
                else if (oMenuItem.Header.ToString().CompareTo(StringTable.GView_ContextMenuItem_MoveToBack) == 0 ||
                         oMenuItem.Header.ToString().CompareTo(StringTable.GView_ContextMenuItem_MoveToFront) == 0)
                {
                    oMenuItem.Visibility = Visibility.Visible;

                    if (SelectedObjects.Count == 0)
                    {
                        oMenuItem.Visibility = Visibility.Collapsed;

                        continue;
                    }
                }
                else if (oMenuItem.Header.ToString().CompareTo(StringTable.GView_ContextMenuItem_Paste) == 0)
                {
                    oMenuItem.Visibility = Visibility.Collapsed;

                    // Paste is offered only when nothing is selected; even then it is disabled
                    // unless CanPaste allows it.
                    if (SelectedObjects.Count <= 0)
                    {
                        oMenuItem.Visibility = Visibility.Visible;

                        oMenuItem.IsEnabled = CanPaste();
                    }
                }
                else if (oMenuItem.Header.ToString().CompareTo(StringTable.GView_ContextMenuItem_Copy) == 0)
                {
                    oMenuItem.IsEnabled = CanCopy();
                }
                else if (oMenuItem.Header.ToString().CompareTo(StringTable.GView_ContextMenuItem_Cut) == 0)
                {
                    oMenuItem.IsEnabled = CanCut();
                }
                else if (oMenuItem.Header.ToString().CompareTo(StringTable.GView_LockGroupChildren) == 0)
                {
                    // The cast throws unless the first selected object is a GGrouping, so this
                    // branch depends on CanUngroup being true only in that case. Lock is offered
                    // for an unlocked group and Unlock for a locked one, so at most one of the two
                    // is visible.
                    if (CanUngroup() && !((GGrouping)m_oSelectedObjects[0]).IsLocked.Value)
                    {
                        oMenuItem.IsEnabled = true;

                        oMenuItem.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        oMenuItem.IsEnabled = false;

                        oMenuItem.Visibility = Visibility.Collapsed;
                    }
                }
                else if (oMenuItem.Header.ToString().CompareTo(StringTable.GView_UnlockGroupChildren) == 0)
                {
                    if (CanUngroup() && ((GGrouping)m_oSelectedObjects[0]).IsLocked.Value)
                    {
                        oMenuItem.IsEnabled = true;

                        oMenuItem.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        oMenuItem.IsEnabled = false;

                        oMenuItem.Visibility = Visibility.Collapsed;
                    }
                }
                else if (oMenuItem.Header.ToString().CompareTo(StringTable.GView_ContextMenuItem_ShowCenterMarker) == 0)
                {
                    oMenuItem.Visibility = Visibility.Visible;

                    // Show is offered only for a single rotatable object whose center marker is
                    // currently hidden. The pattern variable also narrows the type for the Visible
                    // check.
                    if (SelectedObjects.Count != 1 ||
                        !(SelectedObjects[0] is AbstractGObjectWithActionRotatable oRotatable) ||
                        oRotatable.CenterMarker.Visible)
                    {
                        oMenuItem.Visibility = Visibility.Collapsed;
                    }
                }
                else if (oMenuItem.Header.ToString().CompareTo(StringTable.GView_ContextMenuItem_HideCenterMarker) == 0)
                {
                    oMenuItem.Visibility = Visibility.Visible;

                    // Hide is the reverse of Show: it needs a single rotatable object whose marker
                    // is currently shown.
                    if (SelectedObjects.Count != 1 ||
                        !(SelectedObjects[0] is AbstractGObjectWithActionRotatable oRotatable) ||
                        !oRotatable.CenterMarker.Visible)
                    {
                        oMenuItem.Visibility = Visibility.Collapsed;

                        continue;
                    }

                    oMenuItem.IsEnabled = true;
                }
                else if (oMenuItem.Header.ToString().CompareTo(StringTable.GView_ContextMenuItem_ResetCenterMarkerPosition) == 0)
                {
                    oMenuItem.Visibility = Visibility.Visible;

                    // Resetting the marker position needs a single rotatable object, whether or
                    // not its marker is visible.
                    if (SelectedObjects.Count != 1 || !(SelectedObjects[0] is AbstractGObjectWithActionRotatable))
                    {
                        oMenuItem.Visibility = Visibility.Collapsed;

                        continue;
                    }

                    oMenuItem.IsEnabled = true;
                }
            }
        }

        #endregion
    }
}
