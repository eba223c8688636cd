/*
 * Settable holder of four strings and one bool flag; the strings start null and the flag starts
 * false.
 */
using System.Security.Principal;
using System.Text.Json.Serialization;

namespace WebAppServerApi.Models
{
    public class SecurityInfoModel
    {
        public string project { get; set; }
        public string lastModified { get; set; }
        public string graphicName { get; set; }
        public string pageGuid { get; set; }
        public bool VerifyAll { get; set; }
    }
}
