/*
 * Maps integer error codes to English messages in one static dictionary shared by the whole
 * process; the class holds nothing else.
 */
using System.Collections.Generic;

namespace DorvaRex
{
    public class Errors
    {
        /// <summary>
        /// The codes are not contiguous: 9 and 14 through 20 are absent, so TableOfErrors[9] throws
        /// KeyNotFoundException, while TryGetValue avoids that. The field is public and not
        /// readonly, so any code can replace or edit the table.
        /// </summary>
        public static Dictionary<int, string> TableOfErrors = new Dictionary<int, string>
        {
            {1, "Invalid parameter" },
            {2, "Driver did not initialize correctly" },
            {3, "Invalid I/O param for read" },
            {4, "Invalid address param for read" },
            {5, "Invalid I/O param for write" },
            {6, "Invalid address param for write" },
            {7, "Invalid I/O ('InputStatus' and 'InputRegister') for write. It is read only"},
            {8, "Invalid value being writen on modbus, probably it is a type conversion error (tag doesn't respect the selected type of modbus)"},
            {10, "Unexpected exception on connect"},
            {11, "Unexpected exception on read" },
            {12, "Unexpected exception on write" },
            {13, "Unexpected exception on disconnect"},
            {21, "The server is disconnected, so it can't write" },
            {22, "The server is disconnected, so it can't read" },
            {23, "Timeout at Read"},
            {24, "Timeout at Write"},
        };
        public Errors() 
        {
        }
    }
}
