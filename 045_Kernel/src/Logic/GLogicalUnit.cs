/*
 * Rewrites one line of a logic expression into script text. Each tag the tag enumerator finds is
 * replaced by a `ViewerTagManager.GetTagProperty("...;n", true).Value...` call, and non-constant
 * index expressions are parsed recursively and recorded as parameters of the line. Quoted text is
 * then partly restored, and screen tag calls from the enumerators returned by
 * `GScreenTagExprCallEvent` subscribers are substituted and registered. A final `ParseLineEvent`
 * pass may transform the result again. Both events use lock-free add/remove accessors, and
 * `RegisterScreenTagExprCall` keeps one subscription per method and target.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using ConfigSuite.Internationalization;
using ConfigSuite.RuntimeConfiguration;
using Kernel.Exceptions;
using Kernel.Helpers;
using Kernel.Tag;
using ServiceCommonTypes.Tags;

namespace Kernel.Logic
{
    [DataContract(Name = "GLogicalUnit", Namespace = "Kernel.Logic")]
    public class GLogicalUnit : LogicalUnit
    {
        #region Attributes

        #region Private

        /// <summary>
        /// Name of the owning object, set by either constructor; empty until then.
        /// </summary>
        private string m_sParentObjectName = "";

        #endregion
        #region Events

        /// <summary>
        /// Backing delegate for `ParseLineEvent`; `ParseLine` invokes it last and uses its return
        /// value as the final expression.
        /// </summary>
        private event ParseLineHandler m_ParseLineEvent;

        /// <summary>
        /// Backing delegate for `GScreenTagExprCallEvent`; `ParseLine` invokes it to get the screen
        /// tag enumerators for the rewritten expression.
        /// </summary>
        private event ScreenTagExprCallHandler m_GScreenTagExprCallEvent;

        #endregion
        #endregion
        #region Properties

        #region Public

        public string ParentObjectName
        {
            get => m_sParentObjectName;
            set => m_sParentObjectName = value;
        }
        #endregion

        #endregion

        #region Events


        /// <summary>
        /// Subscription is lock-free: the accessors build a new combined delegate and publish it
        /// only if the field still holds the value read, otherwise they retry with the newer value,
        /// so concurrent add/remove calls do not lose each other's handlers.
        /// </summary>
        public event ParseLineHandler ParseLineEvent
        {
            add
            {
                ParseLineHandler parseLineEvent;
                var lineEvent = m_ParseLineEvent;
                do
                {
                    parseLineEvent = lineEvent;
                    var newLineEvent = (ParseLineHandler)Delegate.Combine(parseLineEvent, value);
                    // CompareExchange returns the field's value before the swap; if it differs
                    // from the snapshot, another thread changed the field and the loop recombines
                    // from that value.
                    lineEvent = Interlocked.CompareExchange(ref m_ParseLineEvent, newLineEvent, parseLineEvent);
                }
                while (lineEvent != parseLineEvent);
            }
            remove
            {
                ParseLineHandler parseLineEvent;
                var lineEvent = m_ParseLineEvent;
                do
                {
                    parseLineEvent = lineEvent;
                    var newLineEvent = (ParseLineHandler)Delegate.Remove(parseLineEvent, value);
                    lineEvent = Interlocked.CompareExchange(ref m_ParseLineEvent, newLineEvent, parseLineEvent);
                }
                while (lineEvent != parseLineEvent);
            }
        }

        /// <summary>
        /// Event for parse glogical unit expr call
        /// </summary>
        public event ScreenTagExprCallHandler GScreenTagExprCallEvent
        {
            // Same compare-and-swap retry loop as `ParseLineEvent`, applied to the screen tag
            // expression handlers.
            add
            {
                ScreenTagExprCallHandler expreCallEvent;
                var callEvent = m_GScreenTagExprCallEvent;
                do
                {
                    expreCallEvent = callEvent;
                    var newCallEvent = (ScreenTagExprCallHandler)Delegate.Combine(expreCallEvent, value);
                    callEvent = Interlocked.CompareExchange(ref m_GScreenTagExprCallEvent, newCallEvent, expreCallEvent);
                }
                while (callEvent != expreCallEvent);
            }
            remove
            {
                ScreenTagExprCallHandler expreCallEvent;
                var callEvent = m_GScreenTagExprCallEvent;
                do
                {
                    expreCallEvent = callEvent;
                    var newCallEvent = (ScreenTagExprCallHandler)Delegate.Remove(expreCallEvent, value);
                    callEvent = Interlocked.CompareExchange(ref m_GScreenTagExprCallEvent, newCallEvent, expreCallEvent);
                }
                while (callEvent != expreCallEvent);
            }
        }

        #endregion

        /// <summary>
        /// Register all the subscription for the tagsvectors execution
        /// </summary>
        /// <param name="handler"></param>
        public override void RegisterScreenTagExprCall(ScreenTagExprCallHandler handler)
        {
            // A handler that is already subscribed is removed first, so registering the same
            // handler again does not make it fire twice.
            if (m_GScreenTagExprCallEvent != null)
                UnregisterScreenTagExprCall(handler);

            GScreenTagExprCallEvent += handler;
        }

        /// <summary>
        /// Unregister al the subscription for the tagsvectors execution
        /// </summary>
        /// <param name="handler"></param>
        public override void UnregisterScreenTagExprCall(ScreenTagExprCallHandler handler)
        {
            if (m_GScreenTagExprCallEvent == null)
                return;

            // The invocation list is a snapshot, so removing entries inside the loop does not
            // disturb the iteration.
            var delegates = m_GScreenTagExprCallEvent.GetInvocationList();

            for (var idx = 0; idx < delegates.Length; idx++)
            {
                var invocationMember = delegates[idx];

                // Matching is done on Method and target, so subscribers of other instances that
                // use the same method are kept.
                if (invocationMember.Method == handler.Method && Equals(invocationMember.Target, handler.Target))
                {
                    // Every matching entry is removed, so duplicates left by direct `+=`
                    // subscriptions are cleared too.
                    GScreenTagExprCallEvent -= (ScreenTagExprCallHandler)invocationMember;
                }
            }

        }

        /// <summary>
        /// Uses the base class's parameterless constructor; only the parent object name is set
        /// here.
        /// </summary>
        public GLogicalUnit(string parentObjectName)
        {
            m_sParentObjectName = parentObjectName;
        }

        
        /// <summary>
        /// Service name and the `isGuid` flag go to the base constructor; `isGuid` defaults to
        /// true.
        /// </summary>
        public GLogicalUnit(string parentObjectName, string serviceName,
            bool isGuid = true) : base(serviceName, isGuid)
        {
            m_sParentObjectName = parentObjectName;
        }

        #region Proteted

        protected override void GetTagCall(ITagItem tagStr, StringBuilder sb)
        {
            if (sb.Length == 0)
            {
                if (!Program.IsViewer)
                {
                    sb.Append($"ViewerTagManager.GetTagProperty(\"{TagKey.FormatTagName(tagStr.MainTag)}");
                    return;
                }

                var tagName = tagStr.Tag;

                if (tagName.StartsWith('@'))
                {
                    tagName = tagName.Substring(1);
                }

                sb.Append($"ViewerTagManager.GetTagProperty(\"{TagKey.FormatTagName(tagName)}");
                return;
            }

            sb.Append($".{tagStr.MainTag}");
        }

        /// <summary>
        /// `line` is the zero-based line number. `neasting` counts recursion depth into index
        /// expressions, and `isIndexTag` is true for those recursive calls. The method returns the
        /// rewritten expression text and, as side effects, adds tags, screen tags and parameter
        /// entries to the unit's lists.
        /// </summary>
        protected override string ParseLine(string expr, int line, int neasting = 0, bool isIndexTag = false)
        {
            expr = ParseInvalidsCharacter(expr);

            // The check is case-insensitive and matches "PHI" anywhere in the text, including
            // inside longer words.
            if (expr.ToUpper().Contains("PHI"))
                expr = ParsePHIFunctionLibraryLine(expr);

            expr = expr.Trim();

            TagEnumerator tagStrEnumerator;
            // `AddressesITag` selects between the two enumerator kinds; both accept tags inside
            // index brackets.
            if (AddressesITag)
                tagStrEnumerator = new VectorTagEnumerator(expr, ScreenTagsDic) { AllowTagInIndex = true };
            else
                tagStrEnumerator = new VectorGeneralTagEnumerator(expr, ScreenTagsDic) { AllowTagInIndex = true };

            var sb = new StringBuilder();
            var searchFrom = 0;
            // Capacity is sized at twice the source length because each replacement call is longer
            // than the tag text it replaces.
            sb.EnsureCapacity(expr.Length * 2);

            while (tagStrEnumerator.MoveNext())
            {
                int? indexPosForTest = null;

                var tagStr = tagStrEnumerator.Current;
                var tagFull = tagStr.TagFull;

                // In the viewer, the property index comes from looking the tag up at run time; a
                // tag that is not found gets index 0. Outside the viewer, the parser's error code
                // decides, and the stored `PropIndex` is used later.
                if (Program.IsViewer)
                {
                    var eTag = ViewerTagManager.GetTagProperty(tagFull, -1 /*Index*/, false);
                    if (eTag != null)
                    {
                        indexPosForTest = eTag.Index;
                    }
                    else
                    {
                        indexPosForTest = 0;
                    }
                }
                else
                {
                    var error = tagStr.ErrorCode;

                    // Exceptions report `line + 1`, so messages carry a one-based line number.
                    if (error.Key == EnumTagStringErrors.InvalidIndex)
                        throw new InvalidTagIndexException(line + 1, tagStr.TagFull,
                            string.Format(StringTable.TagException_InvalidIndex, error.Value));

                    if (error.Key == EnumTagStringErrors.InvalidMember)
                        throw new InvalidTagMemberException(line + 1, tagStr.TagFull,
                            string.Format(StringTable.TagException_InvalidMember, tagStr.MainTag, error.Value));

                    if (error.Key == EnumTagStringErrors.InvalidProperty)
                        throw new InvalidTagPropertyException(line + 1, tagStr.TagFull,
                            string.Format(StringTable.TagException_InvalidProperty, error.Value,
                                tagStr.TagName.Substring(tagStr.TagName.IndexOf('.') + 1)));

                    if (!tagStr.IsValid)
                        throw new InvalidTagException(line + 1, tagStr.TagFull,
                            error.Key.ToString() + " - " + error.Value);
                }

                ValidateLineExpr(tagStr, expr, line);

                var tagItem = tagStr;
                GetTagCall(tagItem, sb);

                // Walks the tag and its chain of members. Each step appends that segment's indexes
                // and then the next member's name, so `Tank[i].Level` builds
                // `GetTagProperty("Tank["+i+"].Level`.
                while (true)
                {
                    var indexes = tagItem.Indexes;

                    if (indexes.Length != 0)
                    {
                        sb.Append('[');

                        for (var i = 0; i < indexes.Length; i++)
                        {
                            try
                            {
                                var indexparsms = indexes[i];

                                var partialIndexExpr = "";

                                // Indexes matching the fixed-index pattern are copied as they are.
                                // Any other index is parsed as an expression one level deeper.
                                if (!LogicalUnit._fixedIndexRegEx.IsMatch(indexparsms))
                                {
                                    // An operator counts only after the first character, so a
                                    // leading sign such as "-1" does not trigger the parentheses.
                                    var isOp = indexparsms.IndexOfAny(Constants.OperatorsBasicArithmetic) > 0;

                                    partialIndexExpr = ParseLine(indexparsms, line, neasting + 1, true);

                                    if (isOp || (this is GLogicalUnitItem && partialIndexExpr.Contains("index")))
                                        partialIndexExpr = $"({partialIndexExpr})";

                                    // If the recursive parse returns the text unchanged, no tag
                                    // was inside and the index is treated as a parameter of this
                                    // line. For example, "i" is recorded, while "i+1" is not,
                                    // because it has already been wrapped as "(i+1)".
                                    if (!string.IsNullOrEmpty(partialIndexExpr) && indexparsms.Equals(partialIndexExpr))
                                    {
                                        if (!m_lParametersNames.Contains(partialIndexExpr))
                                        {
                                            m_lParametersNames.Add(partialIndexExpr);
                                            m_lParametersTypes.Add("");
                                            m_lParametersLines.Add(line);
                                        }

                                        // `m_dLinesToUpdateEvents` maps a line to a flag and the
                                        // parameter names whose changes must refresh it; it is
                                        // created on first use.
                                        if (m_dLinesToUpdateEvents == null)
                                            m_dLinesToUpdateEvents = new Dictionary<int, KeyValuePair<bool, List<string>>>();

                                        if (!m_dLinesToUpdateEvents.ContainsKey(line))
                                            m_dLinesToUpdateEvents.Add(line, new KeyValuePair<bool, List<string>>(true, new List<string>()));

                                        var currLineChange = m_dLinesToUpdateEvents[line];

                                        if (!currLineChange.Value.Contains(partialIndexExpr))
                                            currLineChange.Value.Add(partialIndexExpr);
                                    }
                                }

                                if (string.IsNullOrEmpty(partialIndexExpr))
                                    partialIndexExpr = indexparsms;

                                // The index is spliced between closing and reopening quotes of the
                                // generated string literal, so it is evaluated when the script
                                // runs. With two indexes the result is `["+a+", "+b+"]`.
                                if (i >= 1)
                                    sb.Append($", \"+{partialIndexExpr}+\"");
                                else
                                    sb.Append($"\"+{partialIndexExpr}+\"");
                            }
                            catch (ExprException e)
                            {
                                // The error's line value is offset by the tag's position plus one
                                // before it propagates.
                                e.Line += tagItem.Position + 1;
                                throw;
                            }
                        }

                        sb.Append("]");
                    }

                    if (tagItem.Member == null)
                        break;

                    tagItem = tagItem.Member;
                    GetTagCall(tagItem, sb);
                }

                // Closes the call with the property index, for example `;3", true)`, giving
                // `GetTagProperty("Tank["+i+"].Level;3", true)`.
                if (indexPosForTest.HasValue)
                    sb.Append($";{indexPosForTest.Value}\", true)");
                else
                    sb.Append($";{tagItem.PropIndex}\", true)");

                // Non-short-circuit OR: top-level tags and tags inside index expressions are
                // added; recursive calls always pass `isIndexTag` as true.
                if (neasting == 0 | isIndexTag)
                    AddTag(sb.ToString());

                // When the line uses SWITCH( (case-insensitive), a typed accessor matching the
                // tag's type is chosen. Unknown tags and other types fall back to `.ValueScript`.
                if (expr.ToUpper().Contains("SWITCH("))
                {
                    var realTag = TagManager.GetITag(tagItem.MainTag);

                    if (realTag == null)
                    {
                        sb.Append(".ValueScript");
                    }
                    else
                    {
                        switch (realTag.Type)
                        {
                            case EnumTagType.String:
                                sb.Append(".ValueString");
                                break;
                            case EnumTagType.Integer:
                                sb.Append(".ValueInt");
                                break;
                            case EnumTagType.Float:
                                sb.Append(".ValueReal");
                                break;
                            case EnumTagType.Boolean:
                                sb.Append(".ValueBool");
                                break;
                            case EnumTagType.DateTime:
                                sb.Append(".ValueDateTime");
                                break;
                            default:
                                sb.Append(".ValueScript");
                                break;
                        }
                    }
                }
                else
                {
                    sb.Append(".ValueScript");
                }

                var replaceCall = sb.ToString();
                var position = expr.IndexOf(tagFull, searchFrom);
                // Only the first occurrence of the tag text after the previously inserted call is
                // replaced; later occurrences of the same text are handled on later enumerator
                // steps.
                expr = expr.Remove(position, tagFull.Length).Insert(position, replaceCall);
                // Scanning resumes after the inserted call, so tag text inside the replacement is
                // not matched again.
                searchFrom = position + replaceCall.Length;

                sb.Remove(0, sb.Length);
            }

            var textsToEscape = new List<TextToEscape>();

            // `CleanQuotes` takes the quoted texts out of the expression and returns their
            // positions in `textsToEscape`.
            if (expr.Contains("\""))
                expr = LogicalHelper.CleanQuotes(expr, ref textsToEscape);

            var replaceEnumParseTags = new List<TextToEscape>();

            var lineIndex = 0;
            var shift = 0;

            // Quoted texts without '#' are put back now by replacing a two-character slot with the
            // original text. `shift` accumulates per line, so a 7-character text moves later
            // positions on the same line by 5. It resets when a new line index starts.
            for (var k = 0; k < textsToEscape.Count; k++)
            {
                var textToEscape = textsToEscape[k];

                if (textToEscape.lineIndex != lineIndex)
                {
                    shift = 0;
                    lineIndex = textToEscape.lineIndex;
                }

                textToEscape.charPositionInLine += shift;
                // The entry is written back to the list so that it keeps the shifted position.
                textsToEscape[k] = textToEscape;

                // Texts containing '#' are left out here; they stay in `textsToEscape` and are
                // restored by `NormalizeQuotes` after the screen tag enumerators are built.
                if (textToEscape.text.Contains('#'))
                    continue;

                shift += textToEscape.text.Length - 2;
                expr = expr.Remove(textToEscape.charPositionInLine, 2).Insert(textToEscape.charPositionInLine, textToEscape.text);
                replaceEnumParseTags.Add(textToEscape);
            }

            // Only the entries containing '#' remain after this, so `NormalizeQuotes` runs only
            // when there are such texts.
            foreach (var replacedText in replaceEnumParseTags)
                textsToEscape.Remove(replacedText);

            replaceEnumParseTags.Clear();

            ScreenTagEnumerator[] screenTagStrEnumerators;

            // With several subscribers, only the last handler's returned array is used. Without
            // subscribers, or for an empty expression, one plain enumerator over the expression
            // stands in.
            if (!string.IsNullOrEmpty(expr) && m_GScreenTagExprCallEvent != null)
                screenTagStrEnumerators = m_GScreenTagExprCallEvent(expr);
            else
                screenTagStrEnumerators = new[] { new ScreenTagEnumerator(expr, "", false) };

            if (textsToEscape.Count > 0)
                expr = LogicalHelper.NormalizeQuotes(expr, textsToEscape);

            foreach (var screenTagStrEnumerator in screenTagStrEnumerators)
            {
                //Replace the Tags by value and Subscribe
                while (screenTagStrEnumerator.MoveNext())
                {
                    var screenTagStrItem = screenTagStrEnumerator.Current;

                    // Each screen tag's replacement and subscription calls are recorded on the
                    // unit before the text is substituted.
                    AddScreenTag(screenTagStrItem.ReplaceCall, screenTagStrItem.SubscribeCall);

                    // `string.Replace` substitutes every occurrence of the original call, not just
                    // the first one.
                    expr = expr.Replace(screenTagStrItem.OriginalCall, screenTagStrItem.ReplaceCall);

                    foreach (var param in screenTagStrItem.ListParams)
                    {
                        if (!(param is ScreenTagItem.ScreenTagIndex screenTagIndex))
                            continue;

                        var indexes = screenTagIndex.Indexes;

                        for (var it = 0; it < indexes.Length; it++)
                        {
                            var listParam = indexes[it];

                            // Constant indexes and indexes starting with '@' or '#' are skipped;
                            // the remaining ones become line parameters, as for tag indexes above.
                            if (LogicalUnit._fixedIndexRegEx.IsMatch(listParam) ||
                                listParam.StartsWith("@") ||
                                listParam.StartsWith("#"))
                                continue;

                            // Names are stored trimmed, while the duplicate check compares the
                            // untrimmed text.
                            if (!m_lParametersNames.Contains(listParam))
                            {
                                m_lParametersNames.Add(listParam.Trim());
                                m_lParametersTypes.Add("");
                                m_lParametersLines.Add(line);
                            }

                            if (m_dLinesToUpdateEvents == null)
                                m_dLinesToUpdateEvents = new Dictionary<int, KeyValuePair<bool, List<string>>>();

                            if (!m_dLinesToUpdateEvents.ContainsKey(line))
                                //for subscriptions  
                                m_dLinesToUpdateEvents.Add(line, new KeyValuePair<bool, List<string>>(true, new List<string>()));

                            var currLineChange = m_dLinesToUpdateEvents[line];

                            if (!currLineChange.Value.Contains(listParam.Trim()))
                                //for subscriptions  
                                currLineChange.Value.Add(listParam.Trim());
                        }
                    }
                }
            }

            // The final transformation is left to subscribers; with several of them, the last
            // one's return value wins.
            if (m_ParseLineEvent != null)
                expr = m_ParseLineEvent(expr);

            // The enumerators are disposed and their array slots cleared before the tag enumerator
            // is disposed.
            for (var k = 0; k < screenTagStrEnumerators.Length; k++)
            {
                screenTagStrEnumerators[k].Dispose();
                screenTagStrEnumerators[k] = null;
            }

            tagStrEnumerator.Dispose();

            return expr;
        }

        #endregion
    }
}
