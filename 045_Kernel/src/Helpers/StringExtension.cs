/*
 * Scans strings character by character to find matching closing brackets and to split lists only
 * at separators lying outside bracketed spans. Each scan keeps a depth counter that rises on an
 * opener and falls on a closer, plus a flag that is cleared when the depth returns to zero;
 * separators or closers seen while the flag is set count as nested. Inputs without any opener skip
 * the scan and use a plain String.Split.
 */
using System;
using System.Linq;

namespace Kernel.Helpers
{
    public static class StringExtension
    {
        /// <summary>
        /// Gets the index of character to close a tag '(', '{', '['.
        /// It works nested tags.
        /// </summary>
        /// <param name="code">Complete string </param>
        /// <param name="indexOpenChar">Opening index for the closing character.</param>
        /// <param name="openingChar">The opening character.</param>
        /// <param name="closingChar">The closing character.</param>
        /// <returns>The index of the closing character, or -1 if it is not found.</returns>
        public static int GetClosingCharIndex(this string code, int indexOpenChar, char openingChar, char closingChar)
        {
            int bracket = 0;
            bool isNested;
            int i;
            // A negative start index returns -1 without scanning, and the character at
            // indexOpenChar itself is never checked.
            if (indexOpenChar < 0)
            {
                return -1;
            }

            bracket = 0;
            isNested = false;
            // Scanning begins after the opener, so bracket counts only openers nested inside it.
            i = indexOpenChar + 1;
            while (i < code.Length)
            {
                // For "f(a(b)c)" with indexOpenChar 1: the '(' at 3 sets depth 1, the ')' at 5 is
                // skipped here because isNested is set and brings depth back to 0, so the ')' at 7
                // is returned.
                if (!isNested && code.ElementAt(i) == closingChar)
                {
                    return i;
                }
                if (code.ElementAt(i) == openingChar)
                {
                    bracket++;
                    isNested = true;
                }
                if (code.ElementAt(i) == closingChar)
                {
                    bracket--;
                    if (bracket == 0)
                    {
                        isNested = false;
                    }
                }
                i++;
            }
            return -1;
        }

        public static string[] SplitIndexes(this string value)
        {
            string[] Words = null;
            // A string with no '[' is split on every comma after all
            // spaces are removed; the bracket-aware path below keeps spaces.
            if (value.IndexOf('[') < 0)
            {
                return value.Replace(" ", "").Split(',');
            }
            var Indexes = new System.Collections.Generic.List<string>();
            string partialValue = "";
            int firstIndex = 0;
            int index = 0;
            int openedBrackets = 0;
            bool insideBrackets = false;
            // For "a[1,2],b" the comma at 3 is inside brackets and ignored, the one at 6 ends
            // "a[1,2]", and the tail after the loop yields "b".
            while (index < value.Length)
            {
                if (value.ElementAt(index) == '[')
                {
                    openedBrackets++;
                    insideBrackets = true;
                }
                if (value.ElementAt(index) == ']')
                {
                    openedBrackets--;
                    if (openedBrackets == 0)
                    {
                        insideBrackets = false;
                    }
                }
                if (!insideBrackets && value.ElementAt(index) == ',')
                {
                    partialValue = value.Substring(firstIndex, index - firstIndex);
                    Indexes.Add(partialValue);
                    firstIndex = index + 1;
                }
                index++;
            }
            // The last segment is always added, so a trailing comma produces a final empty string.
            partialValue = value.Substring(firstIndex, index - firstIndex);
            Indexes.Add(partialValue);
            Words = Indexes.ToArray<string>();
            return Words;
        }

        public static string[] SplitParameters(this string value, char[] openingChars, char[] closingChars, char separator)
        {

            string[] Words = null;
            // Empty or whitespace-only input yields an empty array.
            if (value.Trim().Length < 1)
            {
                return new string[0];
            }
            var Parameters = new System.Collections.Generic.List<string>();
            // This fallback splits on the separator argument.
            if (value.IndexOfAny(openingChars) < 0)
            {
                return value.Split(separator);
            }

            int openedChars = 0;
            bool openStr = false;
            int firstIndex = 0;
            int index = 0;
            string partialValue = "";
            while (index < value.Length)
            {
                // All opening characters share one counter, so a span opened by '(' can be closed
                // by any character in closingChars.
                if (openingChars.Contains(value.ElementAt(index)))
                {
                    openedChars++;
                    openStr = true;
                }
                if (closingChars.Contains(value.ElementAt(index)))
                {
                    openedChars--;
                    if (openedChars == 0)
                    {
                        openStr = false;
                    }
                }

                if (!openStr && value.ElementAt(index) == separator)
                {
                    partialValue = value.Substring(firstIndex, index - firstIndex);
                    firstIndex = index + 1;
                    Parameters.Add(partialValue);
                }
                index++;
            }

            partialValue = value.Substring(firstIndex, index - firstIndex);
            // Unlike SplitIndexes, a blank tail is dropped, so "x," gives just "x"; blank pieces
            // between separators are still kept.
            if (!string.IsNullOrEmpty(partialValue.Trim()))
            {
                Parameters.Add(partialValue);
            }

            Words = Parameters.ToArray<string>();
            return Words;
        }
    }
}
