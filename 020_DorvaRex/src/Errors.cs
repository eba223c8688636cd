/*
 * Maps numeric driver error codes to message texts in a single static dictionary shared by all
 * code. Callers look up a code to get its description.
 */
using System.Collections.Generic;

namespace DorvaRex
{
    /// <summary>
    /// Error handling class contains Error Codes along with their respective Message
    /// </summary>
    public class Errors
    {
        /// <summary>
        /// Table of errors from driver (key=code, value=desc)
        /// </summary>
        public static Dictionary<int, string> TableOfErrors;

        /// <summary>
        /// Does nothing. The table is static, so no instance is needed to read it.
        /// </summary>
        public Errors()
        {
        }

        
        /// <summary>
        /// Runs once, before the first use of Errors, and fills the table. Codes 6 to 10 and any
        /// code above 17 have no entry, so looking them up with the indexer throws
        /// KeyNotFoundException, while TryGetValue returns false.
        /// </summary>
        static Errors()
        {
            TableOfErrors = new Dictionary<int, string>()
            {
                { 1, "Unexpected exception on connect"},
                { 2, "Unexpected exception on disconnect"},
                { 3, "Unexpected exception on read"},
                { 4, "Unexpected exception on write"},
                { 5, "No server available"},
                { 11, "Invalid parameter" },
                { 12, "The Port must be between 1 and 65535" },
                { 13, "Driver did not initialize correctly" },
                { 14, "Access denied, this item isn't writable" },
                { 15, "Could not find the specified device" },
                { 16, "Could not write because there was an error at parsing the xml" },
                { 17, "Write Priority needs a value between 0 and 16" }
            };
        }
    }
}
