/*
 * Rewrites `.ToString(...)` calls that carry an argument inside an expression string into
 * `PersonalizedToString(target, argument)` calls, leaving argument-less `toString()` in place.
 * Three regex passes run in order. The first is the general case, the second handles
 * `ExecuteUserFunction(...)` targets and the third handles `SV`-prefixed call targets. The passes
 * share `varName`, `paramInJs` and `jsStr`. Each pass finds matches in `a` and rewrites `jsStr`.
 * `a` is refreshed from `jsStr` after the first two passes, so later passes see the earlier
 * rewrites.
 */
using System;
using System.Text.RegularExpressions;

namespace WPFHelpers.Compilers
{
    public partial class CsToJsObject : IDisposable
    {
        /// <summary>
        /// Returns the rewritten text. Where no pattern matches, it returns the input with only the
        /// `ToString(` casing changed.
        /// </summary>
        private string FormatToString(string a)
        {
            // Lower-casing first lets every later pattern and `IndexOf` look for the single
            // spelling `.toString(`.
            a = a.Replace(".ToString(", ".toString(");
            string varName = "";
            string paramInJs = "";
            string jsStr = a;
            // The leading unescaped dot matches any one character, so a match begins with the
            // character just before `toString`. The greedy `.{0,}` can run past the call's own
            // closing parenthesis to a later `)`, and the argument scan further down trims it
            // back.
            Regex regex = new Regex(@".(toString){1}(\(\)|(\({1}""?\w*.{0,}[^\(\)]""?\){1}))");

            if (regex.Matches(a).Count > 0)
            {
                Regex wordRegex = new Regex(@"^\w+$");

                // Matches are taken from `a`, but replacements go into `jsStr`, so the match
                // indexes stay valid while `jsStr` changes.
                foreach (Match outerItem in regex.Matches(a))
                {
                    string matchValue = outerItem.Value;

                    if (matchValue.StartsWith("("))
                    {
                        // When the match starts with `(`, the candidate target is the text after
                        // that first character up to the first `)`.
                        varName = matchValue.Split(')', StringSplitOptions.None)[0].Substring(1, matchValue.Split(')', StringSplitOptions.None)[0].Length - 1);
                    }
                    else
                    {
                        // For the usual match `.toString(...)`, the text before `(` is
                        // `.toString`, whose last dot is at 0. This yields an empty target, which
                        // sends the match into the backward walk below.
                        varName = matchValue.Split('(', StringSplitOptions.None)[0].Substring(0, matchValue.Split('(', StringSplitOptions.None)[0].LastIndexOf('.'));
                    }

                    varName = varName.Trim();
                    // Appends a `)` when the text after the first `(` still holds another `(`,
                    // closing one extra opened call.
                    if (varName.Substring(varName.IndexOf("(") + 1).Contains("("))
                    {
                        varName += ")";
                    }

                    if (string.IsNullOrEmpty(varName))
                    {
                        int quoteCount = 0;
                        int parenDepth = 0;
                        // Walks left from the character before the match, prepending one character
                        // at a time to collect the expression that `toString` is called on.
                        int position = outerItem.Index - 1;

                        while (position >= 0)
                        {
                            varName = varName.Insert(0, a[position].ToString());
                            char current = a[position];

                            // Counts only unescaped quotes, so parentheses inside string literals
                            // do not change the depth.
                            if (current == '"' && (position == 0 || a[position - 1] != '\\'))
                            {
                                quoteCount++;
                            }
                            else if (current == ')' && quoteCount % 2 == 0)
                            {
                                parenDepth++;
                            }
                            else if (current == '(' && quoteCount % 2 == 0)
                            {
                                parenDepth--;
                            }

                            // Stopping is considered only at depth 0 outside quotes. For
                            // `Total.toString("N2")`, the walk prepends `l`,`a`,`t`,`o`,`T` and
                            // stops at index 0, giving `Total`.
                            if (parenDepth == 0 && quoteCount % 2 == 0)
                            {
                                // This guard keeps a[position - 1] inside the string; the walk
                                // ends once index 0 has been prepended.
                                if (position - 1 < 0)
                                {
                                    break;
                                }

                                char previous = a[position - 1];
                                // A `(` that closes a group at depth 0 keeps the walk going only
                                // if a word character precedes it, so a function name like `Int32`
                                // in `Int32(x)` is included. Any other character keeps the walk
                                // going only if a word character, `.`, `)`, space or `+ - * /`
                                // precedes it.
                                if (current == '(')
                                {
                                    if (!wordRegex.IsMatch(previous.ToString()))
                                    {
                                        break;
                                    }
                                }
                                else if (!wordRegex.IsMatch(previous.ToString())
                                    && previous != '.'
                                    && previous != ')'
                                    && previous != ' '
                                    && previous != '+'
                                    && previous != '-'
                                    && previous != '*'
                                    && previous != '/')
                                {
                                    break;
                                }
                            }

                            position--;
                        }

                        varName = varName.Trim();
                        // Rebuilds the match so it starts with the found target, which lets the
                        // prefix check below line up.
                        matchValue = varName + matchValue.Substring(matchValue.ToLower().IndexOf(".tostring(")).Trim();
                    }
                    else if (varName.EndsWith(")") && !varName.StartsWith("("))
                    {
                        // Here the target ends in `)` without starting with one. The walk goes
                        // left until an unquoted `(` at depth 0, which is prepended before the
                        // loop stops.
                        int quoteCount = 0;
                        int parenDepth = 0;
                        int position = outerItem.Index - 1;

                        while (position > 0)
                        {
                            varName = varName.Insert(0, a[position].ToString());
                            char current = a[position];

                            if (current == '(' && parenDepth == 0 && quoteCount % 2 == 0)
                            {
                                break;
                            }

                            if (current == '"')
                            {
                                if (a[position - 1] != '\\')
                                {
                                    quoteCount++;
                                }
                            }
                            else if (current == ')' && quoteCount % 2 == 0)
                            {
                                parenDepth++;
                            }
                            else if (current == '(' && quoteCount % 2 == 0)
                            {
                                parenDepth--;
                            }

                            position--;
                        }

                        // When the collected text is a whole parenthesised group, the identifiers
                        // and dots just before it are prepended so the call name becomes part of
                        // the target.
                        if (varName.StartsWith("(") && varName.EndsWith(")"))
                        {
                            position--;
                            while (position > 0 && (wordRegex.IsMatch(a[position].ToString()) || a[position] == '.'))
                            {
                                varName = varName.Insert(0, a[position].ToString());
                                position--;
                            }
                        }

                        varName = varName.Trim();
                        matchValue = varName + matchValue.Substring(matchValue.ToLower().IndexOf(".tostring(")).Trim();
                    }

                    // The prefix uses the target as it was before any `Int32(` unwrapping.
                    string prefix = varName.ToLower() + ".tostring(";
                    if (matchValue.ToLower().StartsWith(prefix))
                    {
                        paramInJs = "";
                        int quoteCount = 0;
                        int parenDepth = 0;
                        string rest = matchValue.Substring(prefix.Length);

                        // Copies the argument up to the first unquoted `)` at depth 0. For
                        // `a.toString("N2") + b.Name)` this keeps `"N2"` and drops the rest of the
                        // greedy match.
                        for (int index = 0; index < rest.Length; index++)
                        {
                            char current = rest[index];

                            if (current == '"' && (index == 0 || rest[index - 1] != '\\'))
                            {
                                quoteCount++;
                            }
                            else if (quoteCount % 2 == 0)
                            {
                                if (current == '(')
                                {
                                    parenDepth++;
                                }
                                else if (current == ')')
                                {
                                    if (parenDepth == 0)
                                    {
                                        break;
                                    }

                                    parenDepth--;
                                }
                            }

                            paramInJs += current;
                        }

                        // Re-cuts the match to exactly `target.toString(argument)`, keeping the
                        // original casing of the prefix.
                        matchValue = matchValue.Substring(0, prefix.Length) + paramInJs + ")";
                    }
                    else if (matchValue.StartsWith("("))
                    {
                        // These fallbacks take the text after the last or first `(` and strip
                        // every parenthesis from it.
                        paramInJs = matchValue.Substring(matchValue.LastIndexOf('(')).Replace("(", "").Replace(")", "");
                    }
                    else
                    {
                        paramInJs = matchValue.Substring(matchValue.IndexOf('(')).Replace("(", "").Replace(")", "");
                    }

                    // A call with an empty argument, such as `toString()`, is left unchanged.
                    if (!string.IsNullOrWhiteSpace(paramInJs))
                    {
                        if (varName.StartsWith("Int32("))
                        {
                            // Removes the `Int32(` wrapper and its closing `)`. With
                            // `Int32(x).toString("D3")`, the result is `PersonalizedToString(x,
                            // "D3")`.
                            varName = varName.Substring(6, varName.Length - 7);
                        }

                        // `Replace` rewrites every occurrence of this match text in `jsStr`, not
                        // just the matched one.
                        jsStr = jsStr.Replace(matchValue, $"PersonalizedToString({varName}, {paramInJs})");
                    }
                }

                a = jsStr;
            }

            // Group 1 captures `ExecuteUserFunction(...)` greedily as the target. The argument is
            // the text after the last `(`, with parentheses stripped.
            regex = new Regex(@"((ExecuteUserFunction)\((.*)\))(\.toString){1}(\(\)|(\({1}""?\w*.{0,}[^\(\)]""?\){1}))");
            if (regex.Matches(a).Count > 0)
            {
                foreach (Match outerItem in regex.Matches(a))
                {
                    varName = outerItem.Groups[1].Value;
                    if (varName.Substring(varName.IndexOf("(") + 1).Contains("("))
                    {
                        varName += ")";
                    }

                    paramInJs = outerItem.Value.Substring(outerItem.Value.LastIndexOf('(')).Replace("(", "").Replace(")", "");
                    if (string.IsNullOrWhiteSpace(paramInJs))
                    {
                        // A blank argument ends the loop, so later matches in this pass are not
                        // rewritten.
                        break;
                    }

                    // The version with a trailing `)` is replaced first, so that closing
                    // parenthesis is absorbed into the rewrite. Doing the plain replacement first
                    // would leave that longer text unfindable.
                    jsStr = jsStr.Replace(outerItem.Value + ")", $"PersonalizedToString({varName}, {paramInJs})");
                    jsStr = jsStr.Replace(outerItem.Value, $"PersonalizedToString({varName}, {paramInJs})");
                }

                a = jsStr;
            }

            // Matches a target starting with `SV` whose call is followed by `).toString(...)`. The
            // target is everything before the last `.toString`.
            regex = new Regex(@"(SV)\w*.\w*\((.*)\)(\)\.toString){1}(\(\)|(\({1}""?\w*.{0,}[^\(\)]""?\){1}))");
            if (regex.Matches(a).Count > 0)
            {
                foreach (Match outerItem in regex.Matches(a))
                {
                    varName = outerItem.Value.Substring(0, outerItem.Value.LastIndexOf(".toString"));
                    if (varName.Substring(varName.IndexOf("(") + 1).Contains("("))
                    {
                        varName += ")";
                    }

                    paramInJs = outerItem.Value.Substring(outerItem.Value.LastIndexOf('(')).Replace("(", "").Replace(")", "");
                    if (string.IsNullOrWhiteSpace(paramInJs))
                    {
                        break;
                    }

                    jsStr = jsStr.Replace(outerItem.Value + ")", $"PersonalizedToString({varName}, {paramInJs})");
                    jsStr = jsStr.Replace(outerItem.Value, $"PersonalizedToString({varName}, {paramInJs})");
                }
            }

            // This pass does not copy `jsStr` back into `a`, since `jsStr` is returned directly.
            return jsStr;
        }
    }
}
