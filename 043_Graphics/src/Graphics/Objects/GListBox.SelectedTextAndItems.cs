/*
 * Keeps the WPF ListBox selection in step with a selected-text expression, which is refreshed from
 * a bound tag while the viewer is running, and prunes tag-driven runtime item state when dynamic
 * items are cleared. SetSelectedText works in three steps: it reads the tag value, finds the first
 * ListBoxItem whose content matches, and then sets or clears the selection. It holds
 * checkEsignOnChanged false while it changes the selection. ClearDynamicTagsItems removes matching
 * entries from m_lSubscribedTags and m_deDynamicEvents under a lock for each removal, then filters
 * the _removedRuntimeItems and _removedItems records against the tag's current values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Graphics.Objects.Properties;
using Kernel.Tag;

namespace Graphics.Objects
{
    partial class GListBox : AbstractGObjectWithActionRotatable, ICloneable, IEventHandler, INumberOfDecimals
    {
        #region Methods

        public void SetSelectedText()
        {
            ITagProperty tagProperty = null;
            ListBox listBox = m_oListBox;

            // Take the selected text from the bound Tag while running
            if (ViewerTagManager.IsRunning && m_exprSelectedText.Expr != "")
            {
                // The property string is split on ';' into a tag name and an integer; if there is
                // no second part, or it is not numeric, the indexing or int.Parse throws.
                string property = ViewerTagManager.GetPropertyFromName(m_exprSelectedText.Expr);
                tagProperty = null;
                if (!String.IsNullOrEmpty(property))
                {
                    tagProperty = ViewerTagManager.GetTagProperty(property.Split(';')[0], int.Parse(property.Split(';')[1]), true);
                }

                // The expression is assigned only when the tag value differs, so an unchanged
                // value causes no reassignment.
                if (tagProperty != null && m_exprSelectedText.Expression != tagProperty.ValueString)
                {
                    m_exprSelectedText.Expression = tagProperty.ValueString;
                }
            }

            // An empty list returns here, before checkEsignOnChanged is touched.
            if (listBox.Items.Count <= 0)
            {
                return;
            }

            // Attempt to find current item, that equals the selected text
            ListBoxItem itemFounded = null;
            // Entries that are not ListBoxItem are skipped. String content is compared directly
            // and any other content through ToString. The first match wins.
            foreach (var item in listBox.Items)
            {
                if (!(item is ListBoxItem))
                {
                    continue;
                }

                if ((item as ListBoxItem).Content is string)
                {
                    if ((string)(item as ListBoxItem).Content == m_exprSelectedText.Expression)
                    {
                        itemFounded = (ListBoxItem)item;
                        break;
                    }
                }
                else if (((item as ListBoxItem).Content).ToString() == m_exprSelectedText.Expression)
                {
                    itemFounded = (ListBoxItem)item;
                    break;
                }
            }

            // Selection changes made from here on are programmatic; the flag is set back to true
            // at the end.
            checkEsignOnChanged = false;

            if (itemFounded != null)
            {
                if (listBox.SelectedItem == null || !listBox.SelectedItem.Equals(itemFounded))
                {
                    listBox.SelectedItem = itemFounded;
                }

                // The current expression is stored as OnOpenValue, and the selection is reset if
                // its displayed text no longer equals that value.
                string openValue = SelectedText.Expression;
                SelectedText.OnOpenValue = openValue;

                if (listBox.SelectedItem == null || (listBox.SelectedItem is ListBoxItem ? Convert.ToString(((ListBoxItem)listBox.SelectedItem).Content) : listBox.SelectedItem.ToString()) != openValue)
                {
                    listBox.SelectedItem = openValue;
                }
            }
            else if (String.IsNullOrEmpty(m_exprSelectedText.Expression) || ViewerTagManager.IsRunning)
            {
                // With no match, the selection is cleared only when the text is empty or the
                // viewer is running. A bound index expression is then also set to "-1".
                listBox.SelectedIndex = -1;
                if (m_exprSelectedIndex.Expr != string.Empty)
                {
                    m_exprSelectedIndex.Expression = "-1";
                }

                if (listBox.SelectedItem != null && listBox.SelectedItem.ToString() != m_exprSelectedText.Expression)
                {
                    listBox.SelectedItem = m_exprSelectedText.Expression;
                }
            }

            checkEsignOnChanged = true;
        }

        private void ClearDynamicTagsItems(List<GListBoxRuntimeItem> dynamicSizeItems)
        {
            if (dynamicSizeItems == null || dynamicSizeItems.Count == 0)
            {
                return;
            }

            foreach (var item in dynamicSizeItems)
            {
                string tagName = (string)item.TagName;
                string currentValue = "";
                if (((string)item.TagName).Contains(";"))
                {
                    tagName = ((string)item.TagName).Split(';')[0].Replace("@", "");
                    currentValue = ((string)item.TagName).Split(';')[1];
                }
                //unsubscribe
                var tagToUnsubscribe = m_lSubscribedTags.Where(i => ((i.TagDynamicSizeName == (string)item.TagName) || (i.TagDynamicSizeFullName == (string)item.TagName))).ToList();
                // A subscription is dropped when either its short or its full dynamic-size name
                // equals the item's TagName.
                foreach (var unsubscribed in tagToUnsubscribe)
                {
                    lock (m_lSubscribedTags)
                    {
                        m_lSubscribedTags.Remove(unsubscribed);
                    }
                }

                //remove event for property
                var removed = m_deDynamicEvents.Where(i => (i.Key.TagName == (string)item.TagName)).ToList();
                foreach (var pair in removed)
                {
                    // The handler is detached through Subscribe(..., false, false) only if a
                    // dynamic-size entry exists for the key. The event entry is removed either
                    // way.
                    if (m_dpDynamicSize.ContainsKey(pair.Key))
                    {
                        m_dpDynamicSize[pair.Key].Subscribe(pair.Value, false, false);
                    }
                    lock (m_deDynamicEvents)
                    {
                        m_deDynamicEvents.Remove(pair.Key);
                    }
                }


                List<string> removedList = new List<string>();
                foreach (var removedItem in _removedRuntimeItems)
                {
                    removedList.Add((string)removedItem.TagName);
                }
                List<string> removedItemsList = new List<string>();
                foreach (var removedItem in _removedItems)
                {
                    if (removedItem is GListBoxRuntimeItem)
                    {
                        removedItemsList.Add((string)(removedItem as GListBoxRuntimeItem).TagName);
                    }
                }
                // Only removal records whose tag names still appear among the tag's current values
                // survive the two filters below.
                var currentList = ViewerTagManager.GetTagValues(tagName, currentValue).ToList();

                var listaDiRimozioni = currentList.Intersect(removedList).ToList();

                // The query is copied with ToList so that entries can be removed from the
                // collection while looping.
                foreach (var removedItem in _removedRuntimeItems.Where(i=>i.TagName is string).ToList())
                {
                    if (!listaDiRimozioni.Contains((string)removedItem.TagName))
                    {
                        _removedRuntimeItems.Remove(removedItem);
                    }
                }

                var listaDiInserimenti = currentList.Intersect(removedItemsList).ToList();

                foreach (var removedItem in _removedItems.Where(x => true).ToList())
                {
                    // Non-runtime entries in _removedItems are never removed by this filter.
                    if (removedItem is GListBoxRuntimeItem)
                    {
                        if(!listaDiInserimenti.Contains((string)(removedItem as GListBoxRuntimeItem).TagName))
                        {
                            _removedItems.Remove(removedItem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true on the first equal entry and false for an empty list. Runtime items are
        /// compared with GListBoxRuntimeItem.Equals and everything else with object Equals.
        /// </summary>
        private bool IsItemRemoved(object item)
        {
            bool result = false;
            foreach (var t in _removedItems)
            {
                if (t is GListBoxRuntimeItem && item is GListBoxRuntimeItem)
                {
                    result = ((GListBoxRuntimeItem)t).Equals((GListBoxRuntimeItem)item);
                }
                else
                {
                    result = t.Equals(item);
                }

                if (result)
                {
                    break;
                }
            }
            return result;
        }


        #endregion

        public void ClearItemTextDictionary()
        {
            // A null dictionary makes this a no-op.
            if (_itemTextDictionary == null)
            {
                return;
            }

            _itemTextDictionary.Clear();
        }
    }
}
