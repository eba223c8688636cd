/*
 * Validates and normalizes script lines for a logical unit. ParsePHIFunctionLibraryLine rewrites
 * PHI library calls so that their casing matches the entries in PHIFunctionLibraryDictionary.
 * ValidateLineExpr finds an assignment to a tag inside an expression and passes its right side to
 * VerifyData. If VerifyData returns a mismatch message, the message becomes a warning in
 * _unitWarnings. VerifyData checks string and char literals, declared variables (IsVariableInvalid
 * scans _code), numeric constants and the first tag on the right side. It checks them against the
 * forbidden-type list from GetInvalidPrimitives and the allowed tag classes from GetValidTypes.
 */
using Kernel.Helpers;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using ConfigSuite.Internationalization;

namespace Kernel.Logic
{
    public partial class LogicalUnit : ILogicalUnit, IDisposable
    {
        protected string ParseInvalidsCharacter(string line)
        {
            // Passes this unit's FunctionName along so that ParserHelper can do the cleanup in
            // that context.
            return ParserHelper.ParseInvalidsCharacter(FunctionName, line);
        }

        protected string ParsePHIFunctionLibraryLine(string line)
        {
            var searchIndex = 0;
            int start;
            int leftSideMathOperatorIndex;
            int trailingDotIndex;
            int keyIndex;
            string functionName;
            string matchValue;
            string paramName;

            while (true)
            {
                // The search is case-insensitive, and it resumes after the "(" of the previous
                // call so that each call is handled once.
                start = line.ToUpper().IndexOf("PHI", searchIndex);

                if (start < 0)
                {
                    return line;
                }

                leftSideMathOperatorIndex = line.IndexOf(".", start);

                if (leftSideMathOperatorIndex < 0)
                {
                    return line;
                }

                // Rewrites the first case-insensitive occurrence of each dictionary key into the
                // key's own casing. Every occurrence with that same casing is replaced, so the
                // exact-case ContainsKey lookup below can succeed.
                foreach (var matchItem in PHIFunctionLibraryHelper.PHIFunctionLibraryDictionary.Keys)
                {
                    if (!line.ToUpper().Contains(matchItem.ToUpper()))
                    {
                        continue;
                    }

                    keyIndex = line.ToUpper().IndexOf(matchItem.ToUpper());

                    var match = line.Substring(keyIndex, matchItem.Length);

                    line = line.Replace(match, matchItem);
                }

                trailingDotIndex = line.IndexOf("(", leftSideMathOperatorIndex);

                if (trailingDotIndex < 0)
                {
                    return line;
                }

                // The text between "PHI" and the dot, and the text between the dot and "(", are
                // taken as the function and member names. For example, in "phiX.foo(1)", with a
                // hypothetical key "PHIX" whose list holds "Foo", the key step first gives
                // "PHIX.foo(1)", and then "foo" is rewritten to "Foo".
                functionName = line.Substring(start, (leftSideMathOperatorIndex - start));

                paramName = line.Substring(leftSideMathOperatorIndex + 1, trailingDotIndex - leftSideMathOperatorIndex - 1);

                matchValue = "";

                // Moving searchIndex forward ensures that the loop ends when no further "PHI"
                // follows.
                searchIndex = trailingDotIndex;

                if (PHIFunctionLibraryHelper.PHIFunctionLibraryDictionary.ContainsKey(functionName))
                {
                    foreach (var phi in PHIFunctionLibraryHelper.PHIFunctionLibraryDictionary[functionName])
                    {
                        if (phi.ToUpper() == paramName.ToUpper())
                        {
                            matchValue = phi;
                            break;
                        }
                    }
                }

                if (!string.IsNullOrEmpty(matchValue))
                {
                    // Replaces every occurrence of the member text in the line, not only the
                    // occurrence inside this call.
                    line = line.Replace(paramName, matchValue);
                }
            }
        }

        protected void ValidateLineExpr(ITagItem tagItem, string expr, int line)
        {
            // The tag name goes straight into a regex pattern, so its brackets are escaped to stop
            // them from being read as a character class.
            var sqrBracketNotation = tagItem.TagFull.Replace("[", "\\[");
            sqrBracketNotation = sqrBracketNotation.Replace("]", "\\]");

            if (tagItem.Prop == null)
            {
                tagItem = GetTagMember(tagItem);
            }

            // String tags accept any right side, so they get no type check.
            if (tagItem == null || tagItem.Prop.Type == EnumTagType.String)
            {
                return;
            }

            // Matches the tag name, optional whitespace, "=", "+=" or "-=". It then captures a run
            // of characters other than ";", "|", ")" and "=", and the match ends at ";", "|" or
            // ")".
            var pattern = $@"{sqrBracketNotation}\s*[+-]?=([^;|\)|==]+)[;|\)]";

            var regex = new Regex(pattern);

            if (!regex.IsMatch(expr))
            {
                return;
            }

            var match = regex.Match(expr);

            var rightSide = RegularExpressions.CompleteRightSideSintax.Match(match.Value);

            var warning = new ExpressionWarning();

            var validTypes = GetValidTypes(tagItem);

            var invalidPrimitives = GetInvalidPrimitives(tagItem);

            warning.Message = VerifyData(rightSide.Value, match.Value,
                invalidPrimitives, validTypes, tagItem);

            // The line argument is zero-based, and warnings are stored one-based.
            warning.Line = line + 1;

            if (!string.IsNullOrEmpty(warning.Message))
            {
                _unitWarnings.Add(warning);
            }
        }

        private string VerifyData(string expression, string nonModifiedExpression, string invalidExpression, List<Type> validTypes, ITagItem dependencyTag)
        {
            // Strips the "=" and ";" that the captured assignment text carries, leaving only the
            // value part.
            if (expression != null && expression.StartsWith("="))
            {
                expression = expression.Substring(1);
            }

            if (expression != null && expression.EndsWith(";"))
            {
                expression = expression.Substring(0, expression.Length - 1);
            }

            if (RegularExpressions.MethodSintax.IsMatch(expression))
            {
                expression = RegularExpressions.MethodSintax.Replace(expression, "");
            }

            // Both flags are computed before any literal is removed, so each one reflects the
            // original right side.
            var stringSintax = RegularExpressions.IsStringSintax.IsMatch(expression);
            var charConstant = RegularExpressions.CharConstantSintax.IsMatch(expression);

            if (stringSintax)
            {
                if (invalidExpression.Contains("string"))
                {
                    return string.Format(StringTable.Script_AssociatingStringType, dependencyTag.Prop.Type, nonModifiedExpression);
                }

                if ((dependencyTag.Prop.Type == EnumTagType.Boolean) && !RegularExpressions.BooleanStringSintax.IsMatch(expression))
                {
                    return string.Format(StringTable.Script_AssociatingIncorrectStringToBool, nonModifiedExpression);
                }

                if (dependencyTag.Prop.Type == EnumTagType.Boolean)
                {
                    // For a Boolean target, adding these numeric names makes the variable check
                    // below reject numeric variables as well. It also puts "int" into the list,
                    // which turns on the numeric-constant check.
                    invalidExpression += "|short|int|float|double|long|ushort|uint|udouble|ulong";
                }

                // Removing the literals keeps their contents from being read as variables, numbers
                // or tags by the later checks.
                expression = RegularExpressions.IsStringSintax.Replace(expression, "");
            }

            if (charConstant)
            {
                if (invalidExpression.Contains("char"))
                {
                    return string.Format(StringTable.Script_AssociatingCharType, dependencyTag.Prop.Type, nonModifiedExpression);
                }

                expression = RegularExpressions.CharConstantSintax.Replace(expression, "");
            }

            // The first variable whose declaration in _code uses a forbidden type ends the check
            // with a message.
            if (RegularExpressions.VariableSintax.IsMatch(expression))
            {
                var matches = RegularExpressions.VariableSintax.Matches(expression);

                foreach (Match match in matches)
                {
                    var variableName = RegularExpressions.VariableNameSintax.Match(match.Value).Value;

                    string variableType;

                    if (IsVariableInvalid(invalidExpression, variableName, out variableType))
                    {
                        return string.Format(StringTable.Script_AssociatingDifferentTypes, variableType, dependencyTag.Prop.Type, nonModifiedExpression);
                    }
                }
            }

            // Only lists that contain "int" reject bare numbers. These are the DateTime list, and
            // the Boolean list once the numeric names were appended above.
            if (invalidExpression.Contains("int") && RegularExpressions.NumericConstantSintax.IsMatch(expression))
            {
                return string.Format(StringTable.Script_AssociatingNumericType, dependencyTag.Prop.Type, nonModifiedExpression);
            }

            if (RegularExpressions.ScriptTagSintax.IsMatch(expression))
            {
                // Runs last, so a literal, variable or constant mismatch is reported in preference
                // to a tag mismatch.
                return ValidateScriptTag(expression, nonModifiedExpression, validTypes, dependencyTag);
            }

            return "";
        }

        private string ValidateScriptTag(string expression, string nonModifiedExpression, List<Type> validTypes, ITagItem dependencyTag)
        {
            var errorMessage = "";
            // Only the first tag found in the expression is checked.
            var tagEnumerator = new TagEnumerator(expression, null);
            if (tagEnumerator.MoveNext())
            {
                var currentTag = tagEnumerator.Current;

                if (currentTag.IsValid)
                {
                    if (currentTag.Prop == null)
                    {
                        currentTag = GetTagMember(currentTag);
                    }

                    // A tag whose Member chain yields no Prop is skipped without a message.
                    if (currentTag != null && !IsTagValid(currentTag, validTypes))
                    {
                        errorMessage = string.Format(StringTable.Script_AssociatingDifferentTypes, currentTag.Prop.Type, dependencyTag.Prop.Type, nonModifiedExpression);
                    }
                }
            }
            tagEnumerator.Dispose();
            return errorMessage;
        }

        /// <summary>
        /// Here, type is a "|"-separated list that is used as a regex alternation. The method looks
        /// through _code for statements that begin with one of those type names and run to ";". It
        /// then looks for name, preceded by whitespace or a comma and not followed by a word
        /// character. For example, with type "string|char" and name "s", the statement "string s =
        /// x;" leaves " s" after the right side is stripped. That gives true, with variableType
        /// "string".
        /// </summary>
        protected bool IsVariableInvalid(string type, string name, out string variableType)
        {
            var invalidRegex = false;
            variableType = "";

            var dFormatRegex = new Regex($@"({type})[^;]+;");

            var sFormatRegex = new Regex($@"[\s,]+{name}(?!\w)");

            var regex = new Regex($@"({type})");

            if (dFormatRegex.IsMatch(_code))
            {
                var matches = dFormatRegex.Matches(_code);

                foreach (Match match in matches)
                {
                    // Removing the right side makes only declared names count, not names used in
                    // initializers.
                    var assignmentPart = RegularExpressions.RightSideSintax.Replace(match.Value, "");

                    invalidRegex = sFormatRegex.IsMatch(assignmentPart);

                    if (!invalidRegex)
                    {
                        continue;
                    }

                    var regexMatch = regex.Match(assignmentPart);
                    if (regexMatch != null && !string.IsNullOrEmpty(regexMatch.Value))
                    {
                        variableType = regexMatch.Value;
                    }
                    // Stops at the first declaring statement, so variableType holds the type name
                    // from that statement.
                    break;
                }
            }

            return invalidRegex;
        }

        protected bool IsTagValid(ITagItem tagItem, List<Type> validTypes)
        {
            // Compares the exact runtime type, so a class derived from a listed type does not
            // match unless it is listed itself.
            return validTypes.Contains(tagItem.Prop.Tag.GetType());
        }

        protected List<Type> GetValidTypes(ITagItem tagItem)
        {
            var validTypes = new List<Type>();

            // ITagNumeric is tested before TagBool, so a tag that matches both gets the numeric
            // list. Any other tag class gets an empty list, so every tag on its right side fails
            // IsTagValid.
            if (tagItem.Prop.Tag is ITagNumeric)
            {
                validTypes.Add(typeof(TagNumeric));
                validTypes.Add(typeof(TagFloat));
                validTypes.Add(typeof(TagBool));
            }
            else if (tagItem.Prop.Tag is TagBool)
            {
                validTypes.Add(typeof(TagNumeric));
                validTypes.Add(typeof(TagFloat));
                validTypes.Add(typeof(TagBool));
                validTypes.Add(typeof(TagString));
            }
            else if (tagItem.Prop.Tag is TagDateTime)
            {
                validTypes.Add(typeof(TagDateTime));
                validTypes.Add(typeof(TagString));
            }

            return validTypes;
        }

        /// <summary>
        /// The result is read two ways. VerifyData tests it with substring Contains, and
        /// IsVariableInvalid uses it as a regex alternation.
        /// </summary>
        protected string GetInvalidPrimitives(ITagItem tagItem)
        {
            string invalidPrimitives;

            if (tagItem.Prop.Tag is ITagNumeric)
            {
                invalidPrimitives = "string|char|DateTime|byte";
            }
            else if (tagItem.Prop.Tag is TagBool)
            {
                invalidPrimitives = "DateTime|char|byte";
            }
            else if (tagItem.Prop.Tag is TagDateTime)
            {
                invalidPrimitives = "short|int|float|double|long|ushort|uint|udouble|ulong|bool|char|byte";
            }
            else
            {
                invalidPrimitives = "";
            }

            return invalidPrimitives;
        }

        /// <summary>
        /// Follows the Member chain until it reaches an item that has Prop, or returns null when
        /// the chain ends first.
        /// </summary>
        private ITagItem GetTagMember(ITagItem tagItem)
        {
            while (true)
            {
                if (tagItem == null) return tagItem;
                if (tagItem.Prop != null) return tagItem;
                tagItem = tagItem.Member;
            }
        }
    }
}
