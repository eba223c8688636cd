/*
 * Maps integer error codes to their message texts in one shared static table, which the static
 * constructor fills before the class is first used; the instance constructor adds nothing.
 */
using System.Collections.Generic;

namespace DorvaRex
{
    public class Errors
    {
        /// <summary>
        /// Public and not readonly, so any code can replace or edit the table; the indexer throws
        /// KeyNotFoundException for an absent code, so TryGetValue suits unknown codes.
        /// </summary>
        public static Dictionary<int, string> TableOfErrors;

        /// <summary>
        /// Class constructor, where you must make him instances and a list with 
        /// all the codes to use by this driver.
        /// </summary>
        static Errors()
        {
            // Codes are not contiguous: 9, 12 and 16 to 20 have no entry.
            TableOfErrors = new Dictionary<int, string>()
            {
                { 1, "Invalid configuration parameter(s)" },
                { 2, "Driver does not initialized correctly" },
                { 3, "Invalid I/O param for read" },
                { 4, "Invalid address param for read" },
                { 5, "Invalid I/O param for write" },
                { 6, "Invalid address param for write" },
                { 7, "You can not read, no implemented or no exist this I/O" },
                { 8, "You can not write in this I/O" },
                { 10, "Unexpected exception on connect" },
                { 11, "Unexpected exception on disconnection" },
                { 13, "Unexpected exception on read" },
                { 14, "Unexpected exception on write" },
                { 15, "Unexpected exception, connection type isn't exist or isn't implemented" },
                { 21, "The server is disconnected, so it can't write" },
                { 22, "The server is disconnected, so it can't read" },
                { 23, "Timout at Read" },
                { 24, "Timout at Write" }
            };
        }

        public Errors()
        {
        }
    }
}
