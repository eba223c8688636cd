/*
 * Rewrites one script line into executable form by replacing each tag reference with a generated
 * call chain and each screen-tag call with its replacement text. ParseLine cleans the text and
 * expands PHI library calls first. It then walks the tags found by VectorTagEnumerator, validates
 * each, and builds its call through GetTagCall, parsing any non-literal index recursively. Screen
 * tags come from ScreenTagExprCallEvent or a default enumerator. Index names that stay unresolved
 * are recorded as parameters in the parallel m_lParametersNames/Types/Lines lists and in
 * m_dLinesToUpdateEvents under the current line. An optional _parseLineHandler gets the last word
 * on the result.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ConfigSuite.Internationalization;
using Kernel.Exceptions;
using Kernel.Tag;

namespace Kernel.Logic
{
    public partial class LogicalUnit : ILogicalUnit, IDisposable
    {
        /// <summary>
        /// Returns the rewritten expression; neasting is the recursion depth and is 0 for a
        /// top-level call, while isIndexTag is true when expr is the text of an index being parsed.
        /// Any tag problem is thrown as ExprException.
        /// </summary>
        protected virtual string ParseLine(string expr, int line, int neasting = 0, bool isIndexTag = false)
        {
            expr = ParseInvalidsCharacter(expr);
            // The upper-cased copy makes the PHI check case-insensitive; expr itself keep its
            // original case.
            if (expr.ToUpper().Contains("PHI"))
            {
                expr = ParsePHIFunctionLibraryLine(expr);
            }

            VectorTagEnumerator tagEnumerator = new VectorTagEnumerator(expr, _nameMap);
            tagEnumerator.AllowTagInIndex = true;
            // Tag positions refer to the text the enumerator was built from, but each replacement
            // changes the length of expr; offset carries the running difference. Example: a 3-char
            // tag at 10 replaced by a 30-char call gives offset 27, so a tag reported at 50 is
            // edited at 77.
            int offset = 0;
            StringBuilder tagCall = new StringBuilder();
            // Reserving twice the line length avoids regrowing the builder for typical call
            // chains.
            tagCall.EnsureCapacity(expr.Length * 2);

            while (tagEnumerator.MoveNext())
            {
                ITagItem tagItem = tagEnumerator.Current;
                string originalTag = tagItem.TagFull;
                int position = tagItem.Position + offset;

                KeyValuePair<EnumTagStringErrors, string> errorCode = tagItem.ErrorCode;
                // Errors are checked in a fixed order (index, member, property, then any other
                // invalid state), so the most specific message wins; each reports line + 1.
                if (errorCode.Key == EnumTagStringErrors.InvalidIndex)
                {
                    errorCode = tagItem.ErrorCode;
                    throw new ExprException(line + 1, tagItem.TagFull,
                        string.Format(StringTable.TagException_InvalidIndex, errorCode.Value));
                }

                errorCode = tagItem.ErrorCode;
                if (errorCode.Key == EnumTagStringErrors.InvalidMember)
                {
                    errorCode = tagItem.ErrorCode;
                    throw new ExprException(line + 1, tagItem.TagFull,
                        string.Format(StringTable.TagException_InvalidMember, tagItem.MainTag, errorCode.Value));
                }

                errorCode = tagItem.ErrorCode;
                if (errorCode.Key == EnumTagStringErrors.InvalidProperty)
                {
                    errorCode = tagItem.ErrorCode;
                    throw new ExprException(line + 1, tagItem.TagFull,
                        string.Format(StringTable.TagException_InvalidProperty, errorCode.Value,
                            tagItem.TagName.Substring(tagItem.TagName.IndexOf('.') + 1)));
                }

                if (!tagItem.IsValid)
                {
                    errorCode = tagItem.ErrorCode;
                    throw new ExprException(line + 1, tagItem.TagFull,
                        string.Concat(errorCode.Key.ToString(), " - ", errorCode.Value));
                }

                // Runs only for tags that passed every check above.
                ValidateLineExpr(tagItem, expr, line);

                // Walks the member chain: each link appends its own call and index list; on exit
                // tagItem is the last member, so PropIndex and MainTag below come from that
                // member.
                while (true)
                {
                    GetTagCall(tagItem, tagCall);
                    string[] indexes = tagItem.Indexes;
                    if (indexes.Length != 0)
                    {
                        tagCall.Append('[');
                    }

                    for (int indexPos = 0; indexPos < indexes.Length; indexPos++)
                    {
                        try
                        {
                            string index = indexes[indexPos];
                            string parsedIndex = "";
                            // An index matching _fixedIndexRegEx is copied as is; any other index
                            // is parsed recursively as an index expression.
                            if (!_fixedIndexRegEx.IsMatch(index))
                            {
                                parsedIndex = ParseLine(index, line, neasting + 1, true);
                                // An unchanged, non-empty result means no tag was found in the
                                // index, so the text is treated as a parameter name. It is added
                                // to the parallel lists once, with an empty type and this line.
                                if (!string.IsNullOrEmpty(parsedIndex) && index.Equals(parsedIndex))
                                {
                                    if (!m_lParametersNames.Contains(parsedIndex))
                                    {
                                        m_lParametersNames.Add(parsedIndex);
                                        m_lParametersTypes.Add("");
                                        m_lParametersLines.Add(line);
                                    }

                                    // The dictionary is created lazily on first use; each new line
                                    // entry starts with flag true and an empty name list.
                                    if (m_dLinesToUpdateEvents == null)
                                    {
                                        m_dLinesToUpdateEvents = new Dictionary<int, KeyValuePair<bool, List<string>>>();
                                    }
                                    if (!m_dLinesToUpdateEvents.ContainsKey(line))
                                    {
                                        m_dLinesToUpdateEvents.Add(line, new KeyValuePair<bool, List<string>>(true, new List<string>()));
                                    }

                                    // KeyValuePair is a struct, but its List is a reference, so
                                    // adding to lineEvents.Value updates the list held in the
                                    // dictionary.
                                    KeyValuePair<bool, List<string>> lineEvents = m_dLinesToUpdateEvents[line];
                                    if (!lineEvents.Value.Contains(parsedIndex))
                                    {
                                        lineEvents = m_dLinesToUpdateEvents[line];
                                        lineEvents.Value.Add(parsedIndex);
                                    }
                                }
                            }

                            // Covers fixed indexes and an empty recursive result, falling back to
                            // the raw index text.
                            if (string.IsNullOrEmpty(parsedIndex))
                            {
                                parsedIndex = index;
                            }

                            // Only the first index goes in bare; later ones get ", ", so indexes
                            // ["1", "i"] become "[1, i".
                            if (indexPos < 1)
                            {
                                tagCall.Append(parsedIndex);
                            }
                            else
                            {
                                tagCall.Append(string.Format(", {0}", parsedIndex));
                            }
                        }
                        catch (ExprException exprException)
                        {
                            // Adds this tag's position plus one to the Line of an exception from
                            // the nested parse, then rethrows it with its stack intact.
                            exprException.Line = exprException.Line + tagItem.Position + 1;
                            throw;
                        }
                    }

                    if (indexes.Length != 0)
                    {
                        tagCall.Append("])");
                    }

                    if (tagItem.Member == null)
                    {
                        break;
                    }
                    tagItem = tagItem.Member;
                }

                // PropIndex selects the property on the last member of the chain.
                tagCall.Append(string.Concat(".GetProperty(", tagItem.PropIndex.ToString(), ")"));

                // The non-short-circuit '|' evaluates both flags; the call is registered before
                // any value accessor is appended.
                if (neasting == 0 | isIndexTag)
                {
                    AddTag(tagCall.ToString());
                }

                // Outside SWITCH( expressions (checked case-insensitively), every tag reads
                // ValueScript. Inside them, the accessor follows the tag's declared type, falling
                // back to ValueScript for unknown tags or other types.
                if (!expr.ToUpper().Contains("SWITCH("))
                {
                    tagCall.Append(".ValueScript");
                }
                else
                {
                    ITag tag = TagManager.GetITag(tagItem.MainTag);
                    if (tag == null)
                    {
                        tagCall.Append(".ValueScript");
                    }
                    else
                    {
                        switch (tag.Type)
                        {
                            case EnumTagType.Integer:
                                tagCall.Append(".ValueInt");
                                break;
                            case EnumTagType.String:
                                tagCall.Append(".ValueString");
                                break;
                            case EnumTagType.Float:
                                tagCall.Append(".ValueReal");
                                break;
                            case EnumTagType.Boolean:
                                tagCall.Append(".ValueBool");
                                break;
                            case EnumTagType.DateTime:
                                tagCall.Append(".ValueDateTime");
                                break;
                            default:
                                tagCall.Append(".ValueScript");
                                break;
                        }
                    }
                }

                // Swaps the tag text for the built call at the offset-adjusted position, records
                // the length change, and clears the builder for the next tag.
                string replacement = tagCall.ToString();
                offset += replacement.Length - originalTag.Length;
                expr = expr.Remove(position, originalTag.Length);
                expr = expr.Insert(position, replacement);
                tagCall.Remove(0, tagCall.Length);
            }

            // When a double quote is present, CleanQuotes collects quoted spans before the
            // screen-tag lookup, and NormalizeQuotes is called afterwards if any were found.
            List<TextToEscape> quotes = new List<TextToEscape>();
            if (expr.Contains("\""))
            {
                LogicalHelper.CleanQuotes(expr, ref quotes);
            }

            ScreenTagEnumerator[] screenTags;
            // A subscriber to ScreenTagExprCallEvent supplies the enumerators for non-empty text;
            // otherwise one default enumerator scans expr, told whether this unit is an
            // RbsLogicalUnit.
            if (!string.IsNullOrEmpty(expr) && ScreenTagExprCallEvent != null)
            {
                screenTags = ScreenTagExprCallEvent.Invoke(expr);
            }
            else
            {
                screenTags = new ScreenTagEnumerator[] { new ScreenTagEnumerator(expr, "", this is RbsLogicalUnit) };
            }

            if (quotes.Count > 0)
            {
                LogicalHelper.NormalizeQuotes(expr, quotes);
            }

            ScreenTagEnumerator[] screenTagList = screenTags;
            for (int screenPos = 0; screenPos < screenTagList.Length; screenPos++)
            {
                ScreenTagEnumerator screenTag = screenTagList[screenPos];
                while (screenTag.MoveNext())
                {
                    AddScreenTag(screenTag.Current.ReplaceCall, screenTag.Current.SubscribeCall);
                    // string.Replace substitutes every occurrence of the original call, not just
                    // the current one.
                    expr = expr.Replace(screenTag.Current.OriginalCall, screenTag.Current.ReplaceCall);

                    foreach (object param in screenTag.Current.ListParams)
                    {
                        if (!(param is ScreenTagItem.ScreenTagIndex))
                        {
                            continue;
                        }

                        string[] paramIndexes = ((ScreenTagItem.ScreenTagIndex)param).Indexes;
                        for (int indexPos = 0; indexPos < paramIndexes.Length; indexPos++)
                        {
                            string paramIndex = paramIndexes[indexPos];
                            // Literal indexes and names starting with '@' or '#' are not
                            // parameters; the rest are registered as in the tag loop, stored
                            // trimmed.
                            if (_fixedIndexRegEx.IsMatch(paramIndex)
                                || paramIndex.StartsWith("@")
                                || paramIndex.StartsWith("#"))
                            {
                                continue;
                            }

                            if (!m_lParametersNames.Contains(paramIndex))
                            {
                                m_lParametersNames.Add(paramIndex.Trim());
                                m_lParametersTypes.Add("");
                                m_lParametersLines.Add(line);
                            }

                            if (m_dLinesToUpdateEvents == null)
                            {
                                m_dLinesToUpdateEvents = new Dictionary<int, KeyValuePair<bool, List<string>>>();
                            }
                            if (!m_dLinesToUpdateEvents.ContainsKey(line))
                            {
                                m_dLinesToUpdateEvents.Add(line, new KeyValuePair<bool, List<string>>(true, new List<string>()));
                            }

                            KeyValuePair<bool, List<string>> lineEvents = m_dLinesToUpdateEvents[line];
                            if (!lineEvents.Value.Contains(paramIndex.Trim()))
                            {
                                lineEvents = m_dLinesToUpdateEvents[line];
                                lineEvents.Value.Add(paramIndex.Trim());
                            }
                        }
                    }
                }
            }

            // Every enumerator is disposed and its slot cleared, including those returned by the
            // event subscriber.
            for (int screenPos = 0; screenPos < screenTags.Length; screenPos++)
            {
                screenTags[screenPos].Dispose();
                screenTags[screenPos] = null;
            }

            // A registered handler may transform the finished expression; its result is what the
            // caller gets.
            if (_parseLineHandler != null)
            {
                expr = _parseLineHandler.Invoke(expr);
            }

            return expr;
        }
    }
}
