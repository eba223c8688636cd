using System.Collections.Generic;

namespace DorvaRex
{
    public class Errors
    {
        /// <summary>
        /// Codes run from 1 to 4; any other code has no entry, and the table is shared and mutable.
        /// </summary>
        public static Dictionary<int, string> TableOfErrors = new Dictionary<int, string>
        {
            { 1, "Error - Not Connect" },
            { 2, "Error - Reading" },
            { 3, "Error - Writing" },
            { 4, "Error - Disconnecting" }
        };

        public Errors()
        {
        }

        /// <summary>
        /// Return codes of the runtime's methods; the failures are the keys of TableOfErrors.
        /// </summary>
        public static class ErrorCode
        {
            public const int SUCCESS = 0;
        }
    }
}
