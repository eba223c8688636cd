using System;
using System.Collections.Generic;

namespace Kernel.Logic
{
    /// <summary>
    /// Orders tag texts longest first (then by ordinal text), so that replacing them in order
    /// never replaces a tag that is the start of a longer one.
    /// </summary>
    public class EventTagComparer : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            int byLength = (y?.Length ?? 0).CompareTo(x?.Length ?? 0);
            return byLength != 0 ? byLength : string.CompareOrdinal(x, y);
        }
    }
}
