/*
 * Gives the combo box object its deep copy, its error checks and its e-signature queries. Clone
 * starts from the base copy, then assigns a fresh clone of each property and rebuilds the CBItems
 * text entries from the copied item list. HasError stops at the first faulty part, while Validate
 * runs its checks in turn and collects their messages in errors. ContainsItem looks for a value
 * among pendingItems.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Graphics.Objects.Properties;
using System.Windows.Controls;
using Ev = System.Windows;
using Kernel.Messages;
using ConfigSuite.AttributeHelper;
using Kernel.Tag;

namespace Graphics.Objects
{
    public partial class GComboBox : AbstractGObjectWithActionRotatable, ICloneable, IEventHandler, INumberOfDecimals
    {
        // The saved "SelectedIndex" member is GComboBox.selectedIndex_; this name reads the same field.
        private GExpr selectedIndex { get => selectedIndex_; set => selectedIndex_ = value; }

        public override object Clone()
        {
            GComboBox comboBox = (GComboBox)base.Clone();
            // SelectionChanged is optional, so a null handler stays null on the copy; the copy
            // itself is passed to its Clone.
            comboBox.SelectionChanged = this.SelectionChanged?.Clone(comboBox) as GLogic;
            comboBox.InputEnabled = this.InputEnabled.Clone() as GBool;
            comboBox.ItemsList = this.ItemsList.Clone() as GItemList;

            // Each copied item gets a new GText appended to CBItems, so CBItems on the copy
            // follows the order of ItemsList.
            foreach (GItem item in comboBox.ItemsList.Items)
            {
                // Only a header without an error replaces LastValidItem and Text; a faulty header
                // keeps the last valid value carried over by the item clone.
                if (string.IsNullOrEmpty(item.Header.Error))
                {
                    item.LastValidItem = item.Header.Expression;
                    item.Text = item.Header.Expression;
                }

                var lText = new GText();
                // The new entry's container is the copy, not this source object.
                lText.LoadContainer(comboBox);
                // A null LastValidItem gives a null expression here, since ?. skips Trim.
                lText.Text.Expression = item.LastValidItem?.Trim();

                // LastValidText is set only when there is a value; otherwise it keeps what the new
                // GText starts with.
                if (item.LastValidItem != null)
                    lText.LastValidText.Expression = item.LastValidItem.Trim();

                comboBox.CBItems.Add(lText);
            }
            comboBox.SelectedIndex = this.SelectedIndex.Clone() as GExpr;
            comboBox.SelectedText = this.SelectedText.Clone() as GExpr;
            comboBox.CornerRadius = this.CornerRadius.Clone() as GCornerRadius;
            comboBox.Foreground = this.Foreground.Clone() as GPropBrush;
            comboBox.Background = this.Background.Clone() as GPropBrush;
            comboBox.HighlightItem = this.HighlightItem.Clone() as GPropBrush;
            comboBox.NumberOfDecimals = this.NumberOfDecimals.Clone() as GNumberOfDecimals;
            comboBox.Esign = this.Esign.Clone() as GEsignConfig;
            return comboBox;
        }

        public override void ResetFunctionNames()
        {
            base.ResetFunctionNames();

            // The handler name joins the object name and the event, so a combo box named Combo1
            // gets Combo1_SelectionChanged.
            if (this.SelectionChanged != null)
                this.SelectionChanged.ResetFunctionName(string.Format("{0}_{1}", this.Name.Text, "SelectionChanged"));
        }
        public override string getIndex()
        {
            return "combobox.htm";
        }

        public ComboBox GetPreviewObject()
        {
            var component = this.Component;
            // Expects the content control to be a Grid whose first child is the ComboBox; a
            // non-ComboBox child yields null, and a non-Grid content makes the Children access
            // throw.
            return (this.ContentControlComponent as System.Windows.Controls.Grid).Children[0] as System.Windows.Controls.ComboBox;
        }

        public override bool HasError
        {
            get
            {
                // Checks run in this order and the first part with an error returns true; the
                // items are checked only after every property passes.
                if (base.HasError)
                    return true;
                else if (this.selectionChanged != null && this.selectionChanged.HasError)
                    return true;
                else if (this.inputEnabled.HasError)
                    return true;
                else if (this.selectedIndex.HasError)
                    return true;
                else if (this.selectedText.HasError)
                    return true;
                else if (this.foreground.HasError)
                    return true;
                else if (this.highlightItem.HasError)
                    return true;

                foreach (var item in this.comboItems)
                    if (item.HasError)
                        return true;
                return false;
            }
        }

        /// <summary>
        /// Uses &amp;= so a failed check does not skip the later ones and every message reaches
        /// errors.
        /// </summary>
        public override bool Validate(ref List<MessageData> errors, string fileName = "", string filePath = "")
        {
            bool result = true;

            result = base.Validate(ref errors, fileName, filePath);

            result &= this.SelectionChanged != null ? this.SelectionChanged.Validate(this.SelectionChanged.Code, ref errors, "Selection Changed", Name.Text, fileName) : true;
            result &= this.InputEnabled.Validate(this.InputEnabled.Expression, ref errors, "Input Enabled", Name.Text, fileName);
            result &= this.SelectedIndex.Validate(this.SelectedIndex.Expression, ref errors, "Selected Index", Name.Text, fileName);
            result &= this.SelectedText.Validate(this.SelectedText.Expression, ref errors, "Selected Text", Name.Text, fileName);
            // Because of &&, Background is validated only when Foreground passes.
            result &= this.Foreground.Validate("", ref errors, "Foreground", Name.Text, fileName) && this.Background.Validate("", ref errors, "Background", Name.Text, fileName);

            result &= this.HighlightItem.Validate("", ref errors, "HighlightItem", Name.Text, fileName, "");

            // Each item adds its own messages under the Items label.
            foreach (var item in this.comboItems)
                result &= item.Validate("", ref errors, "Items", Name.Text, fileName);

            return result;
        }

        /// <summary>
        /// Returns true at the first match and false for an empty pendingItems; two runtime items
        /// are compared through GComboBoxRuntimeItem.Equals, any other pair through object Equals.
        /// </summary>
        bool ContainsItem(object value)
        {
            bool result = false;
            foreach (object item in this.pendingItems)
            {
                if (item is GComboBoxRuntimeItem && value is GComboBoxRuntimeItem)
                    result = ((GComboBoxRuntimeItem)item).Equals(value as GComboBoxRuntimeItem);
                else
                    result = item.Equals(value);

                if (result) break;
            }
            return result;
        }

        public bool HasEsign()
        {
            // A missing Esign counts as no signature.
            if (this.Esign is null)
                return false;
            else
                return this.Esign.HasEsign;
        }

        public override string GetAuditMessage()
        {
            // With no Esign there is no audit text, so the empty string is returned.
            if (this.Esign is null)
                return "";
            else
                return this.Esign.GetMessage();
        }
    }
}
