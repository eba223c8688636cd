/*
 * Resets and wires up a WPF combo box whose entries are either static text or values bound to
 * tags. SetObjectInitValues restores initial state: on a pending refresh it rebuilds the entries,
 * then applies the initial selection and resets the foreground brush. Subscribe creates the
 * item-tracking collections if needed and walks comboItems the same way. With activate it attaches
 * the control's event handlers and applies a literal selected index or text. Without it, it
 * unsubscribes hooked tags, clears the collections, detaches the handlers and empties the item
 * list.
 */
using ConfigSuite;
using Graphics.Objects.Properties;
using Kernel.Engine;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Kernel.Tag;
using ConfigSuite.AttributeHelper;

namespace Graphics.Objects
{
    public partial class GComboBox : AbstractGObjectWithActionRotatable, ICloneable, IEventHandler, Properties.INumberOfDecimals
    {
        #region Interfaces

        public override void SetObjectInitValues()
        {
            // Stays true for the whole reset and is cleared only at the very end.
            isInitializing = true;
            base.SetObjectInitValues();
            if (isRefreshing)
            {
                RemoveAllItems();
                pendingItems.Clear();
                int i = 0;
                foreach (var info in comboItems)
                {
                    // An entry counts as tag-bound when AddressTag is set or its text starts with
                    // "#". Such entries subscribe their qualities, value and size under index i,
                    // while plain entries are inserted directly with their text.
                    if (info.AddressTag || info.Text.Expr.StartsWith("#"))
                    {
                        info.SubscribeQualities(Engine, true);
                        SubscribeTag(Engine, true, info.LastValidText.Expr, i, this, "");
                        SubscribeTagSize(info.LastValidText.Expr, i, true, "");
                    }
                    else
                        InsertItem(null, info.Text.Expr, info, 0);
                    // i advances for every entry, bound or not, so it always equals the entry's
                    // position in comboItems.
                    i++;
                }
                // Cleared so the rebuild runs once per refresh request.
                isRefreshing = false;
            }

            if (selectedIndex_ != null && selectedText != null)
            {
                // Initial values are applied only when neither the index nor the text is driven by
                // a tag expression; otherwise the live values decide the selection.
                bool hasTagExpression = (selectedIndex_.LogicalExpr != null && selectedIndex_.LogicalExpr.HasTagExpression)
                    || (selectedText.LogicalExpr != null && selectedText.LogicalExpr.HasTagExpression);
                if (!hasTagExpression)
                {
                    selectedIndex_.Expression = selectedIndex_.InitialValue;
                    selectedText.Expression = selectedText.InitialValue;
                    int index;
                    // For example, InitialValue "2" selects the third item, while an empty or
                    // non-numeric value gives -1, which clears the selection.
                    if (!int.TryParse(selectedIndex_.InitialValue, out index))
                        index = -1;
                    comboBox.SelectedIndex = index;
                }
            }

            foreach (ComboBoxItem item in comboBox.Items)
                item.Foreground = foreground.InitialValue;
            foreground.SelectedBrush = foreground.InitialValue;
            if (actionsByName != null)
                actionsByName.Clear();
            isInitializing = false;
        }

        public override void Subscribe(IEngine eng, bool activate)
        {
            // Only missing collections are created; existing ones keep their contents.
            if (pendingItems == null)
                pendingItems = new List<object>();
            if (runtimeItems == null)
                runtimeItems = new List<GComboBoxRuntimeItem>();
            if (hookedItems == null)
                hookedItems = new Dictionary<GComboBoxRuntimeItem, bool>();
            if (itemEvents == null)
                itemEvents = new Dictionary<GComboBoxRuntimeItem, IEvent>();
            if (itemTagProperties == null)
                itemTagProperties = new Dictionary<GComboBoxRuntimeItem, ITagProperty>();

            UpdateLanguageChanged();
            int i = 0;
            base.Subscribe(eng, activate);

            foreach (var info in comboItems)
            {
                if (info.AddressTag || info.Text.Expr.StartsWith("#"))
                {
                    info.SubscribeQualities(eng, activate);
                    SubscribeTag(eng, activate, info.LastValidText.Expr, i, this, "");
                    SubscribeTagSize(info.LastValidText.Expr, i, activate, "");
                }
                else if (activate)
                {
                    // Static items are inserted only on activation; on deactivation the
                    // Items.Clear at the end removes them.
                    InsertItem(null, info.Text.Expression, info, 0);
                }
                i++;
            }

            if (activate)
            {
                // Count taken after the static items have been inserted.
                itemCount = comboBox.Items.Count;
                comboBox.SelectionChanged += new SelectionChangedEventHandler(OnSelectionChanged);
                comboBox.PreviewKeyUp += new KeyEventHandler(OnEditorKeyDown);
                comboBox.PreviewLostKeyboardFocus += new KeyboardFocusChangedEventHandler(OnKeyboardFocusChanged);
                comboBox.Loaded += new RoutedEventHandler(OnLoaded);

                if (selectedIndex_ != null && !string.IsNullOrEmpty(selectedIndex_.Expr))
                {
                    // A literal numeric index takes precedence over the selected text. For
                    // example, Expr "1" selects the second item, while an expression is left to
                    // its tag. The text is used only when no index Expr is set.
                    if (!selectedIndex_.IsExpression(selectedIndex_.Expr) && int.TryParse(selectedIndex_.Expr, out int index))
                        comboBox.SelectedIndex = index;
                }
                else if (selectedText != null && !selectedText.IsExpression(selectedText.Expr))
                {
                    SetSelectedText();
                }
            }
            else
            {
                foreach (var hooked in hookedItems)
                {
                    if (hooked.Value)
                        SubscribeTag(_engine, false, hooked.Key.TagName.Split(';')[0], i, this, hooked.Key.TagName.Split(';')[1]);
                    i++;
                }
                pendingItems.Clear();
                runtimeItems.Clear();
                hookedItems.Clear();

                // Removing with a fresh delegate works because delegate equality compares target
                // and method.
                comboBox.SelectionChanged -= new SelectionChangedEventHandler(OnSelectionChanged);
                comboBox.PreviewKeyUp -= new KeyEventHandler(OnEditorKeyDown);
                comboBox.PreviewLostKeyboardFocus -= new KeyboardFocusChangedEventHandler(OnKeyboardFocusChanged);
                comboBox.Loaded -= new RoutedEventHandler(OnLoaded);
                // DropDownOpened is not attached in Subscribe; removing a handler that was never
                // added has no effect.
                comboBox.DropDownOpened -= OnDropDownOpened;
                comboBox.Items.Clear();
            }
        }
        #endregion
    }
}
