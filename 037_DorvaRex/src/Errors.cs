using System.Collections.Generic;

namespace DorvaRex
{
    /// <summary>
    /// Error codes the driver returns or sets on an item's Status, with their texts.
    /// </summary>
    public class Errors
    {
        public static Dictionary<int, string> TableOfErrors = new Dictionary<int, string>()
        {
            { 2, "Unexpected exception on disconnect." },
            { 3, "It wasn't possible to read the item: the tag could not be initialized or read (timeout or invalid address)." },
            { 4, "It wasn't possible to write the item." },
            { 5, "Unexpected exception on write." },
            { 6, "The value to write is invalid for the tag type." },
            { 10, "Unexpected exception on read." },
            { 0x15, "Value returned null on read." }
        };
    }
}
