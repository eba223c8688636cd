/*
 * Holds project, last-modified, graphic and page values as strings, plus a VerifyAll flag.
 */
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
