/*
 * Manages the view's public events and keeps the smart editor's anchor colours in step with the
 * smart configuration. Handlers for Saved and Selected are stored with lock-free compare-and-swap
 * loops, while Loaded subscriptions are discarded. Raising Selected passes a property container
 * for the document, built on first use and then reused. When a smart item is added to the content,
 * change notifications and property handlers are switched on, and every smart item is hooked so
 * that a brush edit recolours its anchors in the rich text box.
 */
namespace RecipeEditor
{
    using System;
    using Memento;
    using Editors;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Input;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Collections.Specialized;
    using global::RecipeEditor.Objects.Properties;
    using Windows = System.Windows;

    public partial class RecipeView : IView
    {
        /// <summary>
        /// Both accessors are empty, so subscribing or unsubscribing has no effect and no handler
        /// is kept.
        /// </summary>
        public event EventHandler Loaded
        {
            add { }
            remove { }
        }
        
        public event EventHandler Saved
        {
            // The combined delegate is stored only if savedHandlers still equals the snapshot
            // taken. If another thread changed the field meanwhile, CompareExchange returns the
            // newer value and the loop retries with it, so no concurrent subscription is lost.
            add
            {
                EventHandler eventHandler = savedHandlers;
                EventHandler comparand;
                do
                {
                    comparand = eventHandler;
                    eventHandler = System.Threading.Interlocked.CompareExchange(ref savedHandlers, comparand + value, comparand);
                } while (eventHandler != comparand);
            }
            // Uses the same retry loop as add, removing value from the current invocation list.
            remove
            {
                EventHandler eventHandler = savedHandlers;
                EventHandler comparand;
                do
                {
                    comparand = eventHandler;
                    eventHandler = System.Threading.Interlocked.CompareExchange(ref savedHandlers, comparand - value, comparand);
                } while (eventHandler != comparand);
            }
        }

        public event MouseButtonEventHandler Selected
        {
            // Follows the same compare-and-swap pattern as Saved, applied to selectedHandlers.
            add
            {
                MouseButtonEventHandler mouseButtonEventHandler = selectedHandlers;
                MouseButtonEventHandler comparand;
                do
                {
                    comparand = mouseButtonEventHandler;
                    mouseButtonEventHandler = System.Threading.Interlocked.CompareExchange(ref selectedHandlers, comparand + value, comparand);
                } while (mouseButtonEventHandler != comparand);
            }
            remove
            {
                MouseButtonEventHandler mouseButtonEventHandler = selectedHandlers;
                MouseButtonEventHandler comparand;
                do
                {
                    comparand = mouseButtonEventHandler;
                    mouseButtonEventHandler = System.Threading.Interlocked.CompareExchange(ref selectedHandlers, comparand - value, comparand);
                } while (mouseButtonEventHandler != comparand);
            }
        }

        public Kernel.Messages.EditorReference LateHighlight
        {
            get => lateHighlight;
            set
            {
                lateHighlight = value;
            }
        }
        
        /// <summary>
        /// The document's property container is the sender and the event args are null, so handlers
        /// must not depend on e.
        /// </summary>
        public void OnSelected()
        {
            if (selectedHandlers == null)
                return;

            selectedHandlers(getPropertyForDoc(), null);
        }

        /// <summary>
        /// Raises Selected exactly as the parameterless overload does, and e plays no part in the
        /// call.
        /// </summary>
        public void OnSelected(Editors.BoolEventArgs e)
        {
            if (selectedHandlers == null)
                return;

            selectedHandlers(getPropertyForDoc(), null);
        }

        /// <summary>
        /// Built once from the view's document and cached, so every later Selected event hands out
        /// the same instance.
        /// </summary>
        public IPropertyContainer getPropertyForDoc()
        {
            if (docPropertyContainer == null)
                docPropertyContainer = new RecipeDocProperty((RecipeDocument)((IView)this).Document);
            
            return docPropertyContainer;
        }

        private void ProcessContentChange(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only additions matter, and for any other action no registration happens.
            if (e.Action != NotifyCollectionChangedAction.Add)
                return;

            if (e.NewItems.Count > 0)
            {
                // Only the first new item is checked, and if it is not a SmartItem the method
                // stops before the registration loop.
                if (!(e.NewItems[0] is SmartItem))
                    return;

                Settings.SmartConfig.SetNotficationChanges();
                Settings.SmartConfig.RegisterOnPropertyChanging(ProcessPropertyChanging);
                Settings.SmartConfig.RegisterOnPropertyChanged(ProcessPropertyChanged);
            }

            // Runs on every Add, including one with no new items, attaching the recolour callback
            // to each current smart item.
            foreach (var smartItem in Settings.SmartConfig.SmartItems)
                smartItem.RegisterBrushEditorEvent(reSetBackgroundColor);
        }

        private void reSetBackgroundColor(SmartItem sItem, Brush newBrush, AnchorItem item = null)
        {
            if (sItem == null)
                return;

            if (item != null)
                recipeDocument.SetAnchorBackgroundColor(item.Line + sItem.Line, null, item.Token, rtbSmartEditor, false);
            else if (!string.IsNullOrEmpty(sItem.ValueAnchored))
                recipeDocument.ColorAnchors(true, rtbSmartEditor, sItem, newBrush == null ? "Remove" : "Changed");
        }
    }
}
