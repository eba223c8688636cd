/*
 * Builds the JavaScript that the text box contributes to an HTML export, appended to the base
 * class output as one string. Three brush calls collect trigger function names. An optional
 * write-back function sends the entered value to a tag or screen tag. A value-refresh function and
 * optional min and max limit functions are registered through AddExpressionToList. The trigger
 * calls go into one document-ready block, and triggersCalled keeps the Text section from repeating
 * them. The limit sections overwrite parsedTags and screenTags, so those locals only hold the main
 * expression's tags up to the Value section.
 */
using System;
using System.Collections.Generic;
using Kernel.Logic;
using Kernel.Tag;
using Graphics.Objects.Properties;

namespace Graphics.Objects
{
    public partial class GTextBox : AbstractGObjectWithActionRotatable, INumberOfDecimals, IEventHandler, IScriptSetText
    {
        /// <summary>
        /// Each section only appends to str, so the order of the regions below is the order of the
        /// generated script.
        /// </summary>
        public override string HTMLExpressions
        {
            get
            {
                // Wrapping the expression as an assignment lets the document parser treat it as a
                // statement; parsedTags receives its tags as a '$'-separated list and screenTags
                // the screen tags it references.
                string assignment = "var a = " + Expression.Expression + ";";
                string str = base.HTMLExpressions;
                string parsedTags;
                List<string> screenTags;
                ParentDocument.ParseWithScreenTagCalls(assignment, out parsedTags, out screenTags, false, false, true).TrimEnd('\n');
                // Computed once from the main expression; it picks the numeric formatting for the
                // displayed value and for both limits.
                string tagType = GetTagType(Expression.Expression);
                // Filled through ref by the three brush calls; each entry is a JavaScript function
                // name that is later called inside a document-ready block so the colours get an
                // initial state.
                List<string> triggerFunctions = new List<string>();

                #region Background
                // The CSS property argument decides which style each brush drives: "background",
                // "color" or "border-color".
                str += Background.GetHTMLDynamicExpressions(ParentDocument, Name.Text, "background", ref triggerFunctions, null, false, "", "", "", "");
                #endregion
                #region Foreground
                str += Foreground.GetHTMLDynamicExpressions(ParentDocument, Name.Text, "color", ref triggerFunctions, null, false, "", "", "", "");
                #endregion

                #region Border
                str += BorderBrush.GetHTMLDynamicExpressions(ParentDocument, Name.Text, "border-color", ref triggerFunctions, null, false, "", "", "", "");
                #endregion

                // Set when a write-back branch has already emitted the trigger calls, so the Text
                // section skips them.
                bool triggersCalled = false;

                #region Write value
                if (expression.LogicalExpr != null)
                {
                    // A write-back function is generated only when the value goes to the
                    // expression's first tag; otherwise the script gets AssignValueToFirstTag =
                    // false on the object.
                    if (Expression.AssignValueToFirstTag)
                    {
                        // A leading '#' marks a screen tag; the name after it is formatted,
                        // trimmed and embedded literally in the GetTagFromScreenTag and
                        // GetScreenTagPropertyInfo calls.
                        if (Expression.Expression.StartsWith('#'))
                        {
                            string screenTag = FormatScreenTag(Expression.Expression.Substring(1));
                            if (screenTag != null)
                                screenTag = screenTag.Trim();

                            str += "\n\t\t\t$(document).ready(function() {\n";
                            foreach (string triggerFunction in triggerFunctions)
                                str += "\t\t\t" + triggerFunction + "();\n";
                            str += "\t\t\t});\n";

                            str += "\n\t\t\t" + Name.Text + ".writeScriptTagExpr = function() {\n";
                            str += "\t\t\t\tWriteScreenTag(GetTagFromScreenTag('" + screenTag + "'), GetScreenTagPropertyInfo('" + screenTag + "'), '" + Name.Text + "', 'Value');\n";
                            str += "\t\t\t}\n";
                            triggersCalled = true;
                        }
                        else
                        {
                            // The last parsed tag is the write target, e.g. "A;1$Folder/B;2$"
                            // trims to "A;1$Folder/B;2", the last entry "Folder/B;2" gives
                            // tagNumber 2 and tagName "Folder/B", and the lookup uses "B"; a
                            // suffix after ';' that is not an integer makes int.Parse throw.
                            string[] splitted = parsedTags.TrimEnd('$').Split('$');
                            string tagName = splitted[splitted.Length - 1];
                            int tagNumber = int.Parse(tagName.Substring(tagName.LastIndexOf(";") + 1));
                            tagName = tagName.Substring(0, tagName.LastIndexOf(";"));
                            ITag t = TagManager.GetITag(tagName.Substring(tagName.LastIndexOf("/") + 1));
                            // Unknown or String tags get no write-back function and leave
                            // triggersCalled false, so their triggers are emitted in the Text
                            // section instead.
                            if (t != null && t.Type != EnumTagType.String)
                            {
                                str += "\n\t\t\t$(document).ready(function() {\n";
                                string jsTagType;
                                // Integer and Float map to "number", Boolean to "boolean", and any
                                // other tag type to "object".
                                if (t.Type == EnumTagType.Integer || t.Type == EnumTagType.Float)
                                    jsTagType = "number";
                                else if (t.Type == EnumTagType.Boolean)
                                    jsTagType = "boolean";
                                else
                                    jsTagType = "object";
                                str += "\t\t\t\t" + Name.Text + ".tagType = \"" + jsTagType + "\";\n";
                                foreach (string triggerFunction in triggerFunctions)
                                    str += "\t\t\t" + triggerFunction + "();\n";
                                str += "\t\t\t});\n";

                                str += "\n\t\t\t" + Name.Text + ".writeScriptTagExpr = function() {\n";
                                str += "\t\t\t\tWriteTag(\"" + tagName + "\", " + tagNumber.ToString() + ", '" + Name.Text + "', 'Value');\n";
                                str += "\t\t\t}\n";
                                triggersCalled = true;
                            }
                        }
                    }
                    else
                    {
                        str += "\n\t\t\t" + Name.Text + ".AssignValueToFirstTag = false;\n";
                    }
                }
                #endregion

                // The container is assigned only when the expression has no logical expression.
                if (Expression.LogicalExpr == null)
                    Expression.Container = this;

                #region Value
                // A refresh function is generated only when the expression has tags and a logical
                // expression; a static text gets none.
                if (parsedTags != string.Empty && Expression.LogicalExpr != null)
                {
                    string valueCode = ParentDocument.GetJsCodeByFunctionName(GenerateCsToJsFunctionName(Expression.LogicalExpr.FunctionName), false, null);
                    // Keeps only the right-hand side of the generated assignment, e.g. "var a = X
                    // + 1;" becomes "X + 1".
                    valueCode = valueCode.Substring(valueCode.IndexOf('=') + 1).Trim().TrimEnd(';');
                    string valueFunction = "Expr_" + Name.Text + "_Text";
                    string valueBody = "\t\t\tfunction " + valueFunction + "()\n\t\t\t{\n";
                    string valueIndent = "";
                    // VerifyHTMLScreenTags adds screen-tag check code first; when there are screen
                    // tags the assignment line gets one extra tab of indentation.
                    valueBody += ParentDocument.VerifyHTMLScreenTags(screenTags.ToArray(), "\t\t\t\t");
                    if (screenTags.Count > 0)
                        valueIndent = "\t";
                    // The value is passed with its tag list to ValueWithLowQuality, then formatted
                    // with NumberOfDecimals for Float tags or ParseTagIntHtml for Integer tags;
                    // other types are used as is.
                    string value = "ValueWithLowQuality(" + valueCode + ", '" + parsedTags + "')";
                    if (tagType == "Float")
                        value = ParseTagFloatHtml(value, NumberOfDecimals.Value);
                    else if (tagType == "Integer")
                        value = ParseTagIntHtml(value);
                    valueBody += valueIndent + "\t\t\t\tdocument.getElementById('" + Name.Text + "').value = " + value + ";\n";
                    // The function name and its tags are joined with '$' and passed through
                    // ParseAddExpressionTags before being registered with AddExpressionToList.
                    valueBody += "\t\t\t}\n\t\t\tAddExpressionToList('" + ParentDocument.ParseAddExpressionTags(valueFunction + "$" + parsedTags) + "');\n";
                    str += valueBody;
                }
                #endregion

                #region Tooltip

                // Tooltip code is added only when the tooltip expression depends on a tag.
                if (Tooltip.LogicalExpr != null && Tooltip.LogicalExpr.HasTagExpression)
                {
                    str += HTMLToolTipCode;
                }

                #endregion

                #region Text
                string languageCode = HTMLLanguageCode;
                // This ready block is emitted when there are triggers or language code; the
                // triggers are left out here if a write-back branch already called them.
                if (triggerFunctions.Count > 0 || !string.IsNullOrEmpty(languageCode))
                {
                    str += "\n\t\t\t$(document).ready(function() {\n";
                    if (!string.IsNullOrEmpty(languageCode))
                        str += languageCode;
                    if (!triggersCalled)
                    {
                        foreach (string triggerFunction in triggerFunctions)
                            str += "\t\t\t" + triggerFunction + "();\n";
                    }
                    str += "\t\t\t});\n";
                }
                #endregion

                #region Limits
                #region MinValue
                // Follows the Value section but sets valueLimits.min and then calls
                // updateLimitStatus; it reuses parsedTags and screenTags, overwriting the main
                // expression's tags.
                if (valueLimits.MinExpr.LogicalExpr != null)
                {
                    string minValue = "var a = " + valueLimits.MinExpr.Expression + ";";
                    ParentDocument.ParseWithScreenTagCalls(minValue, out parsedTags, out screenTags, false, false, true).TrimEnd('\n');

                    minValue = ParentDocument.GetJsCodeByFunctionName(GenerateCsToJsFunctionName(valueLimits.MinExpr.FunctionName), false, null);
                    minValue = minValue.Substring(minValue.IndexOf('=') + 1).Trim().TrimEnd(';');
                    // Unlike the Value section, non-numeric tag types are wrapped in parentheses
                    // rather than left bare.
                    if (tagType == "Float")
                        minValue = ParseTagFloatHtml(minValue, NumberOfDecimals.Value);
                    else if (tagType == "Integer")
                        minValue = ParseTagIntHtml(minValue);
                    else
                        minValue = "(" + minValue + ")";

                    string minValueFunction = "Expr_" + Name.Text + "_LimitMinExpr";
                    string minBody = "\t\t\tfunction " + minValueFunction + "()\n\t\t\t{\n";
                    string minIndent = "";
                    minBody += ParentDocument.VerifyHTMLScreenTags(screenTags.ToArray(), "\t\t\t\t");
                    if (screenTags.Count > 0)
                        minIndent = "\t";
                    minBody += minIndent + "\t\t\t\t" + Name.Text + ".valueLimits.min = " + minValue + ";\n";
                    minBody += minIndent + "\t\t\t\t" + Name.Text + ".updateLimitStatus();\n";
                    minBody += "\t\t\t}\n\t\t\tAddExpressionToList('" + ParentDocument.ParseAddExpressionTags(minValueFunction + "$" + parsedTags) + "');\n";
                    str += minBody;
                }
                #endregion

                #region MaxValue
                // Same steps as MinValue, writing valueLimits.max and overwriting parsedTags and
                // screenTags again.
                if (valueLimits.MaxExpr.LogicalExpr != null)
                {
                    string maxValue = "var a = " + valueLimits.MaxExpr.Expression + ";";
                    ParentDocument.ParseWithScreenTagCalls(maxValue, out parsedTags, out screenTags, false, false, true).TrimEnd('\n');

                    maxValue = ParentDocument.GetJsCodeByFunctionName(GenerateCsToJsFunctionName(valueLimits.MaxExpr.FunctionName), false, null);
                    maxValue = maxValue.Substring(maxValue.IndexOf('=') + 1).Trim().TrimEnd(';');
                    if (tagType == "Float")
                        maxValue = ParseTagFloatHtml(maxValue, NumberOfDecimals.Value);
                    else if (tagType == "Integer")
                        maxValue = ParseTagIntHtml(maxValue);
                    else
                        maxValue = "(" + maxValue + ")";

                    string maxValueFunction = "Expr_" + Name.Text + "_LimitMaxExpr";
                    string maxBody = "\t\t\tfunction " + maxValueFunction + "()\n\t\t\t{\n";
                    string maxIndent = "";
                    maxBody += ParentDocument.VerifyHTMLScreenTags(screenTags.ToArray(), "\t\t\t\t");
                    if (screenTags.Count > 0)
                        maxIndent = "\t";
                    maxBody += maxIndent + "\t\t\t\t" + Name.Text + ".valueLimits.max = " + maxValue + ";\n";
                    maxBody += maxIndent + "\t\t\t\t" + Name.Text + ".updateLimitStatus();\n";
                    maxBody += "\t\t\t}\n\t\t\tAddExpressionToList('" + ParentDocument.ParseAddExpressionTags(maxValueFunction + "$" + parsedTags) + "');\n";
                    str += maxBody;
                }
                #endregion
                #endregion Limits
                // The caller receives base output plus every section appended above, in order.
                return str;
            }
        }
    }
}
