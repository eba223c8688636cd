/*
 * Treats two string key/value pairs as equal when both their keys and their values match.
 */
using System.Collections.Generic;

namespace Editors.PropertyObjects
{
    class CommValuePairComparer : IEqualityComparer<KeyValuePair<string, string>>
    {
        public bool Equals(KeyValuePair<string, string> a, KeyValuePair<string, string> b)
        {
            if (a.Key == b.Key && a.Value == b.Value)
                return true;
            return false;
        }

        public int GetHashCode(KeyValuePair<string, string> a)
        {
            // A pair and its swap, such as ("a","b") and ("b","a"), get the same hash.
            return a.Key.GetHashCode() + a.Value.GetHashCode();
        }
    }
}
