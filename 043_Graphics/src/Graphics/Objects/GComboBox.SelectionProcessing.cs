/*
 * Rebuilds a combo box's runtime state after it is deserialized, then applies changes to its
 * selected index or selected text. The restore method re-enables the selection properties and sets
 * which constants they accept. It fills in defaults for any fields that were not stored. It
 * rebuilds the item list, and it subscribes item texts that are not quoted literals to change
 * notifications. The two processing methods push the bound value into the control and always end
 * by raising SetChanged for the affected property.
 */
using ConfigSuite;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Tag;
using System;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media;
using static Graphics.Objects.Properties.GEsignConfig;

namespace Graphics.Objects
{
    public partial class GComboBox : AbstractGObjectWithActionRotatable, ICloneable, IEventHandler, INumberOfDecimals
    {
        #region Deserialization Constructor

        /// <summary>
        /// Reset the environment according to the situations during deserialization
        /// </summary>
        /// <param name="context">Streaming context</param>
        [OnDeserialized]
        void RestoreComboBoxState(StreamingContext context)
        {
            InitLogic(selectionChanged);
            // The selection-changed logic is initialized first, then enabled only if it exists.
            if (selectionChanged != null)
                selectionChanged.IsEnabled = true;

            // ComboBox
            if (selectedText != null)
            {
                // Selected text accepts string constants only, and selected index accepts numeric
                // constants only.
                selectedText.IsEnabled = true;
                selectedText.AcceptStringConstants = true;
                selectedText.AcceptNumericConstants = false;
                selectedText.PropertyName = "Selected Text";
            }

            // ComboBox
            if (selectedIndex != null)
            {
                selectedIndex.IsEnabled = true;
                selectedIndex.AcceptStringConstants = false;
                selectedIndex.AcceptNumericConstants = true;
                selectedIndex.PropertyName = "Selected Index";
            }

            // Data stored without a corner radius gets a default one, and the style is refreshed
            // only when the control already exists.
            if (cornerRadius == null)
            {
                cornerRadius = new GCornerRadius();
                if (comboBox != null)
                    UpdateComboBoxStyle();
            }

            //E-Sign
            if (esign == null)
            {
                // Data stored without e-sign settings gets a disabled configuration.
                esign = new GEsignConfig();
                esign.HasEsign = false;
            }

            if (itemsList != null)
            {
                itemsList.ParentType = "ComboBox";
                itemsList.UpdateTextExpression();
                itemsList.UpdateTextExpression();
                // those lines are the ones restoring the element list in the ComboBox (from the datatype GItem)
                if (itemsList.Items.Count == 0)
                {
                    // A non-empty text expression wins: "A;B;C" gives three items with headers A,
                    // B and C, and "A;;B" also yields an empty-header item because Split keeps
                    // empty entries.
                    if (!string.IsNullOrEmpty(itemsList.Text.Expression))
                    {
                        string[] b = itemsList.TextBlock.Text.Split(';');
                        comboItems.Clear();
                        int c = 0;
                        while (c < b.Length)
                        {
                            string d = b[c];
                            GItem s = new GItem();
                            s.Header.Expression = d;
                            itemsList.Items.Add(s);
                            c++;
                        }
                    }
                    else
                    {
                        // Otherwise items are copied from CBItems, numbered from 0 in enumeration
                        // order.
                        int f = 0;
                        foreach (GText o in CBItems)
                        {
                            GItem p = new GItem();
                            p.Header.Expression = o.Text.Expression;
                            p.Index = f;
                            p.Text = o.Text.Expression;
                            itemsList.Items.Add(p);
                            f++;
                        }
                    }
                }

                // A size of 0 is treated as unset and becomes 12.
                if (itemsList.Font.Size == 0)
                    itemsList.Font.Size = 12;
                // Ensure that existing objects receive notifications for changes of the INotifyPropertyChanged
                itemsList.SetNotificationChanges(IsSubscribed);
            }

            // For each item, the tag-address flag is reset and recomputed, and a change handler is
            // registered unless the expression is empty or starts with a quote, so "\"Red\"" stays
            // static while Tag1 is watched.
            foreach (GText l in comboItems)
            {
                l.Text.AddressesITag = false;
                l.setExpressionAddressITag();
                if (!l.Text.Expression.StartsWith("\"") && l.Text.Expression != "")
                    l.RegisterOnPropertyChanged(ProcessPropertyChanged);
            }

            //Image
            if (foreground == null)
            {
                // A missing foreground copies the control's foreground, or falls back to black; an
                // image brush is replaced by black.
                foreground = new GPropBrush();
                if (comboBox != null)
                    foreground.SelectedBrush = comboBox.Foreground;
                else
                    foreground.SelectedBrush = Brushes.Black;
            }
            else if (foreground.SelectedBrush is ImageBrush)
            {
                foreground.SelectedBrush = Brushes.Black;
            }

            // The image option is hidden whichever branch ran.
            foreground.ShowImage = Visibility.Collapsed;

            // Border
            if (background == null)
            {
                // A missing background copies the control's background, or falls back to white.
                background = new GPropBrush();
                if (comboBox != null)
                {
                    background.SelectedBrush = comboBox.Background;
                }
                else
                {
                    background.SelectedBrush = Brushes.White;
                }
            }

            // Text
            if (highlightItem == null)
            {
                // A missing highlight brush defaults to blue, and its image option is hidden.
                highlightItem = new GPropBrush();
                highlightItem.SelectedBrush = Brushes.Blue;
            }
            highlightItem.ShowImage = Visibility.Collapsed;

            if (numberOfDecimals == null)
            {
                // A missing decimals setting falls back to the default.
                numberOfDecimals = new GNumberOfDecimals();
                numberOfDecimals.UseDefault = true;
            }
        }

        #endregion Deserialization Constructor

        #region Internal Methods

        /// <summary>
        /// Applies a change of the selected index to the combo box.
        /// </summary>
        private void ProcessSelectedIndexChanged()
        {
            try
            {
                // The tag is consulted only while connected and bound; propertyInfo is read as
                // "name;number", so "Tank1;3" looks up Tank1 with 3, and a bad number throws
                // FormatException, which is caught below.
                if (ViewerTagManager.IsConnected && selectedIndex.Expr != "")
                {
                    string propertyInfo = ViewerTagManager.GetPropertyFromName(selectedIndex.Expr);
                    ITagProperty tp = null;
                    if (!string.IsNullOrEmpty(propertyInfo))
                        tp = ViewerTagManager.GetTagProperty(propertyInfo.Split(';')[0], int.Parse(propertyInfo.Split(';')[1]), true);

                    // If the tag cannot be resolved, the change is signalled but the control is
                    // left untouched.
                    if (tp == null)
                    {
                        SetChanged("SelectedIndex");
                        return;
                    }

                    // The tag value is copied only when it differs from the shown index and is
                    // below the item count.
                    if (selectedIndex.Expression != comboBox.SelectedIndex.ToString() && comboBox.Items.Count > tp.ValueInt)
                        selectedIndex.Expression = tp.ValueString;
                }

                // The flag is cleared only for the duration of the assignment and set back
                // afterwards.
                ignoreSelectionChange = false;
                // Negative values collapse to -1 (no selection), so "-5" gives -1 and "2" gives 2;
                // non-numeric text throws.
                comboBox.SelectedIndex = Convert.ToInt32(selectedIndex.Expression) < 0 ? -1 : Convert.ToInt32(selectedIndex.Expression);
                ignoreSelectionChange = true;
            }
            catch (FormatException)
            {
                // On a format error the flag is restored and the control keeps its previous
                // selection.
                ignoreSelectionChange = true;
            }

            SetChanged("SelectedIndex");
        }

        private void ProcessSelectedTextChanged()
        {
            // A selected text change has arrived: update the combo box with the new element to be shown
            try
            {
                // A FormatException from applying the text is swallowed, and the change is still
                // signalled.
                SetSelectedText();
            }
            catch (FormatException)
            {
            }

            SetChanged("SelectedText");
        }

        #endregion Internal Methods
    }
}
