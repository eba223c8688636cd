/*
 * Maps integer error codes to English messages in one shared dictionary that the static
 * constructor fills once, before the type is first used.
 */
using System.Collections.Generic;

namespace DorvaRex
{
    public class Errors
    {
        public static Dictionary<int, string> TableOfErrors;
        /// <summary>
        /// Codes run 1 to 13 and 21 to 24, while 0 and 14 to 20 have no entry, so reading those
        /// with the indexer throws KeyNotFoundException, while TryGetValue returns false.
        /// </summary>
        static Errors()
        {
            TableOfErrors = new Dictionary<int, string>();
            TableOfErrors.Add(1, "Invalid parameter");
            TableOfErrors.Add(2, "Driver did not initialize correctly");
            TableOfErrors.Add(3, "Invalid I/O param for read");
            TableOfErrors.Add(4, "Invalid address param for read");
            TableOfErrors.Add(5, "Invalid I/O param for write");
            TableOfErrors.Add(6, "Invalid address param for write");
            TableOfErrors.Add(7, "Invalid I/O ('InputStatus' and 'InputRegister') for write. It is read only");
            TableOfErrors.Add(8, "Invalid value being writen on modbus, probably it is a type conversion error (tag doesn't respect the selected type of modbus)");
            TableOfErrors.Add(9, "Could not establish a connection to the Modbus server");
            TableOfErrors.Add(10, "Unexpected exception on connect");
            TableOfErrors.Add(11, "Unexpected exception on read");
            TableOfErrors.Add(12, "Unexpected exception on write");
            TableOfErrors.Add(13, "Unexpected exception on disconnect");
            // Codes from 21 on cover a disconnected server and timeouts, each split into read and
            // write cases.
            TableOfErrors.Add(21, "The server is disconnected, so it can't write");
            TableOfErrors.Add(22, "The server is disconnected, so it can't read");
            TableOfErrors.Add(23, "Timeout at Read");
            TableOfErrors.Add(24, "Timeout at Write");
        }

        private static Errors instance = null;

    }
}
