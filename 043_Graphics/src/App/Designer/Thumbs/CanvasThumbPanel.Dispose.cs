/*
 * Tears down a canvas thumb panel. When Dispose is called with disposing true, it unhooks the
 * thumb's load and drag handlers on the element's dispatcher thread. It then disposes the owned
 * property snapshot, saved location, size, bound position, saved points and state stack entries,
 * and drops references to the panel's visuals and helpers. The isDisposed flag makes later calls
 * return at once. A small helper forwards panel layout adjustment to the view, so it depends on
 * view not yet being cleared.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace App.Designer.Thumbs
{
    internal partial class CanvasThumbPanel : Graphics.Objects.Thumbs.ControlThumb, IDisposable
    {

        protected delegate void ActionCallback();
        public void Dispose(bool disposing)
        {
            // Once the flag is set, repeated calls do nothing.
            if (isDisposed)
                return;
            if (disposing)
            {
                try
                {
                    // Invoke runs the detach synchronously on the thread that owns this element,
                    // because WPF elements may only be changed from that thread. Any exception is
                    // ignored so the rest of the teardown still runs.
                    base.Dispatcher.Invoke(new System.Action(DetachEventHandlers));
                }
                catch (System.Exception)
                {
                }
                backgroundBrush = null;
                adorner = null;
                OwnerElement = null;
                GraphicObject = null;
                canvas = null;
                dynamicCanvas = null;
                centerThumb = null;
                // The snapshot is cast to AbstractPropertyContainer to reach its Dispose before
                // the reference is dropped.
                if (locationSnapshot != null)
                {
                    ((Editors.AbstractPropertyContainer)locationSnapshot).Dispose();
                    locationSnapshot = null;
                }
                if (SavedLocation != null)
                {
                    SavedLocation.Dispose();
                    SavedLocation = null;
                }
                if (SavedSize != null)
                {
                    SavedSize.Dispose();
                    SavedSize = null;
                }
                if (boundPosition != null)
                {
                    boundPosition.Dispose();
                    boundPosition = null;
                }
                if (SavedPoints != null)
                {
                    // Drains the list from the front, disposing each entry before removing it.
                    // With three points, this loop makes three passes and the list ends empty.
                    while (SavedPoints.Count > 0)
                    {
                        SavedPoints[0].Dispose();
                        SavedPoints[0] = null;
                        SavedPoints.RemoveAt(0);
                    }
                    SavedPoints.Clear();
                    SavedPoints = null;
                }
                ThumbElement = null;
                ExtraData = null;
                PendingValue = null;
                ShapeTranslate = null;
                if (StateStack != null)
                {
                    // The state stack is drained the same way: dispose the first entry, then
                    // remove it.
                    while (StateStack.Count > 0)
                    {
                        StateStack[0].Dispose();
                        StateStack[0] = null;
                        StateStack.RemoveAt(0);
                    }
                    StateStack.Clear();
                    StateStack = null;
                }
                if (contextBackup != null)
                {
                    contextBackup.Dispose();
                    contextBackup = null;
                }
                layoutRoot = null;
                cursorInfo = null;
                view = null;
            }
            // The flag is set even when disposing is false; in that case no member is released.
            isDisposed = true;
        }
        private void AdjustPanelLayout()
        {
            // Dereferences view, which Dispose sets to null.
            view.AdjustPanel();
        }
        private void DetachEventHandlers()
        {
            // Removing a freshly created delegate works because delegate equality compares target
            // and method, so it matches a handler added the same way.
            this.Loaded -= new System.Windows.RoutedEventHandler(this.OnLoaded);
            this.DragStarted -= new System.Windows.Controls.Primitives.DragStartedEventHandler(this.OnDragStarted);
            this.DragDelta -= new System.Windows.Controls.Primitives.DragDeltaEventHandler(this.HandleDragDelta);
            this.DragCompleted -= new System.Windows.Controls.Primitives.DragCompletedEventHandler(this.OnThumbDragCompleted);
        }
    }
}
