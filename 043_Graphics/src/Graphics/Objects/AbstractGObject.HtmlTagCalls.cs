/*
 * Rewrites script expression strings so that each ScriptTagValues lookup is wrapped in helper
 * calls. ParseTagFloatHtml first marks each lookup with parseFloat( and a closing parenthesis,
 * then passes the text to WrapTagFloatCalls. ParseTagIntHtml passes the text straight to
 * WrapTagNumberCalls. Both wrappers work the same way: they find lookup spans by balancing
 * brackets, record them, then replace the span text in a copy of the input.
 */
namespace Graphics.Objects
{
    using System;
    using System.Collections.Generic;

    public abstract partial class AbstractGObject
    {
        #region Update
        /// <summary>
        /// Finds spans that start at "parseFloat(ScriptTagValues" and end where the parentheses and
        /// square brackets balance, then rewrites each span as ParseTagFloat(GetTagNumber(span),
        /// numberOfDecimals) with a trailing space. If no marker is present, IndexOf gives -1, the
        /// loop never runs, and the input comes back unchanged.
        /// </summary>
        private string WrapTagFloatCalls(string newValue, int numberOfDecimals)
        {
            var results = new List<Tuple<int, int>>();
            var wrapped = new HashSet<string>();
            int startIndex = newValue.IndexOf("parseFloat(ScriptTagValues");
            // The scan resumes from currentIndex, which is the end of the last span, while
            // startIndex keeps the start of the span being recorded.
            int currentIndex = startIndex;
            while (currentIndex >= 0)
            {
                string newValueBeforeParse = newValue.Substring(currentIndex);
                int parantheses = 0;
                int closedParantheses = 0;
                int brackets = 0;
                int closedBrackets = 0;
                int endIndex = -1;
                for (int checkedLenth = 0; checkedLenth < newValueBeforeParse.Length; checkedLenth++)
                {
                    switch (newValueBeforeParse[checkedLenth])
                    {
                        case '(':
                            parantheses++;
                            break;
                        case ')':
                            closedParantheses++;
                            break;
                        case '[':
                            brackets++;
                            break;
                        case ']':
                            closedBrackets++;
                            break;
                        default:
                            break;
                    }
                    // At least two opening marks are needed before a balance counts. For
                    // parseFloat(ScriptTagValues[id("x")]) the counts reach 3 and 3 only at the
                    // final ')', so endIndex points just past it.
                    int opened = parantheses + brackets;
                    if (opened > 1 && opened == closedParantheses + closedBrackets)
                    {
                        endIndex = currentIndex + checkedLenth + 1;
                        break;
                    }
                }
                // If a marker's brackets never balance, the search ends there, but spans already
                // recorded are still wrapped.
                if (endIndex < 0)
                {
                    break;
                }

                currentIndex = endIndex;
                int nextIndex = newValue.IndexOf("parseFloat(ScriptTagValues", currentIndex);
                int quoteIndex = newValue.IndexOf("\"", currentIndex);
                // When another marker comes before the next double quote, the scan continues from
                // this end and keeps startIndex, so lookups inside one quoted run are merged into
                // one span and wrapped together.
                if (nextIndex != -1 && quoteIndex != -1 && nextIndex < quoteIndex)
                {
                    continue;
                }
                results.Add(Tuple.Create(startIndex, endIndex));
                // The search stops when no marker or no double quote follows the span, so a later
                // marker with no quote after the previous span is left unwrapped.
                if (nextIndex == -1 || quoteIndex == -1)
                {
                    break;
                }
                startIndex = nextIndex;
            }

            string result = newValue;
            foreach (var item in results)
            {
                var spanStart = item.Item1;
                var spanEnd = item.Item2;
                if (spanEnd <= spanStart)
                {
                    continue;
                }
                // Spans are cut from the original newValue because result grows with each
                // replacement and its indices shift.
                var sourceStr = newValue.Substring(spanStart, spanEnd - spanStart);
                // Replace rewrites every copy of the text at once, so a repeated span is skipped
                // here rather than wrapped twice.
                if (!wrapped.Add(sourceStr))
                {
                    continue;
                }
                var readyStr = "ParseTagFloat(GetTagNumber(" + sourceStr + "), " + numberOfDecimals.ToString() + ") ";
                result = result.Replace(sourceStr, readyStr);
            }
            return result;
        }

        /// <summary>
        /// Uses the same span search as WrapTagFloatCalls, but starting at the bare
        /// "ScriptTagValues", and rewrites each span as GetTagNumber(span). For
        /// ScriptTagValues[id("x")] the '[' and '(' balance at the final ']'.
        /// </summary>
        private string WrapTagNumberCalls(string newValue)
        {
            var results = new List<Tuple<int, int>>();
            var wrapped = new HashSet<string>();
            int startIndex = newValue.IndexOf("ScriptTagValues");
            int currentIndex = startIndex;
            while (currentIndex >= 0)
            {
                string newValueBeforeGetTagNumber = newValue.Substring(currentIndex);
                int parantheses = 0;
                int closedParantheses = 0;
                int brackets = 0;
                int closedBrackets = 0;
                int endIndex = -1;
                for (int checkedLenth = 0; checkedLenth < newValueBeforeGetTagNumber.Length; checkedLenth++)
                {
                    switch (newValueBeforeGetTagNumber[checkedLenth])
                    {
                        case '(':
                            parantheses++;
                            break;
                        case ')':
                            closedParantheses++;
                            break;
                        case '[':
                            brackets++;
                            break;
                        case ']':
                            closedBrackets++;
                            break;
                        default:
                            break;
                    }
                    int opened = parantheses + brackets;
                    if (opened > 1 && opened == closedParantheses + closedBrackets)
                    {
                        endIndex = currentIndex + checkedLenth + 1;
                        break;
                    }
                }
                if (endIndex < 0)
                {
                    break;
                }

                currentIndex = endIndex;
                int nextIndex = newValue.IndexOf("ScriptTagValues", currentIndex);
                int quoteIndex = newValue.IndexOf("\"", currentIndex);
                // Lookups that follow before the next double quote are merged into one span, as in
                // the float version.
                if (nextIndex != -1 && quoteIndex != -1 && nextIndex < quoteIndex)
                {
                    continue;
                }
                results.Add(Tuple.Create(startIndex, endIndex));
                if (nextIndex == -1 || quoteIndex == -1)
                {
                    break;
                }
                startIndex = nextIndex;
            }

            string result = newValue;
            foreach (var item in results)
            {
                var spanStart = item.Item1;
                var spanEnd = item.Item2;
                if (spanEnd <= spanStart)
                {
                    continue;
                }
                string sourceStr = newValue.Substring(spanStart, spanEnd - spanStart);
                if (!wrapped.Add(sourceStr))
                {
                    continue;
                }
                result = result.Replace(sourceStr, "GetTagNumber(" + sourceStr + ")");
            }
            return result;
        }

        protected string ParseTagFloatHtml(string newValue, int numberOfDecimals)
        {
            // Both replacements must run before WrapTagFloatCalls, because its search text exists
            // only after this step. With 2 decimals, ScriptTagValues[id("x")] becomes
            // parseFloat(ScriptTagValues[id("x")]) and then
            // ParseTagFloat(GetTagNumber(parseFloat(ScriptTagValues[id("x")])), 2).
            newValue = newValue.Replace("ScriptTagValues", "parseFloat(ScriptTagValues");
            newValue = newValue.Replace("\")]", "\")])");
            newValue = WrapTagFloatCalls(newValue, numberOfDecimals);
            return newValue;
        }

        protected string ParseToFloatHtml(string value)
        {
            // Wraps the whole expression text, so "a+b" becomes "parseFloat(a+b)".
            value = "parseFloat(" + value + ")";
            return value;
        }

        protected string RoundFloatToStringHtml(string value, int decimals)
        {
            // Appends a toFixed call, so "v" with 2 decimals becomes "v.toFixed(2)".
            value = value + ".toFixed(" + decimals.ToString() + ")";
            return value;
        }

        protected string ParseTagIntHtml(string newValue)
        {
            // Only wraps lookups in GetTagNumber; unlike the float path, no parseFloat marker is
            // inserted first.
            newValue = WrapTagNumberCalls(newValue);
            return newValue;
        }
        #endregion
    }
}
