/*
 * Matches a single ASCII decimal digit: Matches accepts only characters from 0 through 9
 * inclusive. IsEmptyMatch always returns true, and s8qyg7bPust builds a fresh matcher for the
 * given context.
 */
namespace Regex.Digits
{
    using C61JvoyUd8MQPNPPG2uL;
    using e5X8xHyuGAKTdhB543cT;

    class DigitMatcher : CharMatcher
    {
        public DigitMatcher(MatchContext a) : base(a)
        {
        }

        public override bool IsEmptyMatch()
        {
            return true;
        }

        public override bool Matches(char a)
        {
            if (a >= '0')
                if (a <= '9')
                    return true;

            return false;
        }

        public override CharMatcher s8qyg7bPust(MatchContext a)
        {
            return new DigitMatcher(a);
        }
    }
}
