/*
 * Builds the client-side JavaScript for a text box when the screen is exported to HTML, appending
 * it to the script from the base class. Change, kiosk-mode click and Enter-key handlers are
 * generated, and each commits through one generated <name>_OnChange(canWrite) function. When an
 * e-signature is configured, that call is routed through ShowEsignWindow instead. The function
 * first rejects values outside enabled limits, then either writes the value to the bound tag or
 * refreshes the box from the expression. The code it emits depends on whether the expression names
 * a screen tag (leading '#') and on the tag's data type.
 */
using System.Windows.Controls;
using ConfigSuite;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using ConfigSuite.AttributeHelper;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using Kernel;
using Kernel.Logic;
using Kernel.Tag;
using Graphics.Resources;
using Graphics.Objects.Properties;
using ServiceCommonTypes;

namespace Graphics.Objects
{
    public partial class GTextBox : AbstractGObjectWithActionRotatable, INumberOfDecimals, IEventHandler, IScriptSetText
    {
        #region HTML
        public override string HTMLLogics
        {
            get
            {
                // Starting from the base script keeps the shared handlers ahead of the ones this
                // text box adds.
                var htmlCode = base.HTMLLogics;
                var tagExpression = expression.Expression;
                // tagName starts as the raw expression; the non-screen-tag branch below replaces
                // it with the name parsed from tagInfo.
                var tagName = tagExpression;
                var name = Name.Text;
                // Stays 0 unless a type number is parsed from tagInfo.
                var tagType = 0;
                var variableType = GetTagType(tagExpression);
                var expr = string.Empty;
                string screenTag = null;
                string tagInfo;
                // Wrapping the expression in an assignment lets ParentDocument.Parse process it;
                // the out tagInfo, listing the referenced tags, is what the later branches depend
                // on.
                var script = "var a = " + tagExpression + ";";
                script = ParentDocument.Parse(script, out tagInfo, false, false).TrimEnd('\n');

                //
                //  Client side script that changes the value when the text box content changes.
                //
                htmlCode += $"\t$('#{name}').change(function(e)\n";
                htmlCode += "\t{";
                // With an e-signature, the handler passes the OnChange function name as a string
                // to ShowEsignWindow rather than calling it directly.
                if (Esign.HasEsign)
                {
                    htmlCode += $"\n\t\tShowEsignWindow('{ParentName}','{Name.Text}', '{name}_OnChange');\n";
                }
                else
                {
                    htmlCode += $"\n\t\t{name}_OnChange(true);\n";
                }
                htmlCode += "\t});\n";

                //
                //  Virtual keyboard in kiosk mode.
                //
                if (ProjectSettingsHandler.KioskMode)
                {
                    // In kiosk mode a click opens the virtual keyboard, and its callback commits
                    // through the same OnChange path as a normal change.
                    htmlCode += $"\t$('#{name}').click(function(e)\n";
                    htmlCode += "\t{\n";
                    htmlCode += $"\t\tVirtualKeyboardToPopups(document.getElementById('{name}'), function(returnValue) {{ ";
                    if (Esign.HasEsign)
                    {
                        htmlCode += $"ShowEsignWindow('{ParentName}','{name}', '{name}_OnChange');";
                    }
                    else
                    {
                        htmlCode += $"{name}_OnChange(true);";
                    }
                    htmlCode += " });\n\t});\n";
                }

                //
                //  Checks the value limits and updates the value.
                //
                htmlCode += $"\tfunction {name}_OnChange(canWrite)\n";
                htmlCode += "\t{";
                // Limits are checked only when they exist, are enabled and the value differs from
                // the last accepted one; a rejected value restores previousValue (or clears the
                // box if none) and returns before any write.
                htmlCode += $@"
        var tb = document.getElementById('{name}');
        if ({name}.valueLimits && {name}.valueLimits.enabled && {name}.previousValue !== tb.value) {{
            let limits = {name}.valueLimits;
            if (!InRange(tb.value, limits)) {{
                window.alert(""{StringTable.GTextBox_OutOfLimits}"");
                if ({name}.previousValue !== undefined) {{
                    tb.value = {name}.previousValue
                }} else {{
                    {name}.previousValue = """";
                    tb.value = """";
                }}
                return;
            }} else {{
                {name}.previousValue = tb.value;
            }}
        }}
";
                //
                // Update value
                //
                if (tagName.StartsWith("#"))
                {
                    // A leading '#' marks a screen tag; it is stripped before formatting.
                    screenTag = FormatScreenTag(tagName.Substring(1));
                    if (screenTag != null)
                    {
                        screenTag = screenTag.Trim();
                    }
                    // Only the part before the first dot is the dictionary key, so "#Motor.Speed"
                    // looks up "Motor".
                    var screenTagName = tagName.Substring(1);
                    if (screenTagName.Contains('.'))
                    {
                        screenTagName = screenTagName.Split('.')[0];
                    }
                    // When found, the screen tag's recorded type replaces the type obtained from
                    // GetTagType.
                    if (ParentDocument.ScreenTags.Dic.ContainsKey(screenTagName))
                    {
                        variableType = ParentDocument.ScreenTags.Dic[screenTagName];
                    }
                    // Container is assigned here because LogicalExpr.FunctionName is read on the
                    // next line.
                    if (Expression.LogicalExpr == null)
                    {
                        Expression.Container = this;
                    }
                    expr = ParentDocument.GetJsCodeByFunctionName(GenerateCsToJsFunctionName(Expression.LogicalExpr.FunctionName), false, null);
                    // Keeps only the right-hand side of the generated assignment: "var x = a + b;"
                    // becomes "a + b".
                    expr = expr.Substring(expr.IndexOf('=') + 1).Trim().TrimEnd(';');

                    // Writing sends the box value to the screen tag; otherwise the box shows the
                    // cached ScriptTagValues entry, and only if one exists.
                    htmlCode += "\t\tif (canWrite)\n";
                    htmlCode += $"\t\t\tWriteScreenTag(GetTagFromScreenTag('{screenTag}'), GetScreenTagPropertyInfo('{screenTag}'), '{name}', 'Value');\n";
                    htmlCode += $"\t\telse if (ScriptTagValues[GetKey('{screenTag}')] != undefined)\n";
                    htmlCode += $"\t\t\tdocument.getElementById('{name}').value = CheckNumberOfDecimals(ScriptTagValues[GetKey('{screenTag}')]);";
                }
                else
                {
                    // tagInfo holds '$'-separated entries of name;type and the last one is used:
                    // "A;1$B;3$" gives tagName "B" and tagType 3.
                    if (expression.LogicalExpr != null && expression.LogicalExpr.HasTagExpression && tagInfo != string.Empty)
                    {
                        tagInfo = tagInfo.TrimEnd('$');
                        var parts = tagInfo.Split('$');
                        tagName = parts[parts.Length - 1];
                        tagType = int.Parse(tagName.Substring(tagName.LastIndexOf(";") + 1));
                        tagName = tagName.Substring(0, tagName.LastIndexOf(";"));
                        if (Expression.LogicalExpr == null)
                        {
                            Expression.Container = this;
                        }
                        expr = ParentDocument.GetJsCodeByFunctionName(GenerateCsToJsFunctionName(Expression.LogicalExpr.FunctionName), false, null);
                        expr = expr.Substring(expr.IndexOf('=') + 1).Trim().TrimEnd(';');
                    }

                    // Numeric tags are written only for a numeric box value with
                    // AssignValueToFirstTag set; otherwise the box is refreshed from the
                    // expression, with floats passed through CheckNumberOfDecimals.
                    if (variableType == "Integer" || variableType == "Float")
                    {
                        var p = variableType == "Integer"
                            ? ParseTagIntHtml(expr)
                            : "CheckNumberOfDecimals(" + ParseTagFloatHtml(expr, NumberOfDecimals.Value) + ")";

                        htmlCode += $@"
        if (canWrite && isNaN(tb.value) === false && {name}.AssignValueToFirstTag) {{
            WriteTag(""{tagName}"", {tagType}, '{name}', 'Value');
        }} else {{
            tb.value = {p};
        }}
";
                    }
                    else if (variableType == "Boolean")
                    {
                        // Booleans accept a numeric value or "true"/"false" in any letter case
                        // before writing.
                        htmlCode += $"\t\tif (canWrite && (isNaN(tb.value) == false || tb.value.toLowerCase() == 'false' || tb.value.toLowerCase() == 'true') && {name}.AssignValueToFirstTag){{ \t\t\n";
                        htmlCode += $"\t\t\tWriteTag(\"{tagName}\", {tagType}, '{name}', 'Value');\n";
                        htmlCode += "\t\t} else {  \n";
                        htmlCode += $"\t\t\tdocument.getElementById('{name}').value = ({expr}); \n\t\t}} \n";
                    }
                    else if (!string.IsNullOrEmpty(tagInfo))
                    {
                        // Other types with a parsed tag write on canWrite; otherwise they refresh
                        // through Expr_<name>_Text, but only when a logical expression exists.
                        htmlCode += $"\n\t\tif (canWrite)\n\t\t\tWriteTag(\"{tagName}\", {tagType}, '{name}', 'Value');\n";
                        if (Expression.LogicalExpr != null)
                        {
                            htmlCode += $"\n\t\telse\n\t\t\tExpr_{name}_Text();\n";
                        }
                    }
                    else
                    {
                        // With no tag found nothing is written; the box only shows the expression
                        // result when not writing.
                        htmlCode += "\n\t\t\tif (!canWrite) {\n";
                        htmlCode += $"\t\t\tdocument.getElementById('{name}').value = ({expr}); \n\t\t}} \n";
                    }
                }
                // Closes the generated OnChange function.
                htmlCode += "\t}\n";

                //
                //  CLient side script for every text box that changes logicaly some value by pressing ENTER key.
                //
                htmlCode += $"\t$('#{name}').keypress(function(e)\n";
                htmlCode += "\t{\n";
                // keyCode 13 is the Enter key.
                htmlCode += "\t\tif (e.keyCode == 13) {\n";
                // Shift+Enter inserts a line break at the caret only for non-password boxes whose
                // TextWrapping index is not 1, replacing any selected text first.
                if (!Password.Value && TextWrapping.SelectedIndex != 1)
                {
                    htmlCode += "\t\t\tif (e.shiftKey) {\n";
                    htmlCode += "\t\t\t\tvar tb = document.getElementById('" + name + "');\n";
                    htmlCode += "\t\t\t\tvar caretIndex = tb.selectionStart;\n";
                    htmlCode += "\t\t\t\tif (tb.selectionEnd > tb.selectionStart)\n";
                    htmlCode += "\t\t\t\t\ttb.value = tb.value.substring(0, caretIndex) + tb.value.substring(tb.selectionEnd);\n";
                    htmlCode += "\t\t\t\ttb.value = tb.value.substring(0, caretIndex) + \"\\r\\n\" + tb.value.substring(caretIndex);\n";
                    htmlCode += "\t\t\t\ttb.selectionStart = tb.selectionEnd = caretIndex + 1;\n";
                    htmlCode += "\t\t\t}\n";
                }
                // Enter then commits the value through the same path as a change event.
                if (Esign.HasEsign)
                {
                    htmlCode += $"\n\t\tShowEsignWindow('{ParentName}','{Name.Text}', '{name}_OnChange');\n";
                }
                else
                {
                    htmlCode += $"\n\t\t{name}_OnChange(true);\n";
                }
                // Returning false from a jQuery handler cancels the key's default action and stops
                // it bubbling.
                htmlCode += "\t\t\treturn false;\n";
                htmlCode += "\t\t}\n";
                htmlCode += "\t});\n";

                return htmlCode;
            }
        }

        #endregion HTML
    }
}
