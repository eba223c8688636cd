using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Kernel.Helpers
{
    public class StringHelper
    {
        /// <summary>
        /// Splits a string at the given delimiters, keeping quoted sections (including their quotes) together.
        /// </summary>
        /// <param name="s"></param>
        /// <param name="delims"></param>
        /// <returns></returns>
        public static IEnumerable<string> QuotedSplit(string s, char[] delims)
        {
            // With delims ',', the input a,"b,c",,d yields a, "b,c", an empty token and d.
            int mode = 0; // we start in "unquoted" mode

            string currentOutput = null;
            StringBuilder sb = new System.Text.StringBuilder(s.Length);

            for (int i = 0; i < s.Length; i++)
            {
                switch (mode)
                {
                    case 0: // "unquoted" mode
                        if (delims.Contains(s[i]))
                        {
                            char c = s[i];
                            // Compares the delimiter with the one-character window at i, so a
                            // match always ends the current token.
                            if (c.ToString().SequenceEqual(EmulateCharEnumerator(s, i, 1)))
                            {
                                currentOutput = sb.ToString();
                                sb.Clear();
                                yield return currentOutput; // yield the token we found

                                // This break leaves the switch, so the delimiter is never appended
                                // to any token.
                                break;
                            }
                        }

                        // A quote is kept in the token. Separators between it and the next quote
                        // stay in the token, and an unmatched quote keeps the rest of the input in
                        // one token.
                        if (s[i] == '"')
                        {
                            mode = 1; // quoted mode
                        }

                        sb.Append(s[i]); // add character to token

                        break;

                    case 1: // "quoted" mode

                        if (s[i] == '"')
                        {
                            mode = 0; // end quoted mode
                        }

                        sb.Append(s[i]); // add character to token
                        break;
                }
            }

            currentOutput = sb.ToString();

            // A trailing empty token is dropped, so "a," yields only "a", and empty input yields
            // nothing. A leading separator still yields an empty first token.
            if (currentOutput.Length > 0)
                yield return currentOutput;
        }

        /// <summary>
        /// Enumerate a char/Unicode string one character at a time.
        /// </summary>
        /// <param name="str"></param>
        /// <param name="currentPosition"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        private static IEnumerable<char> EmulateCharEnumerator(object str, int currentPosition, int count)
        {
            for (int j = 0; j < count; j++)
            {
                if (currentPosition + j >= ((string)str).Length)
                    break;

                yield return ((string)str)[currentPosition + j];
            }
        }
    }
}
