/*
 * Scans a logical unit's source text line by line to record the declared type and line of known
 * parameters and to find where a block opens. ParseIdentifiers fills the type and line lists for
 * names already in ParametersNames, then passes the split lines on to UpdateLinesToUpdateEvents.
 * MatchParentheses walks upward from a line to the nearest opening brace or control keyword, using
 * IsDef for the keyword test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Kernel.Helpers;

namespace Kernel.Logic;

public partial class LogicalUnit : ILogicalUnit, IDisposable
{
    /// <summary>
    /// Never returns null: an unset value reads as "". Setting it clears _parsedCode, so any
    /// earlier parse result is dropped.
    /// </summary>
    public virtual string SourceCode
    {
        get
        {
            if (_code != null) return _code;
            else return "";
        }
        set { _code = value; _parsedCode = null; }
    }

    public virtual string ErrorMessage
    {
        get { return _errorMessage; }
        set { _errorMessage = value; }
    }

    public virtual int Line
    {
        get { return _line; }
        set { _line = value; }
    }

    /// <summary>
    /// Names, types and lines are parallel lists. ParseIdentifiers writes types and lines at the
    /// name's index, so both must be at least as long as this list.
    /// </summary>
    public List<string> ParametersNames
    {
        get { return m_lParametersNames; }
    }

    public List<string> ParametersTypes
    {
        get { return m_lParametersTypes; }
    }

    public List<int> ParametersLines { get { return m_lParametersLines; } }

    /// <summary>
    /// code must not be null, since it is split at once. A null or empty names list returns early
    /// and also skips UpdateLinesToUpdateEvents. Recorded lines are zero-based.
    /// </summary>
    protected virtual void ParseIdentifiers(string code)
    {
        if (m_lParametersNames == null)
            return;
        if (m_lParametersNames.Count == 0)
            return;
        int lineIndex = 0;
        string[] lines = code.Split('\n');
        string[] tokens = null;
        for (int j = 0; j < lines.Length; j++)
        {
            tokens = lines[j].Split(Constants.Operators, StringSplitOptions.RemoveEmptyEntries);
            int tokenIndex = 0;
            for (int k = 0; k < tokens.Length; k++)
            {
                string token = tokens[k];
                // A name counts as declared only when a token comes before it (tokenIndex > 0) and that
                // token, trimmed, is in Constants.CSharpTypes. If a name is declared more than
                // once, the last match wins.
                if (m_lParametersNames.Contains(token) && tokenIndex > 0)
                {
                    string previousToken = tokens[tokenIndex - 1];
                    if (previousToken != null)
                        previousToken = previousToken.Trim();
                    if (Constants.CSharpTypes.Contains(previousToken))
                    {
                        // IndexOf returns the first position, so if a name appears twice in
                        // ParametersNames, only its first entry is updated.
                        m_lParametersTypes[m_lParametersNames.IndexOf(token)] = previousToken;
                        m_lParametersLines[m_lParametersNames.IndexOf(token)] = lineIndex;
                    }
                }

                tokenIndex++;
            }

            lineIndex++;
        }

        UpdateLinesToUpdateEvents(lines);
    }

    private int MatchParentheses(string[] code, int index, ref bool oMatchedParentheses)
    {
        string line = null;
        string[] tokens = null;
        int lineIndex = index - 1;
        while (lineIndex >= 1)
        {
            line = code[lineIndex];
            tokens = line.Split(Constants.OperatorsWithoutOpenCloseBrace, StringSplitOptions.RemoveEmptyEntries);
            foreach (string token in tokens)
            {
                if (token.Trim() == "{")
                {
                    return lineIndex;
                }

                // This test checks the whole line while the first token is handled, so a line
                // ending in '{' returns here even if that token is a keyword.
                if (line.TrimEnd().EndsWith('{'))
                {
                    return lineIndex;
                }

                // Ordinary tokens are skipped; the first keyword token ends the scan either way.
                if (!IsDef(token))
                {
                    continue;
                }

                // A keyword line whose previous line ends in '{' returns the next line and leaves
                // oMatchedParentheses unchanged. lineIndex > 2 keeps lines 1 and 2 out of this test.
                if (lineIndex > 2 && !string.IsNullOrEmpty(code[lineIndex - 1]) && code[lineIndex - 1].TrimEnd().EndsWith('{'))
                {
                    return lineIndex + 1;
                }

                oMatchedParentheses = false;
                return lineIndex + 1;
            }

            lineIndex--;
        }

        // For example, index 1 starts at lineIndex 0, skips the loop, and returns 1 with the flag
        // cleared.
        oMatchedParentheses = false;
        return index;
    }

    /// <summary>
    /// True only for an exact, case-insensitive match of one of thirteen keywords. The token is not
    /// trimmed, so " if" returns false.
    /// </summary>
    private bool IsDef(string code)
    {
        if (code == null)
        {
            return false;
        }

        string text = code.ToUpper();
        int length = text.Length;
        if (length != 0)
        {
            // Branching on the first letter only narrows which keywords are compared; an empty
            // string falls through to false.
            char c = text[0];
            if (c == 'E')
            {
                if (text == "ELSE")
                {
                    return true;
                }
            }
            else if (c == 'W')
            {
                if (text == "WHILE")
                {
                    return true;
                }
            }
            else if (c == 'F')
            {
                if (text == "FOREACH" || text == "FOR" || text == "FINALLY")
                {
                    return true;
                }
            }
            else if (c == 'U')
            {
                if (text == "USING")
                {
                    return true;
                }
            }
            else if (c == 'C')
            {
                if (text == "CATCH" || text == "CASE")
                {
                    return true;
                }
            }
            else if (c == 'T')
            {
                if (text == "TRY")
                {
                    return true;
                }
            }
            else if (c == 'L')
            {
                if (text == "LOCK")
                {
                    return true;
                }
            }
            else if (c == 'D')
            {
                if (text == "DO")
                {
                    return true;
                }
            }
            else if (c == 'S')
            {
                if (text == "SWITCH")
                {
                    return true;
                }
            }
            else if (c == 'I' && text == "IF")
            {
                return true;
            }
        }

        return false;
    }
}
