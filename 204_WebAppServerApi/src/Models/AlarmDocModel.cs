/*
 * Carries a document name, an integer save type and a connection item string.
 */
using Newtonsoft.Json;

namespace WebAppServerApi.Models
{
    public class AlarmDocModel
    {
        public string DocName { get; set; }
        public int SaveType { get; set; }
        public string ConnItem { get; set; }
    }
}
