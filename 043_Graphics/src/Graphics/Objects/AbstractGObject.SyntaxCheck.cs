/*
 * Turns graphic-object expressions into display text by substituting live tag values and
 * formatting numbers. ConvertGExprToText picks a path from the expression's numeric, decimal and
 * quote traits. Quoted or concatenated expressions first go through ReplaceBracketTokens, which
 * resolves comma-separated items inside square brackets, and then through ResolveTagExpression,
 * which walks operator-separated parts, summing integers and concatenating other text. Resolved
 * viewer tag names are cached in customProperties, so a repeated name skips
 * ViewerTagManager.GetPropertyFromName. Decimal output goes through ConvertDoubleText, which uses
 * the project's decimal count unless the object implements INumberOfDecimals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Kernel.Helpers;
using Kernel.Tag;
using ServiceCommonTypes.Tags;

namespace Graphics.Objects
{
    public abstract partial class AbstractGObject : Editors.AbstractPropertyContainer, IGraphicObject
    {
        #region Syntax Check
        public string ParseText(string text)
        {
            string valueReturn;
            
            valueReturn = text;
            // Only text containing the current culture's decimal separator is reformatted.
            // Integers, and null or empty input, come back unchanged.
            if (!string.IsNullOrEmpty(valueReturn) && valueReturn.Contains(System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator))
                valueReturn = ConvertDoubleText(valueReturn);

            return valueReturn;
        }


        [System.ComponentModel.Browsable(false)]
        public virtual string NamePrefix
        {
            get { return ConfigSuite.Internationalization.StringTable.AbstractGObject_NamePrefix; }
        }

        public string ConvertGExprToText(GExpr expression)
        {
            string valueReturn = string.Empty;

            bool hasQuotedVar = false;
            // More than one double quote in a numeric expression is read as a quoted tag name, for
            // example "\"Level\" + 2", whose value must be looked up rather than printed.
            if (expression.IsNumeric)
            {
                char[] ggg = expression.Expr.ToCharArray();
                if (ggg.Count(c => c == '"') > 1)
                    hasQuotedVar = true;
            }
            if (expression.IsNumeric && hasQuotedVar) // Quoted Tag - ValueConvert needed
            {
                valueReturn = ReplaceBracketTokens(expression.Expr);
                // Tag resolution runs after bracket substitution, so any bracketed item lists
                // already hold tag values when the operator-separated parts are resolved.
                valueReturn = ResolveTagExpression(valueReturn);
                if (expression.IsDecimal)
                    valueReturn = ParseText(valueReturn);
            }
            else if (expression.IsNumeric)
            {
                if (expression.IsDecimal)
                    valueReturn = ParseText(expression.Expression);
                else
                    valueReturn = expression.Expression;
            }
            else if (expression.ExpressionGeneric is ScriptVar && expression.Expr.Contains("+")) // Concatenated Tag - ValueConvert needed
            {
                valueReturn = ReplaceBracketTokens(expression.Expr);
                return ResolveTagExpression(valueReturn);
            }
            else
            {
                return expression.Expression;
            }

            // Formatting can yield a bare fraction, so ".5" becomes "0.5" here. This applies only
            // to the two numeric branches above.
            if (valueReturn.StartsWith("."))
                valueReturn = "0" + valueReturn;

            return valueReturn;
        }


        private string ReplaceBracketTokens(string input)
        {
            string outputText = input;
            try
            {
                // The pattern matches an opening bracket, one character of any kind, then
                // everything up to the next closing bracket. For example, it matches
                // "[\"A\",\"B\"]" as one token.
                var regexLines = new Regex(@"\[.[^\]]*\]");
                var matchesLines = regexLines.Matches(input);
                foreach (Match matche in matchesLines)
                {
                    var fullToReplace = matche.Value;
                    var lines = fullToReplace.Substring(1, fullToReplace.Length - 2);
                    // Each comma-separated item is resolved on its own. With tags A=5 and B=7, the
                    // inner text "\"A\",\"B\"" becomes "5,7", giving "[5,7]".
                    var valueList = lines.Split(',');
                    var newLines = "";
                    foreach (var line in valueList)
                    {
                        //Evaluate nested brackets of the TagKey Name
                        var tagKey = ReplaceBracketTokens(line);

                        string convertedValue = ResolveTagExpression(tagKey);
                        newLines = newLines + (string.IsNullOrEmpty(newLines) ? "" : ",") + convertedValue;
                    }
                    // Replace rewrites every occurrence of the inner text anywhere in the output,
                    // not only the matched one. The brackets themselves stay.
                    outputText = outputText.Replace(lines, newLines);


                }


            }
            catch (Exception)
            {
            }
            // An exception in any step is swallowed, and whatever replacements were already made
            // are returned.
            return outputText;
        }
        #endregion


        /// <summary>
        /// Resolves the tags of an arithmetic expression and merges their values into a text
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private string ResolveTagExpression(string text)
        {
            string valueReturn = String.Empty;

            // Parts are resolved in order and folded into valueReturn, so earlier parts decide
            // whether later integers are added or appended.
            foreach (string part in StringHelper.QuotedSplit(text, Constants.OperatorsBasicArithmetic))
            {
                string expression = part.Trim();

                // Get Tag
                if (expression.StartsWith("#") && CompiledObject != null) // GetValueFromTag
                {
                    // A "#" screen tag is swapped for "@" plus its value, so the value is then
                    // treated as a tag name. A null value leaves the part as literal text.
                    var value = CompiledObject.getScreenTagValue(expression);
                    if (value != null)
                        expression = "@" + value.ToString();
                }

                bool isTagName = expression.StartsWith("@");
                if (!isTagName)
                {
                    if (expression.StartsWith("\""))
                        expression = expression.Substring(1);

                    // Only a trailing quote marks a tag name. "\"Temp\"" becomes the tag Temp,
                    // while a part with just a leading quote stays literal.
                    if (expression.EndsWith("\""))
                    {
                        expression = expression.Substring(0, expression.Length - 1);
                        isTagName = true;
                    }
                }

                if (!isTagName)
                {
                    // Literals are summed only when both the running text and the part parse as
                    // int. "3" then "4" gives "7". The first literal never sums, because
                    // int.TryParse fails on the empty start value.
                    if (int.TryParse(valueReturn, out int currentValue) && int.TryParse(expression, out int expressionValue))
                    {
                        int sumValue = currentValue + expressionValue;
                        valueReturn = sumValue.ToString();
                    }
                    else // Adding the complet text (Concat Strings)
                        valueReturn = valueReturn + expression;
                    continue;
                }

                if (expression.StartsWith("@"))
                    expression = expression.Substring(1);

                // Convert TagName
                if (customProperties == null)
                    customProperties = new Dictionary<string, string>();

                // The formatted name is the cache key. The viewer name it maps to is stored even
                // if it is the same name, so each name is looked up once per object.
                string tagName = TagKey.FormatTagName(expression);
                string viewerTagName;
                ITagProperty tagProperty;
                bool isGValid;

                if (!customProperties.TryGetValue(tagName, out viewerTagName))
                {
                    viewerTagName = ViewerTagManager.GetPropertyFromName(tagName);
                    customProperties.Add(tagName, viewerTagName);
                }

                TagKey tagKey = new TagKey(viewerTagName);
                tagProperty = ViewerTagManager.GetTagProperty(tagKey, false);
                isGValid = false;

                // The bad-quality dashes are shown only when the companion property with id 116 is
                // missing or false, and the state property with id 4 is below 192. Both lookups
                // use the resolved viewer tag name.
                ITagProperty validatedProp =
                    ViewerTagManager.GetTagProperty(new TagKey(tagKey.Name, 116), false);
                if (validatedProp == null || !validatedProp.ValueBool)
                {
                    ITagProperty stateProp = ViewerTagManager.GetTagProperty(new TagKey(tagKey.Name, 4), false);
                    if (stateProp != null && stateProp.ValueInt < 192)
                        isGValid = true;
                }

                // The quality check runs before the null test, so "----" can be appended even when
                // the main tag property is missing.
                if (isGValid)
                {
                    valueReturn = valueReturn + "----";
                }
                else if (tagProperty == null)
                {
                    // An unresolvable tag adds nothing to the text and does not stop the remaining
                    // parts.
                    continue;
                }
                else if (tagProperty.Type == EnumTagType.Float)
                {
                    valueReturn = valueReturn + ConvertDoubleText(tagProperty.ValueString);
                }
                else if (tagProperty.Type == EnumTagType.Integer)
                {
                    // Integer tag values follow the same rule as literals. A running "10" plus a
                    // tag value of 5 gives "15", while a running "Pos" gives "Pos5".
                    if (int.TryParse(valueReturn, out int bitmapObjValue))
                    {
                        int tagValue = bitmapObjValue + tagProperty.ValueInt;
                        valueReturn = tagValue.ToString();
                    }
                    else
                        valueReturn = valueReturn + tagProperty.ValueInt;
                }
                else
                    valueReturn = valueReturn + tagProperty.ValueString;
            }

            return valueReturn;
        }


        /// <summary>
        /// Convert text with an exponential value to double text.
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public string ConvertDoubleText(string text)
        {
            WPFHelpers.Converters.ExponentialToDoubleConverter converter = new WPFHelpers.Converters.ExponentialToDoubleConverter();
            // The project-wide decimal count is the default. Objects implementing
            // INumberOfDecimals override it with their own setting, which is passed as the
            // converter parameter.
            int decimals = ConfigSuite.ProjectSettings.ProjectSettingsHandler.Decimals;
            if (this is Properties.INumberOfDecimals)
                decimals = ((Properties.INumberOfDecimals)this).NumberOfDecimals.Value;
            // The converter's result is turned into text with ToString, using the current thread
            // culture.
            return converter.Convert(text, typeof(Double), decimals, System.Threading.Thread.CurrentThread.CurrentCulture).ToString();
        }


        #region Abstract
        /// <summary>
        /// Return the registered HotKeys: Actions associates with a list of Graphics Objects that have them register
        /// </summary>
        /// <param name="registeredHotKeys"></param>
        public virtual void GetRegisteredHotKeys(Dictionary<Properties.GHotKeys, List<IGraphicObject>> registeredHotKeys)
        {
            // Base objects register no hot keys, so the dictionary is left unchanged. Derived
            // objects override this to add their entries.
            return;
        }

        /// <summary>
        /// Remove Registered Keys
        /// </summary>
        /// <param name="registeredHotKeys"></param>
        public virtual void RemoveRegisteredHotKeys(Dictionary<Properties.GHotKeys, List<IGraphicObject>> registeredHotKeys)
        {
            // There is nothing to remove for objects that registered nothing.
            return;
        }
        /// <summary>
        /// Execute HotKey
        /// </summary>
        /// <param name="hotKey"></param>
        /// <param name="action"></param>
        public virtual void ExecuteHotKey(Properties.GHotKeys hotKey, Properties.HotKeyExecuteAction action)
        {
            // By default, any hot key or action sent to a base object is ignored.
            return;
        }

        #endregion Abstract



    }
}
