/*
 * Rewrites one line of script text so that tag references become lookups into ScriptTagValues and
 * screen tag assignments become SetScreenTag calls. One method runs three passes, in order, over
 * the same string: vector tags found by VectorTagEnumerator, then assignments to screen tag names,
 * then '#Name' references. An index that is not a plain literal is rewritten by calling the method
 * again on the index text, with nesting raised by one, which deepens the backslash escaping. Both
 * ref parameters are shared across those calls: tags gathers a text record of each reference, and
 * screenTagCalls gathers distinct single-quoted lookup strings.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Tag;

namespace Graphics
{
    public partial class GDocument
    {

        /// <summary>
        /// Returns the rewritten expression. nesting sets how many backslashes precede each
        /// generated quote, so the output can sit inside that many levels of string literals. line
        /// is only passed on to recursive calls.
        /// </summary>
        public virtual string ParseLineWithScreenTagCalls(string expr, int line, ref string tags, ref List<string> screenTagCalls,
            int nesting = 0, bool isIndexTag = false, bool isMTVModel = false, bool floatToString = true)
        {
            expr = ParserHelper.ParseInvalidsCharacter(Name, expr);

            // The check ignores case, so "phi" also triggers the library rewrite.
            if (expr.ToUpper().Contains("PHI"))
            {
                expr = ParsePHIFunctionLibraryLine(expr);
            }

            // Positions reported by the enumerator refer to this original text, because the
            // enumerator keeps the string it was built with while expr is reassigned below.
            var vectorTagEnumerator = new VectorTagEnumerator(expr, ScreenTags.Dic)
            {
                AllowTagInIndex = true
            };

            var tagIndex = 0;
            var tagScriptCall = new StringBuilder();
            tagScriptCall.EnsureCapacity(expr.Length * 2);

            // With nesting 2 the escape is two backslashes, so each generated quote is preceded by
            // two backslashes.
            var escape = "";
            for (var level = 0; level < nesting; level++)
            {
                escape += "\\";
            }

            while (vectorTagEnumerator.MoveNext())
            {
                var tag = vectorTagEnumerator.Current;
                var item = tag;

                // A tag whose main tag has no manager is left in the text untouched.
                if (TagManager.GetManagerFromTagName(vectorTagEnumerator.Current.MainTag) == null)
                {
                    continue;
                }

                // tagIndex shifts the original position by the growth from earlier replacements.
                var tagPos = tag.Position + tagIndex;
                // Builds ScriptTagValues[GetKey("MAIN[i].MEMBER;p")], with the main tag and each
                // member upper-cased and the key's quotes escaped for the current nesting.
                tagScriptCall.Append(string.Format("ScriptTagValues[GetKey(" + escape + "\"{0}", tag.MainTag.ToUpper()));
                var tagPath = tag.MainTag;

                // Walks the member chain. Each level appends its bracketed indexes and then
                // ".MEMBER" until Member is null, which leaves item on the last member, whose
                // PropIndex ends the key.
                while (true)
                {
                    var indexes = item.Indexes;

                    if (indexes.Length != 0)
                    {
                        tagScriptCall.Append("[");
                        tagPath += "[";
                    }

                    for (var position = 0; position < indexes.Length; position++)
                    {
                        var index = indexes[position];

                        // An index matching SimpleIndexRegex is copied as written. Any other index
                        // becomes string concatenation that closes the key literal, inserts the
                        // index expression and reopens the literal.
                        if (!SimpleIndexRegex.IsMatch(index))
                        {
                            if (isMTVModel)
                            {
                                // For MTV models the nested result is wrapped in Number(), and
                                // every backslash in the nested result is removed.
                                index = "\" + Number(" + ParseLineWithScreenTagCalls(index, line, ref tags, ref screenTagCalls,
                                    nesting + 1, true, false, true).Replace("\\", "") + ") + \"";
                            }
                            else if (index.TrimStart().StartsWith("@") || index.TrimStart().StartsWith("#"))
                            {
                                index = "\" + (" + ParseLineWithScreenTagCalls(index, line, ref tags, ref screenTagCalls,
                                    nesting + 1, true, false, true).Replace("\\", "") + ") + \"";
                            }
                            else
                            {
                                // Any other expression is converted with ToString(); for example,
                                // the index i+1 becomes "+ (i+1).ToString()+ ".
                                index = "\"+ (" + index + ").ToString()+ \"";
                            }
                        }

                        // Multiple indexes are joined with commas, so [a,b] keeps its shape in
                        // both the key and tagPath.
                        if (position < 1)
                        {
                            tagScriptCall.Append(index);
                            tagPath += index;
                        }
                        else
                        {
                            tagScriptCall.Append(string.Format(",{0}", index));
                            tagPath += string.Format(",{0}", index);
                        }
                    }

                    if (indexes.Length != 0)
                    {
                        tagScriptCall.Append("]");
                        tagPath += "]";
                    }

                    if (item.Member == null)
                    {
                        break;
                    }

                    tagScriptCall.Append("." + item.Member.MainTag.ToUpper());
                    tagPath = tagPath + "." + item.Member.MainTag;
                    item = item.Member;
                }

                tagScriptCall.Append(";" + item.PropIndex.ToString() + escape + "\")]");

                // When the path holds a '/', only the text between the first and second '/' is
                // recorded.
                if (tagPath.Contains('/'))
                {
                    tags += tagPath.Split('/')[1];
                }
                else
                {
                    tags += tagPath;
                }
                // Each record is the path followed by ";" and the property index, with no
                // separator before the next record's path.
                tags = tags + ";" + item.PropIndex.ToString();

                var newExpr = tagScriptCall.ToString();
                // Example: if "@A" (length 2) at original position 3 becomes a 30-character call,
                // tagIndex grows by 28, so a later tag at original position 10 is replaced at
                // position 38.
                tagIndex += newExpr.Length - tag.TagFull.Length;
                expr = expr.Remove(tagPos, tag.TagFull.Length);
                expr = expr.Insert(tagPos, newExpr);
                // The builder is cleared so the next tag starts from an empty key.
                tagScriptCall.Remove(0, tagScriptCall.Length);
            }

            // Builds an alternation of the non-empty screen tag names, for example (Speed|Level).
            // The names are inserted into the pattern as they stand.
            var namesPattern = "(";
            foreach (var screenTag in ScreenTags.Items)
            {
                if (screenTag.Name != "")
                {
                    namesPattern = namesPattern + screenTag.Name + "|";
                }
            }

            // With no named screen tags, the assignment and '#' passes are skipped.
            if (namesPattern == "(")
            {
                return expr;
            }
            namesPattern = namesPattern.Substring(0, namesPattern.Length - 1) + ")";

            // Matches Name = "text", where the quoted text is an identifier that may contain
            // brackets, commas and dots; group 2 holds that text.
            var regScreenTags = new Regex(namesPattern + " *= *\"([_A-Za-z][_A-Za-z0-9\\[\\],.]*)\"");
            var matchScreenTags = regScreenTags.Matches(expr);

            if (matchScreenTags.Count > 0)
            {
                foreach (Match match in matchScreenTags)
                {
                    // The screen tag name is taken from the first capture group, so a space
                    // before '=' is not needed.
                    var screenTagName = match.Groups[1].Value;
                    var tagText = match.Groups[2].Value;
                    var tagName = "";

                    // Text naming a tag that has a manager is used as given. Otherwise the text is
                    // parsed as an '@' tag, and its definition is looked up to build a dotted
                    // name.
                    if (TagManager.GetManagerFromTagName(tagText) != null)
                    {
                        tagName = tagText;
                    }
                    else
                    {
                        var fullTag = tagText.StartsWith("@") ? tagText : "@" + tagText;
                        var tagEnumerator = new GeneralTagEnumerator(fullTag, null);

                        if (tagEnumerator.MoveNext())
                        {
                            var errorCode = tagEnumerator.Current.ErrorCode;

                            if (errorCode.Key == EnumTagStringErrors.NoError)
                            {
                                _ = TagManager.TagsMap[tagEnumerator.Current.MainTag.ToUpper()];
                                var typeString = tagEnumerator.FindTag(tagEnumerator.Current);
                                tagName = typeString.AtomicName;
                                var parent = typeString.GetParent();

                                // The loop stops below the root, so for a chain Root > A > B the
                                // result is "A.B". If parsing reports an error, tagName stays
                                // empty and the generated call receives an empty name.
                                while (parent.GetParent() != null)
                                {
                                    tagName = string.Format("{0}.{1}", parent.AtomicName, tagName);
                                    parent = parent.GetParent();
                                }
                            }
                        }

                        // The enumerator is disposed after each lookup, whether or not it yielded
                        // a tag.
                        tagEnumerator.Dispose();
                    }

                    // string.Replace rewrites every identical occurrence of the matched text, not
                    // only this one.
                    expr = expr.Replace(match.Value, "SetScreenTag(" + escape + "\"" + screenTagName + escape + "\", " + escape + "\""
                        + tagName + escape + "\", true, false)");
                }
            }
            else
            {
                // The unquoted form is tried only when no quoted assignment matched. Its value may
                // contain quotes and is copied unchanged between escape prefixes.
                regScreenTags = new Regex(namesPattern + " *= *([_A-Za-z][_A-Za-z0-9\\[\\],.\\\"]*)");
                matchScreenTags = regScreenTags.Matches(expr);

                // Any line containing '#' skips this rewrite and is left for the reference pass.
                if (matchScreenTags.Count > 0 && !expr.Contains('#'))
                {
                    foreach (Match match in matchScreenTags)
                    {
                        var screenTagName = match.Groups[1].Value;
                        var value = match.Groups[2].Value;

                        expr = expr.Replace(match.Value, "SetScreenTag(" + escape + "\"" + screenTagName + escape + "\", " + escape
                            + value + escape + ", true, false)");
                    }
                }
            }

            // The \b after '#' requires the name to start right after it, and the trailing \b
            // stops Speed from matching inside Speeds.
            var regNumberTags = new Regex("#\\b" + namesPattern + "\\b");
            var startIndex = 0;
            var found = regNumberTags.IsMatch(expr, startIndex);

            while (found)
            {
                var indexText = "";
                var indexValue = "";
                var matchMain = regNumberTags.Match(expr, startIndex);
                var screenTagName = matchMain.Value;
                // The length returned by FindFirstSignificantIndex marks how much text from the
                // '#' onward belongs to this reference. Everything past the name is treated as its
                // property suffix.
                var length = FindFirstSignificantIndex(expr.Substring(matchMain.Index));
                var tagText = expr.Substring(matchMain.Index, length);
                var property = "";

                if (screenTagName.Length != tagText.Length)
                {
                    property = tagText.Substring(screenTagName.Length);
                    var escapes = new List<TextToEscape>();
                    var removedLength = property.Length;

                    // Quoted parts are cleaned so that '=' and ';' inside quotes are not found.
                    // removedLength records how much shorter the cleaned text is.
                    if (property.Contains("\""))
                    {
                        property = LogicalHelper.CleanQuotes(property, ref escapes);
                        removedLength -= property.Length;
                    }

                    if (property.Contains('=') | property.Contains('.'))
                    {
                        // An index found after a quote is moved by removedLength to its position
                        // in the restored text, which is what Substring cuts below.
                        var equalIndex = property.IndexOf('=');
                        if (property.Contains("\"") && equalIndex > property.IndexOf("\""))
                        {
                            equalIndex += removedLength;
                        }

                        var semicolonIndex = property.IndexOf(';');
                        if (property.Contains("\"") && semicolonIndex > property.IndexOf("\""))
                        {
                            semicolonIndex += removedLength;
                        }

                        // When both '=' and ';' exist, the cut is at the earlier one, so ".Value =
                        // 5;" gives ".Value".
                        int cutIndex;
                        if (equalIndex == -1)
                        {
                            cutIndex = semicolonIndex;
                        }
                        else if (semicolonIndex == -1)
                        {
                            cutIndex = equalIndex;
                        }
                        else
                        {
                            cutIndex = Math.Min(equalIndex, semicolonIndex);
                        }

                        // A cut at 0 or -1 leaves the property uncut.
                        if (cutIndex > 0)
                        {
                            if (escapes.Count > 0)
                            {
                                property = LogicalHelper.NormalizeQuotes(property, escapes);
                            }
                            property = property.Substring(0, cutIndex).Trim();
                        }
                    }

                    property = TrimIndexSuffix(property, false);
                    property = property.TrimEnd(',', ' ');

                    if (property.Contains('[') | property.Contains(']'))
                    {
                        // The index text runs from the first '[' to the last ']', so nested
                        // brackets stay inside it.
                        var openIndex = property.IndexOf('[');
                        var closeIndex = property.LastIndexOf(']');
                        indexText = property.Substring(openIndex + 1, closeIndex - openIndex - 1);

                        if (!SimpleIndexRegex.IsMatch(indexText))
                        {
                            if (isMTVModel || indexText.StartsWith("@") || indexText.StartsWith("#"))
                            {
                                indexValue = ParseLineWithScreenTagCalls(indexText, line, ref tags, ref screenTagCalls, nesting + 1,
                                    true, false, true);
                            }
                            else if (indexText.Contains(","))
                            {
                                // A comma list is rejoined with ", " after each comma.
                                var parts = indexText.Split(',');
                                indexValue = string.Format("{0}", parts[0]);
                                for (var part = 1; part < parts.Length; part++)
                                {
                                    indexValue += string.Format(", {0}", parts[part]);
                                }
                            }
                            else
                            {
                                indexValue = "\"+(" + indexText + ").ToString()+\"";
                            }
                        }
                    }
                }

                string propertyName;
                // Empty or integer index text is kept literally. Any other index text is replaced
                // by its rewritten form in the property name.
                if (string.IsNullOrEmpty(indexText) || int.TryParse(indexText, out _))
                {
                    propertyName = property;
                }
                else
                {
                    propertyName = property.Replace(indexText, indexValue);
                }

                var atomicName = screenTagName.Substring(1);

                // screenTagCall uses single quotes with no escaping and goes only into
                // screenTagCalls. tagScriptCal below uses escaped double quotes and goes into the
                // expression.
                var screenTagCall = "ScriptTagValues[GetKey('" + atomicName + "#" + propertyName + "')]";
                if (screenTagCall.IndexOf("tostring", StringComparison.CurrentCultureIgnoreCase) >= 0)
                {
                    screenTagCall = Regex.Replace(screenTagCall, "tostring", "ToString", RegexOptions.IgnoreCase);
                }

                var tagScriptCal = "ScriptTagValues[GetKey(" + escape + "\"" + atomicName + "#" + propertyName + escape + "\")]";

                if (floatToString)
                {
                    foreach (var screenTag in ScreenTags.Items)
                    {
                        // A Float screen tag read with no property, or as .MinValue, .MaxValue or
                        // .InitialValue, is wrapped in the number-formatting call chain.
                        if (screenTag.Name == atomicName && screenTag.Type == "Float"
                            && (propertyName == ".MinValue" || propertyName == ".MaxValue" || propertyName == ".InitialValue"
                                || propertyName == ""))
                        {
                            tagScriptCal = "CheckNumberOfDecimals(ParseTagFloat(GetTagNumber(parseFloat(" + tagScriptCal + "))))";
                        }
                    }
                }

                if (tagScriptCal.IndexOf("tostring", StringComparison.CurrentCultureIgnoreCase) >= 0)
                {
                    tagScriptCal = Regex.Replace(tagScriptCal, "tostring", "ToString", RegexOptions.IgnoreCase);
                }

                // The reference text of the computed length is replaced in place.
                var oldExpr = expr.Substring(0, matchMain.Index);
                var restExpr = expr.Substring(matchMain.Index + length);
                expr = oldExpr + tagScriptCal + restExpr;

                // screenTagCalls holds each lookup once, even when it is referenced many times or
                // across recursive calls.
                if (!screenTagCalls.Contains(screenTagCall))
                {
                    screenTagCalls.Add(screenTagCall);
                }

                // Records take the form "name#PROPERTY$", with the property upper-cased.
                tags = tags + atomicName + "#" + propertyName.ToUpper() + "$";

                // The search resumes at the old end offset, measured in the rewritten string, and
                // stops once that offset reaches the string's end.
                startIndex = matchMain.Index + length;
                found = startIndex < expr.Length && regNumberTags.IsMatch(expr, startIndex);
            }

            return expr;
        }
    }
}
