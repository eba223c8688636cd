/*
 * Maps property-changing notifications from the combo box's own property objects to named change
 * events, and passes any other sender to the base class. It also aligns the WPF combo box
 * selection and text with the selected-text property. While the viewer tag manager is running,
 * that property's value is first pulled from the tag its expression names.
 */
using Graphics.Objects.Properties;
using System;
using System.Windows;
using System.Windows.Controls;

using ConfigSuite;
using Kernel.Tag;
using System.ComponentModel;

namespace Graphics.Objects
{
    public partial class GComboBox : AbstractGObjectWithActionRotatable, ICloneable, Kernel.Tag.IEventHandler, Properties.INumberOfDecimals
    {
        protected override void ProcessPropertyChanging(object obj, PropertyChangingEventArgs e)
        {
            if (obj == null)
            {
                return;
            }

            // Checks run in order and the first match wins; an itemsList change with another
            // property name falls through to the later checks and usually reaches the base
            // handler.
            if (obj == itemsList && e.PropertyName == "Items")
            {
                SetChanging("ItemsList");
            }
            else if (obj == selectionChanged)
            {
                SetChanging("SelectionChanged");
            }
            else if (obj == background || obj == background.Expression)
            {
                SetChanging("ComboBackground");
            }
            else if (obj == foreground || obj == foreground.Expression)
            {
                SetChanging("ComboForeground");
            }
            else if (object.ReferenceEquals(obj, highlightItem) || object.ReferenceEquals(obj, highlightItem.Expression))
            {
                SetChanging("ComboHighlightItem");
            }
            else if (object.ReferenceEquals(obj, cornerRadius))
            {
                SetChanging("CBCornerRadius");
            }
            else if (obj == selectedIndex_)
            {
                SetChanging("SelectedIndex");
            }
            else if (obj == selectedText)
            {
                SetChanging("SelectedText");
            }
            else if (obj == inputEnabled)
            {
                SetChanging("InputEnabled");
            }
            else if (obj == numberOfDecimals)
            {
                SetChanging("INumberOfDecimals");
            }
            else if (obj == esign)
            {
                SetChanging("ComboEsign");
            }
            else
            {
                base.ProcessPropertyChanging(obj, e);
            }
        }


        public void SetSelectedText()
        {
            String tag = null;
            ITagProperty p;
            System.Windows.Controls.ComboBoxItem si = null;
            String text;

            // Tag refresh happens only at runtime and only when an expression is set; otherwise
            // the stored expression is matched as is.
            if (ViewerTagManager.IsRunning && selectedText.Expr != "")
            {
                tag = ViewerTagManager.GetPropertyFromName(selectedText.Expr);
                p = null;

                // The tag string holds two parts separated by ';': the first is the tag name and
                // the second must parse as an integer, so "A;3" looks up tag "A" with index 3, and
                // a non-numeric second part makes int.Parse throw.
                if (!string.IsNullOrEmpty(tag))
                {
                    p = ViewerTagManager.GetTagProperty(tag.Split(';')[0], int.Parse(tag.Split(';')[1]), true);
                }

                if (p != null)
                {
                    // The expression is written only when the tag's value string differs.
                    if (selectedText.Expression != p.ValueString)
                    {
                        selectedText.Expression = p.ValueString;
                    }
                }
            }

            // With an empty item list nothing is synchronized and the ignoreSelectionChange flag
            // is left as it was.
            if (comboBox.Items.Count > 0)
            {
                // Only ComboBoxItem entries are considered; string content is compared directly
                // and other content through ToString, and the first equal item is taken.
                foreach (object o in comboBox.Items)
                {
                    if (o is System.Windows.Controls.ComboBoxItem)
                    {
                        if (((System.Windows.Controls.ComboBoxItem)o).Content is String)
                        {
                            if ((String)((System.Windows.Controls.ComboBoxItem)o).Content == selectedText.Expression)
                            {
                                si = (System.Windows.Controls.ComboBoxItem)o;
                                break;
                            }
                        }
                        else if (((System.Windows.Controls.ComboBoxItem)o).Content.ToString() == selectedText.Expression)
                        {
                            si = (System.Windows.Controls.ComboBoxItem)o;
                            break;
                        }
                    }
                }

                // The flag is cleared while the selection and text are changed below, and it is
                // set to true at the end whatever it held before.
                ignoreSelectionChange = false;

                if (si != null)
                {
                    if (comboBox.SelectedItem == null || !comboBox.SelectedItem.Equals(si))
                    {
                        comboBox.SelectedItem = si;
                    }

                    // The matched text is stored as the open value and reused for the text
                    // comparison.
                    SelectedText.OnOpenValue = text = SelectedText.Expression;

                    if (comboBox.Text != text)
                    {
                        comboBox.Text = text;
                    }
                }
                else if (string.IsNullOrEmpty(selectedText.Expression) || ViewerTagManager.IsRunning)
                {
                    comboBox.SelectedIndex = -1;

                    // The selected-index expression is set to "-1" only when it has an expression,
                    // so unbound indexes stay untouched.
                    if (selectedIndex_.Expr != string.Empty)
                    {
                        selectedIndex_.Expression = "-1";
                    }

                    // The unmatched text is still shown in the editable text area.
                    if (selectedText.Expression != comboBox.Text)
                    {
                        comboBox.Text = selectedText.Expression;
                    }
                }

                ignoreSelectionChange = true;
            }
        }
    }
}
