/*
 * Maps integer error codes to message strings through one static dictionary, which the static
 * constructor fills once.
 */
using System.Collections.Generic;

namespace DorvaRex
{
    public class Errors
    {
        public static Dictionary<int, string> TableOfErrors;

        static Errors()
        {
            // Only codes 101, 102 and 103 are present, so reading any other code with the indexer
            // throws KeyNotFoundException.
            TableOfErrors = new Dictionary<int, string>
            {
                [101] = "Can not found TordaLinModbus.dll",
                [102] = "Invalid address for the item",
                [103] = "Invalid type for the item"
            };
        }
    }
}
