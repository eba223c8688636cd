/*
 * Removes list box items while keeping the control's item bookkeeping in step, and rebuilds the
 * item list from its text property before serialization. RemoveItemAt sorts each removed row by
 * its Tag and by whether its index lies before _runtimeItemsInitialIndex, the boundary that
 * separates earlier items from runtime ones. It then unsubscribes any tag handler, drops the row
 * from the tag lists and the text dictionary, and flags the change. RemoveAllItems and the
 * serialization hook build on these helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Graphics.Objects.Properties;
using Kernel.Tag;

namespace Graphics.Objects
{
    internal partial class GListBox : AbstractGObjectWithActionRotatable, ICloneable, IEventHandler, INumberOfDecimals
    {
        #region FUNCTIONS
    #region GRAPHICS FUNCTIONS

        public void RemoveItemAt(int index)
        {
            // Negative indexes and indexes at or past Count are ignored without any change.
            if (index <= -1) return;
            if (index < m_oListBox.Items.Count)
            {
                var cbItem = m_oListBox.Items[index] as ListBoxItem;
                if (cbItem != null && cbItem.Tag != null)
                {
                    if (cbItem.Tag is GListBoxTagItem property)
                    {
                        // The runtime item built from the tag name and index serves as the lookup
                        // key, so the dictionary finds the stored handler only if
                        // GListBoxRuntimeItem equality compares these values.
                        var tagProperty = ViewerTagManager.GetTagProperty((string)property.Property, true);
                        var runtimeItem = new GListBoxRuntimeItem();
                        runtimeItem.TagName = property.Property;
                        runtimeItem.Index = property.TagIndex;

                        if (tagProperty != null)
                        {
                            if (m_deDynamicEvents.ContainsKey(runtimeItem))
                            {
                                tagProperty.Subscribe(m_deDynamicEvents[runtimeItem], false, false);
                                lock(m_deDynamicEvents)
                                {
                                    m_deDynamicEvents.Remove(runtimeItem);
                                }
                            }
                        }

                        if (m_lSubscribedItems.Contains(property))
                        {
                            lock (m_lSubscribedItems)
                            {
                                m_lSubscribedItems.Remove(property);
                            }
                        }
                        
                        var tag = m_lSubscribedTags.FirstOrDefault(q => q.TagProperty == (string)property.Property);
                        if (tag != null)
                        {
                            lock (m_lSubscribedTags)
                            {
                                m_lSubscribedTags.Remove(tag);
                            }
                        }

                        // Rows at or after the boundary are runtime items. Removing an earlier row
                        // moves the boundary down by one. For example, with boundary 3, removing
                        // index 1 makes it 2, so the runtime row that shifts from 3 to 2 still
                        // starts the runtime range.
                        if (index >= _runtimeItemsInitialIndex)
                        {
                            _removedRuntimeItems.Add(runtimeItem);
                        }
                        else
                        {
                            _removedItems.Add(runtimeItem);
                            _runtimeItemsInitialIndex--;
                        }
                    }
                    else if (cbItem.Tag is GText)
                    {
                        // A GText row at or after the boundary is removed from the control without
                        // being recorded.
                        if (index < _runtimeItemsInitialIndex)
                        {
                            _removedItems.Add(cbItem.Tag);
                            _runtimeItemsInitialIndex--;
                        }
                    }
                    else if (cbItem.Tag is GListBoxRuntimeItem)
                    {
                        _removedRuntimeItems.Add((GListBoxRuntimeItem)cbItem.Tag);
                    }
                }
                else
                {
                    // Untagged rows are matched against the runtime dictionary by their
                    // ListBoxItem, and their offset from the boundary picks the key to record.
                    // Unmatched rows count as earlier items and shift the boundary.
                    if (_runtimeItems.Keys.ToList().Find(a => a.ListBoxItem == cbItem) != null)
                    {
                        if (index - _runtimeItemsInitialIndex < _runtimeItems.Count)
                        {
                            _removedRuntimeItems.Add(_runtimeItems.ElementAt(index - _runtimeItemsInitialIndex).Key);
                        }
                    }
                    else
                    {
                        _runtimeItemsInitialIndex--;
                    }
                }

                // The text entry is dropped before the row leaves the control.
                if (_itemTextDictionary != null)
                {
                    if (_itemTextDictionary.ContainsKey(cbItem))
                    {
                        _itemTextDictionary.Remove(cbItem);
                    }
                }
                m_oListBox.Items.RemoveAt(index);

                hasChanhedItemsFromScript = true;
            }
        }

        public void RemoveAllItems()
        {
            // Each pass removes index 0, which always exists while Count is positive, so every row
            // goes through the same bookkeeping and the loop ends.
            while (m_oListBox.Items.Count > 0)
            {
                RemoveItemAt(0);
            }
        }
        #endregion
    #endregion

    #region UTILITIES

        private void UpdateItemsFromProperty()
        {
            // An empty items text leaves the list empty.
            if(string.IsNullOrEmpty(_gtItems.TextBlock.Text))
            {
                _items.Clear();
                return;
            }
            _gtItems.TextBlock.Text.Split(';');
            _items.Clear();
            GText gText;
            foreach (GItem addGItem in _gtItems.Items)
            {
                // Only error-free headers update LastValidItem, so an item whose expression has an
                // error keeps its previous valid text.
                if (string.IsNullOrEmpty(addGItem.Header.Error))
                {
                    addGItem.LastValidItem = addGItem.Header.Expression;
                    addGItem.Text = addGItem.Header.Expression;
                }

                // Each item becomes a new GText attached to this control, with its text and last
                // valid text both set to the trimmed value.
                gText = new GText();
                gText.LoadContainer(this);
                gText.Text.Expression = addGItem.LastValidItem.Trim();
                gText.LastValidText.Expression = addGItem.LastValidItem.Trim();
                gText.setExpressionAddressITag();
                _items.Add(gText);
            }
        }

        public override Type getScriptWrapper()
        {
            // The scripting layer uses this type and the wrapper below to expose the control.
            return typeof(Graphics.Objects.ScriptObjects.IListBox);
        }

        public override Objects.ScriptObjects.IAbstractGObject getScriptWrapperObject()
        {
            return new ListBoxScripting.ScriptListBox(this);
        }

        #endregion

        #region EVENTS

        [OnSerializing]
        private void Serializing(StreamingContext c)
        {
            // The rebuild happens only after a change has been flagged, and clearing the flag
            // skips it on later saves until the next change.
            if (hasChangedItems)
            {
                UpdateItemsFromProperty();
                hasChangedItems = false;
            }
            CheckSave(ref _selectionChanged);
        }

        #endregion
    }
}
