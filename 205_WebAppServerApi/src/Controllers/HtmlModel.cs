/*
 * Pairs a graphic path with a tag string, and neither value is checked.
 */
namespace WebAppServerApi.Controllers
{
    public class HtmlModel
    {
        public string PathGraphic { get; set; }
        public string Tag { get; set; }
    }
}
