/*
 * Maps numeric error codes to messages in one static dictionary, filled by the static constructor
 * before the class is first used. Codes 1 to 5 cover unexpected exceptions per operation, 11 to 14
 * parameter and setup problems, and 21 and 22 oid and trap type problems.
 */
using System.Collections.Generic;

namespace DorvaRex
{
    public class Errors
    {
        public static Dictionary<int, string> TableOfErrors;

        public Errors()
        {
        }

        static Errors()
        {
            // Codes not listed, such as 6, are absent, so reading them with the indexer throws
            // KeyNotFoundException.
            TableOfErrors = new Dictionary<int, string>
            {
                { 1, "Unexpected exception on connect" },
                { 2, "Unexpected exception on disconnect" },
                { 3, "Unexpected exception on read" },
                { 4, "Unexpected exception on write" },
                { 5, "Unexpected exception on send trap" },
                { 11, "Invalid parameter" },
                { 12, "The IP/HOST cannot be null or empty" },
                { 13, "All the ports must be between 1 and 65535" },
                { 14, "Driver did not initialize correctly" },
                { 21, "Oid cannot be null or empty" },
                { 22, "Invalid value to trap type" }
            };
        }
    }
}
