using System;
using System.IO.BACnet;

namespace DorvaRex
{
    public partial class BacnetConverterHelper
    {
        /// <summary>
        /// Maps a property name of an object type without its own table (e.g. Analog_Input) to its
        /// identifier: "Present_Value" gives PROP_PRESENT_VALUE. Unknown names, including null,
        /// give PROP_OBJECT_IDENTIFIER, as the per-type tables do.
        /// </summary>
        private static BacnetPropertyIds ConvertGenericProperty(object i)
        {
            if (i is string name && Enum.TryParse("PROP_" + name.Trim().ToUpperInvariant(), out BacnetPropertyIds id))
                return id;
            return BacnetPropertyIds.PROP_OBJECT_IDENTIFIER;
        }
    }
}
