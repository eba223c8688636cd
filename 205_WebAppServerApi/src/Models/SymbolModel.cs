/*
 * Describes a symbol by SymbolName and SymbolFullName, Fillcolor and Background strings, and
 * integer Mode, Flip and Stretch values; the strings may be null and the integers default to zero.
 */
#nullable enable

namespace WebAppServerApi.Models
{
    public class SymbolModel
    {
        public string? SymbolName { get; set; }
        public string? SymbolFullName { get; set; }
        public string? Fillcolor { get; set; }
        public string? Background { get; set; }
        public int Mode { get; set; }
        public int Flip { get; set; }
        public int Stretch { get; set; }
    }
}
