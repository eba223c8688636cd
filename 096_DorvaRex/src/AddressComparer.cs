using System;
using System.Collections.Generic;

namespace DorvaRex
{
    /// <summary>
    /// Compares addresses numerically when both are integers, otherwise as strings.
    /// </summary>
    public class AddressComparer : IComparer<string>
    {
        /// <summary>
        /// Numeric order applies only when both addresses parse as Int32. In a mixed pair the integer
        /// address sorts first; two non-integer addresses use current-culture text comparison.
        /// </summary>
        public int Compare(string s1, string s2)
        {
            int n1, n2;
            if (Int32.TryParse(s1, out n1))
            {
                if (Int32.TryParse(s2, out n2))
                {
                    // Numerically "9" sorts before "10", while text comparison would put "10"
                    // first.
                    return n1.CompareTo(n2);
                }
                return -1;
            }
            if (Int32.TryParse(s2, out n2))
            {
                return 1;
            }
            return s1.CompareTo(s2);
        }
    }
}
