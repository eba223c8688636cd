/*
 * Restores the dashboard after deserialization, tears down what it owns, and moves or resizes the
 * selected user object on the canvas as the mouse is dragged. The mouse-move handler reads drag
 * state set elsewhere (InteractionMode, DragOrigin, ElementOrigin, InitialSize, ActiveHandle,
 * SelectedObject, DraggedControl), and EndDrag clears that state. Dispose unhooks both canvas
 * handlers and the property-change callbacks of the brush and tags documents, so no callbacks
 * reach a disposed dashboard.
 */
using ConfigSuite.Security;
using Graphics.Objects.Properties;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Point = System.Windows.Point;

namespace Graphics.Objects;

public partial class GDashboard : AbstractGObjectWithoutAction
{
    /// <summary>
    /// Runs after the fields are filled. Both permission configs are rebuilt on every
    /// deserialization, while tagsDocuments is created only if the stream left it null.
    /// </summary>
    [OnDeserialized]
    private void InitializeDeserialized(StreamingContext context)
    {
        m_oCanEsignPermissions = new GLocalSecurityConfig(EPermissionType.CanEsign);
        m_oCanEditDoActionPermissions = new GLocalSecurityConfig(EPermissionType.CanEditDoAction);
        tagsDocuments ??= new GDashboardTagsDocuments();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposed) return;

        // Only managed cleanup is done here, so a call with disposing false releases nothing.
        if (!disposing) return;

        if (UserObjects != null)
        {
            // Iterates over a snapshot so removals made through RemoveUserObject cannot disturb
            // the enumeration.
            List<GUserObject> userObjects = new(UserObjects);
            foreach (GUserObject userObject in userObjects)
            {
                RemoveUserObject(userObject, true);
            }

            UserObjects.Clear();
            userObjects.Clear();
        }

        if (backgroundBrush != null)
        {
            // Callbacks are detached before Dispose so the brush and its expression no longer call
            // back into this dashboard.
            backgroundBrush.UnregisterOnPropertyChanged(ProcessPropertyChanged);
            backgroundBrush.UnregisterOnPropertyChanging(ProcessPropertyChanging);

            if (backgroundBrush.Expression != null)
            {
                backgroundBrush.Expression.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                backgroundBrush.Expression.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                backgroundBrush.Expression.Dispose();
                backgroundBrush.Expression = null;
            }

            backgroundBrush.Dispose();
            backgroundBrush = null;
        }

        if (tagsDocuments != null)
        {
            tagsDocuments.UnregisterOnPropertyChanged(ProcessPropertyChanged);
            tagsDocuments.UnregisterOnPropertyChanging(ProcessPropertyChanging);
            tagsDocuments.Dispose();
            tagsDocuments = null;
        }

        if (Canvas is not null)
        {
            Canvas.PreviewMouseMove -= OnPreviewMouseMove;
            Canvas.PreviewMouseLeftButtonUp -= EndDrag;
            Canvas = null;
        }

        HandleImage = null;
        ThumbImage = null;
    }

    private void OnPreviewMouseMove(object sender, MouseEventArgs e)
    {
        // While IsDragging is set, this handler changes nothing.
        if (IsDragging)
            return;

        // Button released without EndDrag being called: resets the cursor and ends any selection,
        // passing null args, which EndDrag accepts.
        if (e.LeftButton != MouseButtonState.Pressed)
        {
            Mouse.OverrideCursor = null;
            if (SelectedObject != null)
                EndDrag(sender, null);
            return;
        }

        switch (InteractionMode)
        {
            case DragMode.ShouldMove:
                // The mouse offset from the drag start is added to the element's starting
                // position, e.g. start (100,100), mouse (130,90), element origin (20,40) gives
                // target (50,30).
                Point offset = Mouse.GetPosition(Canvas) - (Vector)DragOrigin;
                Point target = ElementOrigin + (Vector)offset;
                Mouse.OverrideCursor = Cursors.ScrollAll;
                GSize objectSize = SelectedObject.Size;
                // Clamping keeps the object inside the dashboard. Math.Max(0, ...) keeps the upper
                // bound from dropping below zero when the object is larger than the dashboard,
                // which would make Math.Clamp throw.
                target.X = Math.Clamp(target.X, 0, Math.Max(0, Size._Width - objectSize._Width));
                target.Y = Math.Clamp(target.Y, 0, Math.Max(0, Size._Height - objectSize._Height));
                Canvas.SetLeft(DraggedControl, target.X);
                Canvas.SetTop(DraggedControl, target.Y);
                ChangeIsDirty(true);
                break;

            case DragMode.ShouldResize:
                Point delta = Mouse.GetPosition(Canvas) - (Vector)DragOrigin;
                Mouse.OverrideCursor = DragCursor;
                if (delta.X == 0 && delta.Y == 0)
                    return;

                // Signs are flipped so that dragging away from the grabbed corner always grows the
                // size. BottomRight needs no flip.
                switch (ActiveHandle)
                {
                    case PanelEntry.TopLeft:
                        delta.X = -delta.X;
                        delta.Y = -delta.Y;
                        break;

                    case PanelEntry.TopRight:
                        delta.Y = -delta.Y;
                        break;

                    case PanelEntry.BottomLeft:
                        delta.X = -delta.X;
                        break;
                }

                Point requestedSize = InitialSize + (Vector)delta;
                // A floor of 1 keeps both scale factors positive.
                requestedSize.X = Math.Max(requestedSize.X, 1);
                requestedSize.Y = Math.Max(requestedSize.Y, 1);
                // Averaging both factors keeps the aspect ratio: from 100x50 with delta (40,0),
                // requested 140x50 gives scales 1.4 and 1.0, so scale 1.2 and size 120x60.
                double scaleX = requestedSize.X / InitialSize.X;
                double scaleY = requestedSize.Y / InitialSize.Y;
                double scale = (scaleX + scaleY) / 2;
                Point scaledSize = new Point(InitialSize.X * scale, InitialSize.Y * scale);
                // A step that would make either side smaller than 10 is ignored, and the last
                // applied size stays.
                if (scaledSize.X < 10 || scaledSize.Y < 10)
                    return;

                // For top or left handles the origin moves by the size change so the opposite edge
                // stays fixed, e.g. 100x50 scaled to 120x60 shifts the origin by (-20,-10).
                Point shift = InitialSize - (Vector)scaledSize;
                Point newPosition = ElementOrigin + (Vector)shift;
                GUserObject userObject = SelectedObject;
                if (!userObject.CanResize)
                    return;

                // Each case drops a step that would push the object past the dashboard edge. Only
                // the edges on the grabbed corner's side move the control: TopRight sets only top,
                // BottomLeft only left, BottomRight neither.
                switch (ActiveHandle)
                {
                    case PanelEntry.TopLeft:
                        if (newPosition.X < 0 || newPosition.Y < 0)
                            return;
                        Canvas.SetLeft(DraggedControl, newPosition.X);
                        Canvas.SetTop(DraggedControl, newPosition.Y);
                        userObject.UpdateSize(scaledSize.X, scaledSize.Y);
                        break;

                    case PanelEntry.TopRight:
                        if (ElementOrigin.X + scaledSize.X > Size._Width || newPosition.Y < 0)
                            return;
                        Canvas.SetTop(DraggedControl, newPosition.Y);
                        userObject.UpdateSize(scaledSize.X, scaledSize.Y);
                        break;

                    case PanelEntry.BottomRight:
                        Point corner = ElementOrigin + (Vector)scaledSize;
                        if (corner.X > Size._Width || corner.Y > Size._Height)
                            return;
                        userObject.UpdateSize(scaledSize.X, scaledSize.Y);
                        break;

                    case PanelEntry.BottomLeft:
                        if (newPosition.X < 0 || ElementOrigin.Y + scaledSize.Y > Size._Height)
                            return;
                        userObject.UpdateSize(scaledSize.X, scaledSize.Y);
                        Canvas.SetLeft(DraggedControl, newPosition.X);
                        break;
                }

                ChangeIsDirty(true);
                break;

            case DragMode.None:
                Mouse.OverrideCursor = null;
                break;
        }
    }

    private void EndDrag(object sender, MouseButtonEventArgs e)
    {
        // Null when called from the mouse-move handler. Leaving Handled false lets the button-up
        // event keep routing to other handlers.
        if (e != null) e.Handled = false;
        DraggedControl = null;
        SelectedObject = null;
        InteractionMode = DragMode.None;
        Mouse.OverrideCursor = null;
    }
}
