/*
 * Keeps the list box's item text in step with the language setting and restores its state after
 * deserialization. UpdateLanguageExpression registers or drops item header expressions depending
 * on whether languages are enabled, then calls the base. UpdateLanguageChanged replaces the shown
 * content of each ListBoxItem with the translated value of its stored text. The OnDeserialized
 * handler rewires the selection-changed logic and the selected text and index expressions, creates
 * defaults for properties that came back null, rebuilds items from semicolon-separated text when
 * the item list is empty, and subscribes to item text changes.
 */
using DynamicExpresso.Exceptions;

using ICSharpCode.AvalonEdit;
using Kernel.Helpers;
using Kernel.Tag;

using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Xceed.Wpf.Toolkit;

namespace Graphics.Objects
{
    /// <summary>
    /// Class <c>GListBox</c> models selectbox like object.
    /// </summary>
    partial class GListBox : AbstractGObjectWithActionRotatable
                        , ICloneable
                        , IEventHandler
                        , Properties.INumberOfDecimals
    {
        public override void UpdateLanguageExpression()
        {
            if (LanguageHelper.IsLanguageEnabled)
            {
                foreach (Properties.GItem item in _gtItems.Items)
                {
                    if (!LanguageHelper.IsLanguageEnabled)
                    {
                        continue;
                    }

                    // Headers that are empty or contain '@' or '#' are left alone; only other
                    // headers are added to the language dictionary.
                    if (string.IsNullOrEmpty(item.Header.Expression) ||
                        item.Header.Expression.Contains('@') ||
                        item.Header.Expression.Contains('#'))
                    {
                        continue;
                    }

                    LanguageHelper.UpdateLanguageDictionary(item.Header.Expression);
                }
            }
            else
            {
                foreach (Properties.GItem item in _gtItems.Items)
                {
                    // A header without a logical expression has nothing to remove from the base,
                    // so it is skipped.
                    if (item.Header.LogicalExpr == null)
                    {
                        continue;
                    }

                    if (item.Header.Expr.Contains("@"))
                    {
                        continue;
                    }

                    if (item.Header.Expr.Contains("#"))
                    {
                        continue;
                    }

                    // The logical expression is handed to the base before
                    // UpdateLanguageExpression(null) clears it from the header.
                    base.RemoveExpr(item.Header.LogicalExpr);
                    item.Header.UpdateLanguageExpression(null);
                }
            }

            // The base update runs in both branches, after all items have been handled.
            base.UpdateLanguageExpression();
        }

        public override void UpdateLanguageChanged()
        {
            if (LanguageHelper.IsLanguageEnabled)
            {
                foreach (object current in m_oListBox.ItemContainerGenerator.Items)
                {
                    // The cast assumes every generated item is a ListBoxItem; any other type
                    // throws InvalidCastException.
                    ListBoxItem c = (ListBoxItem)current;
                    string item;
                    // Only containers with an entry in _itemTextDictionary are translated, using
                    // the stored text as the language key.
                    if (_itemTextDictionary.TryGetValue(c, out item))
                        c.Content = LanguageHelper.GetLanguageValue(item);
                }

                // The base is only notified when languages are enabled.
                base.UpdateLanguageChanged();
            }
        }

        #region SERIALIZATION
        /// <summary>
        /// Runs once the stream has filled the fields; any field the stream did not restore stays
        /// null, so the blocks below create defaults.
        /// </summary>
        [OnDeserialized()]
        private void Deserialized(StreamingContext context)
        {
            // InitLogic receives _selectionChanged before the null check, so it may be given null.
            InitLogic(_selectionChanged);

            if (_selectionChanged != null)
            {
                _selectionChanged.RegisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(
                                                                     ProcessPropertyChanged));

                _selectionChanged.RegisterOnPropertyChanging(new System.ComponentModel.PropertyChangingEventHandler(
                                                                    ProcessPropertyChanging));

                _selectionChanged.IsEnabled = true;
            }

            if (m_exprSelectedText != null)
            {
                // The selected text expression accepts only string constants, while the selected
                // index expression below accepts only numeric ones.
                m_exprSelectedText.IsEnabled = true;
                m_exprSelectedText.AcceptStringConstants = true;
                m_exprSelectedText.AcceptNumericConstants = false;
                m_exprSelectedText.PropertyName = "Selected Text";
            }

            if (m_exprSelectedIndex != null)
            {
                m_exprSelectedIndex.IsEnabled = true;
                m_exprSelectedIndex.AcceptStringConstants = false;
                m_exprSelectedIndex.AcceptNumericConstants = true;
                m_exprSelectedIndex.PropertyName = "Selected Index";
            }

            if (_cornerRadius == null)
            {
                _cornerRadius = new Properties.GCornerRadius();

                // The style can only be applied once the WPF control exists.
                if (m_oListBox != null)
                    UpdateListBoxStyle();
            }

            if (_esign == null)
            {
                _esign = new Properties.GEsignConfig();
                _esign.HasEsign = false;
            }

            if (_gtItems != null)
            {
                _gtItems.ParentType = "ListBox";
                _gtItems.UpdateTextExpression();

                // For example, item text "A;B;C" with no items yields three GItems with headers A,
                // B and C. The split reads TextBlock.Text, not the expression.
                if (_gtItems.Items.Count == 0 && !string.IsNullOrEmpty(_gtItems.Text.Expression))
                {
                    string[] res = _gtItems.TextBlock.Text.Split(';');
                    _items.Clear();
                    foreach (string text in res)
                    {
                        Properties.GItem itemTmp = new Properties.GItem();
                        itemTmp.Header.Expression = text;
                        _gtItems.Items.Add(itemTmp);
                    }
                }

                // Check the fonts of ListBox items
                if (_gtItems.Font.Size == 0)
                {
                    // A font size of 0 counts as unset and falls back to 12.
                    _gtItems.Font.Size = 12.0;
                }

                // Change notifications follow the object's current IsSubscribed state.
                _gtItems.SetNotificationChanges(this.IsSubscribed);
            }

            foreach (Properties.GText item in _items)
            {
                // The flag is reset before setExpressionAddressITag recomputes it from the
                // expression.
                item.Text.AddressesITag = false;
                item.setExpressionAddressITag();

                if (item.Text.Expression.StartsWith("\""))      // It's a constant expression, not an address tag
                {
                    continue;
                }

                // Only non-empty, non-constant expressions get a change handler.
                if (item.Text.Expression != "")
                {
                    item.RegisterOnPropertyChanged(new System.ComponentModel.PropertyChangedEventHandler(
                                                                     ProcessPropertyChanged));
                }
            }

            if (_foreground == null)
            {
                _foreground = new Properties.GPropBrush();

                if (m_oListBox != null)
                    _foreground.SelectedBrush = m_oListBox.Foreground;
                else
                    _foreground.SelectedBrush = Brushes.Black;
            }
            else if (_foreground.SelectedBrush is ImageBrush)
            {
                // Image brushes are not kept for the foreground and become black; ShowImage is
                // collapsed on every path.
                _foreground.SelectedBrush = Brushes.Black;
            }

            _foreground.ShowImage = System.Windows.Visibility.Collapsed;

            if (_background == null)
            {
                _background = new Properties.GPropBrush();

                if (m_oListBox != null)
                    _background.SelectedBrush = m_oListBox.Background;
                else
                    _background.SelectedBrush = Brushes.White;
            }

            if (_highlightItem == null)
            {
                _highlightItem = new Properties.GPropBrush();
                // A missing highlight brush defaults to blue, and its image option is hidden as
                // well.
                _highlightItem.SelectedBrush = Brushes.Blue;
            }

            _highlightItem.ShowImage = System.Windows.Visibility.Collapsed;

            if (_numberOfDecimals == null)
            {
                _numberOfDecimals = new Properties.GNumberOfDecimals();
                // A missing decimals setting uses the default.
                _numberOfDecimals.UseDefault = true;
            }
        }
        #endregion SERIALIZATION
    }
}
