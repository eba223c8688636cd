/*
 * Matches one character against a set of single characters and inclusive ranges, which can be
 * inverted and case-insensitive. A caller constructs the matcher, fills it through AddChar and
 * AddRange, then calls Matches. With ignoreCase set, stored members and each tested character are
 * all lowered, so every comparison happens in lowercase. s8qyg7bPust returns a copy bound to
 * another MatchContext that shares the same member lists.
 */
namespace Regex.CharSets
{
    using Regex.Literals;
    using Regex.LineTerminators;
    using Regex.Digits;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using C61JvoyUd8MQPNPPG2uL;
    using e5X8xHyuGAKTdhB543cT;

    class CharSetMatcher : CharMatcher
    {
        private bool inverted, ignoreCase;
        private List<char> chars;
        private List<CharRange> ranges;

        public CharSetMatcher(bool inverted,
            bool ignoreCase,
            MatchContext context) : base(context)
        {
            this.inverted = inverted;
            this.ignoreCase = ignoreCase;
            chars = new List<char>();
            ranges = new List<CharRange>();
        }

        /// <summary>
        /// Returns true only when the set is not inverted and every character and both ends of
        /// every range are below 128; an empty set that is not inverted also returns true.
        /// </summary>
        public override bool IsEmptyMatch()
        {
            if (inverted)
                return false;
            foreach (var r in ranges)
            {
                if (!r.IsAscii())
                    return false;
            }
            foreach (var x in chars)
            {
                if (x >= 128)
                    return false;
                if (x < 0)
                    return false;
            }
            return true;
        }

        public void AddChar(char a)
        {
            if (ignoreCase)
                a = char.ToLower(a);
            chars.Add(a);
        }

        public void AddRange(char a, char c)
        {
            if (ignoreCase)
            {
                // Lowering both ends keeps the range comparable with the lowered input in Matches:
                // A to Z is stored as a to z, so Q, tested as q, falls inside.
                c = char.ToLower(c);
                a = char.ToLower(a);
            }

            ranges.Add(new CharRange(a, c));
        }

        public override bool Matches(char a)
        {
            if (ignoreCase)
                a = char.ToLower(a);

            // A hit in either list yields !inverted, so an inverted set holding a rejects a and
            // accepts b.
            if (chars.Any(c => c == a))
                return !inverted;

            if (ranges.Any(r => r.ContainsChar(a)))
                return !inverted;

            return inverted;
        }

        public override CharMatcher s8qyg7bPust(MatchContext a)
        {
            return new CharSetMatcher(inverted, ignoreCase, a)
            {
                ranges = ranges,
                chars = chars,
            };
        }

        private class CharRange
        {
            private char start, end;

            public CharRange(char a, char c)
            {
                start = a;
                end = c;
            }

            public bool IsAscii()
            {
                if (start >= 128)
                    return false;
                if (start < 0)
                    return false;
                if (end >= 128)
                    return false;
                if (end < 0)
                    return false;

                return true;
            }

            public bool ContainsChar(char a)
            {
                // Both ends are inclusive: for a to f, f is inside and g is not; a range whose
                // start exceeds its end contains nothing.
                if (start > a)
                    return false;
                if (end < a)
                    return false;

                return true;
            }
        }
    }
}
