/*
 * Part of the runtime graphic window. It opens a graphic with a single tag, tells the document
 * when a graphic opens, raises property-change notifications and adds or removes a child
 * document's hot keys. Mouse presses and moves record the last user interaction time. When the
 * project setting allows events to fall through objects, each mouse move hit-tests the window's
 * visual tree. MyHitTestResult collects every action object under the pointer into actionObjects,
 * and the cursor becomes a hand if any of them has a usable action.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using ConfigSuite.ProjectSettings;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Graphics.Objects.ScriptObjects;
using Kernel;
using Kernel.Tag;
using Editors;

namespace Graphics
{
    /// <summary>
    /// Represents a wpf window to display a runtime interface for
    /// a graphic document
    /// </summary>
    public partial class GRuntimeView : Window, IGWindow
    {
        public void OpenGraphic(string graphic, string tag)
        {
            // Puts the single tag under the key "_default_" so the dictionary overload can handle
            // it like any other tag set.
            Dictionary<string, string> defaultTag = new() { { "_default_" , tag } };
            OpenGraphic(graphic, defaultTag);
        }
        public void OpenGraphic(string graphic, ScriptTagWrapper tag)
        {
            Dictionary<string, ScriptTagWrapper> defaultTag = new() { { "_default_", tag } };
            OpenGraphic(graphic, defaultTag);
        }

        public void OnOpen()
        {
            document.OnOpenGraphic();
        }

        public event PropertyChangedEventHandler? PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler? current = propertyChangedHandler;
                PropertyChangedEventHandler? previous;
                // CompareExchange stores the combined delegate only if the field still holds
                // previous. If another thread changed it in between, current gets that newer value
                // and the loop combines again, so no subscription is lost.
                do
                {
                    previous = current;
                    PropertyChangedEventHandler? combined = (PropertyChangedEventHandler?)Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange(ref propertyChangedHandler, combined, previous);
                } while (current != previous);
            }
            remove
            {
                PropertyChangedEventHandler? current = propertyChangedHandler;
                PropertyChangedEventHandler? previous;
                do
                {
                    previous = current;
                    // Uses the same retry loop as add, so a removal made at the same time as
                    // another change is not overwritten.
                    PropertyChangedEventHandler? reduced = (PropertyChangedEventHandler?)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange(ref propertyChangedHandler, reduced, previous);
                } while (current != previous);
            }
        }

        protected void SetChanged(string name)
        {
            // With no subscribers the field is null and no event is raised.
            if (propertyChangedHandler != null)
                propertyChangedHandler(this, new PropertyChangedEventArgs(name));
        }

        public void AddChildDocumentHotKeys(GDocument child)
        {
            if (child == null) return;
            // The child document writes its hot keys into this window's hotKeyBindings. A null
            // child is ignored.
            child.GetRegisteredHotKeys(hotKeyBindings);
        }
        public void RemoveChildDocumentHotKeys(GDocument child)
        {
            if (child == null) return;
            child.RemoveRegisteredHotKeys(hotKeyBindings);
        }

        #region private methods
        void OnMouseButtonPressed(object sender, MouseButtonEventArgs e)
        {
            ViewerTagManager.LastUserInteraction = DateTime.Now;
        }

        void OnMouseMoveHitTest(object sender, MouseEventArgs e)
        {
            // restart timer
            ViewerTagManager.LastUserInteraction = DateTime.Now;

            // With the setting off, the method returns right after the time stamp and leaves the
            // cursor unchanged.
            if (!ProjectSettingsHandler.EventFallThroughObjects)
                return;

            // The hit-test callback only appends, so the list must be cleared or objects from the
            // last move would still count.
            actionObjects.Clear();
            // Retrieve the coordinate of the mouse position.
            Point pt = Mouse.GetPosition(this);
            // Perform the hit test against a given portion of the visual object tree.
            VisualTreeHelper.HitTest(this, null, new HitTestResultCallback(MyHitTestResult), new PointHitTestParameters(pt));

            // set up cursor...
            if (actionObjects.Count > 0)
            {
                // there migth be objects with actions
                foreach (AbstractGObjectWithAction gObject in actionObjects)
                {
                    // A button counts only while visible. If its type is "Action" its ButtonAction
                    // code decides, otherwise its own code does. Any other object counts if it has
                    // code, and a label without code counts if its Url expression is not empty.
                    bool hasValidActions = false;
                    if (gObject is GButton button)
                    {
                        if (button.VisibilityValue == Visibility.Visible)
                        {
                            if (button.ButtonAction.ButtonType.SelectedValue.Equals("Action"))
                                hasValidActions = button.ButtonAction.hasCode();
                            else
                                hasValidActions = gObject.hasCode();
                        }
                    } else if (gObject.hasCode())
                    {
                        hasValidActions = true;
                    } else if (gObject is GLabel label)
                    {
                        hasValidActions = !string.IsNullOrEmpty(label.Url.Expression);
                    }

                    if (hasValidActions)
                    {
                        // The first qualifying object sets the hand cursor and ends the method, so
                        // the arrow reset below is skipped.
                        e.MouseDevice.OverrideCursor = Cursors.Hand;
                        return;
                    }
                }
            }

            // Reached when no object under the pointer has a usable action.
            if (e.MouseDevice.OverrideCursor != Cursors.Arrow)
                e.MouseDevice.OverrideCursor = Cursors.Arrow;
        }

        public HitTestResultBehavior MyHitTestResult(HitTestResult result)
        {
            if (result.VisualHit is FrameworkElement element)
            {
                // Action objects are found through the element's Tag. Returning Continue keeps the
                // hit test going through overlapping visuals, so objects beneath the topmost one
                // are also collected.
                if (element.Tag is AbstractGObjectWithAction) actionObjects.Add(element.Tag as AbstractGObjectWithAction);
            }

            return HitTestResultBehavior.Continue;
        }
        #endregion
    }
}
