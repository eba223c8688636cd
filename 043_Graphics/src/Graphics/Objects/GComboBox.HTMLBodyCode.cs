/*
 * Renders the combo box as an HTML fragment: a select element built from CBItems, followed by a
 * search input and datalist when input is enabled. Items starting with "@" are resolved through
 * TagManager into tag options, while other items become literal options. One counter is shared by
 * reference with BuildTagOptions, so option ids keep one sequence across both paths. Dynamic
 * vector tags record their option ids in dynamicNames and set emitWindowLoad. Style text is cut
 * from GetLegendStyle by character positions.
 */
using System;
using System.Collections.Generic;
using Kernel.Tag;
using System.Windows.Controls;
using Graphics.Objects;
using ConfigSuite.AttributeHelper;
using Graphics.Objects.Properties;

namespace Graphics.Objects
{
    public partial class GComboBox : AbstractGObjectWithActionRotatable, ICloneable, IEventHandler, INumberOfDecimals
    {
        public override string HTMLBodyCode
        {
            get
            {
                string html;
                // Counts emitted options and is passed by reference to BuildTagOptions, so tag
                // options continue the same numbering: two literal items then a tag with three
                // child tags give ids opt0 through opt4.
                int i = 0;

                string disabled = (IsEnabled.ExpressionBool ? "" : "disabled ");

                string idText = string.IsNullOrEmpty(HTMLActionClass()) ? "" : " class=\"" + HTMLActionClass() + "\" ";

                // When typing is enabled, choosing an option copies its text into the next sibling
                // element, the search input appended after the select; with selectedIndex -1 the
                // input is set to an empty string.
                string oninput = InputEnabled.ExpressionBool ? "onchange='this.nextElementSibling.value = (this.selectedIndex !== -1) ? this.options[this.selectedIndex].text :\"\"'" : "";

                string comboboxId = Name.Text;

                string titleValue = System.Net.WebUtility.HtmlEncode(GetTooltipValue());

                html = "\n\t\t\t";
                html += $"<select id=\"{comboboxId}\" name=\"{comboboxId}\" {idText} title=\"{titleValue}\" value=\"-1\" {oninput} {disabled} {GetStyle}\">";
                html += "\n";

                string reverseOpt = "";
                // Horizontal index 2 is the right-aligned case in BuildSelectStyle, so options are
                // also rendered right-to-left.
                if (ItemsList.SelectedIndexHorizontal == 2)
                {
                    reverseOpt = "direction: rtl;";
                }

                foreach (GText b in CBItems)
                {
                    string itemText = b.Text.Expression.Trim();
                    if (itemText.StartsWith("@"))
                    {
                        html += BuildTagOptions(itemText, comboboxId, ref i);
                    }
                    else
                    {
                        string standardText, titleRangeText;
                        // A "#" item still emits an option and consumes an id, but it is hidden
                        // and shows no text; its value keeps the raw expression.
                        if (itemText.StartsWith("#"))
                        {
                            titleRangeText = "display:none;";
                            standardText = "";
                        }
                        else
                        {
                            titleRangeText = "";
                            standardText = b.Text.Expression.Trim('"');
                        }
                        // The last character of the legend style is dropped so extra declarations
                        // land inside the style attribute, which is then closed again with a
                        // quote.
                        html += "\t\t\t\t<option id=\"opt" + i + comboboxId + "\" " + GetLegendStyle.Substring(0, GetLegendStyle.Length - 1) + reverseOpt + titleRangeText + "\"" + " value='" + b.Text.Expression.Trim('"') + "'>" + standardText + "</option>\n";
                        i++;
                    }
                }
                html += "\t\t\t</select>\n";

                if (InputEnabled.ExpressionBool)
                {
                    string inputStyle = BuildSelectStyle() + "\"";
                    html += $"\r\n            <input type=\"search\" id=\"{comboboxId}Edit\" list=\"{comboboxId}List\" {inputStyle} />\r\n            <datalist id=\"{comboboxId}List\">\r\n";
                    // Datalist entries are indexed by u over CBItems, not by i, so an "@" item
                    // gives one entry with the raw tag name instead of expanded tags.
                    for (int u = 0; u < CBItems.Count; u++)
                    {
                        string value = CBItems[u].Text.Expression.Trim('"');
                        if (value.StartsWith('@'))
                            html += "\t\t\t\t" + $"<option id=\"opt{u}{comboboxId}List\" value=\"{value}\"/>" + "\n";
                        else
                            html += "\t\t\t\t<option value=\"" + value + "\"/>\n";
                    }
                    html += "           </datalist>\r\n";
                }
                return html;
            }
        }

        /// <summary>
        /// Returns the search input's style attribute without its closing quote, which the caller
        /// appends. The input is placed one pixel inside the control's location and is 21px
        /// narrower and 6px shorter than the control. It carries the background, border radius,
        /// foreground color and alignment, followed by the declarations taken from GetLegendStyle.
        /// </summary>
        private string BuildSelectStyle()
        {
            string align_item, justify;
            string borderStyle = "border-radius:" + (CornerRadius?.CornerRadius ?? 0) + "px; border-color:transparent; color:" + Foreground.GetSelectedColorHexaWithOpacity() + "; outline:none;";

            align_item = "";
            justify = "";

            // Vertical index 0, 1 and 2 map to center, flex-end and start; any other value leaves
            // align-items empty.
            if (ItemsList.SelectedIndexVertical == 0)
            {
                align_item = "Center";
            }
            else if (ItemsList.SelectedIndexVertical == 1)
            {
                align_item = "Flex-end";
            }
            else if (ItemsList.SelectedIndexVertical == 2)
            {
                align_item = "Start";
            }
            //Text align left
            if (ItemsList.SelectedIndexHorizontal == 0)
            {
                justify = "Left";
            }
            //Text align center
            else if (ItemsList.SelectedIndexHorizontal == 1)
            {
                justify = "Center";
            }
            //Text align right
            else if (ItemsList.SelectedIndexHorizontal == 2)
            {
                justify = "Right";
            }

            string alignStyle = "align-items:" + align_item + "; Text-align:" + justify + "; Text-align-last:" + justify + ";";

            // This is the span between the first quote and the last character. For ` style="a;"`
            // the quote is at 7 and the length is 11, so legendLength is 2 and Substring(8, 2)
            // gives "a;".
            int legendLength = GetLegendStyle.Length - GetLegendStyle.IndexOf("\"") - 2;

            string legendStyle = " style=\"margin: 2px; position:absolute; top:" +
                                        ((int)Location.Top.Value + 1) + "px; left:" +
                                        ((int)Location.Left.Value + 1) + "px; width:" +
                                        (Math.Round((decimal) Size._Width, 0) - 21) + "px; height:" +
                                        (Math.Round((decimal) Size._Height, 0) - 6) +
                                        "px; z-index: " + ZIndex + ";" +
                                        Background.GetHTML("background", Size._Width - 21, Size._Height - 2, ParentDocument?.WebRelativePath) + ";" +
                                        borderStyle + alignStyle +
                                        GetLegendStyle.Substring(GetLegendStyle.IndexOf("\"") + 1, legendLength);
            return legendStyle;
        }

        /// <summary>
        /// A DynamicVector yields one option, records its id in dynamicNames (created on first use)
        /// and sets emitWindowLoad. Any other tag has every tag under it collected by GetAllITags,
        /// one option each. Every option advances i.
        /// </summary>
        private string BuildTagOptions(string tagName, string comboboxId, ref int i)
        {
            string oubtHTMLCBItem = "";
            string HTMLCBText;
            string reverseOpt = "";
            if (ItemsList.SelectedIndexHorizontal == 2)
            {
                reverseOpt = " direction: rtl;";
            }
            ITypeString ta = TagManager.GetRuntimeTagFromTagName(tagName);
            List<ITag> ITagList = new List<ITag>();
            if (ta is DynamicVector)
            {
                // Insert puts reverseOpt before the legend style's last character, so it ends up
                // inside the style attribute.
                HTMLCBText = "\t\t\t\t<option id=\"opt" + i + comboboxId + "\" " + GetLegendStyle.Insert(GetLegendStyle.Length - 1, reverseOpt) + " value='" + i + "'>" + "@" + ((DynamicVector)ta).AtomicName + "</option>\n";
                emitWindowLoad = true;
                if (dynamicNames == null)
                {
                    dynamicNames = new List<string>();
                }

                dynamicNames.Add("opt" + i + comboboxId);
                oubtHTMLCBItem += HTMLCBText;
                i++;
            }
            else
            {
                TagManager.GetAllITags(ta, ITagList);
                for (int j = 0; j < ITagList.Count; j++)
                {
                    // The option value is the counter i, not the tag name.
                    HTMLCBText = "\t\t\t\t<option id=\"opt" + i + comboboxId + "\" " + GetLegendStyle.Insert(GetLegendStyle.Length - 1, reverseOpt) + "value='" + i + "'>" + "@" + ITagList[j].AtomicName + "</option>\n";
                    oubtHTMLCBItem += HTMLCBText;
                    i++;
                }
            }
            return oubtHTMLCBItem;
        }

    }
}
