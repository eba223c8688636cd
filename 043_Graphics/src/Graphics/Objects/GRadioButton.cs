/*
 * Generates the HTML, CSS and JavaScript fragments that draw a radio button object in an exported
 * web page. The head code builds style rules scoped to the object's name, and the head script sets
 * the rotation of its wrapper. The body code emits a wrapper div holding a label, a hidden native
 * radio input and a drawn indicator. The tooltip code emits a refresh function and registers it
 * for expression updates. All fragments key off Name.Text, so the class names and the ids
 * 'Grp'+name, 'lbl'+name and name must stay consistent across these properties.
 */
using System;
using System.ComponentModel;
using Graphics.Objects.Properties;
using ConfigSuite.AttributeHelper;
using Kernel.Tag;

namespace Graphics.Objects
{
    public partial class GRadioButton : AbstractGObjectWithActionRotatable, ICloneable, INumberOfDecimals, IEventHandler, IScriptSetText
    {
        #region css
        /// <summary>
        /// Every selector is prefixed with the object's name, so several radio buttons on one page
        /// keep separate styles; a name of "Rb1" yields the classes ".Rb1", ".Rb1_indicator" and
        /// ".Rb1-radio".
        /// </summary>
        public override string HTMLHeadCode
        {
            get
            {
                string html = "\n\t\t<style>\n";

                html += "\t\t\t." + Name.Text + " {\n" +
                        "\t\t\t\tdisplay: block;\n" +
                        "\t\t\t\tposition: relative;\n" +
                        "\t\t\t\tpadding-left: 30px;\n" +
                        "\t\t\t\tmargin-bottom: 5px;\n" +
                        "\t\t\t\tcursor: pointer;\n" +
                        "\t\t\t\tfont-size: 16px;\n" +
                        "\t\t\t}\n";
                // The native input stays in the label but is made invisible and pushed behind, so
                // clicking the label still toggles it while the indicator div provides the visible
                // circle.
                html += "\t\t\t\t." + Name.Text + " input {\n" +
                        "\t\t\t\t\tposition: absolute;\n" +
                        "\t\t\t\t\tz-index: -1;\n" +
                        "\t\t\t\t\topacity: 0;\n" +
                        "\t\t\t\t}\n ";
                // The unchecked circle is filled with the selection border color, including its
                // opacity.
                html += "\t\t\t." + Name.Text + "_indicator {\n" +
                        "\t\t\t\tposition: absolute;\n" +
                        "\t\t\t\ttop: 2px;\n" +
                        "\t\t\t\tleft: 0;\n" +
                        "\t\t\t\theight: 11px;\n" +
                        "\t\t\t\twidth: 11px;\n" +
                        "\t\t\t\tbackground: " + SelectionBorder.GetSelectedColorHexaWithOpacity() + ";\n" +
                        "\t\t\t\tborder: 1px solid #000000;\n" +
                        "\t\t\t\tborder-radius: 100%;\n" +
                        "\t\t\t\tmargin-top: 3px;\n" +
                        "\t\t\t\tmargin-bottom: 3px;\n" +
                        "\t\t\t\tmargin-left: 4px;\n" +
                        "\t\t\t\tmargin-right: 3px;\n" +
                        "\t\t\t\ttop: 0px;\n" +
                        "\t\t\t}\n";
                // These sibling (~) selectors match only because HTMLBodyCode places the indicator
                // div after the input inside the same label; reordering those elements stops the
                // hover, checked and disabled rules from applying.
                html += "\t\t\t." + Name.Text + ":hover input ~ ." + Name.Text + "_indicator{\n" +
                        "\t\t\t\t background: #ffffff;\n" +
                        "\t\t\t\tborder: 1px solid #337aff;\n" +
                        "\t\t\t\tborder-radius: 100%;\n" +
                        "\t\t\t}\n";
                html += "\t\t\t." + Name.Text + " input:checked ~ ." + Name.Text + "_indicator {\n" +
                        "\t\t\t\tbackground: " + SelectionBorder.GetSelectedColorHexaWithOpacity() + ";\n" +
                        "\t\t\t}\n";
                html += "\t\t\t." + Name.Text + ":hover input:not([disabled]):checked ~ ." + Name.Text + "_indicator{\n" +
                        "\t\t\t\tbackground: #0e6647d;\n" +
                        "\t\t\t\tbackground: #ffffff;\n" +
                        "\t\t\t}\n ";
                html += "\t\t\t." + Name.Text + " input:disabled ~ ." + Name.Text + "_indicator {\n" +
                        "\t\t\t\tbackground: #e6e6e6;\n" +
                        "\t\t\t\topacity: 1;\n" +
                        "\t\t\t\tpointer-events: none;\n" +
                        "\t\t\t}\n ";
                // The :after pseudo-element is the inner dot; it is hidden here and shown by the
                // next rule only while the input is checked.
                html += "\t\t\t." + Name.Text + "_indicator:after {\n" +
                        "\t\t\t\tbox-sizing: unset;\n" +
                        "\t\t\t\tcontent: '';\n" +
                        "\t\t\t\tposition: absolute;\n" +
                        "\t\t\t\tdisplay: none;\n" +
                        "\t\t\t}\n ";
                html += "\t\t\t." + Name.Text + " input:checked ~ ." + Name.Text + "_indicator:after {\n" +
                        "\t\t\t\tdisplay: block;\n" +
                        "\t\t\t}\n ";
                // The dot's size and position apply only under the "-radio" class, which
                // HTMLBodyCode adds to the label next to the plain name class.
                html += "\t\t\t." + Name.Text + "-radio ." + Name.Text + "_indicator:after {\n" +
                        "\t\t\t\tleft: 2px;\n" +
                        "\t\t\t\ttop: 2px;\n" +
                        "\t\t\t\twidth: 7px;\n" +
                        "\t\t\t\theight: 7px;\n" +
                        "\t\t\t\tborder-radius: 50%;\n" +
                        "\t\t\t\tbackground: #000000;\n" +
                        "\t\t\t}\n ";
                html += "\t\t\t." + Name.Text + "-radio input:disabled ~ ." + Name.Text + "_indicator:after {\n" +
                        "\t\t\t\tborder-color: #7b7b7b;\n" +
                        "\t\t\t}\n";
                html += "\t\t</style>\n\t";

                return html;
            }
        }
        #endregion

        #region scripts
        public override string HTMLHeadScript
        {
            get
            {
                string html = "";
                string getTag = "";

                // An empty parse result means no tag is bound to the angle, so the dynamic part of
                // the rotation stays the literal 0.
                string getRef = ParentDocument.ParseExpression(GAngle.Angle.Tag);
                getTag = "0";
                if (getRef != "")
                {
                    // Takes the generated JavaScript function for the angle expression and keeps
                    // only the text after its first '=', without the trailing semicolon, so it can
                    // be inlined; "x = readTag(5);" becomes "readTag(5)".
                    getTag = ParentDocument.GetJsCodeByFunctionName(GenerateCsToJsFunctionName(GAngle.Angle.LogicalExpr.FunctionName), false, null);
                    getTag = getTag.Substring(getTag.IndexOf('=') + 1).Trim().TrimEnd(new char[] { ';' });
                }

                // A custom rotation center is passed in whole pixels, and only when the object is
                // not rotating about its own center.
                if (!CenterMarker.PositionCenter)
                {
                    html += "\n\t\t\tGrp" + Name.Text + ".set_CenterMarker(" + System.Convert.ToInt32(CenterMarker.Left.Value).ToString() + "," + System.Convert.ToInt32(CenterMarker.Top.Value).ToString() + ");";
                }

                // The inner element is reset to zero and the rotation goes on the Grp wrapper as
                // the tag value plus the static DoubleAngle; invariant culture keeps a decimal
                // point rather than a comma in the JavaScript.
                html += "\n\t\t\t\t" + Name.Text + ".set_Angle(0 + 0);";
                html += "\n\t\t\t\tGrp" + Name.Text + ".set_Angle(" + getTag + " + " + GAngle.DoubleAngle.ToString(System.Globalization.CultureInfo.InvariantCulture) + ");";

                return html;
            }
        }
        #endregion

        #region body
        /// <summary>
        /// Places the input at the wrapper's origin one level above ZIndex; the returned text opens
        /// the style attribute and the caller appends the closing quote.
        /// </summary>
        [Browsable(false)]
        public string GetStyleForInput
        {
            get
            {
                return " style=\"position:absolute; top: 0px; left: 0px; z-index:" + (ZIndex + 1).ToString() + ";";
            }
        }

        /// <summary>
        /// The wrapper div carries the real position, so the label is placed at 0,0 inside it.
        /// </summary>
        public override string GetStyle
        {
            get
            {
                return String.Format(" style=\"position:absolute; top: 0px; left: 0px; z-index: {2};",

                                     ((int)Location.Top.Value.Value).ToString(),
                                     ((int)Location.Left.Value.Value).ToString(),
                                     (ZIndex + 1)
                                    );
            }
        }
        [Browsable(false)]
        public string GetGroupStyle
        {
            get
            {
                // The wrapper holds the object's location and size, with width and height rounded
                // to whole pixels, so 120.6 becomes 121.
                return String.Format(" style=\"position:absolute; top: {0}px; left: {1}px; width: {2}px; height: {3}px; z-index:{4};",

                                     ((int)Location.Top.Value.Value).ToString(),
                                     ((int)Location.Left.Value.Value).ToString(),
                                     ((int)Math.Round(Size.Width.Value.Value, 0)).ToString(),
                                     ((int)Math.Round(Size.Height.Value.Value, 0)).ToString(),
                                     (ZIndex + 1)
                                    );
            }
        }

        public override string HTMLBodyCode
        {
            get
            {
                string html = "";
                string id = Name.Text;
                string tooltip = System.Net.WebUtility.HtmlEncode(GetTooltipValue());
                // Enabled and visible are evaluated once at generation time; a false value adds
                // the disabled attribute or display:none.
                string disabled = IsEnabled.ExpressionBool ? "" : "disabled";
                string display = IsVisible.ExpressionBool ? "" : " display:none; ";
                string inputStyle = GetStyleForInput + GetColorStyle + "; " + display + "\"";
                // The class attribute is emitted only when HTMLActionClass returns a non-empty
                // value.
                string actionClass = (!String.IsNullOrEmpty(HTMLActionClass())) ? (" class=\"" + HTMLActionClass() + "\" ") : "";

                html = string.Format("\n\t\t\t<div id='Grp{0}' {1}\">", id, GetGroupStyle);

                string labelClass = Name.Text + " " + Name.Text + "-radio\"  ";

                // The label's for attribute equals the input's id, so clicking the label text
                // selects the radio; the tooltip was HTML-encoded above before entering the
                // single-quoted title.
                html += string.Format("\t\t\t\t<label class=\"" + labelClass + "{0}title='{1}' id='lbl{2}' for='{2}' {3} {4} {5} \">{6}\n", actionClass, tooltip, id, GetStyle, GetLegendStyle, display, Text.Expression);

                // Using the tag as the input's name puts every radio button bound to the same tag
                // in one browser group, where selecting one clears the others; value carries the
                // ValueIfSelected expression.
                html += string.Format("\n\t\t\t\t<input title='{0}' type='radio' {1} {2} name='{3}' id='{4}' value='{5}'>\n", tooltip, disabled, inputStyle, Tag.Tag, id, ValueIfSelected.Expression);

                html += "\t\t\t\t<div class=\"" + Name.Text + "_indicator\" ></div>\n";

                html += "\t\t\t\t</label>\n";
                html += "\t\t\t</div>\n";
                return html;
            }
        }
        #endregion

        #region tooltip
        public override string HTMLToolTipCode
        {
            get
            {

                string html, exprBool;
                var toolTipId = "Expr_" + Name.Text + "_ToolTip";
                // Parse returns the tooltip as a JavaScript expression and outputs exprBool, which
                // becomes part of the registration key below.
                html = ParentDocument.Parse(Tooltip.Expression, out exprBool).TrimEnd(new char[] { '\n' });
                // When the tooltip reads tag values, the text is reformatted by tag type: integers
                // as they are, floats with NumberOfDecimals decimals; other types are left
                // unchanged.
                if (html.IndexOf("ScriptTagValues") >= 0)
                {
                    if (GetTagType(Tooltip.Expression) == "Integer")
                        html = ParseTagIntHtml(html);
                    else if (GetTagType(Tooltip.Expression) == "Float")
                        html = ParseTagFloatHtml(html, NumberOfDecimals.Value);
                }


                // The emitted function sets the title on both the input and its label, skipping
                // either one not found in the page; the function name joined to exprBool by '$' is
                // passed through ParseAddExpressionTags before AddExpressionToList registers it.
                return string.Format("\r\n                function {0}() {{\r\n" +
                                     "                    let gObject = document.getElementById('{1}');\r\n" +
                                     "                    let gObjectLabel = document.getElementById('lbl{2}');\r\n" +
                                     "                    let tooltip = {3};\r\n" +
                                     "                    if (gObject)\r\n" +
                                     "                        gObject.title = tooltip;\r\n" +
                                     "                    if (gObjectLabel)\r\n" +
                                     "                        gObjectLabel.title = tooltip;\r\n" +
                                     "                }}\r\n" +
                                     "                AddExpressionToList('{4}');", toolTipId, Name.Text, Name.Text, html,
                ParentDocument.ParseAddExpressionTags(toolTipId + "$" + exprBool)) + "\n";
            }
        }
        #endregion
    }
}
