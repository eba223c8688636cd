/*
 * Wraps a single page GUID string, null until assigned, with no validation.
 */
namespace WebAppServerApi.Models
{
    public class PageGuidModel
    {
        string psPageGuid;
        public string pageGuid
        {
            get { return psPageGuid; }
            set { psPageGuid = value; }
        }
    }
}
