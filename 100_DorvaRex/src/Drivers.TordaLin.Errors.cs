/*
 * Maps numeric error codes to message text in one shared static table, which the static
 * constructor fills before the type is first used.
 */
using System.Collections.Generic;

namespace DorvaRex
{
    public class Errors
    {
        public static Dictionary<int, string> TableOfErrors;

        static Errors()
        {
            // Codes group by tens: 1–5 are exceptions per operation, 11–14 setup checks, 21–23
            // topic checks and 31 publish; an absent code such as 6 makes the indexer throw
            // KeyNotFoundException.
            TableOfErrors = new Dictionary<int, string>()
            {
                { 1, "Unexpected exception on connect" },
                { 2, "Unexpected exception on disconnect" },
                { 3, "Unexpected exception on read" },
                { 4, "Unexpected exception on write" },
                { 5, "Unexpected exception on message publish received"},
                { 11, "Invalid parameter" },
                { 12, "The IP/HOST cannot be null or empty" },
                { 13, "The Port must be between 1 and 65535" },
                { 14, "Driver did not initialize correctly" },
                { 21, "Topic cannot be null or empty"},
                { 22, "Topic cannot contains wildcard ('+' or '#')"},
                { 23, "Topic cannot contains more than 65535 characters"},
                { 31, "Publish failed"},
            };
        }
    }
}
