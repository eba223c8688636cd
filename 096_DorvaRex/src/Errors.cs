/*
 * Maps integer error codes to English messages in one static dictionary that is built once. Codes
 * fall into ranges: 1 to 8 for parameter and value problems, 10 to 12 for unexpected exceptions,
 * 21 to 23 for disconnection and timeout, and 32 and 33 for address range limits.
 */
using System.Collections.Generic;

namespace DorvaRex
{
    public class Errors
    {
        // ===================================================================================================
        // Errors
        public static Dictionary<int, string> TableOfErrors;

        public Errors()
        {
        }

        /// <summary>
        /// Runs once before the class is first used, so the table is already filled when the first
        /// lookup happens.
        /// </summary>
        static Errors()
        {
            TableOfErrors = new Dictionary<int, string>
            {
                {1,  "Invalid parameter" },
                {2,  "Driver did not initialize correctly" },
                {3,  "Invalid I/O param for read" },
                {4,  "Invalid address param for read" },
                {5,  "Invalid I/O param for write" },
                {6,  "Invalid address param for write" },
                {7,  "Invalid I/O ('InputStatus' and 'InputRegister') for write. It is read only" },
                {8,  "Invalid value being writen on modbus, probably it is a type conversion error (tag doesn't respect the selected type of modbus)" },
                {10, "Unexpected exception on connect" },
                {11, "Unexpected exception on read/write" },
                {12, "Unexpected exception on disconnect" },
                {21, "The server is disconnected, so it can't write" },
                {22, "The server is disconnected, so it can't read" },
                {23, "Timeout at Read/Write" },
                {32, "Addresses at Modbus function code 23 for read must respect a range of 125 addresses" },
                {33, "Addresses at Modbus function code 23 for write must respect a range of 121 addresses" }
            };
        }
    }
}
