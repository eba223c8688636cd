/*
 * Pairs a graphic name with a page GUID; both are raw strings that read as null until set.
 */
namespace WebAppServerApi.Models
{
    public class GraphicPageGuidModel
    {
        private string psGraphicName;
        private string psPageGuid;
        public string graphicName
        {
            get { return psGraphicName; }
            set { psGraphicName = value; }
        }
        public string pageGuid
        {
            get { return psPageGuid; }
            set { psPageGuid = value; }
        }
    }
}
