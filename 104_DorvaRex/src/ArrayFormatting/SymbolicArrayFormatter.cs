/*
 * Turns a symbolic handle into text by asking AGL4 for a count, then fetching each entry by
 * position and joining the entries with commas. Index vectors come out as "[a,b]" and array bounds
 * as "{{lo..hi},...}".
 */
using System;

namespace ArrayFormatting
{
    internal abstract class SymbolicArrayFormatter
    {
        public static string FormatVector(IntPtr l)
        {
            // If the count stays zero, the loop is skipped and the result is "[]".
            var m = 0u;
            Accon.AGLink.AGL4.Symbolic_GetIndexSize(l, ref m);
            var r = "[";
            for (var i = 0; i < m; i++)
            {
                int j = 0;
                Accon.AGLink.AGL4.Symbolic_GetIndex(l, i, ref j);
                r += j.ToString();
                // Commas go only between entries, so indices 3 and 7 give "[3,7]".
                if (i < m - 1)
                {
                    r += ",";
                }
            }
            r += "]";

            return r;
        }

        public static string FormatArrayBounds(IntPtr l)
        {
            int n = 0;
            Accon.AGLink.AGL4.Symbolic_GetArrayDimensionCount(l, ref n);
            int j, k;
            var r = "";
            r += "{";
            for (var i = 0; i < n; i++)
            {
                j = 0;
                k = 0;
                Accon.AGLink.AGL4.Symbolic_GetArrayDimension(l, i, ref j, ref k);
                // Dimensions 0..9 and 1..4 give "{{0..9},{1..4}}".
                r += "{" + j.ToString() + ".." + k.ToString() + "}";
                if (i < n - 1)
                {
                    r += ",";
                }
            }
            r += "}";
            return r;
        }
    }
}
