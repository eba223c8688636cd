/*
 * Carries a boolean BitValue, an integer BitPosition and an integer Operand, which default to
 * false and zero when not set.
 */
#nullable enable

namespace WebAppServerApi.Models
{
    public class ManipulateBitsModel
    {
        public bool BitValue { get; set; }
        public int BitPosition { get; set; }
        public int Operand { get; set; }
    }
}
