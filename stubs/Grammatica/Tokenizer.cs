// Stand-in for the Grammatica parser runtime (Grammatica.Runtime): the tokenizer and its token
// patterns. The input is split by the longest match of the patterns; on equal length a string
// pattern wins over a regular expression, else the first added. Ignored tokens are skipped.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace Grammatica.Runtime
{
    public class TokenPattern
    {
        public enum PatternType
        {
            STRING,
            REGEXP
        }

        private Regex regex;

        public TokenPattern(int id, string name, PatternType type, string pattern)
        {
            Id = id;
            Name = name;
            Type = type;
            Pattern = pattern;
        }

        public int Id { get; }

        public string Name { get; }

        public PatternType Type { get; }

        public string Pattern { get; }

        public bool Ignore { get; set; }

        /// <summary>Length of the match at start, or -1.</summary>
        internal int Match(string text, int start, bool ignoreCase)
        {
            if (Type == PatternType.STRING)
                return string.Compare(text, start, Pattern, 0, Pattern.Length, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal) == 0 ? Pattern.Length : -1;
            regex ??= new Regex(@"\G(?:" + Pattern + ")", ignoreCase ? RegexOptions.IgnoreCase : RegexOptions.None);
            Match m = regex.Match(text, start);
            return m.Success && m.Length > 0 ? m.Length : -1;
        }
    }

    public class Tokenizer
    {
        private readonly List<TokenPattern> patterns = new List<TokenPattern>();
        private readonly string text;
        private readonly bool ignoreCase;
        private int position;
        private int line = 1;
        private int column = 1;

        public Tokenizer(TextReader input, bool ignoreCase)
        {
            text = input.ReadToEnd();
            this.ignoreCase = ignoreCase;
        }

        public void AddPattern(TokenPattern pattern)
        {
            patterns.Add(pattern);
        }

        /// <summary>The next token that is not ignored, or null at the end of the input.</summary>
        public Token Next()
        {
            while (position < text.Length)
            {
                TokenPattern best = null;
                int length = 0;
                foreach (TokenPattern pattern in patterns)
                {
                    int n = pattern.Match(text, position, ignoreCase);
                    if (n > length || (n == length && n > 0 && best.Type == TokenPattern.PatternType.REGEXP && pattern.Type == TokenPattern.PatternType.STRING))
                    {
                        best = pattern;
                        length = n;
                    }
                }
                if (best == null)
                    throw new ParseException("unexpected character '" + text[position] + "'", line, column);
                var token = new Token(best, text.Substring(position, length), line, column);
                for (int i = position; i < position + length; i++)
                {
                    if (text[i] == '\n')
                    {
                        line++;
                        column = 1;
                    }
                    else
                    {
                        column++;
                    }
                }
                position += length;
                if (!best.Ignore)
                    return token;
            }
            return null;
        }
    }
}
