/*
 * Builds the JavaScript that an HTML page export emits for this radio button, starting from the
 * base class's script and appending generated functions. The text expression can yield a tag
 * write-back function and a label-update function, and the value expression can yield a
 * check-state function plus a click handler that writes ValueIfSelected2 to the tag. Update
 * functions are registered through AddExpressionToList, and colour, language and click wiring run
 * inside document-ready blocks. Every emitted id is derived from Name.Text ("lbl"+name, name,
 * name+"_indicator"), so the page's elements must carry those ids.
 */
using Graphics.Objects.Properties;
using Kernel.Logic;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Graphics.Objects
{
    public partial class GRadioButton : AbstractGObjectWithActionRotatable, ICloneable, INumberOfDecimals, IEventHandler, IScriptSetText
    {
        public override string HTMLExpressions
        {
            get
            {
                string name = Name.Text;

                string textCode = "var a = " + TextExpr.Expression + ";";
                string textTag;
                List<string> screenTags;
                // textTag receives the "$"-separated tags found in the text, and screenTags
                // receives the screen tags that need verification; an empty textTag means the text
                // is not tag-driven.
                textCode = ParentDocument.ParseWithScreenTagCalls(textCode, out textTag, out screenTags, false, false, true).TrimEnd('\n');

                string result = base.HTMLExpressions;
                // References in the base script to the rotation variable and to set_Angle are
                // redirected to an object named "Grp" plus the control name.
                result = result.Replace(name + "_AngleRotation", "Grp" + name + "_AngleRotation");
                result = result.Replace(name + ".set_Angle", "Grp" + name + ".set_Angle");

                // Write-back code is considered only when a logical expression exists and the text
                // contains a tag marker ('#' or '@').
                if (TextExpr.LogicalExpr != null && (Text.Expression.Contains('#') || Text.Expression.Contains('@')))
                {
                    if (TextExpr.AssignValueToFirstTag)
                    {
                        // A leading '#' marks a screen tag, which is written through
                        // WriteScreenTag rather than WriteTag.
                        if (TextExpr.Expression.StartsWith('#'))
                        {
                            string screenTag = FormatScreenTag(TextExpr.Expression.Substring(1));

                            result += "\n\t\t\t" + Name.Text + ".writeScriptTagExpr = function() {\n";
                            result += "\t\t\t\tWriteScreenTag(GetTagFromScreenTag('" + screenTag + "'), GetScreenTagPropertyInfo('" + screenTag + "'), '" + Name.Text + "', 'Value');\n";
                            result += "\t\t\t}\n";
                        }
                        else
                        {
                            // The parsed tag list is "$"-separated with a trailing "$"; only the
                            // last entry is used, shaped like "path/name;decimals". For
                            // "Area/Level;2", decimalCount is 2 and sd is "Area/Level". An entry without ";"
                            // makes LastIndexOf return -1, so the whole entry goes to int.Parse.
                            string[] exprs = textTag.TrimEnd('$').Split('$');
                            string sd = exprs[exprs.Length - 1];

                            int decimalCount = int.Parse(sd.Substring(sd.LastIndexOf(";") + 1));
                            sd = sd.Substring(0, sd.LastIndexOf(";"));

                            // The tag is looked up by its last path segment only, so "Area/Level"
                            // is looked up as "Level".
                            ITag itag = TagManager.GetITag(sd.Substring(sd.LastIndexOf("/") + 1));

                            // Fixpoint tags and unknown tags get no writeScriptTagExpr function.
                            if (itag != null && itag.Type != EnumTagType.Fixpoint)
                            {
                                result += "\n\t\t\t" + name + ".writeScriptTagExpr = function() {\n";
                                result += "\t\t\t\tWriteTag(\"" + sd + "\", " + decimalCount + ", '" + name + "', 'Value');\n";
                                result += "\t\t\t}\n";
                            }
                        }
                    }
                    else
                    {
                        result += "\n\t\t\t" + name + ".AssignValueToFirstTag = false;\n";
                    }
                }

                if (textTag != "")
                {
                    // For "var a = Tank1 * 2;", textCode becomes "Tank1 * 2".
                    textCode = textCode.Substring(textCode.IndexOf('=') + 1).Trim().TrimEnd(';');
                    textCode = $"ValueWithLowQuality({textCode}, '{textTag}')";

                    string textFunction = "Expr_" + name + "_Text";
                    result += "\t\t\tfunction " + textFunction + "()\n\t\t\t{\n";

                    string indent = "";
                    result += ParentDocument.VerifyHTMLScreenTags(screenTags.ToArray(), "\t\t\t\t");
                    // When screen tags exist, the assignment below is indented one extra tab to
                    // sit under the verification code emitted just before it.
                    if (screenTags.Count > 0)
                    {
                        indent = "\t";
                    }

                    string value = textCode;
                    // Float tags are formatted with NumberOfDecimals; Integer tags use integer
                    // formatting; any other type is left as the raw value.
                    if (GetTagType(Text.Expression) == "Float")
                    {
                        value = ParseTagFloatHtml(value, NumberOfDecimals.Value);
                    }
                    else if (GetTagType(Text.Expression) == "Integer")
                    {
                        value = ParseTagIntHtml(value);
                    }

                    result += indent + "\t\t\t\tdocument.getElementById(\"lbl" + name + "\").firstChild.textContent = " + value + ";";
                    // The function name and its tags are joined with "$" so the registration knows
                    // which tags trigger the update.
                    result += "\n\t\t\t}\n\t\t\tAddExpressionToList('" + ParentDocument.ParseAddExpressionTags(textFunction + "$" + textTag) + "');\n";
                }

                string tagName;
                // tagName stays empty when the value expression references no tag; that choice
                // decides between the tag-bound and the plain click handler below.
                ParentDocument.Parse("var a = " + Expression.Expression + ";", out tagName, false, false);

                if (tagName != "")
                {
                    string tagFunction = "Expr_" + name + "_Tag";
                    result += "\t\t\tfunction " + tagFunction + "()\n\t\t\t{\n";

                    string exprValue;
                    // '@' references in the selected value become runtime lookups, matched
                    // case-insensitively: "@Mode" turns into
                    // ScriptTagValues[GetKey("Mode")].toString(). Without '@' the value is emitted
                    // as a quoted string literal.
                    if (ValueIfSelected2.Expression.Contains('@'))
                    {
                        exprValue = ValueIfSelected2.Expression;

                        TagEnumerator tagEnumerator = new GeneralTagEnumerator(ValueIfSelected2.Expression, null);
                        while (tagEnumerator.MoveNext())
                        {
                            ITagItem tagItem = tagEnumerator.Current;
                            exprValue = exprValue.Replace("@" + tagItem.TagName, "ScriptTagValues[GetKey(\"" + tagItem.TagName + "\")].toString()", StringComparison.InvariantCultureIgnoreCase);
                        }
                        tagEnumerator.Dispose();
                    }
                    else
                    {
                        exprValue = "\"" + ValueIfSelected2.Expression + "\"";
                    }

                    if (Expression.LogicalExpr == null)
                    {
                        Expression.Container = this;
                    }

                    var funcCode = ParentDocument.GetJsCodeByFunctionName(GenerateCsToJsFunctionName(Expression.LogicalExpr.FunctionName), false, null);
                    funcCode = funcCode.Substring(funcCode.IndexOf('=') + 1).Trim().TrimEnd(';');

                    result += "\t\t\t\tvar tagValue = " + funcCode + ";\n";
                    result += "\t\t\t\tvar exprValue = " + exprValue + ";\n";
                    // An undefined tag value leaves the checked state as it is.
                    result += "\t\t\t\tif(tagValue == undefined)\n";
                    result += "\t\t\t\t\treturn;\n";
                    // For boolean tags, true checks the button unless the selected value is "0" or
                    // "false" in any case, and false checks it only when the selected value is one
                    // of those. Other tags compare as strings, so tag value 3 and selected value
                    // "3" check the button.
                    result += "\t\t\t\tif(typeof tagValue == \"boolean\")";
                    result += "\n\t\t\t\t{\n";
                    result += "\t\t\t\t\tif(tagValue)\n";
                    result += "\t\t\t\t\t{\n";
                    result += "\t\t\t\t\t\tif(exprValue != \"0\" && exprValue.toUpperCase() != \"FALSE\")\n";
                    result += "\t\t\t\t\t\t\tdocument.getElementById(\"" + name + "\").checked = true;\n";
                    result += "\t\t\t\t\t\telse\n\t\t\t\t\t\t\tdocument.getElementById(\"" + name + "\").checked = false;\n";
                    result += "\t\t\t\t\t}\n\t\t\t\t\telse\n\t\t\t\t\t{\n";
                    result += "\t\t\t\t\t\tif(exprValue == \"0\" || exprValue.toUpperCase() == \"FALSE\")\n";
                    result += "\t\t\t\t\t\t\tdocument.getElementById(\"" + name + "\").checked = true;\n";
                    result += "\t\t\t\t\t\telse\n\t\t\t\t\t\t\tdocument.getElementById(\"" + name + "\").checked = false;\n";
                    result += "\t\t\t\t\t}\n";
                    result += "\t\t\t\t}\n";
                    result += "\t\t\t\telse\n";
                    result += "\t\t\t\t{\n";
                    result += "\t\t\t\t\tif(tagValue.toString() == exprValue)\n";
                    result += "\t\t\t\t\t\tdocument.getElementById(\"" + name + "\").checked = true;\n";
                    result += "\t\t\t\t\telse\n";
                    result += "\t\t\t\t\t\tdocument.getElementById(\"" + name + "\").checked = false;\n";
                    result += "\t\t\t\t}";
                    result += "\n\t\t\t}\n\t\t\tAddExpressionToList('" + ParentDocument.ParseAddExpressionTags(tagFunction + "$" + tagName) + "');\n";

                    // canWrite lets the e-signature window call this function without writing;
                    // only a true argument writes the selected value and checks the button.
                    result += "\t\t\tfunction " + name + "_Clicked(canWrite) {\n";
                    result += "\t\t\t\tif(canWrite) {\n";

                    if (Expression.Expression.StartsWith('#'))
                    {
                        string screenTag = FormatScreenTag(Expression.Expression.Substring(1));
                        result += "\t\t\t\tDirectWriteScreenTag(GetTagFromScreenTag('" + screenTag + "'), 0, " + exprValue + ");\n";
                    }
                    else if (tagName.Contains(";"))
                    {
                        result += "\t\t\t\t\tDirectWriteTag(\"" + tagName.TrimEnd('$').Split(';')[0] + "\",0," + exprValue + ");\n";
                    }
                    else
                    {
                        // Without ';' only the trailing "$" separator is removed.
                        result += "\t\t\t\t\tDirectWriteTag(\"" + tagName.TrimEnd('$') + "\",0," + exprValue + ");\n";
                    }

                    result += "\t\t\t\t\tdocument.getElementById('" + name + "').checked = true;\n";
                    result += "\t\t\t\t}\n";
                    result += "\t\t\t}\n";
                }
                else
                {
                    // An untagged radio button just checks itself when clicked.
                    result += "\t\t\tfunction " + name + "_Clicked(canWrite) {\n";
                    result += "\t\t\t\tdocument.getElementById('" + name + "').checked = true;\n";
                    result += "\t\t\t}\n";
                }

                // Tooltip script is added only when the tooltip depends on a tag.
                if (Tooltip.LogicalExpr != null && Tooltip.LogicalExpr.HasTagExpression)
                {
                    result += HTMLToolTipCode;
                }

                // Each GetHTMLDynamicExpressions call can add function names to tags; those
                // functions are called once in the document-ready block below.
                List<string> tags = new List<string>();
                result += Background.GetHTMLDynamicExpressions(ParentDocument, "lbl" + Name.Text, "background", ref tags, null, false, "", "", "", "");
                result += Foreground.GetHTMLDynamicExpressions(ParentDocument, "lbl" + Name.Text, "color", ref tags, null, false, "", "", "", "");
                result += SelectionBorder.GetHTMLDynamicExpressions(ParentDocument, Name.Text + "_indicator", "background-color", ref tags, null, false, "", "", "", "");

                string languageCode = HTMLLanguageCode;

                // The ready block is skipped when there is neither a function to call nor language
                // code.
                if (tags.Count > 0 || !string.IsNullOrEmpty(languageCode))
                {
                    result += "\n\t\t\t$(document).ready(function() {\n";

                    if (!string.IsNullOrEmpty(languageCode))
                    {
                        result += languageCode;
                    }

                    foreach (string tag in tags)
                    {
                        result += "\t\t\t" + tag + "();\n";
                    }

                    result += "\t\t\t});\n";
                }

                result += "\t\t\t$(document).ready(function() {\n";
                result += "\t\t\t\t$(\"#" + name + "\").click(function() {\n";

                // With an e-signature, the click opens ShowEsignWindow and passes the name of the
                // _Clicked function as the callback; otherwise the click calls it directly with
                // true.
                if (Esign.HasEsign)
                {
                    result += "\t\t\t\t\tShowEsignWindow('" + ParentName + "','" + Name.Text + "', '" + name + "_Clicked');\n";
                }
                else
                {
                    result += "\t\t\t\t\t" + name + "_Clicked(true);\n";
                }

                if (tagName != "")
                {
                    // For a tag-bound button, returning false cancels the browser's own toggle, so
                    // the checked state comes only from _Clicked and the check-state function.
                    result += "\t\t\t\t\treturn false;\n";
                }

                result += "\t\t\t\t});\n";

                // An untagged button starts checked when the page loads.
                if (string.IsNullOrEmpty(tagName))
                {
                    result += "\t\t\t\tdocument.getElementById('" + Name.Text + "').checked = true;";
                }

                result += "\t\t\t});\n";

                return result;
            }
        }
    }
}
