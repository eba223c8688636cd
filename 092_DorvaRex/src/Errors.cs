/*
 * Maps integer error codes to fixed message text in one shared static dictionary, built once on
 * first use of the class.
 */
using System.Collections.Generic;

namespace DorvaRex
{
    using System;

    public class Errors
    {

        /// <summary>
        /// Codes run 1 to 7 and 11 to 17. Looking up 8, 9, 10 or any other absent key with the
        /// indexer throws KeyNotFoundException, while TryGetValue returns false. The field is
        /// public and the dictionary mutable, so any caller can add or replace entries at run time.
        /// </summary>
        public static Dictionary<int, string> TableOfErrors = new Dictionary<int, string> 
            { 
                { 1, "Unexpected exception on connect" }, 
                { 2, "Unexpected exception on disconnect" },
                { 3, "Unexpected exception on read" }, 
                { 4, "Unexpected exception on write" }, 
                { 5, "No server available" },
                { 6, "Multiprop Object not found" },
                { 7, "Invalid - Max Properties per Request config" },
            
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
