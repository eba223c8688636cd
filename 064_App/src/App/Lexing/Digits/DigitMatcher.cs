using App.Lexing;
using App.Lexing.Context;

namespace App.Lexing.Digits
{
    /// <summary>
    /// Represents a streaming integer (natural number). (Regexp: [0-9]+)
    /// </summary>
    /// <remarks>
    /// For internal library use only.
    /// </remarks>
    internal class DigitMatcher : CharMatcher
    {
        public DigitMatcher(MatchContext reader) : base(reader) {}

        /// <summary>
        /// False because at least one digit is required.
        /// </summary>
        public override bool CanMatchEmpty { get { return false; } }

        public override bool Matches(char c)
        {
            // This is an ASCII range check, so Unicode digits outside '0'–'9' are rejected.
            return ('0' <= c && c <= '9');
        }

        public override CharMatcher Copy(MatchContext reader)
        {
            return new DigitMatcher(reader);
        }
    }
}
