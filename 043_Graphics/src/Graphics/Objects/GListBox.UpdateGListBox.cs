/*
 * Rebuilds the GListBox contents at runtime. It empties the list box and drops the tag
 * subscription records held for its items, then refills it from the editor items and the runtime
 * items. All of this runs under a lock on the Items collection. A running counter c gives each
 * editor item its position, and the runtime items continue the numbering after the editor items.
 * The subscription bookkeeping lives in the shared fields m_deDynamicEvents, m_lSubscribedItems,
 * m_lSubscribedTags and m_dpDynamicSize, and this method keeps them in line with the list.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using Kernel.Exceptions;
using Kernel.Tag;
using Graphics.Objects.Properties;

namespace Graphics.Objects
{
    internal partial class GListBox : AbstractGObjectWithActionRotatable, ICloneable, IEventHandler, INumberOfDecimals
    {
        /// <summary>
        /// A method to update the GListBox.
        /// </summary>
        public void UpdateGListBox()
        {
            // There is nothing to rebuild until the list box control exists.
            if (m_oListBox == null) return;
            var c = 0;
            var GlistBoxCollection = m_oListBox.Items;

            lock (GlistBoxCollection)
            {
                // Remove every item, releasing the subscriptions held by tag items.
                while (GlistBoxCollection.Count > 0)
                {
                    // Index 0 is always taken because each pass removes that item, so the loop
                    // ends once the collection is empty.
                    var listBoxItem0 = GlistBoxCollection[0] as ListBoxItem;

                    if (listBoxItem0 != null && listBoxItem0.Tag is GListBoxTagItem)
                    {
                        var filter = new SubscribedTagNameFilter();
                        filter.property = (GListBoxTagItem) listBoxItem0.Tag;

                        ITagProperty p;
                        try
                        {
                            // A missing tag is not treated as an error. p stays null, and only the
                            // local records are cleared.
                            p = ViewerTagManager.GetTagProperty((string) filter.property.Property, true);
                        }
                        catch (TagPropertyNotFoundException)
                        {
                            p = null;
                        }

                        // Dynamic events are keyed by tag name plus index, so a runtime item with
                        // the same pair is built as the lookup key.
                        var runtimeItem = new GListBoxRuntimeItem();
                        runtimeItem.TagName = filter.property.Property;
                        runtimeItem.Index = filter.property.TagIndex;

                        if (p != null && m_deDynamicEvents.ContainsKey(runtimeItem))
                        {
                            // The stored handler is passed back to Subscribe with both flags false
                            // before its record is removed.
                            p.Subscribe(m_deDynamicEvents[runtimeItem], false, false);
                            lock (m_deDynamicEvents)
                            {
                                m_deDynamicEvents.Remove(runtimeItem);
                            }
                        }

                        if (m_lSubscribedItems.Contains(filter.property))
                        {
                            lock (m_lSubscribedItems)
                            {
                                m_lSubscribedItems.Remove(filter.property);
                            }
                        }

                        // Only the first subscribed tag that matches this item's name is removed,
                        // so one entry goes per list item.
                        var subscribedTag = m_lSubscribedTags.FirstOrDefault(filter.MatchesTagName);
                        if (subscribedTag != null)
                        {
                            lock (m_lSubscribedTags)
                            {
                                m_lSubscribedTags.Remove(subscribedTag);
                            }
                        }
                    }

                    GlistBoxCollection.Remove(listBoxItem0);
                }

                if ((m_dpDynamicSize != null && m_lSubscribedTags != null && m_lSubscribedTags.Count > 0)
                    || (m_deDynamicEvents != null && m_deDynamicEvents.Count > 0))
                {
                    // Clears the items tied to every key in the dynamic-size map.
                    ClearDynamicTagsItems(m_dpDynamicSize.Keys.ToList());
                }

                // Reset counter
                c = 0;
                foreach (var i in _items) //editor items
                {
                    if (!i.AddressTag)
                    {
                        string id = i.Text.Expr;
                        char chr = '#';
                        // An expression that does not start with '#' is a plain text entry. It is
                        // inserted unless marked removed, and it never subscribes.
                        if (!id.StartsWith(chr.ToString()))
                        {
                            if (_removedItems == null || !IsItemRemoved(i))
                            {
                                InsertItem(null, i.Text.Expression, i, 0);
                            }

                            // c also advances for removed items, so it always equals the item's
                            // position in _items. For example, with items "A" and "#T", "#T"
                            // subscribes with index 1.
                            c++;
                            continue;
                        }
                    }

                    // Address tags and '#' expressions subscribe through their last valid text
                    // instead of being inserted directly.
                    i.SubscribeQualities(_engine, true);
                    SubscribeTag(_engine, true, i.LastValidText.Expr, c, this, "");
                    SubscribeTagSize(i.LastValidText.Expr, c, true, "");

                    c++;
                }

                // Records where the runtime items start: the number of entries present after the
                // editor pass.
                _runtimeItemsInitialIndex = GlistBoxCollection.Count;

                if (_runtimeItems != null) //update runtime items
                {
                    foreach (var ev in _runtimeItems)
                    {
                        var item = ev.Key;
                        // A true value marks a runtime item that subscribes to a tag. A false one
                        // is inserted as a plain item at its stored Index unless it was removed.
                        if (ev.Value)
                        {
                            // TagName holds "name;extra". For example, "T1;x" subscribes "T1" and
                            // passes "x" as the final argument, so this path needs a semicolon in
                            // the name.
                            SubscribeTag(_engine, true, ((string) item.TagName).Split(';')[0], c, this, ((string) item.TagName).Split(';')[1]);
                            SubscribeTagSize(((string) item.TagName).Split(';')[0], c, true, "");
                        }
                        else if (_removedRuntimeItems == null || !_removedRuntimeItems.Contains(item))
                        {
                            //the item has not been created yet, create it
                            InsertItem(null, ((string) item.TagName).Split(';')[0], null, item.Index);
                        }

                        c++;
                    }
                }
            }
        }
    }
}
