/*
 * Classifies characters for a CharMatcher, accepting any character that Char.IsWhiteSpace rejects.
 */
using System;
using App.Lexing;
using App.Lexing.Context;

namespace App.Lexing.Whitespace
{
    /// <summary>
    /// Matches non-whitespace.
    /// </summary>
    /// <remarks>
    /// For internal library use only.
    /// </remarks>
    internal class NonWhitespaceMatcher : CharMatcher
    {
        public NonWhitespaceMatcher(MatchContext reader) : base(reader) {}

        public override bool CanMatchEmpty { get { return false; } }

        public override bool Matches(char c)
        {
            // Uses Unicode whitespace, so a non-breaking space is rejected while control
            // characters such as '\0' are accepted.
            return !Char.IsWhiteSpace(c);
        }

        public override CharMatcher Copy(MatchContext reader)
        {
            // Binds a new matcher to the given context instead of sharing this instance.
            return new NonWhitespaceMatcher(reader);
        }
    }
}
