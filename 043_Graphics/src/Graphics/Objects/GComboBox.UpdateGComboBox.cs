/*
 * Rebuilds the combo box contents from scratch. It first empties the control, and for each item
 * whose Tag is a GComboBoxTagItem it hands the stored handler back to the tag property and drops
 * the entry from itemEvents, tagItems and tagList. It then reconciles runtime items, re-adds or
 * tag-binds the configured items, and finally handles hooked items, with one running index shared
 * by both loops.
 */
using Graphics.Objects.Properties;
using Kernel.Exceptions;
using Kernel.Tag;
using System;
using System.Linq;
using System.Windows.Controls;
namespace Graphics.Objects
{
    public partial class GComboBox : AbstractGObjectWithActionRotatable, ICloneable, IEventHandler, Properties.INumberOfDecimals
    {
        #region [Public methods]

        /// <summary>
        /// Aggiorna il combobox
        /// </summary>
        public void UpdateGComboBox()
        {
            // Nothing to rebuild until the underlying control exists.
            if (comboBox == null)
                return;
            var items = comboBox.Items;

            lock (items)
            {
                //all'inizio rimuovo gli items
                while (comboBox.Items.Count > 0)
                {
                    // Items that are not ComboBoxItem give null here, but they are still removed
                    // below, so the loop always advances.
                    ComboBoxItem tmp = comboBox.Items[0] as ComboBoxItem;
                    if (tmp != null && tmp.Tag != null && tmp.Tag is GComboBoxTagItem)
                    {
                        PropertyNameFilter filter = new PropertyNameFilter();
                        filter.Tag = (GComboBoxTagItem)tmp.Tag;

                        ITagProperty ti;
                        try
                        {
                            // A missing tag property is tolerated: ti stays null and only the
                            // handler step is skipped.
                            ti = Kernel.Tag.ViewerTagManager.GetTagProperty(filter.Tag.Property, true);
                        }
                        catch (TagPropertyNotFoundException)
                        {
                            ti = null;
                        }

                        // Built only as the lookup key for itemEvents, from the tag name and
                        // index.
                        GComboBoxRuntimeItem runtimeItem = new GComboBoxRuntimeItem();
                        runtimeItem.TagName = filter.Tag.Property;
                        runtimeItem.Index = filter.Tag.TagIndex;

                        if (ti != null && itemEvents.ContainsKey(runtimeItem))
                        {
                            // The stored handler is passed to the tag property before its entry is
                            // dropped from itemEvents.
                            ti.Subscribe(itemEvents[runtimeItem], false, false);
                            lock (itemEvents)
                            {
                                itemEvents.Remove(runtimeItem);
                            }
                        }

                        if (tagItems.Contains(filter.Tag))
                        {
                            lock (tagItems)
                            {
                                tagItems.Remove(filter.Tag);
                            }
                        }

                        // The tagList entry is found with the filter built from this item's tag.
                        GComboBoxTag t = tagList.FirstOrDefault(filter.Matches);
                        if (t != null)
                        {
                            lock (tagList)
                            {
                                tagList.Remove(t);
                            }
                        }
                    }
                    comboBox.Items.Remove(tmp);
                }

                // Runtime items are synced against the current tag property names only when tags
                // or registered events exist.
                if ((itemTagProperties != null && tagList != null && tagList.Count > 0) || (itemEvents != null && itemEvents.Count > 0))
                    SyncRuntimeItems(itemTagProperties.Keys.ToList());

                int index = 0;
                foreach (var i in comboItems)
                {
                    // Address tags and texts starting with "#" are bound to tag values instead of
                    // being inserted as text.
                    if (i.AddressTag || i.Text.Expr.StartsWith(("#").ToString()))
                    {
                        i.SubscribeQualities(_engine, true);
                        SubscribeTag(_engine, true, i.LastValidText.Expr, index, this, "");

                        SubscribeTagSize(i.LastValidText.Expr, index, true, "");
                    }
                    else if (pendingItems == null || !ContainsItem(i))
                    {
                        // Literal items are inserted unless they are already pending.
                        InsertItem(null, i.Text.Expression, i, 0);
                    }
                    // The index advances for every configured item, bound or inserted, so
                    // positions match comboItems.
                    index++;

                }

                // The count is taken after the configured items and before any hooked items are
                // added.
                itemCount = comboBox.Items.Count;

                //aggiungo items collegati a tag
                if (hookedItems != null)
                {
                    foreach (var r in hookedItems)
                    {
                        // A true value subscribes to the tag. A false value inserts the name as
                        // plain text at the key's own Index, unless runtimeItems already holds it.
                        if (r.Value)
                        {
                            // Hooked keys hold "name;suffix": the part before ';' is the tag, the
                            // part after is the last argument of SubscribeTag.
                            string tagName = r.Key.TagName.Split(';')[0];
                            SubscribeTag(_engine, true, tagName, index, this, r.Key.TagName.Split(';')[1]);

                            SubscribeTagSize(r.Key.TagName.Split(';')[0], index, true, "");
                        }
                        else if (runtimeItems == null || !runtimeItems.Contains(r.Key))
                        {
                            InsertItem(null, r.Key.TagName.Split(';')[0], null, r.Key.Index);
                        }

                        index++;
                    }
                }
            }
        }
        #endregion
    }
}
