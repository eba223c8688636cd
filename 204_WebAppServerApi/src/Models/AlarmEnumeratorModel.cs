/*
 * Pairs an enumeration name with a tag value, both held as strings.
 */
using Newtonsoft.Json;

namespace WebAppServerApi.Models
{
    public class AlarmEnumeratorModel
    {
        public string EnumName { get; set; }
        public string TagValue { get; set; }
    }
}
