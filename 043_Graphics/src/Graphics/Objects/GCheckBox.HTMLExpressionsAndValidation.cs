/*
 * Generates the browser-side JavaScript for a check box and checks its configured expressions.
 * HTMLExpressions starts from the base class script and appends several pieces: a write-back
 * function for the text expression's first tag, a function that refreshes the label text from tag
 * values, a function that syncs the checked state from the Tag expression, tooltip code and
 * dynamic brush functions. It ends with a document-ready block that runs HTMLLanguageCode's output
 * and calls each collected brush function. HasError and Validate combine the same five expression
 * and brush members with the base class result.
 */
using Graphics.Objects.Properties;
using Kernel.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ConfigSuite.AttributeHelper;
using Kernel.Messages;
using System.Runtime.CompilerServices;
using Kernel.Tag;
using Kernel.Logic;
using System.Windows.Controls;
using Kernel.Exceptions;
using Xceed.Wpf.Toolkit;

namespace Graphics.Objects
{
    public partial class GCheckBox : AbstractGObjectWithActionRotatable, ICloneable, INumberOfDecimals, Kernel.Tag.IEventHandler, IScriptSetText
    {
        #region Properties

        /// <summary>
        /// Matches the 'lbl' + name element id that the generated script uses to reach the label.
        /// </summary>
        public override string HTMLToolTipPrefix
        {
            get
            {
                return "lbl";
            }
        }

        public override string HTMLExpressions
        {
            get
            {
                string objectName = Name.Text;

                string html = base.HTMLExpressions;

                string expr = "var a = " + textExpression.Expression + ";";

                expr = ParentDocument.ParseWithScreenTagCalls(expr, out string transformed, out List<string> screenTags, false, false, true).TrimEnd('\n');

                // References that the base script makes to rotation are redirected to the
                // Grp-prefixed name.
                html = html.Replace(objectName + "_AngleRotation", "Grp" + objectName + "_AngleRotation");
                html = html.Replace(objectName + ".set_Angle", "Grp" + objectName + ".set_Angle");

                // Write-back code is emitted only when the text expression has a parsed logical
                // expression and the Expression text names a '#' screen tag or an '@' tag.
                if (textExpression.LogicalExpr != null && (Expression.Expression.Contains('#') || Expression.Expression.Contains('@')))
                {
                    if (textExpression.AssignValueToFirstTag)
                    {
                        if (textExpression.Expression.StartsWith("#"))
                        {
                            // The leading '#' is dropped before formatting, so '#Level' is passed
                            // on as 'Level'.
                            string screenTag = FormatScreenTag(textExpression.Expression.Substring(1));

                            html += "\n\t\t\t" + Name.Text + ".writeScriptTagExpr = function() {\n";
                            html += "\t\t\t\tWriteScreenTag(GetTagFromScreenTag('" + screenTag + "'), GetScreenTagPropertyInfo('" + screenTag + "'), '" + Name.Text + "', 'Value');\n";
                            html += "\t\t\t}\n";
                        }
                        else
                        {
                            // Uses the last '$' entry, e.g. "a/b/Motor;3$" gives tagPath
                            // "a/b/Motor", index 3 and lookup name "Motor"; int.Parse throws if
                            // the text after the last ';' is not an integer.
                            string[] tagParts = transformed.TrimEnd('$').Split('$');
                            string tagPath = tagParts[tagParts.Length - 1];
                            int tagIndex = int.Parse(tagPath.Substring(tagPath.LastIndexOf(";") + 1));
                            tagPath = tagPath.Substring(0, tagPath.LastIndexOf(";"));

                            ITag tag = TagManager.GetITag(tagPath.Substring(tagPath.LastIndexOf("/") + 1));

                            // No write function is produced when the tag is unknown or is a string
                            // tag.
                            if (tag != null && tag.Type != EnumTagType.String)
                            {
                                html += "\n\t\t\t" + objectName + ".writeScriptTagExpr = function() {\n";
                                html += "\t\t\t\tWriteTag(\"" + tagPath + "\", " + tagIndex.ToString() + ", '" + objectName + "', 'Value');\n";
                                html += "\t\t\t}\n";
                            }
                        }
                    }
                    else
                    {
                        // Tells the client script not to write the value back to the first tag.
                        html += "\n\t\t\t" + objectName + ".AssignValueToFirstTag = false;\n";
                    }
                }

                // An empty transformed means no tags were parsed, so no refresh function is
                // generated.
                if (transformed != "")
                {
                    string indent = "";

                    expr = expr.Substring(expr.IndexOf('=') + 1).Trim().TrimEnd(new char[] { ';' });
                    // The parsed value is passed to ValueWithLowQuality together with its tag
                    // list.
                    expr = $"ValueWithLowQuality({expr}, '{transformed}')";

                    string writeExpr1 = "Expr_" + objectName + "_Text";

                    html += "\t\t\tfunction " + writeExpr1 + "()\n\t\t\t{\n";

                    html += ParentDocument.VerifyHTMLScreenTags(screenTags.ToArray(), "\t\t\t\t");

                    // The text assignment gets one extra tab of indentation when screen tag
                    // verification code was emitted.
                    if (screenTags.Count > 0)
                    {
                        indent = "\t";
                    }

                    html += indent + "\t\t\t\tdocument.getElementById('lbl" + objectName + "').firstChild.textContent =(";

                    // Float tags are formatted with NumberOfDecimals places before becoming the
                    // label text.
                    if (GetTagType(Expression.Expression) == "Float")
                    {
                        expr = "ParseTagFloatToString(" + expr + ", " + NumberOfDecimals.Value + ")";
                    }

                    html += expr + ").toString();\n";

                    // The registered name joins the function name and its tag list with '$'.
                    string expressionName = writeExpr1 + "$" + transformed;

                    html += "\t\t\t}\n\t\t\tAddExpressionToList('" + ParentDocument.ParseAddExpressionTags(expressionName) + "');\n";
                }

                // Only the out value is used; the returned text is discarded.
                ParentDocument.Parse(Tag.Expression, out string tagTransformed, false, false).TrimEnd('\n');

                if (tagTransformed != "")
                {
                    string tagExprName = "Expr_" + objectName + "_Tag";

                    html += "\t\t\tfunction " + tagExprName + "()\n\t\t\t{\n";
                    // The lookup key is the uppercased tag reference without its trailing '$'; the
                    // checked state is changed only when it differs from the tag value.
                    html += "\t\t\t\tvar checkedInt = ScriptTagValues[GetKey(\"" + tagTransformed.ToUpper().TrimEnd('$') + "\")];\n";
                    html += "\t\t\t\tvar isCheckedInt = " + objectName + ".get_IsCheckedInt();\n";
                    html += "\t\t\t\tif(isCheckedInt != checkedInt) {\n";
                    html += "\t\t\t\t\t" + objectName + ".set_IsCheckedInt(checkedInt, false, false);\n";
                    html += "\t\t\t\t}\n";

                    string tagExpressionName = tagExprName + "$" + tagTransformed;

                    html += "\n\t\t\t}\n\t\t\tAddExpressionToList('" + ParentDocument.ParseAddExpressionTags(tagExpressionName) + "');\n";
                }

                // Only tag-driven tooltips are handled here; fixed tooltip text is set by
                // HTMLLanguageCode.
                if (Tooltip.LogicalExpr != null && Tooltip.LogicalExpr.HasTagExpression)
                {
                    html += HTMLToolTipCode;
                }

                // Collects the names of brush functions that must be called once the page is
                // ready.
                List<string> functions = new List<string>();

                html += Background.GetHTMLDynamicExpressions(ParentDocument, "lbl" + Name.Text, "background", ref functions, null, false, "", "", "", "");
                html += Foreground.GetHTMLDynamicExpressions(ParentDocument, "lbl" + Name.Text, "color", ref functions, null, false, "", "", "", "");
                html += SelectionBorder.GetHTMLDynamicExpressions(ParentDocument, Name.Text + "_indicator", "background-color", ref functions, null, false, "", "", "", "");

                string languageCode = HTMLLanguageCode;

                // The ready block is written only when there is language code or at least one
                // brush function to run.
                if (functions.Count > 0 || !string.IsNullOrEmpty(languageCode))
                {
                    html += "\n\t\t\t$(document).ready(function() {\n";

                    if (!string.IsNullOrEmpty(languageCode))
                    {
                        html += languageCode;
                    }

                    foreach (string function in functions)
                    {
                        html += "\t\t\t" + function + "();\n";
                    }

                    html += "\t\t\t});\n";
                }

                return html;
            }
        }

        public override string HTMLLanguageCode
        {
            get
            {
                string objectName = Name.Text;
                string code = "";

                // Returns empty text when language support is off, so no translation code reaches
                // the page.
                if (!LanguageHelper.IsLanguageEnabled)
                    return code;

                // Only literal label text, with no '#' or '@' reference, is replaced by its
                // translated value.
                if (!string.IsNullOrEmpty(Expression.Expression) && !Expression.Expression.Contains('#') && !Expression.Expression.Contains('@'))
                {
                    code += "\t\t\t\tdocument.getElementById('lbl" + objectName + "').firstChild.textContent = " + LanguageHelper.GetHtmlLanguegeValue(Expression.Expression, true);
                }

                if (!string.IsNullOrEmpty(Tooltip.Expression))
                {
                    // Builds the logical expression lazily so HasTagExpression can be read on the
                    // next line.
                    if (Tooltip.LogicalExpr == null)
                    {
                        Tooltip.UpdateLanguageExpression(Tooltip.Expression);
                    }

                    if (!Tooltip.LogicalExpr.HasTagExpression)
                    {
                        code += "\t\t\t\tdocument.getElementById('lbl" + objectName + "').title = " + LanguageHelper.GetHtmlLanguegeValue(Tooltip.Expression, true);
                    }
                }

                return code;
            }
        }
        public override bool HasError
        {
            get
            {
                // True if any of the five members or the base class reports an error.
                if (expressionTag.HasError || textExpression.HasError || foregroundBrush.HasError || backgroundBrush.HasError || selectionBorderBrush.HasError || base.HasError)
                    return true;

                return false;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Non-short-circuit '&amp;' makes every validator run and add its messages to errors, even
        /// after an earlier one fails.
        /// </summary>
        public override bool Validate(ref List<MessageData> errors, string fileName = "", string filePath = "")
        {
            return
              base.Validate(ref errors, fileName, filePath) &
              expressionTag.Validate(expressionTag.Expression, ref errors, "Expression", Name.Text, fileName) &
              textExpression.Validate(textExpression.Expression, ref errors, "Text", Name.Text, fileName) &
              foregroundBrush.Validate("", ref errors, "Foreground", Name.Text, fileName) &
              backgroundBrush.Validate("", ref errors, "background", Name.Text, fileName) &
              selectionBorderBrush.Validate("", ref errors, "Selection Border", Name.Text, fileName);

        }

        #endregion
    }
}
