using System.Collections.Generic;

namespace DorvaRex
{
    /// <summary>
    /// One Allen-Bradley tag (or part of one) to read or write. The driver engine sets Address,
    /// TagType and Quantity from the tag's driver parameters (the manifest's "items" order);
    /// GetPLCTags fills them, with SVType, when browsing the controller.
    /// </summary>
    public class DriverItem
    {
        /// <summary>Tag name in the PLC; a part after the last '/' names a bit (e.g. "T4:0/DN").</summary>
        public string Address { get; set; }

        /// <summary>Type code ("0" to "12") or type name (BOOL, DINT, REAL, STRING ...).</summary>
        public string TagType { get; set; }

        /// <summary>Number of elements, as text; missing or invalid means one.</summary>
        public string Quantity { get; set; }

        /// <summary>Tag type of the supervisory tag a browsed item maps to (Boolean, Integer, Float, String, DateTime).</summary>
        public string SVType { get; set; }

        public List<object> Values { get; set; }

        /// <summary>Zero on success, else a code of Errors.TableOfErrors.</summary>
        public int Status { get; set; }

        /// <summary>Values handed to the PLC by Write, in order.</summary>
        public Queue<object> ValuesWrited { get; set; }

        internal bool triedAddRead;
        internal bool triedAddWrite;
        internal int retryCount;
    }
}
