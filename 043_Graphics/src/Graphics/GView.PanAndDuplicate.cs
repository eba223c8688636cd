/*
 * Scrolls the view while dragging and duplicates the selection so the copies can then be dragged.
 * Pan nudges the scroll offsets in the drag direction, faster for longer drags and slower at
 * higher zoom. DuplicateObjects clones the selection, pastes the clones and records their sizes
 * and locations as originals. It opens a compound undo step and sets the duplicating and moving
 * flags for the mouse handlers.
 */
using System;
using System.Linq;
using System.Windows.Input;
using System.Windows;
using System.Windows.Controls;
using Editors;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Graphics.Mementos;

namespace Graphics;

/// <summary>
/// Interaction logic for GView.xaml
/// </summary>
public partial class GView : Grid, IView
{
    private void Pan()
    {
        // Nothing to pan when the content fits the viewport on both axes.
        if (scroll.ExtentHeight <= scroll.ViewportHeight && scroll.ExtentWidth <= scroll.ViewportWidth)
        {
            return;
        }

        UpdatePanMarkerPosition();

        // Equal coordinates give -1, but their delta is 0, so no scroll follows.
        var xoffset = 0;
        var yoffset = 0;
        if (startmovepoint.X < endmovepoint.X)
        {
            xoffset = 1;
        }
        else
        {
            xoffset = -1;
        }

        if (startmovepoint.Y < endmovepoint.Y)
        {
            yoffset = 1;
        }
        else
        {
            yoffset = -1;
        }

        var xdelta = Math.Abs(startmovepoint.X - endmovepoint.X);
        var ydelta = Math.Abs(startmovepoint.Y - endmovepoint.Y);

        // Speed is banded by drag distance, and exactly 20, 100 or 200 match no band. For example,
        // xdelta 150 at zoom 2 scrolls by 0.3 / 2 = 0.15.
        if (xdelta > 20 && xdelta < 100)
        {
            scroll.ScrollToHorizontalOffset(scroll.HorizontalOffset + 0.05 * xoffset / ZoomControler.ZoomLevel);
        }
        else if (xdelta > 100 && xdelta < 200)
        {
            scroll.ScrollToHorizontalOffset(scroll.HorizontalOffset + 0.3 * xoffset / ZoomControler.ZoomLevel);
        }
        else if (xdelta > 200)
        {
            scroll.ScrollToHorizontalOffset(scroll.HorizontalOffset + 0.8 * xoffset / ZoomControler.ZoomLevel);
        }

        if (ydelta > 20 && ydelta < 100)
        {
            scroll.ScrollToVerticalOffset(scroll.VerticalOffset + 0.05 * yoffset / ZoomControler.ZoomLevel);
        }
        else if (ydelta > 100 && ydelta < 200)
        {
            scroll.ScrollToVerticalOffset(scroll.VerticalOffset + 0.3 * yoffset / ZoomControler.ZoomLevel);
        }
        else if (ydelta > 200)
        {
            scroll.ScrollToVerticalOffset(scroll.VerticalOffset + 0.8 * yoffset / ZoomControler.ZoomLevel);
        }
    }

    private void DuplicateObjects()
    {
        // Stops the selection from being copied again while a duplicate drag is already under way.
        if (m_bDuplicating)
        {
            return;
        }

        m_oUndoRedoHistory.BeginCompoundDo();
        var holder = new ClipboardHelpers.GraphicObjectHolder();
        // Clones are added in ascending ZIndex so the copies keep their relative stacking.
        m_oSelectedObjects = m_oSelectedObjects.OrderBy(obj => obj.ZIndex).ToList();
        foreach (var selected in m_oSelectedObjects)
        {
            holder.AddGraphicObject((IGraphicObject)selected.Clone());
        }

        ClearSelection();
        HideMarkers();
        paste(holder, false);
        m_oOriginalSize.Clear();
        m_oOriginalLocation.Clear();
        // New GSize and GLocation objects snapshot the values, so moving the items later leaves
        // the recorded originals unchanged.
        foreach (var item in m_oSelectedObjects)
        {
            var size = new GSize {_Width = item.Size._Width, _Height = item.Size._Height};
            var location = new GLocation
            {
                _Left = item.Location._Left,
                _Top = item.Location._Top,
                DisplayLeftTag = item.Location.DisplayLeftTag,
                DisplayTopTag = item.Location.DisplayTopTag
            };
            size.DisplayWidthTag = item.Size.DisplayWidthTag;
            size.DisplayHeightTag = item.Size.DisplayHeightTag;
            m_oOriginalSize.Add(size);
            m_oOriginalLocation.Add(location);
        }

        // While the button is held, the compound step stays open so the drag joins the same undo
        // entry.
        if (Mouse.LeftButton != MouseButtonState.Pressed)
        {
            m_oUndoRedoHistory.EndCompoundDo();
        }

        m_bDuplicating = true;
        m_bMoving = true;
    }
}
