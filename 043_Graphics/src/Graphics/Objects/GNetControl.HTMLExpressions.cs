/*
 * Builds the client-side JavaScript that the HTML export emits for this network control, and
 * places it in front of whatever the base class produces. A tooltip bound to a tag expression
 * reuses HTMLToolTipCode, while a plain tooltip becomes a localized title set when the page is
 * ready. For slider and track-bar controls and for list boxes, each property whose tag starts with
 * "@" becomes a named Expr_ function that AddExpressionToList registers. The Value, SelectedIndex
 * and SelectedItem properties also get functions that send the element's state back through
 * WriteTag. All snippets are joined in property order.
 */
using Graphics.Dialogs.Controls;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Tag;
using Memento;
using System;
using System.Linq;

namespace Graphics.Objects
{
    public partial class GNetControl : AbstractGObjectNetControls, ICloneable, IEventHandler
    {
        #region Public properties

        /// <summary>
        /// Recomputed on every read: the base text is fetched first, and the generated script is
        /// then prepended to it.
        /// </summary>
        public override string HTMLExpressions
        {
            get
            {
                // Unsupported controls return the base expressions unchanged, so none of the
                // script below is emitted for them.
                string retVal = base.HTMLExpressions;
                if (!IsSupported)
                    return retVal;

                // Despite its name, this string collects all generated script (tooltip, range,
                // value and list-box code), not just tooltips.
                string htmlTooltips = "";

                // No tooltip script is produced when the tooltip has no logical expression, even
                // if it has plain text.
                if (Tooltip.LogicalExpr != null)
                {
                    if (Tooltip.LogicalExpr.HasTagExpression)
                    {
                        // A tooltip that depends on tags uses the shared tooltip code instead of a
                        // fixed title.
                        htmlTooltips += HTMLToolTipCode;
                    }
                    else if (LanguageHelper.IsLanguageEnabled && !string.IsNullOrEmpty(Tooltip.Expression))
                    {
                        // Wrapped in jQuery's ready handler so the element with id Name.Text
                        // exists before its title is assigned.
                        htmlTooltips += "\n\t\t\t$(document).ready(function() {\n";
                        htmlTooltips += "\t\t\t\tdocument.getElementById('" + Name.Text + "').title = " + LanguageHelper.GetHtmlLanguegeValue(Tooltip.Expression, true);
                        htmlTooltips += "\t\t\t});\n";
                    }
                }

                // The control is recognised by its fully qualified WinForms or WPF type name; any
                // other type adds only tooltip script.
                string controlType = controlTypeName;

                if (controlType == "System.Windows.Controls.Slider" || controlType == "System.Windows.Forms.TrackBar")
                {
                    #region System.Windows.Forms.TrackBar /  System.Windows.Controls.Slider

                    // Collects the OnChange_ write-back function for the Value property.
                    string fieldCode = "";
                    foreach (var item in content.ControlProperties)
                    {
                        string propertyName = item.PropertyName;

                        if (propertyName == "Maximum")
                        {
                            if (!string.IsNullOrEmpty(item.PropertyTag) && item.PropertyTag.StartsWith("@"))
                            {
                                // The generated function name embeds the control name, for example
                                // Expr_Slider1_Maximum for a control named Slider1.
                                var EY = "Expr_" + Name.Text + "_Maximum";

                                string maximumExpressionCode;
                                // Parse yields the JavaScript form of the tag expression and,
                                // through the out parameter, the tag list that the expression
                                // reads. The trailing newline is trimmed so the expression can be
                                // embedded inside the generated statement.
                                string maximumParsed = ParentDocument.Parse(item.PropertyTag, out maximumExpressionCode, false, false).TrimEnd('\n');
                                // The function name and the tag list are joined with "$" before
                                // ParseAddExpressionTags formats them for registration.
                                string expressionTags = EY + "$" + maximumExpressionCode;
                                // The maximum is converted to a string before being assigned to
                                // the element's max attribute.
                                maximumParsed = "(" + maximumParsed + ").toString();";

                                string maximumCode = "\n\tfunction " + EY + "()\n\t{\n";
                                maximumCode += "\t\tvar maximum = " + maximumParsed + "\n";
                                // The update only runs when the page element exposes a max
                                // property.
                                maximumCode += "\t\tif( document.getElementById('" + Name.Text + "').max != null)\n\t\t{\n";
                                maximumCode += "\t\t\tdocument.getElementById('" + Name.Text + "').max = maximum;\n";
                                // After the limit changes, the current value is saved, set to the
                                // minimum, and then restored, so the element takes the saved value
                                // again under the new range.
                                maximumCode += "\t\t\tvar value = document.getElementById('" + Name.Text + "').value;\n";
                                maximumCode += "\t\t\tdocument.getElementById('" + Name.Text + "').value = document.getElementById('" + Name.Text + "').min;\n";
                                maximumCode += "\t\t\tdocument.getElementById('" + Name.Text + "').value = value\n";
                                maximumCode += "\t\t}\n";
                                maximumCode += "\t}\n\tAddExpressionToList('" + ParentDocument.ParseAddExpressionTags(expressionTags) + "');\n";
                                htmlTooltips += maximumCode;
                            }
                        }
                        else if (propertyName == "Minimum")
                        {
                            if (!string.IsNullOrEmpty(item.PropertyTag) && item.PropertyTag.StartsWith("@"))
                            {
                                var EY = "Expr_" + Name.Text + "_Minimum";

                                string minimumExpressionCode;
                                // Mirrors the Maximum branch, except that the value is parked at
                                // max instead of min while the new minimum is applied.
                                string minimumParsed = ParentDocument.Parse(item.PropertyTag, out minimumExpressionCode, false, false).TrimEnd('\n');
                                string expressionTags = EY + "$" + minimumExpressionCode;
                                minimumParsed = "(" + minimumParsed + ").toString();";

                                string minimumCode = "\n\tfunction " + EY + "()\n\t{\n";
                                minimumCode += "\t\tvar minimum = " + minimumParsed + "\n";
                                minimumCode += "\t\tif( document.getElementById('" + Name.Text + "').min != null)\n\t\t{\n";
                                minimumCode += "\t\t\tdocument.getElementById('" + Name.Text + "').min = minimum;\n";
                                minimumCode += "\t\t\tvar value = document.getElementById('" + Name.Text + "').value;\n";
                                minimumCode += "\t\t\tdocument.getElementById('" + Name.Text + "').value = document.getElementById('" + Name.Text + "').max;\n";
                                minimumCode += "\t\t\tdocument.getElementById('" + Name.Text + "').value = value\n";
                                minimumCode += "\t\t}\n";
                                minimumCode += "\t}\n\tAddExpressionToList('" + ParentDocument.ParseAddExpressionTags(expressionTags) + "');\n";
                                htmlTooltips += minimumCode;
                            }
                        }
                        else if (propertyName == "Value")
                        {
                            ParentDocument.Parse(item.PropertyTag, out _, false, false);

                            // This OnChange_ function is emitted for every Value property, whether
                            // or not its tag starts with "@". When no tag is found, the function
                            // body stays empty.
                            fieldCode += "\tfunction OnChange_" + Name.Text + "()\n";
                            fieldCode += "\t{\n";

                            string tagCode;
                            // Wrapping the tag in an assignment statement makes Parse report the
                            // tags it refers to in tagCode.
                            ParentDocument.Parse("var a = " + item.PropertyTag + ";", out tagCode, false, false);

                            if (tagCode != string.Empty)
                            {
                                // tagCode is a "$"-separated list of "name;index" entries, and the
                                // last entry is used. For example, "A;0$B;3$" trims to "A;0$B;3",
                                // whose last entry "B;3" produces WriteTag("B", 3, ...). int.Parse
                                // throws if the part after ';' is not an integer.
                                tagCode = tagCode.TrimEnd('$');
                                string[] tags = tagCode.Split('$');
                                string tagName = tags[tags.Length - 1];
                                int tagIndex = int.Parse(tagName.Split(';')[1]);
                                tagName = tagName.Split(';')[0];
                                fieldCode += "\t\tWriteTag(\"" + tagName + "\", " + tagIndex + ", '" + Name.Text + "', 'Value');\n";
                            }

                            fieldCode += "\t}\n";
                            htmlTooltips += fieldCode;

                            // A Value bound with "@" also gets an expression function that pushes
                            // the tag value into the element, in the opposite direction to
                            // OnChange_.
                            if (!string.IsNullOrEmpty(item.PropertyTag) && item.PropertyTag.StartsWith("@"))
                            {
                                var EV = "Expr_" + Name.Text + "_Value";

                                string valueExpressionCode;
                                string valueParsed = ParentDocument.Parse(item.PropertyTag, out valueExpressionCode, false, false).TrimEnd('\n');
                                string expressionTags = EV + "$" + valueExpressionCode;

                                string valueCode = "\n\tfunction " + EV + "()\n\t{\n";
                                // Unlike the minimum and maximum, the value is assigned without
                                // toString.
                                valueCode += "\t\tvar value = " + valueParsed + ";\n";
                                valueCode += "\t\tif( document.getElementById('" + Name.Text + "').value != null)\n\t\t{\n";
                                valueCode += "\t\t\tdocument.getElementById('" + Name.Text + "').value = value;\n";
                                valueCode += "\t\t}\n";
                                valueCode += "\t}\n\tAddExpressionToList('" + ParentDocument.ParseAddExpressionTags(expressionTags) + "');\n";
                                htmlTooltips += valueCode;
                            }
                        }
                    }

                    #endregion
                }
                else if (controlType == "System.Windows.Forms.ListBox")
                {
                    #region System.Windows.Forms.ListBox

                    // The bound flags are worked out before the loop, so each selection branch
                    // knows whether to call the other's write-back function. FirstOrDefault uses
                    // the first property with the matching name.
                    bool selectedIndexBound = false;
                    var fe = content.ControlProperties.FirstOrDefault(t => t.PropertyName == "SelectedIndex");
                    if (fe != null && !string.IsNullOrEmpty(fe.PropertyTag) && fe.PropertyTag.StartsWith("@"))
                        selectedIndexBound = true;

                    bool selectedItemBound = false;
                    fe = content.ControlProperties.FirstOrDefault(t => t.PropertyName == "SelectedItem");
                    if (fe != null && !string.IsNullOrEmpty(fe.PropertyTag) && fe.PropertyTag.StartsWith("@"))
                        selectedItemBound = true;

                    foreach (var item in content.ControlProperties)
                    {
                        string propertyName = item.PropertyName;

                        if (propertyName == "SelectedIndex")
                        {
                            if (!string.IsNullOrEmpty(item.PropertyTag) && item.PropertyTag.StartsWith("@"))
                            {
                                var EI = "Expr_" + Name.Text + "_SelectedIndex";

                                string indexExpressionCode;
                                string indexParsed = ParentDocument.Parse(item.PropertyTag, out indexExpressionCode, false, false).TrimEnd('\n');
                                string expressionTags = EI + "$" + indexExpressionCode;

                                string indexCode = "\n\tfunction " + EI + "()\n\t{\n";
                                // Calls set_SelectedIndex on a page-level JavaScript object named
                                // after the control, not on the DOM element.
                                indexCode += "\t\t" + Name.Text + ".set_SelectedIndex(" + indexParsed + ");\n";
                                // When SelectedItem is also bound, changing the index from a tag
                                // also writes the resulting selected item back to its tag.
                                if (selectedItemBound)
                                    indexCode += "\t\tExpr_" + Name.Text + "_ChangeSelectedItem();\n";
                                indexCode += "\t}\n\tAddExpressionToList('" + ParentDocument.ParseAddExpressionTags(expressionTags) + "');\n";
                                // A jQuery change handler on the element sends user selections
                                // back to the tag through Expr_<name>_ChangeSelectedIndex.
                                indexCode += "\t$(document).ready(function() {\n";
                                indexCode += "\t\t$(\"#" + Name.Text + "\").change(function() {\n";
                                indexCode += "\t\t\tExpr_" + Name.Text + "_ChangeSelectedIndex();\n";
                                indexCode += "\t\t});\n";
                                indexCode += "\t});\n";

                                // The expression code is split on ';' to get the tag name and
                                // index. For example, "Level;2$" becomes ["Level","2"], which
                                // gives WriteTag("Level",2,...). Code without ';' leaves fields[1]
                                // missing and throws.
                                var fields = indexExpressionCode.TrimEnd('$').Split(';');
                                indexCode += "\tfunction Expr_" + Name.Text + "_ChangeSelectedIndex()\n";
                                indexCode += "\t{\n";
                                indexCode += "\t\tWriteTag(\"" + fields[0] + "\"," + fields[1] + ",'" + Name.Text + "','SelectedIndex');\n";
                                // Ends without a newline; the next appended block starts with its
                                // own "\n".
                                indexCode += "\t}";
                                htmlTooltips += indexCode;
                            }
                        }
                        else if (propertyName == "SelectedItem")
                        {
                            if (!string.IsNullOrEmpty(item.PropertyTag) && item.PropertyTag.StartsWith("@"))
                            {
                                var ES = "Expr_" + Name.Text + "_SelectedItem";

                                string itemExpressionCode;
                                string itemParsed = ParentDocument.Parse(item.PropertyTag, out itemExpressionCode, false, false).TrimEnd('\n');
                                string expressionTags = ES + "$" + itemExpressionCode;

                                string itemCode = "\n\tfunction " + ES + "()\n\t{\n";
                                // Sets the selected item through the page-level object, mirroring
                                // the SelectedIndex branch.
                                itemCode += "\t\t" + Name.Text + ".set_SelectedItem(" + itemParsed + ");\n";
                                // When SelectedIndex is also bound, applying the item from a tag
                                // also writes the new index back.
                                if (selectedIndexBound)
                                    itemCode += "\t\t\tExpr_" + Name.Text + "_ChangeSelectedIndex();\n";
                                itemCode += "\t}\n\tAddExpressionToList('" + ParentDocument.ParseAddExpressionTags(expressionTags) + "');\n";
                                itemCode += "\t$(document).ready(function() {\n";
                                itemCode += "\t\t$(\"#" + Name.Text + "\").change(function() {\n";
                                itemCode += "\t\t\tExpr_" + Name.Text + "_ChangeSelectedItem();\n";
                                itemCode += "\t\t});\n";
                                itemCode += "\t});\n";

                                var fields = itemExpressionCode.TrimEnd('$').Split(';');
                                itemCode += "\tfunction Expr_" + Name.Text + "_ChangeSelectedItem()\n";
                                itemCode += "\t{\n";
                                itemCode += "\t\tWriteTag(\"" + fields[0] + "\"," + fields[1] + ",'" + Name.Text + "','SelectedItem');\n";
                                itemCode += "\t}";
                                htmlTooltips += itemCode;
                            }
                        }
                        else if (propertyName == "SelectionMode")
                        {
                            // SelectionMode only flows from the tag to the control; no change
                            // handler or WriteTag call is generated for it.
                            if (!string.IsNullOrEmpty(item.PropertyTag) && item.PropertyTag.StartsWith("@"))
                            {
                                var EM = "Expr_" + Name.Text + "_SelectionMode";

                                string modeExpressionCode;
                                string modeParsed = ParentDocument.Parse(item.PropertyTag, out modeExpressionCode, false, false).TrimEnd('\n');
                                string expressionTags = EM + "$" + modeExpressionCode;

                                string modeCode = "\n\tfunction " + EM + "()\n\t{\n";
                                modeCode += "\t\t" + Name.Text + ".set_SelectionMode(" + modeParsed + ");\n";
                                modeCode += "\t}\n\tAddExpressionToList('" + ParentDocument.ParseAddExpressionTags(expressionTags) + "');\n";
                                htmlTooltips += modeCode;
                            }
                        }
                    }

                    #endregion
                }

                // The generated script comes before the base class's expressions in the returned
                // text.
                return htmlTooltips + retVal;
            }
        }

        #endregion
    }
}
