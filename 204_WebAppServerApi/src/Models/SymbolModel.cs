/*
 * Describes a symbol by its short and full name, two colour strings, and integer mode, flip and
 * stretch values.
 */
using Newtonsoft.Json;

namespace WebAppServerApi.Models
{
    public class SymbolModel
    {
        public string SymbolName { get; set; }
        public string SymbolFullName { get; set; }
        public string Fillcolor { get; set; }
        public string Background { get; set; }
        public int Mode { get; set; }
        public int Flip { get; set; }
        public int Stretch { get; set; }
    }
}
