/*
 * Replaces a word pattern in code text, matching case-insensitively and only outside double-quoted
 * strings, and releases the class's held function name, C# code and JavaScript code on disposal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace WPFHelpers.Compilers
{
    public partial class CsToJsObject : IDisposable
    {
        public static string RemoveSpecificStringFromCode(string stringToRemove, string codeToReplace, string stringToReplace = "")
        {
            // A null or empty pattern or code returns the code unchanged.
            if (!string.IsNullOrEmpty(stringToRemove))
            {
                if (!string.IsNullOrEmpty(codeToReplace))
                {
                    // If the whole code equals the replacement, ignoring case, it is returned as
                    // is.
                    if (codeToReplace.ToLower() == stringToReplace.ToLower())
                    {
                        return codeToReplace;
                    }

                    string newCode = codeToReplace;
                    // The lookbehind allows a match only where everything before it is unquoted
                    // characters or complete double-quoted runs, so text inside quotes is skipped,
                    // and the lookahead requires a following space. stringToRemove is inserted
                    // raw, so it acts as a regex.
                    string replaceWord = "(?<=^([^\"']|\"[^\"]*\")*\\b)" + stringToRemove.ToLower() + "(?= (\\s*))";
                    Regex r = new Regex(replaceWord);

                    // Matching runs on a lowercased copy while edits use the same indexes on the
                    // original, so other text keeps its casing.
                    MatchCollection mc = r.Matches(newCode.ToLower());
                    if (mc.Count > 0)
                    {
                        Match m = mc[0];
                        // Backslashes are stripped to get the literal length, e.g. pattern "c\+\+"
                        // removes 3 characters.
                        newCode = newCode.Remove(m.Index, stringToRemove.Replace("\\", "").Length);

                        if (!string.IsNullOrEmpty(stringToReplace))
                        {
                            newCode = newCode.Insert(m.Index, stringToReplace);
                        }
                        // Each edit shifts later positions, so matching restarts on the edited
                        // text, after the inserted replacement.
                        mc = r.Matches(newCode.ToLower(), m.Index + stringToReplace.Length);
                        while (mc.Count > 0)
                        {
                            m = mc[0];
                            newCode = newCode.Remove(m.Index, stringToRemove.Replace("\\", "").Length);

                            if (!string.IsNullOrEmpty(stringToReplace))
                            {
                                newCode = newCode.Insert(m.Index, stringToReplace);
                            }
                            mc = r.Matches(newCode.ToLower(), m.Index + stringToReplace.Length);
                        }
                    }
                    return newCode;
                }
            }
            return codeToReplace;
        }

        #region IDisposable Support

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void Dispose(bool disposing)
        {
            // The flag makes repeated calls do nothing.
            if (!m_disposed)
            {
                if (disposing)
                {
                    m_functionName = null;
                    m_csCode = null;
                    m_jsCode = null;
                }

                m_disposed = true;
            }
        }

        #endregion
    }
}
