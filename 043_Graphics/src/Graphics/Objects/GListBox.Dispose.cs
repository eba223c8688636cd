/*
 * Releases everything a list box graphic object holds when it is disposed, through a single
 * Dispose override. A disposed flag makes the work run at most once. When disposing is true, it
 * disposes the subscribed items and tags and unsubscribes dynamic-size tag properties from their
 * stored events. It then detaches this object's property-changed, property-changing and
 * expression-accept handlers from each property wrapper before disposing that wrapper, and
 * releases the WPF ListBox. Every field is set to null after release, and the base class cleanup
 * runs last, before the flag is set.
 */
namespace Graphics.Objects
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Kernel.Tag;
    using SWTB.SymbolFactory.API;
    using Path = System.IO.Path;

    internal partial class GListBox : AbstractGObjectWithActionRotatable, ICloneable, IEventHandler,
        Properties.INumberOfDecimals
    {
        /// <summary>
        /// Only the disposing branch touches the owned objects. When disposing is false, just the
        /// base cleanup runs and the flag is set.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // A repeated call returns here, so base.Dispose and the per-field teardown never run
            // twice.
            if (disposed)
                return;

            if (disposing)
            {
                // Each subscribed item is disposed before the list is cleared and dropped. The
                // Count check only skips the loop for an empty list, since Clear works either way.
                if (m_lSubscribedItems != null)
                {
                    if (m_lSubscribedItems.Count > 0)
                    {
                        foreach (var oItem in m_lSubscribedItems)
                            oItem.Dispose();
                    }
                    m_lSubscribedItems.Clear();
                    m_lSubscribedItems = null;
                }

                if (m_lSubscribedTags != null)
                {
                    if (m_lSubscribedTags.Count > 0)
                    {
                        foreach (var item in m_lSubscribedTags)
                            item.Dispose();
                    }
                    m_lSubscribedTags.Clear();
                    m_lSubscribedTags = null;
                }

                // This block must run before m_deDynamicEvents is drained below, because the event
                // lookup here depends on it. Swapping the two blocks would skip every Subscribe
                // call. Example: with entries A and B where only A has a stored event, the loop
                // calls Subscribe for A, removes A, then removes B with no call and stops at Count
                // 0.
                if (m_dpDynamicSize != null)
                {
                    if (m_dpDynamicSize.Count > 0)
                    {
                        while (m_dpDynamicSize.Count > 0)
                        {
                            // The loop reads the first entry with ElementAt(0) instead of using
                            // foreach, because removing entries during a foreach would break the
                            // enumerator.
                            KeyValuePair<GListBoxRuntimeItem, ITagProperty> de = m_dpDynamicSize.ElementAt(0);
                            // Subscribe is called with the item's stored event and both flags
                            // false, and only when an event exists for that runtime item.
                            if (m_deDynamicEvents != null && m_deDynamicEvents.ContainsKey(de.Key))
                                m_dpDynamicSize[de.Key].Subscribe(m_deDynamicEvents[de.Key], false, false);
                            m_dpDynamicSize.Remove(de.Key);
                        }
                    }

                    // At this point the dictionary is already empty, so only the reference is
                    // dropped.
                    m_dpDynamicSize = null;
                }

                if (m_deDynamicEvents != null)
                {
                    if (m_deDynamicEvents.Count > 0)
                    {
                        // The dictionary is drained front to back in the same way, with each
                        // removal made while holding the dictionary's own monitor.
                        while (m_deDynamicEvents.Count > 0)
                        {
                            KeyValuePair<GListBoxRuntimeItem, IEvent> de = m_deDynamicEvents.ElementAt(0);
                            lock (m_deDynamicEvents)
                                m_deDynamicEvents.Remove(de.Key);
                        }
                    }

                    m_deDynamicEvents = null;
                }

                // The runtime item lists are only cleared. Their elements are not disposed here.
                if (_runtimeItems != null)
                {
                    _runtimeItems.Clear();
                    _runtimeItems = null;
                }

                if (_removedRuntimeItems != null)
                {
                    _removedRuntimeItems.Clear();
                    _removedRuntimeItems = null;
                }

                if (_removedItems != null)
                {
                    _removedItems.Clear();
                    _removedItems = null;
                }

                // Each property wrapper gets the same treatment: both handlers are detached before
                // Dispose, so the wrapper no longer points back at this object's methods, and then
                // the field is nulled.
                if (_esign != null)
                {
                    _esign.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    _esign.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    _esign.Dispose();
                    _esign = null;
                }

                if (_selectionChanged != null)
                {
                    _selectionChanged.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    _selectionChanged.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    _selectionChanged.Dispose();
                    _selectionChanged = null;
                }

                if (_cornerRadius != null)
                {
                    _cornerRadius.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    _cornerRadius.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    _cornerRadius.Dispose();
                    _cornerRadius = null;
                }

                if (_foreground != null)
                {
                    _foreground.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    _foreground.UnregisterOnPropertyChanging(ProcessPropertyChanging);

                    // The color property can carry an optional expression. Its three handlers,
                    // including AcceptExpression, are detached and the expression is disposed and
                    // cleared before the owning property itself is disposed.
                    if (_foreground.Expression != null)
                    {
                        _foreground.Expression.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        _foreground.Expression.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        _foreground.Expression.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
                        _foreground.Expression.Dispose();
                        _foreground.Expression = null;
                    }

                    _foreground.Dispose();
                    _foreground = null;
                }

                if (_background != null)
                {
                    _background.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    _background.UnregisterOnPropertyChanging(ProcessPropertyChanging);

                    // Same treatment as the foreground: the expression goes first, then the
                    // background property.
                    if (_background.Expression != null)
                    {
                        _background.Expression.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        _background.Expression.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        _background.Expression.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
                        _background.Expression.Dispose();
                        _background.Expression = null;
                    }

                    _background.Dispose();
                    _background = null;
                }

                if (_highlightItem != null)
                {
                    _highlightItem.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    _highlightItem.UnregisterOnPropertyChanging(ProcessPropertyChanging);

                    // The highlight expression detaches the same three handlers, with
                    // AcceptExpression listed first. The order makes no difference because all
                    // three are removed before Dispose.
                    if (_highlightItem.Expression != null)
                    {
                        _highlightItem.Expression.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
                        _highlightItem.Expression.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        _highlightItem.Expression.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        _highlightItem.Expression.Dispose();
                        _highlightItem.Expression = null;
                    }

                    _highlightItem.Dispose();
                    _highlightItem = null;
                }

                // The selected-text and selected-index expressions belong to this object directly
                // rather than to a property, and are torn down with their three handlers.
                if (m_exprSelectedText != null)
                {
                    m_exprSelectedText.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    m_exprSelectedText.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    m_exprSelectedText.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
                    m_exprSelectedText.Dispose();
                    m_exprSelectedText = null;
                }

                if (m_exprSelectedIndex != null)
                {
                    m_exprSelectedIndex.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    m_exprSelectedIndex.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    m_exprSelectedIndex.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
                    m_exprSelectedIndex.Dispose();
                    m_exprSelectedIndex = null;
                }

                // The collection-changed handler is detached only when Items exists. The
                // update-items and screen-tag callbacks are detached in every case before the tag
                // items object is disposed.
                if (_gtItems != null)
                {
                    if (_gtItems.Items != null)
                    {
                        _gtItems.Items.UnregisterOnCollectionChanged(_gtItems_CollectionChanged);
                    }
                    _gtItems.UnregisterUpdateItems(_gtItems_UpdateItemsEvent);
                    _gtItems.UnregisterGetScreenTag(_gtItems_getScreenTag);
                    _gtItems.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    _gtItems.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    _gtItems.Dispose();
                    _gtItems = null;
                }

                if (_numberOfDecimals != null)
                {
                    _numberOfDecimals.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    _numberOfDecimals.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    _numberOfDecimals.Dispose();
                    _numberOfDecimals = null;
                }

                // Each item is unregistered from ProcessPropertyChanged only, then disposed, and
                // its slot is nulled before the whole list is cleared.
                if (_items != null)
                {
                    for (int iI = 0; iI < _items.Count; iI++)
                    {
                        _items[iI].UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        _items[iI].Dispose();
                        _items[iI] = null;
                    }

                    _items.Clear();
                    _items = null;
                }

                // The grid and label are just dereferenced. Nothing is detached from them.
                if (m_oGrid != null)
                    m_oGrid = null;

                if (m_oLabel != null)
                    m_oLabel = null;

                // The WPF list has its items cleared and its style removed. Its SelectionChanged
                // handler is then detached, so the control no longer holds a delegate to this
                // object.
                if (m_oListBox != null)
                {
                    m_oListBox.Items.Clear();
                    m_oListBox.Style = null;
                    m_oListBox.SelectionChanged -= m_oListBox_SelectionChanged;
                    m_oListBox = null;
                }
            }

            // Base cleanup runs for both values of disposing, after the derived state is gone. The
            // flag is set only once the base class has returned.
            base.Dispose(disposing);
            disposed = true;
        }
    }
}
