/*
 * Adds and removes combo box entries at runtime while keeping the WPF item list in step with the
 * control's bookkeeping collections. InsertRuntimeItems records tag-bound entries in hookedItems
 * with the value true and rebuilds the list through UpdateGComboBox, while plain text entries are
 * inserted directly and recorded with false. RemoveItemAt, which RemoveSelectedItem and
 * RemoveAllItems both call, checks the Tag of the removed ComboBoxItem to decide which collections
 * to clean. Tag entries are unsubscribed and dropped from itemEvents, tagItems and tagList under
 * locks, then queued in pendingItems or runtimeItems. Both paths set isRefreshing after changing
 * the items.
 */
using Kernel;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Threading;

namespace Graphics.Objects
{
    public partial class GComboBox : AbstractGObjectWithActionRotatable, ICloneable, IEventHandler, Properties.INumberOfDecimals
    {
        public void InsertRuntimeItems(string itemName, string member, bool isTag, bool isScreenTag)
        {
            // The selection is saved here and restored at the end, so an insert or rebuild leaves
            // the user's current choice in place.
            int selectedIndex = comboBox.SelectedIndex;
            GComboBoxRuntimeItem item;

            if (isTag)
            {
                if (isScreenTag)
                {
                    // Strips every '#' and then adds one back in front, so "##Speed" becomes
                    // "#Speed" and its key becomes "#SPEED;MEMBER".
                    itemName = "#" + itemName.Replace("#", "");

                    item = new GComboBoxRuntimeItem();
                    item.TagName = string.Format("{0};{1}", itemName.ToUpper(), member.ToUpper());
                    // Count is read before the add, so the new entry takes the next position: with
                    // 2 hooked entries it gets Index 2.
                    item.Index = hookedItems.Count;

                    // If an equal key already exists, the entry is not added again; the list is
                    // still rebuilt below.
                    if (!hookedItems.ContainsKey(item))
                        hookedItems.Add(item, true);

                    // After the prefixing above, itemName always contains '#', so this branch
                    // always resolves the display name.
                    if (itemName.Contains('#'))
                        itemName = GetScreenTagName(itemName, true);
                }
                else
                {
                    itemName = itemName.Replace("@", "");

                    item = new GComboBoxRuntimeItem();
                    item.TagName = string.Format("{0};{1}", itemName.ToUpper(), member.ToUpper());
                    item.Index = hookedItems.Count;

                    if (!hookedItems.ContainsKey(item))
                        hookedItems.Add(item, true);
                }

                UpdateGComboBox();
            }
            else
            {
                // The dictionary is created on first use so that Count below can be read.
                if (hookedItems == null)
                    hookedItems = new Dictionary<GComboBoxRuntimeItem, bool>();

                // The text is inserted at position hookedItems.Count, before the new entry is
                // recorded.
                InsertItem(null, itemName, null, hookedItems.Count);

                item = new GComboBoxRuntimeItem();
                // Unlike the tag branches, the name keeps its case; only the member is
                // upper-cased. The Add below is unguarded, so an equal existing key makes
                // Dictionary.Add throw.
                item.TagName = string.Format("{0};{1}", itemName, member.ToUpper());
                item.Index = hookedItems.Count;
                hookedItems.Add(item, false);
            }

            comboBox.SelectedIndex = selectedIndex;
            isRefreshing = true;
        }

        public void RemoveSelectedItem()
        {
            // An index of -1 means nothing is selected, so nothing is removed.
            if (comboBox.SelectedIndex > -1)
                RemoveItemAt(comboBox.SelectedIndex);
        }

        public void RemoveItemAt(int index)
        {
            // Indexes outside the item list are ignored without error.
            if (index > -1 && index < comboBox.Items.Count)
            {
                ComboItemScope scope = new ComboItemScope();
                scope.ComboItem = comboBox.Items[index] as ComboBoxItem;

                if (scope.ComboItem != null && scope.ComboItem.Tag != null)
                {
                    // remove internal items from global list
                    if (scope.ComboItem.Tag is GComboBoxTagItem)
                    {
                        PropertyTagMatcher matcher = new PropertyTagMatcher();
                        matcher.Item = (GComboBoxTagItem)scope.ComboItem.Tag;
                        ITagProperty tagProperty = Kernel.Tag.ViewerTagManager.GetTagProperty(matcher.Item.Property, true);

                        // This key is built from the property and TagIndex so it matches the key
                        // under which the handler was stored in itemEvents.
                        GComboBoxRuntimeItem runtimeItem = new GComboBoxRuntimeItem();
                        runtimeItem.TagName = matcher.Item.Property;
                        runtimeItem.Index = matcher.Item.TagIndex;

                        if (tagProperty != null && itemEvents.ContainsKey(runtimeItem))
                        {
                            tagProperty.Subscribe(itemEvents[runtimeItem], false, false);

                            bool @lock = false;
                            try
                            {
                                // Monitor.Enter with a ref flag lets the finally block release the
                                // lock only if it was actually taken.
                                Monitor.Enter(itemEvents, ref @lock);
                                itemEvents.Remove(runtimeItem);
                            }
                            finally
                            {
                                if (@lock)
                                    Monitor.Exit(itemEvents);
                            }
                        }

                        if (tagItems.Contains(matcher.Item))
                        {
                            bool @lock = false;
                            try
                            {
                                Monitor.Enter(tagItems, ref @lock);
                                tagItems.Remove(matcher.Item);
                            }
                            finally
                            {
                                if (@lock)
                                    Monitor.Exit(tagItems);
                            }
                        }

                        GComboBoxTag externaTipm = tagList.FirstOrDefault(matcher.NVAL0sOlyh8);

                        if (externaTipm != null)
                        {
                            bool @lock = false;
                            try
                            {
                                Monitor.Enter(tagList, ref @lock);
                                tagList.Remove(externaTipm);
                            }
                            finally
                            {
                                if (@lock)
                                    Monitor.Exit(tagList);
                            }
                        }

                        // Positions below itemCount hold counted items; itemCount drops by one so
                        // it keeps matching them. For example, with itemCount 3, removing index 1
                        // queues the key and leaves itemCount at 2.
                        if (index < itemCount)
                        {
                            pendingItems.Add(runtimeItem);
                            itemCount--;
                        }
                        else
                        {
                            runtimeItems.Add(runtimeItem);
                        }
                    }
                    else if (scope.ComboItem.Tag is Graphics.Objects.Properties.GText)
                    {
                        // A GText at or beyond itemCount is neither queued nor counted.
                        if (index < itemCount)
                        {
                            pendingItems.Add(scope.ComboItem.Tag);
                            itemCount--;
                        }
                    }
                    // remove instance of refreshed fields
                    else if (scope.ComboItem.Tag is GComboBoxRuntimeItem)
                    {
                        runtimeItems.Add((GComboBoxRuntimeItem)scope.ComboItem.Tag);
                    }
                }
                else if (hookedItems.Keys.ToList().Find(scope.Matches) != null)
                {
                    // Untagged items after the counted ones map to hooked entries by offset. For
                    // example, with itemCount 2, index 4 reads ElementAt(2).
                    if (index - itemCount < hookedItems.Count)
                        runtimeItems.Add(hookedItems.ElementAt(index - itemCount).Key);
                }

                // itemTexts is keyed by the ComboBoxItem itself, so its entry has to be removed
                // along with the item.
                if (itemTexts != null && itemTexts.ContainsKey(scope.ComboItem))
                    itemTexts.Remove(scope.ComboItem);

                comboBox.Items.RemoveAt(index);
                isRefreshing = true;
            }
        }

        public void RemoveAllItems()
        {
            // Each call removes position 0 and shifts the rest down, so every item passes through
            // the bookkeeping in RemoveItemAt before the list is empty.
            while (comboBox.Items.Count > 0)
                RemoveItemAt(0);
        }
    }
}
