/*
 * Tests single characters against five fixed line-ending values. Matches returns false for a
 * newline, a carriage return and the three other listed code points, and true for every other
 * character, so it accepts anything except those five. IsEmptyMatch always returns false, and
 * s8qyg7bPust makes a fresh instance for another context.
 */
namespace Regex.LineTerminators
{
    using C61JvoyUd8MQPNPPG2uL;
    using e5X8xHyuGAKTdhB543cT;

    class LineTerminatorMatcher : CharMatcher
    {
        public LineTerminatorMatcher(MatchContext a) : base(a)
        {
        }

        public override bool IsEmptyMatch()
        {
            return false;
        }

        public override bool Matches(char a)
        {
            switch (a)
            {
                case '\n':
                    return false;
                case '\r':
                    return false;
                case (char)0x85:
                    return false;
                case (char)0x2028:
                    return false;
                case (char)0x2029:
                    return false;
                default:
                    return true;
            }
        }

        public override CharMatcher s8qyg7bPust(MatchContext a)
        {
            return new LineTerminatorMatcher(a);
        }
    }
}
