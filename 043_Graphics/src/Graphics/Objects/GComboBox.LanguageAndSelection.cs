/*
 * Keeps a combo box's items, selection-bound expressions and logic in step with the displayed
 * control. When the language changes, each item's text is reloaded through its stored text ID.
 * When the selection changes, the new choice can be confirmed through an e-signature, written into
 * the selected-text and selected-index expressions, and matched in font, and then the selection
 * logical unit runs. Items are rebuilt as GText objects from the last valid item headers. Script
 * access goes through a ComboBoxAdapter.
 */
using ComboBoxAdapters;
using ConfigSuite;
using Graphics.Helpers;
using Graphics.Objects.Properties;
using Graphics.Objects.ScriptObjects;
using Kernel.Security;
using Kernel.Tag;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Graphics.Objects
{
    public partial class GComboBox : AbstractGObjectWithActionRotatable, ICloneable, IEventHandler, INumberOfDecimals
    {
        #region Language
        //multi language
        public override void UpdateLanguageChanged()
        {
            // Only items with an entry in itemTexts are retranslated; other items keep their
            // current content.
            if (Kernel.Helpers.LanguageHelper.IsLanguageEnabled)
            {
                foreach (ComboBoxItem m in comboBox.ItemContainerGenerator.Items)
                {
                    string strID;
                    if (itemTexts.TryGetValue(m, out strID))
                        m.Content = Kernel.Helpers.LanguageHelper.GetLanguageValue(strID);
                }
            }
            // The base update runs after the items, whether or not language support is enabled.
            base.UpdateLanguageChanged();
        }
        #endregion

        #region ComboBox Functions

        private void OnSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            ComboBoxItem currItem;
            ComboBoxItem item;
            if (isInitializing)
                return;
            // The first change after this flag is cleared skips the e-signature prompt; later
            // changes need a signature when auditing is enabled and the object has one.
            if (ignoreSelectionChange)
            {
                if (ConfigSuite.ProjectSettings.ProjectSettingsHandler.AuditEnabled && HasEsign())
                {
                    if ((currItem = comboBox.SelectedItem as ComboBoxItem) != null)
                        esign.ValueParam = currItem.Content.ToString();
                    // A rejected signature clears the flag and restores the removed item, or
                    // clears the selection if none was removed. Because setting SelectedItem
                    // raises this event again, the restore runs through here without a prompt.
                    if (!Graphics.Helpers.EsignHelper.ShowEsignWindow(this, ""))
                    {
                        ignoreSelectionChange = false;
                        if (e.RemovedItems.Count > 0)
                        {
                            comboBox.SelectedItem = e.RemovedItems[0];
                            return;
                        }
                        comboBox.SelectedItem = null;
                        return;
                    }
                }
            }
            // The flag stays set from here, so every later change goes through the e-signature
            // check.
            ignoreSelectionChange = true;

            // Only the first added item is used; an empty AddedItems skips the expression and font
            // updates, but logic still runs.
            if (e.AddedItems.Count > 0)
            {
                item = e.AddedItems[0] as ComboBoxItem;

                UpdateTextExpression(item);
                UpdateIndexExpression(item);

                SyncFontWithItem(item);
            }

            SubscribeSelectionLogic();
        }
        private void SubscribeSelectionLogic()
        {
            // Runs only when the logical unit exists, the user may run actions, and neither bound
            // property is marked InUndoRedo.
            if (selectionChanged == null || selectionChanged.LogicalUnit == null)
                return;
            if (!Kernel.Security.PermissionHandler.CanEditDoAction(this))
                return;
            if (selectedText.InUndoRedo || selectedIndex_.InUndoRedo)
                return;
            // Subscribes once, on first use, before executing; the unit passes itself as the
            // single argument.
            if (!selectionChanged.LogicalUnit.IsSubscribed)
                selectionChanged.LogicalUnit.Subscribe(_engine, this, GetLogicID(selectionChanged.LogicalUnit), true);
            selectionChanged.LogicalUnit.Execute(new object[] { selectionChanged.LogicalUnit });
        }
        private void UpdateIndexExpression(ComboBoxItem item)
        {
            // An empty string means no write. For example, if the item sits at position 2 and the
            // expression holds "0", index becomes "2". A null item writes "-1" unless that is
            // already stored.
            string index = "";
            if (item != null)
            {
                if (!string.IsNullOrEmpty(SelectedIndex.Expr))
                {
                    int tmp = comboBox.Items.IndexOf(item);
                    if (selectedIndex_.Expression != tmp.ToString())
                        index = tmp.ToString();
                }
            }
            else if (selectedIndex_.Expression != "-1")
                index = "-1";

            if (!string.IsNullOrEmpty(index))
            {
                // InUndoRedo is set only for the duration of the assignment so the write is
                // flagged while it happens.
                selectedIndex_.InUndoRedo = true;
                selectedIndex_.Expression = index;
                selectedIndex_.InUndoRedo = false;
            }
        }
        private void UpdateTextExpression(ComboBoxItem item)
        {
            string itemText;
            // Nothing is written when no item was added or the text expression is empty.
            if (item == null || SelectedText.Expr == "")
                return;
            if (item.Content != null)
                itemText = item.Content.ToString();
            else
                itemText = "";
            if (selectedText.Expression != itemText)
            {
                selectedText.InUndoRedo = true;
                selectedText.Expression = itemText;
                selectedText.InUndoRedo = false;
            }
        }
        private void SyncFontWithItem(ComboBoxItem item)
        {
            if (item != null)
            {
                // Each font property is copied only when it differs, to avoid needless property
                // sets.
                if (comboBox.FontFamily != item.FontFamily)
                    comboBox.FontFamily = item.FontFamily;
                if (comboBox.FontSize != item.FontSize)
                    comboBox.FontSize = item.FontSize;
                if (comboBox.FontStyle != item.FontStyle)
                    comboBox.FontStyle = item.FontStyle;
                if (comboBox.FontWeight != item.FontWeight)
                    comboBox.FontWeight = item.FontWeight;
                if (comboBox.FontStretch != item.FontStretch)
                    comboBox.FontStretch = item.FontStretch;
            }
        }
        #endregion

        #region Load Values
        private void RebuildComboItems()
        {
            // An empty items text leaves no items at all.
            if (string.IsNullOrEmpty(itemsList.TextBlock.Text))
            {
                comboItems.Clear();
                return;
            }

            comboItems.Clear();
            foreach (GItem gItem in itemsList.Items)
            {
                // Headers with an error keep the previous LastValidItem, so the combo shows the
                // last good text instead of the faulty one.
                if (string.IsNullOrEmpty(gItem.Header.Error))
                {
                    gItem.LastValidItem = gItem.Header.Expression;
                    gItem.Text = gItem.Header.Expression;
                }
                GText itemGText = new GText();
                itemGText.LoadContainer(this);
                // The text is trimmed; a null LastValidItem gives a null expression and leaves
                // LastValidText unset.
                itemGText.Text.Expression = gItem.LastValidItem?.Trim();
                if (gItem.LastValidItem != null)
                    itemGText.LastValidText.Expression = gItem.LastValidItem.Trim();
                itemGText.setExpressionAddressITag();
                comboItems.Add(itemGText);
            }
        }
        #endregion


        public override Type getScriptWrapper()
        {
            // Scripts see this object through the IComboBox type, and each call below returns a
            // new adapter wrapping it.
            return typeof(IComboBox);
        }

        public override IAbstractGObject getScriptWrapperObject()
        {
            return new ComboBoxAdapter(this);
        }

    }
}
