/*
 * Pairs an EnumName with a TagValue, both strings that may be null.
 */
#nullable enable

namespace WebAppServerApi.Models
{
    public class AlarmEnumeratorModel
    {
        public string? EnumName { get; set; }
        public string? TagValue { get; set; }
    }
}
