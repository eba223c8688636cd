/*
 * Handles input for a script editor control. Pressing Enter on the tab strip refreshes the current
 * tab's state. A selection change in either of two lists passes the chosen graphic object, or the
 * enclosing GView when the item has no component, to selectGraphicObjectHandler and then displays
 * it. PropertyChanged subscriptions live in the shared propertyChangedHandler field, which is
 * updated without locks. The canChangeSelectedLogicsValue flag is lowered around each handler call
 * and raised again afterwards, while isGraphTabEnabled is true only while RefreshTabState runs.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Input;
using Graphics.Objects;
using WPFHelpers;

namespace Graphics
{
    public partial class ScriptObject : UserControl, ITextEditor, INotifyPropertyChanged, IDisposable
    {
        void OnTabKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Enter)
            {
                return;
            }
            // When the flag is false, it is raised only for the duration of the refresh. The reset
            // below runs on every Enter press, so the flag is always false on exit, even if it was
            // true on entry.
            if (!isGraphTabEnabled)
            {
                isGraphTabEnabled = true;
                // The as cast yields null when nothing is selected or the selected item is not a
                // TabItem, and RefreshTabState then receives null.
                RefreshTabState(tabControl1.SelectedItem as TabItem);
            }
            isGraphTabEnabled = false;
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler current = propertyChangedHandler;
                PropertyChangedEventHandler previous;
                do
                {
                    previous = current;
                    PropertyChangedEventHandler combined = (PropertyChangedEventHandler)Delegate.Combine(previous, value);
                    // CompareExchange stores the combined delegate only if the field still holds
                    // previous. Otherwise it returns the newer value, and the loop retries with
                    // it, so a concurrent subscription is not lost.
                    current = Interlocked.CompareExchange(ref propertyChangedHandler, combined, previous);
                }
                while (current != previous);
            }
            remove
            {
                PropertyChangedEventHandler current = propertyChangedHandler;
                PropertyChangedEventHandler previous;
                do
                {
                    previous = current;
                    // Delegate.Remove returns null once the last handler is removed, which leaves
                    // the field null, as OnPropertyChanged2 expects when there are no subscribers.
                    PropertyChangedEventHandler reduced = (PropertyChangedEventHandler)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange(ref propertyChangedHandler, reduced, previous);
                }
                while (current != previous);
            }
        }

        void OnPropertyChanged2(String propertyName)
        {
            if (propertyChangedHandler != null)
            {
                propertyChangedHandler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        void OnGraphicItemSelectionChanged(object sender, SelectionChangedEventArgs args)
        {
            // Only the first added item is used. A change that only removes items has an empty
            // AddedItems and does nothing here, but it is still marked handled below.
            if (canFireSelectionChangedValue && args.AddedItems.Count > 0)
            {
                // The cast throws InvalidCastException if the list holds anything other than a
                // GraphicItem.
                IGraphicObject graphicObject = ((GraphicItem)args.AddedItems[0]).Component;
                if (((GraphicItem)args.AddedItems[0]).Component != null)
                {
                    // Without a handler, a component item is neither reported nor displayed.
                    if (selectGraphicObjectHandler != null)
                    {
                        // Writing the field bypasses the CanChangeSelectedLogics setter, whereas
                        // the Focus call below toggles the property itself.
                        canChangeSelectedLogicsValue = false;
                        selectGraphicObjectHandler.Invoke(graphicObject, new EventArgs());
                        canChangeSelectedLogicsValue = true;
                        if (graphicObject != null)
                        {
                            DisplayGraphicObject(graphicObject, true);
                            if (graphicObject is AbstractGObjectWithAction)
                            {
                                CanChangeSelectedLogics = false;
                                textBoxtabItemOBJ_MouseRightUp.Focus();
                                CanChangeSelectedLogics = true;
                            }
                        }
                    }
                }
                else
                {
                    // An item without a component stands for the view. The nearest GView ancestor
                    // in the visual tree is reported, and the handler is invoked even when no
                    // ancestor is found and view is null.
                    GView view = WPFHelper.GetVisualParent<GView>(this);
                    canChangeSelectedLogicsValue = false;
                    selectGraphicObjectHandler?.Invoke(view, new EventArgs());
                    canChangeSelectedLogicsValue = true;
                    if (view != null)
                    {
                        DisplayViewObject(view);
                        InitializeGViewFocusedTextArea();
                    }
                }
            }
            // Marking the event handled stops SelectionChanged from routing to ancestor selectors,
            // even when nothing was done.
            args.Handled = true;
        }

        void OnViewSelectionChanged(object sender, SelectionChangedEventArgs args)
        {
            // The body is identical to OnGraphicItemSelectionChanged, so a change to one takes
            // effect for only that list unless it is repeated in the other.
            if (canFireSelectionChangedValue && args.AddedItems.Count > 0)
            {
                IGraphicObject graphicObject = ((GraphicItem)args.AddedItems[0]).Component;
                if (((GraphicItem)args.AddedItems[0]).Component != null)
                {
                    if (selectGraphicObjectHandler != null)
                    {
                        canChangeSelectedLogicsValue = false;
                        selectGraphicObjectHandler.Invoke(graphicObject, new EventArgs());
                        canChangeSelectedLogicsValue = true;
                        if (graphicObject != null)
                        {
                            DisplayGraphicObject(graphicObject, true);
                            if (graphicObject is AbstractGObjectWithAction)
                            {
                                CanChangeSelectedLogics = false;
                                textBoxtabItemOBJ_MouseRightUp.Focus();
                                CanChangeSelectedLogics = true;
                            }
                        }
                    }
                }
                else
                {
                    GView view = WPFHelper.GetVisualParent<GView>(this);
                    canChangeSelectedLogicsValue = false;
                    selectGraphicObjectHandler?.Invoke(view, new EventArgs());
                    canChangeSelectedLogicsValue = true;
                    if (view != null)
                    {
                        DisplayViewObject(view);
                        InitializeGViewFocusedTextArea();
                    }
                }
            }
            args.Handled = true;
        }
    }
}
