/*
 * Maps status codes 1 to 5 to message text in one static table.
 */
using System.Collections.Generic;

namespace DorvaRex
{
    public class Errors
    {
        /// <summary>
        /// Indexing a code with no entry, such as 0, throws KeyNotFoundException.
        /// </summary>
        public static Dictionary<int, string> TableOfErrors = new Dictionary<int, string>()
        {
            { 1, "Error - Not Connect" },
            { 2, "Error - Reading" },
            { 3, "Error - Writing" },
            { 4, "Error - Disconnecting" },
            { 5, "Timeout" },
        };
    }
}
