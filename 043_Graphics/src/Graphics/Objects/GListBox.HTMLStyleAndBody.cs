/*
 * Renders a list box object as HTML and keeps the highlighting of the WPF list box's items in
 * step. GetLegendStyle builds a quoted style attribute from the item font and foreground colour.
 * GetStyle and GetHtmlInputEnabled strip that attribute's wrapper and append its declarations to
 * their own alignment, border and background CSS, while HTMLBodyCode reuses the attribute on each
 * option. HTMLHeadCode adds a stylesheet rule for the checked option's colour. HTMLBodyCode emits
 * the select element with one option per list item and hands items starting with @ to
 * GetHtmlItemsTags.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using Graphics.Objects.Properties;
using Kernel.Tag;

namespace Graphics.Objects
{
    #region ListBox
    internal partial class GListBox : AbstractGObjectWithActionRotatable, ICloneable, IEventHandler, INumberOfDecimals
    {
        #region Methods

        /// <summary>
        /// Paints every item with the normal background, clears the selection, then paints lbi with
        /// the highlight brush so only it stands out. Each entry in Items must be a ListBoxItem or
        /// the cast throws, and nothing happens while the inner list box is null.
        /// </summary>
        public void UpdateGListBoxHighlightColor(ListBoxItem lbi) 
        {
            if (m_oListBox != null)
            {
                for (var i = 0; i < m_oListBox.Items.Count; i++)
                    ((ListBoxItem)(m_oListBox.Items[i])).Background = _background.SelectedBrush;
                m_oListBox.SelectedItem = null;
                lbi.Background = _highlightItem.SelectedBrush;
            }
        }

        #endregion

        public override string GetStyle
        {
            get
            {
                string strStyle = "", strAlignItems = "", strTextAlign = "";
                
                // Vertical index 0, 1 and 2 map to Center, Flex-end and Start; any other value
                // leaves align-items empty.
                if (ItemsList.SelectedIndexVertical == 2)
                    strAlignItems = "Start";
                else if (ItemsList.SelectedIndexVertical == 1)
                    strAlignItems = "Flex-end";
                else if (ItemsList.SelectedIndexVertical == 0)
                    strAlignItems = "Center";

                // Horizontal index 0, 1 and 2 map to Left, Center and Right; any other value
                // leaves the alignment empty.
                if (ItemsList.SelectedIndexHorizontal == 2)
                    strTextAlign = "Right";
                else if (ItemsList.SelectedIndexHorizontal == 1)
                    strTextAlign = "Center";
                else if (ItemsList.SelectedIndexHorizontal == 0)
                    strTextAlign = "Left";

                var strItemsListStyle = "align-items:" + strAlignItems + "; Text-align-last:" + strTextAlign + ";";

                // A null CornerRadius gives a 0px radius.
                strStyle = "border-radius:" + (CornerRadius != null ? CornerRadius.CornerRadius : 0).ToString()
                    + "px; border-color: #ABADB3; color:" + Foreground.GetSelectedColorHexaWithOpacity() + "; outline:none; overflow:auto;";
                
                // Counts the characters between the legend's first quote and its last character.
                // For style="a;" (10 characters, first quote at index 6) this gives 10-6-2=2, so
                // the substring below yields a; without the attribute wrapper.
                int  intLenghtGetSnapPoit = GetLegendStyle.Length - GetLegendStyle.IndexOf("\"") - 2;
                
                return base.GetStyle + Background.GetHTML("background", Size._Width, Size._Height, ParentDocument?.WebRelativePath) + ";" + strStyle
                    + strItemsListStyle + GetLegendStyle.Substring(GetLegendStyle.IndexOf("\"") + 1, intLenghtGetSnapPoit);
            }
        }

        [Browsable(false)]
        public string GetLegendStyle
        {
            get
            {
                // Opens the style attribute's quote, which is closed only at the very end of this
                // getter.
                string strStyle = @"style=""color: " + Foreground.GetSelectedColorHexaWithOpacity();
                bool? blIsBold = ItemsList.Font.Bold, blIsItalic = ItemsList.Font.Italic;
                
                // A null Bold or Italic adds nothing, the same as false.
                if (blIsBold.HasValue)
                {
                    if (blIsBold.Value)
                        strStyle += "; font-weight: bold ";
                }

                if (blIsItalic.HasValue)
                {
                    if (blIsItalic.Value)
                        strStyle += "; font-style: italic ";
                }

                strStyle += "; font-family: " + ItemsList.Font.Family + ", sans";

                // The text must end with exactly one closing quote, because the callers cut off
                // the last character or stop just before it.
                return strStyle + "; font-size: " + ItemsList.Font.Size + "px;\"";
            }
        }

        public override string HTMLHeadCode
        {
            get
            {
                // Checked options take the highlight colour with its opacity dropped.
                var strHTML = base.HTMLHeadCode + "\t\t<style type='text/css'>\n"
                                                + "\t\t\tselect option:checked {\n"
                                                + "\t\t\t\tbackground-color:" + HighlightItem.GetSelectedColorHexaWithoutOpacity() + ";\n"
                                                + "\t\t\t}\n"
                                                + "\t\t</style>\n";

                return strHTML;
            }
        }

        public override string HTMLBodyCode
        {
            get
            {
                string strHTML = "", strClass, strIsEnabled, strInputId, strTooltip;

                // The class attribute is written only when the action class is non-empty.
                if (!string.IsNullOrEmpty(HTMLActionClass()))
                    strClass = " class=\"" + HTMLActionClass() + "\" ";
                else
                    strClass = "";

                if (IsEnabled.ExpressionBool)
                    strIsEnabled = "";
                else
                    strIsEnabled = "disabled ";

                // The object's name serves as both name and id, and as the suffix of each option
                // id.
                strInputId = Name.Text;
                strTooltip = WebUtility.HtmlEncode(GetTooltipValue());

                // A size above 1 makes the browser draw the select as a list box rather than a
                // drop-down.
                strHTML += "\n\t\t\t<select size='2'";
                strHTML += "name =\"" + strInputId + "\" " + strClass + "id =\"" + strInputId + "\" title =\"" + strTooltip + "\"";
                strHTML += strIsEnabled + " " + GetStyle + "\"> \n";

                string strItemDirection;

                // Right alignment (index 2) also gives each option direction: rtl.
                if (ItemsList.SelectedIndexHorizontal == 2)
                {
                    strItemDirection = "direction: rtl;";                    
                }
                else 
                {
                    strItemDirection = "";
                }

                // Drops the legend's closing quote, appends the direction and closes it again,
                // e.g. style="...; font-size: 12px;direction: rtl;".
                var strItemsListStyle = GetLegendStyle.Substring(0, GetLegendStyle.Length - 1) + strItemDirection + @"""";

                // This hidden empty option is not counted, so visible option ids start at opt0.
                strHTML += "\t\t\t\t<option style=\"display:none\"></option>\n";
                var intItem = 0;

                foreach (var oText in LBItems)
                {
                    // Strips surrounding double quotes, so "Apple" becomes Apple.
                    var strValue = oText.Text.Expression.Trim('"');
                    if (oText.Text.Expression.Trim().StartsWith("@"))
                    {
                        // intItem is passed by reference so the helper can advance the numbering
                        // for the options it writes.
                        strHTML += GetHtmlItemsTags(oText.Text.Expression.Trim(), strInputId, ref intItem);
                    }
                    else 
                    {
                        // The value and the text are HTML-encoded; the first item of a list named
                        // List1 gets id opt0List1.
                        strHTML += $"\t\t\t\t<option id=\"opt{intItem}{strInputId}\" {strItemsListStyle} value='{WebUtility.HtmlEncode(strValue)}'>{WebUtility.HtmlEncode(strValue)}</option>";
                        intItem++;
                    }
                }
                strHTML += "\t\t\t</select>\n";

                return strHTML;
            }
        }

        /// <summary>
        /// Builds an absolutely positioned style attribute, offset 1px down and right, with width
        /// and height rounded and then shrunk by 21 and 2. For example, a width of 120.4 becomes
        /// 99px.
        /// </summary>
        private string GetHtmlInputEnabled()
        {
            string strStyle, strAlignItems = "", strTextAlign = "";

            strStyle = "border-radius:" + (CornerRadius != null ? CornerRadius.CornerRadius : 0).ToString()
                + "px; border-color:black; color:" + Foreground.GetSelectedColorHexaWithOpacity() + "; outline:none;";

            if (ItemsList.SelectedIndexVertical == 0)
                strAlignItems = "Center";
            else if (ItemsList.SelectedIndexVertical == 1)
                strAlignItems = "Flex-end";
            else if (ItemsList.SelectedIndexVertical == 2)
                strAlignItems = "Start";

            if (ItemsList.SelectedIndexHorizontal == 0)
                strTextAlign = "Left";
            else if (ItemsList.SelectedIndexHorizontal == 1)
                strTextAlign = "Center";
            else if (ItemsList.SelectedIndexHorizontal == 2)
                strTextAlign = "Right";

            var strItemsListStyle = "align-items:" + strAlignItems + "; Text-align-last:" + strTextAlign + ";";

            int intLegendLength = GetLegendStyle.Length - GetLegendStyle.IndexOf("\"") - 2;

            // The background is sized from the unrounded width and height minus the same 21 and 2.
            return " style=\"position:absolute; top:" + ((int)Location.Top.Value + 1).ToString()
                + "px; left:" + ((int)Location.Left.Value + 1).ToString()
                + "px; width:" + (Math.Round((decimal)Size._Width, 0) - 21).ToString()
                + "px; height:" + (Math.Round((decimal)Size._Height, 0) - 2).ToString()
                + "px; z-index: " + ZIndex.ToString() + ";"
                + Background.GetHTML("background", Size._Width - 21, Size._Height - 2, ParentDocument?.WebRelativePath) + ";"
                + strStyle + strItemsListStyle + GetLegendStyle.Substring(GetLegendStyle.IndexOf("\"") + 1, intLegendLength);
        }
    }
    #endregion
}
