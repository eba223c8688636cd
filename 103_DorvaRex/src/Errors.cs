/*
 * Maps integer error codes 1 to 3 to message text in one static table shared by all callers.
 */
using System.Collections.Generic;

namespace DorvaRex
{
    public class Errors
    {
        /// <summary>
        /// Indexing an unlisted code, such as 0, throws KeyNotFoundException, while TryGetValue
        /// returns false instead.
        /// </summary>
        public static Dictionary<int, string> TableOfErrors = new Dictionary<int, string>
       {
            {    1, "Error - Not Connect" },
            {    2, "Error - Reading" },
            {    3, "Error - Writing" }
        };
    }
}
