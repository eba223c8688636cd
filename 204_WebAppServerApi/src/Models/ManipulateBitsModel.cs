/*
 * Holds a bit value, a bit position and an operand, with no range checks.
 */
using Newtonsoft.Json;

namespace WebAppServerApi.Models
{
    public class ManipulateBitsModel
    {
        public bool BitValue { get; set; }
        public int BitPosition { get; set; }
        public int Operand { get; set; }
    }
}
