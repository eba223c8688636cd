/*
 * Adapts a GComboBox to the script-facing IComboBox interface. Every member runs its work
 * synchronously on the component's Dispatcher through Invoke, so a getter's result is complete
 * before it returns. The WPF ComboBox is read as the first child of a Grid: the constructor also
 * accepts a Grid wrapped in a ContentControl, but the properties only act when the component is
 * the Grid itself. Property accessors swallow exceptions and fall back to defaults, while the
 * insert and remove methods forward to GComboBox and let exceptions reach the caller.
 */
using System;
using Color = System.Windows.Media.Color;
using ComboBox = System.Windows.Controls.ComboBox;
using ComboBoxItem = System.Windows.Controls.ComboBoxItem;
using Grid = System.Windows.Controls.Grid;
using IComboBox = Graphics.Objects.ScriptObjects.IComboBox;
using SolidColorBrush = System.Windows.Media.SolidColorBrush;
using SystemColors = System.Windows.SystemColors;

namespace ComboBoxAdapters;

/// <summary>
/// Script-facing wrapper over a GComboBox. Setters and getters marshal onto the control's
/// Dispatcher.
/// </summary>
internal class ComboBoxAdapter : RotatableScripts.ScriptRotatableObject, IComboBox
{
    /// <summary>
    /// The wrapped control, kept alongside the base class so members can reach the GComboBox API
    /// (item dictionary, runtime inserts, OnOpenValue slots) without casting.
    /// </summary>
    private readonly Graphics.Objects.GComboBox gComboBox;

    /// <summary>
    /// Seeds the inner ComboBox's resources with a black highlight text brush and an RGB(157, 167,
    /// 195) highlight background, so selected items use these colours instead of the system ones.
    /// </summary>
    public ComboBoxAdapter(Graphics.Objects.GComboBox comboBox) : base(comboBox)
    {
        gComboBox = comboBox;

        // Используем ресурсные ключи WPF, чтобы корректно выделять элемент комбобокса (фон + текст)
        if (gComboBox.Component is System.Windows.Controls.Grid)
        {
            // The Contains checks keep any brush already stored under these keys, so a resource
            // defined earlier is not replaced.
            if (!((System.Windows.Controls.ComboBox)((System.Windows.Controls.Grid)gComboBox.Component).Children[0]).Resources.Contains(SystemColors.HighlightTextBrushKey))
            {
                ((System.Windows.Controls.ComboBox)((System.Windows.Controls.Grid)gComboBox.Component).Children[0]).Resources.Add(SystemColors.HighlightTextBrushKey, System.Windows.Media.Brushes.Black);
            }

            if (!((System.Windows.Controls.ComboBox)((System.Windows.Controls.Grid)gComboBox.Component).Children[0]).Resources.Contains(SystemColors.HighlightBrushKey))
            {
                ((System.Windows.Controls.ComboBox)((System.Windows.Controls.Grid)gComboBox.Component).Children[0]).Resources.Add(SystemColors.HighlightBrushKey, new SolidColorBrush(Color.FromRgb(157, 167, 195)));
            }
        }
        else
        {
            // Here the component is a ContentControl whose Content is the Grid; there is no try
            // block, so a component of any other shape makes the constructor throw.
            if (!((System.Windows.Controls.ComboBox)((System.Windows.Controls.Grid)((System.Windows.Controls.ContentControl)gComboBox.Component).Content).Children[0]).Resources.Contains(SystemColors.HighlightTextBrushKey))
            {
                ((System.Windows.Controls.ComboBox)((System.Windows.Controls.Grid)((System.Windows.Controls.ContentControl)gComboBox.Component).Content).Children[0]).Resources.Add(SystemColors.HighlightTextBrushKey, System.Windows.Media.Brushes.Black);
            }

            if (!((System.Windows.Controls.ComboBox)((System.Windows.Controls.Grid)((System.Windows.Controls.ContentControl)gComboBox.Component).Content).Children[0]).Resources.Contains(SystemColors.HighlightBrushKey))
            {
                ((System.Windows.Controls.ComboBox)((System.Windows.Controls.Grid)((System.Windows.Controls.ContentControl)gComboBox.Component).Content).Children[0]).Resources.Add(SystemColors.HighlightBrushKey, new SolidColorBrush(Color.FromRgb(157, 167, 195)));
            }
        }
    }

    public System.Collections.Generic.List<string> Items
    {
        get
        {
            // Filled inside the dispatcher callback; Invoke blocks until it finishes, so the list
            // is complete when returned.
            var list = new System.Collections.Generic.List<string>();
            gComboBox.Component.Dispatcher.Invoke(() =>
            {
            try
            {
                if (gComboBox.Component is System.Windows.Controls.Grid grid && grid.Children.Count > 0)
                {
                    // The foreach casts every entry to ComboBoxItem; an entry of another type
                    // throws, the catch ends the loop, and only the texts read so far are
                    // returned.
                    foreach (System.Windows.Controls.ComboBoxItem item in ((System.Windows.Controls.ComboBox)grid.Children[0]).Items)
                    {
                        // Null content becomes an empty string, so items "A" and null read back as
                        // ["A", ""].
                        list.Add((item.Content ?? "").ToString());
                    }
                }
            }
            catch { }
            });
            return list;
        }
        set
        {
            gComboBox.Component.Dispatcher.Invoke(() =>
            {
                try
                {
                    // A null or empty list does nothing, leaving the current items in place rather
                    // than clearing them.
                    if (value != null && value.Count > 0)
                    {
                        if (gComboBox.Component is System.Windows.Controls.Grid grid && grid.Children.Count > 0)
                        {
                            // The text dictionary and the WPF items are both cleared before
                            // rebuilding, so the two stay in step.
                            gComboBox.ClearItemTextDictionary();
                            ((System.Windows.Controls.ComboBox)grid.Children[0]).Items.Clear();
                            for (var i = 0; i < value.Count; i++)
                            {
                                // Each text is inserted at its own index i, so the control keeps
                                // the order of the given list.
                                gComboBox.InsertItem(null, value[i], null, i);
                            }
                        }
                    }
                }
                catch { }
            });
        }
    }

    public int SelectedIndex
    {
        get
        {
            // Stays 0 when the component is not a Grid with children or the read throws; the WPF
            // control itself reports -1 when nothing is selected.
            var selectedIndex = 0;
            gComboBox.Component.Dispatcher.Invoke(() =>
            {
                try
                {
                    if (gComboBox.Component is System.Windows.Controls.Grid grid && grid.Children.Count > 0)
                    {
                        selectedIndex = ((System.Windows.Controls.ComboBox)grid.Children[0]).SelectedIndex;
                    }
                }
                catch { }
            });
            return selectedIndex;
        }
        set
        {
            gComboBox.Component.Dispatcher.Invoke(() =>
            {
                try
                {
                    if (gComboBox.Component is System.Windows.Controls.Grid grid && grid.Children.Count > 0)
                    {
                        // Before subscription the index is only stored as text in OnOpenValue, for
                        // GComboBox to apply later; once subscribed it is applied directly to the
                        // control.
                        if (!gComboBox.IsSubscribed)
                        {
                            gComboBox.SelectedIndex.OnOpenValue = value.ToString();
                        }
                        else
                        {
                            ((System.Windows.Controls.ComboBox)grid.Children[0]).SelectedIndex = value;
                        }
                    }
                }
                catch { }
            });
        }
    }

    public string SelectedText
    {
        get
        {
            // The Func overload of Invoke returns the lambda's string straight to the caller.
            return gComboBox.Component.Dispatcher.Invoke(() =>
            {
            try
            {
                if (gComboBox.Component is System.Windows.Controls.Grid grid && grid.Children.Count > 0)
                {
                    var item = ((System.Windows.Controls.ComboBox)grid.Children[0]).SelectedItem as System.Windows.Controls.ComboBoxItem;
                    // An item that is not a ComboBoxItem, or has no content, reads as an empty
                    // string.
                    return item?.Content is null ? "" : item.Content.ToString();
                }
            }
            catch (Exception ex)
            {
            }

            return "";
            });
        }
        set
        {
            gComboBox.Component.Dispatcher.Invoke(() =>
            {
                try
                {
                    if (gComboBox.Component is System.Windows.Controls.Grid grid && grid.Children.Count > 0)
                    {
                        // Same deferral as SelectedIndex: before subscription the text is kept in
                        // OnOpenValue instead of being matched against items.
                        if (!gComboBox.IsSubscribed)
                        {
                            gComboBox.SelectedText.OnOpenValue = value;
                        }
                        else
                        {
                            var combo = ((System.Windows.Controls.ComboBox)grid.Children[0]);
                            var foundIndex = -1;
                            // Linear search for the first ComboBoxItem whose content text equals
                            // the value exactly (case-sensitive); with items "Red" and "Green",
                            // the value "Green" selects index 1.
                            for (int i = 0; i < combo.Items.Count; i++)
                            {
                                if (combo.Items[i] is System.Windows.Controls.ComboBoxItem item)
                                {
                                    if (item.Content != null && item.Content.ToString() == value)
                                    {
                                        foundIndex = i;
                                        break;
                                    }
                                }
                            }
                            // With no match the text is written to the control's Text, leaving the
                            // selection as it was.
                            if (foundIndex >= 0)
                            {
                                combo.SelectedIndex = foundIndex;
                            }
                            else
                            {
                                // Устанавливаем значение напрямую в Text
                                combo.Text = value;
                            }
                        }
                    }
                }
                catch { }
            });
        }
    }

    public void InsertItem(string itemText)
    {
        gComboBox.Component.Dispatcher.Invoke(() =>
        {
            // All insert methods forward to InsertRuntimeItems; this one passes false as the third
            // argument, where every tag overload passes true.
            gComboBox.InsertRuntimeItems(itemText, "", false, false);
        });
    }

    public void InsertItemsFromTag(string tag, bool insertFlag)
    {
        // Overloads differ only in the text and last flag they pass; omitted ones default to ""
        // and false.
        gComboBox.Component.Dispatcher.Invoke(() =>
        {
            gComboBox.InsertRuntimeItems(tag, "", true, insertFlag);
        });
    }

    public void InsertItemsFromTag(string tag)
    {
        gComboBox.Component.Dispatcher.Invoke(() =>
        {
            gComboBox.InsertRuntimeItems(tag, "", true, false);
        });
    }

    public void InsertItemsFromTag(string tag, string text)
    {
        gComboBox.Component.Dispatcher.Invoke(() =>
        {
            gComboBox.InsertRuntimeItems(tag, text, true, false);
        });
    }

    public void InsertItemsFromTag(string tag, string text, bool flag)
    {
        gComboBox.Component.Dispatcher.Invoke(() =>
        {
            gComboBox.InsertRuntimeItems(tag, text, true, flag);
        });
    }

    public string FontColor
    {
        get
        {
            return gComboBox.Component.Dispatcher.Invoke(() =>
            {
            try
            {
                var brushConverter = new System.Windows.Media.BrushConverter();

                // BrushConverter writes a solid colour as #AARRGGBB.
                var colorText = brushConverter.ConvertToString(gComboBox.Foreground.SelectedBrush);
                if (colorText.Length > 3)
                {
                    // Dropping the first three characters removes '#' and the alpha pair before
                    // '#' is added back, so "#FF1E90FF" becomes "#1E90FF".
                    colorText = "#" + colorText.Substring(3);
                }

                return colorText;
            }
            catch (Exception ex)
            {
            }

            return "";
            });
        }
        set
        {
            gComboBox.Component.Dispatcher.Invoke(() =>
            {
                try
                {
                    var converter = new System.Windows.Media.BrushConverter();

                    // ConvertFromString accepts forms such as "#RRGGBB" or colour names; an
                    // unparseable string throws before anything is assigned, and the catch leaves
                    // the old colour.
                    var brush = converter.ConvertFromString(value) as System.Windows.Media.SolidColorBrush;
                    // The brush is stored on GComboBox first, then copied onto each existing item.
                    gComboBox.Foreground.SelectedBrush = brush;
                    if (gComboBox.Component is System.Windows.Controls.Grid && ((System.Windows.Controls.Grid)gComboBox.Component).Children.Count > 0 && ((System.Windows.Controls.Grid)gComboBox.Component).Children[0] is System.Windows.Controls.ComboBox)
                        for (var i = 0; i < gComboBox.CBItems.Count; i++)
                        {
                            // The loop bound comes from CBItems while the items are read from the
                            // WPF control; an index past the control's item count throws and the
                            // catch stops the loop.
                            var item = ((System.Windows.Controls.ComboBox)((System.Windows.Controls.Grid)gComboBox.Component).Children[0]).Items.GetItemAt(i) as System.Windows.Controls.ComboBoxItem;
                            if (item is not null)
                            {
                                var itemText = (string)item.Content;
                                item.Foreground = brush;
                            }
                        }
                }
                catch (Exception ex)
                {
                }
            });
        }
    }

    public void RemoveSelectedItem()
    {
        gComboBox.Component.Dispatcher.Invoke(() =>
        {
            // Like the insert methods, the remove methods have no catch, so exceptions from
            // GComboBox come back to the caller through Invoke.
            gComboBox.RemoveSelectedItem();
        });
    }

    public void RemoveItem(int index)
    {
        gComboBox.Component.Dispatcher.Invoke(() =>
        {
            // The index goes unchanged to RemoveItemAt; any range check is left to that method.
            gComboBox.RemoveItemAt(index);
        });
    }

    public void RemoveAllItems()
    {
        gComboBox.Component.Dispatcher.Invoke(() =>
        {
            gComboBox.RemoveAllItems();
        });
    }
}
