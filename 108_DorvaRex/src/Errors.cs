/*
 * Maps integer codes to message text through one shared static table.
 */
using System.Collections.Generic;

namespace DorvaRex
{
    public class Errors

    {
        /// <summary>
        /// Static and mutable, so changes reach every user; the indexer throws for codes outside 1
        /// to 5.
        /// </summary>
        public static Dictionary<int, string> TableOfErrors
           = new Dictionary<int, string>() {
               {1, "Error - Not Connect"},
               {2, "Error - Reading"},
               {3, "Error - Writing"},
               {4, "Error - Disconnecting"},
               {5, "Timeout"}
               };
        public Errors()
        {

        }

    }
}
