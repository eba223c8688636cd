using App.Lexing;
using App.Lexing.Context;

namespace App.Lexing.Identifiers
{
    /// <summary>
    /// Represents a streaming identifier (variable/function/etc. names). (Regexp: ([a-zA-Z]|_)([a-zA-Z]|[0-9]|_)*)
    /// </summary>
    /// <remarks>
    /// For internal library use only.
    /// </remarks>
    internal class IdentifierMatcher : CharMatcher
    {
        public IdentifierMatcher(MatchContext reader) : base(reader) {}

        public override bool CanMatchEmpty { get { return false; } }

        public override bool Matches(char c)
        {
            // These are ASCII ranges only, so letters such as 'é' are rejected. A digit is
            // accepted here in any position.
            return (('a' <= c && c <= 'z') ||
                    ('A' <= c && c <= 'Z') ||
                    ('0' <= c && c <= '9') ||
                    (c == '_'));
        }

        /// <summary>
        /// Returns a fresh instance over the new reader so a new match starts unshared.
        /// </summary>
        public override CharMatcher Copy(MatchContext reader)
        {
            return new IdentifierMatcher(reader);
        }
    }
}
