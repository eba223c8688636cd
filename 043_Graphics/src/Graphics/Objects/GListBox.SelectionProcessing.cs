/*
 * Builds the list box's WPF items and keeps its selection in step with the bound index expression
 * and an optional e-signature check. InsertItem picks each item's displayed text and tag, styles
 * the item and appends it. ProcessSelectedIndexChanged copies a linked tag value into the index
 * expression and then pushes it to the control with checkEsignOnChanged cleared, so the
 * SelectionChanged handler skips the prompt. That handler can prompt for an e-signature and roll
 * the selection back if it is refused; otherwise it updates the selected text, index and style,
 * then runs the selection-changed action.
 */
using Graphics.Objects.Properties;
using Kernel;
using System;
using Kernel.Helpers;
using Kernel.Tag;
using System.Windows.Controls;
using System.Windows.Media;
using Graphics.Helpers;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Internationalization;

namespace Graphics.Objects
{
    partial class GListBox : AbstractGObjectWithActionRotatable, ICloneable, IEventHandler, INumberOfDecimals 
    {
        /// <summary>
        /// The item is always appended at the end; index is only recorded on the runtime tag built
        /// when both tag and item are null.
        /// </summary>
        public void InsertItem(GListBoxTagItem tag, string text, GText item, int index = 0)
        {
            var l_oItem = new System.Windows.Controls.ListBoxItem();
            string _content = text;

            if (item == null)
            {
                // Keeps the untranslated text keyed by the new item, so translation affects only
                // what is displayed.
                _itemTextDictionary.Add(l_oItem, text);

                if (LanguageHelper.IsLanguageEnabled)
                    _content = LanguageHelper.GetLanguageValue(_content);
            }
            else
            {
                _content = item.Text.Expression;

                if (tag == null)
                {
                    // A string constant with language enabled shows the Header of the first
                    // ItemsList entry whose Text matches, else the raw expression; a non-constant
                    // that differs from LastValidText shows the placeholder new-item caption.
                    if (Kernel.Helpers.RegularExpressions.StringConstantSintax.IsMatch(item.Text.Expression))
                    {
                        if (LanguageHelper.IsLanguageEnabled)
                        {
                            _itemTextDictionary.Add(l_oItem, item.Text.Expr);

                            foreach (var gItem in ItemsList.Items)
                            {
                                if (gItem.Text == item.Text.Expression)
                                {
                                    _content = gItem.Header.Expression;
                                    break;
                                }
                            }
                        }
                    }
                    else if (item.Text.Expression != item.LastValidText.Expression)
                        _content = ConfigSuite.Internationalization.StringTable.GListBox_NewItemContent;
                }
            }

            l_oItem.Content = _content;

            if (tag != null)
            {
                l_oItem.Tag = tag;
            }
            else if (item != null)
            {
                l_oItem.Tag = item;
            }
            else
            {
                var runtimeItem = new GListBoxRuntimeItem();

                // The text becomes the first field of a semicolon-separated name with an empty
                // second field, e.g. "Apple" gives "Apple;".
                runtimeItem.TagName = string.Format("{0};{1}", text, "");

                runtimeItem.Index = index;

                l_oItem.Tag = runtimeItem;
            }

            l_oItem.Background = Background.SelectedBrush;

            _gtItems.Font.Load(l_oItem);

            if (_highlightItem.SelectedBrush != null)
            {
                var resources = m_oListBox.Resources;

                // ResourceDictionary.Add throws on an existing key, so the previous highlight
                // brush is removed before the current one is added.
                if (resources.Contains(System.Windows.SystemColors.WindowBrushKey))
                    resources.Remove(System.Windows.SystemColors.WindowBrushKey);

                resources.Add(System.Windows.SystemColors.WindowBrushKey, _highlightItem.SelectedBrush);
            }

            l_oItem.BorderThickness = new System.Windows.Thickness(0);

            m_oListBox.Items.Add(l_oItem);
        }

        private void ProcessSelectedIndexChanged()
        {
            try
            {
                if (Kernel.Tag.ViewerTagManager.IsConnected && m_exprSelectedIndex.Expr != "")
                {
                    var propertyName = Kernel.Tag.ViewerTagManager.GetPropertyFromName(m_exprSelectedIndex.Expr);

                    ITagProperty tag = null;

                    // The property name is split on ';' into a tag name and an integer, e.g.
                    // "Level;3" gives "Level" and 3; a non-numeric second part throws
                    // FormatException, caught below.
                    if (!string.IsNullOrEmpty(propertyName))
                        tag = ViewerTagManager.GetTagProperty(propertyName.Split(';')[0], Int32.Parse(propertyName.Split(';')[1]), true);

                    // The tag's value is copied only when the expression differs from the
                    // control's current index and the value is below the item count.
                    if (tag != null
                        && m_exprSelectedIndex.Expression != m_oListBox.SelectedIndex.ToString()
                        && m_oListBox.Items.Count > tag.ValueInt)
                    {
                        m_exprSelectedIndex.Expression = tag.ValueString;
                    }
                }

                // Suppresses the e-signature prompt while the index is pushed from the linked
                // value; the flag is set back to true after the assignment, and also when a
                // FormatException is raised.
                checkEsignOnChanged = false;

                // Any negative value becomes -1 (no selection), e.g. "-5" gives -1 and "2" gives
                // 2; a non-numeric expression throws before assignment, leaving the selection as
                // it was.
                m_oListBox.SelectedIndex = Convert.ToInt32(m_exprSelectedIndex.Expression) < 0 ? -1 : Convert.ToInt32(m_exprSelectedIndex.Expression);

                checkEsignOnChanged = true;
            }
            catch (FormatException)
            {
                checkEsignOnChanged = true;
            }

            // Raised whether or not the expression could be parsed.
            SetChanged("SelectedIndex");
        }

        private void ProcessSelectedTextChanged()
        {
            try
            {
                SetSelectedText();
            }
            catch (FormatException)
            {
            }

            SetChanged("SelectedText");
        }

        /// <summary>
        /// Applies the brush to the list and to every existing item; a null list or brush leaves
        /// both unchanged.
        /// </summary>
        private void UpdateListBoxBackground(System.Windows.Controls.ListBox lb, Brush color)
        {
            if (lb == null) return;
            if (color == null) return;

            lb.Background = color;
            foreach (System.Windows.Controls.ListBoxItem li in lb.Items)
                li.Background = color;
        }

        private void m_oListBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // While the cache is being reset, selection changes are ignored entirely, including
            // the selection-changed action.
            if (_resetingCache)
                return;

            if (checkEsignOnChanged && ProjectSettingsHandler.AuditEnabled && HasEsign())
            {
                var item = m_oListBox.SelectedItem as System.Windows.Controls.ListBoxItem;

                if (item != null)
                {
                    _esign.ValueParam = item.Content.ToString();
                }

                if (!Graphics.Helpers.EsignHelper.ShowEsignWindow(this, ""))
                {
                    // Clearing the flag lets the rollback assignment below re-enter this handler
                    // without prompting again; that nested call sets the flag back to true.
                    checkEsignOnChanged = false;

                    if (e.RemovedItems.Count > 0)
                        m_oListBox.SelectedItem = e.RemovedItems[0];
                    else
                        m_oListBox.SelectedItem = null;

                    return;
                }
            }

            checkEsignOnChanged = true;

            // Only the first added item drives the selected text, index and style.
            if (e.AddedItems.Count > 0)
            {
                var addedItem = e.AddedItems[0] as System.Windows.Controls.ListBoxItem;

                UpdateSelectedText(addedItem);
                UpdateSelectedIndex(addedItem);
                UpdateListStyle(addedItem);
            }

            ExecuteSelecionChanged();
        }
    }
}
