/*
 * Builds the browser script for a symbol object by appending to the base class script. The fill
 * and background colour expressions are parsed by the parent document. When one yields a value or
 * its brush is dynamic, it becomes a named JavaScript function that recomputes the colour, and it
 * is registered through AddExpressionToList. When a symbol is selected, the brush, colour-mode,
 * flip and stretch settings also feed TryGenerateSymbol and a document-ready call. Tooltip script
 * is appended last.
 */
using ConfigSuite.AttributeHelper;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Helpers;
using Kernel.Logic;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;

namespace Graphics.Objects
{
    [AttributeDisplayName("DisplayName_GSymbol")]
    [DataContract(Name = "GSymbol", Namespace = "Graphics.Objects")]
    public partial class GSymbol : AbstractGObjectWithActionRotatable
    {
        /// <summary>
        /// The contract names, not the field names, are what serialized documents store, so
        /// changing a Name value breaks reading existing data.
        /// </summary>
        [DataMember(Name = "FillColor")]
		GPropBrush fillBrush;
        [DataMember(Name = "BackgroundColor")]
		GPropBrush backgroundBrush;
        [DataMember(Name = "ColorMode")]
		GPropCombo colorModeCombo;
        [DataMember(Name = "Flip")]
		GPropCombo flipCombo;
        [DataMember(Name = "StretchSymbol")]
        GPropCombo stretchSymbolCombo;

        public GSymbolConfig Config { get => symbolConfig; set { symbolConfig = value; SetChanged("Config"); } }

        /// <summary>
        /// The change notification uses the serialized name "StretchSymbol", not the property name.
        /// </summary>
        public GPropCombo Stretch { get => stretchSymbolCombo; set { stretchSymbolCombo = value; SetChanged("StretchSymbol"); } }

        public GPropBrush FillColor { get => fillBrush; set { fillBrush = value; SetChanged("FillColor"); } }

        public GPropBrush BackgroundColor { get => backgroundBrush; set { backgroundBrush = value; SetChanged("BackgroundColor"); } }
        public override string HTMLExpressions
        {
            get
            {
                // Passes a null webPath, so TryGenerateSymbol gets no web path when the script is
                // read through this property.
                return GetHTMLExpressions(null);
            }
        }
        public string GetHTMLExpressions(string webPath)
        {
            string js = base.HTMLExpressions;
            string tab = "\t\t";
            
            // outValue starts null and is shared by both colour blocks. Each block reads it only
            // after its own Parse call, because useFcExpr and useBcExpr short-circuit on hasFcExpr
            // and hasBcExpr.
            string outValue = null, csCode, expruntimevalue, expressionName;
            bool hasFcExpr, hasBcExpr, useFcExpr, useBcExpr;

            hasBcExpr = BackgroundColor.Expression != null && !string.IsNullOrWhiteSpace(BackgroundColor.Expression.Expression);
            hasFcExpr = FillColor.Expression != null && !string.IsNullOrWhiteSpace(FillColor.Expression.Expression);

            if (hasFcExpr)
            {
                // The expression is wrapped as an assignment so Parse handles it as a statement.
                // The out value, not the returned code, decides whether a computed colour exists.
                csCode = "var a = " + FillColor.Expression.Expression + ";";
                csCode = ParentDocument.Parse(csCode, out outValue, false, false).TrimEnd('\n');
            }
            // A non-blank parse result or a dynamic brush enables the fill function; a blank
            // result on a static brush emits nothing for the fill.
            useFcExpr = hasFcExpr && (!string.IsNullOrWhiteSpace(outValue) || FillColor.IsDynamic);

            if (useFcExpr)
            {
                // Container is assigned only when no logical expression exists yet. The next check
                // reads LogicalExpr again and falls back to an empty JavaScript string literal if
                // it is still null.
                if (FillColor.Expression.LogicalExpr == null)
                    FillColor.Expression.Container = this;
                if (FillColor.Expression.LogicalExpr != null)
                    expruntimevalue = ParentDocument.GetJsCodeByFunctionName(GenerateCsToJsFunctionName((FillColor.Expression.LogicalExpr as ILogicalUnit).FunctionName), false, null);
                else
                    expruntimevalue = "\"\"";
                // Keeps only the right-hand side of the generated assignment, so "var r = f();"
                // becomes "f()". Without an '=', IndexOf gives -1 and the whole string is kept.
                expruntimevalue = expruntimevalue.Substring(expruntimevalue.IndexOf('=') + 1).Trim().TrimEnd(';');

                expressionName = "Expr_" + Name.Text + "_Fillcolor";

                js += "\n" + tab + "function " + expressionName + "()\n";
                js += tab + "{\n";
                // A blank parse result here means the brush is dynamic, so the raw expression text
                // itself is emitted as JavaScript and stringified.
                if (string.IsNullOrWhiteSpace(outValue))
                {
                    if (FillColor.IsDynamic)
                        js += tab + "\tchangeSymbolFillcolor" + Name.Text + "((" + FillColor.Expression.Expression + ").toString());\n";
                }
                else
                {
                    js += tab + "\tvar exprFillColor_" + Name.Text + " = " + expruntimevalue + ";\n";
                    js += tab + "\tif(exprFillColor_" + Name.Text + " !== undefined) {\n";
                    // A second copy of the expression is built with each ScriptTagValues read
                    // replaced by ReadTag, so a placeholder or null value can be retried.
                    if (expruntimevalue.Contains("ScriptTagValues[GetKey("))
                    {
                        int tagPos = expruntimevalue.IndexOf("ScriptTagValues[GetKey(");
                        int quotePos;
                        int endPos;

                        while (tagPos >= 0)
                        {
                            quotePos = expruntimevalue.IndexOf("\"", tagPos);
                            if (quotePos >= 0)
                            {
                                // The closing bracket is searched for only after the first
                                // Constants.TagTerminators character that follows the opening
                                // quote.
                                endPos = expruntimevalue.IndexOf("]", expruntimevalue.IndexOfAny(Constants.TagTerminators, quotePos + 1));
                                if (endPos >= 0)
                                {
                                    // 16 is the length of "ScriptTagValues[", so
                                    // ScriptTagValues[GetKey("T1")] becomes ReadTag(GetKey("T1")).
                                    string tagValue = "ReadTag(" + expruntimevalue.Substring(tagPos + 16, endPos - (tagPos + 16)) + ")";
                                    expruntimevalue = expruntimevalue.Remove(tagPos, endPos + 1 - tagPos);
                                    expruntimevalue = expruntimevalue.Insert(tagPos, tagValue);
                                }
                            }
                            // Searching from tagPos + 2 skips the ReadTag text just inserted and
                            // moves past any occurrence that could not be rewritten, so the loop
                            // ends.
                            tagPos = expruntimevalue.IndexOf("ScriptTagValues[GetKey(", tagPos + 2);
                        }

                        // When the primary value is "----" or null, the ReadTag version is
                        // evaluated and used if it is not null.
                        js += tab + "\t\tif(exprFillColor_" + Name.Text + " === \"----\" || exprFillColor_" + Name.Text + " === null) {\n";
                        js += tab + "\t\t\tvar tagRealValue_" + Name.Text + " = (" + expruntimevalue.Trim() + ");\n";
                        js += tab + "\t\t\tif(tagRealValue_" + Name.Text + " !== null) \n";
                        js += tab + "\t\t\t\texprFillColor_" + Name.Text + " = tagRealValue_" + Name.Text + ";\n";
                        js += tab + "\t\t}\n";
                    }
                    js += tab + "\t\tchangeSymbolFillcolor" + Name.Text + "(exprFillColor_" + Name.Text + ".toString());\n";
                    js += tab + "\t}\n";
                }
                js += tab + "}\n";
                // The expression name and the parse result are joined with '$'. Only the fill
                // registration passes true as the second argument.
                if (outValue != string.Empty)
                    js += tab + "AddExpressionToList('" + ParentDocument.ParseAddExpressionTags(expressionName + "$" + outValue) + "', true);\n";
            }

            if (hasBcExpr)
            {
                csCode = "var a = " + BackgroundColor.Expression.Expression + ";";
                csCode = ParentDocument.Parse(csCode, out outValue, false, false).TrimEnd('\n');
            }
            useBcExpr = hasBcExpr && (!string.IsNullOrWhiteSpace(outValue) || BackgroundColor.IsDynamic);

            if (useBcExpr)
            {
                // For a dynamic background with an empty parse result, a call with an empty string
                // is emitted straight into the script, outside any function, and nothing is
                // registered.
                if (outValue == string.Empty)
                {
                    if (BackgroundColor.IsDynamic)
                    {
                        js += tab + "\tchangeSymbolBackgroundColor" + Name.Text + "(";
                        js += "(\"\").toString());\n";
                    }
                }
                else
                {
                    if (BackgroundColor.Expression.LogicalExpr == null)
                        BackgroundColor.Expression.Container = this;
                    expruntimevalue = ParentDocument.GetJsCodeByFunctionName(GenerateCsToJsFunctionName((BackgroundColor.Expression.LogicalExpr as ILogicalUnit).FunctionName), false, null);
                    // Uses the same right-hand-side extraction as the fill, but the background
                    // function has no ReadTag fallback.
                    expruntimevalue = expruntimevalue.Substring(expruntimevalue.IndexOf('=') + 1).Trim().TrimEnd(';');

                    expressionName = "Expr_" + Name.Text + "_BackgroundColor";

                    js += tab + "function " + expressionName + "()\n";
                    js += tab + "{\n";
                    js += tab + "\tvar exprBackgroundColor_" + Name.Text + " = " + expruntimevalue + ";\n";
                    js += tab + "\tif(exprBackgroundColor_" + Name.Text + " !== undefined)\n";
                    js += tab + "\t\tchangeSymbolBackgroundColor" + Name.Text + "(exprBackgroundColor_" + Name.Text + ".toString());\n";
                    js += tab + "}\n";
                    js += tab + "AddExpressionToList('" + ParentDocument.ParseAddExpressionTags(expressionName + "$" + outValue) + "');\n";
                }
            }

            if (!string.IsNullOrEmpty(Config.SelectedSymbolTitle))
            {
                // Only the file name of the selected path is kept, joined to the category with a
                // backslash. The updateLayout call turns that into forward slashes.
                string path = Config.SelectedSymbolCategory + "\\" + Path.GetFileName(Config.SelectedSymbolPath);
                TryGenerateSymbol(Config.SelectedSymbolTitle, path, fillBrush.SelectedBrush.ToString(), backgroundBrush.SelectedBrush.ToString(), colorModeCombo.SelectedIndex, flipCombo.SelectedIndex, stretchSymbolCombo.SelectedIndex, webPath);

                js += "\n" + tab + "$(document).ready(function() {\n";
                // With no colour expression in use, the static brush values and indices are
                // applied once on page load. Otherwise the expression functions run instead, and
                // they set the colours through the changeSymbol functions.
                if (!(useBcExpr || useFcExpr))
                {
                    js += tab + "\t" + Name.Text + ".updateLayout(\"" + Config.SelectedSymbolTitle + "\", \"" + path.Replace("\\", "/") + "\", \"" + FillColor.SelectedBrush + "\", \"" + backgroundBrush.SelectedBrush + "\", " + colorModeCombo.SelectedIndex + ", " + flipCombo.SelectedIndex + ", " + Stretch.SelectedIndex + ");\n";
                }
                else
                {
                    if (useFcExpr)
                        js += tab + "\tExpr_" + Name.Text + "_Fillcolor();\n";
                    if (useBcExpr)
                        js += tab + "\tExpr_" + Name.Text + "_BackgroundColor();\n";
                }
                js += tab + "});\n";
            }

            // A tag-based tooltip uses HTMLToolTipCode. Otherwise the tooltip text is treated as a
            // language key only when languages are enabled, and it is looked up with
            // GetLanguageValue on page load.
            if (Tooltip.LogicalExpr != null)
            {
                if ((Tooltip.LogicalExpr as ILogicalUnit).HasTagExpression)
                {
                    js += HTMLToolTipCode;
                }
                else if (LanguageHelper.IsLanguageEnabled && !string.IsNullOrEmpty(Tooltip.Expression))
                {
                    js += "\n\t\t\t$(document).ready(function() {\n";
                    js += "\t\t\t\tdocument.getElementById('" + Name.Text + "').title = GetLanguageValue('" + Tooltip.Expression + "');\n";
                    js += "\t\t\t});\n";
                }
            }
            return js;
        }
    }
}
