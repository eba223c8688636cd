/*
 * Holds one fixed character and matches only an exact, case-sensitive equal. IsEmptyMatch returns
 * true when that character is below 128. s8qyg7bPust copies the stored character into a new
 * matcher for another context.
 */
namespace Regex.Literals
{
    using Regex.Digits;
    using C61JvoyUd8MQPNPPG2uL;
    using e5X8xHyuGAKTdhB543cT;

    class SingleCharMatcher : CharMatcher
    {
        private char value;

        public SingleCharMatcher(char a,
            MatchContext c) : base(c)
        {
            value = a;
        }

        public override bool IsEmptyMatch()
        {
            if (value >= 128)
                return false;
            if (value < 0)
                return false;

            return true;
        }

        public override bool Matches(char a)
        {
            return value == a;
        }

        public override CharMatcher s8qyg7bPust(MatchContext a)
        {
            return new SingleCharMatcher(value, a);
        }
    }
}
