/*
 * Removes comments from source text line by line, passes each line to ParseLine, and joins the
 * results back into one string. A block-comment flag is carried from one line to the next.
 * LogicalHelper.CleanQuotes runs before comment removal and NormalizeQuotes runs after it, and the
 * lNormalizedInnerText list carries quoted text between the two calls. The class also keeps its
 * tag lists free of duplicates. It builds a method's source from parsed code, adding a generated
 * header and footer only when the code does not already contain the prototype, and it can insert
 * sender.UpdateRegisteredEvents/UpdateRegisteredScreenTags calls at recorded line positions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Kernel.Logic
{
    public partial class LogicalUnit : ILogicalUnit, IDisposable
    {
        /// <summary>
        /// Clears or creates the warning list, then handles each line in order. Line numbers passed
        /// to ParseLine start at 0. Every result gets a trailing "\n", and empty input returns an
        /// empty string.
        /// </summary>
        protected virtual string Parse(string code)
        {
            if (_unitWarnings == null)
            {
                _unitWarnings = new List<ExpressionWarning>();
            }
            else
            {
                _unitWarnings.Clear();
            }
            StringBuilder sbCode = new StringBuilder();
            // This list is shared by all lines, so once it holds any entry, NormalizeQuotes also
            // runs on every later line, even lines without quotes.
            List<TextToEscape> lNormalizedInnerText = new List<TextToEscape>();
            StringReader sAnalyzer = new StringReader(code);
            string sLine;
            bool bBlockComment = false;
            int iLineNumber = 0;
            for (sLine = sAnalyzer.ReadLine(); sLine != null; sLine = sAnalyzer.ReadLine())
            {
                if (sLine.Contains("\""))
                {
                    sLine = LogicalHelper.CleanQuotes(sLine, ref lNormalizedInnerText);
                }
                sLine = ProcessLineComments(sLine, ref bBlockComment);
                if (lNormalizedInnerText.Count > 0)
                {
                    sLine = LogicalHelper.NormalizeQuotes(sLine, lNormalizedInnerText);
                }
                sLine = ParseLine(sLine, iLineNumber++, 0, false) + "\n";
                sbCode.Append(sLine);
            }
            return sbCode.ToString();
        }

        public static string ProcessLineComments(string code, ref bool blockComment)
        {
            int iLineCommentIndex;
            int iEndBlockCommentIndex;
            int iBlockCommentIndex;
            if (!blockComment)
            {
                iLineCommentIndex = LogicalHelper.GetCommentIndex(code, "//");
                iBlockCommentIndex = LogicalHelper.GetCommentIndex(code, "/*");
                if (iLineCommentIndex >= 0 && iBlockCommentIndex >= 0)
                {
                    if (iBlockCommentIndex < iLineCommentIndex)
                    {
                        return RemoveBlockComment(code, iBlockCommentIndex, ref blockComment);
                    }
                    else
                    {
                        return CutAtIndex(code, iLineCommentIndex);
                    }
                }
                else
                {
                    if (iLineCommentIndex >= 0)
                    {
                        return CutAtIndex(code, iLineCommentIndex);
                    }
                    else
                    {
                        if (iBlockCommentIndex >= 0)
                        {
                            return RemoveBlockComment(code, iBlockCommentIndex, ref blockComment);
                        }
                        else
                        {
                            return code;
                        }
                    }
                }
            }
            else
            {
                iEndBlockCommentIndex = code.IndexOf("*/");
                if (iEndBlockCommentIndex < 0)
                {
                    // No terminator means the whole line is still comment, so blockComment stays
                    // true.
                    return "";
                }
                blockComment = false;
                return code.Substring(iEndBlockCommentIndex + 2);
            }

        }

        private static string CutAtIndex(string code, int index)
        {
            return code.Substring(0, index);
        }

        private static string RemoveBlockComment(string code, int blockCommentIndex, ref bool blockComment)
        {
            int iEndBlockCommentIndex = code.IndexOf("*/", blockCommentIndex + 2);
            if (iEndBlockCommentIndex < 0)
            {
                blockComment = true;
                return code.Substring(0, blockCommentIndex);
            }
            blockComment = false;
            return code.Remove(blockCommentIndex, iEndBlockCommentIndex - blockCommentIndex + 2);
        }

        /// <summary>
        /// Adds tagExpr to _eventTags only if that exact string is not already present.
        /// </summary>
        public virtual void AddTag(string tagExpr)
        {
            if (!_eventTags.Contains(tagExpr))
            {
                _eventTags.Add(tagExpr);
            }
            return;
        }

        /// <summary>
        /// '#' is removed before the duplicate check, so "#A" and "A" count as the same tag.
        /// </summary>
        protected virtual void AddScreenTag(string valueCall, string propCall)
        {
            valueCall = valueCall.Replace("#", "");
            propCall = propCall.Replace("#", "");
            if (!_screenTags.Contains(valueCall))
            {
                _screenTags.Add(valueCall);
            }
            if (!_screenTagsPropCall.Contains(propCall))
            {
                _screenTagsPropCall.Add(propCall);
            }
        }

        /// <summary>
        /// No space or parentheses are added between the name and _funcParams. With _retType
        /// "bool", _functionName "F" and _funcParams "(X sender)", the result is "public bool F(X
        /// sender)".
        /// </summary>
        protected virtual string FunctionPrototype
        {
            get
            {
                StringBuilder sRet = new StringBuilder();
                sRet.Append(String.Format("public {0} ", _retType));
                sRet.Append(_functionName);
                sRet.Append(_funcParams);
                return sRet.ToString();
            }
        }

        public string FunctionHeader
        {
            get
            {
                StringBuilder sRet = new StringBuilder();
                sRet.AppendLine(FunctionPrototype);
                sRet.AppendLine("{");
                return sRet.ToString();
            }
        }

        public string FunctionFooter
        {
            get
            {
                return "}";
            }
        }

        /// <summary>
        /// Splits the code on '\n' and strips '\r' from each line. Empty or null code yields only
        /// the header and footer.
        /// </summary>
        protected virtual string GetFunctionFromCode(string code, bool addUpdateCode = false)
        {
            StringBuilder sbReturner = null;
            string[] paramAux = null;
            List<string> lines;
            if (String.IsNullOrEmpty(code))
            {
                lines = new List<string>();
            }
            else
            {
                lines = code.Split('\n').ToList<string>();
            }
            #region cute extra code
            for (int i = 0; i < lines.Count; i++)
            {
                lines[i] = lines[i].Replace("\r", "");
            }
            #endregion cute extra code
            #region insert update code
            // Each entry maps a line index to a flag and the parameter names used on that line.
            // paramAux holds the call arguments in m_lParametersNames order.
            if (addUpdateCode)
            {
                paramAux = new string[m_lParametersNames.Count];
                int insertCounter = 0;
                foreach (KeyValuePair<int, KeyValuePair<bool, List<string>>> kvp in m_dLinesToUpdateEvents)
                {
                    bool bAllDefined = true;
                    foreach (string s in kvp.Value.Value)
                    {
                        paramAux[m_lParametersNames.IndexOf(s)] = s;
                        if (kvp.Key < m_lParametersLines[m_lParametersNames.IndexOf(s)])
                        {
                            bAllDefined = false;
                        }
                    }
                    // A parameter not used on this line is passed by name if its recorded line is
                    // 0, otherwise as "0".
                    if (kvp.Value.Value.Count < m_lParametersNames.Count)
                    {
                        foreach (string s in m_lParametersNames.Except(kvp.Value.Value))
                        {
                            if (m_lParametersLines[m_lParametersNames.IndexOf(s)] == 0)
                            {
                                paramAux[m_lParametersNames.IndexOf(s)] = s;
                            }
                            else
                            {
                                paramAux[m_lParametersNames.IndexOf(s)] = "0";
                            }
                        }
                    }
                    // The entry is skipped if any parameter it uses is recorded at a line after
                    // the entry's line.
                    if (!bAllDefined)
                    {
                        continue;
                    }
                    // Unless the flag is set or the only parameter is "index", the update call is
                    // wrapped in braces together with the original line.
                    bool bAddBlock = !kvp.Value.Key && (paramAux.Length != 1 || paramAux[0] != "index");
                    if (bAddBlock)
                    {
                        lines.Insert(kvp.Key + insertCounter, "{");
                        ++insertCounter;
                    }
                    int max = Math.Max(m_lParametersLines.Min(), kvp.Key) + (kvp.Value.Key ? ++insertCounter : insertCounter++);
                    lines.Insert(max, "sender.UpdateRegisteredEvents(new object[] {" +
                        string.Join(", ", paramAux) + " }, true); sender.UpdateRegisteredScreenTags(new object[] {" +
                        string.Join(", ", paramAux) + " }, true);");
                    if (!bAddBlock)
                    {
                        continue;
                    }
                    // Continuing that example, the counter is 2, so the search starts at 7, where
                    // the original line now sits. Empty lines are skipped, and "}" is inserted
                    // after the first non-empty line.
                    int iCloseIndex = insertCounter + kvp.Key;
                    while (lines.Count > iCloseIndex && String.IsNullOrEmpty(lines[iCloseIndex]))
                    {
                        ++iCloseIndex;
                    }
                    ++insertCounter;
                    lines.Insert(iCloseIndex + 1, "}");
                }
            }
            #endregion insert update code
            #region get code
            // Code that already contains the prototype is treated as a complete method, so no
            // header or footer is added.
            if (!String.IsNullOrEmpty(code) && code.Contains(FunctionPrototype))
            {
                sbReturner = new StringBuilder();
            }
            else
            {
                sbReturner = new StringBuilder(FunctionHeader);
            }
            #endregion get code
            foreach (string s in lines)
            {
                sbReturner.AppendLine(s);
            }
            // The footer is added exactly when the header was added.
            if (String.IsNullOrEmpty(code) || !code.Contains(FunctionPrototype))
            {
                sbReturner.AppendLine(FunctionFooter);
            }
            return sbReturner.ToString();
        }
    }
}
