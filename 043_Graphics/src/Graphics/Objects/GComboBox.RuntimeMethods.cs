/*
 * Runtime behaviour of the combo box graphic object: a keyed set of actions that run when the
 * control loads, copying of the editable field's text and index into the bound selection
 * expressions, and construction of ComboBoxItems. AddOnOpenActionToExecute fills actionsByName,
 * and OnLoaded runs every stored action after setting ignoreSelectionChange and before the
 * language update. Focus changes and Return push the editor state into selectedText and
 * selectedIndex_, while Escape restores the text. InsertItem picks each item's display text and
 * Tag, records language keys in itemTexts, applies font and brushes, and appends the item.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Graphics.Objects.Properties;
using Kernel.Tag;
using Kernel.Helpers;

namespace Graphics.Objects
{
    public partial class GComboBox:
        AbstractGObjectWithActionRotatable,
        ICloneable,
        IEventHandler,
        INumberOfDecimals
    {
        #region Runtime methods

        /// <summary>
        /// A new action replaces any action stored under the same name. The two selection names are
        /// linked: registering ProcessSelectedIndexChanged also stores the same action under
        /// ProcessSelectedTextChanged if that key is absent. A later ProcessSelectedTextChanged
        /// call removes its old entry and then adds nothing while the index entry exists.
        /// </summary>
        public void AddOnOpenActionToExecute(string name, Action oAction)
        {
            if (actionsByName == null)
                actionsByName = new Dictionary<string, Action>();

            lock (actionsByName)
            {
                if (actionsByName.ContainsKey(name))
                    actionsByName.Remove(name);

                if (name == "ProcessSelectedTextChanged")
                {
                    if (actionsByName.ContainsKey("ProcessSelectedIndexChanged"))
                        return;
                    actionsByName.Add(name, oAction);
                }
                else if (name == "ProcessSelectedIndexChanged")
                {
                    if (!actionsByName.ContainsKey("ProcessSelectedTextChanged"))
                        actionsByName.Add("ProcessSelectedTextChanged", oAction);
                    // The earlier Remove guarantees this Add cannot hit an existing key.
                    actionsByName.Add(name, oAction);
                }
                else
                {
                    actionsByName.Add(name, oAction);
                }
            }
            return;
        }
        /// <summary>
        /// Actions run in the dictionary's enumeration order, without taking the lock.
        /// </summary>
        private void InvokeOpenActions()
        {
            if(actionsByName != null)
                foreach (var act in actionsByName)
                    act.Value();
        }

        void OnLoaded(object sender, RoutedEventArgs e)
        {
            ignoreSelectionChange = true;
            InvokeOpenActions();
            UpdateLanguageChanged();
            return;
        }

        void OnKeyboardFocusChanged(object a, KeyboardFocusChangedEventArgs b)
        {
            if (((ComboBox)a).IsEditable)
                SyncSelectionFromEditor(a);
        }

        void OnEditorKeyDown(object a, KeyEventArgs b)
        {
            if (!((ComboBox)a).IsEditable)
                return;
            if (b.Key == Key.Return)
                SyncSelectionFromEditor(a);
            // Escape discards the typed text and shows the selectedText expression again.
            if (b.Key == Key.Escape)
                comboBox.Text = selectedText.Expression;
        }
        private void SyncSelectionFromEditor(object a)
        {
            if (!(a is ComboBox))
                return;
            // Only bindings with a non-empty Expr are written. The index is stored as a decimal
            // string, for example "-1" when nothing is selected.
            if (selectedText.Expr != string.Empty)
                selectedText.Expression = ((ComboBox)a).Text;
            if (selectedIndex_.Expr != string.Empty)
                selectedIndex_.Expression = "" + ((ComboBox)a).SelectedIndex;
        }

        public void ClearItemTextDictionary()
        {
            itemTexts?.Clear();
        }

        /// <summary>
        /// The index only fills the runtime tag. The item is always appended at the end of the
        /// list, not inserted at that position.
        /// </summary>
        public void InsertItem(GComboBoxTagItem tag, string text, GText item, int index = 0)
        {
            var temp = new ComboBoxItem();
            var itemText = text;
            if (item != null)
            {
                itemText = item.Text.Expression;
                if (tag == null)
                {
                    // A constant-syntax text with language support enabled is recorded under the
                    // new item and shown as the Header of the first ItemsList entry whose Text
                    // matches.
                    if (RegularExpressions.StringConstantSintax.IsMatch(item.Text.Expression))
                    {
                        if (LanguageHelper.IsLanguageEnabled)
                        {
                            itemTexts.Add(temp, item.Text.Expr);
                            foreach (var it in ItemsList.Items)
                            {
                                if (it.Text == item.Text.Expression)
                                {
                                    itemText = it.Header.Expression;
                                    break;
                                }
                            }
                        }
                    }
                    else if (item.Text.Expression != item.LastValidText.Expression)
                        itemText = "New" + itemsList.ParentType + "Item";
                }
            }
            else
            {
                // A plain text is recorded as the language key and translated for display only
                // when language support is enabled.
                itemTexts.Add(temp, text);
                if (LanguageHelper.IsLanguageEnabled)
                    itemText = LanguageHelper.GetLanguageValue(itemText);
            }
            temp.Content = itemText;

            if (tag != null)
                temp.Tag = tag;
            else if (item != null)
                temp.Tag = item;
            else
            {
                var itemtag = new GComboBoxRuntimeItem();
                // The second part of the name is left empty, so the text "Red" gives "Red;".
                itemtag.TagName = string.Format("{0};{1}", text, "");
                itemtag.Index = index;
                temp.Tag = itemtag;
            }
            temp.Background = Background.SelectedBrush;

            #region Fonts
            itemsList.Font.Load(temp);
            #endregion

            #region Chooser background
            if (highlightItem.SelectedBrush != null)
            {
                // The existing key is removed first so that Add does not fail on a duplicate. Each
                // insert sets the combo box's window brush to the highlight brush.
                if (comboBox.Resources.Contains(SystemColors.WindowBrushKey))
                    comboBox.Resources.Remove(SystemColors.WindowBrushKey);
                comboBox.Resources.Add(SystemColors.WindowBrushKey, highlightItem.SelectedBrush);
            }
            temp.BorderThickness = new Thickness(0);
            #endregion

            comboBox.Items.Add(temp);
        }

        #endregion
    }
}
