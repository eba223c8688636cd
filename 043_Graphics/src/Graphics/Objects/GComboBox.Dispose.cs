/*
 * Releases what a combo box graphic object holds when it is disposed. Dispose(bool) runs its body
 * at most once, guarded by the disposed flag. With disposing true it disposes tag items and tags,
 * then detaches per-item tag property subscriptions while the per-item event map still exists, and
 * only then empties that map and the plain item collections. Each property object has this
 * object's change handlers removed, plus expression handlers where it has any, before it is
 * disposed and nulled. The WPF combo box's event handlers are detached last, then base Dispose
 * runs and the flag is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Windows;
using Kernel.Tag;
using Graphics.Objects.Properties;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using ConfigSuite;
using System.Collections.Specialized;
using Memento;
using Kernel;

namespace Graphics.Objects
{
    public partial class GComboBox : AbstractGObjectWithActionRotatable, ICloneable, IEventHandler, INumberOfDecimals
    {
        /// <summary>
        /// Standard dispose pattern override: disposing true means a Dispose call, false means
        /// finalization, where only the base class part runs here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // A repeated call returns at once, so no field is unregistered or disposed twice.
            if (disposed) return;
            // Managed fields are touched only on the Dispose path; during finalization they may
            // already be gone, so that path skips straight to the base call.
            if (disposing)
            {
				// Each tag item is disposed before the list is cleared, so the list never holds
				// disposed entries; an empty list skips that work, and the field is nulled either
				// way.
				if (tagItems != null)
				{
					if (tagItems.Count > 0)
					{
						foreach (GComboBoxTagItem item in tagItems) item.Dispose();
						tagItems.Clear();
					}
					tagItems = null;
				}
				if (tagList != null)
				{
					if (tagList.Count > 0)
					{
						foreach (GComboBoxTag tag in tagList) tag.Dispose();
						tagList.Clear();
					}
					tagList = null;
				}
				// This block must run before itemEvents is emptied below, because each entry's
				// subscription is matched against the event stored for the same runtime item.
				if (itemTagProperties != null)
				{
					// Takes the first pair and removes it on each pass instead of using foreach,
					// since removing from a Dictionary while enumerating it throws
					// InvalidOperationException.
					while (itemTagProperties.Count > 0)
					{
						KeyValuePair<GComboBoxRuntimeItem, ITagProperty> r = itemTagProperties.ElementAt(0);
						// Items with no entry in itemEvents are removed without a Subscribe call;
						// the false arguments are passed with that item's event.
						if (itemEvents != null && itemEvents.ContainsKey(r.Key))
							itemTagProperties[r.Key].Subscribe(itemEvents[r.Key], false, false);
						itemTagProperties.Remove(r.Key);
					}
					itemTagProperties = null;
				}
				if (itemEvents != null)
				{
					while (itemEvents.Count > 0)
					{
						KeyValuePair<GComboBoxRuntimeItem, IEvent> p = itemEvents.ElementAt(0);
						// Each removal holds the dictionary's own monitor.
						lock (itemEvents)
						{
							itemEvents.Remove(p.Key);
						}
					}
					itemEvents = null;
				}
				// hookedItems, runtimeItems and pendingItems are only cleared and dropped; their
				// elements are not disposed here.
				if (hookedItems != null)
				{
					hookedItems.Clear();
					hookedItems = null;
				}
				if (runtimeItems != null)
				{
					runtimeItems.Clear();
					runtimeItems = null;
				}
				if (pendingItems != null)
				{
					pendingItems.Clear();
					pendingItems = null;
				}
                // Every property object below follows one order: remove both handlers, dispose,
                // null. A freshly built delegate can match the one registered earlier because .NET
                // delegate equality compares target and method, not instance.
                if (font != null)
                {
                    font.UnregisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(ProcessPropertyChanged));
                    font.UnregisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(ProcessPropertyChanging));
                    font.Dispose();
                    font = null;
                }
                if (selectionChanged != null)
                {
                    selectionChanged.UnregisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(ProcessPropertyChanged));
                    selectionChanged.UnregisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(ProcessPropertyChanging));
                    selectionChanged.Dispose();
                    selectionChanged = null;
                }
                if (cornerRadius != null)
                {
                    cornerRadius.UnregisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(ProcessPropertyChanged));
                    cornerRadius.UnregisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(ProcessPropertyChanging));
                    cornerRadius.Dispose();
                    cornerRadius = null;
                }
                if (foreground != null)
                {
                    foreground.UnregisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(ProcessPropertyChanged));
                    foreground.UnregisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(ProcessPropertyChanging));
                    // The expression's handlers, including AcceptExpression, are removed and it is
                    // disposed and cleared before the owning property is disposed; a property
                    // without an expression skips this step.
                    if (foreground.Expression != null)
                    {
                        foreground.Expression.UnregisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(ProcessPropertyChanged));
                        foreground.Expression.UnregisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(ProcessPropertyChanging));
                        foreground.Expression.UnregisterOnAcceptExpressionValueEvent(new AcceptExpressionValueHandler(AcceptExpression));
                        foreground.Expression.Dispose();
                        foreground.Expression = null;
                    }
                    foreground.Dispose();
                    foreground = null;
                }
                if (background != null)
                {
                    background.UnregisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(ProcessPropertyChanged));
                    background.UnregisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(ProcessPropertyChanging));
                    if (background.Expression != null)
                    {
                        background.Expression.UnregisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(ProcessPropertyChanged));
                        background.Expression.UnregisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(ProcessPropertyChanging));
                        background.Expression.UnregisterOnAcceptExpressionValueEvent(new AcceptExpressionValueHandler(AcceptExpression));
                        background.Expression.Dispose();
                        background.Expression = null;
                    }
                    background.Dispose();
                    background = null;
                }
                if (highlightItem != null)
                {
                    highlightItem.UnregisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(ProcessPropertyChanged));
                    highlightItem.UnregisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(ProcessPropertyChanging));
                    if (highlightItem.Expression != null)
                    {
                        highlightItem.Expression.UnregisterOnAcceptExpressionValueEvent(new AcceptExpressionValueHandler(AcceptExpression));
                        highlightItem.Expression.UnregisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(ProcessPropertyChanged));
                        highlightItem.Expression.UnregisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(ProcessPropertyChanging));
                        highlightItem.Expression.Dispose();
                        highlightItem.Expression = null;
                    }
                    highlightItem.Dispose();
                    highlightItem = null;
                }
                if (selectedText != null)
                {
                    selectedText.UnregisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(ProcessPropertyChanged));
                    selectedText.UnregisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(ProcessPropertyChanging));
                    // For selectedText, AcceptExpression is unregistered on the property itself
                    // rather than on an Expression, and the same holds for selectedIndex_ below.
                    selectedText.UnregisterOnAcceptExpressionValueEvent(new AcceptExpressionValueHandler(AcceptExpression));
                    selectedText.Dispose();
                    selectedText = null;
                }
                if (selectedIndex_ != null)
                {
                    selectedIndex_.UnregisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(ProcessPropertyChanged));
                    selectedIndex_.UnregisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(ProcessPropertyChanging));
                    selectedIndex_.UnregisterOnAcceptExpressionValueEvent(new AcceptExpressionValueHandler(AcceptExpression));
                    selectedIndex_.Dispose();
                    selectedIndex_ = null;
                }
                if (inputEnabled != null)
                {
                    inputEnabled.UnregisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(ProcessPropertyChanged));
                    inputEnabled.UnregisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(ProcessPropertyChanging));
                    inputEnabled.Dispose();
                    inputEnabled = null;
                }
                if (itemsList != null)
                {
                    // Items can be null, so the collection-changed handler is removed only when
                    // the collection exists.
                    if ((itemsList.Items != null)) itemsList.Items.UnregisterOnCollectionChanged(new System.Collections.Specialized.NotifyCollectionChangedEventHandler(OnItemsChanged));
                    // Also removes the two callbacks the list calls back into, SetRuntimeReady and
                    // GetScreenTags, before the list is disposed.
                    itemsList.UnregisterUpdateItems(new Graphics.Objects.Properties.GItemList.UpdateItems(SetRuntimeReady));
                    itemsList.UnregisterGetScreenTag(new Graphics.Objects.Properties.GItemList.ScreenTags(GetScreenTags));
                    itemsList.UnregisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(ProcessPropertyChanged));
                    itemsList.UnregisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(ProcessPropertyChanging));
                    itemsList.Dispose();
                    itemsList = null;
                }
                if (numberOfDecimals != null)
                {
                    numberOfDecimals.UnregisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(ProcessPropertyChanged));
                    numberOfDecimals.UnregisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(ProcessPropertyChanging));
                    numberOfDecimals.Dispose();
                    numberOfDecimals = null;
                }
				if (comboItems != null)
				{
					// Each slot is nulled after its item is disposed, then the list is cleared and
					// dropped; only the PropertyChanged handler is removed from these items.
					for (int g = 0; g < comboItems.Count; g++)
					{
						comboItems[g].UnregisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(ProcessPropertyChanged));
						comboItems[g].Dispose();
						comboItems[g] = null;
					}
					comboItems.Clear();
					comboItems = null;
				}
				// The grid and label are only dropped; they are neither disposed nor detached from
				// any parent.
				if (layoutGrid != null)
				{
					layoutGrid = null;
				}
				if (captionLabel != null)
				{
					captionLabel = null;
				}
				if (comboBox != null)
				{
					// Items and Style are reset before the four event handlers are detached; the
					// handlers are removed with new delegates, which match by target and method.
					comboBox.Items.Clear();
					comboBox.Style = null;
					comboBox.SelectionChanged -= new System.Windows.Controls.SelectionChangedEventHandler(OnSelectionChanged);
					comboBox.PreviewKeyUp -= new System.Windows.Input.KeyEventHandler(OnEditorKeyDown);
					comboBox.PreviewLostKeyboardFocus -= new KeyboardFocusChangedEventHandler(OnKeyboardFocusChanged);
					comboBox.DropDownOpened -= new EventHandler(OnDropDownOpened);
					comboBox = null;
				}
			}
			// The base class runs its own cleanup on both paths; disposed is set only after it
			// returns, so an exception there leaves the flag false.
			base.Dispose(disposing);
			disposed = true;
		}
    }
}
