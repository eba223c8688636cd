/*
 * Starts moving or resizing dashboard widgets when the mouse is pressed on them. Each handler
 * finds the adorned control that was pressed and maps its content back to a user object through
 * FindUserObject. It then writes shared drag state: the selected object, the dragged control,
 * InteractionMode, the press point and the control's canvas position. A resize also records the
 * active handle, the initial size and the cursor.
 */
using Graphics.Resources;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Input;
using System.Windows;
using Graphics.Objects.Adorners;

namespace Graphics.Objects
{
    public partial class GDashboard : AbstractGObjectWithoutAction
    {
        #region Private Methods

        /// <summary>
        /// Scans UserObjects in order and returns the first whose Component is the same element; a
        /// null element or no match gives null.
        /// </summary>
        private GUserObject FindUserObject(FrameworkElement element)
        {
            if (element == null)
            {
                return null;
            }

            foreach (GUserObject o in UserObjects)
            {
                if (o.Component == element)
                {
                    return o;
                }
            }

            return null;
        }
        #endregion Private Methods

        #region Event Handlers

        private void BeginResize(object sender, MouseButtonEventArgs e)
        {
            ResizeAdornerContent resizeAdornerContent = sender as ResizeAdornerContent;
            if (resizeAdornerContent == null)
            {
                return;
            }

            // Coordinates are relative to Canvas, so a press left of or above its origin is
            // negative and starts nothing.
            Point mousePos = Mouse.GetPosition(Canvas);
            if (mousePos.X < 0)
            {
                return;
            }

            if (mousePos.Y < 0)
            {
                return;
            }

            AdornedControl ctrl = (resizeAdornerContent.Parent as FrameworkElementAdorner).AdornedElement as AdornedControl;

            if (ctrl == null)
            {
                return;
            }

            // A press during a running drag leaves the current drag state as it is.
            if (IsDragging)
            {
                return;
            }

            GUserObject o = FindUserObject(ctrl.Content as FrameworkElement);

            if (o == null)
            {
                // A control with no matching user object ends any drag instead of starting one.
                EndDrag(sender, e);
                return;
            }

            SelectedObject = o;
            DraggedControl = ctrl;
            InteractionMode = DragMode.ShouldMove;
            DragOrigin = mousePos;
            // Canvas.GetLeft and GetTop give NaN if the control never had Left or Top set.
            ElementOrigin.X = Canvas.GetLeft(ctrl);
            ElementOrigin.Y = Canvas.GetTop(ctrl);
            Mouse.OverrideCursor = Cursors.ScrollAll;
        }

        private void OnMouseDownOnMoveHandle(object sender, MouseButtonEventArgs e)
        {
            Point mousePos = Mouse.GetPosition(Canvas);

            if (mousePos.X < 0)
            {
                return;
            }

            if (mousePos.Y < 0)
            {
                return;
            }

            if (IsDragging)
            {
                return;
            }

            AdornedControl ctrl = sender as AdornedControl;
            if (ctrl == null)
            {
                return;
            }

            // Only one hover adorner stays visible: the previous control's adorner is hidden
            // before this one is shown.
            if (HoverAdorner != null && HoverAdorner != ctrl)
            {
                HoverAdorner.IsAdornerVisible = false;
            }

            HoverAdorner = ctrl;
            HoverAdorner.IsAdornerVisible = true;

            GUserObject o = FindUserObject(ctrl.Content as FrameworkElement);

            if (o == null)
            {
                EndDrag(sender, e);
                return;
            }

            SelectedObject = o;
            DraggedControl = ctrl;
            // Same state as BeginResize: a press on the move handle also sets the mode to
            // ShouldMove.
            InteractionMode = DragMode.ShouldMove;

            DragOrigin = mousePos;
            ElementOrigin.X = Canvas.GetLeft(ctrl);
            ElementOrigin.Y = Canvas.GetTop(ctrl);
            Mouse.OverrideCursor = Cursors.ScrollAll;
        }

        private void OnHandleMouseDown(object sender, MouseButtonEventArgs e)
        {
            Rectangle handle = sender as Rectangle;

            if (handle == null)
            {
                return;
            }

            // Assumes the handle sits in a panel inside ResizeAdornerContent inside a
            // FrameworkElementAdorner; any other parent chain throws.
            AdornedControl ctrl = (((handle.Parent as Panel).Parent as ResizeAdornerContent).Parent as FrameworkElementAdorner).AdornedElement as AdornedControl;

            DraggedControl = ctrl;

            GUserObject o = FindUserObject(ctrl.Content as FrameworkElement);

            // The handle's Name is the key into PanelsByName. That value names the active handle
            // and, cast to int, indexes ResizeCursors, so both tables must match the handle names.
            ActiveHandle = PanelsByName[handle.Name];
            InteractionMode = DragMode.ShouldResize;

            Mouse.OverrideCursor = ResizeCursors[(int)PanelsByName[handle.Name]];
            // The chosen resize cursor is kept in DragCursor as well as being set as the override.
            DragCursor = Mouse.OverrideCursor;

            DragOrigin = Mouse.GetPosition(Canvas);
            // The starting size comes from the user object's Size, while the starting position
            // comes from the control's place on the canvas.
            InitialSize.X = o.Size._Width;
            InitialSize.Y = o.Size._Height;
            ElementOrigin.X = Canvas.GetLeft(ctrl);
            ElementOrigin.Y = Canvas.GetTop(ctrl);

            SelectedObject = o;
            // Marking the press handled stops it reaching later handlers on the route as an
            // unhandled event.
            e.Handled = true;
        }

        #endregion Event Handlers
    }
}
