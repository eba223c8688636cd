using System.Collections.Generic;

namespace DorvaRex
{
    /// <summary>
    /// One PLC symbol, as GetPLCTags lists it and the driver engine binds it to a tag.
    /// </summary>
    public class DriverItem
    {
        /// <summary>Symbolic address, e.g. "Data.Speed" or "Data.Values[2]".</summary>
        public string Address { get; set; }

        /// <summary>Tag type of the supervisory tag the symbol maps to.</summary>
        public string SVType { get; set; }

        public List<object> Values { get; set; }

        public int Status { get; set; }
    }
}
