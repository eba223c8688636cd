using App.Lexing;
using App.Lexing.Context;

namespace App.Lexing.Empty
{
    /// <summary>
    /// Matches no character.
    /// </summary>
    /// <remarks>
    /// For internal library use only.
    /// </remarks>
    internal class EmptyMatcher : CharMatcher
    {
        public EmptyMatcher(MatchContext reader) : base(reader) {}

        public override bool CanMatchEmpty { get { return false; } }

        /// <summary>
        /// Rejects every character, so a match using this matcher can never consume input.
        /// </summary>
        public override bool Matches(char c)
        {
            return false;
        }

        /// <summary>
        /// Each copy is bound to the given reader rather than sharing this instance's.
        /// </summary>
        public override CharMatcher Copy(MatchContext reader)
        {
            return new EmptyMatcher(reader);
        }
    }
}
